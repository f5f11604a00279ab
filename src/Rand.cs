/*
 * Draws one edge of a hex tile as a line relative to the tile's screen position. The direction
 * selects which of the six sides.
 */
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    class Rand
    {
        int x;
        int y;
        direction dir;

        /// <summary>
        /// The six sides run clockwise from the top: top, top-right, bottom-right, bottom,
        /// bottom-left, top-left.
        /// </summary>
        public enum direction
        {
            oben,
            obenrechts,
            untenrechts,
            unten,
            untenlinks,
            obenlinks
        }

        public Rand(int x, int y, direction dir)
        {
            this.x = x;
            this.y = y;
            this.dir = dir;
        }

        /// <summary>
        /// All offsets fit the 25 by 16 pixel tile: the flat top and bottom run from x+7 to x+18,
        /// and the slanted sides meet the left and right tips at y+7 or y+8.
        /// </summary>
        public void draw(PrimitiveBatch b, bool selected)
        {
            int qx = SpielFeld.toDispCoordX(x);
            int qy = SpielFeld.toDispCoordY(x, y);
            Color color = Color.Black;
            // A selected edge is drawn in red and doubled with a second line shifted one pixel, so
            // it appears thicker.
            if (selected) color = Color.Red;

            if (dir == direction.oben)
            {
                // The end points carry +1 so the line reaches the last pixel of the edge.
                b.AddLine(qx + 7, qy, qx + 17 + 1, qy, color);
                if (selected)
                {
                    b.AddLine(qx + 7, qy + 1, qx + 17 + 1, qy + 1, color);
                }
            }
            else if (dir == direction.obenrechts)
            {
                b.AddLine(qx+17, qy, qx+24 + 1, qy + 7 + 1, color);
                if (selected)
                {
                    b.AddLine(qx + 17 - 1, qy + 1, qx + 24 + 1, qy + 7 + 2, color);
                }
            }
            else if (dir == direction.untenrechts)
            {
                b.AddLine(qx+24, qy+8, qx+17 - 1, qy+15 + 1, color);
                if (selected)
                {
                    b.AddLine(qx + 24, qy + 8 - 1, qx + 17 - 2, qy + 15 + 2, color);
                }
            }
            else if (dir == direction.unten)
            {
                b.AddLine(qx + 7, qy + 15, qx+17 + 1, qy + 15, color);
                if (selected)
                {
                    b.AddLine(qx + 7, qy + 15 - 1, qx + 17 + 1, qy + 15 - 1, color);
                }
            }
            else if (dir == direction.untenlinks)
            {
                b.AddLine(qx, qy+8, qx+7 + 1, qy+15 + 1, color);
                if (selected)
                {
                    b.AddLine(qx, qy + 8 - 1, qx + 7 + 2, qy + 15 + 1, color);
                }
            }
            else if (dir == direction.obenlinks)
            {
                b.AddLine(qx + 7, qy, qx - 1, qy + 7 + 1, color);
                if (selected)
                {
                    b.AddLine(qx + 7 + 1, qy, qx - 1, qy + 7 + 2, color);
                }
            }
        }
    }
}

/*
 * Represents one cell of a hex grid laid out in offset columns, with a static byte grid felder
 * holding a value per cell. The neighbour methods produce fresh Gebiet objects for adjacent cells,
 * optionally filtered by their felder value, and angrenzendeLander maps them to lands. checkSpaces
 * uses felder as scratch space for Leerraum flood fills and restores it afterwards. overlap and
 * draw convert grid coordinates to screen positions for hit-testing and painting a 25 by 16 pixel
 * tile.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    class Gebiet
    {
        public int x;
        public int y;
        /// <summary>
        /// Indexed [x, y] with size SpielFeld.dimX by dimY. It is shared by all cells and by
        /// Leerraum, and reset must run before use.
        /// </summary>
        public static byte[,] felder;

        /// <summary>
        /// Allocates a new grid in which every cell starts at 0.
        /// </summary>
        public static void reset()
        {
            felder = new byte[SpielFeld.dimX, SpielFeld.dimY];
        }

        public Gebiet(int x, int y){
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Collects the distinct lands around this cell. Cells without a land are skipped, and a
        /// land touching several sides is listed once.
        /// </summary>
        public List<Land> angrenzendeLander()
        {
            List<Gebiet> angrenzende = neighbors();
            List<Land> resultList = new List<Land>();
            foreach (Gebiet g in angrenzende){
                Land neu = Land.getLandByGebiet(g);
                if(neu !=null && !resultList.Contains(neu)){
                    resultList.Add(neu);
                }
            }
            return resultList;
        }

        /// <summary>
        /// Keeps only the neighbours whose felder value equals neededId.
        /// </summary>
        public List<Gebiet> neighbors(int neededId)
        {
            List<Gebiet> neighbors = this.neighbors();
            List<Gebiet> neighborsOf = new List<Gebiet>();
            foreach (Gebiet g in neighbors)
            {
                if (felder[g.x, g.y] == neededId)
                {
                    neighborsOf.Add(g);
                }
            }

            return neighborsOf;
        }

        /// <summary>
        /// The complement of neighbors(int): neighbours whose felder value differs from neededId.
        /// </summary>
        public List<Gebiet> neighborsNotOf(int neededId)
        {
            List<Gebiet> neighbors = this.neighbors();
            List<Gebiet> neighborsOf = new List<Gebiet>();
            foreach (Gebiet g in neighbors)
            {
                if (felder[g.x, g.y] != neededId)
                {
                    neighborsOf.Add(g);
                }
            }

            return neighborsOf;
        }

        /// <summary>
        /// Returns up to six neighbours, fewer at the map edges. Each call creates new objects.
        /// </summary>
        public List<Gebiet> neighbors()
        {
            List<Gebiet> neighs = new List<Gebiet>();
            
            // von oben nach unten
            if(y > 0){
                neighs.Add(new Gebiet(x, y-1));
            }
            if (y < SpielFeld.dimY-1)
            {
                neighs.Add(new Gebiet(x, y + 1));
            }

            // von links nach rechts
            if (x > 0)
            {
                neighs.Add(new Gebiet(x - 1, y));
            }
            if (x < SpielFeld.dimX - 1)
            {
                neighs.Add(new Gebiet(x + 1, y));
            }

            // Even columns add their diagonals in row y+1, odd columns in row y-1. For example,
            // (2,3) gets (2,2), (2,4), (1,3), (3,3), (3,4) and (1,4).
            if (x % 2 == 0)
            { // gerade spalte
                if (y < SpielFeld.dimY - 1){
                    if (x < SpielFeld.dimX - 1){
                        neighs.Add(new Gebiet(x + 1, y + 1));
                    }
                    if (x > 0){
                        neighs.Add(new Gebiet(x - 1, y + 1));
                    }
                }
            }
            else
            { // ungerade spalte
                if (y > 0){
                    if (x < SpielFeld.dimX - 1){
                        neighs.Add(new Gebiet(x + 1, y - 1));
                    }
                    if (x > 0){
                        neighs.Add(new Gebiet(x - 1, y - 1));
                    }
                }
            }
            return neighs;
        }

        /// <summary>
        /// Finds every connected region of cells holding 0 and returns one Leerraum per region.
        /// </summary>
        public static List<Leerraum> checkSpaces()
        {
            List<Leerraum> spaces = new List<Leerraum>();

             for (int x = 0; x < SpielFeld.dimX; x++)
            {
                for (int y = 0; y < SpielFeld.dimY; y++)
                {
                    // A Leerraum's flood fill marks its whole region with 1, so later cells of the
                    // same region no longer hold 0 and start no second region.
                    if (felder[x, y] == 0)
                    {
                        spaces.Add(new Leerraum(x, y));
                    }
                }
            }

             // Resets every 1 back to 0. Any cell that held 1 before the call is also zeroed.
             for (int x = 0; x < SpielFeld.dimX; x++)
             {
                 for (int y = 0; y < SpielFeld.dimY; y++)
                 {
                     if (felder[x, y] == 1)
                     {
                        felder[x,y] = 0; // backup wieder herstellen
                     }
                 }
             }
            return spaces;
        }

        /** check, if a pixel can be found on this object
         * @param px pixel X on mouse
         * @param py pixel Y on mouse
         */
        public bool overlap(int px, int py)
        {
            // The y conversion takes x as well, because the row position on screen depends on the
            // column.
            int xd = px-SpielFeld.toDispCoordX(x);
            int yd = py-SpielFeld.toDispCoordY(x, y);
            // The bounds are inclusive, so the hit box is 26 by 17 pixels around the 25 by 16
            // tile.
            if(xd >= 0 && xd <= 25 && yd >= 0 && yd <= 16){
                return true;
            } 
            return false;
        }

        internal void draw(SpriteBatch s, Color color, bool selected, bool selected2)
        {
            int qx = SpielFeld.toDispCoordX(x);
            int qy = SpielFeld.toDispCoordY(x, y);

            // The second selection mark takes precedence over the normal selection.
            if (selected2)
            {
                s.Draw(Res.feld_ausgewahlt2, new Rectangle(qx, qy, 25, 16), color);
            }
            else if (selected)
            {
                s.Draw(Res.feld_ausgewahlt, new Rectangle(qx, qy, 25, 16), color);
            } else {
                s.Draw(Res.feld, new Rectangle(qx, qy, 25, 16), color);
            }
        }
    }
}

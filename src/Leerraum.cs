/*
 * Measures one connected area of cells holding 0 in Gebiet.felder. It flood-fills from a start
 * cell and counts the cells reached in platz.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WorldOfWar
{
    class Leerraum
    {
        public int x;
        public int y;

        public int platz { get; private set; }

        public Leerraum(int x, int y)
        {
            this.x = x;
            this.y = y;
            // The start cell counts as one even if it did not hold 0.
            this.platz = 1;
            fill();
        }

        /// <summary>
        /// Largest platz in the list, or 0 for an empty list.
        /// </summary>
        public static int maxSize(List<Leerraum> liste)
        {
            int i = 0;
            foreach (Leerraum l in liste)
            {
                if (l.platz > i)
                {
                    i = l.platz;
                }
            }
            return i;
        }

        /// <summary>
        /// Breadth-first fill that marks visited cells with 1 and leaves them marked;
        /// Gebiet.checkSpaces clears the marks afterwards.
        /// </summary>
        private void fill()
        {
            byte[,] feld = Gebiet.felder;
            feld[x, y] = 1;

            List<Gebiet> further = new Gebiet(x, y).neighbors(0);

            while (further.Count() > 0)
            {
                List<Gebiet> tmpNext = new List<Gebiet>();
                foreach (Gebiet gbt in further)
                {
                    // The frontier can hold the same cell twice. Re-checking for 0 keeps each cell
                    // counted once, so a straight run of three empty cells gives platz 3.
                    if (feld[gbt.x, gbt.y] == 0)
                    {
                        this.platz++;
                        feld[gbt.x, gbt.y] = 1;
                        tmpNext.AddRange(gbt.neighbors(0));
                    }
                }
                further = tmpNext;
            }
        }

        public override string ToString()
        {
            return "L(" + x + "," + y + "," + platz + ")";
        }
    }
}

/*
 * Models one territory on the hex board as a set of grid cells, and covers its growth during map
 * generation, adjacency, border edges, dice rolls, conquest and drawing. Cells record ownership in
 * the shared Gebiet.felder grid by land id, and a static array maps each id back to its Land, so
 * reset must run before any Land is built. calcNachbarLander and calcGrenzen derive neighbors and
 * border edges from the filled grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WorldOfWar {
    class Land : ClickableShape {

        #region Static

        public static int truppenStarkeMax = 8;

        /// <summary>
        /// Ids start at 10 so that grid values below 10, including 0 for an empty cell, never name
        /// a land; as a byte the id also indexes the 256-slot lander array directly.
        /// </summary>
        static byte landId;
        
        static Land[] lander;

        public static void reset() {
            landId = 10;
            lander = new Land[256];
        }
       
        #endregion

        #region Properties
        public EList<Gebiet> gebiete;
        public EList<Rand> grenzen;
        public byte id;//landId of a/an Land
        private int anzeigePosX;//Position of Number
        private int anzeigePosY;

        //wird bei jeder übernahme neu erstellt
        public EList<Land> nachbarLander;

        public int truppenStarke;
        public Player besitzer;
        public bool selected;
        public bool selected2;

        #endregion

        #region Methods

        public Land() {
            nachbarLander = new EList<Land>();
            gebiete = new EList<Gebiet>();
            grenzen = new EList<Rand>();
            this.id = landId;
            anzeigePosX = -1;
            anzeigePosY = -1;
            selected = false;
            lander[this.id] = this;
            landId++;
        }

        /// <summary>
        /// Breadth-first search over nachbarLander that only follows lands with the same owner as
        /// this one, returning the connected group including this land itself; the to_check and
        /// checkedLander tests keep a land from being queued twice.
        /// </summary>
        public EList<Land> getComplexFriends() {
            EList<Land> to_check = new EList<Land>();
            EList<Land> checkedLander = new EList<Land>();
            to_check.Add(this);
            Land l;
            while (to_check.Count() > 0) {
                l = to_check.ElementAt(0);
                to_check.RemoveAt(0);
                checkedLander.Add(l);
                foreach (Land l2 in l.nachbarLander) {
                    if (l2.besitzer == besitzer&&!to_check.Contains(l2)&&!checkedLander.Contains(l2))
                        to_check.Add(l2);
                }
            }
            return checkedLander;
        }

        /// <summary>
        /// Rolls one six-sided die per troop, since Next's upper bound is exclusive; a strength of
        /// 3 yields a total from 3 to 18.
        /// </summary>
        public int wurfeln() {
            int result = 0;
            for (int i = 0; i < truppenStarke; i++) {
                result += Res.random.Next(1, 7);
            }
            return result;
        }

        /**
        * invasion of a border into a Enemy Land
        */
        public void invasiert(Land l) {
            // Moves the conquered land between the owners' lists, then all attacking troops but
            // one cross over: an attacker with 5 keeps 1 and the conquered land gets 4.
            Player alterHerr = l.besitzer;
            alterHerr.lander.Remove(l);
            Player neuerHerr=this.besitzer;
            neuerHerr.lander.Add(l);
            l.besitzer = neuerHerr;
            l.truppenStarke = this.truppenStarke - 1;
            this.truppenStarke = 1;
        }

        public override bool overlap(int x,int y) {
            foreach (Gebiet feld in gebiete) {
                if (feld.overlap(x,y))
                    return true;
            }

            return false;
        }

        public void calcNachbarLander() {

            this.nachbarLander.Clear();
            foreach (Gebiet g in gebiete) {
                List<Land> nachbarLander = g.angrenzendeLander();
                foreach (Land lander in nachbarLander) {
                    if (lander != null && !this.nachbarLander.Contains(lander) && this != lander)
                        this.nachbarLander.Add(lander);
                }
            }
        }

        

        public void calcGrenzen() {
            this.grenzen.Clear();
            foreach (Gebiet g in gebiete) {

                // Each cell next to a cell of another land or an empty cell contributes one Rand
                // edge facing it; the offset to that neighbor picks the hex side, and unmatched
                // offsets fall back to oben.
                foreach (Gebiet neighbor in g.neighborsNotOf(this.id)) {
                    int xdiff=neighbor.x-g.x;
                    int ydiff=neighbor.y-g.y;

                    Rand.direction r=Rand.direction.oben;
                    // For a neighbor in the same row, column parity decides which diagonal side is
                    // shared: from even x=4 the cell at (5,y) is upper right, from odd x=3 it is
                    // lower right.
                    int rcx=g.x%2;
                    if (xdiff == 0 && ydiff == -1)
                        r = Rand.direction.oben;
                    else if (xdiff == 0 && ydiff == 1)
                        r = Rand.direction.unten;
                    else if (xdiff == -1 && ydiff == 0) {
                        if (rcx == 0)
                            r = Rand.direction.obenlinks;
                        else
                            r = Rand.direction.untenlinks;
                    } else if (xdiff == 1 && ydiff == 0) {
                        if (rcx == 0)
                            r = Rand.direction.obenrechts;
                        else
                            r = Rand.direction.untenrechts;
                    }
                    else if (xdiff == 1 && ydiff == -1) {
                        r = Rand.direction.obenrechts;
                    } else if (xdiff == 1 && ydiff == 1) {
                        r = Rand.direction.untenrechts;
                    } else if (xdiff == -1 && ydiff == -1) {
                        r = Rand.direction.obenlinks;
                    }else if (xdiff == -1 && ydiff == 1) {
                        r = Rand.direction.untenlinks;
                    }

                    grenzen.Add(new Rand(g.x,g.y,r));

                }

                //unten, wer da unten steht bekommt unten grenzen
                if (g.y == SpielFeld.dimY - 1) {
                    // Cells in the last row get closing edges along the board boundary; even
                    // columns also get both lower diagonal edges.
                    grenzen.Add(new Rand (g.x, g.y, Rand.direction.unten));
                    if (g.x % 2 == 0) {

                        grenzen.Add(new Rand(g.x, g.y, Rand.direction.untenlinks));
                        grenzen.Add(new Rand(g.x, g.y, Rand.direction.untenrechts));
                    }
                }
            }
            
        }

        /*
         * fügt an den Rand eines Landes ein Loch an
         */
        public void addLeerraum(Leerraum l) {
            
            // Claims the seed cell, then grows in rounds: each round claims every candidate still
            // marked 0 in felder and gathers neighbors(0) of all the round's candidates for the
            // next round, stopping when none are gathered. A candidate seen twice is claimed once,
            // because its felder value is no longer 0.
            byte[,] felder = Gebiet.felder;
            gebiete.Add(new Gebiet(l.x, l.y));

            felder[l.x,l.y] = this.id;

            List<Gebiet> trans = new Gebiet(l.x, l.y).neighbors(0);
            List<Gebiet> transSave;
            while (trans.Count > 0) {
                transSave = new List<Gebiet>();
                foreach (Gebiet g in trans) {
                    if (felder[g.x, g.y] == 0) {
                        gebiete.Add(g);
                        felder[g.x, g.y] = this.id;
                    }
                }

                foreach (Gebiet g in trans)
                    transSave.AddRange(g.neighbors(0));
                trans = transSave;
            }
        }

        public static Land getLandByGebiet(Gebiet g) {
            // Returns null for cells holding a value below 10, which no land id uses.
            byte id = Gebiet.felder[g.x, g.y];
            if (id < 10)
                return null;
            else
                return lander[id];
        }

        public static Land generate(int size,int x,int y) {
            Random random=Res.random;
            Land l = new Land();
            l.truppenStarke = random.Next(1,8);//1-7

            byte[,] felder = Gebiet.felder;
            
            EList<Gebiet> neighbors=null;
            int count = 1;
            felder[x, y] = l.id;
            l.gebiete.Add(new Gebiet(x, y));
            // Adds one random free neighboring cell at a time until the land has size cells or no
            // free neighbor is left, so it may end smaller than size. calcNeighbors lists a free
            // cell once per land cell touching it, so cells bordering more of the land are
            // likelier picks.
            for (; count < size; count++) {
                neighbors = l.calcNeighbors();
                if (neighbors.Count() <= 0) {
                    break;
                }
                Gebiet g = neighbors.randomElement();
                neighbors.Remove(g);
                felder[g.x, g.y] = l.id;
                l.gebiete.Add(g);
            }
            return l;
        }

        public static Land generateWithoutSpaces(int size, int x, int y) {
            Land l = Land.generate(size, x, y);
            List<Leerraum> lr = Gebiet.checkSpaces();
            int max = Leerraum.maxSize(lr);
            // Every empty region smaller than the largest one is absorbed into this land; the
            // largest, and any region tying with it, stays empty.
            foreach (Leerraum l1 in lr) {
                if (l1.platz < max)
                    l.addLeerraum(l1);
            }
            return l;
        }

        private EList<Gebiet> calcNeighbors() {
            byte[,] felder = Gebiet.felder;
            EList<Gebiet> result = new EList<Gebiet>();
            foreach (Gebiet g in gebiete) {
                List<Gebiet> trans = g.neighbors();
                foreach (Gebiet g2 in trans)
                    if (felder[g2.x, g2.y] == 0)
                        result.Add(g2);
            }
            return result;
        }

        public void draw(SpriteBatch s) {
            float sumx = 0;
            float sumy = 0;
            Color c;
            if (besitzer != null)
                c = besitzer.farbe;
            else
                c = Color.Green;
            foreach (Gebiet g in gebiete) {
                g.draw(s, c, selected,selected2);
                sumx += g.x;
                sumy += g.y;
            }
            // The badge position is fixed on the first draw from the mean cell coordinates,
            // shifted by 22 to center the 45-pixel badge, then clamped to 0 to 435 horizontally
            // and 0 to 725 vertically.
            if (anzeigePosX == -1) {//nur einmal
                sumx /= gebiete.Count;
                sumy /= gebiete.Count;
                int f1x = SpielFeld.toDispCoordX(sumx);
                int f1y = SpielFeld.toDispCoordY(sumx, sumy);
                f1x -= 22;
                f1y -= 22;
                if (f1x < 0)
                    f1x = 0;
                if (f1y < 0)
                    f1y = 0;
                if (f1x+45 > 480)
                    f1x = 435;
                if (f1y+45 > 770)
                    f1y = 725;

                anzeigePosX = f1x;
                anzeigePosY = f1y;
            }
        }
        public void drawForeground(SpriteBatch s) {
            // Needs an owner and a strength from 1 to truppenStarkeMax, since the troop sprite is
            // picked as troops[truppenStarke - 1]; that sprite is drawn just right of the badge.
            s.Draw(Res.anzeige, new Rectangle(anzeigePosX, anzeigePosY, 45, 45), besitzer.hellfarbe);
            s.DrawString(Res.font32, truppenStarke.ToString(), new Vector2(anzeigePosX + 9, anzeigePosY - 8), Color.Black);
            s.Draw(Res.troops[truppenStarke - 1], new Rectangle(anzeigePosX + 45, anzeigePosY, 60, 60), Color.White);
        }

        //Overrides

        public override string ToString() {
            return "Land("+this.id+")";
        }

        internal void drawFrontiers(PrimitiveBatch b) {
            foreach (Rand r in grenzen) {
                r.draw(b,selected2);
            }
        }

        public static int wertung(Tuple<Land,Land> t) {
            // Positive when the first land of the pair outnumbers the second, for example 6
            // against 2 gives 4.
            return t.a.truppenStarke - t.b.truppenStarke;
        }

        #endregion

    }
}

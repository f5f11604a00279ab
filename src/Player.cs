/*
 * Base for the game's participants, holding the lands a player owns, a color taken in turn from a
 * fixed palette, and the rules for troop totals and turn-end reinforcements. finishTurn grants
 * troops equal to the size of the largest connected group of owned lands, scaled for bots, spreads
 * them over random lands, then notifies listeners with "turn ended". Subclasses supply beginTurn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace WorldOfWar {
    abstract class Player:Listenable {


        public static Color[] SpielerFarben = { 
                                      Color.Green,              
                                      Color.BlueViolet,
                                      Color.Yellow,
                                      Color.Red,
                                      Color.PaleTurquoise,
                                      Color.Brown,
                                      Color.White,
                                      new Color(50,50,225),
                                      Color.Coral,
                                      Color.DarkKhaki,
                                      Color.DimGray,
                                      new Color(100,225,100)
                                      };
        /// <summary>
        /// Shared counter into SpielerFarben; the constructor throws once all 12 colors are taken,
        /// and reset sets it back to 0.
        /// </summary>
        public static int SpielerFarbenIndex = 0;

        public static void reset() {
            Player.SpielerFarbenIndex = 0;
            Human.reset();
            Bot.reset();
        }
        

        public Color farbe;
        public EList<Land> lander;
        public String name;
        public bool bot;
        protected Spiel spiel;
        public Color hellfarbe;
        public bool defeated;

        public Player(Spiel spiel){
            if (SpielerFarbenIndex == SpielerFarben.Length)
                throw new IndexOutOfRangeException("To few PlayerColors");

            this.spiel = spiel;
            lander = new EList<Land>();
            this.farbe = SpielerFarben[SpielerFarbenIndex];
            calcHelleFarbe();
            
            SpielerFarbenIndex++;
            name="undefined Player";
            defeated = false;
        }

        private void calcHelleFarbe() {
            // Moves each channel two thirds of the way to 255 using integer division: Red
            // (255,0,0) becomes (255,170,170).
            int rdiff = 255 - farbe.R;
            int neuR = 255 - (rdiff / 3);

            int gdiff = 255 - farbe.G;
            int neuG = 255 - (gdiff / 3);

            int bdiff = 255 - farbe.B;
            int neuB = 255 - (bdiff / 3);

            this.hellfarbe = new Color(neuR, neuG, neuB);
        }


        /// <summary>
        /// Takes each remaining land's owner-connected group and removes that group from the copy,
        /// so every group is measured once; the result is the largest group size, or 0 with no
        /// lands.
        /// </summary>
        public int anzZusammenhangendeLander() {
            int max = 0;
            EList<Land> lander2 = new EList<Land>(lander);
            while (lander2.Count() > 0) {
                Land l=lander2.ElementAt(0);
                EList<Land> quartier= l.getComplexFriends();
                if (quartier.Count() > max)
                    max = quartier.Count();
                
                foreach(Land l2 in quartier){
                    lander2.Remove(l2);
                }

            }
            return max;
        }

        public int getStarke() { 
            int result=0;
            foreach(Land l in lander){
                result+=l.truppenStarke;
            }
            return result;
        }

        

        public void setStarkeTo(int sollStarke) {
            if (lander.Count()==0)
                return;
            int alteStarke = getStarke();
            int diff= sollStarke-alteStarke;
            int posorneg;
            if (diff > 0)
                posorneg = 1;
            else
                posorneg = -1;
            diff=Math.Abs(diff);
            // Each unit of difference goes to a random land that can still take it, capped at
            // truppenStarkeMax and floored at 1; the retry loop ends only if such a land exists,
            // so sollStarke must lie between the land count and that count times truppenStarkeMax.
            for (int i = 0; i < diff; i++) { 
                bool changed=false;
                do{
                    Land l=lander.randomElement();
                    if (posorneg > 0&&l.truppenStarke<Land.truppenStarkeMax) {
                        l.truppenStarke++;
                        changed = true;
                    }
                    if (posorneg < 0 && l.truppenStarke > 1) {
                        l.truppenStarke--;
                        changed = true;
                    }

                }while(!changed);
            }
        }

        private void applySupportForPlayer(int nachschub) {
            int anzLander = lander.Count();
            int maxStarke = anzLander * Land.truppenStarkeMax;
            int currStarke = this.getStarke();

            // Capping at full capacity lets the retry loop below finish: with 3 lands (capacity
            // 24) at strength 20, a supply of 6 becomes 4.
            if (currStarke + nachschub > maxStarke)
                nachschub = maxStarke - currStarke;

            for (int i = 0; i < nachschub; i++) {
                bool changed = false;
                do {
                    Land l = lander.randomElement();
                    if (l.truppenStarke<Land.truppenStarkeMax) {
                        l.truppenStarke++;
                        changed = true;
                    }
                } while (!changed);
            }
        }

        protected void finishTurn() {
            int bekommenTruppen = anzZusammenhangendeLander();
            if (this.bot) { 
                int origTruppenCount=bekommenTruppen;
                // Options.currentSupport is a percentage added for bots: with 50 and a base of 4
                // the bot gets 6. Math.Round rounds halves to even by default.
                bekommenTruppen = (int)Math.Round((100f+Options.currentSupport)*bekommenTruppen/100f,0);

                if (bekommenTruppen != origTruppenCount)
                    Debugger.Output("Handicap: " + bekommenTruppen + "/" + origTruppenCount);
            }

            applySupportForPlayer(bekommenTruppen);
            notifyListeners("turn ended", this, "");
        }
        

        /// <summary>
        /// Lists every pairing of an owned land with a neighbor owned by another player, so a land
        /// appears once per foreign neighbor; it reads nachbarLander, which must be current.
        /// </summary>
        public List<Tuple<Land,Land>> getPairs(){
            List<Tuple<Land,Land>> result=new List<Tuple<Land,Land>>();
            foreach(Land l1 in lander){
                foreach(Land l2 in l1.nachbarLander){
                    if(l2.besitzer!=l1.besitzer)
                        result.Add(new Tuple<Land,Land>(l1,l2));
                }
            }
            return result;
        }

        public List<Tuple<Land, Land>> getSortedPairs() {
            List<Tuple<Land, Land>> pairs = getPairs();
            pairs.Sort(new PreDominanceComparator());
            return pairs;
        }

        #region Override

        public override string ToString() {
            return name;
        }
        #endregion

        public abstract void beginTurn();
        
    }
}

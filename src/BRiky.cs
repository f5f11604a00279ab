/*
 * Plans at most one attack per think call: the first pair from getSortedPairs, if its rating is at
 * least zero and its attacker can be selected. There is no analyzeSituation override, so
 * attacksMin stays 0 and attacksMax stays -1 (unlimited).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    class BRiky : Bot
    {
        public BRiky(Spiel spiel) : base(spiel)
        {
            name += " Riky";
        }

        protected override bool think()
        {
            bool thought = false;
            
            List<Tuple<Land, Land>> cmps = getSortedPairs();
            if (cmps.Count() > 0)
            {
                Tuple<Land, Land> nice = cmps.ElementAt(0);
                int wertung = Land.wertung(nice);
                // A land with exactly one troop is refused by Spiel.play, so such pairs are
                // skipped.
                if (wertung >= 0 && nice.Item1.truppenStarke > 1)
                {
                    // Pushed target first so the attacker pops and is clicked before it.
                    toClickNext.Push(nice.Item2);
                    toClickNext.Push(nice.Item1);
                    thought = true;
                }
            }

            return thought;
        }
    }
}

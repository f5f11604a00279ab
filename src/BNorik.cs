/*
 * Chooses attacks for one bot by looking only at the first pair from getSortedPairs. Before each
 * turn, analyzeSituation sets attacksMin from the share of the map the bot owns. think then
 * decides whether that first pair is planned as a click sequence on the toClickNext stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    class BNorik : Bot
    {
        public BNorik(Spiel spiel) : base(spiel)
        {
            name += " Norik";
        }

        /// <summary>
        /// Owning more than half the map forces one attack per turn. For example, 11 of 20 lands
        /// gives 0.55, so attacksMin is 1. The float cast matters because integer 11/20 would be 0.
        /// </summary>
        protected override void analyzeSituation()
        {
            int spielerLaender = this.lander.ToList().Count;
            int gesamtLaender = spiel.spielfeld.lander.ToList().Count;

            if ((spielerLaender / (float)gesamtLaender) > 0.5f)
            {
                attacksMin = 1;
            }
            else
            {
                attacksMin = 0;
            }
        }

        protected override bool think()
        {
            bool thought = false;
            
            List<Tuple<Land, Land>> cmps = getSortedPairs();
            if (cmps.Count() > 0)
            {
                Tuple<Land, Land> nice = cmps.ElementAt(0);
                int wertung = Land.wertung(nice);
                // The pair is attacked if its rating is at least 1, or if the turn's minimum is
                // not yet met, whatever the rating.
                if (wertung >= 1 || attacksMade < attacksMin)
                {
                    // The stack pops in reverse order, so Item1 (the bot's own land) is clicked
                    // first to select it, and Item2 is clicked next as the target.
                    toClickNext.Push(nice.Item2);
                    toClickNext.Push(nice.Item1);
                    thought = true;
                }
            }

            // Returning false with nothing queued makes Bot.actionPerformed end the turn.
            return thought;
        }
    }
}

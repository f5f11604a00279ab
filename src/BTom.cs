/*
 * Picks attacks at random from the front of the getSortedPairs list. analyzeSituation sets a
 * per-turn ceiling from the number of pairs and a floor from the bot's land count. think widens
 * the random range while the floor is unmet and stops once it is met and no pair rates zero or
 * better.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace WorldOfWar
{
    class BTom : Bot
    {
        public BTom(Spiel spiel) : base(spiel)
        {
            name += " Tom";
        }

        protected override void analyzeSituation()
        {
            // The cap is half the pair count, but never below 2. For example, 7 pairs gives 3, and
            // 3 pairs gives 1, which is raised to 2.
            attacksMax = getPairs().Count() / 2;
            if (attacksMax < 2)
            {
                attacksMax = 2;
            }

            attacksMin = 2;
            // Bots holding four or more lands must make at least three attacks per turn.
            if (lander.ToList().Count > 3)
            {
                attacksMin = 3;
            }
        }

        protected override bool think()
        {
            bool thought = false;
            
            List<Tuple<Land, Land>> cmps = getSortedPairs();
            if (cmps.Count() > 0)
            {
                int maxIndex = 0;
                // maxIndex counts every pair rated zero or better anywhere in the list. It is then
                // used as the exclusive upper bound of the random index, so the choice falls among
                // the first maxIndex entries.
                foreach (Tuple<Land, Land> cmp in cmps)
                {
                    if (Land.wertung(cmp) >= 0)
                    {
                        maxIndex++;
                    }
                }

                // Below the minimum, the range grows to a quarter of the list. For example, 12
                // pairs with one rated pair and no attacks yet gives maxIndex 3, so indices 0 to 2
                // can be picked.
                if (attacksMade < this.attacksMin && maxIndex < cmps.Count() / 4)
                {
                    maxIndex = cmps.Count() / 4;
                }
                // With the minimum made and no pair rated zero or better, nothing is attacked.
                else if (maxIndex == 0 && attacksMade >= this.attacksMin)
                {
                    return thought;
                }

                // Up to five draws look for a pair whose attacker has more than one troop. If all
                // five fail, false is returned and the turn ends.
                for (int i = 0; i < 5; i++)
                {
                    // Next(0, maxIndex) excludes maxIndex; when maxIndex is 0, below the minimum, it
                    // returns 0.
                    int rand = Res.random.Next(0, maxIndex);
                    Tuple<Land, Land> nice = cmps.ElementAt(rand);
                    if (nice.Item1.truppenStarke > 1)
                    {
                        toClickNext.Push(nice.Item2);
                        toClickNext.Push(nice.Item1);
                        thought = true;
                        break;
                    }
                }
            }

            return thought;
        }
    }
}

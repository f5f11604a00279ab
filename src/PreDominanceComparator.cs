/*
 * Orders attacker-defender land pairs by troop advantage, with the largest surplus first.
 */
using System;
using System.Collections.Generic;

namespace WorldOfWar
{
    class PreDominanceComparator : IComparer<Tuple<Land, Land>>
    {
        public int Compare(Tuple<Land, Land> tuple1, Tuple<Land, Land> tuple2)
        {
            int a = tuple1.Item1.truppenStarke - tuple1.Item2.truppenStarke;
            int b = tuple2.Item1.truppenStarke - tuple2.Item2.truppenStarke;
            // For example, differences of 3 and 1 give 1 - 3 = -2, so the pair with surplus 3
            // sorts first.
            return b - a;
        }
    }
}

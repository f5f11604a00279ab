/*
 * Mutable pair whose public fields a and b are also exposed read-only as Item1 and Item2; ToString
 * throws if either value is null.
 */
using System;
namespace WorldOfWar
{
    class Tuple<T1, T2>
    {
        public T1 a;
        public T2 b;
        public T1 Item1 { get { return a; } }
        public T2 Item2 { get { return b; } }

        public Tuple(T1 a, T2 b)
        {
            this.a = a;
            this.b = b;
        }

        public override String ToString()
        {
            return "T(" + this.a.ToString() + "," + this.b.ToString() + ")";
        }
    }
}

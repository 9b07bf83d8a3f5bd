/*
 * Integer span given by a start and a count, with an inclusive End; e.g. Range(5, 3) covers 5, 6
 * and 7, so End is 7 and Avg is 6.
 */
using System.Collections.Generic;
using System.Linq;

namespace MonoGame.FourEngine
{
    public struct Range
    {
        public readonly int Start;
        public readonly int Count;
        public int End => Start + Count - 1;
        public int Avg => (Start + End) / 2;

        public Range(int start, int count)
        {
            Start = start;
            Count = count;
        }

        /// <summary>
        /// Inclusive at both ends; a count of zero or less matches nothing, because End then falls
        /// below Start.
        /// </summary>
        public bool Contains(int value)
            => value >= Start && value <= End;

        public IEnumerable<int> Enumerable => System.Linq.Enumerable.Range(Start, Count);
    }
}

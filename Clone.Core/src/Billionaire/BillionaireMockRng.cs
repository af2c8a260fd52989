using System;

namespace Clone.Core.Billionaire
{
    /// <summary>
    /// A SplitMix64 stream: the mock's only random source.
    ///
    /// A double takes the top 53 bits of a draw, so it is that value times 2^-53,
    /// and an index below a bound is the double times that bound.
    /// </summary>
    public sealed class BillionaireMockRng
    {
        private ulong _state;

        public BillionaireMockRng(ulong seed)
        {
            _state = seed;
        }

        public ulong NextULong()
        {
            unchecked
            {
                // The state only advances by a fixed odd step, so the stream depends on the seed
                // alone and repeats only after 2^64 draws.
                _state += 11400714819323198485UL;
                ulong z = _state;
                z = (z ^ (z >> 30)) * 13787848793156543929UL;
                z = (z ^ (z >> 27)) * 10723151780598845931UL;
                return z ^ (z >> 31);
            }
        }

        /// <summary>A double in [0, 1).</summary>
        public double NextDouble()
        {
            // 2^53 as a double; the top 53 bits fit a double exactly, so the result is below 1.
            return (NextULong() >> 11) * (1.0 / 9007199254740992.0);
        }

        /// <summary>An int in [0, max).</summary>
        public int NextInt(int max)
        {
            if (max <= 0)
            {
                throw new ArgumentOutOfRangeException("max");
            }
            // Truncation keeps the result below max; e.g. 0.9999 times 6 gives 5.
            return (int)(NextDouble() * max);
        }

        public bool Chance(double p)
        {
            return NextDouble() < p;
        }

        /// <summary>
        /// Picks an index by weight. When rounding leaves the draw at the total,
        /// the pick is the last weight above 0.
        /// </summary>
        public int Pick(double[] weights)
        {
            var total = 0.0;
            foreach (var weight in weights)
            {
                if (weight < 0)
                {
                    throw new ArgumentOutOfRangeException("weights", "a negative weight");
                }
                total += weight;
            }
            if (total <= 0)
            {
                throw new ArgumentException("all weights are 0", "weights");
            }
            var target = NextDouble() * total;
            for (var i = 0; i < weights.Length; i++)
            {
                // Weights of 0 are never picked here, since the target is never below 0.
                if (target < weights[i])
                {
                    return i;
                }
                target -= weights[i];
            }
            // Rounding can leave the target at or above every remaining weight; the last non-zero
            // weight then takes it.
            for (var i = weights.Length - 1; i >= 0; i--)
            {
                if (weights[i] > 0)
                {
                    return i;
                }
            }
            return 0;
        }

        public int[] Permutation(int n)
        {
            var a = new int[n];
            for (var i = 0; i < n; i++)
            {
                a[i] = i;
            }
            // A Fisher–Yates shuffle; n of 0 or 1 returns the identity, and a negative n throws
            // when the array is made.
            for (var i = n - 1; i > 0; i--)
            {
                var j = NextInt(i + 1);
                var t = a[i];
                a[i] = a[j];
                a[j] = t;
            }
            return a;
        }
    }
}

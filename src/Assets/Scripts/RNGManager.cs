/*
 * Gives random integers in a half-open range from one shared MT19937 generator. The generator is
 * created on the first call and seeded from UnityEngine.Random, so every caller draws from the
 * same sequence.
 */
using System;

namespace Ixlaria
{
    public enum pRNGs
    {
        RngMersenneTwister
    }

    // Random numbers for the games, drawn from a Mersenne Twister (MT19937) seeded once from UnityEngine.Random.
    public static class RNGManager
    {
        private static MersenneTwister mersenneTwister;

        // A whole number from min (inclusive) to max (exclusive).
        public static int getRandomRange(pRNGs rng, int min, int max)
        {
            // The seed spans the whole int range, and the cast to uint keeps its bits.
            if (mersenneTwister == null)
            {
                mersenneTwister = new MersenneTwister((uint)UnityEngine.Random.Range(int.MinValue, int.MaxValue));
            }

            // An empty or inverted range returns min without drawing a number.
            if (max <= min)
            {
                return min;
            }

            // Dividing by 2^32 maps the draw into [0, 1). For example, with min 1 and max 81, a
            // draw of 2^31 gives 0.5 × 80 = 40, so the result is 41.
            double unit = mersenneTwister.NextUInt() / 4294967296.0;
            // The long cast stops max - min overflowing when the range is wider than int.MaxValue.
            return min + (int)(unit * ((long)max - min));
        }

        private class MersenneTwister
        {
            private const int N = 624;
            private const int M = 397;
            private const uint MatrixA = 0x9908b0df;
            private const uint UpperMask = 0x80000000;
            private const uint LowerMask = 0x7fffffff;

            private readonly uint[] mt = new uint[N];
            private int index;

            /// <summary>
            /// The constructor leaves index at N, so the first NextUInt regenerates the whole state
            /// before drawing.
            /// </summary>
            public MersenneTwister(uint seed)
            {
                mt[0] = seed;
                for (index = 1; index < N; index++)
                {
                    // Uint arithmetic wraps modulo 2^32, as the MT19937 initialisation requires.
                    mt[index] = 1812433253u * (mt[index - 1] ^ (mt[index - 1] >> 30)) + (uint)index;
                }
            }

            public uint NextUInt()
            {
                // Once all 624 words are used, every word is regenerated in place.
                if (index >= N)
                {
                    for (int k = 0; k < N; k++)
                    {
                        // The modulo wraps k + 1 and k + M past the end of the array.
                        uint bits = (mt[k] & UpperMask) | (mt[(k + 1) % N] & LowerMask);
                        mt[k] = mt[(k + M) % N] ^ (bits >> 1) ^ ((bits & 1) != 0 ? MatrixA : 0);
                    }
                    index = 0;
                }

                // Tempering scrambles the stored word before it is returned.
                uint y = mt[index++];
                y ^= y >> 11;
                y ^= (y << 7) & 0x9d2c5680;
                y ^= (y << 15) & 0xefc60000;
                y ^= y >> 18;
                return y;
            }
        }
    }
}

/*
 * Computes a 128-bit hash of a byte range in three steps. It folds each whole 16-byte block into
 * the two lanes h1 and h2, packs the remaining 0–15 bytes into k1 and k2, and mixes both halves
 * together with the length. MixK1, MixK2 and RotateLeft are the shared helpers, and no state
 * outlives a call.
 */
using System;

namespace CrashUploader.Base
{
    /// <summary>
    /// Murmurhash3 x64 128-bit body: blocks, tail and finalisation, seed 0.
    /// </summary>
    public partial class MurmurHash3
    {
        /// <summary>
        /// C1 and C2 swap roles between MixK1 and MixK2, so the two lanes are mixed differently.
        /// </summary>
        const ulong C1 = 0x87c37b91114253d5;
        const ulong C2 = 0x4cf5ad432745937f;

        /// <summary>
        /// Computes the hash of count bytes of the input, from offset. Output is 128-bits: h1, then h2, most significant byte first
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public byte[] ComputeHash(byte[] buffer, int offset, int count)
        {
            ulong h1 = 0;
            ulong h2 = 0;
            // The first index after the whole blocks: for offset 2 and count 43, 43 % 16 = 11 and
            // tail = 34, so blocks start at 2 and 18 and bytes 34–44 form the tail.
            int tail = offset + count - count % 16;
            for (int i = offset; i < tail; i += 16)
            {
                // BitConverter reads each 8-byte half in the platform's byte order.
                h1 ^= MixK1(BitConverter.ToUInt64(buffer, i));
                h1 = RotateLeft(h1, 27) + h2;
                h1 = h1 * 5 + 0x52dce729;
                h2 ^= MixK2(BitConverter.ToUInt64(buffer, i + 8));
                h2 = RotateLeft(h2, 31) + h1;
                h2 = h2 * 5 + 0x38495ab5;
            }

            ulong k1 = 0;
            ulong k2 = 0;
            for (int i = 0; i < count % 16; i++)
            {
                // Tail byte i is shifted into byte position i % 8, so bytes 0–7 fill k1 and bytes
                // 8–15 fill k2; with 11 tail bytes, k2 gets three.
                ulong b = (ulong)buffer[tail + i] << (i % 8 * 8);
                if (i < 8)
                {
                    k1 ^= b;
                }
                else
                {
                    k2 ^= b;
                }
            }
            // An empty tail leaves k1 at 0, and MixK1(0) is 0, so only the length changes h1.
            h1 ^= MixK1(k1) ^ (ulong)count;
            h2 ^= MixK2(k2) ^ (ulong)count;

            // Cross-adding before and after FMix64 makes each output half depend on both lanes.
            h1 += h2;
            h2 += h1;
            h1 = FMix64(h1);
            h2 = FMix64(h2);
            h1 += h2;
            h2 += h1;

            var hash = new byte[16];
            // h1 fills output bytes 0–7 and h2 fills bytes 8–15.
            Array.Copy(BitConverter.GetBytes(Reverse(h1)), 0, hash, 0, 8);
            Array.Copy(BitConverter.GetBytes(Reverse(h2)), 0, hash, 8, 8);
            return hash;
        }

        static ulong MixK1(ulong k1)
        {
            return RotateLeft(k1 * C1, 31) * C2;
        }

        static ulong MixK2(ulong k2)
        {
            return RotateLeft(k2 * C2, 33) * C1;
        }

        /// <summary>
        /// Callers pass only 27, 31 and 33, so both shift counts stay within 1–63.
        /// </summary>
        static ulong RotateLeft(ulong x, int r)
        {
            return (x << r) | (x >> (64 - r));
        }
    }
}

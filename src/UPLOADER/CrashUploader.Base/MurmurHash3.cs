/*
 * Holds part of a MurmurHash3 class with 128-bit output: a fixed HashSize of 128, a ComputeHash
 * overload that hashes a whole buffer by forwarding to the offset-and-count overload, and two
 * static 64-bit helpers, one for mixing and one for byte reversal.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace CrashUploader.Base
{
    /// <summary>
    /// Murmurhash3 with 128-bit output.
    /// </summary>
    public partial class MurmurHash3
    {
        /// <summary>
        /// 128-bit output length
        /// </summary>
        public int HashSize
        {
            get
            {
                return 128;
            }
        }

        /// <summary>
        /// Computes the hash for the byte aray input. Output is 128-bits
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public byte[] ComputeHash(byte[] buffer)
        {
            // A null buffer throws NullReferenceException here, at buffer.Length.
            return ComputeHash(buffer, 0, buffer.Length);
        }

        static ulong FMix64(ulong k)
        {
            // Xor-shifts by 33 alternate with two multiplications that wrap modulo 2^64, so the
            // high bits feed back into the low bits.
            k ^= k >> 33;
            k *= 18397679294719823053UL;
            k ^= k >> 33;
            k *= 14181476777654086739UL;
            k ^= k >> 33;

            return k;
        }

        static ulong Reverse(ulong value)
        {
            // Swaps byte order, so 0x0102030405060708 becomes 0x0807060504030201.
            return
                ((value & 0x00000000000000FF) << 56) |
                ((value & 0x000000000000FF00) << 40) |
                ((value & 0x0000000000FF0000) << 24) |
                ((value & 0x00000000FF000000) << 8) |
                ((value & 0x000000FF00000000) >> 8) |
                ((value & 0x0000FF0000000000) >> 24) |
                ((value & 0x00FF000000000000) >> 40) |
                ((value & 0xFF00000000000000) >> 56);
        }
    }
}

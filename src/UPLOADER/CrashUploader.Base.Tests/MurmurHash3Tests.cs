/*
 * Checks MurmurHash3.ComputeHash against fixed lowercase hex digests for whole inputs, and checks
 * that the offset and count overload hashes only the chosen slice of a larger buffer.
 */
using System;
using System.Text;
using CrashUploader.Base;
using Xunit;

namespace CrashUploader.Base.Tests
{
    public class MurmurHash3Tests
    {
        static string Hex(byte[] hash)
        {
            // Lowercase hex keeps the expected strings comparable with plain string equality.
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        [Theory]
        [InlineData("", "00000000000000000000000000000000")]
        [InlineData("hello", "cbd8a7b341bd9b025b1e906a48ae1d19")]
        [InlineData("The quick brown fox jumps over the lazy dog", "e34bbc7bbc071b6c7a433ca9c49a9347")]
        public void ComputeHashGivesTheReferenceValues(string text, string expected)
        {
            Assert.Equal(expected, Hex(new MurmurHash3().ComputeHash(Encoding.ASCII.GetBytes(text))));
        }

        [Fact]
        public void ComputeHashReadsOnlyCountBytesFromOffset()
        {
            // A two-byte prefix and a three-byte suffix surround the 43-character sentence, so
            // offset 2 and count 43 select the sentence exactly and must give the same digest as
            // the theory above.
            var buffer = Encoding.ASCII.GetBytes("xxThe quick brown fox jumps over the lazy dogyyy");

            Assert.Equal("e34bbc7bbc071b6c7a433ca9c49a9347", Hex(new MurmurHash3().ComputeHash(buffer, 2, 43)));
        }
    }
}

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using SharpCompress.Compressors.LZMA;
using Xceed.Compression;
using Xceed.Compression.Formats;
using Xunit;

namespace Update.Tests
{
    /// <summary>
    /// Runs behind the licence check: a design-time context for the test's own run, restored after.
    /// </summary>
    public class CompressionTests : IDisposable
    {
        /// <summary>
        /// Captured before the constructor swaps in the design-time context, and put back in
        /// Dispose after each test.
        /// </summary>
        private readonly LicenseContext savedContext = LicenseManager.CurrentContext;
        /// <summary>
        /// 400 copies of a 33-character phrase plus "end" make 13203 bytes. The repetition lets
        /// gzip get below a tenth of that size.
        /// </summary>
        private static readonly byte[] Data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("The update archives old folders. ", 400)) + "end");

        public CompressionTests()
        {
            LicenseManager.CurrentContext = new DesigntimeLicenseContext();
        }

        public void Dispose()
        {
            LicenseManager.CurrentContext = savedContext;
        }

        [Fact]
        public void EachFormatRoundTrips()
        {
            byte[] gzip = GZipCompressedStream.Compress(Data);
            Assert.True(gzip.Length < Data.Length / 10);
            Assert.Equal(Data, GZipCompressedStream.Decompress(gzip));
            MemoryStream plain = new MemoryStream();
            // An independent gzip reader gets the same bytes back, which shows the output is
            // standard gzip.
            new GZipInputStream(new MemoryStream(gzip)).CopyTo(plain);
            Assert.Equal(Data, plain.ToArray());
            Assert.Equal(Data, BZip2CompressedStream.Decompress(BZip2CompressedStream.Compress(Data)));
            Assert.Equal(Data, LZMACompressedStream.Decompress(LZMACompressedStream.Compress(Data)));
            // Empty input round-trips to an empty array rather than to null or an error.
            Assert.Equal(new byte[0], GZipCompressedStream.Decompress(GZipCompressedStream.Compress(new byte[0])));
        }

        [Fact]
        public void GZipHeaderFieldsRoundTripWithHeaderChecksum()
        {
            MemoryStream stream = new MemoryStream();
            // Whole seconds only, because the gzip MTIME field stores seconds and would drop any
            // fraction.
            DateTime time = new DateTime(2020, 5, 17, 10, 30, 0, DateTimeKind.Local);
            using (GZipCompressedStream gzip = new GZipCompressedStream(stream, CompressionLevel.Normal))
            {
                gzip.Header.FileName = "data.txt";
                gzip.Header.Comment = "a comment";
                gzip.Header.ExtraHeader = new byte[] { 1, 2, 3 };
                gzip.Header.HasHeaderChecksum = true;
                gzip.Header.IsTextFile = true;
                gzip.Header.LastWriteDateTime = time;
                gzip.Write(Data, 0, Data.Length);
                // Set before the using block ends, so disposing finishes the gzip data but leaves
                // the MemoryStream open.
                gzip.Transient = true;
            }
            byte[] compressed = stream.ToArray();

            using (GZipCompressedStream gzip = new GZipCompressedStream(new MemoryStream(compressed), false, true))
            {
                Assert.Equal("data.txt", gzip.Header.FileName);
                Assert.Equal("a comment", gzip.Header.Comment);
                Assert.Equal(new byte[] { 1, 2, 3 }, gzip.Header.ExtraHeader);
                Assert.True(gzip.Header.HasHeaderChecksum);
                Assert.True(gzip.Header.IsTextFile);
                Assert.Equal(time, gzip.Header.LastWriteDateTime);
                // Once a header has been read from the data, its fields can no longer be changed.
                Assert.Throws<InvalidOperationException>(() => gzip.Header.Comment = "locked");
            }
        }

        [Fact]
        public void ConcatenatedGZipMembersReadAsOne()
        {
            byte[] first = GZipCompressedStream.Compress(Data, 0, 100, CompressionLevel.Normal);
            byte[] second = GZipCompressedStream.Compress(Data, 100, Data.Length - 100, CompressionLevel.Highest);
            MemoryStream both = new MemoryStream();
            both.Write(first, 0, first.Length);
            both.Write(second, 0, second.Length);
            both.Position = 0;

            MemoryStream result = new MemoryStream();
            using (GZipCompressedStream gzip = new GZipCompressedStream(both, true))
            {
                byte[] buffer = new byte[1000];
                int count;
                while ((count = gzip.Read(buffer, 0, buffer.Length)) > 0)
                    result.Write(buffer, 0, count);
            }
            Assert.Equal(Data, result.ToArray());
            // The static Decompress stops after the first member, which gives back only the first
            // 100 bytes.
            Assert.Equal(Data.Take(100), GZipCompressedStream.Decompress(both.ToArray()));
        }

        [Fact]
        public void DamagedGZipDataThrows()
        {
            byte[] footer = GZipCompressedStream.Compress(Data);
            // The gzip trailer is the CRC32 followed by the size, so Length - 8 is the first CRC
            // byte. Flipping it breaks the checksum.
            footer[footer.Length - 8] ^= 0xff;
            Assert.Throws<IOException>(() => GZipCompressedStream.Decompress(footer));

            byte[] signature = GZipCompressedStream.Compress(Data);
            // Byte 1 is the second gzip magic byte, so zeroing it breaks the signature.
            signature[1] = 0;
            Assert.Throws<IOException>(() => GZipCompressedStream.Decompress(signature));
        }

        [Fact]
        public void OffsetAndCountAreChecked()
        {
            byte[] buffer = new byte[10];
            Assert.Throws<ArgumentOutOfRangeException>(() => GZipCompressedStream.Compress(buffer, -1, 1, CompressionLevel.Normal));
            Assert.Throws<ArgumentOutOfRangeException>(() => GZipCompressedStream.Decompress(buffer, 0, -1));
            // Offset 4 plus count 7 is 11, which passes the end of the 10-byte buffer.
            Assert.Throws<ArgumentOutOfRangeException>(() => BZip2CompressedStream.Compress(buffer, 4, 7));
            // Offset 11 lies beyond the 10-byte buffer even though count is 0.
            Assert.Throws<ArgumentOutOfRangeException>(() => LZMACompressedStream.Decompress(buffer, 11, 0));
        }

        [Fact]
        public void OutsideDesignTimeTheLicenceCheckRefuses()
        {
            // Restores the runtime context partway through the test. Dispose then sets it again
            // with no further effect.
            LicenseManager.CurrentContext = savedContext;
            Assert.Throws<LicenseException>(() => new BZip2CompressedStream(new MemoryStream()));
            Assert.Throws<LicenseException>(() => Xceed.Compression.Formats.Licenser.LicenseKey = "any");
            // A refused set leaves the key empty.
            Assert.Equal(string.Empty, Xceed.Compression.Formats.Licenser.LicenseKey);
        }

        private class InStream : ISequentialInStream
        {
            public MemoryStream Source;
            public int Fail;
            /// <summary>
            /// Fail is returned as the result even after data has been read. Any non-zero value
            /// marks a failure.
            /// </summary>
            public int Read(byte[] data, uint size, out uint processedSize)
            {
                processedSize = (uint)Source.Read(data, 0, (int)size);
                return Fail;
            }
        }

        private class OutStream : ISequentialOutStream
        {
            public MemoryStream Target = new MemoryStream();
            public int Write(byte[] data, uint size, out uint processedSize)
            {
                Target.Write(data, 0, (int)size);
                processedSize = size;
                return 0;
            }
        }

        [Fact]
        public unsafe void EncoderCodeEncodesAndGivesBackTheInputError()
        {
            OutStream output = new OutStream();
            using (NCompress.NLzma.CEncoder encoder = new NCompress.NLzma.CEncoder())
            {
                Assert.Equal(0, encoder.Code(new InStream { Source = new MemoryStream(Data) }, output, null, null, null));
                // The encoder returns the input stream's error code unchanged.
                Assert.Equal(0x1234, encoder.Code(new InStream { Source = new MemoryStream(Data), Fail = 0x1234 }, new OutStream(), null, null, null));
            }
            // Properties from a SharpCompress encoder with an end marker decode CEncoder's output,
            // so the two use the same settings in this case.
            byte[] properties = new LzmaStream(new LzmaEncoderProperties(true), false, new MemoryStream()).Properties;
            MemoryStream decoded = new MemoryStream();
            // Sizes of -1 mean unknown, so decoding runs until the end marker.
            new LzmaStream(properties, new MemoryStream(output.Target.ToArray()), -1, -1).CopyTo(decoded);
            Assert.Equal(Data, decoded.ToArray());
        }
    }
}

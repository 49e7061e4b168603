using System;
using Xceed.Zip.ReaderWriter;
using Xunit;

namespace Update.Tests
{
    public class ZipTests
    {
        [Fact]
        public void ProgressArgumentsWithoutHeaderThrowOnReadingIt()
        {
            ZipWriterByteProgressionEventArgs args = new ZipWriterByteProgressionEventArgs(null, 42);

            // The null header is accepted at construction and fails only when it is read.
            Assert.Throws<NullReferenceException>(() => args.ZipItemLocalHeader);
        }
    }
}

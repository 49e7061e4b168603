using System.IO;
using Xceed.Utils.Streams;

namespace Xceed.Compression.Formats
{
  public partial class GZipCompressedStream
  {
    public GZipCompressedStream( Stream inner, CompressionLevel level )
      : this( inner, level, false )
    {
    }

    public GZipCompressedStream( Stream inner, bool concatenateSegments, bool readHeader )
      : this( new SlidingWindowStream( inner ), CompressionLevel.Normal, concatenateSegments, readHeader, true )
    {
    }

    public GZipCompressedStream( Stream inner, CompressionLevel level, bool readHeader, bool enforceFormatIntegrity )
      : this( new SlidingWindowStream( inner ), level, false, readHeader, enforceFormatIntegrity )
    {
    }

    /// <summary>
    /// The base reads and writes through the sliding window, so that ReadFooter can go back over
    /// the bytes the deflated data read past its end.
    /// </summary>
    private GZipCompressedStream( SlidingWindowStream slidingWindowStream, CompressionLevel level,
      bool concatenateSegments, bool readHeader, bool enforceFormatIntegrity )
      : base( slidingWindowStream )
    {
      Licenser.VerifyLicense();

      m_slidingWindowStream = slidingWindowStream;
      m_gzipHeader = new GZipHeader();
      m_level = level;
      m_concatenateSegments = concatenateSegments;
      m_enforceFormatIntegrity = enforceFormatIntegrity;

      if( readHeader )
        CheckReadHeader();
    }
  }
}

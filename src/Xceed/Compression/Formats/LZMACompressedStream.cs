/*
 * Wraps a stream in the LZMA format: a 13-byte header, then the compressed data, with no footer.
 * The header holds 5 LZMA property bytes followed by an 8-byte uncompressed size. WriteHeader
 * emits that header and returns a compressing CompressedStream over the inner stream, while
 * ReadHeader parses it and returns a decompressing one; data passes through the returned stream
 * afterwards. Options given at construction are kept in m_options and used only when writing. The
 * static Compress and Decompress helpers run a whole buffer through an instance backed by a
 * MemoryStream.
 */
using System;
using System.IO;

using Xceed.Utils.Exceptions;

namespace Xceed.Compression.Formats
{
  public class LZMACompressedStream : FormattedCompressedStream
  {
    public LZMACompressedStream( Stream inner )
      : this( inner, null )
    {
    }

    public LZMACompressedStream( Stream inner, Xceed.Compression.LZMA.LZMAOptions options )
      : base( inner )
    {
      Licenser.VerifyLicense();

      if( options == null )
      {
        options = new Xceed.Compression.LZMA.LZMAOptions();
      }

      m_options = options;
    }

    public override bool CanSeek
    {
      get
      {
        return false;
      }
    }

    #region Static Methods

    public static byte[] Compress( byte[] buffer )
    {
      return Compress( buffer, 0, buffer.Length );
    }

    public static byte[] Compress( byte[] buffer, int offset, int count )
    {
      if( buffer == null )
        throw new ArgumentNullException( "buffer" );
      if( offset < 0 )
        ExceptionHelper.ThrowArgumentOutOfRangeException( "offset", offset, "The offset parameter cannot be less than zero." );
      if( count < 0 )
        ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count, "The count parameter cannot be less than zero." );
      if( count > buffer.Length - offset )
        ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count, "The count parameter exceeds the buffer's remaining length after offset." );

      MemoryStream outputStream = new MemoryStream();

      using( LZMACompressedStream stream = new LZMACompressedStream( outputStream ) )
      {
        stream.Write( buffer, offset, count );
        stream.Transient = true;
      }

      // ToArray is read after the using block, so whatever the LZMA stream writes on disposal is
      // included. MemoryStream.ToArray still works after the memory stream has been closed.
      return outputStream.ToArray();
    }

    public static byte[] Decompress( byte[] buffer )
    {
      if( buffer == null )
        throw new System.ArgumentNullException( "buffer" );

      return Decompress( buffer, 0, buffer.Length );
    }

    public static byte[] Decompress( byte[] buffer, int offset, int count )
    {
      if( buffer == null )
        throw new System.ArgumentNullException( "buffer" );
      if( offset < 0 )
        ExceptionHelper.ThrowArgumentOutOfRangeException( "offset", offset, "The offset parameter cannot be less than zero." );
      if( count < 0 )
        ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count, "The count parameter cannot be less than zero." );
      if( count > buffer.Length - offset )
        ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count, "The count parameter exceeds the buffer's remaining length after offset." );

      byte[] output = new byte[ 0 ];

      using( MemoryStream inputStream = new MemoryStream( buffer, offset, count ) )
      {
        using( MemoryStream outputStream = new MemoryStream() )
        {
          using( LZMACompressedStream stream = new LZMACompressedStream( inputStream ) )
          {
            byte[] data = new byte[ 65536 ];
            int numBytesRead = 0;

            // Copies decompressed data in 64 KiB chunks until Read returns 0, so the output length
            // does not need to be known in advance.
            while( ( numBytesRead = stream.Read( data, 0, data.Length ) ) > 0 )
            {
              outputStream.Write( data, 0, numBytesRead );
            }
          }

          output = outputStream.ToArray();
        }
      }

      return output;
    }

    #endregion Static Methods

    protected override Stream ReadHeader( Stream stream )
    {
      // Sized for the whole header: bytes 0-4 hold the properties and bytes 5-12 hold the 64-bit
      // uncompressed size.
      byte[] header = new byte[ 13 ];

      int numBytesRead = Read( stream, header, 0, 5 );

      // Zero bytes means an empty stream, which is returned unwrapped so reads yield nothing. One
      // to four bytes, or a size field cut short after them, means a truncated header and throws.
      if( numBytesRead > 0 )
      {
        if( numBytesRead < 5 )
          throw new IOException( "There is not enough data in the stream to read a proper LZMA header." );

        Decompressor decompressor = DecompressorFactory.CreateLzmaDecompressor( -1, -1, Xceed.Compression.LZMA.LZMAHeaderType.None );
        Xceed.Compression.LZMA.IManagedLzmaDecompressor managedDecompressor = decompressor as Xceed.Compression.LZMA.IManagedLzmaDecompressor;

        managedDecompressor.SetLZMAProperties( header );

        // Fills header[5..12] right after the properties, so the size is read from the same
        // offsets WriteHeader writes it to.
        numBytesRead = Read( stream, header, 5, 8 );
        if( numBytesRead < 8 )
          throw new IOException( "There is not enough data in the stream to read a proper LZMA header." );

        // BitConverter uses the machine's byte order, which matches how WriteHeader encodes the
        // size.
        managedDecompressor.UncompressedSize = BitConverter.ToInt64( header, 5 );

        CompressedStream decompressionWrapper = new CompressedStream( stream, decompressor );
        decompressionWrapper.Transient = true;
        return decompressionWrapper;
      }

      return stream;
    }

    protected override Stream WriteHeader( Stream stream )
    {
      // This is set on the caller's own options object, so the change is visible through any other
      // reference to it. The size field written below is always -1 rather than a real length.
      m_options.UseEndOfStreamMarker = true;

      Compressor compressor = CompressorFactory.CreateLzmaCompressor( m_options, Xceed.Compression.LZMA.LZMAHeaderType.None );
      Xceed.Compression.LZMA.IManagedLzmaCompressor managedCompressor = compressor as Xceed.Compression.LZMA.IManagedLzmaCompressor;

      //prime the compressor
      byte[] output;
      compressor.Compress( null, 0, 0, false, out output );

      byte[] lzmPropertyHeader = managedCompressor.WriteLZMAProperties();
      stream.Write( lzmPropertyHeader, 0, lzmPropertyHeader.Length );

      long uncompressedSize = -1;
      // -1 encodes as eight 0xFF bytes whatever the byte order.
      output = BitConverter.GetBytes( uncompressedSize );
      stream.Write( output, 0, output.Length );

      CompressedStream compressionWrapper = new CompressedStream( stream, compressor );
      compressionWrapper.Transient = true;
      return compressionWrapper;
    }

    #region Protected Methods

    /// <summary>
    /// The format has no trailer, so there is nothing to read or write after the compressed data.
    /// </summary>
    protected override void ReadFooter( Stream stream )
    {
    }

    protected override void WriteFooter( Stream stream )
    {
    }

    #endregion Protected Methods

    /// <summary>
    /// Loops because Stream.Read may return fewer bytes than requested. Once the stream reports end
    /// of data, it returns early with the partial count, and ReadHeader uses that count to tell an
    /// empty stream from a truncated header.
    /// </summary>
    private int Read( System.IO.Stream stream, byte[] data, int offset, int length )
    {
      int totalRead = 0;

      while( totalRead < length )
      {
        int numBytesRead = stream.Read( data, offset, length - totalRead );
        if( numBytesRead <= 0 )
          return totalRead;

        offset += numBytesRead;
        totalRead += numBytesRead;
      }

      return totalRead;
    }

    private Xceed.Compression.LZMA.LZMAOptions m_options;
  }
}

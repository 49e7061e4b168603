using System;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using Xceed.Utils.Streams;

namespace Xceed.Compression
{
  /// <summary>
  /// Bytes written are compressed into the inner stream, bytes read are decompressed from it.
  /// Closing it closes the inner stream unless Transient is set.
  /// </summary>
  public class CompressedStream : TransientStream
  {
    public CompressedStream( Stream inner, CompressionMethod method, CompressionLevel level )
      : this( inner, method, level, true )
    {
    }

    /// <summary>
    /// With enforceFormatIntegrity, deflated data that stops before its end throws an IOException
    /// on reading; without it, reading ends there.
    /// </summary>
    public CompressedStream( Stream inner, CompressionMethod method, CompressionLevel level, bool enforceFormatIntegrity )
      : base( inner, false )
    {
      m_method = method;
      m_level = ( int )level % 128;
      m_enforceFormatIntegrity = enforceFormatIntegrity;
    }

    public CompressedStream( Stream inner, Compressor compressor )
      : base( inner, false )
    {
      m_compressor = compressor;
    }

    public CompressedStream( Stream inner, Decompressor decompressor )
      : base( inner, false )
    {
      m_decompressor = decompressor;
    }

    /// <summary>
    /// Once the deflated data has ended on reading: minus the count of bytes read from the inner
    /// stream past its end, so that Seek( RemainingOffset, SeekOrigin.Current ) on the inner
    /// stream lands on the first byte after it.
    /// </summary>
    public int RemainingOffset
    {
      get
      {
        return m_remainingOffset;
      }
    }

    public override bool CanSeek
    {
      get
      {
        return false;
      }
    }

    public override long Length
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    public override long Position
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    public override long Seek( long offset, SeekOrigin origin )
    {
      throw new NotSupportedException();
    }

    public override void SetLength( long value )
    {
      throw new NotSupportedException();
    }

    public override int Read( byte[] buffer, int offset, int count )
    {
      if( m_decompressor != null )
        return m_decompressor.Decompress( m_innerStream, buffer, offset, count );

      if( m_method == CompressionMethod.BZip2 )
      {
        if( m_codecStream == null )
          m_codecStream = new BZip2InputStream( m_innerStream ) { IsStreamOwner = false };

        return m_codecStream.Read( buffer, offset, count );
      }

      if( m_inflater == null )
        m_inflater = new Inflater( true );

      while( count > 0 )
      {
        int readCount = m_inflater.Inflate( buffer, offset, count );

        if( readCount > 0 )
          return readCount;

        if( m_inflater.IsFinished )
        {
          m_remainingOffset = -m_inflater.RemainingInput;
          break;
        }

        readCount = m_innerStream.Read( m_inputBuffer, 0, m_inputBuffer.Length );

        if( readCount <= 0 )
        {
          if( m_enforceFormatIntegrity )
            throw new IOException( "The compressed data ends before its end of data." );

          break;
        }

        m_inflater.SetInput( m_inputBuffer, 0, readCount );
      }

      return 0;
    }

    public override void Write( byte[] buffer, int offset, int count )
    {
      if( m_compressor != null )
      {
        byte[] output;
        m_compressor.Compress( buffer, offset, count, false, out output );
        m_innerStream.Write( output, 0, output.Length );
        return;
      }

      if( m_codecStream == null )
      {
        if( m_method == CompressionMethod.BZip2 )
          m_codecStream = new BZip2OutputStream( m_innerStream, m_level ) { IsStreamOwner = false };
        else
          m_codecStream = new DeflaterOutputStream( m_innerStream, new Deflater( m_level, true ) ) { IsStreamOwner = false };
      }

      m_codecStream.Write( buffer, offset, count );
    }

    public override void Flush()
    {
      if( m_codecStream != null )
        m_codecStream.Flush();

      base.Flush();
    }

    protected override void Dispose( bool disposing )
    {
      // The last compressed bytes go out before the inner stream may be closed.
      if( disposing && !m_disposed )
      {
        m_disposed = true;

        if( m_compressor != null )
        {
          byte[] output;
          m_compressor.Compress( null, 0, 0, true, out output );
          m_innerStream.Write( output, 0, output.Length );
        }

        if( m_codecStream != null )
          m_codecStream.Dispose();
      }

      base.Dispose( disposing );
    }

    private CompressionMethod m_method;
    private int m_level;
    private bool m_enforceFormatIntegrity;
    private Compressor m_compressor;
    private Decompressor m_decompressor;
    private Stream m_codecStream;
    private Inflater m_inflater;
    private byte[] m_inputBuffer = new byte[ 4096 ];
    private int m_remainingOffset;
    private bool m_disposed;
  }
}

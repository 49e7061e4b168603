/*
 * Adapts SharpCompress's LzmaStream to the Compressor and Decompressor bases. Each side builds its
 * LzmaStream on its first call. The encoder writes into a MemoryStream that is drained after every
 * Compress call, and disposing it on endOfData flushes the last bytes. The decoder reads from the
 * given source with the properties and sizes it holds at that moment.
 */
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace Xceed.Compression.LZMA
{
  internal class LzmaCompressor : Compressor, IManagedLzmaCompressor
  {
    public LzmaCompressor( LZMAOptions options )
    {
      m_options = options;
    }

    public override void Compress( byte[] buffer, int offset, int count, bool endOfData, out byte[] output )
    {
      if( m_encoder == null )
        m_encoder = new LzmaStream( new LzmaEncoderProperties( m_options.UseEndOfStreamMarker ), false, m_output );

      if( count > 0 )
        m_encoder.Write( buffer, offset, count );

      if( endOfData )
        m_encoder.Dispose();

      // Emptying the buffer after copying keeps each output to the bytes this call produced, so
      // none are handed out twice.
      output = m_output.ToArray();
      m_output.SetLength( 0 );
    }

    public byte[] WriteLZMAProperties()
    {
      return m_encoder.Properties;
    }

    private LZMAOptions m_options;
    private LzmaStream m_encoder;
    private MemoryStream m_output = new MemoryStream();
  }

  internal class LzmaDecompressor : Decompressor, IManagedLzmaDecompressor
  {
    public LzmaDecompressor( int compressedSize, int uncompressedSize )
    {
      m_compressedSize = compressedSize;
      m_uncompressedSize = uncompressedSize;
    }

    public long UncompressedSize
    {
      get
      {
        return m_uncompressedSize;
      }
      set
      {
        m_uncompressedSize = value;
      }
    }

    public void SetLZMAProperties( byte[] properties )
    {
      m_properties = new byte[ 5 ];
      Array.Copy( properties, m_properties, 5 );
    }

    public override int Decompress( Stream source, byte[] buffer, int offset, int count )
    {
      // Properties and UncompressedSize must be set before this first call; later changes no
      // longer reach the decoder.
      if( m_decoder == null )
        m_decoder = new LzmaStream( m_properties, source, m_compressedSize, m_uncompressedSize );

      return m_decoder.Read( buffer, offset, count );
    }

    private int m_compressedSize;
    private long m_uncompressedSize;
    private byte[] m_properties;
    private LzmaStream m_decoder;
  }
}

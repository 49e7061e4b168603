using System.IO;

namespace Xceed.Utils.Streams
{
  public enum ChecksumType
  {
    CRC32
  }

  /// <summary>
  /// Passes reads and writes to the inner stream and keeps the checksum of every byte that goes
  /// through. Closing it closes the inner stream.
  /// </summary>
  public class ChecksumStream : TransientStream
  {
    public ChecksumStream( Stream inner, ChecksumType checksumType )
      : base( inner, false )
    {
    }

    public int Checksum
    {
      get
      {
        return m_checksum;
      }
    }

    public override int Read( byte[] buffer, int offset, int count )
    {
      int readCount = base.Read( buffer, offset, count );
      m_checksum = CalculateCrc32( buffer, offset, readCount, m_checksum );
      return readCount;
    }

    public override void Write( byte[] buffer, int offset, int count )
    {
      m_checksum = CalculateCrc32( buffer, offset, count, m_checksum );
      base.Write( buffer, offset, count );
    }

    /// <summary>
    /// The CRC-32 of gzip and zip. It chains: the CRC of a + b is
    /// CalculateCrc32( b, 0, b.Length, CalculateCrc32( a, 0, a.Length, 0 ) ).
    /// </summary>
    public static int CalculateCrc32( byte[] buffer, int offset, int count, int previous )
    {
      uint crc = ~( uint )previous;

      for( int i = offset; i < offset + count; i++ )
      {
        crc = CrcTable[ ( crc ^ buffer[ i ] ) & 0xff ] ^ ( crc >> 8 );
      }

      return ( int )~crc;
    }

    private static uint[] MakeCrcTable()
    {
      uint[] table = new uint[ 256 ];

      for( uint n = 0; n < 256; n++ )
      {
        uint c = n;

        for( int k = 0; k < 8; k++ )
        {
          c = ( ( c & 1 ) != 0 ) ? ( 0xedb88320 ^ ( c >> 1 ) ) : ( c >> 1 );
        }

        table[ n ] = c;
      }

      return table;
    }

    private static readonly uint[] CrcTable = MakeCrcTable();
    private int m_checksum;
  }
}

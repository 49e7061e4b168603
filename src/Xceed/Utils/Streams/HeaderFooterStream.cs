using System;
using System.IO;

namespace Xceed.Utils.Streams
{
  /// <summary>
  /// Passes reads and writes to the original stream. On reading, the last ReservedFooter bytes of
  /// the original stream are held back from Read; GetFooter gives them.
  /// </summary>
  public class HeaderFooterStream : TransientStream
  {
    public HeaderFooterStream( Stream inner )
      : base( inner, false )
    {
    }

    public int ReservedFooter
    {
      get
      {
        return m_footer.Length;
      }
      set
      {
        m_footer = new byte[ value ];
        m_footerCount = 0;
      }
    }

    /// <summary>
    /// Copies the footer bytes held back so far to buffer at index and returns their count.
    /// </summary>
    public int GetFooter( byte[] buffer, int index )
    {
      Array.Copy( m_footer, 0, buffer, index, m_footerCount );
      return m_footerCount;
    }

    public override int Read( byte[] buffer, int offset, int count )
    {
      if( m_footer.Length == 0 )
        return base.Read( buffer, offset, count );

      // The held-back bytes come first, then as many new bytes as keep a whole footer behind.
      byte[] data = new byte[ count + m_footer.Length ];
      int total = m_footerCount;
      int readCount;

      Array.Copy( m_footer, data, total );

      while( ( total < data.Length ) && ( ( readCount = base.Read( data, total, data.Length - total ) ) > 0 ) )
      {
        total += readCount;
      }

      int given = Math.Max( 0, total - m_footer.Length );

      Array.Copy( data, 0, buffer, offset, given );
      m_footerCount = total - given;
      Array.Copy( data, given, m_footer, 0, m_footerCount );
      return given;
    }

    private byte[] m_footer = new byte[ 0 ];
    private int m_footerCount;
  }
}

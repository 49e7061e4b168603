using System;
using System.IO;

namespace Xceed.Utils.Streams
{
  /// <summary>
  /// Wraps a stream that may not seek and keeps the bytes last read from it, so that
  /// Seek( negative, SeekOrigin.Current ) goes back over them and the next reads give them again.
  /// Closing it closes the inner stream.
  /// </summary>
  public class SlidingWindowStream : TransientStream
  {
    public SlidingWindowStream( Stream inner )
      : base( inner, false )
    {
      m_position = inner.CanSeek ? inner.Position : 0;
    }

    public override long Position
    {
      get
      {
        return m_position;
      }
      set
      {
        Seek( value - m_position, SeekOrigin.Current );
      }
    }

    public override int Read( byte[] buffer, int offset, int count )
    {
      int readCount;

      if( m_back > 0 )
      {
        readCount = Math.Min( count, m_back );
        Array.Copy( m_window, m_windowCount - m_back, buffer, offset, readCount );
        m_back -= readCount;
      }
      else
      {
        readCount = base.Read( buffer, offset, count );

        // The window slides: the new bytes go at its end, the oldest fall out.
        int kept = Math.Min( readCount, WindowSize );
        int moved = Math.Min( m_windowCount, WindowSize - kept );

        Array.Copy( m_window, m_windowCount - moved, m_window, 0, moved );
        Array.Copy( buffer, offset + readCount - kept, m_window, moved, kept );
        m_windowCount = moved + kept;
      }

      m_position += readCount;
      return readCount;
    }

    public override void Write( byte[] buffer, int offset, int count )
    {
      base.Write( buffer, offset, count );
      m_position += count;
    }

    /// <summary>
    /// Only SeekOrigin.Current, back over the bytes the window holds, or forward over those
    /// already gone back over.
    /// </summary>
    public override long Seek( long offset, SeekOrigin origin )
    {
      if( ( origin != SeekOrigin.Current ) || ( offset > m_back ) || ( -offset > m_windowCount - m_back ) )
        throw new NotSupportedException( "The sliding window stream can only seek over the bytes it last read." );

      m_back -= ( int )offset;
      m_position += offset;
      return m_position;
    }

    private const int WindowSize = 65536;

    private byte[] m_window = new byte[ WindowSize ];
    private int m_windowCount;
    private int m_back;
    private long m_position;
  }
}

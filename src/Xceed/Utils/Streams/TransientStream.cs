using System;
using System.IO;

namespace Xceed.Utils.Streams
{
  /// <summary>
  /// Passes everything to the inner stream. Closing it leaves the inner stream open while
  /// Transient is true, as it is for a TransientStream made with the public constructor.
  /// </summary>
  public class TransientStream : Stream
  {
    /// <summary>
    /// Always transient, so closing this wrapper never closes the inner stream.
    /// </summary>
    public TransientStream( Stream inner )
      : this( inner, true )
    {
    }

    /// <summary>
    /// A subclass passes false to own the inner stream and close it along with itself.
    /// </summary>
    protected TransientStream( Stream inner, bool transient )
    {
      if( inner == null )
        throw new ArgumentNullException( "inner" );

      m_innerStream = inner;
      m_transient = transient;
    }

    public bool Transient
    {
      get
      {
        return m_transient;
      }
      // The value counts only at the moment of closing. Setting it to true before disposing keeps
      // the inner stream open.
      set
      {
        m_transient = value;
      }
    }

    public override bool CanRead
    {
      get
      {
        return m_innerStream.CanRead;
      }
    }

    public override bool CanSeek
    {
      get
      {
        return m_innerStream.CanSeek;
      }
    }

    public override bool CanWrite
    {
      get
      {
        return m_innerStream.CanWrite;
      }
    }

    public override long Length
    {
      get
      {
        return m_innerStream.Length;
      }
    }

    public override long Position
    {
      get
      {
        return m_innerStream.Position;
      }
      set
      {
        m_innerStream.Position = value;
      }
    }

    public override void Flush()
    {
      m_innerStream.Flush();
    }

    public override int Read( byte[] buffer, int offset, int count )
    {
      return m_innerStream.Read( buffer, offset, count );
    }

    public override void Write( byte[] buffer, int offset, int count )
    {
      m_innerStream.Write( buffer, offset, count );
    }

    public override long Seek( long offset, SeekOrigin origin )
    {
      return m_innerStream.Seek( offset, origin );
    }

    public override void SetLength( long value )
    {
      m_innerStream.SetLength( value );
    }

    protected override void Dispose( bool disposing )
    {
      // Only the first close reaches the inner stream.
      if( disposing && !m_closed )
      {
        m_closed = true;

        // m_transient is read here, at close time, not at construction.
        if( !m_transient )
          m_innerStream.Close();
      }

      // Called on every dispose, including repeated ones, so Stream's own cleanup always runs.
      base.Dispose( disposing );
    }

    protected Stream m_innerStream;
    private bool m_transient;
    private bool m_closed;
  }
}

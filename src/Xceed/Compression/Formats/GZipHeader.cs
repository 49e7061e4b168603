/*
 * Holds the optional fields of a GZip member header as a mutable object that can be frozen: the
 * text flag, the header-checksum flag, the modification time, the extra field, the file name and
 * the comment. Fields start at defaults: both flags are false, the time is taken from DateTime.Now
 * at construction, and the array and strings are empty. The constructors and setters keep null out
 * of the array and strings, so readers never get null from them. Once the internal Lock is called,
 * every setter throws InvalidOperationException, and nothing resets the lock.
 */
using System;

namespace Xceed.Compression.Formats
{
  public class GZipHeader
  {
    #region Constructors

    public GZipHeader()
    {
    }

    /// <summary>
    /// Assigns the fields directly rather than through the setters, so it skips the lock check. A
    /// null extraHeader, fileName or comment simply leaves the empty default in place.
    /// </summary>
    public GZipHeader( bool isTextFile, bool hasHeaderChecksum, System.DateTime lastWriteDateTime, byte[] extraHeader, string fileName, string comment )
    {
      m_isTextFile = isTextFile;
      m_hasHeaderChecksum = hasHeaderChecksum;
      m_lastWriteDateTime = lastWriteDateTime;

      if( extraHeader != null )
        m_extraHeader = extraHeader;
      if( fileName != null )
        m_fileName = fileName;
      if( comment != null )
        m_comment = comment;
    }

    /// <summary>
    /// The new header shares the template's ExtraHeader array rather than copying it. It also
    /// starts unlocked even when the template is locked, because m_lock is not carried over.
    /// </summary>
    public GZipHeader( GZipHeader template )
      : this( template.IsTextFile, template.HasHeaderChecksum, template.LastWriteDateTime, template.ExtraHeader, template.FileName, template.Comment )
    {
    }

    #endregion Constructors

    #region Contents

    public bool IsTextFile
    {
      get
      {
        return m_isTextFile;
      }
      set
      {
        CheckIfLocked();
        m_isTextFile = value;
      }
    }

    public bool HasHeaderChecksum
    {
      get
      {
        return m_hasHeaderChecksum;
      }
      set
      {
        CheckIfLocked();
        m_hasHeaderChecksum = value;
      }
    }

    public DateTime LastWriteDateTime
    {
      get
      {
        return m_lastWriteDateTime;
      }
      set
      {
        CheckIfLocked();
        m_lastWriteDateTime = value;
      }
    }

    public byte[] ExtraHeader
    {
      get
      {
        return m_extraHeader;
      }
      set
      {
        CheckIfLocked();

        if( value == null )
        {
          m_extraHeader = new byte[ 0 ];
        }
        else
        {
          m_extraHeader = value;
        }
      }
    }

    public string FileName
    {
      get
      {
        return m_fileName;
      }
      set
      {
        CheckIfLocked();

        if( value == null )
        {
          m_fileName = string.Empty;
        }
        else
        {
          m_fileName = value;
        }
      }
    }

    public string Comment
    {
      get
      {
        return m_comment;
      }
      set
      {
        CheckIfLocked();

        if( value == null )
        {
          m_comment = string.Empty;
        }
        else
        {
          m_comment = value;
        }
      }
    }

    #endregion Contents

    #region Internal Methods

    /// <summary>
    /// One-way: no member clears m_lock, so a locked header stays read-only for the rest of its
    /// life.
    /// </summary>
    internal void Lock()
    {
      m_lock = true;
    }

    #endregion Internal Methods

    #region Private Methods

    private void CheckIfLocked()
    {
      if( m_lock )
        throw new System.InvalidOperationException( "An attempt was made to modify the header. Once data is written to the GZipCompressedStream, the header cannot be modified." );
    }

    #endregion Private Methods

    #region Private Members

    private bool m_isTextFile = false;
    private bool m_hasHeaderChecksum = false;
    private DateTime m_lastWriteDateTime = System.DateTime.Now;
    private byte[] m_extraHeader = new byte[ 0 ];
    private string m_fileName = string.Empty;
    private string m_comment = string.Empty;

    private bool m_lock = false;

    #endregion Private Members
  }
}

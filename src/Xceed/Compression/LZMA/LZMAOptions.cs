namespace Xceed.Compression.LZMA
{
  public class LZMAOptions
  {
    /// <summary>
    /// Whether the compressed data ends with a marker, so that it can be read without its size.
    /// </summary>
    public bool UseEndOfStreamMarker
    {
      get
      {
        return m_useEndOfStreamMarker;
      }
      set
      {
        m_useEndOfStreamMarker = value;
      }
    }

    private bool m_useEndOfStreamMarker;
  }

  /// <summary>
  /// Where the LZMA header stands. None: the caller writes and reads it.
  /// </summary>
  public enum LZMAHeaderType
  {
    None
  }

  public interface IManagedLzmaCompressor
  {
    /// <summary>
    /// The 5 property bytes of the header. The compressor must have been primed.
    /// </summary>
    byte[] WriteLZMAProperties();
  }

  public interface IManagedLzmaDecompressor
  {
    /// <summary>
    /// Takes the first 5 bytes of properties.
    /// </summary>
    void SetLZMAProperties( byte[] properties );

    /// <summary>
    /// -1 when unknown: the data then ends with a marker.
    /// </summary>
    long UncompressedSize { get; set; }
  }
}

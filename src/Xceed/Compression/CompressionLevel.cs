namespace Xceed.Compression
{
  /// <summary>
  /// The deflate level, and the BZip2 block size in 100 KB. A value raised by 128, as
  /// GZipCompressedStream hands on for its deflated data, asks for the same level.
  /// </summary>
  public enum CompressionLevel
  {
    Normal = 6,
    Highest = 9
  }
}

namespace Xceed.Compression
{
  /// <summary>
  /// Which algorithm a CompressedStream runs. Deflated data is raw deflate, without a zlib header.
  /// </summary>
  public enum CompressionMethod
  {
    Deflated,
    BZip2
  }
}

using System.IO;
using Xceed.Compression.LZMA;

namespace Xceed.Compression
{
  /// <summary>
  /// Compresses data handed to it in parts. A call with a null buffer and a count of zero primes it
  /// and gives no bytes; the call with endOfData gives the last bytes.
  /// </summary>
  public abstract class Compressor
  {
    public abstract void Compress( byte[] buffer, int offset, int count, bool endOfData, out byte[] output );
  }

  /// <summary>
  /// Decompresses the data that it reads from source, up to its end.
  /// </summary>
  public abstract class Decompressor
  {
    public abstract int Decompress( Stream source, byte[] buffer, int offset, int count );
  }

  public static class CompressorFactory
  {
    /// <summary>
    /// LZMAHeaderType.None: the caller writes the header, from WriteLZMAProperties.
    /// </summary>
    public static Compressor CreateLzmaCompressor( LZMAOptions options, LZMAHeaderType headerType )
    {
      return new LzmaCompressor( options );
    }
  }

  public static class DecompressorFactory
  {
    /// <summary>
    /// The sizes of the compressed and of the decompressed data, -1 where unknown. With
    /// LZMAHeaderType.None the caller reads the header and sets the properties it holds.
    /// </summary>
    public static Decompressor CreateLzmaDecompressor( int compressedSize, int uncompressedSize, LZMAHeaderType headerType )
    {
      return new LzmaDecompressor( compressedSize, uncompressedSize );
    }
  }
}

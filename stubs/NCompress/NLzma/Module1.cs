// STAND-IN. Module1 is the native LZMA library, which can't be had here. This stand-in hands the
// encoding to SharpCompress's LZMA encoder (end marker on, default properties), reads and writes
// through the stream wraps and reports through the progress wrap. It returns 8, 9 or 10 when a
// read, a write or a progress call fails.
using System;
using System.IO;
using System.Runtime.InteropServices;
using SharpCompress.Compressors.LZMA;

static class Module1
{
  const int SZ_OK = 0;
  const int SZ_ERROR_READ = 8;
  const int SZ_ERROR_WRITE = 9;
  const int SZ_ERROR_PROGRESS = 10;

  /// <summary>
  /// The handle stands for the encoder; the encoding itself keeps no state between calls.
  /// </summary>
  public static unsafe void* LzmaEnc_Create(ISzAlloc alloc)
  {
    return MyAlloc(1);
  }

  public static unsafe void LzmaEnc_Destroy(void* p, ISzAlloc alloc, ISzAlloc allocBig)
  {
    MyFree(p);
  }

  public static unsafe int LzmaEnc_Encode(void* p, CSeqOutStreamWrap outStream, CSeqInStreamWrap inStream,
    CCompressProgressWrap progress, ISzAlloc alloc, ISzAlloc allocBig)
  {
    OutWrapStream output = new OutWrapStream(outStream);
    byte[] buffer = new byte[1 << 16];
    ulong inSize = 0;
    try
    {
      LzmaStream encoder = new LzmaStream(new LzmaEncoderProperties(true), false, output);
      while (true)
      {
        uint processedSize;
        if (!inStream.Read(buffer, (uint)buffer.Length, out processedSize))
          return SZ_ERROR_READ;
        if (processedSize == 0)
          break;
        encoder.Write(buffer, 0, (int)processedSize);
        inSize += processedSize;
        if (progress != null && !progress.SetRatioInfo(inSize, output.Written))
          return SZ_ERROR_PROGRESS;
      }
      encoder.Dispose();
    }
    catch (IOException) when (outStream.Res != 0)
    {
      return SZ_ERROR_WRITE;
    }
    return SZ_OK;
  }

  /// <summary>
  /// S_OK for SZ_OK, E_FAIL for every other result.
  /// </summary>
  public static int SResToHRESULT(int res)
  {
    return res == SZ_OK ? 0 : unchecked((int)0x80004005);
  }

  public static unsafe void* MyAlloc(uint size)
  {
    return (void*)Marshal.AllocHGlobal((int)size);
  }

  public static unsafe void MyFree(void* p)
  {
    if (p != null)
      Marshal.FreeHGlobal((IntPtr)p);
  }

  /// <summary>
  /// The encoder's output, written through the wrap.
  /// </summary>
  class OutWrapStream : Stream
  {
    private CSeqOutStreamWrap _wrap;
    public ulong Written;
    public OutWrapStream(CSeqOutStreamWrap wrap) { _wrap = wrap; }

    public override void Write(byte[] buffer, int offset, int count)
    {
      byte[] data = new byte[count];
      Array.Copy(buffer, offset, data, 0, count);
      if (!_wrap.Write(data, (uint)count))
        throw new IOException("The output stream failed.");
      Written += (ulong)count;
    }

    public override bool CanRead { get { return false; } }
    public override bool CanSeek { get { return false; } }
    public override bool CanWrite { get { return true; } }
    public override long Length { get { throw new NotSupportedException(); } }
    public override long Position { get { return (long)Written; } set { throw new NotSupportedException(); } }
    public override void Flush() { }
    public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
    public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
    public override void SetLength(long value) { throw new NotSupportedException(); }
  }
}

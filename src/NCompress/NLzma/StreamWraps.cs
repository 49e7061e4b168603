using System.Linq;

/// <summary>
/// Wrap the managed interfaces for the native encoder. A call that fails returns false and keeps
/// the interface's error code in Res.
/// </summary>
class CSeqInStreamWrap
{
  public int Res;
  private ISequentialInStream _stream;
  public CSeqInStreamWrap(ISequentialInStream stream) { _stream = stream; }

  public bool Read(byte[] data, uint size, out uint processedSize)
  {
    Res = _stream.Read(data, size, out processedSize);
    return Res == 0;
  }
}

class CSeqOutStreamWrap
{
  public int Res;
  private ISequentialOutStream _stream;
  public CSeqOutStreamWrap(ISequentialOutStream stream) { _stream = stream; }

  /// <summary>
  /// Writes all size bytes; a stream that takes none of them fails with E_FAIL.
  /// </summary>
  public bool Write(byte[] data, uint size)
  {
    while (size > 0)
    {
      uint processedSize;
      Res = _stream.Write(data, size, out processedSize);
      if (Res == 0 && processedSize == 0)
        Res = unchecked((int)0x80004005);
      if (Res != 0)
        return false;
      size -= processedSize;
      data = data.Skip((int)processedSize).ToArray();
    }
    return true;
  }
}

class CCompressProgressWrap
{
  public int Res;
  private ICompressProgressInfo _progress;
  public CCompressProgressWrap(ICompressProgressInfo progress) { _progress = progress; }

  public bool SetRatioInfo(ulong inSize, ulong outSize)
  {
    Res = _progress.SetRatioInfo(inSize, outSize);
    return Res == 0;
  }
}

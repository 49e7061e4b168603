using System;
using System.Runtime.InteropServices;

partial class COutBuffer
{
  /// <summary>
  /// Writes the pending bytes up to the write position, or up to the end of the buffer when the
  /// write position has wrapped, to the memory buffer and to the stream.
  /// </summary>
  protected unsafe int FlushPart()
  {
    uint size = (_streamPos >= _pos) ? (_bufferSize - _streamPos) : (_pos - _streamPos);
    int result = 0;
    if (_buffer2 != null)
    {
      Buffer.MemoryCopy(_buffer + _streamPos, _buffer2, size, size);
      _buffer2 += size;
    }
    if (_stream != null)
    {
      byte[] data = new byte[size];
      Marshal.Copy((IntPtr)(_buffer + _streamPos), data, 0, (int)size);
      uint processedSize;
      result = _stream.Write(data, size, out processedSize);
      size = processedSize;
    }
    _streamPos += size;
    if (_streamPos == _bufferSize)
      _streamPos = 0;
    if (_pos == _bufferSize)
    {
      _overDict = true;
      _pos = 0;
    }
    _limitPos = (_streamPos > _pos) ? _streamPos : _bufferSize;
    _processedSize += size;
    return result;
  }
}

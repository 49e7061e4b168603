/// <summary>
/// The managed stream and progress interfaces the LZMA encoder reads, writes and reports through.
/// Each returns an HRESULT: zero on success.
/// </summary>
interface ISequentialInStream
{
  /// <summary>
  /// Reads up to size bytes into data; a processedSize of zero means the end of the stream.
  /// </summary>
  int Read(byte[] data, uint size, out uint processedSize);
}

interface ISequentialOutStream
{
  int Write(byte[] data, uint size, out uint processedSize);
}

interface ICompressProgressInfo
{
  int SetRatioInfo(ulong inSize, ulong outSize);
}

interface ICompressCoder
{
  unsafe int Code(ISequentialInStream inStream, ISequentialOutStream outStream,
    ulong* inSize, ulong* outSize, ICompressProgressInfo progress);
}

interface ICompressSetCoderProperties { }

interface ICompressWriteCoderProperties { }

class ISeqInStream { }
class ILookInStream { }
class ISeqOutStream { }
delegate int ProgressDelegate(ulong inSize, ulong outSize);
unsafe delegate void _Mf_Init_Func(void* p);
unsafe delegate byte _Mf_GetIndexByte_Func(void* p, int index);
unsafe delegate uint _Mf_GetNumAvailableBytes_Func(void* p);
unsafe delegate byte* _Mf_GetPointerToCurrentPos_Func(void* p);
unsafe delegate uint _Mf_GetMatches_Func(void* p, uint* distances);
unsafe delegate void _Mf_Skip_Func(void* p, uint num);

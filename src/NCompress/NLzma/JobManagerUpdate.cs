using System;
using System.Linq;
using System.IO;
using Xceed.Compression.Formats;

namespace NCompress.NLzma
{
    /// <summary>
    /// C# Wrapper for LZMAEncoder namespace.
    /// </summary>
    internal class CEncoder : ICompressCoder, ICompressSetCoderProperties, ICompressWriteCoderProperties, IDisposable
    {
        /// <summary>
        /// A pointer on one CEncoder.
        /// </summary>
        private unsafe void* _encoder = null;
        public unsafe virtual int Code(ISequentialInStream inStream, ISequentialOutStream outStream,
          ulong* inSize, ulong* outSize, ICompressProgressInfo progress)
        {

            CSeqInStreamWrap inWrap = new CSeqInStreamWrap( inStream );
            CSeqOutStreamWrap outWrap = new CSeqOutStreamWrap( outStream );
            CCompressProgressWrap progressWrap = new CCompressProgressWrap( progress );

            // The progress wrapper is passed only when the caller supplied a progress object.
            // Otherwise the native encoder receives null and reports no progress.
            int res = Module1.LzmaEnc_Encode( _encoder, outWrap, inWrap,
              progress != null ? progressWrap : null, g_Alloc, g_BigAlloc );

            // Result codes 8, 9 and 10 mean the read, write or progress callback stopped the
            // encoder. When the matching wrapper recorded its own error, that error is returned
            // instead of the generic translated one.
            if ( res == 8 && inWrap.Res != 0 )
            {
                return inWrap.Res;
            }
            else if ( res == 9 && outWrap.Res != 0 )
            {
                return outWrap.Res;
            }
            else if ( res == 10 && progressWrap.Res != 0 )
            {
                return progressWrap.Res;
            }
            // Every other native result is translated to an HRESULT. Zero means success.
            return Module1.SResToHRESULT(res);
        }
        /// <summary>
        /// Constructor for CEncoder. It also instanciate C encoder.
        /// </summary>
        /// <throws>OutOfMemoryException if the encoder object could not be instanciated.</throws>
        public unsafe CEncoder()
        {
            // The native encoder is created with the shared static allocator, so g_Alloc must be
            // set before any CEncoder is constructed.
            _encoder = Module1.LzmaEnc_Create(g_Alloc);
            if (_encoder == null)
            {
                throw new OutOfMemoryException();
            }
        }
        /// <summary>
        /// call Destroy
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
        /// <summary>
        /// Destroy the object.
        /// </summary>
        private unsafe void Destroy()
        {
            if (_encoder != null)
            {
                // It is destroyed with the same allocators it was created with. The pointer is
                // then cleared, so calling Destroy again does nothing.
                Module1.LzmaEnc_Destroy(_encoder, g_Alloc, g_BigAlloc);
                _encoder = null;
            }
        }
        /// <summary>
        /// Release the object resources. This is not reentrant
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The native encoder is released only on explicit disposal. There is no finalizer, so
            // an undisposed encoder is never destroyed.
            if (disposing)
            {
                Destroy();
            }
      
        }
        public static ISzAlloc g_Alloc;
        public static ISzAlloc g_BigAlloc;
    }
}

class CSecToLook
{
  public readonly ISeqInStream s;
  public ILookInStream realStream;
  public CSecToLook()
  {  s = new ISeqInStream(); }
}
class CSecToRead
{
  public readonly ISeqInStream s;
  public ILookInStream realStream;
  public CSecToRead()
  {
      s = new ISeqInStream();
  } 
}
class ICompressProgress
{
  public ProgressDelegate Progress;
}
class ISzAlloc { };
class CLzmaDecBuffers
{
 public unsafe ushort* probs;
 public unsafe byte* dic;
  public unsafe byte* buf;
}
class CMyUnknownImp { }

class CCoderException : Exception
{
    public int ErrorCode;
    public CCoderException( String message, int errorCode, Exception innerException )
    : base( message, innerException )
    {
        ErrorCode = errorCode;
    }
    public CCoderException( String message, int errorCode )
        : base( message )
    {
        ErrorCode = errorCode;
    }
    public CCoderException( String message )
        : base( message )
    {
    }

};
class CInBufferException : CCoderException
{
  public CInBufferException(int errorCode): base(null, errorCode) {}
};

class CInBuffer : IDisposable
{
  unsafe private byte* _buffer;
  unsafe private byte* _bufferLimit;
  unsafe private byte* _bufferBase;
  private ISequentialInStream _stream;
  private UInt64 _processedSize;
  private UInt32 _bufferSize;
  private Boolean _wasFinished;
  unsafe public CInBuffer()
  {
    _buffer = null;
    _bufferLimit = null;
    _bufferBase = null;
    _stream = null;
    _bufferSize = 0;
  }
  private void Destroy()
  {
    Free();
  }
  /// <summary>
  /// Creates (allocates) the buffer.
  /// </summary>
  public unsafe Boolean Create(UInt32 bufferSize)
  {
    UInt32 kMinBlockSize = 1;
    // A requested size of zero is raised to one byte so the allocation is never empty.
    if (bufferSize < kMinBlockSize)
      bufferSize = kMinBlockSize;
    // If a buffer of the same size already exists it is kept, which makes repeated Create calls
    // with one size cheap.
    if (_bufferBase != null && _bufferSize == bufferSize)
      return true;
    Free();
    _bufferSize = bufferSize;
    _bufferBase = (byte *) Module1.MyAlloc(bufferSize);
    return _bufferBase != null;
  }
  public unsafe void Free()
  {
      Module1.MyFree(_bufferBase);
    _bufferBase = null;
  }

  public void SetStream(ISequentialInStream stream) { _stream = stream; }

  public unsafe void Init()
  {
    _processedSize = 0;
    // This rewinds to an empty buffer, with the read pointer equal to the limit, so the first
    // access has to refill from the stream.
    _buffer = _bufferBase;
    _bufferLimit = _buffer;
    _wasFinished = false;
  }
  public void ReleaseStream()
  {
  }
  public Boolean WasFinished(){ return _wasFinished; }
  unsafe protected virtual void Dispose(Boolean disposing)
  {
      if (disposing)
          Destroy();
  }

  public void Dispose()
  {
      Dispose(true);
      System.GC.SuppressFinalize(this);
  }
};
class COutBufferException : CCoderException
{

  public COutBufferException(int errorCode): base(null, errorCode) {}
};

partial class COutBuffer : IDisposable
{
    unsafe protected byte* _buffer;
    protected uint _pos;
    protected uint _limitPos;
    protected uint _streamPos;
    protected uint _bufferSize;
    protected ISequentialOutStream _stream;
    protected UInt64 _processedSize;
    protected  unsafe byte *_buffer2;
    protected  Boolean _overDict;
  unsafe public COutBuffer()
  {
    _buffer = null;
    _pos = 0;
    _stream = null;
    _buffer2 = null;
  }
  private void Destroy()
  {
    Free();
  }
  unsafe public Boolean Create(UInt32 bufferSize)
  {
    UInt32 kMinBlockSize = 1;
    if (bufferSize < kMinBlockSize)
      bufferSize = kMinBlockSize;
    // As in CInBuffer, an existing buffer of the requested size is reused rather than reallocated.
    if (_buffer != null && _bufferSize == bufferSize)
      return true;
    Free();
    _bufferSize = bufferSize;
    _buffer =  (byte *) Module1.MyAlloc(bufferSize);
    return (  _buffer != null );
  }
  unsafe public void Free()
  {
      Module1.MyFree(_buffer);
    _buffer = null;
  }
  unsafe public void SetMemStream(byte *buffer)
  {
    _buffer2 = buffer;
  }
  public void SetStream(ISequentialOutStream stream)  { _stream = stream; }
  public void Init()
  {
    _streamPos = 0;
    // The write limit starts at the full buffer size, and nothing is pending because the stream
    // position equals the write position.
    _limitPos = _bufferSize;
    _pos = 0;
    _processedSize = 0;
    _overDict = false;
  }
  public int Flush()
  {
    // FlushPart is called repeatedly until every buffered byte has reached the stream. The first
    // nonzero result stops the flush and is returned.
    while (_streamPos != _pos)
    {
        int res = FlushPart();
        if ( res != 0 )
        {
            return res;
        }
    }
      return 0;
  }
  public void FlushWithCheck()
  {
     int res = Flush();
      if ( res != 0 )
      {
          throw new COutBufferException(res);
      }

  }
  public void ReleaseStream()
  {
  }
  public UInt64 GetProcessedSize()
  {
    // The count is bytes already flushed plus bytes still pending. When _streamPos is ahead of
    // _pos, the write position has wrapped around, so one buffer length is added. For example,
    // with flushed 100, buffer 16, pos 2 and streamPos 14, the result is 100 + 2 - 14 + 16 = 104.
    UInt64 res = _processedSize + _pos - _streamPos;
    if (_streamPos > _pos)
      res += _bufferSize;
    return res;
   }
  protected unsafe virtual void Dispose(Boolean disposing)
  {
      if (disposing)
          Destroy();
  }

  public void Dispose()
  {
      Dispose(true);
      System.GC.SuppressFinalize(this);
  }

 };

/// <summary>
/// Wrapper for the IMatchFinder structure of the LZMA library.
/// </summary>
class IMatchFinder
{
  public _Mf_Init_Func Init;
  public _Mf_GetIndexByte_Func GetIndexByte;
  public _Mf_GetNumAvailableBytes_Func GetNumAvailableBytes;
  public _Mf_GetPointerToCurrentPos_Func GetPointerToCurrentPos;
  public _Mf_GetMatches_Func GetMatches;
  public _Mf_Skip_Func Skip;

};
/// <summary>
/// Shared constants of the LZMA library
/// </summary>
class Constants
{
  /// <summary>
  /// These are the LZMA state-transition tables for states 0 to 11, indexed by the current state.
  /// States 0 to 6 follow a literal and 7 to 11 follow a match or rep.
  /// </summary>
  public static int[] kLiteralNextStates = { 0, 0, 0, 0, 1, 2, 3, 4, 5, 6, 4, 5 };
  /// <summary>
  /// After a match, states below 7 go to 7 and the rest go to 10.
  /// </summary>
  public static int[] kMatchNextStates = { 7, 7, 7, 7, 7, 7, 7, 10, 10, 10, 10, 10 };
  public static int[] kRepNextStates = { 8, 8, 8, 8, 8, 8, 8, 11, 11, 11, 11, 11 };
  public static int[] kShortRepNextStates = { 9, 9, 9, 9, 9, 9, 9, 11, 11, 11, 11, 11 };
};
class CSeqOutStreamBuf
{
   public ISeqOutStream funcTable;
  unsafe public byte *data;
  public uint rem;
  public int overflow;
 }
namespace Xceed.Compression.Formats
{
    using System;
    using System.IO;
    using NCompress.NLzma;

    /// <summary>
    /// Base class for compressed streams that have a header and a footer.
    /// </summary>
    public abstract class FormattedCompressedStream : Stream
    {
        private bool m_firstRead = true;
        private bool m_firstWrite = true;
        /// <summary>
        /// Whether or not the object has been disposed.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// The stream passed to the constructor.
        /// </summary>
        private Stream m_originalStream;
        /// <summary>
        /// The header-footer stream created from the original stream.
        /// </summary>
        private Xceed.Utils.Streams.HeaderFooterStream m_headerFooterStream;
        /// <summary>
        /// The stream created, either by reading or writing the compressed header of an existing stream.
        /// </summary>
        private Stream m_innerStream;

        /// <summary>
        /// Constructor for the FormattedCompressedStream.
        /// </summary>
        /// <param name="inner">The stream on which we want to apply compression.</param>
        internal FormattedCompressedStream( Stream inner )
        {
            if( inner == null )
                throw new ArgumentNullException( "inner" );

            m_originalStream = inner;
            m_headerFooterStream = new Xceed.Utils.Streams.HeaderFooterStream( inner );
        }

        /// <summary>
        /// Returns whether the inner stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                CheckIfDisposed();

                if( m_innerStream != null )
                    return m_innerStream.CanRead;
                else
                    return m_headerFooterStream.CanRead;
            }
        }

        /// <summary>
        /// Returns whether the inner stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get
            {
                CheckIfDisposed();

                if( m_innerStream != null )
                    return m_innerStream.CanSeek;
                else
                    return m_headerFooterStream.CanSeek;
            }
        }

        /// <summary>
        /// Returns whether the inner stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                CheckIfDisposed();

                if( m_innerStream != null )
                    return m_innerStream.CanWrite;
                else
                    return m_headerFooterStream.CanWrite;
            }
        }

        /// <summary>
        /// Gets the length of the inner stream.
        /// </summary>
        public override long Length
        {
            get
            {
                CheckIfDisposed();

                if( m_innerStream != null )
                    return m_innerStream.Length;
                else
                    return m_headerFooterStream.Length;
            }
        }

        /// <summary>
        /// Gets the current position of the inner stream.
        /// </summary>
        public override long Position
        {
            get
            {
                CheckIfDisposed();

                if( m_innerStream != null )
                    return m_innerStream.Position;
                else
                    return m_headerFooterStream.Position;
            }
            set
            {
                CheckIfDisposed();

                // Setting the position before any read or write throws, because m_innerStream is
                // still null then. The getter, by contrast, falls back to the header-footer
                // stream.
                m_innerStream.Position = value;
            }
        }

        /// <summary>
        /// Gets or sets whether or not to close the original stream after compressing.
        /// </summary>
        public bool Transient
        {
            get
            {
                CheckIfDisposed();

                return m_headerFooterStream.Transient;
            }
            set
            {
                CheckIfDisposed();

                m_headerFooterStream.Transient = value;
            }
        }

        /// <summary>
        /// Reset the object to closed state without rereading the stream.
        /// </summary>
        protected virtual void Reset()
        {
            // Reset recreates the header-footer stream over the same original stream and keeps the
            // caller's Transient setting. The old wrapper is forced to Transient before closing so
            // that closing it leaves the original stream open.
            bool transient = false;

            if( m_headerFooterStream != null )
            {
                transient = Transient;
                m_headerFooterStream.Transient = true;
                m_headerFooterStream.Close();
                m_headerFooterStream = null;
            }

            m_innerStream = null;

            m_firstRead = true;
            m_firstWrite = true;
            // Both first flags are set again, so the next Read or Write calls ReadHeader or
            // WriteHeader anew on the fresh wrapper.
            m_headerFooterStream = new Xceed.Utils.Streams.HeaderFooterStream( m_originalStream );
            Transient = transient;
        }

        /// <summary>
        /// Flushes the inner stream, if there is one.
        /// </summary>
        public override void Flush()
        {
            CheckIfDisposed();

            if( m_innerStream != null )
                m_innerStream.Flush();
        }

        /// <summary>
        /// Seeks within the inner stream, if there is one; otherwise returns zero.
        /// </summary>
        public override long Seek( long offset, SeekOrigin origin )
        {
            CheckIfDisposed();

            if( m_innerStream != null )
                return m_innerStream.Seek( offset, origin );
            else
            {
                // Before the header is processed there is no inner stream, and seeking does
                // nothing and reports zero.
                return 0;
            }
        }

        /// <summary>
        /// Sets the length of the inner stream.
        /// </summary>
        public override void SetLength( long value )
        {
            CheckIfDisposed();

            if( m_innerStream != null )
                m_innerStream.SetLength( value );
        }

        /// <summary>
        /// Reads a number of bytes from the current stream and advances the position within the stream by the number of bytes read.
        /// </summary>
        /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        public override int Read( byte[] buffer, int offset, int count )
        {
            CheckIfDisposed();
            CheckReadHeader();
			
            // The header is read lazily by CheckReadHeader on the first Read, so m_innerStream is
            // never null past this point. A zero-byte read marks the end of the compressed data,
            // and the footer is read then.
            int read = m_innerStream.Read( buffer, offset, count );
            if( read == 0 )
            {
                // ReadFooter runs on every zero-byte read, not just the first one. An override
                // must tolerate being called more than once.
                this.ReadFooter( m_headerFooterStream );
            }

            return read;
        }

        /// <summary>
        /// Writes a sequence of bytes to the current stream and advances the current position within this stream by the number of bytes written.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
        /// <param name="offset">The byte offset in buffer at which to begin copying bytes to the current stream.</param>
        /// <param name="count">The number of bytes to be written to the current stream.</param>
        public override void Write( byte[] buffer, int offset, int count )
        {
            CheckIfDisposed();
            CheckWriteHeader();

            m_innerStream.Write( buffer, offset, count );
        }

       
        /// <summary>
        /// This is used for Zip files.
        /// </summary>
        internal Stream InnerStream
        {
            get
            {
                return m_innerStream;
            }
        }

        /// <summary>
        /// Provides the size of the footer.
        /// </summary>
        internal int FooterSize
        {
            get
            {
                return m_headerFooterStream.ReservedFooter;
            }
        }

        internal void SetReservedFooter( int reservedFooterSize )
        {
            m_headerFooterStream.ReservedFooter = reservedFooterSize;
        }

        internal int GetFooter( byte[] buffer, int index )
        {
            return m_headerFooterStream.GetFooter( buffer, index );
        }

        /// <summary>
        /// Checks whether the header has already been read,
        /// reads it from the original stream if it wasn't.
        /// </summary>
        internal void CheckReadHeader()
        {
            // Reading and writing are mutually exclusive. Once a write has created the inner
            // stream through WriteHeader, that stream cannot serve reads, so any later read is
            // rejected.
            if( !m_firstWrite )
            {
                throw new InvalidOperationException( "An attempt was made to both read and write on a FormattedCompressedStream." );
            }

            // m_firstRead is cleared before ReadHeader runs. If ReadHeader throws, later reads
            // skip the header and fail on the null inner stream instead of retrying.
            if( m_firstRead )
            {
                m_firstRead = false;
                m_innerStream = this.ReadHeader( m_headerFooterStream );
            }

            if( m_innerStream == null )
            {
                throw new NullReferenceException( "The compressed stream was not provided by the formatted stream." );
            }
        }

        /// <summary>
        /// Checks whether the header has already been written,
        /// writes it to the original stream if it wasn't.
        /// </summary>
        internal void CheckWriteHeader()
        {
            // This mirrors CheckReadHeader. After any read, a write would reuse a stream created
            // by ReadHeader, so it is refused.
            if( !m_firstRead )
            {
                throw new InvalidOperationException( "An attempt was made to both read and write on a FormattedCompressedStream." );
            }

            // m_firstWrite is cleared before WriteHeader runs. If WriteHeader throws, later writes
            // fail on the null inner stream, and Dispose still calls WriteFooter.
            if( m_firstWrite )
            {
                m_firstWrite = false;
                m_innerStream = this.WriteHeader( m_headerFooterStream );
            }

            if( m_innerStream == null )
            {
                throw new NullReferenceException( "The compressed stream was not provided by the formatted stream." );
            }
        }

        /// <summary>
        /// Read the header of the original stream, and returns the compressed data stream.
        /// </summary>
        /// <param name="stream">The stream from which to read the header.</param>
        /// <returns>The stream containing the compressed data.</returns>
        protected abstract Stream ReadHeader( Stream stream );

        /// <summary>
        /// Write the header of the given stream, and returns the compressed data stream.
        /// </summary>
        /// <param name="stream">The stream on which to write the header.</param>
        /// <returns>The stream containing the compressed data.</returns>
        protected abstract Stream WriteHeader( Stream stream );

        /// <summary>
        /// Read the footer of the original stream, but don't necessarily close the stream.
        /// </summary>
        /// <param name="stream">The stream from which to read the footer.</param>
        protected abstract void ReadFooter( Stream stream );

        /// <summary>
        /// Writes the footer of the compressed stream, but don't necessarily close it.
        /// </summary>
        /// <param name="stream">The stream on which to write the footer.</param>
        protected abstract void WriteFooter( Stream stream );

        ~FormattedCompressedStream()
        {
            Dispose( false );
        }
        
        /// <summary>
        /// Dispose of the object, and optionally release the unmanaged resources.
        /// </summary>
        /// <param name="disposing">Whether or not to dispose of the unmanaged resources.</param>
        protected override void Dispose( bool disposing )
        {
            // Dispose is idempotent, and only the first call does any work. The finalizer path
            // (disposing false) only drops the references and closes nothing.
            if( !m_disposed )
            {
                if( disposing )
                {
                    // First, dispose the inner stream.
                    if( m_innerStream != null )
                    {
                        // The inner stream is closed before the footer is written. This lets it
                        // flush its remaining compressed bytes to the header-footer stream, so the
                        // footer lands after them.
                        m_innerStream.Close();
                    }

                    // Now, write the footer and clean up the other streams, even if an exception occurred.
                    try
                    {
                        // A footer is written only when something was written through this object.
                        // Read-only or unused streams get no footer.
                        if( !m_firstWrite )
                        {
                            this.WriteFooter( m_headerFooterStream );
                        }
                    }
                    finally
                    {
                        // The header-footer stream is closed even if WriteFooter throws. Whether
                        // the original stream is also closed depends on Transient.
                        m_headerFooterStream.Close();
                    }
                }

                m_innerStream = null;
                m_headerFooterStream = null;
                m_disposed = true;
            }
        }

        private void CheckIfDisposed()
        {
            if( m_disposed )
            {
                throw new ObjectDisposedException( "FormattedCompressedStream", "Cannot access a stream once it has been closed." );
            }
        }
    }

    public class BZip2CompressedStream : FormattedCompressedStream
    {
        private CompressionLevel m_compressionLevel;

        public BZip2CompressedStream( Stream inner )
            : this( inner, CompressionLevel.Normal )
        {
        }

        public BZip2CompressedStream( Stream inner, CompressionLevel compressionLevel )
            : base( inner )
        {
            Licenser.VerifyLicense();
            m_compressionLevel = compressionLevel;
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }



        /// <summary>
        /// Compresses the given byte array, and creates a new array with the result.
        /// </summary>
        /// <param name="buffer">The buffer containing the data to be compressed.</param>
        /// <returns>An array containing the compressed bytes.</returns>
        public static byte[] Compress( byte[] buffer )
        {
            return BZip2CompressedStream.Compress( buffer, 0, buffer.Length );
        }



        /// <summary>
        /// Compresses the given byte array, and creates a new array with the result.
        /// </summary>
        /// <param name="buffer">The buffer containing the data to be compressed.</param>
        /// <param name="offset">The offset within the buffer at which the data to be compressed begins.</param>
        /// <param name="count">The number of bytes to compress.</param>
        /// <returns>An array containing the compressed bytes.</returns>
        public static byte[] Compress( byte[] buffer, int offset, int count )
        {
            if( buffer == null )
                throw new ArgumentNullException( "buffer" );
            if( offset < 0 )
                Xceed.Utils.Exceptions.ExceptionHelper.ThrowArgumentOutOfRangeException( "offset", offset, "The offset parameter cannot be less than zero." );
            if( count < 0 )
                Xceed.Utils.Exceptions.ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count, "The count parameter cannot be less than zero." );
            // Written as count > Length - offset rather than offset + count > Length, so large
            // values cannot overflow int. For example, Length 10 with offset 4 allows a count of
            // up to 6.
            if( count > buffer.Length - offset )
                Xceed.Utils.Exceptions.ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count, "The count parameter exceeds the buffer's remaining length after offset." );

            MemoryStream outStream = new MemoryStream();
            using( BZip2CompressedStream bzip2 = new BZip2CompressedStream( outStream ) )
            {
                bzip2.Write( buffer, offset, count );
                // Transient is set inside the using block so that disposing the BZip2 stream
                // leaves outStream open. The footer and the flushed data stay readable through
                // ToArray below.
                bzip2.Transient = true;
            }

            // ToArray works after the compressor is disposed because outStream itself was never
            // closed.
            return outStream.ToArray();
        }

        /// <summary>
        /// Decompresses the given byte array, and creates a new array with the result.
        /// </summary>
        /// <param name="buffer">The buffer containing the data to be decompressed.</param>
        /// <returns>An array containing the decompressed bytes.</returns>
        public static byte[] Decompress( byte[] buffer )
        {
            if( buffer == null )
                throw new ArgumentNullException( "buffer" );

            return BZip2CompressedStream.Decompress( buffer, 0, buffer.Length );
        }

        /// <summary>
        /// Decompresses the given byte array, and creates a new array with the result.
        /// </summary>
        /// <param name="buffer">The buffer containing the data to be decompressed.</param>
        /// <param name="offset">The offset within the buffer at which the data to be decompressed begins.</param>
        /// <param name="count">The number of bytes to decompress.</param>
        /// <returns>An array containing the decompressed bytes.</returns>
        public static byte[] Decompress( byte[] buffer, int offset, int count )
        {
            if( buffer == null )
                throw new ArgumentNullException( "buffer" );
            if( offset < 0 )
                Xceed.Utils.Exceptions.ExceptionHelper.ThrowArgumentOutOfRangeException( "offset", offset, "The offset parameter cannot be less than zero." );
            if( count < 0 )
                Xceed.Utils.Exceptions.ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count, "The count parameter cannot be less than zero." );
            // This is the same overflow-safe range check as in Compress. The MemoryStream below
            // reads only the bytes from offset to offset + count.
            if( count > buffer.Length - offset )
                Xceed.Utils.Exceptions.ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count, "The count parameter exceeds the buffer's remaining length after offset." );

            // Starts empty so a value is always returned. It is replaced by the decompressed bytes
            // once the read loop finishes.
            byte[] outBuffer = new byte[ 0 ];
            using( MemoryStream inStream = new MemoryStream( buffer, offset, count ) )
            {
                using( MemoryStream outStream = new MemoryStream() )
                {
                    using( BZip2CompressedStream bzip2 = new BZip2CompressedStream( inStream ) )
                    {
                        byte[] innerBuffer = new byte[ 65536 ];

                        // The loop reads 64 KiB chunks until Read returns zero. That final
                        // zero-byte read is also what triggers ReadFooter.
                        for( int bytesRead = bzip2.Read( innerBuffer, 0, innerBuffer.Length ); bytesRead > 0; bytesRead = bzip2.Read( innerBuffer, 0, innerBuffer.Length ) )
                        {
                            outStream.Write( innerBuffer, 0, bytesRead );
                        }
                    }

                    outBuffer = outStream.ToArray();
                }
            }

            return outBuffer;
        }
       

        protected override Stream ReadHeader( Stream stream )
        {
            // The inner CompressedStream is made Transient so that closing it in Dispose does not
            // close the header-footer stream. That stream still has to be closed separately after
            // the footer step.
            CompressedStream result = new CompressedStream( stream, CompressionMethod.BZip2, m_compressionLevel );
            result.Transient = true;
            return result;
        }

        protected override Stream WriteHeader( Stream stream )
        {
            CompressedStream result = new CompressedStream( stream, CompressionMethod.BZip2, m_compressionLevel );
            result.Transient = true;
            return result;
        }

        protected override void ReadFooter( Stream stream )
        {
        }

        protected override void WriteFooter( Stream stream )
        {
        }
    }
}

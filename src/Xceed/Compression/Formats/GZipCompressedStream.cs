/*
 * Reads and writes gzip-format data by overriding the header, footer and reset hooks of
 * FormattedCompressedStream. ReadHeader and WriteHeader handle the 10-byte fixed header, the
 * optional extra field, file name, comment and 16-bit header checksum. Each then returns a CRC32
 * ChecksumStream around a Deflate CompressedStream that carries the body. Read and Write add up
 * uncompressed bytes in m_uncompressedSize, so the footer's size field can be written or checked
 * along with the CRC32. Reset clears that count, the body streams and the header so another member
 * can follow, and the static Compress and Decompress do a whole round trip on byte arrays.
 */
using System;
using System.IO;
using System.Text;
using Xceed.Compression;
using Xceed.Utils.Exceptions;
using Xceed.Utils.Streams;

namespace Xceed.Compression.Formats
{
    public partial class GZipCompressedStream : FormattedCompressedStream
    {
        #region Constructors

        /// <summary>
        /// Delegates with both boolean arguments set to false.
        /// </summary>
        public GZipCompressedStream( Stream inner )
            : this( inner, false, false )
        {
        }

        public GZipCompressedStream( Stream inner, CompressionLevel level, bool readHeader )
            : this( inner, level, readHeader, true )
        {
        }

        /// <summary>
        /// The concatenateSegments value passed here ends up in m_concatenateSegments, which lets
        /// Read continue into a following gzip member instead of stopping at the first footer.
        /// </summary>
        public GZipCompressedStream( Stream inner, bool concatenateSegments )
            : this( inner, concatenateSegments, false )
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gives the live GZipHeader instance. Reset replaces it with a new object, so a reference
        /// taken earlier will not reflect a header read later.
        /// </summary>
        public GZipHeader Header
        {
            get
            {
                return m_gzipHeader;
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Compresses the whole array at CompressionLevel.Highest.
        /// </summary>
        public static byte[] Compress( byte[] buffer )
        {
            if( buffer == null )
                throw new ArgumentNullException( "buffer" );

            return Compress( buffer, 0, buffer.Length, CompressionLevel.Highest );
        }

        public static byte[] Compress( byte[] buffer, CompressionLevel level )
        {
            if( buffer == null )
                throw new ArgumentNullException( "buffer" );

            return Compress( buffer, 0, buffer.Length, level );
        }

        /// <summary>
        /// Checks the range, compresses count bytes from offset into a MemoryStream and returns the
        /// result as a new array. With a 10-byte buffer, offset 4 and count 6 pass the checks,
        /// while count 7 throws because only 6 bytes remain after the offset.
        /// </summary>
        public static byte[] Compress( byte[] buffer, int offset, int count, CompressionLevel level )
        {
            if( buffer == null )
                throw new ArgumentNullException( "buffer" );

            if( offset < 0 )
                ExceptionHelper.ThrowArgumentOutOfRangeException( "offset", offset,
                    "The offset parameter cannot be less than zero." );

            if( count < 0 )
                ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count,
                    "The count parameter cannot be less than zero." );

            if( count > ( buffer.Length - offset ) )
                ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count,
                    "The count parameter exceeds the buffer's remaining length after offset." );

            MemoryStream memoryStream = new MemoryStream();

            using( GZipCompressedStream stream = new GZipCompressedStream( memoryStream, level ) )
            {
                stream.Write( buffer, offset, count );
                // Transient is set just before the using block disposes the stream, and
                // memoryStream is read only after that block ends. The returned array therefore
                // includes whatever the stream writes when it is disposed.
                stream.Transient = true;
            }

            // MemoryStream.ToArray still works after the stream has been closed.
            return memoryStream.ToArray();
        }

        public static byte[] Decompress( byte[] buffer )
        {
            if( buffer == null )
                throw new ArgumentNullException( "buffer" );

            return Decompress( buffer, 0, buffer.Length );
        }

        /// <summary>
        /// Decompresses count bytes starting at offset and returns the result. A
        /// GZipCompressedStream over a read-only MemoryStream view of the input is drained into a
        /// second MemoryStream.
        /// </summary>
        public static byte[] Decompress( byte[] buffer, int offset, int count )
        {
            if( buffer == null )
                throw new ArgumentNullException( "buffer" );

            if( offset < 0 )
                ExceptionHelper.ThrowArgumentOutOfRangeException( "offset", offset,
                    "The offset parameter cannot be less than zero." );

            if( count < 0 )
                ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count,
                    "The count parameter cannot be less than zero." );

            if( count > ( buffer.Length - offset ) )
                ExceptionHelper.ThrowArgumentOutOfRangeException( "count", count,
                    "The count parameter exceeds the buffer's remaining length after offset." );

            // An empty array is the starting value; it is replaced once the read loop finishes.
            byte[] outbuffer = new byte[0];

            using( MemoryStream memoryStream = new MemoryStream( buffer, offset, count ) )
            {
                using( MemoryStream tempstream = new MemoryStream() )
                {
                    using( GZipCompressedStream stream = new GZipCompressedStream( memoryStream ) )
                    {
                        // Output is pulled in 32768-byte chunks until Read returns 0.
                        byte[] decompressedbuffer = new byte[32768];
                        int decompressedbufferSize = 0;

                        while( ( decompressedbufferSize = stream.Read( decompressedbuffer, 0, decompressedbuffer.Length ) ) > 0 )
                        {
                            tempstream.Write( decompressedbuffer, 0, decompressedbufferSize );
                        }
                    }

                    outbuffer = tempstream.ToArray();
                }
            }

            return outbuffer;
        }

        #endregion Public Methods

        #region Public Stream Methods

        /// <summary>
        /// Adds each returned count to m_uncompressedSize so ReadFooter can compare it with the
        /// stored size. If the current member is exhausted and concatenation is on, one more base
        /// Read is made so the caller gets data from the next member in the same call instead of a
        /// 0 that would end its loop.
        /// </summary>
        public override int Read( byte[] buffer, int offset, int count )
        {
            int readCount = base.Read( buffer, offset, count );

            m_uncompressedSize += readCount;

            if( ( readCount <= 0 ) && m_concatenateSegments )
            {
                readCount = base.Read( buffer, offset, count );
                m_uncompressedSize += readCount;
            }

            return readCount;
        }

        /// <summary>
        /// The full count is added only after the base write returns, so a write that throws is not
        /// counted.
        /// </summary>
        public override void Write( byte[] buffer, int offset, int count )
        {
            base.Write( buffer, offset, count );

            m_uncompressedSize += count;
        }

        #endregion Public Stream Methods

        #region Protected Methods

        /// <summary>
        /// Closing m_checksumStream also drops the m_compressedStream reference. That way the
        /// second block does not close the compressed stream separately when a checksum stream was
        /// present.
        /// </summary>
        protected override void Reset()
        {
            if( m_checksumStream != null )
            {
                m_checksumStream.Close();
                m_checksumStream = null;
                m_compressedStream = null;
            }

            if( m_compressedStream != null )
            {
                m_compressedStream.Close();
                m_compressedStream = null;
            }

            m_uncompressedSize = 0;
            // A fresh header object is created so the next member's fields start from defaults.
            m_gzipHeader = new GZipHeader();

            base.Reset();
        }

        /// <summary>
        /// Parses one gzip member header from stream and returns the stream the body is read
        /// through. When not even one header byte is available, it returns a plain TransientStream
        /// over stream and builds no decompressor or checksum.
        /// </summary>
        protected override Stream ReadHeader( Stream stream )
        {
            byte[] headerBytes = null;
            bool hasExtraHeader = false;
            bool hasFilename = false;
            bool hasComment = false;
            int headerChecksum = 0;

            using( BinaryReader reader = new BinaryReader( new TransientStream( stream ) ) )
            {
                headerBytes = reader.ReadBytes( 10 );

                if( ( headerBytes == null ) || ( headerBytes.Length == 0 ) )
                    return new TransientStream( stream );

                // Between 1 and 9 bytes means a truncated header, which is an error; 0 bytes was
                // treated as end of data just above.
                if( headerBytes.Length != 10 )
                    throw new IOException( "There is not enough data in the stream." );

                // Bytes 0 and 1 must be the gzip signature, and byte 2 the compression method,
                // where only 8 (Deflate) is accepted. Byte 3 holds the flag bits tested below.
                if( ( headerBytes[0] != 0x1f ) || ( headerBytes[1] != 0x8b ) )
                    throw new IOException( "The compressed data contains an invalid header signature." );
                if( headerBytes[2] != 8 )
                    throw new NotSupportedException( "An attempt was made to use an unsupported compression method. Only Deflate is supported by the GZipCompressedStream." );

                m_gzipHeader.IsTextFile = ( headerBytes[3] & IsTextFileBit ) != 0;
                m_gzipHeader.HasHeaderChecksum = ( headerBytes[3] & HasHeaderChecksumBit ) != 0;
                hasExtraHeader = ( headerBytes[3] & HasExtraHeaderBit ) != 0;
                hasFilename = ( headerBytes[3] & HasFilenameBit ) != 0;
                hasComment = ( headerBytes[3] & HasCommentBit ) != 0;

                // Bytes 4 to 7 hold a seconds count, read in BitConverter's byte order. It is
                // scaled to 100-nanosecond units and shifted by a fixed offset before
                // FromFileTime. For example, unixTime 1 gives 10000000 plus the offset.
                uint unixTime = BitConverter.ToUInt32( headerBytes, 4 );
                long fileStamp = ( ( unixTime * 10000000L ) + 116444736000000000L );
                m_gzipHeader.LastWriteDateTime = DateTime.FromFileTime( fileStamp ).ToLocalTime();

                // The header CRC32 is accumulated over every header byte in the order the bytes
                // appear: the fixed 10 bytes, the extra length and data, then the name and
                // comment, each including its terminating zero.
                if( m_gzipHeader.HasHeaderChecksum )
                    headerChecksum = ChecksumStream.CalculateCrc32( headerBytes, 0, headerBytes.Length, headerChecksum );

                m_gzipHeader.ExtraHeader = null;

                if( hasExtraHeader )
                {
                    // The extra field is a 2-byte length followed by that many bytes. A length of
                    // 0 leaves ExtraHeader null.
                    ushort extraHeaderLength = reader.ReadUInt16();

                    if( extraHeaderLength > 0 )
                        m_gzipHeader.ExtraHeader = reader.ReadBytes( extraHeaderLength );

                    if( m_gzipHeader.HasHeaderChecksum )
                    {
                        byte[] extraHeaderLengthBytes = BitConverter.GetBytes( extraHeaderLength );
                        headerChecksum = ChecksumStream.CalculateCrc32( extraHeaderLengthBytes, 0,
                            extraHeaderLengthBytes.Length, headerChecksum );

                        if( extraHeaderLength > 0 )
                            headerChecksum = ChecksumStream.CalculateCrc32(
                                m_gzipHeader.ExtraHeader, 0, extraHeaderLength, headerChecksum );
                    }
                }

                m_gzipHeader.FileName = string.Empty;

                if( hasFilename )
                {
                    using( MemoryStream temp = new MemoryStream() )
                    {
                        byte charByte = 0;
                        // Reads bytes up to the zero terminator; BinaryReader.ReadByte throws
                        // EndOfStreamException if the data ends first.
                        while( ( charByte = reader.ReadByte() ) != 0 )
                        {
                            temp.WriteByte( charByte );
                        }

                        byte[] trimmedBytes = temp.ToArray();
                        // paddedBytes is trimmedBytes plus a trailing zero byte, so the checksum
                        // covers the terminator just as it was read.
                        byte[] paddedBytes = new byte[ trimmedBytes.Length + 1 ];
                        trimmedBytes.CopyTo( paddedBytes, 0 );

                        if( m_gzipHeader.HasHeaderChecksum )
                            headerChecksum = ChecksumStream.CalculateCrc32( paddedBytes, 0, paddedBytes.Length, headerChecksum );

#pragma warning disable 0618

                        // Bytes are decoded with Encoding.Default; WriteHeader encodes with the
                        // same encoding.
                        Encoding encoding = Encoding.Default;
                        m_gzipHeader.FileName = encoding.GetString( trimmedBytes, 0, trimmedBytes.Length );

#pragma warning restore 0618
                    }
                }

                m_gzipHeader.Comment = string.Empty;

                if( hasComment )
                {
                    using( MemoryStream temp = new MemoryStream() )
                    {
                        byte charByte = 0;
                        while( ( charByte = reader.ReadByte() ) != 0 )
                        {
                            temp.WriteByte( charByte );
                        }

                        byte[] trimmedBytes = temp.ToArray();
                        byte[] paddedBytes = new byte[ trimmedBytes.Length + 1 ];
                        trimmedBytes.CopyTo( paddedBytes, 0 );

                        if( m_gzipHeader.HasHeaderChecksum )
                            headerChecksum = ChecksumStream.CalculateCrc32( paddedBytes, 0, paddedBytes.Length, headerChecksum );

#pragma warning disable 0618

                        Encoding encoding = Encoding.Default;
                        m_gzipHeader.Comment = encoding.GetString( trimmedBytes, 0, trimmedBytes.Length );

#pragma warning restore 0618
                    }
                }

                if( m_gzipHeader.HasHeaderChecksum )
                {
                    // The stored 16-bit value is accepted if it matches the low 16 bits of the
                    // CRC32. It is also accepted if it matches the high and low halves XORed
                    // together; only when both differ is the header rejected.
                    ushort calculatedHeaderChecksum = (ushort)( headerChecksum & 0xffff );
                    ushort storedHeaderChecksum = reader.ReadUInt16();

                    if( storedHeaderChecksum != calculatedHeaderChecksum )
                    {
                        calculatedHeaderChecksum = (ushort)( ( headerChecksum >> 16 ) ^ ( headerChecksum & 0xffff ) );

                        if( storedHeaderChecksum != calculatedHeaderChecksum )
                            throw new IOException( "The compressed data contains an invalid header checksum." );
                    }
                }
            }

            // The header is locked once parsing succeeds.
            m_gzipHeader.Lock();

            // The body decompressor reads from stream directly. It and the CRC32 wrapper are kept
            // in fields so ReadFooter can check the checksum and reach RemainingOffset, and so
            // Reset can close them.
            m_compressedStream = new CompressedStream(
                stream, CompressionMethod.Deflated, (CompressionLevel)( (int)m_level + 128 ), m_enforceFormatIntegrity );

            m_compressedStream.Transient = true;
            m_checksumStream = new ChecksumStream( m_compressedStream, ChecksumType.CRC32 );
            return m_checksumStream;
        }

        /// <summary>
        /// Writes a gzip member header built from m_gzipHeader and returns the stream the body is
        /// written through. Each optional field is written, and its flag bit set, only when its
        /// value is non-empty.
        /// </summary>
        protected override Stream WriteHeader( Stream stream )
        {
            byte[] headerBytes = new byte[ 10 ];
            bool hasExtraHeader = false;
            bool hasFilename = false;
            bool hasComment = false;
            int headerChecksum = 0;

            using( BinaryWriter writer = new BinaryWriter( new TransientStream( stream ) ) )
            {
                headerBytes[0] = 0x1f;
                headerBytes[1] = 0x8b;
                headerBytes[2] = 8;
                headerBytes[3] = 0;

                if( m_gzipHeader.IsTextFile )
                    headerBytes[3] |= IsTextFileBit;

                if( m_gzipHeader.HasHeaderChecksum )
                    headerBytes[3] |= HasHeaderChecksumBit;

                if( m_gzipHeader.ExtraHeader.Length > 0 )
                {
                    hasExtraHeader = true;
                    headerBytes[3] |= HasExtraHeaderBit;
                }

                if( m_gzipHeader.FileName.Length > 0 )
                {
                    hasFilename = true;
                    headerBytes[3] |= HasFilenameBit;
                }

                if( m_gzipHeader.Comment.Length > 0 )
                {
                    hasComment = true;
                    headerBytes[3] |= HasCommentBit;
                }

                // The time is converted back to whole seconds, so sub-second precision is lost. A
                // file time one second plus 5000000 ticks past the offset gives unixTime 1.
                DateTime localDateTime = m_gzipHeader.LastWriteDateTime;
                DateTime universalDateTime = localDateTime.ToUniversalTime();
                long fileStamp = universalDateTime.ToFileTime();
                uint unixTime = (uint)( ( fileStamp - 116444736000000000 ) / 10000000);
                byte[] unixTimeBytes = BitConverter.GetBytes( unixTime );
                unixTimeBytes.CopyTo( headerBytes, 4 );
                // Byte 8 stays 0 and byte 9 is set to 0xff.
                headerBytes[9] = 0xff;
                writer.Write( headerBytes );

                // The header checksum is built over the same byte sequence ReadHeader hashes, in
                // the same order, so a header written here passes its low-16-bit check when read
                // back.
                if( m_gzipHeader.HasHeaderChecksum )
                    headerChecksum = ChecksumStream.CalculateCrc32( headerBytes, 0, headerBytes.Length, headerChecksum );

                if( hasExtraHeader )
                {
                    ushort extraHeaderLength = (ushort)m_gzipHeader.ExtraHeader.Length;

                    if( m_gzipHeader.HasHeaderChecksum )
                    {
                        byte[] extraHeaderLengthBytes = BitConverter.GetBytes( extraHeaderLength );
                        headerChecksum = ChecksumStream.CalculateCrc32( extraHeaderLengthBytes, 0,
                            extraHeaderLengthBytes.Length, headerChecksum );
                        headerChecksum = ChecksumStream.CalculateCrc32( m_gzipHeader.ExtraHeader, 0,
                            extraHeaderLength, headerChecksum );
                    }

                    // The length is written before the data to match the 2-byte-length layout
                    // ReadHeader expects.
                    writer.Write( extraHeaderLength );
                    writer.Write( m_gzipHeader.ExtraHeader );
                }

                if( hasFilename )
                {
#pragma warning disable 0618

                    Encoding encoding = Encoding.Default;
                    byte[] trimmedBytes = encoding.GetBytes( m_gzipHeader.FileName );

#pragma warning restore 0618

                    // The extra trailing zero in paddedBytes is the terminator written to the
                    // output.
                    byte[] paddedBytes = new byte[ trimmedBytes.Length + 1 ];
                    trimmedBytes.CopyTo( paddedBytes, 0 );

                    if( m_gzipHeader.HasHeaderChecksum )
                        headerChecksum = ChecksumStream.CalculateCrc32( paddedBytes, 0, paddedBytes.Length, headerChecksum );

                    writer.Write( paddedBytes );
                }

                if( hasComment )
                {
#pragma warning disable 0618

                    Encoding encoding = Encoding.Default;
                    byte[] trimmedBytes = encoding.GetBytes( m_gzipHeader.Comment );

#pragma warning restore 0618

                    byte[] paddedBytes = new byte[ trimmedBytes.Length + 1 ];
                    trimmedBytes.CopyTo( paddedBytes, 0 );

                    if( m_gzipHeader.HasHeaderChecksum )
                        headerChecksum = ChecksumStream.CalculateCrc32( paddedBytes, 0, paddedBytes.Length, headerChecksum );

                    writer.Write( paddedBytes );
                }

                if( m_gzipHeader.HasHeaderChecksum )
                {
                    // Only the low 16 bits of the CRC32 are written.
                    ushort calculatedHeaderChecksum = (ushort)( headerChecksum & 0xffff );
                    writer.Write( calculatedHeaderChecksum );
                }
            }

            m_gzipHeader.Lock();

            // Unlike ReadHeader, the streams built here are not stored in fields; WriteFooter
            // reaches the checksum through InnerStream.
            CompressedStream compressedStream = new CompressedStream(
                stream, CompressionMethod.Deflated, (CompressionLevel)( (int)m_level + 128 ), m_enforceFormatIntegrity );

            compressedStream.Transient = true;
            return new ChecksumStream( compressedStream, ChecksumType.CRC32 );
        }

        /// <summary>
        /// Verifies the 8-byte footer after a member's body and then always calls Reset. This
        /// includes the empty-input case where no decompressor exists, which leaves state ready for
        /// a following member.
        /// </summary>
        protected override void ReadFooter( Stream stream )
        {
            if( m_compressedStream != null )
            {
                // Skip the bytes that were read ahead while decompressing the stream.
                // The remaining data is the footer.
                int bytesRead = m_compressedStream.RemainingOffset;
                m_slidingWindowStream.Seek( bytesRead, SeekOrigin.Current );

                // The footer consists of 8 bytes. 4 bytes for the CRC32 and 4 bytes for the uncompressed size.
                int totalRead = 0;
                byte[] footerBytes = new byte[ FooterLength ];

                // Read may return fewer bytes than requested, so the loop keeps reading until all
                // 8 footer bytes arrive. It fails if the data ends first.
                while( totalRead < FooterLength )
                {
                    int readCount = m_slidingWindowStream.Read( footerBytes, totalRead, FooterLength - totalRead );

                    if( readCount == 0 )
                    {
                        throw new IOException(
                            "Unexpected end of stream reached before reading the GZIP footer." );
                    }

                    totalRead += readCount;
                }

                uint footerChecksum = BitConverter.ToUInt32( footerBytes, 0 );
                // The first 4 bytes must equal the CRC32 of the decompressed data as computed by
                // m_checksumStream.
                if( (int)footerChecksum != m_checksumStream.Checksum )
                    throw new IOException(
                        "The calculated checksum differs from the stored checksum." );

                uint footerSize = BitConverter.ToUInt32( footerBytes, 4 );

                // The stored size is the true size modulo 2^32. For example, 5,000,000,000 bytes
                // read is stored and compared as 705,032,704.
                if( (uint)( m_uncompressedSize & 0xffffffff ) != footerSize )
                    throw new IOException(
                        "The calculated uncompressed size differs from the stored uncompressed size." );
            }

            Reset();
        }

        /// <summary>
        /// Appends the CRC32 of the uncompressed data and then the size modulo 2^32, each as 4
        /// bytes in BitConverter's byte order. It expects InnerStream to be the ChecksumStream
        /// returned by WriteHeader.
        /// </summary>
        protected override void WriteFooter( Stream stream )
        {
            ChecksumStream checksumStream = InnerStream as ChecksumStream;
            stream.Write( BitConverter.GetBytes( (uint)checksumStream.Checksum ), 0, 4 );
            stream.Write( BitConverter.GetBytes( (uint)( m_uncompressedSize & 0xffffffff ) ), 0, 4 );
        }
        #endregion Protected Methods

        #region Private Members

        /// <summary>
        /// Bit masks for the gzip flag byte at header offset 3.
        /// </summary>
        private const byte IsTextFileBit = 0x01;
        private const byte HasHeaderChecksumBit = 0x02;
        private const byte HasExtraHeaderBit = 0x04;
        private const byte HasFilenameBit = 0x08;
        private const byte HasCommentBit = 0x10;

        private const int FooterLength = 8;

        private GZipHeader m_gzipHeader;
        private CompressionLevel m_level;
        /// <summary>
        /// Uncompressed bytes read or written since the last Reset; only its low 32 bits are
        /// written to or compared with the footer.
        /// </summary>
        private long m_uncompressedSize;
        private bool m_enforceFormatIntegrity;
        private CompressedStream m_compressedStream;
        private SlidingWindowStream m_slidingWindowStream;
        private ChecksumStream m_checksumStream;
        /// <summary>
        /// When true, Read retries once after a member ends so consecutive gzip members are read as
        /// one continuous stream.
        /// </summary>
        private bool m_concatenateSegments;

        #endregion Private Members
    }
}

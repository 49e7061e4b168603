/*
 * Carries one byte-progression report: the item's local header and a byte count, both set at
 * construction and exposed read-only.
 */
using System;

namespace Xceed.Zip.ReaderWriter
{
	public class ZipWriterByteProgressionEventArgs
		: EventArgs
	{
		public ZipWriterByteProgressionEventArgs( ZipItemLocalHeader zipItemLocalHeader, long bytesProcessed )
		{
			m_bytesProcessed = bytesProcessed;
			m_zipItemLocalHeader = zipItemLocalHeader;
		}

		public long BytesProcessed
		{
			get
			{
				return m_bytesProcessed;
			}
		}

		public ZipItemLocalHeader ZipItemLocalHeader
		{
			get
			{
				// The constructor accepts a null header, but reading it back throws
				// NullReferenceException instead of returning null.
				if( m_zipItemLocalHeader == null )
				{
					throw new System.NullReferenceException( "ZipItemLocalHeader is null." );
				}

				return m_zipItemLocalHeader;
			}
		}

		private long m_bytesProcessed;
		private ZipItemLocalHeader m_zipItemLocalHeader;
	}
}

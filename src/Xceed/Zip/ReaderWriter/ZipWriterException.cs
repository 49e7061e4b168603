/*
 * Exception type for writer failures; the single-argument constructor forwards to the two-argument
 * one with a null inner exception.
 */
using System;

namespace Xceed.Zip.ReaderWriter
{
	public class ZipWriterException
		: Exception
	{
		public ZipWriterException( string message )
			: this( message, null )
		{
		}

		public ZipWriterException( string message, Exception innerException )
			: base( message, innerException )
		{
			// A null message is kept as an empty string.
			if( string.IsNullOrEmpty( message ) )
				m_message = string.Empty;
			else
				m_message = message;

			m_innerException = innerException;
		}
		private Exception m_innerException;
		private string m_message;
	}
}

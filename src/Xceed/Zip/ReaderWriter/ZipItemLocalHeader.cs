namespace Xceed.Zip.ReaderWriter
{
	/// <summary>
	/// The local header of one zip item, as ZipWriter's progress arguments hand it on.
	/// </summary>
	public class ZipItemLocalHeader
	{
	}
}

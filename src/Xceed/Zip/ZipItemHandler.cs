namespace Xceed.Zip
{
  /// <summary>
  /// Handles one item of a zip storage; ZipItemHandlerToken carries it.
  /// </summary>
  internal class ZipItemHandler
  {
  }
}

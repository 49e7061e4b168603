namespace Xceed.Zip
{
  internal class ItemHeader
  {
    /// <summary>
    /// The data of an item header that lives only while the item is worked on; TransientDataCache
    /// keeps instances of it for reuse.
    /// </summary>
    internal class TransientData
    {
    }
  }
}

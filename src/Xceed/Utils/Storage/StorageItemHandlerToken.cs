namespace Xceed.Utils.Storage
{
  /// <summary>
  /// A token that carries the handler of a storage item.
  /// </summary>
  internal abstract class StorageItemHandlerToken<T>
  {
    protected StorageItemHandlerToken( T itemHandler )
    {
      m_itemHandler = itemHandler;
    }

    protected T m_itemHandler;
  }
}

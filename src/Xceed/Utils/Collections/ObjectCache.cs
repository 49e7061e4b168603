namespace Xceed.Utils.Collections
{
  /// <summary>
  /// The base of caches that keep objects of type T for reuse: CreateObject makes a new one,
  /// ResetObject readies one for its next use.
  /// </summary>
  internal abstract class ObjectCache<T>
  {
    protected abstract T CreateObject();

    protected virtual void ResetObject( T obj )
    {
    }
  }
}

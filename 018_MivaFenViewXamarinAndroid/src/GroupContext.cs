/*
 * Holds two integers, handlerDisposed and logID, set once through the constructor.
 */
namespace MivaFen.View.Xamarin.Android
{
  internal sealed class GroupContext
  {
    internal int handlerDisposed;
    internal int logID;

    internal GroupContext(int first, int second)
    {
      handlerDisposed = first;
      logID = second;
    }
  }
}

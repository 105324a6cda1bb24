/*
 * Pairs two integers, set once from the constructor's first and second arguments.
 */
namespace MivaFen.View.Xamarin.Android
{
  internal class FormTable
  {
    internal int handlerID;
    internal int wrapperHandle;

    internal FormTable(int first, int second)
    {
      this.handlerID = first;
      this.wrapperHandle = second;
    }
  }
}

/*
 * Orders QueueProvider objects by their sessionDisposed integer, smaller values first, and returns
 * zero when the two values are equal.
 */
namespace MivaFen.View.Xamarin.Android
{
  using System.Collections.Generic;

  internal class Activity : IComparer<QueueProvider>
  {
    public int Compare(QueueProvider x, QueueProvider y)
    {
      if(x.sessionDisposed < y.sessionDisposed)
        return -1;
      else if(x.sessionDisposed > y.sessionDisposed)
        return 1;
      else
        return 0;
    }


  }
}

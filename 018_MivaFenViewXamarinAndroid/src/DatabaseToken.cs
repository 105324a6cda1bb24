/*
 * Compares StoreList items by their currentLock value in ascending order, returning zero when the
 * values are equal.
 */
using System.Collections;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
  internal class DatabaseToken : IComparer<StoreList>
  {
    public int Compare(StoreList x, StoreList y)
    {
      if (x.currentLock < y.currentLock)
        return -1;
      return x.currentLock > y.currentLock ? 1 : 0;
    }
  }
}

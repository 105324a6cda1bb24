/*
 * A list of factories whose FreeDialog property adds up each member's OpenReference, giving zero
 * when the list is empty.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Xamarin.Android
{
  internal class ToolbarLoader : Collection<DockingPaneFactory>
  {
    internal ToolbarLoader()
    {
    }

    internal double FreeDialog
    {
      get
      {
        double num = 0;
        for (int i = 0; i < Count; i++)
          num += base[i].OpenReference;
        return num;
      }
    }
  }
}

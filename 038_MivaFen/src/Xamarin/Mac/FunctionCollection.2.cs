/*
 * Maps a name to the reasonPosition entry at the same index as that name in fontHeader, returning
 * an empty string when there is no such entry.
 */
namespace MivaFen.Xamarin.Mac
{
  using System;

  internal partial class FunctionCollection
  {
    internal static string SplitAddin(string name)
    {
      var empty = string.Empty;
      var num = Array.IndexOf<string>(fontHeader, name);
      if (num >= 0)
      {
        if (num < reasonPosition.Length)
        {
          empty = reasonPosition[num];
        }
      }

      return empty;
    }
  }
}

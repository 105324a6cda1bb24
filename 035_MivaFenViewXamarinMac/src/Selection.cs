/*
 * Holds a start and end index pair, with no check of their order or range.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
  internal class Selection
  {
    internal int startIndex;
    internal int endIndex;

    internal Selection(int startIndex, int endIndex)
    {
      this.startIndex = startIndex;
      this.endIndex = endIndex;
    }
  }
}

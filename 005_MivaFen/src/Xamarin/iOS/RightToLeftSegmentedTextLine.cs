/*
 * Segmented line that stores right-to-left segments in reverse order while keeping each run of
 * other segments in its added order. The Text getter walks the list backwards to recover the order
 * in which segments were added.
 */
using System.Linq;
using System.Text;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
  internal class RightToLeftSegmentedTextLine : SegmentedTextLine
  {
    internal RightToLeftSegmentedTextLine() : base()
		{}
    public override string Text
    {
      get
      {
        var result = new StringBuilder();
        // Example: stored [E,c,d,B,A] with c and d not right-to-left reads back as A,B,c,d,E.
        // Right-to-left segments are taken one at a time, while other runs are copied forward as a
        // block.
        int i = segments.Count - 1;
        while (i >= 0)
        {
          if (segments[i].CleanQueue == PdfTextDirection.RightToLeft)
          {
            result.Append(segments[i].RebuildSymbol);
            i--;
            continue;
          }
          int start = i;
          while (start > 0 && segments[start - 1].CleanQueue != PdfTextDirection.RightToLeft)
            start--;
          for (int j = start; j <= i; j++)
            result.Append(segments[j].RebuildSymbol);
          i = start - 1;
        }
        return result.ToString();
      }
    }
    internal override bool AddConnection
    {
      get
			{
				if (segments.Count > 0)
					return segments[0].SaveAspect == ToolboxSite.firstColor;
				return false;
			}
    }
    internal override int FirstContentIndex
    {
      get
      {
        // Returns segments.Count when every segment has AddMethod set; LastContentIndex then
        // returns -1 and SortQueue gives 0.
        int i = 0;
        while (i < segments.Count && segments[i].AddMethod)
          i += 1;
        return i;
      }
    }
    internal override int LastContentIndex
    {
      get
      {
        int i = segments.Count - 1;
        while (i >= 0 && segments[i].AddMethod)
          i += -1;
        return i;
      }
    }

    internal override SegmentedTextLine CreateNew()
    {
      return new RightToLeftSegmentedTextLine();
    }
    internal override double SortQueue
    {
      get
      {
        double result = 0;
        int stop = LastContentIndex;
        for (int index = FirstContentIndex; index <= stop; index++)
          result += segments[index].FindView(false);
        return result;
      }
    }

    internal override void AddSegment(ResourceResolver segment)
    {
      // Right-to-left segments go to the front. A first other segment, or one after a
      // right-to-left segment, also goes to the front and sets insertIndex to 1, and later ones
      // follow it in order: A, B (right-to-left), then c, d give [c,d,B,A].
      if (segment.CleanQueue == PdfTextDirection.RightToLeft)
        segments.Insert(0, segment);
      else if (lastAddedSegment == null || lastAddedSegment.CleanQueue == PdfTextDirection.RightToLeft)
      {
        segments.Insert(0, segment);
        insertIndex = 1;
      }
      else
      {
        segments.Insert(insertIndex, segment);
        insertIndex++;
      }
      lastAddedSegment = segment;
    }
  }
}

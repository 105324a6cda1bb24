/*
 * Base line made of ResourceResolver segments that measures and draws them, treating leading and
 * trailing segments with AddMethod set as outside the content range. ProcessAction sums every
 * segment's width, and SortQueue sums only those up to the last content segment. PrintCondition
 * draws the content range, optionally spreading extra width as padding after AddMethod segments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
  /// <summary>
  /// Text line made of a list of segments.
  /// </summary>
  internal class SegmentedTextLine : PdfTextLine
  {
    /// <summary>
    /// Segments of the line.
    /// </summary>
    protected List<ResourceResolver> segments;

    /// <summary>
    /// Last segment added to the line.
    /// </summary>
    protected ResourceResolver lastAddedSegment;

    /// <summary>
    /// Set to -1 here and not changed by this class; RightToLeftSegmentedTextLine.AddSegment uses
    /// it as the position for the next segment.
    /// </summary>
    protected int insertIndex;

    /// <summary>
    /// Class constructor.
    /// </summary>
    internal SegmentedTextLine() : base(null)
    {
      segments = new List<ResourceResolver>();
      lastAddedSegment = null;
      insertIndex = -1;
    }
    internal override double ProcessAction
    {
      get
      {
        double result = 0;
        int index = 0;
        while (index < segments.Count)
        {
          result += segments[index].FindView(false);
          index += 1;
        }
        return result;
      }
    }
		internal override bool SearchClient
		{
			get
			{
				// True when an AddMethod segment lies between FirstContentIndex and
				// LastContentIndex; an empty range gives false.
				for (int i = LastContentIndex, j = FirstContentIndex; j <= i; j++)
					if (segments[j].AddMethod == true)
						return true;
				return false;
			}
		}
		internal virtual int FirstContentIndex
		{
			get
			{
		  return 0;
			}
		}
	internal virtual int LastContentIndex
    {
      get
		{
				int i = segments.Count - 1;
        		while (i >= 0 && segments[i].AddMethod == true)
          			i--;
				return i;
      }
    }
	internal override double SortQueue
    {
      get
      {
					int stop = LastContentIndex;
					while (stop >= 0 && segments[stop].AddMethod == true)
					stop--;
				double result = 0;
				// Summation starts at index 0 rather than FirstContentIndex, so leading segments
				// count toward the width.
				for (int i = 0; i <= stop; i++)
				{
					result += segments[i].FindView(false);
				}
				return result;
      }
    }

	internal virtual SegmentedTextLine CreateNew()
    {
      return null;
    }
    internal virtual void AddSegment(ResourceResolver segment)
    {
      segments.Add(segment);
    }
    internal override void PrintCondition(Stream stream, byte[] firstBytes, byte[] secondBytes, double extraWidth)
    {

				double padding = 0;
			int start = FirstContentIndex;
			int stop = LastContentIndex;
			// Example: extraWidth 100, three AddMethod segments and a measured total of 70 give
			// padding 10 after each. If the total exceeds extraWidth, no padding is added. With no
			// AddMethod segment, extraWidth is passed unchanged to every segment's AddDatabase
			// instead.
			if (extraWidth > 0)
			{
				int count = 0; double justifiedWidth = 0;
				for (int i = start; i <= stop; i++)
				{
					// Segments tagged firstColor are neither measured nor drawn.
					if (segments[i].SaveAspect != ToolboxSite.firstColor)
					{
						if (segments[i].AddMethod == true)
							count++;
						justifiedWidth += segments[i].FindView(true);
					}
				}
				if (count > 0)
				{
					padding = (extraWidth - justifiedWidth) / count;
					extraWidth = 0;
				}
			}
			double currentWidth = 0;
			for (int i = start; i <= stop; i++)
			{
				if (segments[i].SaveAspect != ToolboxSite.firstColor)
				{
					segments[i].AddDatabase(stream, firstBytes, secondBytes, extraWidth);
					currentWidth += segments[i].FindView(true);
					if (segments[i].AddMethod == true && padding > 0)
					{
						ViewQueue.InsertProject(stream, padding, 0);
						currentWidth += padding;
					}
				}
			}
	// InsertProject receives the negated sum of drawn widths and padding collected in
	// currentWidth.
	ViewQueue.InsertProject(stream, -currentWidth, 0);
    }
  }
}

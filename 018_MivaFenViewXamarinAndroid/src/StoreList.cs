/*
 * Describes where a page sits in view coordinates: left, top, width and height, the PdfVisualPage
 * it shows and several extra integers. CloseEditor maps a view point into page units.
 * EnableContext stores in firstHandler the share of the rectangle that lies inside a given
 * viewport.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
  internal class StoreList
  {
    internal int handlerDisposed;
    internal int logID;
    internal int variable;
    internal int nextGenerator;
    internal int timerLength;
    internal int keywordsList;
    internal double firstHandler;
    internal int currentLock;
    internal PdfVisualPage messageEnabled;
    internal object propStoreHandle;

    internal StoreList(
      PdfVisualPage visualPage,
      int left,
      int top,
      int width,
      int height)
    {
      messageEnabled = visualPage;
      handlerDisposed = left;
      logID = top;
      variable = width;
      nextGenerator = height;
      timerLength = 0;
      keywordsList = 0;
    }

    /// <summary>
    /// Scales the offset from the rectangle's corner by page size over rectangle size; for example,
    /// x 150 with left 50, width 200 and page width 612 gives 306.
    /// </summary>
    internal PdfPoint CloseEditor(double x, double y)
    {
      return new PdfPoint()
      {
        X = (x - handlerDisposed) / variable * messageEnabled.Page.Width,
        Y = (y - logID) / nextGenerator * messageEnabled.Page.Height
      };
    }

    /// <summary>
    /// Clips the rectangle to the viewport on each axis and divides the visible area by the full
    /// area. For example, a 100 by 100 rectangle at 0,0 against a viewport at left 50, width 200
    /// keeps 50 by 100, giving 0.5.
    /// </summary>
    internal void EnableContext(double left, double top, double width, double height)
    {
      var visibleWidth = 0.0;
      var visibleHeight = 0.0;
      // Rectangle starts left of the viewport: the visible part runs from the viewport edge to the
      // rectangle's right edge, capped at the viewport width.
      if (handlerDisposed < left)
      {
        visibleWidth = handlerDisposed + variable - left;
        if (visibleWidth > width)
          visibleWidth = width;
      }
      else
      {
        // Rectangle starts inside: only its far edge can overrun the viewport's right side.
        visibleWidth = variable;
        if (handlerDisposed - left + visibleWidth > width)
          visibleWidth = width - (handlerDisposed - left);
      }
      if (logID < top)
      {
        visibleHeight = logID + nextGenerator - top;
        if (visibleHeight > height)
          visibleHeight = height;
      }
      else
      {
        visibleHeight = nextGenerator;
        if (logID - top + visibleHeight > height)
          visibleHeight = height - (logID - top);
      }
      // Width and height are cast to double so the product cannot overflow int.
      firstHandler = visibleWidth * visibleHeight / ((double) variable * (double) nextGenerator);
    }
  }
}

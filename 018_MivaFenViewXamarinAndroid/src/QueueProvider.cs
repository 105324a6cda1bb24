/*
 * Records where one visual page sits in view pixel space (left, top, width, height) together with
 * the page object. ExtractSelection maps a view point into page units. DisposeStub works out what
 * fraction of the page's area a view rectangle shows and stores it in activeOptions. The Activity
 * comparer sorts by sessionDisposed.
 */
namespace MivaFen.View.Xamarin.Android
{
  using System;
  using MivaFen.Graphics;

  internal class QueueProvider
  {
    internal int handlerID;
    internal int wrapperHandle;
    internal int previousReason;
    internal int fontHeader;
    internal int pathCount;
    internal int idPosition;
    internal double activeOptions;
    internal int sessionDisposed;
    internal PdfVisualPage keywordsSet;
    internal Object dataList;

    internal QueueProvider(PdfVisualPage visualPage, int left, int top, int width, int height)
    {
      this.keywordsSet  = visualPage;
      this.handlerID    = left;
      this.wrapperHandle     = top;
      this.previousReason    = width;
      this.fontHeader     = height;
      this.pathCount      = 0;
      this.idPosition     = 0;
    }

    /// <summary>
    /// Scales offsets from view pixels to page units. For example, left 100, width 200, page width
    /// 612 and pointX 200 give (100 / 200) * 612 = 306.
    /// </summary>
    internal PdfPoint ExtractSelection(double pointX, double pointY)
    {
      PdfPoint point = new PdfPoint();
      point.X = (pointX - this.handlerID) / (double)this.previousReason  * this.keywordsSet.Page.Width;
      point.Y = (pointY - this.wrapperHandle) / (double)this.fontHeader * this.keywordsSet.Page.Height;
      return point;
    }

    internal void DisposeStub(double viewX, double viewY, double viewWidth, double viewHeight)
    {
      double x = 0;
      double y = 0;

      // If the page starts left of the view, the visible span runs from viewX to the page's right
      // edge, capped at the view width. Otherwise the full width is cut at the view's right edge.
      // Height is handled the same way.
      if(this.handlerID < viewX)
      {
        x = this.handlerID + this.previousReason - viewX;
        if(x > viewWidth)
          x = viewWidth;
      }
      else
      {
        x = this.previousReason;
        if((this.handlerID - viewX + x) > viewWidth)
          x = viewWidth - (this.handlerID - viewX);
      }

      if(this.wrapperHandle < viewY)
      {
        y = this.wrapperHandle + this.fontHeader - viewY;

        if(y > viewHeight)
          y = viewHeight;
      }
      else
      {
        y = this.fontHeader;

        if(((this.wrapperHandle - viewY) + y) > viewHeight)
          y = viewHeight - (this.wrapperHandle - viewY);
      }

      // For example, a page 100 wide at -50 with viewX 0 shows 50 pixels, so with its height fully
      // visible the fraction is 0.5. Pages wholly outside the view can give zero or negative
      // values.
      activeOptions = (x * y) / ((double)this.previousReason  * (double)this.fontHeader);
    }
  }
}

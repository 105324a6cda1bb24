/*
 * Records where one visual page sits in view coordinates and relates that placement to the page's
 * own coordinate space. ToPagePoint maps a view point into page units. ComputeVisibleRatio
 * measures how much of the placed rectangle lies inside a view rectangle and stores the fraction
 * in visibleRatio. PageLayoutComparer sorts layouts by the order field.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
  internal class PageLayout
  {
    internal int x;
    internal int y;
    internal int width;
    internal int height;
    internal int horizontalOffset;
    internal int verticalOffset;
    internal double visibleRatio;
    internal int order;
    internal PdfVisualPage visualPage;
    internal object tag;

    internal PageLayout(PdfVisualPage visualPage, int x, int y, int width, int height)
    {
      this.visualPage = visualPage;

      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
      this.horizontalOffset = 0;
      this.verticalOffset = 0;
    }

    internal PdfPoint ToPagePoint(double x, double y)
    {
      PdfPoint point = new PdfPoint();
      // Each axis is scaled by position. With x = 100, width = 200 and a page width of 612, a view
      // x of 150 maps to (50 / 200) * 612 = 153.
      point.X = ((x - this.x) / this.width) * this.visualPage.Page.Width;
      point.Y = ((y - this.y) / this.height) * this.visualPage.Page.Height;

      return point;
    }

    internal void ComputeVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight)
    {
      double width = 0;
      double height = 0;

      // A layout that starts left of the view is measured from the view's left edge to its own
      // right edge, capped at the view width. Otherwise its full width is cut at the view's right
      // edge.
      if (this.x < viewX)
      {
        width = this.x + this.width - viewX;
        if (width > viewWidth)
          width = viewWidth;
      }
      else
      {
        width = this.width;
        if ((this.x - viewX) + width > viewWidth)
          width = viewWidth - (this.x - viewX);
      }

      if (this.y < viewY)
      {
        height = this.y + this.height - viewY;
        if (height > viewHeight)
          height = viewHeight;
      }
      else
      {
        height = this.height;
        if ((this.y - viewY) + height > viewHeight)
          height = viewHeight - (this.y - viewY);
      }

      // Example: a 100x100 layout with only its right half inside the view gives 50 * 100 / 10000
      // = 0.5.
      this.visibleRatio = (width * height) / (this.width * this.height);
    }
  }
}

/*
 * Places one rendered page in the scrolling view in pixel coordinates and maps view pixels back to
 * page units. UpdateVisibleRatio records how much of the page area the viewport shows, and
 * SortOrder is the key PageLayoutComparer orders by.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win;

internal class PageLayout
{
    internal int Left;
    internal int Top;
    internal int Width;
    internal int Height;
    internal int Column;
    internal int Row;
    internal double VisibleRatio;
    internal int SortOrder;
    internal PdfVisualPage VisualPage;
    internal object Tag;
    internal PageLayout(PdfVisualPage visualPage, int left, int top, int width, int height)
    {
        VisualPage = visualPage;
        Left = left;
        Top = top;
        Width = width;
        Height = height;
        Column = 0;
        Row = 0;
    }

    /// <summary>
    /// Scales linearly with no y flip. With Left 100, Width 200 and a page 612 units wide, x = 200
    /// maps to 0.5 * 612 = 306.
    /// </summary>
    internal PdfPoint ToPagePoint(double x, double y)
    {
        return new PdfPoint
        {
            X = (x - (double)Left) / (double)Width * VisualPage.Page.Width,
            Y = (y - (double)Top) / (double)Height * VisualPage.Page.Height
        };
    }

    /// <summary>
    /// Clips the layout to the viewport on each axis separately, then divides the clipped area by
    /// the full area. With Left 50, Width 200, viewX 100 and a wide viewport, 150 of the 200
    /// columns count as visible.
    /// </summary>
    internal void UpdateVisibleRatio(double viewX, double viewY, double viewWidth, double viewHeight)
    {
        double visibleWidth = 0.0;
        double visibleHeight = 0.0;
        if ((double)Left < viewX)
        {
            visibleWidth = (double)(Left + Width) - viewX;
            if (visibleWidth > viewWidth)
            {
                visibleWidth = viewWidth;
            }
        }
        else
        {
            visibleWidth = Width;
            if ((double)Left - viewX + visibleWidth > viewWidth)
            {
                visibleWidth = viewWidth - ((double)Left - viewX);
            }
        }
        if ((double)Top < viewY)
        {
            visibleHeight = (double)(Top + Height) - viewY;
            if (visibleHeight > viewHeight)
            {
                visibleHeight = viewHeight;
            }
        }
        else
        {
            visibleHeight = Height;
            if ((double)Top - viewY + visibleHeight > viewHeight)
            {
                visibleHeight = viewHeight - ((double)Top - viewY);
            }
        }
        VisibleRatio = visibleWidth * visibleHeight / (double)(Width * Height);
    }
}

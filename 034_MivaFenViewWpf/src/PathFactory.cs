/*
 * Places a visual page in view coordinates as a rectangle given by its left, top, width and
 * height. RemoveActivator maps a point in the view into page units. UncheckMethod stores in
 * syncObjectEnabled the fraction of the rectangle's area that falls inside another rectangle.
 */
using System.Windows.Controls;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Function;

namespace MivaFen.View.Wpf
{
    #region PathFactory

    internal class PathFactory
    {
        internal int cancelList;
        internal int wrapperID;
        internal int addressList;
        internal int activeLog;
        internal int firstFont;
        internal int lastLock;
        internal double syncObjectEnabled;
        internal int optionsID;

        internal PdfVisualPage fontEnabled;
        internal object childCancel;

        internal PathFactory(PdfVisualPage page, int left, int top, int width, int height)
        {
            this.fontEnabled = page;
            this.cancelList = left;
            this.wrapperID = top;
            this.addressList = width;
            this.activeLog = height;
            this.firstFont = 0;
            this.lastLock = 0;
        }

        internal PdfPoint RemoveActivator(double viewX, double viewY)
        {
            // This is a linear map. With left 100, width 200 and a page 600 wide, viewX 200 gives
            // (200 - 100) / 200 * 600 = 300.
            double x = (viewX - this.cancelList) / this.addressList * fontEnabled.Page.Width;
            double y = (viewY - this.wrapperID) / this.activeLog * fontEnabled.Page.Height;

            return new PdfPoint() { X = x, Y = y };
        }

        internal void UncheckMethod(double left, double top, double width, double height)
        {
            double areaW = 0;
            double areaH = 0;

            // Calculate intersection area.
            if (this.cancelList < left)
            {
                // When the rectangle starts left of the area, the overlap runs from the area's
                // left edge to the rectangle's right edge, capped at the area width. For example,
                // a rectangle from 0 to 100 against an area starting at 50 gives 50.
                areaW = this.cancelList + this.addressList - left;

                if (areaW > width)
                    areaW = width;
            }
            else
            {
                // When the rectangle starts inside the area, its full width counts unless it runs
                // past the area's right edge.
                areaW = this.addressList;

                if (this.cancelList - left + areaW > width)
                    areaW = width - (this.cancelList - left);
            }

            if (this.wrapperID < top)
            {
                areaH = this.wrapperID + this.activeLog - top;

                if (areaH > height)
                    areaH = height;
            }
            else
            {
                areaH = this.activeLog;

                if (this.wrapperID - top + areaH > height)
                    areaH = height - (this.wrapperID - top);
            }

            // The vertical overlap follows the same two cases. For example, 50 by 100 visible out
            // of a 100 by 100 rectangle gives 0.5.
            syncObjectEnabled = (areaW * areaH) / (this.addressList * this.activeLog);
        }
    }
    #endregion PathFactory
}

/*
 * Places a page on screen as a rectangle given by origin and size. FindMenu maps a screen point
 * into page units by its relative position inside that rectangle, and PublishCommand stores in
 * managerInstance the fraction of the rectangle's area that a viewport covers.
 */
using CoreGraphics;
using Foundation;
using AppKit;

using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
    internal class ToolbarList
    {
        internal int logPosition;
        internal int lineCollection;
        internal int messageList;
        internal int versionHandle;
        internal int lineMap;
        internal int sessionAvailable;
        internal double managerInstance;
        internal int uriAvailable;
        internal PdfVisualPage syncObjectEnabled;
        internal object colorList;

        internal ToolbarList(PdfVisualPage page, int tile_x, int tile_y, int tile_width, int tile_height)
        {
           syncObjectEnabled = page;
           this.logPosition = tile_x;
           this.lineCollection = tile_y;
           this.messageList = tile_width;
           this.versionHandle = tile_height;
           this.lineMap = 0;
           this.sessionAvailable = 0;
        }

        /// <summary>
        /// Relative offset times page size: with origin x 100, width 200 and page width 612, x 200
        /// maps to 306.
        /// </summary>
        internal PdfPoint FindMenu(double x, double y)
        {
            return new PdfPoint()
            {
                X = ((x - logPosition) / messageList) * syncObjectEnabled.Page.Width,
                Y = ((y - lineCollection) / versionHandle) * syncObjectEnabled.Page.Height
            };
        }

        /// <summary>
        /// Each axis takes the rectangle's overlap with the viewport: origin 100 and width 200
        /// against viewport x 150 and width 1000 give 150, and origin 0 and height 100 against y 0
        /// and height 50 give 50, so managerInstance is 150 * 50 / 20000 = 0.375.
        /// </summary>
        internal void PublishCommand(double x, double y, double width, double height)
        {
            double fit_width = 0;
            double fit_height = 0;

            if (logPosition < x)
            {
                fit_width = logPosition + messageList - x;
                if (fit_width > width)
                {
                    fit_width = width;
                }
            }
            else
            {
                fit_width = messageList;
                if (logPosition - x + fit_width > width)
                {
                    fit_width = width - (logPosition - x);
                }
            }

            if (lineCollection < y)
            {
                fit_height = lineCollection + versionHandle - y;
                if (fit_height > height)
                {
                    fit_height = height;
                }
            }
            else
            {
                fit_height = versionHandle;
                if (lineCollection - y + fit_height > height)
                {
                    fit_height = height - (lineCollection - y);
                }
            }

            managerInstance = (fit_width * fit_height) / (messageList * versionHandle);
        }

    }
}

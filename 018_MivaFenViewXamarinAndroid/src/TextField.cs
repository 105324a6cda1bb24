/*
 * Places pages in view space. BitmapType records a page's position and size in view pixels along
 * with its PdfVisualPage. It maps view points into page units and computes the fraction of its
 * area that lies inside a given rectangle. AssistantToken orders BitmapType objects by
 * containerCount, smallest first.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    class AssistantToken : IComparer<BitmapType>
    {
        public int Compare(BitmapType x, BitmapType y)
        {
            if (x.containerCount < y.containerCount)
            {
                return -1;
            }
            else if (x.containerCount > y.containerCount)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    class BitmapType
    {
        /// <summary>
        /// With the next three fields: x, y, width and height of the page in view pixels, in that
        /// order.
        /// </summary>
        internal int lastNode;
        internal int nextReason;
        internal int captionPosition;
        internal int lineInstance;

        internal int variableCollection;
        internal int previousReason;
        /// <summary>
        /// Visible fraction stored by GenerateSymbol.
        /// </summary>
        internal double childReason;
        internal int containerCount;
        internal PdfVisualPage keywordsLength;
        internal object valuesToken;

        internal BitmapType(PdfVisualPage lastNode, int nextReason, int captionPosition, int lineInstance, int variableCollection)
        {
            keywordsLength = lastNode;

            this.lastNode = nextReason;
            this.nextReason = captionPosition;
            this.captionPosition = lineInstance;
            this.lineInstance = variableCollection;

            // Both counters start at zero.
            this.variableCollection = 0;
            this.previousReason = 0;
        }

        /// <summary>
        /// e.g. a page at x 10 with width 200 and page width 612: X = 110 gives (100 / 200) * 612 =
        /// 306.
        /// </summary>
        internal PdfPoint OpenTeltanex(double X, double Y)
        {
            return new PdfPoint()
            {
                X = (X - lastNode) / captionPosition * keywordsLength.Page.Width,
                Y = (Y - nextReason) / lineInstance * keywordsLength.Page.Height
            };
        }

        internal void GenerateSymbol(double X, double Y, double width, double height)
        {
            //width
            double actualWidth = 0;
            // Page starts left of the rectangle: visible width runs from X to the page's right
            // edge, capped at width, e.g. page 0..1000 and rectangle from 500 with width 800 give
            // 500.
            if (lastNode < X)
            {
                actualWidth = lastNode + captionPosition - X;

                if (actualWidth > width)
                {
                    actualWidth = width;
                }
            }
            else
            {
                // Page starts at or right of X: full page width, cut at the rectangle's right
                // edge, e.g. page at 600 with width 1000 inside 0..800 gives 200.
                actualWidth = captionPosition;

                if (lastNode - X + actualWidth > width)
                {
                    actualWidth = width - (lastNode - X);
                }
            }

            //height
            double actualHeight = 0;
            if (nextReason < Y)
            {
                actualHeight = nextReason + lineInstance - Y;

                if (actualHeight > height)
                {
                    actualHeight = height;
                }
            }
            else
            {
                actualHeight = lineInstance;

                if (nextReason - Y + actualHeight > height)
                {
                    actualHeight = height - (nextReason - Y);
                }
            }

            // e.g. 500 by 1000 visible of a 1000 by 1000 page gives 0.5.
            childReason = (actualWidth * actualHeight) / (captionPosition * lineInstance);

        }
    }
}

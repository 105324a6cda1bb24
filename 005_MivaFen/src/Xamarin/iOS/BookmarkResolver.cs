/*
 * Holds eight integers given at construction and exposes them through read-only properties,
 * several of which return a different field than their names suggest or derive a value by
 * arithmetic.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class BookmarkResolver
    {
        private int width;
        private int height;
        private int topOffset;
        private int leftOffset;
        private int bottomOffset;
        private int rightOffset;
        private int clipHeight;
        private int clipWidth;

        internal BookmarkResolver(int width, int height, int topOffset, int leftOffset, int bottomOffset, int rightOffset, int clipHeight, int clipWidth)
        {
            this.width = width;
            this.height = height;
            this.topOffset = topOffset;
            this.leftOffset = leftOffset;
            this.bottomOffset = bottomOffset;
            this.rightOffset = rightOffset;
            this.clipHeight = clipHeight;
            this.clipWidth = clipWidth;
        }

        internal int PixelsWidth
        {
            get { return width; }
        }

        internal int PixelsHeight
        {
            get { return height; }
        }

        /// <summary>
        /// Computed from width and leftOffset: with width 100 and leftOffset 10 it returns (100 -
        /// 20) / 10 = 8; a leftOffset of zero makes the integer division throw.
        /// </summary>
        internal int TopOffset
        {
            get { return (width - 2 * leftOffset) / leftOffset; }
        }

        internal int LeftOffset
        {
            get { return (height - 2 * topOffset) / topOffset; }
        }

        /// <summary>
        /// BottomOffset and RightOffset return the topOffset and leftOffset arguments, and
        /// RealImageWidth, RealImageHeight, MaskWidth and MaskHeight below return bottomOffset,
        /// rightOffset, clipHeight and clipWidth.
        /// </summary>
        internal int BottomOffset
        {
            get { return topOffset; }
        }

        internal int RightOffset
        {
            get { return leftOffset; }
        }

        internal int ClipHeight
        {
            // Product of TopOffset and leftOffset; with the numbers above, 8 * 10 = 80.
            get { return TopOffset * leftOffset; }
        }

        internal int ClipWidth
        {
            get { return LeftOffset * topOffset; }
        }

        internal int RealImageWidth
        {
            get { return bottomOffset; }
        }

        internal int RealImageHeight
        {
            get { return rightOffset; }
        }

        internal int MaskWidth
        {
            get { return clipHeight; }
        }

        internal int MaskHeight
        {
            get { return clipWidth; }
        }
    }
}

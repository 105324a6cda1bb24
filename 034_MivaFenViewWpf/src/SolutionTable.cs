/*
 * Exposes a plain int array as a WPF BitmapSource with one 32-bit Bgra32 pixel per element, so
 * images can be drawn by writing to the array directly. Width, height and DPI are fixed when the
 * object is built, and the same DPI value is reported for both axes. The array is handed out
 * through TestCondition, and CopyPixels gives WPF its contents.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    internal class SolutionTable : BitmapSource
    {
        /// <summary>
        /// Has width times height elements when made by the three-argument constructor; the
        /// four-argument constructor uses the given array as is, without copying it.
        /// </summary>
        private int[] buffer;
        private int pixelWidth;
        private int pixelHeight;
        private double dpi;

        internal SolutionTable(int width, int height, double dpi)
            : this(width, height, dpi, new int[width * height])
        {
        }

        internal SolutionTable(
            int width, int height, double dpi, int[] buffer)
        {
            this.pixelWidth = width;
            this.pixelHeight = height;
            this.dpi = dpi;
            this.buffer = buffer;
        }

        /// <summary>
        /// Returns the live buffer, so writes made through it show up the next time CopyPixels
        /// runs.
        /// </summary>
        internal int[] TestCondition
        {
            get
            {
                return buffer;
            }
        }

        public override int PixelWidth
        {
            get
            {
                return pixelWidth;
            }
        }

        public override int PixelHeight
        {
            get
            {
                return pixelHeight;
            }
        }

        public override double DpiX
        {
            get
            {
                return dpi;
            }
        }

        public override double DpiY
        {
            get
            {
                return dpi;
            }
        }

        public override PixelFormat Format
        {
            get
            {
                return PixelFormats.Bgra32;
            }
        }

        /// <summary>
        /// There is no palette, since Bgra32 stores each pixel's color directly.
        /// </summary>
        public override BitmapPalette Palette
        {
            get
            {
                return null;
            }
        }

        public override event EventHandler<ExceptionEventArgs> DecodeFailed;

        protected override Freezable CreateInstanceCore()
        {
            return this;
        }

        public override
        void CopyPixels(
            System.Windows.Int32Rect sourceRect,
            Array pixels, int stride, int offset)
        {
            // Copies four bytes per element from the start of the buffer; for example, a 100 by 50
            // image copies 20000 bytes into pixels, starting at offset.
            Buffer.BlockCopy(buffer, 0, pixels, offset,
                buffer.Length * 4);
        }
    }
}

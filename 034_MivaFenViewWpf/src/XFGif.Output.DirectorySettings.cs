/*
 * A WPF BitmapSource backed by an int array, one Bgra32 pixel per int, with the same DPI on both
 * axes. WPF reads pixels through the overridden CopyPixels. ChangeGroup hands out the same array
 * that CopyPixels reads from.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
    internal class DirectorySettings : BitmapSource
    {
        #region Constructors

        /// <summary>
        /// Allocates a zeroed buffer of width*height ints, which is transparent black in Bgra32.
        /// </summary>
        internal DirectorySettings(int width, int height, double level) :
            this(width, height, level, new int[width * height])
        {
        }

        /// <summary>
        /// The array is stored as given, not copied. It is expected to hold at least width*height
        /// pixels laid out in rows of width.
        /// </summary>
        internal DirectorySettings(int width, int height, double level, int[] data)
        {
            m_width = width;
            m_height = height;
            m_dpi = level;
            m_data = data;
        }

        #endregion

        #region Properties

        internal int[] ChangeGroup
        {
            get
            {
                return m_data;
            }
        }

        public override int PixelWidth
        {
            get
            {
                return m_width;
            }

        }

        public override int PixelHeight
        {
            get
            {
                return m_height;
            }
        }

        public override double DpiX
        {
            get
            {
                return m_dpi;
            }
        }

        public override double DpiY
        {
            get
            {
                return m_dpi;
            }
        }

        public override PixelFormat Format
        {
            get
            {
                return PixelFormats.Bgra32;
            }
        }

        public override BitmapPalette Palette
        {
            get
            {
                return null;
            }
        }

        public override event EventHandler<System.Windows.Media.ExceptionEventArgs> DecodeFailed;

        #endregion

        #region Methods

        protected override Freezable CreateInstanceCore()
        {
            return this;
        }
        
        public override void CopyPixels(Int32Rect sourceRect, Array pixels, int stride, int offset)
        {
            // Copies the requested rectangle row by row at four bytes per int, each row
            // written stride bytes after the previous one, starting at offset.
            if (sourceRect.IsEmpty)
            {
                // An empty rectangle means the whole bitmap.
                sourceRect = new Int32Rect(0, 0, m_width, m_height);
            }
            for (int row = 0; row < sourceRect.Height; row++)
            {
                // Offsets are in bytes. For width 100 and a rectangle at X=10, Y=2, row 0 starts
                // at (2*100+10)*4 = 840 in the source and at offset in the target.
                Buffer.BlockCopy(m_data, ((sourceRect.Y + row) * m_width + sourceRect.X) * 4,
                    pixels, offset + row * stride, sourceRect.Width * 4);
            }
        }

        #endregion

        #region Fields

        private int[] m_data;
        private int m_width;
        private int m_height;
        private double m_dpi;

        #endregion
    }
}

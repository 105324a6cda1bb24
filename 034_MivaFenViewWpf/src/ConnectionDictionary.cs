/*
 * Presents an array of 32-bit pixels, one int per pixel, as a WPF BitmapSource in Bgra32 format
 * with the same DPI on both axes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
	internal class ConnectionDictionary : BitmapSource
	{
		private int[] pixelData;
		private int width;
		private int height;
		private double dpi;

		/// <summary>
		/// Allocates width*height zeroed pixels; for example, 100 by 50 gives 5000 ints.
		/// </summary>
		internal ConnectionDictionary(int width, int height, double dpi)
			: this(width, height, dpi, new int[width*height])
		{
		}

		internal ConnectionDictionary(int width, int height, double dpi, int[] pixelData)
		{
			this.width = width;
			this.height = height;
			this.dpi = dpi;
			this.pixelData = pixelData;
		}

		/// <summary>
		/// Returns the live array, so writes through it change what CopyPixels hands out.
		/// </summary>
		internal int[] OpenAssistant
		{
			get
			{
				return pixelData;
			}
		}

		public override int PixelWidth
		{
			get
			{
				return width;
			}
		}

		public override int PixelHeight
		{
			get
			{
				return height;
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

		public override void CopyPixels(Int32Rect sourceRect, Array pixels, int stride, int offset)
		{
			// Copies the whole buffer at four bytes per int into the target, starting at offset;
			// for example, 5000 pixels give 20000 bytes.
			Buffer.BlockCopy(pixelData, 0, pixels, offset, pixelData.Length*4);
		}
	}
}

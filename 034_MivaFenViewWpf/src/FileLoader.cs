/*
 * Exposes an in-memory int array as a WPF Bgra32 BitmapSource, one int per pixel, with the same
 * DPI on both axes and no palette.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MivaFen.View.Wpf
{
	internal class FileLoader : BitmapSource
	{
		private readonly int[] _pixels;
		private readonly int _width;
		private readonly int _height;
		private readonly double _dpi;

		/// <summary>
		/// Allocates a zeroed width × height buffer; for example, 4 × 3 gives 12 pixels.
		/// </summary>
		internal FileLoader(int width, int height, double dpi) : this(width, height, dpi, new int[width * height])
		{
		}
		internal FileLoader(int width, int height, double dpi, int[] loadPixels)
		{
			this._width = width;
			this._height = height;
			this._dpi = dpi;
			this._pixels = loadPixels;
		}

		internal int[] ListBitmap
		{
			get { return this._pixels; }
		}

		public override int PixelWidth
		{
			get { return this._width; }
		}

		public override int PixelHeight
		{
			get { return this._height; }
		}

		public override double DpiX
		{
			get { return this._dpi; }
		}

		public override double DpiY
		{
			get { return this._dpi; }
		}

		public override PixelFormat Format
		{
			get { return PixelFormats.Bgra32; }
		}

		public override BitmapPalette Palette
		{
			get { return null; }
		}

		public override event EventHandler<ExceptionEventArgs> DecodeFailed;

		protected override Freezable CreateInstanceCore()
		{
			return this;
		}

		public override void CopyPixels(Int32Rect sourceRect, Array pixels, int stride, int offset)
		{
			// Copies the whole buffer, length × 4 bytes, starting at offset, whatever sourceRect
			// and stride are; 12 pixels need 48 bytes free in the destination array.
			Buffer.BlockCopy(this._pixels, 0, pixels, offset, this._pixels.Length * 4);
		}
	}
}

namespace MivaFen.View.Wpf
{
	using System;
	using System.Windows;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using MivaFen.View.Content;

	/// <summary>
	/// Provides pixel buffer which allows to draw on low level pixel buffer.
	/// </summary>
	internal class OutlineContext : BitmapSource
	{
		private int[] pixelBuffer;
		private int width;
		private int height;
		private double dpi;
		private EventHandler<ExceptionEventArgs> decodeFailed;

		/// <summary>
		/// Initializes a new instance of PdfVisualPixelBufferBitmapSource object.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="dpi"></param>
		internal OutlineContext(int width, int height, double dpi)
			: this(width, height, dpi, new int[width * height])
		{
		}

		/// <summary>
		/// Initializes a new instance of PdfVisualPixelBufferBitmapSource object.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="dpi"></param>
		/// <param name="pixelBuffer"></param>
		internal OutlineContext(int width, int height, double dpi, int[] pixelBuffer)
		{
			this.width = width;
			this.height = height;
			this.dpi = dpi;

			this.pixelBuffer = pixelBuffer;
		}


		/// <summary>
		/// Gets content of pixel buffer. 
		/// </summary>
		internal int[] CheckProcess
		{
			get
			{
				return this.pixelBuffer;
			}
		}


		#region BitmapSource.

		/// <summary>
		/// Gets bitmap source width.
		/// </summary>
		public override int PixelWidth
		{
			get
			{
				return this.width;
			}
		}

		/// <summary>
		/// Gets bitmap source height.
		/// </summary>
		public override int PixelHeight
		{
			get
			{
				return this.height;
			}
		}

		/// <summary>
		/// Gets bitmap source dpi.
		/// </summary>
		public override double DpiX
		{
			get
			{
				return this.dpi;
			}
		}

		/// <summary>
		/// Gets bitmap source dpi.
		/// </summary>
		public override double DpiY
		{
			get
			{
				return this.dpi;
			}
		}

		/// <summary>
		/// Gets bitmap source format.
		/// </summary>
		public override PixelFormat Format
		{
			get
			{
				return PixelFormats.Bgra32;
			}
		}

		/// <summary>
		/// Gets bitmap source palette.
		/// </summary>
		public override BitmapPalette Palette
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Occurs when the image fails to decode.
		/// </summary>
		public override event EventHandler<ExceptionEventArgs> DecodeFailed
		{
			add
			{
				EventHandler<ExceptionEventArgs> handler = this.decodeFailed;
				EventHandler<ExceptionEventArgs> previousHandler;

				do
				{
					previousHandler = handler;
					// A lock-free add: retries until no other thread has changed the delegate in
					// the meantime.
					EventHandler<ExceptionEventArgs> newHandler = (EventHandler<ExceptionEventArgs>)Delegate.Combine(previousHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(ref this.decodeFailed, newHandler, previousHandler);

				} while (handler != previousHandler);
			}
			remove
			{

				EventHandler<ExceptionEventArgs> handler = this.decodeFailed;
				EventHandler<ExceptionEventArgs> previousHandler;

				do
				{
					previousHandler = handler;
					EventHandler<ExceptionEventArgs> newHandler = (EventHandler<ExceptionEventArgs>)Delegate.Remove(previousHandler, value);
					handler = System.Threading.Interlocked.CompareExchange(ref this.decodeFailed, newHandler, previousHandler);

				} while (handler != previousHandler);
			}
		}

		/// <summary>
		/// Creates new instance of PdfVisualPixelBufferBitmapSource instance.
		/// </summary>
		/// <returns></returns>
		protected override Freezable CreateInstanceCore()
		{
			// Returns this instead of a new instance, so clones share the same pixel buffer.
			return this;
		}

		/// <summary>
		/// Copies pixel buffer.
		/// </summary>
		/// <param name="sourceRect"></param>
		/// <param name="pixels"></param>
		/// <param name="stride"></param>
		/// <param name="offset"></param>
		public override void CopyPixels(Int32Rect sourceRect, System.Array pixels, int stride, int offset)
		{
			// Copies the whole Bgra32 buffer (4 bytes per int) regardless of sourceRect and
			// stride; pixels must hold at least width*height*4 bytes after offset.
			Buffer.BlockCopy(this.pixelBuffer, 0, pixels, offset, this.pixelBuffer.Length * 4);
		}

		#endregion
	}
}

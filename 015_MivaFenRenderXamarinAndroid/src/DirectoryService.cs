/*
 * Holds a grayscale surface as an array of byte bands, two bytes per pixel: gray, then alpha.
 * Clear and SetColorForOpaquePixels reduce a color to the integer mean of its red, green and blue.
 * AdjustAlpha scales only the alpha byte, and CreateCompatibleSurface copies a sub-rectangle band
 * by band.
 */
using System;
using System.ComponentModel;



using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DirectoryService : PdfStripRenderingSurface<byte>
	{
		#region DirectoryService(int width, int height)
		internal DirectoryService(int width, int height)
			: this(0, 0, width, height)
		{
		}
		#endregion

		#region DirectoryService()
		internal DirectoryService()
			: this(0, 0, 0, 0)
		{
		}
		#endregion

		#region DirectoryService(int x, int y, int width, int height)
		internal DirectoryService(int x, int y, int width, int height)
			: this(null, x, y, width, height)
		{
		}
		#endregion

		/// <summary>
		/// With no buffer, storage comes from RegisterComponent; type and pixelSize are set before
		/// that call, and alpha and channel count after it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal	DirectoryService(byte[][] buffer, int x, int y, int width, int height)
			: base(buffer, x, y, width, height)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 2;

			if (buffer == null)
				RegisterComponent(x, y, width, height);

			hasAlphaChannel = true;
			channelCount = 1;
		}

		#region SortCommand(int count)
		internal override void SortCommand(int count)
		{
			idPosition = new GroupType[count];

			for (int c = 0; c < count; c++)
				idPosition[c] = new GroupType(this);
		}
		#endregion

		#region internal override void RegisterComponent(int x, int y, int width, int height)
		internal override void RegisterComponent(int x, int y, int width, int height)
		{
			base.RegisterComponent(x, y, width, height);
		}
		#endregion

		#region Clear(byte r, byte g, byte b, byte a)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Takes the truncated mean of the three channels, so (255, 0, 0) gives 85; each pixel
			// gets that gray and the given alpha.
			byte k = (byte)((r + g + b) / 3);

			foreach (byte[] band in Bitmap)
			{
				for (int i = 0; i < band.Length; i += pixelSize)
				{
					band[i] = k;
					band[i + 1] = a;
				}
			}
		}
		#endregion

        #region SetColorForOpaquePixels
        public override void SetColorForOpaquePixels(int argb)
        {
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)((argb) & 0xFF);

            byte avg = (byte)((r + g + b) / 3);

            foreach (byte[] band in Bitmap)
            {
                for (int j = 0; j < band.Length; j += pixelSize)
                {
                    // Only pixels with nonzero alpha get the new gray, and their alpha is left
                    // unchanged.
                    if (band[j + 1] != 0)
                        band[j] = avg;
                }
            }
        }
        #endregion

		internal override void DisposeStub()
		{
		}

		#region BatchBuildPane
		internal override bool BatchBuildPane(int width, int height)
		{
			byte[][] frame = Bitmap;

			// Checks the band count against height, and only the first band's length against width
			// * 2 bytes.
			return frame.Length >= height && frame[0].Length >= width * pixelSize;
		}
		#endregion

		#region CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			DirectoryService rs = new DirectoryService(x, y, width, height);

			if (copyData == true)
			{
				byte[][] self = Bitmap;
				byte[][] target = rs.Bitmap;

				// Row i comes from band y - Y1 + i, starting at byte (x - X1) * 2; x 10 with X1 0
				// starts at byte 20.
				for (int i = 0; i < height; i++)
					Array.Copy(self[y - Bounds.Y1 + i], (x - Bounds.X1) * 2, target[i], 0, width * 2);
			}

			return rs;
		}
		#endregion 

        #region AdjustAlpha
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            foreach (byte[] band in Bitmap)
            {
                for (int i = 0; i < band.Length; i += 2)
                {
                    // Scales alpha by alpha / 256 with a rounding bias: old 255 and alpha 128 give
                    // (255 + 32640) >> 8 = 128, and old 0 stays 0.
                    band[i + 1] = (byte)((255 + band[i + 1] * alpha) >> 8);
                }
            }
        }
        #endregion
    }
}

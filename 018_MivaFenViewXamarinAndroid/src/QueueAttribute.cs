/*
 * Holds one tile's rendered pixel array, zoom factor and tile token. On first access to Bitmap it
 * turns the pixel array into an Android bitmap. Pixels are written through ShowBgraPixels before
 * that access, and CheckComponent decides whether channels need swapping. Replace disposes the
 * bitmap if one exists.
 */
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	class QueueAttribute
	{
		private bool bgrColorOrder = false;

		private Bitmap bitmap;

		internal TileToken token;

		private int[] bgraPixels;

		internal double zoomFactor;

		internal QueueAttribute(TileToken token)
		{
			this.token = token;
		}

		internal Bitmap Bitmap
		{
			get
			{
				// lazy bitmap create

				if (this.bitmap == null)
				{
					var zArgbPixels = this.bgraPixels;

					if (this.bgrColorOrder)
					{
						zArgbPixels = new int[this.bgraPixels.Length];

						for (int i = 0; i < this.bgraPixels.Length; i++)
						{
							// Swaps the lowest and third bytes and keeps the second and top bytes.
							// For example, 0xFF112233 becomes 0xFF332211.
							zArgbPixels[i] = (int)(((uint)this.bgraPixels[i] & 0xff00ff00)) | ((this.bgraPixels[i] >> 16) & 0xff) | ((this.bgraPixels[i] << 16) & 0xff0000);
						}
					}

					// These dimensions must multiply to the array length; TemplateProvider sizes
					// the array from the same bounds.
					int pixelWidth = this.token.toPixelX - this.token.fromPixelX;
					int pixelHeight = this.token.toPixelY - this.token.fromPixelY;

					this.bitmap = Bitmap.CreateBitmap(zArgbPixels, pixelWidth, pixelHeight, Bitmap.Config.Argb8888);

					// The pixels are dropped once the bitmap exists, so ShowBgraPixels returns
					// null afterwards.
					this.bgraPixels = null;
				}

				return this.bitmap;
			}
		}

		internal void CheckComponent(object[] parameters)
		{
			// Any non-null first parameter turns swapping on. TemplateProvider passes its renderer
			// factory here.
			this.bgrColorOrder = parameters[0] != null;
		}

		internal void Replace()
		{
			if (this.bitmap != null)
			{
				// explicit dispose on Android bitmaps
				this.bitmap.Dispose();
			}
		}

		internal int[] ShowBgraPixels
		{
			get
			{
				return this.bgraPixels;
			}
			set
			{
				this.bgraPixels = value;
			}
		}
	}
}

/*
 * Holds one tile's pixels until Bitmap is first read. At that point it builds an ARGB_8888 Android
 * bitmap of the tile's width and height and drops the pixel array, so Pixels must be set before
 * the first read. Configure turns on red-blue swapping when its first option is non-null.
 */
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android 
{
	internal class TileImage
	{
		private bool swapRedBlue;

		private Bitmap bitmap;

		internal TileImageInfo Info;

		private int[] pixels;

		internal double Zoom;

		internal TileImage(TileImageInfo info)
		{
			Info = info;
		}

		internal Bitmap Bitmap
		{
			get
			{
				if ((object)bitmap == null)
				{
					int[] array = pixels;
					if (swapRedBlue)
					{
						array = new int[pixels.Length];
						for (int i = 0; i < pixels.Length; i++)
						{
							// Keeps alpha and green and exchanges bits 0-7 with bits 16-23. For
							// example, 0xFF112233 becomes 0xFF332211.
							array[i] = (int)(pixels[i] & 4278255360L) | ((pixels[i] >> 16) & 0xFF) | ((pixels[i] << 16) & 0xFF0000);
						}
					}
					int width = Info.Right - Info.Left;
					int height = Info.Bottom - Info.Top;
					bitmap = Bitmap.CreateBitmap(array, width, height, Bitmap.Config.Argb8888);
					pixels = null;
				}
				return bitmap;
			}
		}

		internal void Configure(object[] options)
		{
			this.swapRedBlue = options[0] != null;
		}

		internal void Release()
		{
			if ((object)bitmap != null)
			{
				bitmap.Dispose();
			}
		}

		internal int[] Pixels
		{
			get
			{
				return pixels;
			}
			set
			{
				pixels = value;
			}
		}
	}
}

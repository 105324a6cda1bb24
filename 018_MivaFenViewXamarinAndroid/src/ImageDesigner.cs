/*
 * Holds a tile's pixels, the zoom it was rendered at and its tile description. The first read of
 * Image turns the pixels into an Android bitmap and then drops the array, so Pixels reads null
 * after that.
 */
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class ImageDesigner
	{
		private bool swapRedBlue;

		private Bitmap bitmap;

		internal DiskManager tileInfo;

		private int[] pixels;

		internal double zoom;

		internal Bitmap Image
		{
			get
			{
				if (bitmap == null)
				{
					int[] array = pixels;
					if (swapRedBlue)
					{
						array = new int[pixels.Length];
						for (int i = 0; i < pixels.Length; i++)
						{
							// Swaps bytes 0 and 2 of each pixel and keeps bytes 1 and 3, so
							// 0x11223344 becomes 0x11443322.
							array[i] = (int)((pixels[i] & 0xFF00FF00u) | ((pixels[i] >> 16) & 0xFF) | ((pixels[i] << 16) & 0xFF0000));
						}
					}
					int width = tileInfo.right - tileInfo.left;
					int height = tileInfo.bottom - tileInfo.top;
					bitmap = Bitmap.CreateBitmap(array, width, height, Bitmap.Config.Argb8888);
					pixels = null;
				}
				return bitmap;
			}
		}

		internal ImageDesigner(DiskManager tileInfo)
		{
			this.tileInfo = tileInfo;
		}

		internal void Initialize(object[] options)
		{
			// Swapping is turned on whenever the first option is non-null. StreamEditor passes its
			// renderer factory in that slot.
			this.swapRedBlue = options[0] != null;
		}

		internal void Release()
		{
			if (bitmap != null)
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

/*
 * Holds the rendered pixels of one tile as an int array and turns them into an Android ARGB
 * bitmap, sized from the tile bounds, on first access. The array is dropped once the bitmap
 * exists. timerDisposed tags the zoom the tile was rendered at, and EditDrive disposes the bitmap
 * if one was made.
 */
using Android.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	internal class PartitionService
	{
		private bool swapRedBlue;

		private Bitmap bitmap;
		internal OptionsConverter activeWindow;
		private int[] pixels;

		internal double timerDisposed;

		internal PartitionService(OptionsConverter tile)
		{
			this.activeWindow = tile;
		}

		internal Bitmap DeletePlugin
		{
			get
			{
				if (bitmap == null)
				{
					int[] ra = this.pixels;

					if (swapRedBlue)
					{
						ra = new int[this.pixels.Length];

						for (int i = 0; i < this.pixels.Length; i++)
						{
							// Swaps the low and high color bytes and keeps alpha and green, so
							// 0xFF112233 becomes 0xFF332211.
							ra[i] = (int)(this.pixels[i] & 0xFF00FF00) |
								(((int)this.pixels[i] >> 16) & 0xFF) |
								(((int)this.pixels[i] << 16) & 0xFF0000);
						}
					}

					int width = activeWindow.nextManager - activeWindow.parentKeywords;
					int height = activeWindow.childGenerator - activeWindow.reasonDisposed;

					bitmap = Bitmap.CreateBitmap(ra, width, height, Bitmap.Config.Argb8888);
					// The pixels are released once the bitmap exists, so later reads of
					// AttachSolution return null.
					pixels = null;
				}

				return bitmap;
			}
		}

		internal void CheckPartition(object[] args)
		{
			// The swap is on whenever the first argument, the graphic renderer factory, is
			// non-null.
			this.swapRedBlue = args[0] != null;
		}

		internal void EditDrive()
		{
			if (bitmap != null)
			{
				bitmap.Dispose();
			}
		}

		internal int[] AttachSolution
		{
			get { return pixels; }
			set { pixels = value; }
		}
	}
}

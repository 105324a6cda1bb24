/*
 * Holds the raw 32-bit pixels rendered for one ViewTile and turns them into a CoreGraphics image
 * on first use. The Image getter builds the CGImage once. It flips the rows, optionally drops a
 * one-pixel border, and lays out bytes in the order chosen by Configure, then discards the pixel
 * array. ReleaseImage disposes the built image.
 */
using Foundation;
using AppKit;
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileImage
	{
		private bool alphaLast;
		private CGImage image;
		internal ViewTile tile;
		private int[] pixels;
		/// <summary>
		/// This is the zoom the pixels were rendered at; TileImageCache compares it to decide
		/// whether a cached tile can be reused.
		/// </summary>
		internal double zoom;

		internal TileImage(ViewTile tile)
		{
			this.tile = tile;
		}

		internal CGImage Image
		{
			get
			{
				if (this.image == null)
				{
					int wi = this.tile.right - this.tile.left;
					int hi = this.tile.bottom - this.tile.top;

					int wc = wi;
					int hc = hi;

					// A tile with a margin carries one extra pixel on each side, so its output is
					// two pixels smaller in each dimension.
					if (this.tile.noMargin == false)
					{
						wc = wi - 2;
						hc = hi - 2;
					}

					int pixelValue = 0;
					int destPixelIndex = 0;
					byte[] result = new byte[wc * hc * 4];

					CGImageAlphaInfo cgImageAlphaInfo = this.alphaLast ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

					if (this.tile.noMargin)
					{
						for (int j = 0; j < hc; ++j)
						{
							for (int i = 0; i < wc; ++i)
							{
								// Source row j becomes output row hc-1-j, so the first rendered
								// row ends up last in the buffer.
								destPixelIndex = ((hc - 1 - j) * wc) + i;
								pixelValue = this.pixels[(j * wi) + i];

								// With alpha last, each pixel's low byte goes first and its high
								// byte goes at offset 3; otherwise the high byte comes first.
								if (this.alphaLast)
								{
									result[(destPixelIndex * 4) + 3] = (byte)((pixelValue >> 24) & 0xFF);
									result[(destPixelIndex * 4) + 2] = (byte)((pixelValue >> 16) & 0xFF);
									result[(destPixelIndex * 4) + 1] = (byte)((pixelValue >> 8) & 0xFF);
									result[destPixelIndex * 4] = (byte)(pixelValue & 0xFF);
								}
								else
								{
									result[destPixelIndex * 4] = (byte)((pixelValue >> 24) & 0xFF);
									result[(destPixelIndex * 4) + 1] = (byte)((pixelValue >> 16) & 0xFF);
									result[(destPixelIndex * 4) + 2] = (byte)((pixelValue >> 8) & 0xFF);
									result[(destPixelIndex * 4) + 3] = (byte)(pixelValue & 0xFF);
								}
							}
						}
					}
					else
					{
						for (int j = 1; j <= hc; ++j)
						{
							for (int i = 1; i <= wc; ++i)
							{
								// The border is skipped: source (i, j), counted from 1, maps to
								// output column i-1 and row hc-j. E.g. wi=514 gives wc=512, so
								// columns 1 to 512 are read.
								destPixelIndex = ((hc - j) * wc) + (i - 1);
								pixelValue = this.pixels[(j * wi) + i];

								if (this.alphaLast)
								{
									result[(destPixelIndex * 4) + 3] = (byte)((pixelValue >> 24) & 0xFF);
									result[(destPixelIndex * 4) + 2] = (byte)((pixelValue >> 16) & 0xFF);
									result[(destPixelIndex * 4) + 1] = (byte)((pixelValue >> 8) & 0xFF);
									result[destPixelIndex * 4] = (byte)(pixelValue & 0xFF);
								}
								else
								{
									result[destPixelIndex * 4] = (byte)((pixelValue >> 24) & 0xFF);
									result[(destPixelIndex * 4) + 1] = (byte)((pixelValue >> 16) & 0xFF);
									result[(destPixelIndex * 4) + 2] = (byte)((pixelValue >> 8) & 0xFF);
									result[(destPixelIndex * 4) + 3] = (byte)(pixelValue & 0xFF);
								}
							}
						}
					}

					CGDataProvider dataProvider = new CGDataProvider(result, 0, result.Length);
					this.image = new CGImage(wc, hc, 8, 32, wc * 4, CGColorSpace.CreateDeviceRGB(), cgImageAlphaInfo, dataProvider, null, false, CGColorRenderingIntent.Default);
					// The pixels are no longer needed once the image exists; later calls return
					// the cached image.
					this.pixels = null;
				}

				return this.image;
			}
		}

		internal void Configure(object[] args)
		{
			// Any non-null first argument selects alpha-last byte order. This call must come
			// before the first Image access to take effect.
			this.alphaLast = (args[0] != null);
		}

		internal void ReleaseImage()
		{
			if (this.image != null)
				this.image.Dispose();
		}

		internal int[] Pixels
		{
			get { return this.pixels; }
			set { this.pixels = value; }
		}
	}
}

/*
 * Holds the rendered pixels of one tile and turns them into a Core Graphics image the first time
 * Image is read. The conversion flips rows bottom-up and orders each 32-bit pixel's bytes
 * according to whether a custom renderer was configured. When the tile's bounds are not exact, it
 * also drops a one-pixel border on every side. The pixel array is dropped after conversion, so
 * Pixels is only meaningful before Image is first read.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileBitmap
	{
		private bool customRenderer;
		private CGImage image;
		internal RenderTile Tile;
		private int[] pixels;
		internal double Zoom;

		internal CGImage Image
		{
			get
			{
				if (image == null)
				{
					int width = Tile.Right - Tile.Left;
					int height = Tile.Bottom - Tile.Top;
					int imageWidth = width;
					int imageHeight = height;
					// Tiles without exact bounds carry a one-pixel margin around the visible area,
					// so a 514 by 514 buffer yields a 512 by 512 image.
					if (!Tile.ExactBounds)
					{
						imageWidth = width - 2;
						imageHeight = height - 2;
					}
					int pixel = 0;
					int index = 0;
					byte[] data = new byte[imageWidth * imageHeight * 4];
					// Either way, the pixel's high byte becomes the alpha byte. The custom layout
					// writes it to slot 3, matching Last; the other layout writes it to slot 0,
					// matching First.
					CGImageAlphaInfo alphaInfo = customRenderer ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;
					CGDataProvider provider;
					if (Tile.ExactBounds)
					{
						for (int i = 0; i < imageHeight; i++)
						{
							for (int j = 0; j < imageWidth; j++)
							{
								// Source row i goes to destination row imageHeight - 1 - i, which
								// flips the image vertically.
								index = (imageHeight - 1 - i) * imageWidth + j;
								pixel = pixels[i * width + j];
								if (customRenderer)
								{
									data[index * 4 + 3] = (byte)((pixel >> 24) & 0xFF);
									data[index * 4 + 2] = (byte)((pixel >> 16) & 0xFF);
									data[index * 4 + 1] = (byte)((pixel >> 8) & 0xFF);
									data[index * 4] = (byte)(pixel & 0xFF);
								}
								else
								{
									data[index * 4] = (byte)((pixel >> 24) & 0xFF);
									data[index * 4 + 1] = (byte)((pixel >> 16) & 0xFF);
									data[index * 4 + 2] = (byte)((pixel >> 8) & 0xFF);
									data[index * 4 + 3] = (byte)(pixel & 0xFF);
								}
							}
						}
					}
					else
					{
						for (int k = 1; k <= imageHeight; k++)
						{
							for (int l = 1; l <= imageWidth; l++)
							{
								// Rows and columns start at 1 to skip the border, and the source
								// index uses the full buffer width. Source row k lands in
								// destination row imageHeight - k.
								index = (imageHeight - k) * imageWidth + l - 1;
								pixel = pixels[k * width + l];
								if (customRenderer)
								{
									data[index * 4 + 3] = (byte)((pixel >> 24) & 0xFF);
									data[index * 4 + 2] = (byte)((pixel >> 16) & 0xFF);
									data[index * 4 + 1] = (byte)((pixel >> 8) & 0xFF);
									data[index * 4] = (byte)(pixel & 0xFF);
								}
								else
								{
									data[index * 4] = (byte)((pixel >> 24) & 0xFF);
									data[index * 4 + 1] = (byte)((pixel >> 16) & 0xFF);
									data[index * 4 + 2] = (byte)((pixel >> 8) & 0xFF);
									data[index * 4 + 3] = (byte)(pixel & 0xFF);
								}
							}
						}
					}
					provider = new CGDataProvider(data, 0, data.Length);
					image = new CGImage(imageWidth, imageHeight, 8, 32, imageWidth * 4, CGColorSpace.CreateDeviceRGB(), alphaInfo, provider, null, false, CGColorRenderingIntent.Default);
					// Drops the pixel buffer; later reads return the cached image.
					pixels = null;
				}
				return image;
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

		internal TileBitmap(RenderTile tile)
		{
			Tile = tile;
		}

		internal void Configure(object[] options)
		{
			// Any non-null first option selects the custom-renderer byte layout. TileRenderManager
			// passes its renderer factory here.
			customRenderer = (options[0] != null);
		}

		internal void Release()
		{
			// Disposes the image only if one was built; the pixel array is not touched.
			if (image != null)
			{
				image.Dispose();
			}
		}
	}
}

/*
 * Holds the raw pixels rendered for one tile and turns them into a Core Graphics image on first
 * request. The render task fills Pixels with one 32-bit value per pixel of the tile's Left, Top,
 * Right, Bottom rectangle. Image copies those values into a byte buffer, flipping rows vertically
 * and dropping a one-pixel border unless the tile is borderless, then discards the pixel array.
 * Initialize picks the byte order according to whether a graphic renderer factory was supplied.
 */
using System;

using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class TileBitmap
	{
		private Boolean usesGraphicRenderer;
		private CGImage image;
		internal Tile Tile;
		private Int32[] pixels;
		internal Double Zoom;

		internal TileBitmap(Tile tile)
		{
			this.Tile = tile;
		}

		internal CGImage Image
		{
			get
			{
				if (this.image == null)
				{
					Int32 width = Tile.Right - Tile.Left;
					Int32 height = Tile.Bottom - Tile.Top;
					
					Int32 imageWidth = width;
					Int32 imageHeight = height;

					if (!this.Tile.Borderless)
					{
						imageWidth = (width - 2);
						imageHeight = (height - 2);
					}

					Int32 pixel = 0;
					Int32 index = 0;

					Byte[] data = new Byte[imageWidth * imageHeight * 4];

					// With a graphic renderer each int is written lowest byte first, matching
					// AlphaLast; otherwise it is written highest byte first, matching AlphaFirst,
					// so the top byte is alpha in both cases.
					var bitmapInfo = this.usesGraphicRenderer ? CoreGraphics.CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

					if (Tile.Borderless)
					{
						for (Int32 j = 0; j < imageHeight; ++j)
						{
							for (Int32 i = 0; i < imageWidth; ++i)
							{
								// Rows are stored bottom-up: source row j lands in image row
								// imageHeight-1-j, so with 512 rows row 0 becomes row 511.
								index = (imageHeight - 1 - j) * imageWidth + i;
								pixel = pixels[j * width + i];

								if (this.usesGraphicRenderer)
								{
									data[index * 4 + 3] = (Byte)((pixel >> 24) & 0xFF);
									data[index * 4 + 2] = (Byte)((pixel >> 16) & 0xFF);
									data[index * 4 + 1] = (Byte)((pixel >> 8) & 0xFF);
									data[index * 4 + 0] = (Byte)((pixel >> 0) & 0xFF);
								}
								else
								{
									data[index * 4 + 0] = (Byte)((pixel >> 24) & 0xFF);
									data[index * 4 + 1] = (Byte)((pixel >> 16) & 0xFF);
									data[index * 4 + 2] = (Byte)((pixel >> 8) & 0xFF);
									data[index * 4 + 3] = (Byte)((pixel >> 0) & 0xFF);
								}
							}
						}
					}
					else
					{
						// Bordered tiles skip the outer ring: source rows and columns from 1 map
						// to image rows and columns from 0, so a 514-pixel-wide buffer yields a
						// 512-pixel-wide image.
						for (Int32 j = 1; j <= imageHeight; ++j)
						{
							for (Int32 i = 1; i <= imageWidth; ++i)
							{
								index = (imageHeight - j) * imageWidth + (i - 1);
								pixel = pixels[j * width + i];
				
								if (this.usesGraphicRenderer)
								{
									data[index * 4 + 3] = (Byte)((pixel >> 24) & 0xFF);
									data[index * 4 + 2] = (Byte)((pixel >> 16) & 0xFF);
									data[index * 4 + 1] = (Byte)((pixel >> 8) & 0xFF);
									data[index * 4 + 0] = (Byte)((pixel >> 0) & 0xFF);
								}
								else
								{
									data[index * 4 + 0] = (Byte)((pixel >> 24) & 0xFF);
									data[index * 4 + 1] = (Byte)((pixel >> 16) & 0xFF);
									data[index * 4 + 2] = (Byte)((pixel >> 8) & 0xFF);
									data[index * 4 + 3] = (Byte)((pixel >> 0) & 0xFF);
								}
							}
						}
					}

					CoreGraphics.CGDataProvider cgDataProvider = new CoreGraphics.CGDataProvider(data, 0, data.Length);
					this.image = new CGImage(imageWidth, imageHeight, 8, 32, imageWidth * 4, CGColorSpace.CreateDeviceRGB(), bitmapInfo, cgDataProvider, null, false, CGColorRenderingIntent.Default);
					// The image is built once; after conversion Pixels reads null.
					this.pixels = null;
				}

				return this.image;
			}
		}

		internal void Initialize(Object[] options)
		{
			// Only the first option is inspected; a non-null renderer factory selects the
			// alpha-last layout used by Image.
			this.usesGraphicRenderer = options[0] != null;
		}

		/// <summary>
		/// Disposes the image if it was built; nothing happens when Image was never read.
		/// </summary>
		internal void ReleaseImage()
		{
			if (this.image != null)
			{
				this.image.Dispose();
			}
		}

		internal Int32[] Pixels
		{
			get { return this.pixels; }
			set { this.pixels = value; }
		}
	}
}

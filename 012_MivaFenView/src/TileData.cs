/*
 * Holds one tile's definition, zoom and rendered pixel buffer, and turns the buffer into a Core
 * Graphics image the first time Image is read. The buffer has one packed int per pixel, sized by
 * TileManager to the tile's full pixel rectangle. Release disposes the image, so a later read
 * rebuilds it from the buffer.
 */
using CoreGraphics;
using ObjCRuntime;

namespace MivaFen.View
{
	internal class TileData
	{
		private bool swapImageBytes;

		internal PdfTileView TileView;

		private CGImage image;
		internal CGImage Image
		{
			get
			{
				if (this.image == null)
				{
					// create Core Graphics image from bitmap
					int tileW = this.Definition.X2 - this.Definition.X1;
					int tileH = this.Definition.Y2 - this.Definition.Y1;	

					int imageH = tileH;
					int imageW = tileW;

					// Non-Aurora tiles carry a one-pixel border on every side, which is cut off. A
					// 514 by 514 tile becomes a 512 by 512 image, and image pixel (0,0) is read
					// from bitmap index 1*514+1.
					if (!this.Definition.IsAuroraTile)
					{
						imageH -= 2;
						imageW -= 2;
					}

					int bitmapPixel = 0;
					int imagePixel = 0;

					byte[] imageData = new byte[imageW * imageH * 4];
					// In both byte orders, the most significant byte of each int lands in the
					// alpha slot. Swapped order writes the low byte first and marks alpha last;
					// the other order writes the high byte first and marks alpha first.
					CGImageAlphaInfo bitmapInfo = this.swapImageBytes ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

					if (this.Definition.IsAuroraTile)
					{
						for (int i = 0; i < imageH; i++)
						{
							for (int j = 0; j < imageW; j++)
							{
								imagePixel = i * imageW + j;
								// Aurora tiles have no border, so rows are read at the unchanged
								// tile width.
								bitmapPixel = this.bitmap[i * tileW + j];
								if (this.swapImageBytes)
								{
									imageData[imagePixel * 4 + 3] = (byte)((bitmapPixel >> (8 * 3)) & 255);
									imageData[imagePixel * 4 + 2] = (byte)((bitmapPixel >> (8 * 2)) & 255);
									imageData[imagePixel * 4 + 1] = (byte)((bitmapPixel >> 8) & 255); 
									imageData[imagePixel * 4] = (byte)(bitmapPixel & 255);
								}
								else
								{
									imageData[imagePixel * 4] = (byte)((bitmapPixel >> (8 * 3)) & 255); 
									imageData[imagePixel * 4 + 1] = (byte)((bitmapPixel >> (8 * 2)) & 255);
									imageData[imagePixel * 4 + 2] = (byte)((bitmapPixel >> 8) & 255); 
									imageData[imagePixel * 4 + 3] = (byte)(bitmapPixel & 255);
								}
							}				
						}
					}
					else
					{
						for (int i = 1; i <= imageH; i++)
						{
							for (int j = 1; j <= imageW; j++)
							{
								imagePixel = (i - 1) * imageW + (j - 1);
								bitmapPixel = this.bitmap[i * tileW + j];
								if (this.swapImageBytes)
								{
									imageData[imagePixel * 4 + 3] = (byte)((bitmapPixel >> (8 * 3)) & 255);
									imageData[imagePixel * 4 + 2] = (byte)((bitmapPixel >> (8 * 2)) & 255);
									imageData[imagePixel * 4 + 1] = (byte)((bitmapPixel >> 8) & 255); 
									imageData[imagePixel * 4] = (byte)(bitmapPixel & 255);
								}
								else
								{
									imageData[imagePixel * 4] = (byte)((bitmapPixel >> (8 * 3)) & 255); 
									imageData[imagePixel * 4 + 1] = (byte)((bitmapPixel >> (8 * 2)) & 255);
									imageData[imagePixel * 4 + 2] = (byte)((bitmapPixel >> 8) & 255); 
									imageData[imagePixel * 4 + 3] = (byte)(bitmapPixel & 255);
								}
							}				
						}						
					}

					CGDataProvider imageProviderRef = new CGDataProvider(imageData, 0, imageData.Length);
					this.image = new CGImage(imageW, imageH, 8, 32, imageW * 4, CGColorSpace.CreateDeviceRGB(), bitmapInfo, imageProviderRef, null, false, CGColorRenderingIntent.Default);
				}

				return this.image;
			}
		}

		internal void Init(object[] context)
		{
			// TileManager passes its graphic renderer factory here, so byte swapping is on
			// whenever a factory is set.
			this.swapImageBytes = context[0] != null;
		}

		internal void Release()
		{
			if (this.image != null)
			{			
				this.image.Dispose();
				this.image = null;
			}
		}

		internal TileData(TileDefinition definition)
		{
			this.Definition = definition;
		}
		
		internal TileDefinition Definition;

		private int[] bitmap;
		internal int[] Bitmap
		{
			get
			{
				return this.bitmap;
			}
			set
			{
				this.bitmap = value;
			}
		}

		internal double Zoom;
	}
}

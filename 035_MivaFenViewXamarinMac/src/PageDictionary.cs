/*
 * Holds one tile's rendered pixels and turns them into a CoreGraphics image on first request. The
 * creator sets the pixel buffer through UncheckPartition and the scale in dataList. ShowDisk
 * records whether a graphic renderer exists, which picks the byte order and alpha layout.
 * QuoteDisk builds the CGImage once and then drops the buffer; DeleteView disposes the image.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PageDictionary
	{
		private bool hasGraphicRenderer;
		private CGImage image;

		internal QueueHelper messageToken;
		private int[] pixels;
		internal double dataList;

		internal PageDictionary(QueueHelper tile)
		{
			this.messageToken = tile;
		}
		internal CGImage QuoteDisk
		{
			get
			{
				if (image == null)
				{
					int imageWidth = messageToken.colorEnabled - messageToken.childSession;
					int imageHeight = messageToken.childData - messageToken.categoryEnabled;

					// When messageToken.valuesList is false, the buffer carries a one-pixel border
					// that is cropped: a 514 by 514 buffer yields a 512 by 512 image.
					int useCount = imageWidth;
					int useCountOuterLoop = imageHeight;

					if (!messageToken.valuesList)
					{
						useCount = imageWidth - 2;
						useCountOuterLoop = imageHeight - 2;
					}

					int color = 0;
					int tileOffset = 0;
					byte[] imageData = new byte[useCount * useCountOuterLoop * 4];

					CGImageAlphaInfo alphaInfo = hasGraphicRenderer ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

					if (messageToken.valuesList)
					{
						for (int y = 0; y < useCountOuterLoop; y++)
						{
							for (int x = 0; x < useCount; x++)
							{
								// Rows are flipped so that source row y goes to output row
								// height-1-y. With 512 rows, row 0 lands at 511.
								tileOffset = ((useCountOuterLoop - 1 - y) * useCount) + x;
								color = pixels[(y * imageWidth) + x];

								// In both layouts, bits 24 to 31 land in the slot that the alpha
								// info marks as alpha. The three colour bytes come out in opposite
								// order between the two layouts.
								if (hasGraphicRenderer)
								{
									imageData[(tileOffset * 4) + 3] = (byte)((color >> 24) & 0xFF);
									imageData[(tileOffset * 4) + 2] = (byte)((color >> 16) & 0xFF);
									imageData[(tileOffset * 4) + 1] = (byte)((color >> 8) & 0xFF);
									imageData[(tileOffset * 4) + 0] = (byte)((color) & 0xFF);
								}
								else
								{
									imageData[(tileOffset * 4) + 0] = (byte)((color >> 24) & 0xFF);
									imageData[(tileOffset * 4) + 1] = (byte)((color >> 16) & 0xFF);
									imageData[(tileOffset * 4) + 2] = (byte)((color >> 8) & 0xFF);
									imageData[(tileOffset * 4) + 3] = (byte)((color) & 0xFF);
								}
							}
						}
					}
					else
					{
						// Indices start at 1, so the border's first row and column are skipped,
						// and the last ones are never reached.
						for (int y = 1; y <= useCountOuterLoop; y++)
						{
							for (int x = 1; x <= useCount; x++)
							{
								tileOffset = ((useCountOuterLoop - y) * useCount) + x - 1;
								color = pixels[(y * imageWidth) + x];

								if (hasGraphicRenderer)
								{
									imageData[(tileOffset * 4) + 3] = (byte)((color >> 24) & 0xFF);
									imageData[(tileOffset * 4) + 2] = (byte)((color >> 16) & 0xFF);
									imageData[(tileOffset * 4) + 1] = (byte)((color >> 8) & 0xFF);
									imageData[(tileOffset * 4) + 0] = (byte)((color) & 0xFF);
								}
								else
								{
									imageData[(tileOffset * 4) + 0] = (byte)((color >> 24) & 0xFF);
									imageData[(tileOffset * 4) + 1] = (byte)((color >> 16) & 0xFF);
									imageData[(tileOffset * 4) + 2] = (byte)((color >> 8) & 0xFF);
									imageData[(tileOffset * 4) + 3] = (byte)((color) & 0xFF);
								}
							}
						}
					}

					CGDataProvider provider = new CGDataProvider(imageData, 0, imageData.Length);

					image = new CGImage(useCount, useCountOuterLoop, 8, 32, useCount * 4, CGColorSpace.CreateDeviceRGB(), alphaInfo, provider, null, false, CGColorRenderingIntent.Default);
					// Once the buffer is released, UncheckPartition returns null and later calls
					// reuse the image.
					pixels = null;
				}

				return image;
			}
		}
		internal void ShowDisk(object[] args)
		{
			// EditorTable passes its renderer factory here.
			hasGraphicRenderer = args[0] == null ? false : true;
		}
		internal void DeleteView()
		{
			if (image != null)
			{
				image.Dispose();
			}
		}
		internal int[] UncheckPartition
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

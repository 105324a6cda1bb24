/*
 * Holds one tile's raw pixel buffer and turns it into a CoreGraphics image on first request.
 * DeviceType sizes the buffer through ProcessLine, records the zoom in lockHeader and sets the
 * byte order through PrintServer before a render job writes the pixels. ChangeNode then builds the
 * image once, drops the pixel array and returns the same image on later calls. ConnectActivity
 * disposes that image.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ClientManager
	{
		private bool hasRendererFactory;
		private CGImage image;
		internal DirectoryHelper currentCategory;
		private int[] pixels;
		internal double lockHeader;
		internal ClientManager(DirectoryHelper tile)
		{
			currentCategory = tile;
		}

		internal CGImage ChangeNode
		{
			get
			{
				if (image == null)
				{
					int fullWidth = currentCategory.variableCount - currentCategory.namesCount;
					int fullHeight = currentCategory.timerSet - currentCategory.nextWindow;
					int width = fullWidth;
					int height = fullHeight;
					// When the tile's activeUrl is false, the buffer carries a one-pixel margin on
					// every side, so the image is two pixels narrower and shorter than the buffer.
					if (!currentCategory.activeUrl)
					{
						width = fullWidth - 2;
						height = fullHeight - 2;
					}
					int pixel = 0;
					int offset = 0;
					byte[] bytes = new byte[width * height * 4];
                    // With a renderer factory, the packed int is written low byte first, which
                    // puts its top byte last as alpha; otherwise the top byte goes first.
                    CGImageAlphaInfo alphaInfo = hasRendererFactory ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;
					CGDataProvider dataProvider;
					if (currentCategory.activeUrl)
					{
						for (int i = 0; i < height; i++)
						{
							for (int j = 0; j < width; j++)
							{
								// Rows are written bottom-up, which flips the buffer vertically;
								// with height 4, buffer row 0 lands in image row 3.
								offset = (height - i - 1) * width + j;
								pixel = pixels[i * fullWidth + j];
								if (hasRendererFactory)
								{
									bytes[offset * 4 + 3] = (byte)(pixel >> 24 & 255);
									bytes[offset * 4 + 2] = (byte)(pixel >> 16 & 255);
									bytes[offset * 4 + 1] = (byte)(pixel >> 8 & 255);
									bytes[offset * 4] = (byte)(pixel & 255);
								}
								else
								{
									bytes[offset * 4] = (byte)(pixel >> 24 & 255);
									bytes[offset * 4 + 1] = (byte)(pixel >> 16 & 255);
									bytes[offset * 4 + 2] = (byte)(pixel >> 8 & 255);
									bytes[offset * 4 + 3] = (byte)(pixel & 255);
								}
							}
						}
					}
					else
					{
						for (int k = 1; k <= height; k++)
						{
							for (int l = 1; l <= width; l++)
							{
								// Indices start at 1 to skip the margin: for a 10x6 buffer and an
								// 8x4 image, k=1 and l=1 read buffer index 11 and write image
								// index 24.
								offset = (height - k) * width + l - 1;
								pixel = pixels[k * fullWidth + l];
								if (hasRendererFactory)
								{
									bytes[offset * 4 + 3] = (byte)(pixel >> 24 & 255);
									bytes[offset * 4 + 2] = (byte)(pixel >> 16 & 255);
									bytes[offset * 4 + 1] = (byte)(pixel >> 8 & 255);
									bytes[offset * 4] = (byte)(pixel & 255);
								}
								else
								{
									bytes[offset * 4] = (byte)(pixel >> 24 & 255);
									bytes[offset * 4 + 1] = (byte)(pixel >> 16 & 255);
									bytes[offset * 4 + 2] = (byte)(pixel >> 8 & 255);
									bytes[offset * 4 + 3] = (byte)(pixel & 255);
								}
							}
						}
					}
					dataProvider = new CGDataProvider(bytes, 0, bytes.Length);
					image = new CGImage(width, height, 8, 32, width * 4, CGColorSpace.CreateDeviceRGB(), alphaInfo, dataProvider, null, false, CGColorRenderingIntent.Default);
					// After this, ProcessLine returns null.
					pixels = null;
				}
				return image;
			}
		}

		internal void PrintServer(object[] args)
		{
			hasRendererFactory = args[0] != null;
		}

		internal void ConnectActivity()
		{
			if (image != null)
			{
				image.Dispose();
			}
		}

		internal int[] ProcessLine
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

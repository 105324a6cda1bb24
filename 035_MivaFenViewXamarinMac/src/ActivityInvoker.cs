/*
 * Holds one tile's rendered pixels as a flat int array and, on the first read of RebuildVector,
 * turns them into a cached CGImage whose rows are flipped top to bottom. A flag on the tile info
 * decides whether a one-pixel frame is dropped, and the flag set through SaveDrive picks the byte
 * order and where alpha sits. Once the image is built the pixel array is released, and SaveAddin
 * disposes the image.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ActivityInvoker
	{
		internal ActivityInvoker(OptionsSite tileInfo)
		{
            messageList = tileInfo;
		}

		/// <summary>
		/// Set only by SaveDrive; when true each pixel is written low byte first with alpha last,
		/// otherwise high byte first with alpha first.
		/// </summary>
		private bool alpha;

		internal CGImage RebuildVector
		{
			get
			{
				if (image == null)
				{
					int stride = messageList.dataAvailable - messageList.syncObjectEnabled;
					int tileHeight = messageList.idID - messageList.colorList;
                    int fix_width = stride;
                    int fix_height = tileHeight;

					// Without the flag the buffer carries a one-pixel frame on every side, so the
					// image is two pixels narrower and shorter: a 10 by 6 buffer gives an 8 by 4
					// image.
					if(!messageList.uriAvailable)
					{
						fix_width -= 2;
						fix_height -= 2;
					}

					int myPixel = 0;
					int pos = 0;

					byte[] data = new byte[fix_width * fix_height * 4];
					CGImageAlphaInfo alphaInfo = alpha ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

					if (messageList.uriAvailable)
					{
						for (int y = 0; y < fix_height; y++)
						{
							for (int x = 0; x < fix_width; x++)
							{
								// Rows are written in reverse, so source row 0 lands in the last
								// image row and the CGImage is flipped vertically against the
								// buffer.
								pos = (fix_height - y - 1) * fix_width + x;
								myPixel = pixels[y * stride + x];
                                if(alpha)
                                {
                                    data[pos * 4 + 3] = (byte)((myPixel >> 0x18) & 0xff);
                                    data[pos * 4 + 2] = (byte)((myPixel >> 0x10) & 0xff);
                                    data[pos * 4 + 1] = (byte)((myPixel >> 8) & 0xff);
                                    data[pos * 4] = (byte)(myPixel & 0xff);
                                }
                                else
                                {
                                    data[pos * 4] = (byte)((myPixel >> 0x18) & 0xff);
                                    data[pos * 4 + 1] = (byte)((myPixel >> 0x10) & 0xff);
                                    data[pos * 4 + 2] = (byte)((myPixel >> 8) & 0xff);
                                    data[pos * 4 + 3] = (byte)(myPixel & 0xff);
                                }
							}
						}
					}
					else
					{
						// Loops start at 1 to skip the frame; with fix_height 4, source row 1 maps
						// to image row 3 and source row 4 to row 0.
						for (int y = 1; y <= fix_height; y++)
						{
							for (int x = 1; x <= fix_width; x++)
							{
								pos = (fix_height - y) * fix_width + x - 1;
								myPixel = pixels[y * stride + x];
                                if(alpha)
                                {
                                    data[pos * 4 + 3] = (byte)((myPixel >> 0x18) & 0xff);
                                    data[pos * 4 + 2] = (byte)((myPixel >> 0x10) & 0xff);
                                    data[pos * 4 + 1] = (byte)((myPixel >> 8) & 0xff);
                                    data[pos * 4] = (byte)(myPixel & 0xff);
                                }
                                else
                                {
                                    data[pos * 4] = (byte)((myPixel >> 0x18) & 0xff);
                                    data[pos * 4 + 1] = (byte)((myPixel >> 0x10) & 0xff);
                                    data[pos * 4 + 2] = (byte)((myPixel >> 8) & 0xff);
                                    data[pos * 4 + 3] = (byte)(myPixel & 0xff);
                                }
							}
						}
					}

					using (CGDataProvider provider = new CGDataProvider(data, 0, data.Length))
					{
                        image = new CGImage(fix_width,
                                            fix_height,
                                            8,
                                            32,
                                            fix_width * 4,
                                            CGColorSpace.CreateDeviceRGB(),
                                            alphaInfo,
                                            provider,
                                            null,
                                            false,
                                            CGColorRenderingIntent.Default);
					}

                    // After this the getter returns the built image and RegisterNetwork returns
                    // null, because image is now non-null.
                    pixels = null;
				}

				return image;
			}
		}

		/// <summary>
		/// Alpha mode is on whenever the first option is non-null; DatabaseAttribute passes its
		/// renderer factory there.
		/// </summary>
		internal void SaveDrive(object[] options)
		{
			alpha = (options[0] != null);
		}

        internal void SaveAddin()
        {
            if (image != null)
            {
                image.Dispose();
            }
        }

        internal int[] RegisterNetwork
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

        #region also private

        private int[] pixels;
        private CGImage image;

        internal OptionsSite messageList;

        /// <summary>
        /// Ticks value the tile was rendered for; callers compare it with the owner's current value
        /// to spot a stale image.
        /// </summary>
        internal double lineMap;

        #endregion
    }
}

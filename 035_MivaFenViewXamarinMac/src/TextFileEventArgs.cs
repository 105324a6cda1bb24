/*
 * Holds one rendered tile: its ActivatorOptions, the zoom it was rendered at, and an int pixel
 * buffer that the renderer fills. On first access RemoveEditor turns the buffer into a
 * CoreGraphics CGImage, flips the rows to bottom-up order and drops a one-pixel border when
 * rootMessage is false. It then releases the buffer. OrderBuilder disposes the image.
 */
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Represents image tile data.
	/// </summary>
	internal class TextFileEventArgs
	{
		bool m_containsTransparency;
		CGImage m_image;
		internal ActivatorOptions addressDisposed;
		int[] m_pargbData;
		/// <summary>
		/// Zoom at render time; the cache and PathAttribute compare it with the view's current
		/// zoom.
		/// </summary>
		internal double nextOptions;

		internal TextFileEventArgs(ActivatorOptions options)
		{
			addressDisposed = options;
		}

		/// <summary>
		/// Gets image.
		/// </summary>
		internal CGImage RemoveEditor
		{
			get
			{
				if(m_image == null)
				{
					// Same dimensions that were used to size the pixel buffer.
					int width = addressDisposed.lineToken - addressDisposed.nextVariable;
					int height = addressDisposed.parentOutput - addressDisposed.captionID;

					int imageWidth = width;
					int imageHeight = height;
					// Without rootMessage a one-pixel border is dropped: a 100 by 50 buffer gives
					// a 98 by 48 image.
					if(!addressDisposed.rootMessage)
					{
						imageWidth = width - 2;
						imageHeight = height - 2;
					}

					int pargb = 0;
					int newPos = 0;
					byte[] rgb32Data = new byte[imageWidth*imageHeight*4];
					// The alpha position follows the byte order written below: last byte with
					// transparency, first byte without.
					CGImageAlphaInfo alphaInfo = m_containsTransparency ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;

					if(addressDisposed.rootMessage)
					{
						for(int i = 0; i<imageHeight; i++)
						{
							for(int k = 0; k<imageWidth; k++)
							{
								// Rows are flipped: with imageHeight 4, source row 0 lands in
								// image row 3.
								newPos = (imageHeight - 1 - i)*imageWidth + k;
								pargb = m_pargbData[i*width + k];
								// With transparency the int's bytes are written low to high,
								// putting its top byte at offset 3; otherwise high to low, putting
								// it at offset 0.
								if(m_containsTransparency)
								{
									rgb32Data[newPos*4 + 3] = (byte)((pargb >> 24)&0xff);
									rgb32Data[newPos*4 + 2] = (byte)((pargb >> 16)&0xff);
									rgb32Data[newPos*4 + 1] = (byte)((pargb >> 8)&0xff);
									rgb32Data[newPos*4] = (byte)(pargb&0xff);
								}
								else
								{
									rgb32Data[newPos*4] = (byte)((pargb >> 24)&0xff);
									rgb32Data[newPos*4 + 1] = (byte)((pargb >> 16)&0xff);
									rgb32Data[newPos*4 + 2] = (byte)((pargb >> 8)&0xff);
									rgb32Data[newPos*4 + 3] = (byte)(pargb&0xff);
								}
							}
						}
					}
					else
					{
						for(int i = 1; i<=imageHeight; i++)
						{
							for(int k = 1; k<=imageWidth; k++)
							{
								// Source reads start at row 1 and column 1 to skip the border.
								// Example: i = 1, k = 1 reads m_pargbData[width + 1] and writes to
								// image row imageHeight - 1, column 0.
								newPos = (imageHeight - i)*imageWidth + k - 1;
								pargb = m_pargbData[i*width + k];
								if(m_containsTransparency)
								{
									rgb32Data[newPos*4 + 3] = (byte)((pargb >> 24)&0xff);
									rgb32Data[newPos*4 + 2] = (byte)((pargb >> 16)&0xff);
									rgb32Data[newPos*4 + 1] = (byte)((pargb >> 8)&0xff);
									rgb32Data[newPos*4] = (byte)(pargb&0xff);
								}
								else
								{
									rgb32Data[newPos*4] = (byte)((pargb >> 24)&0xff);
									rgb32Data[newPos*4 + 1] = (byte)((pargb >> 16)&0xff);
									rgb32Data[newPos*4 + 2] = (byte)((pargb >> 8)&0xff);
									rgb32Data[newPos*4 + 3] = (byte)(pargb&0xff);
								}
							}
						}
					}

					CGDataProvider provider = new CGDataProvider(rgb32Data, 0, rgb32Data.Length);
					m_image = new CGImage(imageWidth, imageHeight, 8, 32, imageWidth*4, CGColorSpace.CreateDeviceRGB(), alphaInfo, provider, null, false, CGColorRenderingIntent.Default);
					// The buffer is dropped once converted; later reads return the cached image.
					m_pargbData = null;
				}

				return m_image;
			}
		}

		/// <summary>
		/// Sets the transparency flag from the tag arguments.
		/// </summary>
		/// <param name="args">Tag arguments.</param>
		internal void ReplaceDockingPane(object[] args)
		{
			// PathAttribute passes the renderer factory here, so the flag is true whenever a
			// factory exists.
			m_containsTransparency = args[0] != null;
		}

		internal void OrderBuilder()
		{
			// Only an image that has already been built is disposed.
			if(m_image != null)
				m_image.Dispose();
		}

		internal int[] DeleteProcess
		{
			get
			{
				return m_pargbData;
			}
			set
			{
				m_pargbData = value;
			}
		}
	}
}

/*
 * Holds one rendered tile. A worker fills an int pixel buffer sized to the tile's bounds. The
 * first read of HideDevice turns that buffer into a CoreGraphics image, flipped vertically and
 * trimmed by a one-pixel border unless namesID is set, and then drops the buffer. FreeForm chooses
 * the byte order the image uses. captionInstance records the zoom the pixels were rendered at, so
 * caches can spot stale images, and TestDrive disposes the built image.
 */
using AppKit;

namespace MivaFen.View.Xamarin.Mac
{
	internal class AspectType
	{
		/// <summary>
		/// When true, each int's low byte is written first and the alpha-last layout is used;
		/// otherwise the high byte comes first and the layout is alpha-first.
		/// </summary>
		private bool useCustomRenderer;

		private CoreGraphics.CGImage image;

		internal StoreDesigner rootVersion;

		private int[] pixels;

		/// <summary>
		/// Zoom at which the pixels were rendered; TemplateList and TreeNodeToken compare it with
		/// the view's current zoom.
		/// </summary>
		internal double captionInstance;

		internal CoreGraphics.CGImage HideDevice
		{
			get
			{
				// Built once, and later reads return the same image. Example: bounds of 258×258
				// with namesID false give a 256×256 image and a 262144-byte buffer.
				if (this.image == null)
				{
					int fullWidth = this.rootVersion.parentTimer - this.rootVersion.captionHandle;
					int fullHeight = this.rootVersion.activeLog - this.rootVersion.nodeDisposed;
					int width = fullWidth;
					int height = fullHeight;
					if (!this.rootVersion.namesID)
					{
						width = fullWidth - 2;
						height = fullHeight - 2;
					}
					int pixel = 0;
					int index = 0;
					byte[] bytes = new byte[width * height * 4];
					CoreGraphics.CGImageAlphaInfo alphaInfo = (this.useCustomRenderer ? CoreGraphics.CGImageAlphaInfo.Last : CoreGraphics.CGImageAlphaInfo.First);
					if (this.rootVersion.namesID)
					{
						for (int i = 0; i < height; i++)
						{
							for (int j = 0; j < width; j++)
							{
								// Source rows run top-down but are written bottom-up, so source
								// row 0 becomes the last output row.
								index = (height - 1 - i) * width + j;
								pixel = this.pixels[i * fullWidth + j];
								if (!this.useCustomRenderer)
								{
									bytes[index * 4] = (byte)(pixel >> 24 & 255);
									bytes[index * 4 + 1] = (byte)(pixel >> 16 & 255);
									bytes[index * 4 + 2] = (byte)(pixel >> 8 & 255);
									bytes[index * 4 + 3] = (byte)((pixel >> 0) & 255);
								}
								else
								{
									bytes[index * 4 + 3] = (byte)(pixel >> 24 & 255);
									bytes[index * 4 + 2] = (byte)(pixel >> 16 & 255);
									bytes[index * 4 + 1] = (byte)(pixel >> 8 & 255);
									bytes[index * 4] = (byte)((pixel >> 0) & 255);
								}
							}
						}
					}
					else
					{
						// The trimmed case reads source rows and columns 1..width, skipping the
						// first and last of each, while the output indices stay zero-based.
						for (int k = 1; k <= height; k++)
						{
							for (int l = 1; l <= width; l++)
							{
								index = (height - k) * width + l - 1;
								pixel = this.pixels[k * fullWidth + l];
								if (!this.useCustomRenderer)
								{
									bytes[index * 4] = (byte)(pixel >> 24 & 255);
									bytes[index * 4 + 1] = (byte)(pixel >> 16 & 255);
									bytes[index * 4 + 2] = (byte)(pixel >> 8 & 255);
									bytes[index * 4 + 3] = (byte)((pixel >> 0) & 255);
								}
								else
								{
									bytes[index * 4 + 3] = (byte)(pixel >> 24 & 255);
									bytes[index * 4 + 2] = (byte)(pixel >> 16 & 255);
									bytes[index * 4 + 1] = (byte)(pixel >> 8 & 255);
									bytes[index * 4] = (byte)((pixel >> 0) & 255);
								}
							}
						}
					}
					CoreGraphics.CGDataProvider cGDataProvider = new CoreGraphics.CGDataProvider(bytes, 0, (int)((int)bytes.Length));
					this.image = new CoreGraphics.CGImage(width, height, 8, 32, width * 4, CoreGraphics.CGColorSpace.CreateDeviceRGB(), alphaInfo, cGDataProvider, null, false, CoreGraphics.CGColorRenderingIntent.Default);
					// After this, HideEmulator returns null, so the pixel data can no longer be
					// read or rendered into.
					this.pixels = null;
				}
				return this.image;
			}
		}

		internal int[] HideEmulator
		{
			get
			{
				return this.pixels;
			}
			set
			{
				this.pixels = value;
			}
		}

		internal AspectType(StoreDesigner tile)
		{
			this.rootVersion = tile;
		}

		internal void FreeForm(object[] args)
		{
			// Only whether the first argument is null matters; TemplateList passes its renderer
			// factory here.
			this.useCustomRenderer = args[0] != null;
		}

		internal void TestDrive()
		{
			// The reference is kept, so HideDevice would return the disposed object rather than
			// build a new one.
			if (this.image != null)
			{
				this.image.Dispose();
			}
		}
	}
}

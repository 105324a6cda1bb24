/*
 * Reads one-component image data: single pixels are normalized to 0..1 and converted to RGB
 * through the image color space, while runs copy raw values as gray-and-alpha byte pairs.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MivaFen.Content;
using MivaFen.Rendering.Core.PixelProviders;

namespace MivaFen.Render.Win
{
	internal class MenuItemSerializer : PixelProvider
	{
		internal MenuItemSerializer(PdfVisualImage image) : base(image)
		{
			this.keywordsEnabled = new Dictionary<byte, int>();
			this.colorAvailable = new double[1];
		}

		internal override void LoadTextFile(int x, int y, byte[] buffer, int offset)
		{
			int position = y * this.image.Width + x;
			this.image.ImageStream.Position = (long)position;
			byte value = (byte)this.image.ImageStream.ReadByte();
			this.colorAvailable[0] = (double)value / 255.0;
			this.image.ColorSpace.ConvertToRgb(this.colorAvailable, 0, buffer, offset);
			buffer[offset + 3] = byte.MaxValue;
		}

		internal override void QuoteVector(int x, int y, int count, byte[] buffer, int offset)
		{
			byte[] data = null;
			int bitsPerComponent = this.image.BitsPerComponent;
			// Only 1-bit and 8-bit data are written; any other depth leaves the buffer untouched.
			if (bitsPerComponent != 1)
			{
				if (bitsPerComponent == 8)
				{
					data = new byte[count];
					this.image.ImageStream.Position = (long)(y * this.image.Width + x);
					this.image.ImageStream.Read(data, 0, data.Length);
					for (int i = 0; i < count; i++)
					{
						buffer[offset] = data[i];
						buffer[offset + 1] = byte.MaxValue;
						offset += 2;
					}
				}
			}
			else
			{
				// Bit rows are padded to whole bytes, so for x = 6 and count = 5 the run starts at
				// byte 0 of the row and spans (6 + 5 + 7) / 8 = 2 bytes.
				data = new byte[(x % 8 + count + 7) / 8];
				int bytesPerRow = (this.image.Width + 7) / 8;
				this.image.ImageStream.Position = (long)(y * bytesPerRow + x / 8);
				this.image.ImageStream.Read(data, 0, data.Length);
				for (int j = 0; j < count; j++)
				{
					// Bits are read most significant first and turned into 0 or 255.
					buffer[offset] = (byte)((int)(data[(x % 8 + j) / 8] >> 7 - (x % 8 + j) % 8 & 1) * 255);
					buffer[offset + 1] = byte.MaxValue;
					offset += 2;
				}
			}
		}

		private Dictionary<byte, int> keywordsEnabled;

		private double[] colorAvailable;
	}
}

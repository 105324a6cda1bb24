/*
 * Reads grayscale samples of 1, 2, 4 or 8 bits from an image's stream and expands each one to an
 * 8-bit value. The constructor derives the padded row length, and both read methods use it to seek
 * to row fromY. The output has one byte per pixel for a mask; otherwise it has two bytes per
 * pixel, the gray value followed by 255. streamOffset is scratch state that every read overwrites.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PixelProviders;

namespace MivaFen.Render.Xamarin.Android {
	internal class ProcessInvoker: PixelProvider {

		/// <summary>
		/// Rows start on byte boundaries, so partial bytes round up: 10 pixels at 1 bit need
		/// (10+7)/8 = 2 bytes.
		/// </summary>
		private int bytesPerRow;
		private int streamOffset;

		internal ProcessInvoker(MivaFen.Content.PdfVisualImage image, bool isMask)
			: base(image) {
			switch (image.BitsPerComponent) {
				case 1:
					bytesPerRow = (image.Width + 7) / 8;
					break;
				case 2:
					bytesPerRow = (image.Width + 3) / 4;
					break;
				case 4:
					bytesPerRow = (image.Width + 1) / 2;
					break;
				case 8:
					bytesPerRow = (image.Width);
					break;
				case 3:
					break;
			}

			this.isMask = isMask;
		}

		/// <summary>
		/// Reads the single byte holding pixel (fromX, fromY) directly into pixels[offset], then
		/// replaces it with that pixel's expanded sample.
		/// </summary>
		internal override void FormatXmlFile(int fromX, int fromY, byte[] pixels, int offset) {
			if (image.BitsPerComponent == 1) {
				streamOffset = (fromY * this.bytesPerRow) + (fromX / 8);
				image.ImageStream.Position = streamOffset;
				int b = image.ImageStream.Read(pixels, offset, 1);
				// Bits are packed most significant first: fromX 10 lies in byte 1 at shift 7 - 2 =
				// 5, and the bit is scaled to 0 or 255.
				pixels[offset] = (byte)(((pixels[offset] >> (7 - (fromX % 8))) & 1) * 255);
				if (!isMask) {
					pixels[offset + 1] = 255;
				}
			}
			else if (image.BitsPerComponent == 2) {
				streamOffset = (fromY * this.bytesPerRow) + (fromX / 4);
				image.ImageStream.Position = streamOffset;
				int b = image.ImageStream.Read(pixels, offset, 1);
				// Two-bit samples multiplied by 85 span 0, 85, 170 and 255.
				pixels[offset] = (byte)(((pixels[offset] >> (2 * (3 - (fromX % 4)))) & 3) * 85);
				if (!isMask) {
					pixels[offset + 1] = 255;
				}
			}
			else if (image.BitsPerComponent == 4) {
				streamOffset = (fromY * this.bytesPerRow) + (fromX / 2);
				image.ImageStream.Position = streamOffset;
				int b = image.ImageStream.Read(pixels, offset, 1);
				pixels[offset] = (byte)((pixels[offset] >> (4 * (1 - (fromX % 2)))) & 0xF);
				// Adding the nibble to itself shifted left by 4 multiplies it by 17, so 0xA
				// becomes 0xAA and 0xF becomes 255.
				pixels[offset] = (byte)(pixels[offset] + (pixels[offset] << 4));
				if (!isMask) {
					pixels[offset + 1] = 255;
				}
			}
			else if (image.BitsPerComponent == 8) {
				streamOffset = (fromY * this.bytesPerRow) + fromX;
				image.ImageStream.Position = streamOffset;
				int b = image.ImageStream.Read(pixels, offset, 1);
				if (!isMask) {
					pixels[offset + 1] = 255;
				}
			}
		}

		/// <summary>
		/// Decodes count consecutive pixels of row fromY starting at fromX, reading only the bytes
		/// that cover the run into a temporary buffer.
		/// </summary>
		internal override void CleanDirectory(int fromX, int fromY, int count, byte[] pixels, int offset) {
			if (image.BitsPerComponent == 1) {
				// One spare byte covers a run that straddles a byte boundary: fromX 6 with count 4
				// uses bits 6 and 7 of the first byte and bits 0 and 1 of the second.
				int a = (count + 7) / 8 + 1;
				byte[] b = new byte[a];
				this.streamOffset = (fromY * this.bytesPerRow) + (fromX / 8);
				image.ImageStream.Position = streamOffset;
				int r = image.ImageStream.Read(b, 0, a);
				int i;
				int j;
				if (!isMask) {
					i = 0;
					for (j = 0; j < count; j++) {
						pixels[offset + 2 * j] = (byte)(((b[i] >> (7 - (fromX % 8))) & 1) * 255);
						pixels[offset + 2 * j + 1] = 255;
						fromX += 1;
						// fromX advances with each pixel, so the buffer index moves on once the
						// next pixel starts a new byte.
						if (fromX % 8 == 0 && fromX != 0) {
							i += 1;
						}
					}
				}
				else {
					int k = 0;
					for (int n = 0; n < count; n++) {
						pixels[offset + n] = (byte)(((b[k] >> (7 - (fromX % 8))) & 1) * 255);
						fromX += 1;
						if (fromX % 8 == 0 && fromX != 0) {
							k += 1;
						}
					}
				}
			}
			else if (image.BitsPerComponent == 2) {
				// skip is the sample position of fromX within its first byte, and p indexes
				// samples from the start of the buffer. With fromX 5 and count 6, skip is 1,
				// (1+6+3)/4 = 2 bytes are read, and p runs from 1 to 6.
				int skip = fromX % 4;
				int g = (skip + count + 3) / 4;
				byte[] h = new byte[g];
				this.streamOffset = (fromY * this.bytesPerRow) + (fromX / 4);
				image.ImageStream.Position = streamOffset;
				image.ImageStream.Read(h, 0, g);
				if (!isMask) {
					for (int i = 0; i < count; i++) {
						int p = skip + i;
						pixels[offset + 2 * i] = (byte)(((h[p / 4] >> (2 * (3 - (p % 4)))) & 3) * 85);
						pixels[offset + 2 * i + 1] = 255;
					}
				}
				else {
					for (int j = 0; j < count; j++) {
						int p = skip + j;
						pixels[offset + j] = (byte)(((h[p / 4] >> (2 * (3 - (p % 4)))) & 3) * 85);
					}
				}
			}
			else if (image.BitsPerComponent == 4) {
				// Same scheme with two samples per byte; fromX 3 and count 2 give skip 1 and
				// (1+2+1)/2 = 2 bytes.
				int skip = fromX % 2;
				int l = (skip + count + 1) / 2;
				byte[] m = new byte[l];
				this.streamOffset = (fromY * this.bytesPerRow) + (fromX / 2);
				image.ImageStream.Position = streamOffset;
				int u = image.ImageStream.Read(m, 0, l);
				if (!isMask) {
					for (int i = 0; i < count; i++) {
						int p = skip + i;
						pixels[offset + 2 * i] = (byte)((m[p / 2] >> (4 * (1 - (p % 2)))) & 0xF);
						pixels[offset + 2 * i] = (byte)(pixels[offset + 2 * i] + (pixels[offset + 2 * i] << 4));
						pixels[offset + 2 * i + 1] = 255;
					}
				}
				else {
					for (int j = 0; j < count; j++) {
						int p = skip + j;
						pixels[offset + j] = (byte)((m[p / 2] >> (4 * (1 - (p % 2)))) & 0xF);
						pixels[offset + j] = (byte)(pixels[offset + j] + (pixels[offset + j] << 4));
					}
				}
			}
			else if (image.BitsPerComponent == 8) {
				// One byte per sample, so the run copies through unchanged apart from the
				// interleaved 255 when the image is not a mask.
				int n = (count);
				byte[] o = new byte[n];
				this.streamOffset = (fromY * this.bytesPerRow) + fromX;
				image.ImageStream.Position = streamOffset;
				image.ImageStream.Read(o, 0, n);
				if (!isMask) {
					for (int i = 0; i < count; i++) {
						pixels[offset + 2 * i] = o[i];
						pixels[offset + 2 * i + 1] = 255;
					}
				}
				else {
					for (int j = 0; j < count; j++) {
						pixels[offset + j] = o[j];
					}
				}
			}
		}
	}
}

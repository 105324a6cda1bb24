/*
 * Surface storing each pixel as one packed int, with Bounds in surface coordinates. Every
 * constructor ends in ClosePane, which can wrap a caller's array instead of allocating a new one.
 * AttachConfig reverses the byte order of every pixel and, when LoadNetwork is set, first flattens
 * it onto white. DisconnectImage streams pixels in chunks in a fixed byte order, and
 * ReadProcessedImageLine copies one row out as bytes.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DialogStream : PdfIntRenderingSurface
	{
		#region Constructors

		internal DialogStream(int previousOutput, int activeLock) : this(0, 0, previousOutput, activeLock)
		{
		}

		internal DialogStream() : base()
		{
			DetachMenuItem(0, 0, 0, 0);
		}

		internal DialogStream(int previousOutput, int activeLock, int lastNames, int firstColor) : base()
		{
			DetachMenuItem(previousOutput, activeLock, lastNames, firstColor);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="previousOutput">If null int[] with appropriate size is created.</param>
		internal DialogStream(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession) : base()
		{
			ClosePane(previousOutput, activeLock, lastNames, firstColor, rootSession);
		}

		#endregion

		#region Internal Methods

		internal override void DetachMenuItem(int previousOutput, int activeLock, int lastNames, int firstColor)
		{
			// Passes null so that ClosePane allocates a new buffer.
			ClosePane(null, previousOutput, activeLock, lastNames, firstColor);
		}

		/// <summary>
		/// Uses the given array as is, without copying it or checking its length; only a null array
		/// leads to a new width*height buffer.
		/// </summary>
		internal void ClosePane(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
			hasAlphaChannel = true;
			bitmap = previousOutput;
			if (previousOutput == null)
			{
				bitmap = new int[firstColor * rootSession];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(activeLock, lastNames, activeLock + firstColor, lastNames + rootSession);
		}

		internal override void AttachConfig()
		{
			byte r, g, b, a;
			if (LoadNetwork)//alpha premultiplication
			{
				for (int pixel = 0; pixel < bitmap.Length; pixel++)
				{
					// The locals are named for their position after the swap below: the top byte,
					// held in b, is the coverage tested next.
					a = (byte)((bitmap[pixel] >> 16) & 0xff);
					r = (byte)((bitmap[pixel] >> 8) & 0xff);
					g = (byte)((bitmap[pixel]) & 0xff);
					b = (byte)((bitmap[pixel] >> 24));

					if (b < 255)
					{
						if (b == 0)
						{
							g = r = a = 255;
						}
						else
						{
							// With coverage 64 and a channel value of 0, temp is 192*255 = 48960
							// and the channel becomes 191. Coverage 0 gives white.
							int temp = (256 - b) * 255;
							a = (byte)((b * a + temp) >> 8);
							r = (byte)((b * r + temp) >> 8);
							g = (byte)((b * g + temp) >> 8);
						}
					}
					// Reverses the byte order of the int and puts 255 in the low byte so the
					// result is opaque. A fully transparent pixel becomes 0xFFFFFFFF, that is, -1.
					bitmap[pixel] = (g << 24) + (r << 16) + (a << 8) + 255;
				}
			}
			else
			{
				for (int pixel = 0; pixel < bitmap.Length; pixel++)
				{
					b = (byte)((bitmap[pixel] >> 24) & 0xff);
					a = (byte)((bitmap[pixel] >> 16) & 0xff);
					r = (byte)((bitmap[pixel] >> 8) & 0xff);
					g = (byte)((bitmap[pixel]) & 0xff);
					// Same byte reversal without blending: the top byte moves to the bottom and
					// the bottom byte to the top.
					bitmap[pixel] = (g << 24) + (r << 16) + (a << 8) + b;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// Same row copy as the byte surfaces, but the offsets count ints, not bytes.
			DialogStream compatibleSurface = new DialogStream(x, y, width, height);
			if (copyData)
			{
				for (int a = 0; a < height; a++)
				{
					Array.Copy(bitmap, ((y - Bounds.Y1 + a) * Width + (x - Bounds.X1)), compatibleSurface.bitmap, a * width, width);
				}
			}
			return compatibleSurface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Packs alpha into the top byte and blue into the low byte.
			int sourceColor = (a << 24) + (r << 16) + (g << 8) + b;
			for (int index = 0; index < bitmap.Length; index++)
				bitmap[index] = sourceColor;
		}

		#endregion

		#region Internal Methods

		internal override void DisconnectImage(Stream previousOutput)
		{
			// Works in chunks of up to 8192 pixels. 20000 pixels go out as 8192, 8192 and 3616,
			// and an empty bitmap writes nothing.
			int chunkPixels = Math.Min(8192, bitmap.Length);
			int remainingPixels = bitmap.Length;
			int pixel = 0;
			int bufferPixel = 0;
			byte[] chunkBuffer = new byte[32768];// 8192 pixels, 4 bytes each
			while (remainingPixels > 0)
			{
				bufferPixel = 0;
				for (int c = 0; c < chunkPixels; c++)
				{
					// Each int goes out as bits 8-15, 16-23, 24-31, then 0-7.
					chunkBuffer[4 * bufferPixel + 0] = (byte)((bitmap[pixel] >> 8) & 0xff);
					chunkBuffer[4 * bufferPixel + 1] = (byte)((bitmap[pixel] >> 16) & 0xff);
					chunkBuffer[4 * bufferPixel + 2] = (byte)((bitmap[pixel] >> 24) & 0xff);
					chunkBuffer[4 * bufferPixel + 3] = (byte)((bitmap[pixel]) & 0xff);
					pixel++;
					bufferPixel++;
				}
				previousOutput.Write(chunkBuffer, 0, bufferPixel * 4);
				remainingPixels -= chunkPixels;
				chunkPixels = Math.Min(8192, remainingPixels);
			}
		}

		internal override bool HideReference(int previousOutput, int activeLock)
		{
			// Compares the pixel count with the array length, since one int holds one pixel.
			return previousOutput * activeLock <= bitmap.Length;
		}

		internal override void ShowDatabase(object previousOutput)
		{
			bitmap = (int[])previousOutput;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int stride = Bounds.Width * 4;
			// Buffer.BlockCopy offsets are in bytes, so y*stride addresses row y of the int array.
			// Each 4-byte group is then rotated left by one byte.
			Buffer.BlockCopy(Bitmap, y * stride, buffer, offset, stride);	// copy bitmap line to the buffer
			byte tempColor;
			int length = offset + stride;
			for (int pixelOffset = offset; pixelOffset < length; pixelOffset += 4)
			{
				tempColor = buffer[pixelOffset];
				buffer[pixelOffset] = buffer[pixelOffset + 1];
				buffer[pixelOffset + 1] = buffer[pixelOffset + 2];
				buffer[pixelOffset + 2] = buffer[pixelOffset + 3];
				buffer[pixelOffset + 3] = tempColor;
			}
		}



		#endregion
	}
}

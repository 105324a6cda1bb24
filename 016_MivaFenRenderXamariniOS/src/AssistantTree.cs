/*
 * Byte-backed surface storing four bytes per pixel, with alpha at offset 0 (ARGB). Every
 * constructor goes through DetachMenuItem, which sizes the buffer and sets the bounds.
 * ConvertFromRgba turns RGBA input into this layout and, when LoadNetwork is set, flattens it onto
 * white. On the way out, ReadProcessedImageLine reorders bytes to RGBA and DisconnectImage
 * reorders them to BGRA.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class AssistantTree : PdfByteRenderingSurface
	{
		#region Constructors

		internal AssistantTree(int previousOutput, int activeLock) : this(0, 0, previousOutput, activeLock)
		{
		}

		/// <summary>
		/// Empty 0x0 surface with a zero-length buffer.
		/// </summary>
		internal AssistantTree() : base()
		{
			DetachMenuItem(0, 0, 0, 0);
		}

		internal AssistantTree(int previousOutput, int activeLock, int lastNames, int firstColor) : base()
		{
			DetachMenuItem(previousOutput, activeLock, lastNames, firstColor);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Allocates a zeroed buffer of width*height*4 bytes and sets bounds from (x,y) to
		/// (x+width,y+height). For (10,20,100,50) that is 20000 bytes and bounds 10,20 to 110,70.
		/// </summary>
		internal override void DetachMenuItem(int previousOutput, int activeLock, int lastNames, int firstColor)
		{
			hasAlphaChannel = true;
			bitmap = new byte[lastNames * firstColor * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(previousOutput, activeLock, previousOutput + lastNames, activeLock + firstColor);
		}

		/// <summary>
		/// Creates the given number of ConditionEventArgs, each bound to this surface.
		/// </summary>
		internal override void ResolveReference(int previousOutput)
		{
			this.nextCategory = new ConditionEventArgs[previousOutput];
			for (int a = 0; a < previousOutput; a++)
				nextCategory[a] = new ConditionEventArgs(this);
		}

		public override void ConvertFromRgba()
		{
			byte tempColor;
			// Rotates each pixel right by one byte so RGBA becomes ARGB: the alpha at offset 3
			// moves to offset 0.
			for (int pixelOffset = 0; pixelOffset < bitmap.Length; pixelOffset += 4)
			{
				tempColor = bitmap[pixelOffset + 3];
				bitmap[pixelOffset + 3] = bitmap[pixelOffset + 2];
				bitmap[pixelOffset + 2] = bitmap[pixelOffset + 1];
				bitmap[pixelOffset + 1] = bitmap[pixelOffset];
				bitmap[pixelOffset] = tempColor;
			}
			if (LoadNetwork)//alpha premultiplication
			{
				byte r, g , b, a;
				int temp;
				for (int pixelOffset = 0; pixelOffset < bitmap.Length; pixelOffset += 4)
				{
					a = bitmap[pixelOffset];

					if (a < 255)
					{
						if (a == 0)
						{
							b = g = r = 255;
						}
						else
						{
							r = bitmap[pixelOffset + 1];
							g = bitmap[pixelOffset + 2];
							b = bitmap[pixelOffset + 3];

							// Blends each channel toward 255 by coverage and makes the pixel
							// opaque. With a=128 and r=0, temp is 32640 and r becomes 127. Fully
							// transparent pixels become opaque white, and pixels with a=255 are
							// left alone.
							temp = (256 - a) * 255;
							r = (byte)((a * r + temp) >> 8);
							g = (byte)((a * g + temp) >> 8);
							b = (byte)((a * b + temp) >> 8);
						}
						bitmap[pixelOffset] = 255;
						bitmap[pixelOffset + 1] = r;
						bitmap[pixelOffset + 2] = g;
						bitmap[pixelOffset + 3] = b;
					}
				}
			}

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			// Row offsets are taken relative to this surface's Bounds origin. With X1=10, Y1=20,
			// Width=100 and x=15, y=25, row 0 starts at byte (5*100+5)*4 = 2020.
			AssistantTree compatibleSurface = new AssistantTree(x, y, width, height);
			if (copyData)
			{
				for (int a = 0; a < height; a++)
				{
					Array.Copy(bitmap, ((y - Bounds.Y1 + a) * Width + (x - Bounds.X1)) * 4, compatibleSurface.bitmap, a * width * 4, width * 4);
				}
			}
			return compatibleSurface;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Writes r, g, b, a into bytes 0 to 3 of every pixel.
			for (int a1 = 0; a1 < bitmap.Length; a1 += 4)
			{
				bitmap[a1] = r;
				bitmap[a1 + 1] = g;
				bitmap[a1 + 2] = b;
				bitmap[a1 + 3] = a;
			}
		}

		#endregion

		#region Internal Methods

		internal override void DisconnectImage(Stream previousOutput)
		{
			int byteIndex = 0;
			// Converts one row at a time, so only Width*4 bytes of scratch space are needed, and
			// the stream receives Width*Height*4 bytes in total.
			byte[] lineBufffer = new byte[4 * Width];// Line buffer ARGB
			for (int r = 0; r < Height; r++)
			{
				byteIndex = 4 * r * Width;

				for (int c = 0; c < Width; c++)
				{
					lineBufffer[4 * c + 0] = bitmap[byteIndex + 1];// B
					lineBufffer[4 * c + 1] = bitmap[byteIndex + 2];// G
					lineBufffer[4 * c + 2] = bitmap[byteIndex + 3];// R
					lineBufffer[4 * c + 3] = bitmap[byteIndex];// A
					byteIndex += 4;
				}
				previousOutput.Write(lineBufffer, 0, lineBufffer.Length);
			}
		}

		internal override bool HideReference(int previousOutput, int activeLock)
		{
			// True when the current buffer can hold a previousOutput by activeLock surface at four
			// bytes per pixel.
			return previousOutput * activeLock * 4 <= bitmap.Length;
		}

		internal override void ShowDatabase(object previousOutput)
		{
			// Replaces the buffer by reference; an argument that is not a byte[] throws
			// InvalidCastException.
			bitmap = (byte[])previousOutput;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies row y counted from the buffer start, not from Bounds.Y1, then rotates each
			// pixel left by one byte, turning ARGB back into RGBA. The count argument is not used.
			int stride = Bounds.Width * 4;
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

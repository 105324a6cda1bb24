/*
 * Holds a surface as one byte array of four bytes per pixel, in A, R, G, B order once
 * ConvertFromRgba has run. ConvertFromRgba turns rendered R, G, B, A bytes into that order and,
 * when GenerateDevice is true, flattens translucent pixels onto white. ToggleDisk and
 * ReadProcessedImageLine turn each pixel back to R, G, B, A on output. CreateCompatibleSurface,
 * Clear and the size check all work on the same array, which RemoveDrive can swap out.
 */
using System;
using System.ComponentModel;
using System.IO;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ActionLayout : PdfByteRenderingSurface
	{
		#region ActionLayout()
		internal ActionLayout(int width, int height)
			: this(0, 0, width, height) { }

		internal ActionLayout()
		{
			RegisterComponent(0, 0, 0, 0);
		}
		#endregion

		#region ActionLayout(int x, int y, int width, int height)
		internal ActionLayout(int x, int y, int width, int height)
		{
			RegisterComponent(x, y, width, height);
		}
		#endregion

		#region internal override void RegisterComponent(int x, int y, int width, int height)
		/// <summary>
		/// Allocates width * height * 4 bytes, so a 0 by 0 surface gets an empty array.
		/// </summary>
		internal override void RegisterComponent(int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = new byte[width * height * 4];
			channelCount = 4;
			type = PdfRenderingSurfaceType.ArgbByte;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}
		#endregion

		#region SortCommand(int count)
		/// <summary>
		/// Fills idPosition with count ViewEditor objects, each bound to this surface.
		/// </summary>
		internal override void SortCommand(int count)
		{
			idPosition = new ViewEditor[count];

			for (int c = 0; c < count; c++)
				idPosition[c] = new ViewEditor(this);
		}
		#endregion

		#region ConvertFromRgba
		public override void ConvertFromRgba()
		{
			byte tmp;

			// Rotates each pixel right by one byte, so R, G, B, A becomes A, R, G, B.
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				tmp = bitmap[i + 3];
				bitmap[i + 3] = bitmap[i + 2];
				bitmap[i + 2] = bitmap[i + 1];
				bitmap[i + 1] = bitmap[i];
				bitmap[i] = tmp;
			}

			if (GenerateDevice == true)
			{
				byte r, g, b, a;
				int af;

				for (int i = 0; i < bitmap.Length; i += 4)
				{
					a = bitmap[i];

					if (a < 255)
					{
						if (a == 0)
						{
							bitmap[i] = bitmap[i + 1] = bitmap[i + 2] = bitmap[i + 3] = 255;
						}
						else
						{
							r = bitmap[i + 1];
							g = bitmap[i + 2];
							b = bitmap[i + 3];

							// Blends onto white: with a = 128 and r = 0, af = 128 * 255 = 32640
							// and (0 + 32640) >> 8 = 127. Fully transparent pixels become opaque
							// white instead.
							af = (256 - a) * 255;

							r = (byte)((a * r + af) >> 8);
							g = (byte)((a * g + af) >> 8);
							b = (byte)((a * b + af) >> 8);

							bitmap[i] = 255;
							bitmap[i + 1] = r;
							bitmap[i + 2] = g;
							bitmap[i + 3] = b;
						}
					}
				}
			}
		}
		#endregion

		#region CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ActionLayout rs = new ActionLayout(x, y, width, height);

			if (copyData == true)
			{
				// Row i of the new surface starts in this array at ((y - Y1 + i) * Width + (x -
				// X1)) * 4; with origin (0, 0), Width 100, x 10 and y 5 that is 2040.
				for (int i = 0; i < height; i++)
					System.Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 4, rs.bitmap, i * width * 4, width * 4);
			}

			return rs;
		}
		#endregion 

		#region Clear(byte r, byte g, byte b, byte a)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for (int i = 0; i < bitmap.Length; i += 4)
			{
				bitmap[i] = r;
				bitmap[i + 1] = g;
				bitmap[i + 2] = b;
				bitmap[i + 3] = a;
			}
		}
		#endregion

		#region ToggleDisk(Stream stream)
		/// <summary>
		/// Writes one row at a time through a Width * 4 buffer, reordering A, R, G, B to R, G, B,
		/// A.
		/// </summary>
		internal override void ToggleDisk(Stream stream)
		{
			int index = 0;

			byte[] buffer = new byte[4 * Width];

			int x;

			for (int y = 0; y < Height; y++)
			{
				index = 4 * y * Width;

				for (x = 0; x < Width; x++)
				{
					buffer[4 * x] = bitmap[index + 1];
					buffer[4 * x + 1] = bitmap[index + 2];
					buffer[4 * x + 2] = bitmap[index + 3];
					buffer[4 * x + 3] = bitmap[index];
					index += 4;
				}

				stream.Write(buffer, 0, buffer.Length);
			}
		}
		#endregion

		#region bool BatchBuildPane(int width, int height)
		/// <summary>
		/// True when the current array already holds width * height pixels.
		/// </summary>
		internal override bool BatchBuildPane(int width, int height)
		{
			return width * height * 4 <= bitmap.Length;
		}
		#endregion

		#region RemoveDrive(object buffer)
		internal override void RemoveDrive(object buffer)
		{
			bitmap = (byte[])buffer;
		}
		#endregion

		#region ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// Copies one full row of Bounds.Width * 4 bytes whatever count is, then rotates each
			// pixel left by one byte into R, G, B, A.
			int len = Bounds.Width * 4;

			System.Buffer.BlockCopy(Bitmap, y * len, buffer, offset, len);

			byte tmp;

			for (int i = offset; i < len + offset; i += 4)
			{
				tmp = buffer[i];
				buffer[i] = buffer[i + 1];
				buffer[i + 1] = buffer[i + 2];
				buffer[i + 2] = buffer[i + 3];
				buffer[i + 3] = tmp;
			}
		}
		#endregion
	}
}

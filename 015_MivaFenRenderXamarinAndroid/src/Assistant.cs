/*
 * Holds a surface as one int per pixel, packed as A, R, G, B by Clear. SelectCondition repacks
 * every int as B, G, R, A, and when GenerateDevice is true it first flattens translucent pixels
 * onto white. ToggleDisk and ReadProcessedImageLine then read those ints out as R, G, B, A bytes.
 * A caller may supply the int array, or RemoveDrive may replace it.
 */
using System;
using System.ComponentModel;
using System.IO;


using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class Assistant : PdfIntRenderingSurface
	{
		internal Assistant(int width, int height)
			: this(0, 0, width, height)
		{
		}

		internal Assistant()
		{
			RegisterComponent(0, 0, 0, 0);
		}

		internal Assistant(int x, int y, int width, int height)
		{
			RegisterComponent(x, y, width, height);
		}

		internal Assistant(int[] buffer, int x, int y, int width, int height)
		{
			CopyOutline(buffer, x, y, width, height);
		}

		internal override void RegisterComponent(int x, int y, int width, int height)
		{
			CopyOutline(null, x, y, width, height);
		}

		/// <summary>
		/// Uses the given array as is, or allocates width * height ints when it is null; the rest
		/// of the setup is the same either way.
		/// </summary>
		internal void CopyOutline(int[] buffer, int x, int y, int width, int height)
		{
			hasAlphaChannel = true;
			bitmap = buffer;

			if (buffer == null)
				bitmap = new int[width * height];

			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox(x, y, x + width, y + height);
		}

		#region void SelectCondition()
		internal override void SelectCondition()
		{
			byte r, g, b, a;

			if (GenerateDevice == true)
			{
				int af;

				for (int i = 0; i < bitmap.Length; i++)
				{
					r = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					b = (byte)((bitmap[i]) & 0xFF);
					a = (byte)(bitmap[i] >> 24);

					if (a < 255)
					{
						if (a == 0)
						{
							b = g = r = 255;
						}
						else
						{
							// White blend: a = 64 and g = 200 give af = 48960 and (12800 + 48960)
							// >> 8 = 241; a = 0 becomes white.
							af = (256 - a) * 255;

							r = (byte)((a * r + af) >> 8);
							g = (byte)((a * g + af) >> 8);
							b = (byte)((a * b + af) >> 8);
						}
					}

					// Output alpha is forced to 255, so the flattened surface is opaque.
					bitmap[i] = (b << 24) + (g << 16) + (r << 8) + 255;
				}
			}
			else
			{
				for (int i = 0; i < bitmap.Length; i++)
				{
					// ARGB to BGRA
					// transparency
					a = (byte)((bitmap[i] >> 24) & 0xFF);
					r = (byte)((bitmap[i] >> 16) & 0xFF);
					g = (byte)((bitmap[i] >> 8) & 0xFF);
					b = (byte)((bitmap[i]) & 0xFF);

					bitmap[i] = (b << 24) + (g << 16) + (r << 8) + a;
				}
			}
		}
		#endregion

		#region CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			Assistant rs = new Assistant(x, y, width, height);

			if (copyData == true)
			{
				// Offsets here count ints, not bytes: row i starts at (y - Y1 + i) * Width + (x -
				// X1).
				for (int i = 0; i < height; i++)
					System.Array.Copy(bitmap, (y - Bounds.Y1 + i) * Width + (x - Bounds.X1), rs.bitmap, i * width, width);
			}

			return rs;
		}
		#endregion 

		#region Clear(byte r, byte g, byte b, byte a)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			int argb = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i < bitmap.Length; i++)
			{
				bitmap[i] = argb;
			}
		}
		#endregion

		#region ToggleDisk(Stream stream)
		internal override void ToggleDisk(Stream stream)
		{
			// Writes in chunks of at most 8192 pixels (32768 bytes), so 20000 pixels go out as
			// 8192, 8192 and 3616.
			int lenght = Math.Min((1 << 13), bitmap.Length);
			int len = bitmap.Length;
			int index = 0;
			int k = 0;

			byte[] buffer = new byte[lenght << 2];

			while (len > 0)
			{
				k = 0;

				for (int i = 0; i < lenght; i++)
				{
					// Reads the B, G, R, A packing left by SelectCondition and emits R, G, B, A.
					buffer[4 * k] = (byte)((bitmap[index] >> 8) & 0xFF);
					buffer[4 * k + 1] = (byte)((bitmap[index] >> 16) & 0xFF);
					buffer[4 * k + 2] = (byte)((bitmap[index] >> 24) & 0xFF);
					buffer[4 * k + 3] = (byte)((bitmap[index]) & 0xFF);
					index++;
					k++;
				}

				stream.Write(buffer, 0, k << 2);

				len -= lenght;
				lenght = Math.Min(1 << 13, len);
			}
		}
		#endregion

		#region bool BatchBuildPane(int width, int height)
		internal override bool BatchBuildPane(int width, int height)
		{
			return width * height <= bitmap.Length;
		}
		#endregion

		#region RemoveDrive(object buffer)
		internal override void RemoveDrive(object buffer)
		{
			bitmap = (int[])buffer;
		}
		#endregion

		#region ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int len = Bounds.Width << 2;

			// BlockCopy copies raw int memory. On little-endian memory an int packed B, G, R, A
			// lies as A, R, G, B, and rotating left by one yields R, G, B, A; count is not used.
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

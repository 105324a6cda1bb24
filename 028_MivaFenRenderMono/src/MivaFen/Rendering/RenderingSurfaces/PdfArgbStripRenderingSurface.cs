namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using MivaFen.Rendering.Core;

	/// <summary>
	/// Represents rendering surface that support ARGB, 32 bits per pixel.
	/// </summary>
	public class PdfArgbStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T: struct
	{
		/// <summary>
		/// Creates new instance of <see cref="PdfArgbStripRenderingSurface{T}"/> object.
		/// </summary>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		public PdfArgbStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfArgbStripRenderingSurface{T}"/> object.
		/// </summary>
		/// <remarks>This is default constructor.</remarks>
		public PdfArgbStripRenderingSurface() : this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfArgbStripRenderingSurface{T}"/> object.
		/// </summary>
		/// <param name="x">Origin X coordinate of rendering surface.</param>
		/// <param name="y">Origin Y coordinate of rendering surface.</param>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		internal PdfArgbStripRenderingSurface(int x, int y, int width, int height) : this((T[][])null, x, y, width, height)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfArgbStripRenderingSurface{T}"/> object.
		/// </summary>
		/// <param name="bitmap">Surface bitmap.</param>
		/// <param name="x">Origin X coordinate of rendering surface.</param>
		/// <param name="y">Origin Y coordinate of rendering surface.</param>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfArgbStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			// Byte surfaces keep four bytes per pixel in each row, while int surfaces pack a whole
			// pixel into one int, so pixelSize counts array elements per pixel.
			if (typeof(T) == typeof(byte))
			{
				type = PdfRenderingSurfaceType.ArgbByte;
				pixelSize = 4;
			}
			else
			{
				type = PdfRenderingSurfaceType.ArgbInt;
				pixelSize = 1;
			}

			// Only a surface without a supplied bitmap allocates its own rows. A supplied bitmap
			// is used as it stands, with no check against width or height.
			if (bitmap == null)
			{
				ResolveActivity(x, y, width, height);
			}

			hasAlphaChannel = true;
			channelCount = 4;
		}

		/// <summary>
		/// Resolves surface activity.
		/// </summary>
		/// <param name="x">Surface origin X coordinate.</param>
		/// <param name="y">Surface origin Y coordinate.</param>
		/// <param name="width">Surface width.</param>
		/// <param name="height">Surface height.</param>
		internal override void ResolveActivity(int x, int y, int width, int height)
		{
			base.ResolveActivity(x, y, width, height);
		}

		/// <summary>
		/// Clears surface.
		/// </summary>
		/// <param name="r">Red color component.</param>
		/// <param name="g">Green color component.</param>
		/// <param name="b">Blue color component.</param>
		/// <param name="a">Alpha value (transparency)..</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// Every byte in a row is written, padding included, so row length must be a multiple
			// of four for the i + 3 write to stay in range.
			if(typeof(T) == typeof(byte))
			{
				foreach (var line in Bitmap as byte[][])
				{
					for (int i = 0; i < line.Length; i = i + 4)
					{
						line[i] = r;
						line[i + 1] = g;
						line[i + 2] = b;
						line[i + 3] = a;
					}
				}
			}
			else
			{
				// Packs as 0xAARRGGBB. For example, a=255, r=16, g=32, b=48 gives 0xFF102030.
				// Alpha at or above 128 makes the int negative, which is harmless here.
				int value = (a << 24) + (r << 16) + (g << 8) + b;
				foreach (var line in Bitmap as int[][])
				{
					for (int i = 0; i < line.Length; i++)
					{
						line[i] = value;
					}
				}
			}
		}

		/// <summary>
		/// Converts pixel data to the output channel order and, if required, blends it onto an opaque white layer.
		/// </summary>
		internal override void DeleteNode()
		{
			// The rotation must run before the blend, because the blend reads alpha from byte 0
			// and color from bytes 1 to 3.
			if (typeof(T) == typeof(byte))
			{
				byte t;
				byte[][] lines = Bitmap as byte[][];
				for (int l = 0; l < lines.Length; l++)
				{
					var line = lines[l];
					for (int i = 0; i < line.Length; i = i + 4)
					{
						// Moves the byte at offset 3 to offset 0 and shifts the other three up by
						// one, so the alpha byte ends up first.
						t = line[i + 3];
						line[i + 3] = line[i + 2];
						line[i + 2] = line[i + 1];
						line[i + 1] = line[i];
						line[i] = t;
					}
				}

				// The blend runs only when NavigateLine is set. Otherwise pixels keep their alpha
				// after the reorder.
				if (NavigateLine)
				{
					byte r, g, b;
					byte mixed;
					int inverseAlpha;

					for (int l = 0; l < lines.Length; l++)
					{
						var line = lines[l];
						for (int i = 0; i < line.Length; i = i + 4)
						{
							mixed = line[i];
							if (mixed < (byte)255)
							{
								// Fully transparent pixels become opaque white rather than going
								// through the formula.
								if (mixed == 0)
								{
									line[i] = line[i + 1] = line[i + 2] = line[i + 3] = (byte)255;
								}
								else
								{
									r = line[i + 1];
									g = line[i + 2];
									b = line[i + 3];
									// Blends with white using (a*c + (256-a)*255) >> 8. For
									// example, a=128 and c=0 gives (0 + 128*255) >> 8 = 127. The
									// sum is at most 65280 + 255, so the byte cast never wraps.
									inverseAlpha = (256 - mixed) * 0xff;
									r = (byte)((mixed * r + inverseAlpha) >> 8);
									g = (byte)((mixed * g + inverseAlpha) >> 8);
									b = (byte)((mixed * b + inverseAlpha) >> 8);
									line[i] = 255;
									line[i + 1] = r;
									line[i + 2] = g;
									line[i + 3] = b;
								}
							}
						}
					}
				}
			}
			else if (NavigateLine)
			{
				foreach (var line in Bitmap as int[][])
				{
					for (int i = 0; i < line.Length; i++)
					{
						byte a = (byte)(line[i] >> 24);

						// if mixed alpha is 0xff then nothing changes
						if (a < 0xff)
						{
							// if mixed alpha is 0 then surface is opaque
							if (a == 0)
							{
								// Alpha 0 becomes opaque white, matching the byte branch.
								line[i] = unchecked((int)0xffffffff);
							}
							else
							{
								// we have to merge color with opaque layer 
								byte r = (byte)(line[i] >> 16);
								byte g = (byte)(line[i] >> 8);
								byte b = (byte)line[i];

								var inverseAlpha = (256 - a) * 0xff;
								r = (byte)((a * r + inverseAlpha) >> 8);
								g = (byte)((a * g + inverseAlpha) >> 8);
								b = (byte)((a * b + inverseAlpha) >> 8);
								line[i] = unchecked((int)0xff000000) + ((r << 16) + (g << 8) + b);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks whether the bitmap is large enough.
		/// </summary>
		/// <param name="value">Required number of pixels per row.</param>
		/// <param name="index">Required number of rows.</param>
		/// <returns>True if the bitmap is large enough, false if not.</returns>
		internal override bool FindPlugin(int value, int index)
		{
			var bitmap = Bitmap;
			// Only row 0 is measured, so all rows are assumed to have equal length. An empty
			// bitmap makes bitmap[0] throw.
			return bitmap.Length >= index && bitmap[0].Length >= (value * pixelSize);
		}

		/// <summary>
		/// Creates compatible surface from existing surface.
		/// </summary>
		/// <param name="x">Source surface origin X coordinate.</param>
		/// <param name="y">Source surface origin Y coordinate.</param>
		/// <param name="width">Source surface width.</param>
		/// <param name="height">Source surface height.</param>
		/// <param name="copyData">If set to true data from source surface are copied to destination (new) surface. If set to false new data are physically allocated.</param>
		/// <returns>Compatible surface.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			var surface = new PdfArgbStripRenderingSurface<T>(x, y, width, height);
			if (copyData)
			{
				if (typeof(T) == typeof(byte))
				{
					var bitmapResult = Bitmap as byte[][];
					var surfaceBitmap = surface.Bitmap as byte[][];
					for (int i = 0; i < height; i++)
					{
						// Source coordinates are absolute, so they are shifted by this surface's
						// Bounds origin. Bytes are scaled by 4 per pixel. A region outside the
						// source throws from Array.Copy.
						Array.Copy(bitmapResult[(y - this.Bounds.Y1) + i], (((x - this.Bounds.X1) * 4)), surfaceBitmap[i], 0, width * 4);
					}
				}
				else
				{
					var bitmapResult = Bitmap as int[][];
					var surfaceBitmap = surface.Bitmap as int[][];
					for (int i = 0; i < height; i++)
					{
						Array.Copy(bitmapResult[(y - this.Bounds.Y1) + i], (x - this.Bounds.X1), surfaceBitmap[i], 0, width);
					}
				}
			}
			return surface;
		}

		/// <summary>
		/// Converts rendering surface ito soft mask.
		/// </summary>
		/// <param name="luminosity">If true surface will be converted to luminosity soft mask. If false surface will be converted to alpha soft mask.</param>
		/// <returns>Soft mask rendering surface.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IMaskRenderingSurface ConvertToSoftMask(bool luminosity)
		{
			// Only int-backed surfaces can become masks. Byte-backed ones throw
			// NotSupportedException.
			if (typeof(T) == typeof(int))
			{
				var result = new PdfGray8StripRenderingSurface(X, Y, Width, Height);
				var resultBitmap = result.Bitmap;
				var temp = Bitmap as int[][];
				if (luminosity)
				{
					for (int i = 0; i < Height; i++)
					{
						for (int j = 0; j < Width; j++)
						{
							// Luminosity is the plain mean of R, G and B with no weighting. For
							// example, (255, 0, 0) gives 85.
							resultBitmap[i][j] = (byte)(((temp[i][j] >> 16 & 255) + (temp[i][j] >> 8 & 255) + (temp[i][j] & 255)) / 3);
						}
					}
				}
				else
				{
					for (int i = 0; i < Height; i++)
					{
						for (int j = 0; j < Width; j++)
						{
							// The uint cast keeps the alpha byte positive before masking. The mask
							// itself already makes the result correct.
							resultBitmap[i][j] = (byte)(((uint)temp[i][j] >> 24) & 255);
						}
					}
				}
				return result;
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writes each row uncompressed to the stream. The start position goes into x[j] and the
		/// byte length into y[j]. Both arrays need at least Height entries, and positions beyond
		/// int range would wrap.
		/// </summary>
		internal override void CloneReference(System.IO.Stream stream, int[] x, int[] y)
		{
			int width = Width * 4;
			byte t;
			var buffer = new byte[width];

			if (typeof(T) == typeof(byte))
			{
				var bitmap = Bitmap as byte[][];
				for (int j = 0; j < Height; j++)
				{
					Buffer.BlockCopy(bitmap[j], 0, buffer, 0, width);
					for (int i = 0; i < width; i = i + 4)
					{
						// Rotates byte 0 to the end, undoing the ARGB-first order that DeleteNode
						// produces.
						t = buffer[i];
						buffer[i] = buffer[i + 1];
						buffer[i + 1] = buffer[i + 2];
						buffer[i + 2] = buffer[i + 3];
						buffer[i + 3] = t;
					}
					x[j] = (int)stream.Position;
					stream.Write(buffer, 0, width);
					y[j] = width;
				}
			}
			else
			{
				var bitmap = Bitmap as int[][];
				for (int j = 0; j < Height; j++)
				{
					// BlockCopy copies the ints' in-memory bytes. On little-endian hardware
					// 0xAARRGGBB reads as B, G, R, A, so swapping bytes 0 and 2 gives R, G, B, A.
					Buffer.BlockCopy(bitmap[j], 0, buffer, 0, width);
					for (int i = 0; i < buffer.Length; i = i + 4)
					{
						t = buffer[i + 2];
						buffer[i + 2] = buffer[i];
						buffer[i] = t;
					}
					x[j] = (int)stream.Position;
					stream.Write(buffer, 0, width);
					y[j] = width;
				}
			}
		}

		/// <summary>
		/// Reads surface image line.
		/// </summary>
		/// <param name="y">The source Y index from wich image is read.</param>
		/// <param name="buffer">The destination buffer where data are copied.</param>
		/// <param name="offset">The starting offset.</param>
		/// <param name="count">Number of value to copy to buffer.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			// The count argument is ignored. Bounds.Width * 4 bytes are always written, so the
			// buffer needs that much room past offset.
			var width = Bounds.Width * 4;
			byte t;

			if (typeof(T) == typeof(byte))
			{
				Buffer.BlockCopy((Bitmap as byte[][])[y], 0, buffer, offset, width);
				for (int i = offset; i < (width + offset); i = i + 4)
				{
					t = buffer[i];
					buffer[i] = buffer[i + 1];
					buffer[i + 1] = buffer[i + 2];
					buffer[i + 2] = buffer[i + 3];
					buffer[i + 3] = t;
				}
			}
			else
			{
				Buffer.BlockCopy((Bitmap as int[][])[y], 0, buffer, offset, width);
				for (int i = offset; i < (width + offset); i = i + 4)
				{
					t = buffer[i + 2];
					buffer[i + 2] = buffer[i];
					buffer[i] = t;
				}
			}
		}
	}
}

namespace MivaFen.Rendering.RenderingSurfaces
{
	using System;
	using System.ComponentModel;
	using MivaFen.Rendering.Core;

	/// <summary>
	/// Represents BGRA surface type with 4 channels and 32 bits per pixel.
	/// </summary>
	public class PdfBgraStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
	{
		#region ==========  Constructors  ==========

		/// <summary>
		/// Creates new instance of <see cref="PdfBgraStripRenderingSurface{T}"/> object.
		/// </summary>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		public PdfBgraStripRenderingSurface(int width, int height) : this(0, 0, width, height)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBgraStripRenderingSurface{T}"/> object.
		/// </summary>
		/// <remarks>This is default constructor.</remarks>
		public PdfBgraStripRenderingSurface() : this(0, 0, 0, 0)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBgraStripRenderingSurface{T}"/> object.
		/// </summary>
		/// <param name="x">Origin X coordinate of rendering surface.</param>
		/// <param name="y">Origin Y coordinate of rendering surface.</param>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		internal PdfBgraStripRenderingSurface(int x, int y, int width, int height) : this((T[][])null, x, y, width, height)
		{
		}

		/// <summary>
		/// Creates new instance of <see cref="PdfBgraStripRenderingSurface{T}"/> object.
		/// </summary>
		/// <param name="bitmap">Surface bitmap.</param>
		/// <param name="x">Origin X coordinate of rendering surface.</param>
		/// <param name="y">Origin Y coordinate of rendering surface.</param>
		/// <param name="width">Width of rendering surface.</param>
		/// <param name="height">Height of rendering surface.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal PdfBgraStripRenderingSurface(T[][] bitmap, int x, int y, int width, int height) : base(bitmap, x, y, width, height)
		{
			// As with the ARGB surface, pixelSize is 4 bytes for byte rows and 1 element for int
			// rows.
			if (typeof(T) == typeof(byte))
			{
				type = PdfRenderingSurfaceType.BgraByte;
				pixelSize = 4;
			}
			else
			{
				type = PdfRenderingSurfaceType.BgraInt;
				pixelSize = 1;
			}

			if (bitmap == null)
			{
				ResolveActivity(x, y, width, height);
			}

			hasAlphaChannel = true;
			channelCount = 4;
		}
		#endregion

		#region ==========  Methods  ==========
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
			if (typeof(T) == typeof(byte))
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
			if (typeof(T) == typeof(byte))
			{
				byte t;
				byte[][] lines = Bitmap as byte[][];

				if(NavigateLine)
				{
					for (int l = 0; l < lines.Length; l++)
					{
						var line = lines[l];
						for (int i = 0; i < line.Length; i = i + 4)
						{
							// Byte rows here carry alpha at offset 3. Opaque pixels only get bytes
							// 0 and 2 swapped.
							t = line[i + 3];
							if (t < (byte)255)
							{
								if (t == 0)
								{
									// Fully transparent pixels become opaque white.
									line[i + 3] = line[i] = line[i + 1] = line[i + 2] = (byte)255;
								}
								else
								{
									byte r = line[i], g = line[i + 1], b = line[i + 2];
									// Same blend with white as the ARGB surface, (a*c +
									// (256-a)*255) >> 8. The blended color is written back with
									// channels 0 and 2 swapped, matching the opaque path.
									var inverseAlpha = (256 - t) * 0xff;
									r = (byte)((t * r + inverseAlpha) >> 8);
									g = (byte)((t * g + inverseAlpha) >> 8);
									b = (byte)((t * b + inverseAlpha) >> 8);
									line[i] = b;
									line[i + 1] = g;
									line[i + 2] = r;
									line[i + 3] = 255;
								}
							}
							else
							{
								t = line[i + 2];
								line[i + 2] = line[i];
								line[i] = t;
							}
						}
					}
				}
				else
				{
					for (int l = 0; l < lines.Length; l++)
					{
						var line = lines[l];
						for (int i = 0; i < line.Length; i = i + 4)
						{
							t = line[i + 2];
							line[i + 2] = line[i];
							line[i] = t;
						}
					}
				}
			}
			else
			{
				int[][] lines = Bitmap as int[][];
				if (NavigateLine)
				{
					for (int l = 0; l < lines.Length; l++)
					{
						var line = lines[l];
						for (int i = 0; i < line.Length; i++)
						{

							byte r = (byte)((line[i] >> 16) & 0xff), g = (byte)((line[i] >> 8) & 0xff), b = (byte)(line[i] & 0xff);
							byte a = (byte)(line[i] >> 24);
							// Every pixel is rewritten as a fully byte-reversed int, whatever its
							// alpha. Only the color values depend on alpha.
							if (a < 0xff)
							{
								// if there is alpha then color is merged with opaque part
								if (a == 0)
								{
									r = g = b = 0xff;
								}
								else
								{
									var inverseAlpha = (256 - a) * 0xff;
									r = (byte)((a * r + inverseAlpha) >> 8);
									g = (byte)((a * g + inverseAlpha) >> 8);
									b = (byte)((a * b + inverseAlpha) >> 8);
								}
							}
							// Stores 0xBBGGRRFF, so little-endian memory reads FF, R, G, B.
							// Shifting b by 24 can overflow into the sign bit, which is harmless
							// in an unchecked context.
							line[i] = (b << 24) + (g << 16) + (r << 8) + 0xff;
						}
					}
				}
				else
				{
					for (int l = 0; l < lines.Length; l++)
					{
						var line = lines[l];
						for (int i = 0; i < line.Length; i++)
						{
							byte alpha = (byte)((line[i] >> 24) & 0xff), r = (byte)((line[i] >> 16) & 0xff), g = (byte)((line[i] >> 8) & 0xff), b = (byte)(line[i] & 0xff);
							// Without blending, the int's bytes are simply reversed and the
							// original alpha is kept in the low byte.
							line[i] = (b << 24) + (g << 16) + (r << 8) + alpha;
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
			// Only row 0 is checked. An empty bitmap throws.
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
			var surface = new PdfBgraStripRenderingSurface<T>(x, y, width, height);
			if (copyData)
			{
				if (typeof(T) == typeof(byte))
				{
					var bitmapResult = Bitmap as byte[][];
					var surfaceBitmap = surface.Bitmap as byte[][];
					for (int i = 0; i < height; i++)
					{
						// Offsets are relative to this surface's Bounds origin, with 4 bytes per
						// pixel for byte rows.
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
		/// Row offsets go into x and lengths into y. Both need Height entries.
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
			else
			{
				var bitmap = Bitmap as int[][];
				for (int j = 0; j < Height; j++)
				{
					// After DeleteNode the int memory holds A, R, G, B. The following rotation
					// moves byte 0 to the end, giving R, G, B, A.
					Buffer.BlockCopy(bitmap[j], 0, buffer, 0, width);
					for (int i = 0; i < buffer.Length; i = i + 4)
					{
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
			// count is ignored. Bounds.Width * 4 bytes are always copied from offset.
			var width = Bounds.Width * 4;
			byte t;

			if (typeof(T) == typeof(byte))
			{
				Buffer.BlockCopy((Bitmap as byte[][])[y], 0, buffer, offset, (width));
				for (int i = offset; i < (width + offset); i = i + 4)
				{
					t = buffer[i + 2];
					buffer[i + 2] = buffer[i];
					buffer[i] = t;
				}
			}
			else
			{
				Buffer.BlockCopy((Bitmap as int[][])[y], 0, buffer, offset, (width));
				for (int i = offset; i < (width + offset); i = i + 4)
				{
					t = buffer[i];
					buffer[i] = buffer[i + 1];
					buffer[i + 1] = buffer[i + 2];
					buffer[i + 2] = buffer[i + 3];
					buffer[i + 3] = t;
				}
			}
		}
		#endregion
	}
}

/*
 * Implements an integer-per-pixel rendering surface over the rectangle held in Bounds. Clear fills
 * each int as alpha, red, green, blue from high byte to low. The constructors all lead to
 * GenerateTemplate, which sets the four-channel BGRA type and allocates width × height ints unless
 * an existing array is supplied. EditCommand rewrites the pixels in place into byte-reversed
 * order, optionally flattening alpha onto white, and QuoteDirectory and ReadProcessedImageLine
 * export the ints as bytes.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen.Rendering.RenderingSurfaces;
	using MivaFen.Rendering.Core;
	using System;
	using System.IO;
	using System.ComponentModel;

	internal class ResourceInfo : PdfIntRenderingSurface
	{
		/// <summary>
		/// Places a surface of the given width and height at origin (0,0) through the four-argument
		/// constructor.
		/// </summary>
		internal ResourceInfo(int activeNames, int colorHeader) : this(0, 0, activeNames, colorHeader)
		{
		}

		internal ResourceInfo()
		{
			DisposeXmlFile (0, 0, 0, 0);
		}

		internal ResourceInfo (int activeNames, int colorHeader, int versionSet, int idCount)
		{
			DisposeXmlFile (activeNames, colorHeader, versionSet, idCount);
		}

		internal ResourceInfo (int[] activeNames, int colorHeader, int versionSet, int idCount, int previousKeywords)
		{
			GenerateTemplate (activeNames, colorHeader, versionSet, idCount, previousKeywords);
		}

		internal override void DisposeXmlFile(int activeNames, int colorHeader, int versionSet, int idCount)
		{
			GenerateTemplate (null, activeNames, colorHeader, versionSet, idCount);
		}

		/// <summary>
		/// Parameters are pixel array, x, y, width and height. Example: (null, 10, 20, 100, 50)
		/// allocates 5000 ints and sets Bounds to (10,20)-(110,70); a supplied array is used as is
		/// without checking its length.
		/// </summary>
		internal void GenerateTemplate (int[] activeNames, int colorHeader, int versionSet, int idCount, int previousKeywords)
		{
			hasAlphaChannel = true;
			bitmap = activeNames;
			if (activeNames == null)
			{
				bitmap = new int[idCount * previousKeywords];
			}
			channelCount = 4;
			type = PdfRenderingSurfaceType.BgraInt;
			Bounds = new BoundingBox (colorHeader, versionSet, colorHeader + idCount, versionSet + previousKeywords);
		}

		internal override void EditCommand()
		{
			if (CloseContext) 
			{
				unchecked 
				{
					for (int i = 0; i < bitmap.Length; i++) 
					{
						byte r = (byte)((bitmap [i] >> 16) & 0xFF);
						byte g = (byte)((bitmap [i] >> 8) & 0xFF);
						byte b = (byte)((bitmap [i]) & 0xFF);
						byte a = (byte)((bitmap [i] >> 24));

						// Pixels with partial alpha are blended over white: with a = 0x80 and r =
						// 0, tmp = 128 × 255 = 32640, so r becomes 32640 >> 8 = 127. A pixel with
						// a = 0 becomes pure white.
						if (a < 0xFF) 
						{
							if (a == 0)
							{
								b = g = r = 0xFF;
							} 
							else 
							{
								int tmp = (0x100 - a) * 0xFF;
								r = (byte)((a * r + tmp) >> 8);
								g = (byte)((a * g + tmp) >> 8);
								b = (byte)((a * b + tmp) >> 8);
							}
						}

						// Alpha is forced to 0xFF after flattening, and the channels are stored as
						// b, g, r, a from high byte to low.
						bitmap [i] = (b << 24) + (g << 16) + (r << 8) + 0xFF;
					}
				}
			} 
			else 
			{
				for (int i = 0; i < bitmap.Length; i++) 
				{
					byte a = (byte)((bitmap [i] >> 24) & 0xFF);
					byte r = (byte)((bitmap [i] >> 16) & 0xFF);
					byte g = (byte)((bitmap [i] >> 8) & 0xFF);
					byte b = (byte)((bitmap [i]) & 0xFF);
					bitmap [i] = (b << 24) + (g << 16) + (r << 8) + (a);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface (int x, int y, int width, int height, bool copyData)
		{
			var result = new ResourceInfo (x, y, width, height);

			if (copyData) 
			{
				for (int line = 0; line < height; line++) 
				{
					// Each row is copied from the source at the requested position relative to
					// Bounds. With Bounds at (10,20), Width 100, x = 15 and y = 25, row 0 starts
					// at index 5 × 100 + 5 = 505; a region outside the source makes Array.Copy
					// throw.
					Array.Copy (bitmap, ((y - Bounds.Y1) + line) * Width + (x - Bounds.X1), result.bitmap, line * width, width);
				}
			}

			return result;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear (byte r, byte g, byte b, byte a)
		{
			int value = (a << 24) + (r << 16) + (g << 8) + b;

			for (int i = 0; i  < bitmap.Length; i++)
			{
				bitmap[i] = value;
			}
		}

		internal override void QuoteDirectory (Stream activeNames)
		{
			// Writes pixels in chunks of up to 8192, which at four bytes each exactly fills the 32
			// KB buffer; 10000 pixels are written as 8192 and then 1808.
			int bufferSize = Math.Min(8 * 1024, bitmap.Length);
			int rest = bitmap.Length;
			int index = 0;
			int length = 0;
			byte[] buffer = new byte[32 * 1024];

			while (rest > 0)
			{
				length = 0;
				for (int i = 0; i < bufferSize; i++)
				{
					buffer[4 * length + 0] = (byte)((bitmap[index] >> 8) & 0xFF);       // B
					buffer[4 * length + 1] = (byte)((bitmap[index] >> 16) & 0xFF);      // G
					buffer[4 * length + 2] = (byte)((bitmap[index] >> 24) & 0xFF);      // R
					buffer[4 * length + 3] = (byte)((bitmap[index]) & 0xFF);            // A
					index++;
					length++;
				}
				activeNames.Write (buffer, 0, length * 4);
				rest -= bufferSize;
				bufferSize = Math.Min(8 * 1024, rest);
			}
		}

		internal override bool ExitQueue (int activeNames, int colorHeader)
		{
			// True when a width × height region fits in the current array.
			return activeNames * colorHeader <= bitmap.Length;
		}

		internal override void InsertServer (object activeNames)
		{
			// Takes the array as is; anything other than an int[] fails the cast.
			bitmap = (int[])activeNames;
		}

		[EditorBrowsableAttribute (EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine (int y, byte[] buffer, int offset, int count)
		{
			int dwidth = Bounds.Width * 4;
			int doffset = y * dwidth;

			// Copies one row of Width × 4 bytes, starting at row y counted from the start of the
			// array, then rotates each four-byte group left by one so bytes [p0, p1, p2, p3]
			// become [p1, p2, p3, p0].
			Buffer.BlockCopy (Bitmap, doffset + 0, buffer, offset + 0, dwidth);

			for (int i = offset; i < dwidth + offset; i += 4)
			{
				var b = buffer[i];
				buffer[i] = buffer[i + 1];     // B
				buffer[i + 1] = buffer[i + 2]; // G
				buffer[i + 2] = buffer[i + 3]; // R
				buffer[i + 3] = b;             // A
			}
		}
	}
}

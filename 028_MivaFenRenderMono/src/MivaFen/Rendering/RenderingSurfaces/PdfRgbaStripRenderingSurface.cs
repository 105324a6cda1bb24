/*
 * Holds an RGBA surface as an array of rows in one of two layouts chosen by T. With byte, each
 * pixel is four bytes in R, G, B, A order; with any other T, each pixel is one int packed as
 * A<<24|R<<16|G<<8|B. DeleteNode repacks int pixels to R<<24|G<<16|B<<8|A and, when NavigateLine
 * is set, flattens translucent pixels onto white in either layout. The export methods write rows
 * as bytes and reverse the four bytes of each int. Enable turns a byte surface into a
 * gray-plus-alpha OutlineStack.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.Render.Mono;
using MivaFen.Rendering.Core;
using Array = System.Array;


namespace MivaFen.Rendering.RenderingSurfaces
{
	public class PdfRgbaStripRenderingSurface<T> : PdfStripRenderingSurface<T> where T : struct
	{
		#region construction

		public PdfRgbaStripRenderingSurface(int width, int height)
            : this(0,0,width,height)
		{
		}

		public PdfRgbaStripRenderingSurface()
			: this(0,0,0,0)
		{
		}

		internal PdfRgbaStripRenderingSurface(int p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID)
            : this(null, p_SyncObjectHandle, p_FirstNode, p_NodeInstance, p_HandlerID)
		{
		}

        /// <summary>
        /// Byte rows use four elements per pixel, so pixelSize is 4; int rows hold a whole pixel
        /// per element, so pixelSize is 1. ResolveActivity runs only when no row array is given.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfRgbaStripRenderingSurface(T[][] p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID, int p_NodeID)
			: base(p_SyncObjectHandle, p_FirstNode, p_NodeInstance, p_HandlerID, p_NodeID)
		{
			if (typeof(T) == typeof(byte))
			{
				type = PdfRenderingSurfaceType.RgbaByte;
				pixelSize = 4;
			}
			else
			{
				type = PdfRenderingSurfaceType.RgbaInt;
				pixelSize = 1;
			}

			if (p_SyncObjectHandle == null)
			{
                ResolveActivity(p_FirstNode, p_NodeInstance, p_HandlerID, p_NodeID);
			}

			hasAlphaChannel = true;
			channelCount = 4;
		}

        internal override void ResolveActivity(int p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID)
		{
			base.ResolveActivity(p_SyncObjectHandle, p_FirstNode, p_NodeInstance, p_HandlerID);
		}

		#endregion

		#region methods

		/// <summary>
		/// The byte layout writes r, g, b and a into each four-byte group. The int layout packs
		/// a&lt;&lt;24 + r&lt;&lt;16 + g&lt;&lt;8 + b, where an a of 128 or more wraps the sum to a
		/// negative int that still carries the same bits.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			if (typeof(T) == typeof(byte))
			{
				foreach (byte[] node in Bitmap as byte[][])
				{
					for (int i = 0; i < node.Length; i += 4)
					{
						node[i] = r; node[i + 1] = g; node[i + 2] = b; node[i + 3] = a;
					}
				}
			}
			else
			{
				int v = (a << 24) + (r << 16) + (g << 8) + b;
				foreach (int[] node in Bitmap as int[][])
				{
					for (int i = 0; i < node.Length; i++)
					{
						node[i] = v;
					}
				}
			}
		}
		
        /// <summary>
        /// For byte rows, nothing happens unless NavigateLine is set. For int rows, pixels are
        /// always repacked so red sits in the top byte, and with NavigateLine they are also
        /// flattened onto white.
        /// </summary>
        internal override void DeleteNode()
        {
            if (typeof(T) == typeof(byte))
            {
            	if (NavigateLine)
				{
					
					foreach (byte[] node in Bitmap as byte[][])
					{
						for (int i = 0; i < node.Length; i += 4)
						{
							byte r = node[i];
							byte g = node[i + 1];
							byte b = node[i + 2];
					
							byte a = node[i + 3];
							// A fully transparent pixel becomes opaque white. A partly transparent
							// one blends with white as (a*c + (256-a)*255) >> 8, so a=128 turns 0
							// into 127 and keeps 255 at 255, and its alpha becomes 255.
							if (a < 255)
							{
								if (a == 0)
								{
									node[i] = node[i + 1] = node[i + 2] = node[i + 3] = 0xFF;
								}
								else
								{
									r = (byte)(((a * r) + (256 - a) * 255) >> 8);
									g = (byte)(((a * g) + (256 - a) * 255) >> 8);
									b = (byte)(((a * b) + (256 - a) * 255) >> 8);

									node[i] = r;
									node[i + 1] = g;
									node[i + 2] = b;
									node[i + 3] = 0xFF;
								}
							}
						}
					}
				}
            }
            else
            {
            	byte r;
			    byte g;
			    byte b;
			    byte a;
			    int iTemp;

				int[][] bitmap = Bitmap as int[][];

				if (NavigateLine)
				{
					for (int i = 0; i < bitmap.Length; i++)
					{
						int[] bits = bitmap[i];

						for (int j = 0; j < bits.Length; j++)
						{
							r = (byte)((bits[j] >> 16) & 0xFF);
							g = (byte)((bits[j] >> 8) & 0xFF);
							b = (byte)(bits[j] & 0xFF);
							a = (byte)(bits[j] >> 24);

							if (a < 255)
							{
								if (a == 0)
								{
									r = g = b = a = 0xFF;
								}
								else
								{
									iTemp = (256 - a) * 255;
									r = (byte)(((a * r) + iTemp) >> 8);
									g = (byte)(((a * g) + iTemp) >> 8);
									b = (byte)(((a * b) + iTemp) >> 8);
								}
							}

							// Alpha is written as 0xFF, and each channel moves up one byte.
							bits[j] = (r << 24) + (g << 16) + (b << 8) + 0xFF;
						}
					}
				}
				else
				{
					for (int i = 0; i < bitmap.Length; i++)
					{
						int[] bits = bitmap[i];
						for (int j = 0; j < bits.Length; j++)
						{
							a = (byte)((bits[j] >> 24) & 0xFF);
							r = (byte)((bits[j] >> 16) & 0xFF);
							g = (byte)((bits[j] >> 8) & 0xFF);
							b = (byte)(bits[j] & 0xFF);

							// Only reorders the channels: ARGB becomes RGBA and alpha is kept.
							bits[j] = (r << 24) + (g << 16) + (b << 8) + a;
						}
					}
				}
            }
        }

        /// <summary>
        /// Width is counted in array elements, so byte rows need four bytes for each of
        /// p_SyncObjectHandle pixels and int rows need one element per pixel.
        /// </summary>
        internal override bool FindPlugin(int p_SyncObjectHandle, int p_FirstNode)
		{
			T[][] tagOrder = Bitmap;
			return tagOrder.Length >= p_FirstNode && tagOrder[0].Length >= p_SyncObjectHandle * pixelSize;
		}

		/// <summary>
		/// The new surface uses the same T. Rows and columns are shifted by Bounds, and for byte
		/// rows the column offset and count are scaled by four; for example, x - Bounds.X1 = 3
		/// starts at byte 12.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfRgbaStripRenderingSurface<T> compatibleSurface = new PdfRgbaStripRenderingSurface<T>(x, y, width, height);
            if (copyData)
            {
                if (typeof(T) == typeof(byte))
                {
                    byte[][] thisBitmap = Bitmap as byte[][];
                    byte[][] compatibleBitmap = compatibleSurface.Bitmap as byte[][];

                    for (int i = 0; i < height; i++)
                    {
	                    Array.Copy(thisBitmap[y - Bounds.Y1 + i], (x - Bounds.X1)*4, compatibleBitmap[i], 0, width*4);
                    }
                }
                else
                {
                    int[][] thisBitmap = Bitmap as int[][];
                    int[][] compatibleBitmap = compatibleSurface.Bitmap as int[][];

                    for (int i = 0; i < height; i++)
                    {
                        Array.Copy(thisBitmap[y - Bounds.Y1 + i], x - Bounds.X1, compatibleBitmap[i], 0, width);
                    }
                }
            }

            return compatibleSurface;
        }

        /// <summary>
        /// Builds an OutlineStack with the same bounds. Gray is the Rec. 601 luma 0.299R + 0.587G +
        /// 0.114B truncated to a byte, so pure red gives 76, and alpha is copied unchanged. Rows
        /// are read as bytes, so this needs T to be byte; for int rows the cast gives null.
        /// </summary>
        internal OutlineStack Enable()
        {
            OutlineStack compatibleSurface = new OutlineStack(Bounds.X1, Bounds.Y1, Bounds.Width, Bounds.Height);

            byte[][] thisBitmap = Bitmap as byte[][];
            byte[][] compatibleBitmap = compatibleSurface.Bitmap;

            for (int i = 0; i < Height; i++)
            {
                for (int j = 0; j < Width; j++)
                {
                    compatibleBitmap[i][2 * j] = (byte)(0.299 * thisBitmap[i][4 * j] + 0.587 * thisBitmap[i][4 * j + 1] + 0.114 * thisBitmap[i][4 * j + 2]);
                    compatibleBitmap[i][2 * j + 1] = thisBitmap[i][4 * j + 3];
                }
            }

            return compatibleSurface;
        }
		
        #region internal methods

		/// <summary>
		/// Writes each row as Width*4 bytes and records its start and count. Int rows pass through
		/// one reused line buffer whose four-byte groups are reversed. On a little-endian machine,
		/// an int packed R&lt;&lt;24|G&lt;&lt;16|B&lt;&lt;8|A, the layout DeleteNode leaves, comes
		/// out as bytes R, G, B, A.
		/// </summary>
		internal override void CloneReference(Stream p_Stream, int[] p_NodeList, int[] p_NodeInstanceList)
		{
			byte[][] bits;
			int i;

			if (typeof(T) == typeof(byte))
			{
				bits = Bitmap as byte[][];

				for (i = 0; i < Height; i++)
				{
					p_NodeList[i] = (int)p_Stream.Position;
					p_Stream.Write(bits[i], 0, Width * 4);
					p_NodeInstanceList[i] = Width * 4;
				}
			}
			else
			{
				byte[] line = new byte[Width * 4];
				int[][] bits1 = Bitmap as int[][];

				for (i = 0; i < Height; i++)
				{
					Buffer.BlockCopy(bits1[i], 0, line, 0, Width * 4);
					byte temp;
					for (int j = 0; j < line.Length; j += 4)
					{
						temp = line[j + 3]; line[j + 3] = line[j]; line[j] = temp;
						temp = line[j + 1]; line[j + 1] = line[j + 2]; line[j + 2] = temp;
					}
					p_NodeList[i] = (int)p_Stream.Position;
					p_Stream.Write(line, 0, Width * 4);
					p_NodeInstanceList[i] = Width * 4;
				}
			}
		}

        /// <summary>
        /// Compresses each row separately with Deflate, or with LZW for any other value, and
        /// records the row's start and compressed length. Byte rows are wrapped in a MemoryStream
        /// limited to Width*4 bytes. Int rows are copied into one reused buffer and byte-reversed
        /// first, as in CloneReference.
        /// </summary>
        internal override void ListBuilder(Stream p_Stream, TiffCompression p_Compression, int[] p_NodeList, int[] p_NodeInstanceList)
        {
            int width = Bounds.Width * 4;
            
            int height = Bounds.Height;
            byte[][] bits;
            long length;

            if (typeof(T) == typeof(byte))
            {
                bits = Bitmap as byte[][];

                if (p_Compression == TiffCompression.Deflate)
                {
                    for (int i = 0; i < height; i++)
                    {
                        p_NodeList[i] = (int)p_Stream.Position;
                        length = Filter.FlateEncode(new MemoryStream(bits[i],0,width), p_Stream);
                        p_Stream.Position = p_NodeList[i] + length;
                        p_NodeInstanceList[i] = (int)length;
                    }
                }
                else
                {
                    for (int h = 0; h < height; h++)
                    {
                        p_NodeList[h] = (int)p_Stream.Position;
                        MemoryStream tifBitmapBits1 = new MemoryStream(bits[h], 0, width);
                        LzwFilter filter = new LzwFilter(new PdfCosDictionary());
                        filter.Encode(tifBitmapBits1, p_Stream);
                        p_NodeInstanceList[h] = (int)(p_Stream.Position - p_NodeList[h]);
                    }
                }
            }
            else
            {
                byte temp;

                byte[] line = new byte[width];
                int[][] bits1 = Bitmap as int[][];

                if (p_Compression == TiffCompression.Deflate)
                {
                    for (int i = 0; i < height; i++)
                    {
                        p_NodeList[i] = (int)p_Stream.Position;
                        Buffer.BlockCopy(bits1[i], 0, line, 0, width);

                        for (int j = 0; j < line.Length; j += 4)
                        {
                            temp = line[j + 3]; line[j + 3] = line[j]; line[j] = temp;
                            temp = line[j + 1]; line[j + 1] = line[j + 2]; line[j + 2] = temp;
                        }
                        length = Filter.FlateEncode(new MemoryStream(line), p_Stream);
                        // The next row starts right after the encoded bytes FlateEncode reports.
                        p_Stream.Position = p_NodeList[i] + length;
                        p_NodeInstanceList[i] = (int)length;
                    }
                }
                else
                {
                    for (int i = 0; i < height; i++)
                    {
                        p_NodeList[i] = (int)p_Stream.Position;
                        Buffer.BlockCopy(bits1[i], 0, line, 0, width);

                        for (int j = 0; j < line.Length; j += 4)
                        {
                            temp = line[j + 3]; line[j + 3] = line[j]; line[j] = temp;
                            temp = line[j + 1]; line[j + 1] = line[j + 2]; line[j + 2] = temp;
                        }
                        MemoryStream tifBitmapBits1 = new MemoryStream(line);
                        LzwFilter filter = new LzwFilter(new PdfCosDictionary());
                        filter.Encode(tifBitmapBits1, p_Stream);
                        p_NodeInstanceList[i] = (int)(p_Stream.Position - p_NodeList[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Copies row y, not offset by Bounds.Y1, as Width*4 bytes into buffer at offset, and
        /// byte-reverses int rows in place inside buffer. count is not read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = Bounds.Width * 4;

            if (typeof(T) == typeof(byte))
            {
                Buffer.BlockCopy((Bitmap as byte[][])[y], 0, buffer, offset, width);
            }
            else
            {
                Buffer.BlockCopy((Bitmap as int[][])[y], 0, buffer, offset, width);
                byte temp;
                for (int i = offset; i < width + offset; i += 4)
                {
                    temp = buffer[i + 3]; buffer[i + 3] = buffer[i]; buffer[i] = temp;
                    temp = buffer[i + 1]; buffer[i + 1] = buffer[i + 2]; buffer[i + 2] = temp;
                }
            }
        }
		#endregion

		#endregion
	}
}

/*
 * Holds an 8-bit grayscale surface as an array of rows, one byte per pixel with no alpha channel,
 * and uses it as a soft mask. Merge treats 0 as fully masked and 255 as neutral. The public
 * constructors place the surface at 0,0, and the four-number form is x, y, width and height. Mask
 * operations address rows relative to Bounds, so row 0 and column 0 are Bounds.Y1 and Bounds.X1,
 * and every offset between two surfaces is a difference of their Bounds corners. The export
 * methods write rows to a stream, either raw or compressed one row at a time, and record each
 * row's start and byte count in caller-supplied arrays indexed by row.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Tiff;
using MivaFen.PdfFunctions;
using MivaFen.Render.Mono;
using MivaFen.Rendering.Core;
using Array = System.Array;


namespace MivaFen.Rendering.RenderingSurfaces
{
	[SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
	public class PdfGray8StripRenderingSurface : PdfStripRenderingSurface<byte>, IMaskRenderingSurface
	{
		#region construction
		public PdfGray8StripRenderingSurface(int width, int height)
			: this(0,0,width,height)
		{
		}

		public PdfGray8StripRenderingSurface():this(0,0,0,0)
		{
		}

		/// <summary>
		/// Forwards a null row array, which makes the main constructor call ResolveActivity with
		/// the four numbers.
		/// </summary>
		internal PdfGray8StripRenderingSurface(int p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID)
			: this(null, p_SyncObjectHandle, p_FirstNode, p_NodeInstance, p_HandlerID)
		{
		}

        /// <summary>
        /// A given row array goes to the base as it is and ResolveActivity is skipped. When the
        /// array is null, ResolveActivity runs after type and pixelSize are assigned, so code
        /// reached from that call sees the one-byte pixel size.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PdfGray8StripRenderingSurface(byte[][] p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID, int p_NodeID)
			: base(p_SyncObjectHandle, p_FirstNode, p_NodeInstance, p_HandlerID,p_NodeID)
		{
			type = PdfRenderingSurfaceType.Gray8;
			pixelSize = 1;

			if (p_SyncObjectHandle == null)
			{
                ResolveActivity(p_FirstNode, p_NodeInstance, p_HandlerID,p_NodeID);
			}

			hasAlphaChannel = false;
			channelCount = 1;
		}

		/// <summary>
		/// Allocates lastCaption with the given number of PackageList entries, each bound to this
		/// surface; a count of zero leaves an empty array.
		/// </summary>
		internal override void CloneTextFile(int p_SyncObjectHandle)
		{
			lastCaption = new PackageList[p_SyncObjectHandle];

			for (int i = 0; i < p_SyncObjectHandle; i++)
			{
				lastCaption[i] = new PackageList(this);
			}
		}

        internal override void ResolveActivity(int p_SyncObjectHandle, int p_FirstNode, int p_NodeInstance, int p_HandlerID)
		{
			base.ResolveActivity(p_SyncObjectHandle, p_FirstNode, p_NodeInstance, p_HandlerID);
		}

		#endregion

		#region methods

		/// <summary>
		/// Collapses the colour to one gray by the integer average of r, g and b and ignores a;
		/// r=255, g=0, b=0 makes every byte 85. The loop steps by pixelSize, which is 1 here, so
		/// every byte is written.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gr = (byte)((r + g + b) / 3);
			foreach (byte[] node in Bitmap)
			{
				for (int i = 0; i < node.Length; i += pixelSize)
				{
					node[i] = gr;
				}
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
		}

		
        internal override void DeleteNode()
        {
        }

        /// <summary>
        /// Checks that the rows can hold p_FirstNode lines and p_SyncObjectHandle pixels, measuring
        /// width from row 0 in bytes. With 100 rows of 50 bytes, the arguments (40, 100) give true
        /// and (60, 100) give false.
        /// </summary>
        internal override bool FindPlugin(int p_SyncObjectHandle, int p_FirstNode)
		{
			byte[][] tagOrder = Bitmap;
			return tagOrder.Length >= p_FirstNode && tagOrder[0].Length >= p_SyncObjectHandle * pixelSize;
		}

		/// <summary>
		/// Returns a gray-plus-alpha OutlineStack with two bytes per pixel, not another Gray8
		/// surface. With copyData, each gray byte goes into the even slot and the odd alpha slot
		/// gets 255. Source rows and columns are shifted by Bounds: with Bounds.X1=10 and x=12,
		/// copying starts at column 2. The rectangle must lie inside Bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            OutlineStack compatibleSurface = new OutlineStack(x, y, width, height);
            if (copyData)
            {
                byte[][] thisBitmap = Bitmap;
                byte[][] compatibleBitmap = compatibleSurface.Bitmap;

                for (int i = 0; i < height; i++)
                {
	                byte[] thisBitmapLine = thisBitmap[y - Bounds.Y1 + i];
	                byte[] compatibleBitmapLine = compatibleBitmap[i];

					for (int j = 0; j < width; j++)
					{
						compatibleBitmapLine[2 * j] = thisBitmapLine[x - Bounds.X1 + j];
						compatibleBitmapLine[2 * j + 1] = 255;
					}
                }
            }

            return compatibleSurface;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object MaskBitmap
		{
			get
			{
				return Bitmap;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public BoundingBox MaskBounds
		{
			get
			{
				return Bounds;
			}
		}

		/// <summary>
		/// When extractBounds equals Bounds, this same instance is returned, so writes to the
		/// result change this mask. Otherwise a new surface at extractBounds receives Width bytes
		/// of each row, starting at row extractBounds.Y1 - Bounds.Y1 and column extractBounds.X1 -
		/// Bounds.X1. Byte and pixel offsets match because a pixel is one byte. extractBounds must
		/// lie inside Bounds.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Extract(BoundingBox extractBounds)
		{
			if (extractBounds.X1 == Bounds.X1
				&& extractBounds.Y1 == Bounds.Y1
				&& extractBounds.X2 == Bounds.X2
				&& extractBounds.Y2 == Bounds.Y2)
			{
				return this;
			}

			PdfGray8StripRenderingSurface surface = new PdfGray8StripRenderingSurface(extractBounds.Width, extractBounds.Height);
			// Bounds is reassigned because the width/height constructor places the surface at 0,0.
			surface.Bounds = extractBounds;
			int height = extractBounds.Height;
			int length = extractBounds.Width;
			int linePosition = extractBounds.Y1 - Bounds.Y1;
			byte[][] bitmap = Bitmap;
			byte[][] bits = surface.Bitmap;
			for (int i = 0; i < height; i++)
			{
				Buffer.BlockCopy(bitmap[i + linePosition], extractBounds.X1 - Bounds.X1, bits[i], 0, length);
			}

			return surface;
		}

        /// <summary>
        /// When expandBounds equals Bounds, this instance is returned. Otherwise the new surface is
        /// first filled with 255, the neutral value for Merge, and this mask's rows are copied in
        /// at the difference of the two Bounds corners. expandBounds must contain Bounds; for
        /// example, Bounds at (5,5) inside expandBounds at (0,0) lands source row 0 at target row
        /// 5, column 5.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Expand(BoundingBox expandBounds)
		{
			if (expandBounds.X1 == Bounds.X1
				&& expandBounds.Y1 == Bounds.Y1
				&& expandBounds.X2 == Bounds.X2
				&& expandBounds.Y2 == Bounds.Y2)
			{
				return this;
			}

			PdfGray8StripRenderingSurface surface = new PdfGray8StripRenderingSurface(expandBounds.Width, expandBounds.Height);
			surface.Bounds = expandBounds;
			byte[][] bits = surface.Bitmap;

			for (int i = 0; i < bits.Length; i++)
			{
				for (int j = 0; j < bits[i].Length; j++)
				{
					bits[i][j] = 255;
				}
			}
			int length = this.Bounds.Width;
			int height = this.Bounds.Height;
			byte[][] bitmap = Bitmap;
			for (int i = 0; i < height; i++)
			{
				Buffer.BlockCopy(bitmap[i], 0, bits[i + this.Bounds.Y1 - surface.Bounds.Y1], this.Bounds.X1 - surface.Bounds.X1, length);
			}

			return surface;
		}

		/// <summary>
		/// Copies this mask into a new surface with the same Bounds and merges topMask into that
		/// copy, so this mask is left unchanged and pixels outside mergeBounds keep this mask's
		/// values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface topMask, BoundingBox mergeBounds)
		{
			PdfGray8StripRenderingSurface surface = new PdfGray8StripRenderingSurface(Bounds.Width, Bounds.Height);
			surface.Bounds = Bounds;
			byte[][] bits1 = Bitmap;
			byte[][] bits2 = surface.Bitmap;
			for (int h = 0; h < Height; h++)
			{
				Buffer.BlockCopy(bits1[h], 0, bits2[h], 0, Width);
			}

			return Merge(topMask, surface, mergeBounds);
		}

		/// <summary>
		/// Multiplies two masks pixel by pixel over mergeBounds and writes the result into
		/// _mergedMask, which is returned. Indices into this mask and into _mergedMask both use
		/// this mask's Bounds, so _mergedMask must share its origin; topMask is indexed through its
		/// own Bounds. mergeBounds must lie inside both masks. Both arguments are cast to this
		/// class, so any other IMaskRenderingSurface throws InvalidCastException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IMaskRenderingSurface Merge(IMaskRenderingSurface _topMask, IMaskRenderingSurface _mergedMask, BoundingBox mergeBounds)
		{
			int height = mergeBounds.Height;
			int width = mergeBounds.Width;

			PdfGray8StripRenderingSurface topMask = (PdfGray8StripRenderingSurface)_topMask;
			PdfGray8StripRenderingSurface mergedMask = (PdfGray8StripRenderingSurface)_mergedMask;

			int thisLineOffset = mergeBounds.X1 - Bounds.X1;
			int thisLinePosition = mergeBounds.Y1 - Bounds.Y1;
			int thisLineLength = Bounds.Width;

			int topLineOffset = mergeBounds.X1 - topMask.Bounds.X1;
			int topLinePosition = mergeBounds.Y1 - topMask.Bounds.Y1;
			int topLineLength = topMask.Width;

            int iTop;
            int jTop;
            int i;
            int j;

			byte[][] thisBitmap = Bitmap;
			byte[][] topMaskBits = topMask.Bitmap;
			byte[][] mergedMaskBits = mergedMask.Bitmap;

			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					iTop = y + topLinePosition;
					jTop = x + topLineOffset;

					i = y + thisLinePosition;
					j = x + thisLineOffset;

					// A 0 in either mask gives 0, and a 255 in one mask passes the other value
					// through without a multiply.
					if (thisBitmap[i][j] == 0 || topMaskBits[iTop][jTop] == 0)
					{
						mergedMaskBits[i][j] = 0;
					}
					else if (thisBitmap[i][j] == 255)
					{
						mergedMaskBits[i][j] = topMaskBits[iTop][jTop];
					}
					else if (topMaskBits[iTop][jTop] == 255)
					{
						mergedMaskBits[i][j] = thisBitmap[i][j];
					}
					else
					{
						// Approximates a*b/255 with a shift: for 128 and 128, (16384 + 255) >> 8 =
						// 64.
						mergedMaskBits[i][j] = (byte)(((thisBitmap[i][j] * topMaskBits[iTop][jTop]) + 255) >> 8);
					}
				}
			}

			return mergedMask;
		}

        /// <summary>
        /// Builds a new mask over the union of both inputs' bounds; this instance's own data is not
        /// read. mask2 is copied in first, then mask1 is either copied or added onto it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IMaskRenderingSurface Union(IMaskRenderingSurface _mask1, IMaskRenderingSurface _mask2)
		{
			PdfGray8StripRenderingSurface mask1 = (PdfGray8StripRenderingSurface)_mask1;
			PdfGray8StripRenderingSurface mask2 = (PdfGray8StripRenderingSurface)_mask2;

			BoundingBox unionBounds = BoundingBox.Union(mask1.Bounds, mask2.Bounds);
			// This constructor takes position and then size, so row 0 of mask3 is at
			// unionBounds.Y1.
			PdfGray8StripRenderingSurface mask3 = new PdfGray8StripRenderingSurface(unionBounds.X1, unionBounds.Y1, unionBounds.Width, unionBounds.Height);

			byte[][] bitmap3 = mask3.Bitmap;
			for (int i = 0; i < mask2.Bounds.Height; i++)
			{
				Buffer.BlockCopy(mask2.Bitmap[i], 0, bitmap3[i + mask2.Bounds.Y1 - mask3.Bounds.Y1], mask2.Bounds.X1 - mask3.Bounds.X1, mask2.Bounds.Width);
			}

			// The boxes count as disjoint only when one lies strictly beyond the other on some
			// axis; boxes that merely touch take the adding path.
			if (mask1.Bounds.X1 > mask2.Bounds.X2 || mask1.Bounds.X2 < mask2.Bounds.X1 || mask1.Bounds.Y1 > mask2.Bounds.Y2 || mask1.Bounds.Y2 < mask2.Bounds.Y1)
			{
				for (int i = 0; i < mask1.Bounds.Height; i++)
				{
					Buffer.BlockCopy(mask1.Bitmap[i], 0, bitmap3[i + mask1.Bounds.Y1 - mask3.Bounds.Y1], mask1.Bounds.X1 - mask3.Bounds.X1, mask1.Bounds.Width);
				}
			}
			else
			{
				byte[][] bitmap1 = mask1.Bitmap;
				int c;
				for (int i = 0; i < mask1.Bounds.Height; i++)
				{
					for (int j = 0; j < mask1.Bounds.Width; j++)
					{
						// Inside mask1's area, the result is the sum clamped to 255, and 255 in
						// either input goes straight to 255: 100 and 50 give 150, 100 and 200 give
						// 255. Where mask2 does not reach, the sum adds to whatever bytes mask3
						// was created with.
						if (bitmap3[i + mask1.Bounds.Y1 - mask3.Bounds.Y1][mask1.Bounds.X1 - mask3.Bounds.X1 + j] == 255 || bitmap1[i][j] == 255)
						{
							bitmap3[i + mask1.Bounds.Y1 - mask3.Bounds.Y1][mask1.Bounds.X1 - mask3.Bounds.X1 + j] = 255;
						}
						else
						{
							c = bitmap3[i + mask1.Bounds.Y1 - mask3.Bounds.Y1][mask1.Bounds.X1 - mask3.Bounds.X1 + j] + bitmap1[i][j];
							if (c > 255)
							{
								c = 255;
							}
							bitmap3[i + mask1.Bounds.Y1 - mask3.Bounds.Y1][mask1.Bounds.X1 - mask3.Bounds.X1 + j] = (byte)c;
						}
					}
				}
			}
			return mask3;
		}

		/// <summary>
		/// Each row is its own array with one byte per pixel, so the index is only the column
		/// offset and y, yOrigin and width are unused; x=15 with xOrigin=10 gives 5.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetIndexForPixel(int x, int y, int xOrigin, int yOrigin, int width)
		{
			return x - xOrigin;
		}

		/// <summary>
		/// The row index is y - yOrigin, so yOrigin is expected to be Bounds.Y1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] GetMaskLine(int y, int yOrigin)
		{
			return Bitmap[y - yOrigin];
		}

		/// <summary>
		/// Scales each value by alpha/255 as (255 + v*alpha) &gt;&gt; 8, so v=255 with alpha=128
		/// gives 128 and v=0 stays 0. For alpha=255 the method returns early; the formula would
		/// leave every value unchanged in that case anyway.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Adjust(byte alpha)
		{
			if (alpha == 255)
			{
				return;
			}
			byte[][] bitmap = Bitmap;
			for (int i = 0; i < Height; i++)
			{
				for (int j = 0; j < Width; j++)
				{
					bitmap[i][j] = (byte)(((255 + (bitmap[i][j] * alpha))) >> 8);
				}
			}
		}

		/// <summary>
		/// Maps each byte through the function, sending value/255 in and rounding result*255 on the
		/// way out. The dictionary caches the output for each input byte, so the function runs at
		/// most 256 times. For example, 51 enters as 0.2, and a result of 0.5 becomes (byte)(127.5
		/// + 0.5) = 128.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ApplyTransferFunction(PdfFunction transferFunction)
		{
			Dictionary<byte, byte> colorMap = new Dictionary<byte, byte>();
			byte oldColor;
			double[] c = new double[1];
            double[] v;

            byte[][] bitmap = Bitmap;
			for (int i = 0; i < Height; i++)
			{
				for (int j = 0; j < Width; j++)
				{
					if (colorMap.ContainsKey(bitmap[i][j]))
					{
						bitmap[i][j] = colorMap[bitmap[i][j]];
					}
					else
					{
						oldColor = bitmap[i][j];
						c[0] = (bitmap[i][j] / 255D);
						v = transferFunction.Calculate(c);
						bitmap[i][j] = (byte)((v[0] * 255) + 0.5);
						colorMap[oldColor] = bitmap[i][j];
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object GetMaskRenderer()
		{
			return new ClientEditor(this);
		}
	
		#endregion

		#region internal methods

		/// <summary>
		/// Writes the first Width bytes of each row from top to bottom, with no separators or
		/// compression.
		/// </summary>
		internal override void UncheckGroup(Stream p_Stream)
		{
			byte[][] bits = Bitmap;
			int width = Width;

			for (int i = 0; i < Height; i++)
			{
				p_Stream.Write(bits[i], 0, width);
			}
		}

		/// <summary>
		/// Works like UncheckGroup but also records each row's stream start in p_NodeList and its
		/// byte count, always Width, in p_NodeInstanceList. Both arrays need at least Height
		/// entries, and positions are narrowed to int.
		/// </summary>
		internal override void CloneReference(Stream p_Stream, int[] p_NodeList, int[] p_NodeInstanceList)
		{
			int width = Width;
			byte[][] bits = Bitmap;

			for (int i = 0; i < Height; i++)
			{
				p_NodeList[i] = (int)p_Stream.Position;
				p_Stream.Write(bits[i], 0, width);
				p_NodeInstanceList[i] = width;
			}
		}

        /// <summary>
        /// Compresses each row as a separate block and records its start and compressed length.
        /// Deflate is used when asked for; every other TiffCompression value falls through to LZW.
        /// </summary>
        internal override void ListBuilder(Stream p_Stream, TiffCompression p_Compression, int[] p_NodeList, int[] p_NodeInstanceList)
        {
            int width = Bounds.Width;
            int height = Bounds.Height;
            byte[][] bits = Bitmap;
            
            long length;

            if (p_Compression == TiffCompression.Deflate)
            {
                for (int i = 0; i < height; i++)
                {
                    p_NodeList[i] = (int)p_Stream.Position;
                    length = Filter.FlateEncode(new MemoryStream(bits[i]), p_Stream);
                    // Moves the stream to the row start plus the length FlateEncode reports, so
                    // the next row begins right after this row's encoded bytes.
                    p_Stream.Position = p_NodeList[i] + length;
                    p_NodeInstanceList[i] = (int)length;
                }
            }
            else
            {
                for (int h = 0; h < height; h++)
                {
                    p_NodeList[h] = (int)p_Stream.Position;
                    MemoryStream tifBitmapBits1 = new MemoryStream(bits[h]);
                    // A fresh LzwFilter with an empty dictionary is built for each row, and the
                    // row's length is taken from how far the stream position moved.
                    LzwFilter filter = new LzwFilter(new PdfCosDictionary());
                    filter.Encode(tifBitmapBits1, p_Stream);
                    p_NodeInstanceList[h] = (int)(p_Stream.Position - p_NodeList[h]);
                }
            }
        }

        /// <summary>
        /// y indexes the stored rows directly, not offset by Bounds.Y1, and Bounds.Width bytes are
        /// copied. count is not read, so buffer needs that many bytes after offset.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
        {
            int width = Bounds.Width;
            Buffer.BlockCopy(Bitmap[y], 0, buffer, offset, width);
        }
		#endregion
	}
}

/*
 * RGB strip surface that stores each row as its own byte array, three bytes per pixel, with no
 * alpha. Rows are sized through the base TestStub. Rows are written into TIFF output one strip per
 * row, raw or compressed, and regions are copied into RGBA surfaces.
 */
using System;
using System.IO;
using MivaFen.Imaging.Tiff;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.RenderingSurfaces {

	/// <summary>
	/// Represents rendering surface with RGB strip colorspace. Raw data is byte.
	/// </summary>
	public class PdfRgbStripRenderingSurface : PdfStripRenderingSurface<Byte> {

		 /// <summary>
		/// Initializes new instance of <see cref="PdfRgbStripRenderingSurface"/> class with specified width, height.
		/// </summary>
		/// <param name="width">Width in pixels.</param>
		 /// <param name="height">Height in pixels.</param>
		public PdfRgbStripRenderingSurface(Int32 width, Int32 height) : this(0, 0, width, height) {
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfRgbStripRenderingSurface"/> class.
		/// </summary>
		public PdfRgbStripRenderingSurface() : this(0, 0, 0, 0) {
		}

		internal PdfRgbStripRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height) : this(null, x, y, width, height) {
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal PdfRgbStripRenderingSurface(Byte[][] bitmap, Int32 x, Int32 y, Int32 width, Int32 height) : base(bitmap, x, y, width, height) {
			this.type = PdfRenderingSurfaceType.RgbByte;
			// pixelSize must be set before TestStub runs, because the base sizes each row as width
			// * pixelSize; a width of 100 gives 300-byte rows.
			this.pixelSize = 3;

			if (bitmap == null) {
				this.TestStub(x, y, width, height);
			}

			this.hasAlphaChannel = false;
			this.channelCount = 3;
		}

		internal override void ListDatabase(Int32 count) {
			// Each of the count workers gets a ComponentToken bound to this surface, in place of
			// the base class's choice for byte strips.
			this.parentManager =  new MivaFen.Render.Xamarin.Mac.ComponentToken[count];

			for (var i = 0; i < count; i++) {
				this.parentManager[i] = new MivaFen.Render.Xamarin.Mac.ComponentToken(this);
			}
		}

		/// <summary>
		/// Checks and allocates resource for next rendering operation.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		internal override void TestStub(Int32 x, Int32 y, Int32 width, Int32 height) {
			base.TestStub(x, y, width, height);
		} 

		/// <summary>
		/// Internal.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(Byte r, Byte g, Byte b, Byte a) {
			// The loop walks each row's full array length, so any bytes past Width * 3 are filled
			// too.
			foreach (Byte[] row in this.Bitmap) {

				for (Int32 i = 0; i < row.Length; i += 3) {
					row[i] = r;
					row[i + 1] = g;
					row[i + 2] = b;
				}
			}
		}

		internal override void DisconnectPlugin() {
		} 

		/// <summary>
		/// Checks and allocates resource for next rendering operation.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		internal override bool AllocateResource(Int32 width, Int32 height) {
			Byte[][] bitmap = this.Bitmap;

			// Reports whether the current rows can hold the request without a new allocation. Only
			// row 0's length is checked, which relies on all rows sharing one length. With 50 rows
			// of 300 bytes, a 100 x 60 request fails because 60 > 50.
			if (bitmap.Length < height || bitmap[0].Length < width * this.pixelSize) {
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Internal.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(Int32 x, Int32 y, Int32 width, Int32 height, Boolean copyData) {
			// The copy widens each 3-byte source pixel, read from offset (x, y), to 4 bytes with
			// opaque alpha 255. For x = 10 and i = 2, source byte 36 maps to destination byte 8.
			PdfRgbaStripRenderingSurface<Byte> compatibleSurface = new PdfRgbaStripRenderingSurface<Byte>(x, y, width, height);

			if (copyData) {
				Int32 newIndex = 0;
				Int32 oldIndex = 0;
				
				Byte[][] oldBmp = this.Bitmap;
				Byte[][] newBmp = compatibleSurface.Bitmap;

				for (Int32 j = 0; j < height; j++) {

					for (Int32 i = 0; i < width; i++) {
						oldIndex = 3 * (i + x);
						newIndex = 4 * i;

						newBmp[j][newIndex] = oldBmp[j + y][oldIndex];
						newBmp[j][newIndex + 1] = oldBmp[j + y][oldIndex + 1];
						newBmp[j][newIndex + 2] = oldBmp[j + y][oldIndex + 2];
						newBmp[j][newIndex + 3] = 255;
					}
				}
			}

			return compatibleSurface;
		}

		internal override void NavigateConnection(Stream stream, Int32[] offsets, Int32[] byteCounts) {
			// Writes uncompressed TIFF strips, one per row, and records each row's stream offset
			// and byte count. offsets and byteCounts need at least Bounds.Height entries.
			Int32 size = this.Bounds.Width * 3;
            Int32 num = this.Bounds.Height;
			Byte[][] bitmap = this.Bitmap;
			
			for (Int32 i = 0; i < num; i++) {
				offsets[i] = (Int32)stream.Position;
				stream.Write(bitmap[i], 0, size);
				byteCounts[i] = size;
			}
		}

		internal override void ProcessMenu(Stream stream, TiffCompression compression, Int32[] offsets, Int32[] byteCounts) {
			Int32 height = this.Bounds.Height;
			Byte[][] bitmap = this.Bitmap;
			
			// Deflate is used only when requested; every other compression value takes the LZW
			// branch. Each whole row array is compressed into its own strip.
			if (compression == TiffCompression.Deflate) {
				for (Int32 i = 0; i < height; i++) {
					offsets[i] = (Int32)stream.Position;
					Int64 count = MivaFen.Core.Filters.Filter.FlateEncode(new MemoryStream(bitmap[i]), stream);
					// Moves the stream to the end of the encoded row using FlateEncode's returned
					// count, so the next row's offset follows it.
					stream.Position = offsets[i] + count;
					byteCounts[i] = (Int32)count;
				}
			} else {
				for (Int32 i = 0; i < height; i++) {
					offsets[i] = (Int32)stream.Position;
					MemoryStream memoryStream = new MemoryStream(bitmap[i]);
					new MivaFen.Core.Filters.LzwFilter(new MivaFen.Core.Cos.PdfCosDictionary()).Encode(memoryStream, stream);
					byteCounts[i] = (Int32)(stream.Position - offsets[i]);
				}
			}
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(Int32 y, Byte[] buffer, Int32 offset, Int32 count) {
			// Copies the Width * 3 pixel bytes of row y into buffer at offset, so the buffer needs
			// that much room.
			System.Buffer.BlockCopy(this.Bitmap[y], 0, buffer, offset, this.Bounds.Width * 3);
		}
	} // PdfRgbStripRenderingSurface
} // MivaFen.Rendering.RenderingSurfaces

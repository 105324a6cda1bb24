/*
 * Generic base for strip surfaces whose pixels are held in a jagged array, one array per row,
 * stored as Object and read back through Bitmap as T[][]. Byte strips address each channel as a
 * byte. Int32 strips pack one pixel per element, with alpha in the top eight bits. AdjustAlpha and
 * ToggleForm branch on T to handle both layouts. Subclasses set pixelSize before calling TestStub
 * so that rows get the right length.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core;

namespace MivaFen.Rendering.RenderingSurfaces {

	public abstract class PdfStripRenderingSurface<T> : PdfRenderingSurface where T : struct {

        protected Int32 pixelSize;

        /// <summary>
        /// Stored as Object so the Byte and Int32 branches can cast it to their concrete array
        /// type; Bitmap returns null when T does not match the stored array.
        /// </summary>
        protected Object bitmap;

		/// <summary>
		/// Initializes new instance of <see cref="PdfStripRenderingSurface{T}"/> class with specified width, height.
		/// </summary>
		/// <param name="width">Width in pixels.</param>
		/// <param name="height">Height in pixels.</param>
		public PdfStripRenderingSurface(Int32 width, Int32 height) : this(0, 0, width, height) {
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfStripRenderingSurface{T}"/> class.
		/// </summary>
		public PdfStripRenderingSurface() : this(0, 0, 0, 0) {
		}

		internal PdfStripRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height) : this(null, x, y, width, height) {
		}

		/// <summary>
		/// Internal.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal PdfStripRenderingSurface(T[][] bitmap, Int32 x, Int32 y, Int32 width, Int32 height) {
			// Bounds holds the corners (x, y) and (x + width, y + height), so a surface at x = 10
			// with width 5 spans 10 to 15.
			this.Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
			this.bitmap = bitmap;
		}

		internal override void ListDatabase(Int32 count) {
			// Byte strips get EmulatorLoader workers. Any other T is treated as an Int32 strip,
			// and the cast yields null for element types other than Int32.
			PdfStripRenderingSurface<Byte> byteSurface = (Object)this as PdfStripRenderingSurface<Byte>;

			if (byteSurface != null) {
				this.parentManager = new MivaFen.Render.Xamarin.Mac.EmulatorLoader[count];

				for (var i = 0; i < count; i++) {
					this.parentManager[i] = new MivaFen.Render.Xamarin.Mac.EmulatorLoader(byteSurface);
				}
			} else {
				this.parentManager = new MivaFen.Render.Xamarin.Mac.DeploymentAttribute[count];

				for (var i = 0; i < count; i++) {
					this.parentManager[i] = new MivaFen.Render.Xamarin.Mac.DeploymentAttribute((Object)this as PdfStripRenderingSurface<Int32>);
				}
			}
		}

		/// <summary>
		/// Get bitmap.
		/// </summary>
		public T[][] Bitmap {
			get {
				return this.bitmap as T[][];
			}
		}

		/// <summary>
		/// Checks and allocates resource for next rendering operation.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		internal override void TestStub(Int32 x, Int32 y, Int32 width, Int32 height) {
			// The new bounds use the width and height arguments,
			// and the rows are sized from the arguments.
			this.Bounds = new MivaFen.Rendering.Core.BoundingBox(x, y, x + width, y + height);
			T[][] bitmap = new T[height][];

			for (Int32 i = 0; i < height; i++) {
				bitmap[i] = new T[width * this.pixelSize];
			}

			this.bitmap = bitmap;
		} 

		/// <summary>
		/// Internal.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public override void AdjustAlpha(Byte alpha) {
			Byte[][] bitmap;

			if (typeof(T) == typeof(Byte)) {
				bitmap = this.bitmap as Byte[][];

				for (Int32 j = 0; j < this.Height; j++) {

					for (Int32 i = 0; i < this.Width; i++) {
						// The byte branch assumes four bytes per pixel with alpha last. (255 + a *
						// alpha) >> 8 scales alpha by about alpha / 255; for a = 255 and alpha =
						// 128, the result is 32895 >> 8 = 128.
						bitmap[j][4 * i + 3] = (Byte)((255 + bitmap[j][4 * i + 3] * alpha) >> 8);
					}
				}
			} else  {
				Int32[][] bitmap2 = this.bitmap as Int32[][];
				Byte tmpAlpha;

				for (Int32 j = 0; j < this.Height; j++) {

					for (Int32 i = 0; i < this.Width; i++) {
						tmpAlpha = (Byte)(bitmap2[j][i] >> 24);
						tmpAlpha = (Byte)((255 + tmpAlpha * alpha) >> 8);
						// Replaces only the top alpha byte of the packed pixel and keeps the low
						// 24 colour bits.
						bitmap2[j][i] = (tmpAlpha << 24) + (bitmap2[j][i] & 0xFFFFFF);
					}
				}
			}
		}

		internal override IMaskRenderingSurface ReplaceMenuItem(Int32 x, Int32 y, Int32 width, Int32 height) {
			return new PdfGray8StripRenderingSurface(x, y, width, height);
		}
		
		internal override PdfRenderingSurface LoadImage(Int32 x, Int32 y, Int32 width, Int32 height) {
			return new PdfArgbStripRenderingSurface<int>(x, y, width, height);
		}

		internal override Int32 CheckDatabase() {
			return 1;
		}

		internal override void ToggleForm(Stream stream) {
			if (typeof(T) == typeof(Byte)) {
				Byte[][] bitmap = this.bitmap as Byte[][];

				for (Int32 i = 0; i < this.Height; i++) {
					stream.Write(bitmap[i], 0, bitmap[i].Length);
				}
			} else {
				Int32[][] bitmap = this.bitmap as Int32[][];
				Byte[] row = new Byte[this.Width * 4];

				for (Int32 i = 0; i < this.Height; i++) {
					// BlockCopy copies the raw memory of the Int32 pixels, so bytes come out in
					// the machine's byte order, Width * 4 bytes per row.
					Buffer.BlockCopy(bitmap[i], 0, row, 0, row.Length);
					stream.Write(row, 0, row.Length);
				}
			}
		}
	}
}

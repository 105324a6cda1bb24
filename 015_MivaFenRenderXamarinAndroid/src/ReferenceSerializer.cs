/*
 * Holds a grayscale surface as one contiguous byte array, two bytes per pixel: gray, then alpha.
 * It offers the same operations as the banded grayscale surface, but it computes offsets row by
 * row within the single array. ToggleDisk writes the array straight to a stream without
 * reordering.
 */
using System;
using System.ComponentModel;
using System.IO;



using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ReferenceSerializer : PdfByteRenderingSurface
    {
        #region ReferenceSerializer()
        internal ReferenceSerializer(int width, int height)
			: this(0, 0, width, height)
		{
            hasAlphaChannel = true;
		}

        internal ReferenceSerializer()
        {
            RegisterComponent(0, 0, 0, 0);
        }
        #endregion

        #region ReferenceSerializer(int x, int y, int width, int height)
        internal ReferenceSerializer(int x, int y, int width, int height)
        {
            RegisterComponent(x, y, width, height);
        }
        #endregion

        #region internal override void RegisterComponent(int x, int y, int width, int height)
        /// <summary>
        /// Allocates width * height * 2 bytes, so a 0 by 0 surface gets an empty array.
        /// </summary>
        internal override void RegisterComponent(int x, int y, int width, int height)
        {
            bitmap = new byte[width * height * 2];
            channelCount = 2;
            type = PdfRenderingSurfaceType.Gray8;
            Bounds = new BoundingBox(x, y, x + width, y + height);
        }
        #endregion

        #region SortCommand(int count)
        /// <summary>
        /// Fills idPosition with count TextFileSet objects, each bound to this surface.
        /// </summary>
        internal override void SortCommand(int count)
        {
            idPosition = new TextFileSet[count];

            for (int c = 0; c < count; c++)
                idPosition[c] = new TextFileSet(this);
        }
        #endregion

        #region void SetColorForOpaquePixels(int argb)
        public override void SetColorForOpaquePixels(int argb)
        {
			byte r = (byte)((argb >> 16) & 0xFF);
			byte g = (byte)((argb >> 8) & 0xFF);
			byte b = (byte)((argb) & 0xFF);

            // Takes the integer mean, so (30, 60, 90) gives 60; it is applied only where alpha is
            // nonzero.
            byte avg = (byte)((r + g + b) / 3);

            // The loop stops at Width * Height * 2 rather than at the array length, so any bytes
            // past that size are untouched.
            for (int i = 0; i < Width * Height * 2; i += 2)
            {
                if (bitmap[i + 1] != 0)
                    bitmap[i] = avg;
            }
        }
        #endregion

		internal override void DisposeStub()
		{
		}

		#region CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			ReferenceSerializer rs = new ReferenceSerializer(x, y, width, height);

			if (copyData == true)
			{
				// Row i starts in this array at ((y - Y1 + i) * Width + (x - X1)) * 2; with origin
				// (0, 0), Width 50, x 4 and y 2 that is 208.
				for (int i = 0; i < height; i++)
					System.Array.Copy(bitmap, ((y - Bounds.Y1 + i) * Width + (x - Bounds.X1)) * 2, rs.bitmap, i * width * 2, width * 2);
			}

			return rs;
		}
		#endregion 

		#region Clear(byte r, byte g, byte b, byte a)
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte k = (byte)((r + g + b) / 3);

			for (int i = 0; i < bitmap.Length; i += 2)
			{
				bitmap[i] = k;
				bitmap[i + 1] = a;
			}
		}
		#endregion

		#region ToggleDisk(Stream stream)
		internal override void ToggleDisk(Stream stream)
		{
			// Writes Width * Height * 2 bytes, the whole two-byte-per-pixel
			// array.
			stream.Write(bitmap, 0, Width * Height * 2);
		}
		#endregion

		#region bool BatchBuildPane(int width, int height)
		internal override bool BatchBuildPane(int width, int height)
		{
			// True when the current array holds at least width * height pixels.
			return width * height * 2 <= bitmap.Length;
		}
		#endregion

        #region AdjustAlpha
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AdjustAlpha(byte alpha)
        {
            for (int i = 0; i < bitmap.Length; i += 2)
            {
                // Uses the same rounding scale as the banded surface: old 200 and alpha 64 give
                // (255 + 12800) >> 8 = 50.
                bitmap[i + 1] = (byte)((255 + bitmap[i + 1] * alpha) >> 8);
            }
        }
        #endregion
    }
}

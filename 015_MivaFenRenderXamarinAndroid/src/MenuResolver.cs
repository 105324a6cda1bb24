/*
 * Gray-and-alpha surface whose pixels live in an array of byte arrays, indexed by row, at 2 bytes
 * per pixel. Gray is the integer average of the red, green and blue inputs. Clear,
 * SetColorForOpaquePixels and AdjustAlpha walk every row buffer in place. CreateCompatibleSurface
 * copies a sub-rectangle row by row into a new surface.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using System.ComponentModel;
using System;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// An overriden version of the PdfByteRenderingSurface(Gray8) class that allows
	/// multi-strip rendering.
	/// </summary>
	internal class MenuResolver : PdfStripRenderingSurface<byte>
	{
        internal MenuResolver(int width, int height)
            : this(0, 0, width, height) { }

        internal MenuResolver()
            : this(0, 0, 0, 0)
        {
        }

		internal MenuResolver(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {
            
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        internal MenuResolver(byte[][] data, int x, int y, int width, int height)
            : base(data, x, y, width, height)
        {
            // When data is supplied, the base constructor takes the rows and Allocate is skipped.
            // Otherwise Allocate runs after type and pixelSize are set.
            type = MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;
            if (data == null)
                Allocate(x, y, width, height);
            hasAlphaChannel = true;
            channelCount = 1;
        }

        internal override void AllocateStripsList(int count)
        {
            strips = new ViewSite[count];
            for (int i = 0; i < count; i++)
                strips[i] = new ViewSite(this);
        }

		internal override void Allocate(int x, int y, int width, int height)
		{
			base.Allocate(x, y, width, height);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			byte gray = (byte)((r + g + b) / 3);
			foreach (var item in Bitmap)
			for (int i = 0; i < item.Length; i += pixelSize)
			{
				item[i] = gray;
				item[i + 1] = a;
			}
		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 255);
			byte g = (byte)((argb >> 8) & 255);
			byte b = (byte)((argb) & 255);
			byte gray = (byte)((r + g + b) / 3);

			foreach (var item in Bitmap)
				for (int i = 0; i < item.Length; i += pixelSize)
					if (item[i + 1] != 0)
						item[i] = gray;
		}

		internal override void SplitGry()
		{

		}

		internal override bool ArePreAllocatedBuffersValid(int widthPerStrip, int length)
		{
			var buffers = Bitmap;
			// Checks the number of row buffers, and checks only the first buffer's length against
			// widthPerStrip*pixelSize bytes.
			if (buffers.Length >= length && buffers[0].Length >= widthPerStrip * pixelSize)
				return true;
			else
				return false;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			MenuResolver surf = new MenuResolver(x, y, width, height);
			if (copyData)
			{
				var srcBmp = Bitmap;
				var dstBmp = surf.Bitmap;
				// Source row y - Y1 + h supplies width*2 bytes, starting at byte (x - X1)*2. The
				// rectangle must lie inside Bounds.
				for (int h = 0; h < height; h++)
					Array.Copy(srcBmp[y - Bounds.Y1 + h], (x - Bounds.X1) * 2, dstBmp[h], 0, width * 2);
			}
			return surf;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			// Each alpha byte becomes (255 + a*alpha) >> 8, the same rule as the single-array gray
			// surface.
			foreach (var item in Bitmap)
                for (int p = 0; p < item.Length; p += 2)
					item[p + 1] = (byte)((255 + item[p + 1] * alpha) >> 8);
		}
	}
}

/*
 * Implements a gray-plus-alpha surface stored in byte-array strips that serve as rows, two bytes
 * per pixel: gray, then alpha. Any colour input becomes gray as the plain mean of red, green and
 * blue. The chained constructors allocate the strips through GenerateResource when none are passed
 * in.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;
using System.ComponentModel;

namespace SeldaZo
{
	internal class OutlineSerializer : PdfStripRenderingSurface<byte>
	{

		internal OutlineSerializer(int width, int height)
			: this(0, 0, width, height)
		{ }


		

		internal OutlineSerializer()
			: this(0, 0, 0, 0)
		{ }


		internal OutlineSerializer(int x, int y, int width, int height):
            this((byte[][])null, x, y, width, height)
		{

		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal OutlineSerializer(byte[][] strips, int x, int y, int width, int height)
            : base(strips, x, y, width, height)
		{
            type = PdfRenderingSurfaceType.Gray8;
            pixelSize = 2;

            if (strips == null)
            {
                GenerateResource(x, y, width, height);
            }

            hasAlphaChannel = true;
            channelCount = 1;

		}

		internal override void SelectWindow(int count)
		{
			activeVariable = new ServerLoader[count];

			for (int i = 0; i < count; i++)
			{
				activeVariable[i] = new ServerLoader(this);
			}
		}

        internal override void GenerateResource(int x, int y, int width, int height)
        {
            base.GenerateResource(x, y, width, height);
        }




		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			// The integer mean truncates: pure red (255, 0, 0) gives 85.
			byte gray = (byte)((r + g + b) / 3);


			foreach (byte[] strip in Bitmap)
			{
				for (int i = 0; i < strip.Length; i += pixelSize)
				{
					strip[i] = gray;
					strip[i + 1] = a;
				}
			}

		}

		public override void SetColorForOpaquePixels(int argb)
		{
			byte r = (byte)((argb >> 16) & 0xff);
			byte g = (byte)((argb >> 8) & 0xff);
			byte b = (byte)((argb >> 0) & 0xff);
			byte gray = (byte)((r + g + b) / 3);


			foreach (byte[] strip in Bitmap)
			{
				for (int i = 0; i < strip.Length; i += pixelSize)
				{
					// Every pixel with non-zero alpha is recoloured, not only fully opaque ones,
					// and its alpha byte is kept.
					if (strip[i + 1] != 0)
					{
						strip[i] = gray;
					}
				}
			}
		}




		internal override void CleanSymbol()
		{




		}

		internal override bool DeletePlugin(int width, int height)
		{
			byte[][] strips = Bitmap;

			// The size fits when there are at least height strips and the first strip holds width
			// two-byte pixels; the later strips are not checked.
			return (strips.Length >= height && (strips[0].Length >= (width * pixelSize)));
		}





		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			OutlineSerializer surface = new OutlineSerializer(x, y, width, height);

			if (copyData)
			{
				byte[][] source = Bitmap;
				byte[][] target = surface.Bitmap;

				for (int row = 0; row < height; row++)
				{
					// x and y are absolute, so subtracting Bounds gives the source position; for
					// example, Bounds.X1 = 10 and x = 15 start copying at byte 10 of the strip.
					Array.Copy(source[y - Bounds.Y1 + row], (x - Bounds.X1) * 2, target[row], 0, width * 2);
				}
			}

			return surface;
		}








		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AdjustAlpha(byte alpha)
		{
			foreach (byte[] strip in Bitmap)
			{
				for (int i = 0; i < strip.Length; i += 2)
				{
					// Scales alpha by alpha/256 with +255 rounding: a stored 255 and alpha = 128
					// give (255 + 32640) >> 8 = 128, and alpha = 0 gives 0.
					strip[i + 1] = (byte)((255 + (int)(strip[i + 1]) * alpha) >> 8);
				}
			}

			return;
		}













	}
}

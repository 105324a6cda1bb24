/*
 * Renders into an 8-bit strip surface with four bytes per destination pixel, sending every write
 * through parentManager.GeneratePlugin. PrintServer sends the spans of one scanline.
 * ConnectActivity repacks packed ARGB ints as three color bytes followed by alpha. ProcessLine
 * draws an image row by row, with an optional gray soft mask. Destination x is the distance from
 * Bounds.X1 times 4, and rows become strip-local by subtracting Bounds.Y1.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class EmulatorLoader : StubScope
	{

		private PdfStripRenderingSurface<byte> _image;

		private byte[] _buf1;

		private const int LoaderDepth = 65536;

		internal EmulatorLoader(PdfStripRenderingSurface<byte> image)
		{
			_image = image;
			// The buffer holds four bytes for each of up to 65536 pixels per ConnectActivity call.
			_buf1 = new byte[LoaderDepth * 4];
		}

		internal override void PrintServer(TreeNodeManager tree)
		{
			int y = tree.AllocateReference;

			int boxCount = tree.EnableMemory();

			for (int i = 1; i <= boxCount; ++i)
			{

				PageSet boundingBox = tree.variableCount[i];

				//8 bit, 4 color components
				parentManager.GeneratePlugin(_image.Bitmap[y - _image.Bounds.Y1], (boundingBox.addressInstance - _image.Bounds.X1) * 4, boundingBox.queryHeader, tree.timerSet, tree.nextWindow, boundingBox.currentCategory);

			}
		}

		internal override void ConnectActivity(int x, int y, int width,
		int[] argb, int argbOffset, byte[] offsets, int offsetIndex)
		{

			for (int offset = 0; offset < width; ++offset)
			{
				int pixel = argb[argbOffset + offset];

				//32 bits argb
				_buf1[offset * 4 + 3] = (byte)((pixel >> 24) & 0xff);
				// Bits 16 to 23, 8 to 15 and 0 to 7 fill bytes 0 to 2, and alpha fills byte 3, so
				// 0x80FF4020 becomes FF 40 20 80.
				_buf1[offset * 4 + 0] = (byte)((pixel >> 16) & 0xff);
				_buf1[offset * 4 + 1] = (byte)((pixel >> 8) & 0xff);
				_buf1[offset * 4 + 2] = (byte)((pixel >> 0) & 0xff);

			}

			//32 bits argb
			parentManager.GeneratePlugin(_image.Bitmap[y - _image.Bounds.Y1], (x - _image.Bounds.X1) * 4, width, _buf1, 0, offsets, offsetIndex);
		}

		//For indexed, softmask, mask, colorkeymask
		internal override void ProcessLine(PdfRenderingSurface ims, int imsx, int imsy, int width, int height, int dstX, int dstY, IMaskRenderingSurface smask, int m)
		{

			//Use local vars for the source bitmap (faster)
			byte[][] imd = (ims as PdfStripRenderingSurface<byte>).Bitmap;
			int ssx = imsx;
			int sstep = 0;

			byte[][] sbmp;
			if (smask == null)
			{
				m = 0;
				ssx = 0;

				//No soft mask or mask
				sbmp = new byte[1][];
				sbmp[0] = new byte[ims.Width];

				for (int x = 0; x < sbmp[0].Length; ++x)
				{
					sbmp[0][x] = 0xff;
				}
			}
			else
			{
				sstep = 1;
				sbmp = (smask as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int y = 0; y < height; ++y)
			{
				// With dstY 120 and Bounds.Y1 100, row y = 0 writes strip row 20. Source and
				// destination both step four bytes per pixel here.
				parentManager.GeneratePlugin(_image.Bitmap[y + dstY - _image.Bounds.Y1], (dstX - _image.Bounds.X1) * 4, width,
				imd[y + imsy - ims.Bounds.Y1], imsx * 4, sbmp[y * sstep], ssx);
			}
		}
	}
}

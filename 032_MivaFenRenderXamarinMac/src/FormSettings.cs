/*
 * Renders into an 8-bit gray strip surface through parentManager.DetachQueue. BuildActivity and
 * ConnectActivity reduce ARGB to the plain mean of R, G and B, paired with alpha. PrintServer
 * sends the spans of one scanline. ProcessLine draws an image row by row, reading source x as imsx
 * times 2, with an optional soft mask. Destination x offsets are the unscaled pixel distance from
 * Bounds.X1, and rows subtract Bounds.Y1.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class FormSettings : StubScope
	{

		//The image
		private PdfGray8StripRenderingSurface _image;

		private byte[] _buf1;

		private const int AgentCount = 65536;

		internal FormSettings(PdfGray8StripRenderingSurface image)
		{
			_image = image;
			// The buffer holds two bytes per pixel, so one ConnectActivity call can take at most
			// 65536 pixels.
			_buf1 = new byte[AgentCount * 2];
		}

		internal override int BuildActivity(int rgb)
		{
			byte A = (byte)((rgb >> 24) & 0xff);
			byte R = (byte)((rgb >> 16) & 0xff);
			byte G = (byte)((rgb >> 8) & 0xff);
			byte B = (byte)(rgb & 0xff);

			byte gray = (byte)((R + G + B) / 3);

			// For 0x80102030, the gray is (16+32+48)/3 = 32, so the result is 0x8020, with alpha
			// in the high byte and gray in the low byte.
			return (A << 8) | gray;
		}

		internal override void PrintServer(TreeNodeManager tree)
		{
			int y = tree.AllocateReference;

			int boxCount = tree.EnableMemory();

			for (int i = 1; i <= boxCount; ++i)
			{
				PageSet boundingBox = tree.variableCount[i];
				parentManager.DetachQueue(_image.Bitmap[y - _image.Bounds.Y1], boundingBox.addressInstance - _image.Bounds.X1, boundingBox.queryHeader, tree.timerSet, tree.nextWindow, boundingBox.currentCategory);
			}
		}

		internal override void ConnectActivity(int x, int y, int width,
		int[] argb, int argbOffset, byte[] offsets, int offsetIndex)
		{

			for (int offset = 0; offset < width; ++offset)
			{
				int pixel = argb[argbOffset + offset];
				byte A = (byte)((pixel >> 24) & 0xff);
				byte R = (byte)((pixel >> 16) & 0xff);
				byte G = (byte)((pixel >> 8) & 0xff);
				byte B = (byte)(pixel & 0xff);
				// Gray goes to the even byte and alpha to the odd byte of each pixel pair.
				_buf1[offset * 2] = (byte)((R + G + B) / 3);
				_buf1[offset * 2 + 1] = A;
			}

			byte[][] dst = _image.Bitmap;
			// The converted gray and alpha pairs start at index 0 of the buffer, and the
			// destination offset is not scaled.
			parentManager.DetachQueue(dst[y - _image.Bounds.Y1], x - _image.Bounds.X1, width, _buf1, 0, offsets, offsetIndex);
		}

		//For indexed, softmask, mask, colorkeymask
		internal override void ProcessLine(PdfRenderingSurface ims, int imsx, int imsy, int width, int height, int dstX, int dstY, IMaskRenderingSurface smask, int m)
		{

			//Use local vars for the source bitmap (faster)
			byte[][] imd = (ims as XmlFileResolver).Bitmap;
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
				// With a mask, mask row y pairs with destination row y + dstY, and reading starts
				// at column imsx. Without a mask, sstep 0 reuses a single opaque row.
				sstep = 1;
				sbmp = (smask as PdfGray8StripRenderingSurface).Bitmap;
			}

			byte[][] dst = _image.Bitmap;

			for (int y = 0; y < height; ++y)
			{
				parentManager.DetachQueue(dst[y + dstY - _image.Bounds.Y1], dstX - _image.Bounds.X1, width,
				imd[y + imsy - ims.Bounds.Y1], imsx * 2, sbmp[y * sstep], ssx);
			}
		}
	}
}

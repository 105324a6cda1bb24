/*
 * Renders into a strip surface that holds one int per pixel, so every x offset is the plain pixel
 * distance from Bounds.X1. PrintServer passes each span of the current scanline to
 * parentManager.GeneratePlugin. ConnectActivity hands the caller's ARGB ints over unchanged.
 * ProcessLine draws an image row by row, with an optional gray soft mask.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DeploymentAttribute : StubScope
	{

		private PdfStripRenderingSurface<int> _image;

		internal DeploymentAttribute(PdfStripRenderingSurface<int> image)
		{
			_image = image;
		}

		internal override void PrintServer(TreeNodeManager tree)
		{
			int y = tree.AllocateReference;

			int boxCount = tree.EnableMemory();

			for (int i = 1; i <= boxCount; ++i)
			{
				PageSet boundingBox = tree.variableCount[i];
				// Spans run from 1 to boxCount inclusive. For example, with X1 = 50, a span at x
				// 70 lands at column 20 of its row.
				parentManager.GeneratePlugin(_image.Bitmap[y - _image.Bounds.Y1], boundingBox.addressInstance - _image.Bounds.X1, boundingBox.queryHeader, tree.timerSet, tree.nextWindow, boundingBox.currentCategory);
			}
		}

		internal override void ConnectActivity(int x, int y, int width,
		int[] argb, int argbOffset, byte[] offsets, int offsetIndex)
		{
			parentManager.GeneratePlugin(_image.Bitmap[y - _image.Bounds.Y1], x - _image.Bounds.X1, width, argb, argbOffset, offsets, offsetIndex);
		}

		//For indexed, softmask, mask, colorkeymask
		internal override void ProcessLine(PdfRenderingSurface ims, int imsx, int imsy, int width, int height, int dstX, int dstY, IMaskRenderingSurface smask, int m)
		{

			//Use local vars for the source bitmap (faster)
			int[][] imd = (ims as PdfStripRenderingSurface<int>).Bitmap;
			int ssx = imsx;
			int sstep = 0;

			byte[][] sbmp;
			if (smask == null)
			{
				m = 0;
				ssx = 0;

				//No soft mask or mask
				sbmp = new byte[1][];
				// A missing mask becomes one opaque row, reused for every y because sstep stays 0.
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
				parentManager.GeneratePlugin(_image.Bitmap[y + dstY - _image.Bounds.Y1], dstX - _image.Bounds.X1, width,
				imd[y + imsy - ims.Bounds.Y1], imsx, sbmp[y * sstep], ssx);
			}
		}
	}
}

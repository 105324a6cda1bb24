/*
 * Fills a run of output pixels by sampling a four-byte-per-pixel image strip at positions supplied
 * by the transform, with rows read bottom-up.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class ClientTree : ActivityContext
	{
		internal ClientTree(PdfVisualImage image, DeviceDesigner transform, byte alpha)
			: base(image, transform, alpha)
		{
			userDataHandle = 4;
		}

		internal override void InsertCommand(int[] pixels, int offset, int x, int y, int count)
		{
			nodeCollection.RegisterView(x + currentCaption, y + currentGenerator, count);
			byte[] data = (idCount.ImageStream as PdfImageStream).Strips[0];
			int width = idCount.Width;
			int height = idCount.Height;
			do
			{
				int rawX = 0;
				int rawY = 0;
				nodeCollection.RemoveProject(ref rawX, ref rawY);
				// Positions carry 8 fractional bits, so 1280 gives pixel 5; a negative raw value
				// shifts to a negative pixel and is clamped to 0.
				int px = rawX >> 8;
				int py = rawY >> 8;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				if (py < 0)
					py = 0;
				if (py >= height)
					py = height - 1;
				// Row flip example: height 10, width 4, py 0 and px 2 give ((10-0-1)*4+2)*4 = 152.
				int index = ((idCount.Height - py - 1) * width + px) * userDataHandle;
				// Source byte 3, scaled by the opacity, goes to the top byte; bytes 0 to 2 follow
				// in order.
				pixels[offset] = (data[index + 3] * propStoreCount / 255 << 24) + (data[index] << 16) + (data[index + 1] << 8) + data[index + 2];
				offset++;
				nodeCollection = DeviceDesigner.Allocate(nodeCollection);
				count--;
			} while (count > 0);
		}
	}
}

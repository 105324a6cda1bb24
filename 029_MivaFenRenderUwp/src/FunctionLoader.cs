/*
 * Renders a run of pixels from an indexed image: SplitAssistant turns each sampled position into
 * an index, which is looked up in a palette of four bytes per entry.
 */
using MivaFen.Content;
namespace MivaFen.Render.Uwp
{
	internal class FunctionLoader : ActivityContext
	{
		/// <summary>
		/// Palette table supplied by the caller, four bytes per entry.
		/// </summary>
		private byte[] timerToken;

		internal FunctionLoader(PdfVisualImage image, DeviceDesigner transform, byte[] palette, byte alpha)
			: base(image, transform, alpha)
		{
			userDataHandle = 1;
			timerToken = palette;
		}

		/// <summary>
		/// Returns 0 here, so every pixel takes palette entry 0 unless a subclass overrides it.
		/// </summary>
		internal virtual int SplitAssistant(int x, int y)
		{
			return 0;
		}

		internal override void InsertCommand(int[] pixels, int offset, int x, int y, int count)
		{
			nodeCollection.RegisterView(x + currentCaption, y + currentGenerator, count);
			int width = idCount.Width;
			int height = idCount.Height;
			do
			{
				int rawX = 0;
				int rawY = 0;
				nodeCollection.RemoveProject(ref rawX, ref rawY);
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
				// The row passed in is flipped, so py 0 on an image of height 10 asks for row 9.
				int index = this.SplitAssistant(px, idCount.Height - py - 1);
				// Palette byte 3, scaled by the opacity, fills the top byte; bytes 0, 1, 2 fill the
				// lower three.
				pixels[offset] = (timerToken[4 * index + 3] * propStoreCount / 255 << 24) + (timerToken[4 * index] << 16) + (timerToken[4 * index + 1] << 8) + timerToken[4 * index + 2];
				offset++;
				nodeCollection = DeviceDesigner.Allocate(nodeCollection);
				count--;
			} while (count > 0);
		}
	}
}

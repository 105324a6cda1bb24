/*
 * Fills runs of 32-bit pixels from an indexed image by stepping a transform, clamping each sample
 * point to the image, looking up a colour index and packing its palette entry.
 */
namespace MivaFen.Render.Win
{
	using MivaFen.Content;

	internal class QueueService : ConditionInvoker
	{
		private byte[] palette;

		internal QueueService(PdfVisualImage image, ResourceStack transform, byte[] palette, byte mode) : base(image, transform, mode)
		{
			previousValues = 1;
			this.palette = palette;
		}

		/// <summary>
		/// Base lookup always gives index 0; subclasses return the real index.
		/// </summary>
		internal virtual int QuoteTextFile(int x, int y)
		{
			return 0;
		}

		internal override void ExitProcess(int[] buffer, int offset, int x, int y, int length)
		{
			windowList.SearchQueue(x + rootWrapper, y + keywordsHeader, length);
			int width = cancelHeader.Width;
			int height = cancelHeader.Height;
			// A do-while loop, so one pixel is written even when length is zero or less.
			do
			{
				int index;
				int sourceX = 0;
				int sourceY = 0;
				windowList.OrderCondition(ref sourceX, ref sourceY);
				// Shifting by 8 drops eight fractional bits, e.g. 0x0A80 becomes 10.
				int pixelX = sourceX >> 8;
				int pixelY = sourceY >> 8;
				if (pixelX < 0)
				{
					pixelX = 0;
				}
				if (pixelX >= width)
				{
					pixelX = width - 1;
				}
				if (pixelY < 0)
				{
					pixelY = 0;
				}
				if (pixelY >= height)
				{
					pixelY = height - 1;
				}
				// Flips the row: with height 50, pixelY 0 reads row 49.
				index = QuoteTextFile(pixelX, cancelHeader.Height - pixelY - 1);
				// Each palette entry is 4 bytes; byte 3 is packed into the top 8 bits, then bytes
				// 0, 1 and 2 in order.
				buffer[offset] = (palette[(4 * index) + 3] << 24) + (palette[4 * index] << 16) + (palette[(4 * index) + 1] << 8) + palette[(4 * index) + 2];
				offset++;
				windowList = ResourceStack.UnregisterAddin(windowList);
				length--;
			}
			while (length > 0);
		}
	}
}

/*
 * Fills a span of packed 32-bit pixels by bilinear sampling of a three-byte-per-pixel image stored
 * bottom row first, clamping each read to the image edges.
 */
using MivaFen.Content;

/**
 * Provides anti aliasing remover.
 */
namespace MivaFen.Render.Win
{

	internal class PageEventArgs : ConfigTree
	{

		/**
		 * Creates new instance of the class. 
		 */
		internal PageEventArgs(PdfVisualImage imageMask, DialogSettings afm, byte differences) : base(imageMask, afm, differences)
		{
            // Three bytes per source pixel; every strip index is multiplied by this.
            syncObjectSet = 3;
		}

		internal override void FreeSelection(int[] data, int offset, int x, int y, int length)
		{
			this.filterEnabled.AttachStream(x + this.dataInitialized, y + this.reasonHandle, length);
			byte[] strip = (this.nextVersion.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			int width = this.nextVersion.Width;
			int height = this.nextVersion.Height;
			 // loops for all pixels
            int[] colors = new int[3];
			do
			{
				int index;
				int u = 0;
				int v = 0;
				// u and v come back as fixed-point source coordinates with 8 fractional bits, then
				// are shifted by optionsEnabled and valuesInstance.
				this.filterEnabled.QuotePage(ref u, ref v);
				u -= this.optionsEnabled;
				v -= this.valuesInstance;
				// Example: u = 0x1280 gives column 18, and the mask below leaves a fraction of
				// 128.
				int uInteger = u >> 8;
				int vInteger = v >> 8;
                // 1 << 15 is half of the final >> 16 divisor, so each channel rounds to nearest
                // instead of truncating.
                colors[0] = colors[1] = colors[2] = 1 << 15;
				u &= 255;
				v &= 255;
				int j;
				// u - 1, v - 1
				int column = uInteger;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				int row = vInteger;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				 // one row up (from bottom)
                index = (((this.nextVersion.Height - row - 1) * width + column) * this.syncObjectSet);
				// The four weights are (C-u)(C-v), u(C-v), (C-u)v and uv with C = cancelPosition;
				// they sum to C squared, so each neighbour counts by its closeness.
				j = (this.cancelPosition - u) * (this.cancelPosition - v);
                colors[0] += j * strip[index++];
                colors[1] += j * strip[index++];
                colors[2] += j * strip[index];
				// u, v - 1
				column = uInteger + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				 // one row up (from bottom)
                index = (((this.nextVersion.Height - row - 1) * width + column) * this.syncObjectSet);
				j = u * (this.cancelPosition - v);
                colors[0] += j * strip[index++];
                colors[1] += j * strip[index++];
                colors[2] += j * strip[index];
				// u - 1, v
				column = uInteger;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				// row moves to vInteger + 1 and is kept for the last sample as well.
				row = vInteger + 1;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				 // one row up (from bottom)
                index = (((this.nextVersion.Height - row - 1) * width + column) * this.syncObjectSet);
				j = (this.cancelPosition - u) * v;
                colors[0] += j * strip[index++];
                colors[1] += j * strip[index++];
                colors[2] += j * strip[index];
				// u, v
				column = uInteger + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				 // one row up (from bottom)
                index = (((this.nextVersion.Height - row - 1) * width + column) * this.syncObjectSet);
				j = u * v;
                colors[0] += j * strip[index++];
                colors[1] += j * strip[index++];
                colors[2] += j * strip[index];
				// lineToken goes in the top byte, and the three channels, each shifted down by 16,
				// fill the lower three bytes in strip order.
				data[offset] = (this.lineToken << 24) + ((colors[0] >> 16) << 16) + ((colors[1] >> 16) << 8) + ((colors[2] >> 16));
				offset++;
                this.filterEnabled = DialogSettings.JoinPage(this.filterEnabled);
				// The do-while writes one pixel before testing, so length must be at least 1.
				length--;
			}
			while (length > 0);
			return;
		}

	}

}

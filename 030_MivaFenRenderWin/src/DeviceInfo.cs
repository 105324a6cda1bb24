/*
 * Samples an indexed-color image into packed ARGB ints. For each pixel of a span, the transform
 * gives a source position, the position is clamped into the image, ListServer returns a palette
 * index, and that index is expanded through the 4-byte palette entries.
 */
using MivaFen.Content;
using MivaFen.Rendering.RenderingSurfaces;



namespace MivaFen.Render.Win
{
	/// <exclude/>
	// indexed color pixels provider, looks up colors in the palette.
	internal class DeviceInfo : DeviceFactory
	{
		private byte[] palette;//palette data


		internal DeviceInfo(PdfVisualImage image, IconEventArgs transform, byte[] palette, byte opacity)
			: base(image, transform, opacity)
		{
			lastPropStore = 1;
			this.palette = palette;
		}

		/// <summary>
		/// The base lookup always returns index 0; subclasses override it to read the real index
		/// for the clamped, row-flipped coordinates.
		/// </summary>
		internal virtual int ListServer(int x, int y)
		{
			return 0;
		}

		internal override void DeleteDrive(int[] buffer, int offset, int x, int y, int length)
		{
		    // The transform is given the span start, shifted by lastMessage and uriCollection,
		    // plus the span length before any coordinates are read.
		    rootTimer.OrderStub(x + lastMessage, y + uriCollection, length);

			int srcWidth = firstWindow.Width;
			int srcHeight = firstWindow.Height;

			int colorIndex;
			// Being a do-while, the loop writes at least one pixel even when length is 0.
			do
			{
				int xp = 0;
				int yp = 0;

				rootTimer.FormatBookmark(ref xp, ref yp);

				// Coordinates carry 8 fractional bits, and the shift keeps the whole part; for
				// example, 1300 becomes 5.
				int xc = xp >> 8;
				int yc = yp >> 8;

				if (xc < 0) xc = 0;
				if (xc >= srcWidth) xc = srcWidth - 1;

				if (yc < 0) yc = 0;
				if (yc >= srcHeight) yc = srcHeight - 1;

				// Rows are flipped, so transform row 0 reads image row Height-1.
				colorIndex = ListServer(xc, firstWindow.Height - yc - 1);
						
				// Each palette entry is 4 bytes. Byte 3 goes to bits 24-31, and bytes 0, 1 and 2
				// go to bits 16, 8 and 0.
				buffer[offset] =  (palette[4*colorIndex + 3]<<24) + (palette[4*colorIndex]<<16) +
												(palette[4*colorIndex + 1]<<8) + palette[4*colorIndex + 2];

				offset++;

				rootTimer = IconEventArgs.ListProject(rootTimer);
				length--;
			} while (length > 0);
		}
	}
}

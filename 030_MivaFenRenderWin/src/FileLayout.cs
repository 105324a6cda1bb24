/*
 * Samples a 32-bit image through the transform into packed ARGB ints, taking four bytes per source
 * pixel with the fourth byte as the top byte.
 */
using MivaFen.Content;


namespace MivaFen.Render.Win
{
	/// <exclude/>
	// raw 32bit, byte per component, rgba pixels provider.
	internal class FileLayout : DeviceFactory
	{
		internal FileLayout(PdfVisualImage image, IconEventArgs transform, byte opacity) 
			: base(image, transform, opacity)
		{
			lastPropStore = 4;
		}

		internal override void DeleteDrive(int[] buffer, int offset, int x, int y, int length)
		{
		    rootTimer.OrderStub(x + lastMessage, y + uriCollection, length);

			// Only Strips[0] is read, so all pixels must sit in that one array.
			byte[] source = ((Core.PdfImageStream)firstWindow.ImageStream).Strips[0];
			int srcWidth = firstWindow.Width;
			int srcHeight = firstWindow.Height;

			int sIndex;
			do
			{
				int xp = 0;
				int yp = 0;

				rootTimer.FormatBookmark(ref xp, ref yp);

				int xc = xp >> 8;
				int yc = yp >> 8;

				if (xc < 0) xc = 0;
				if (xc >= srcWidth) xc = srcWidth - 1;

				if (yc < 0) yc = 0;
				if (yc >= srcHeight) yc = srcHeight - 1;

				 // Each pixel is 4 bytes and rows are flipped. With width 10, height 4, xc 1 and
				 // yc 3, row 0 is read at (0*10+1)*4 = 4.
				 sIndex = ((firstWindow.Height - yc - 1)*srcWidth + xc)*lastPropStore;
						
				 // Byte 3 moves to bits 24-31; bytes 0, 1 and 2 fill bits 16, 8 and 0.
				 buffer[offset] =  (source[sIndex + 3]<<24) + (source[sIndex]<<16) + (source[sIndex + 1]<<8) + source[sIndex + 2];

				offset++;

				rootTimer = IconEventArgs.ListProject(rootTimer);
				length--;
			} while (length > 0);
		}
	}
}

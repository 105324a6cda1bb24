/*
 * Samples a 24-bit RGB image through the transform into packed ARGB ints, with the field
 * addressList supplying the top byte of every pixel.
 */
using MivaFen.Content;


namespace MivaFen.Render.Win
{
	/// <exclude/>
	// 24bit, byte per component, rgb pixels provider.
	internal class EditorLayout : DeviceFactory
	{
		internal EditorLayout(PdfVisualImage image, IconEventArgs transform, byte opacity) 
			: base(image, transform, opacity)
		{
			lastPropStore = 3;
		}

		internal override void DeleteDrive(int[] buffer, int offset, int x, int y, int length)
		{
		    rootTimer.OrderStub(x + lastMessage, y + uriCollection, length);

			// Only Strips[0] is read, so every index computed below points into that single array.
			byte[] source = ((Core.PdfImageStream)firstWindow.ImageStream).Strips[0];
			int srcWidth = firstWindow.Width;
			int srcHeight = firstWindow.Height;

			int sIndex;
			do
			{
				int xp = 0;
				int yp = 0;

				rootTimer.FormatBookmark(ref xp, ref yp);

				// Dropping 8 fractional bits, then clamping to 0..Width-1 and 0..Height-1, keeps
				// sIndex inside the image.
				int xc = xp >> 8;
				int yc = yp >> 8;

				if (xc < 0) xc = 0;
				if (xc >= srcWidth) xc = srcWidth - 1;

				if (yc < 0) yc = 0;
				if (yc >= srcHeight) yc = srcHeight - 1;

				 // The row is flipped and each pixel is 3 bytes. With width 10, height 4, xc 2 and
				 // yc 0, row 3 is read at ((3*10)+2)*3 = 96.
				 sIndex = ((firstWindow.Height - yc - 1)*srcWidth + xc)*lastPropStore;
						
				 buffer[offset] =  (addressList<<24) + (source[sIndex]<<16) + (source[sIndex + 1]<<8) + source[sIndex + 2];

				offset++;

				rootTimer = IconEventArgs.ListProject(rootTimer);
				length--;
			} while (length > 0);
		}
	}
}

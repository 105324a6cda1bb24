/*
 * Feeds DeviceStream indices stored one byte per pixel, using the image palette as the colour map.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DriveStream : DeviceStream
	{
		internal DriveStream(PdfVisualImage image, AddinFactory screen, byte type)
			: base(image, screen, image.Palette, type)
		{
			firstUserData = 1;
		}

		/// <summary>
		/// No clamping happens here, so x and y must already lie inside the image.
		/// </summary>
		internal override int ReplaceVector(int x, int y)
		{
			var idata = ((PdfImageStream) lineHandle.ImageStream).Strips[0];
			int i = y*lineHandle.Width + x;
			return idata[i];
		}
	}
}

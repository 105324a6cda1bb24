/*
 * Copies four-byte pixels from the image stream into the buffer and writes a fixed 255 as a fifth
 * byte after each.
 */
using MivaFen.Content;
using MivaFen.Rendering.Core.PixelProviders;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PageEventArgs : PixelProvider
	{
		internal PageEventArgs(PdfVisualImage image)
			: base(image)
		{
		}

		internal override void DeployMenuItem(int x, int y, byte[] buffer, int offset)
		{
			int imageOffset = (y * image.Width + x) * 4;
			image.ImageStream.Position = imageOffset;
			image.ImageStream.Read(buffer, offset, 4);
			buffer[offset + 4] = 255;
		}

		internal override void RegisterResource(int x, int y, int count, byte[] buffer, int offset)
		{
			int imageOffset = 0;
			int i = 0;

			while (count-- > 0)
			{
				imageOffset = (y * image.Width + x) * 4;
				image.ImageStream.Position = imageOffset;
				// Entries are five bytes apart, so the buffer needs 5 * count bytes from offset.
				image.ImageStream.Read(buffer, offset + 5 * (i), 4);
				buffer[offset + 5 * i + 4] = 255;
				i++;
				x++;
			}
		}
	}
}

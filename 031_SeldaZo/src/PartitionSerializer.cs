/*
 * Reads palette indices directly from the image's first strip, indexed row-major by width, for
 * XmlFileProvider's bilinear sampling.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class PartitionSerializer : XmlFileProvider
	{
		internal PartitionSerializer(PdfVisualImage image, ToolbarLoader interpolator, byte alpha)
			: base(image, interpolator, image.Palette, alpha)
		{
			optionsLength = 1;
		}

		internal override int SelectMethod(int x, int y)
		{
			return ((childManager.ImageStream as PdfImageStream).Strips[0])[y * childManager.Width + x];
		}
	}
}

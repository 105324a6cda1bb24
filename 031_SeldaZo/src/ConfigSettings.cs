/*
 * Reads one palette index per byte for images stored with a full byte per sample, where a row is
 * exactly Width bytes long.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class ConfigSettings : PackageFactory
	{
		internal ConfigSettings(PdfVisualImage image, ConnectionFactory mapper, byte alpha)
			: base(image, mapper, image.Palette, alpha)
		{
			syncObjectHandle = 1;
		}

		internal override int UncheckTextFile(int x, int y)
		{
			return (namesToken.ImageStream as PdfImageStream).Strips[0][y * namesToken.Width + x];
		}
	}
}

/*
 * Samples one-byte-per-pixel image data and hands the image palette to the base class; TestDialog
 * returns the raw byte at (x, y) in the first strip.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
	internal class AddinSerializer : DockingPaneLayout
	{
		internal AddinSerializer(PdfVisualImage image, DomainEventArgs interpolator, byte alpha) : base(image, interpolator, image.Palette, alpha)
		{
			this.valuesCount = 1;
		}

		internal override int TestDialog(int x, int y)
		{
			return (this.generatorInstance.ImageStream as PdfImageStream).Strips[0][y * this.generatorInstance.Width + x];
		}
	}
}

/*
 * Supplies DomainQueue with one-byte palette indices. x and y are clamped to the image, so the
 * filter kernel can reach past the edges and reuse the border pixels.
 */
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
	internal class ActivatorQueue : DomainQueue
	{
		internal ActivatorQueue(PdfVisualImage image, ActivatorList interpolator, TemplateDesigner filter, byte alpha) : base(image, interpolator, filter, image.Palette, alpha)
		{
			this.lineSet = 1;
		}

		internal override int RebuildPartition(int x, int y)
		{
			x = x < 0 ? 0 : x;
			x = x >= valuesAvailable ? valuesAvailable - 1 : x;

			y = y < 0 ? 0 : y;
			y = y >= colorHandle ? colorHandle - 1 : y;
			return this.userDataInitialized[y * this.wrapperLength.Width + x];
		}
	}
}

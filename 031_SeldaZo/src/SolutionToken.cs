/*
 * Supplies the MethodService base with one palette-index byte per pixel, read from the first strip
 * at y * Width + x with no bounds check.
 */
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
	internal class SolutionToken : MethodService
	{
		internal SolutionToken(PdfVisualImage image, ActivatorList interpolator, byte alpha) : base(image, interpolator, image.Palette, alpha)
		{
			this.lineSet = 1;
		}

		internal override int RebuildPartition(int x, int y)
		{
			return (this.wrapperLength.ImageStream as PdfImageStream).Strips[0][y * this.wrapperLength.Width + x];
		}
	}
}

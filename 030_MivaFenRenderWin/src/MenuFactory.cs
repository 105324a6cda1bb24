/*
 * Reads single mask samples by position, one byte per pixel, from the first strip of the mask's
 * PDF image stream.
 */
using MivaFen.Content;
using MivaFen.Core;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace MivaFen.Render.Win
{
	/**
	 * Provides 1 bit per component mask remover.
	 */
	internal class MenuFactory : LineConverter
	{

		internal MenuFactory(PdfVisualImage imageMask, DialogSettings afm, byte differences) : base(imageMask, afm, imageMask.Palette, differences)
		{
            syncObjectSet = 1;
		}

		internal override int TogglePath(int column, int row)
		{
            // Rows are counted from the start of the strip, with Width bytes per row.
            return (this.nextVersion.ImageStream as PdfImageStream).Strips[0][row * this.nextVersion.Width + column];
		}

	}

}

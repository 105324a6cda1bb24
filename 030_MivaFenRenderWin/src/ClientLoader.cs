/*
 * Reads one byte per pixel from the first strip, row by row from the top, and hands the image
 * palette to the base constructor.
 */
namespace MivaFen.Render.Win
{
	class ClientLoader : OutlineList
	{
		internal ClientLoader (MivaFen.Content.PdfVisualImage image, PartitionInvoker clipPath, byte imageMask)
			: base(image, clipPath, image.Palette, imageMask)
		{
			this.reasonCount = 1;
		}

		internal override int RegisterMethod (int x, int y)
		{
			return (this.managerSet.ImageStream as MivaFen.Core.PdfImageStream).Strips[0][y * this.managerSet.Width + x];
		}
	}
}

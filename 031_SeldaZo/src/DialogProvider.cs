/*
 * Palette-indexed sampler with one byte per pixel. It takes its palette from the image, and
 * DetachPlugin returns the index byte at the given column and row.
 */
using System.Windows.Threading;

namespace SeldaZo
{
	internal class DialogProvider : NodeHelper
	{
		internal DialogProvider(Content.PdfVisualImage uriInitialized, SymbolResolver generatorDisposed, byte childVersion) :
			base(
			uriInitialized,
			generatorDisposed,
			uriInitialized.Palette,
			childVersion)
		{
			this.managerPosition = 1;
		}

		internal override int DetachPlugin(int uriInitialized, int generatorDisposed)
		{
			// Rows are addressed top-down here, because NodeHelper passes the row already flipped.
			return (this.nextColor.ImageStream as Core.PdfImageStream).Strips[0][generatorDisposed * this.nextColor.Width + uriInitialized];
		}
	}
}

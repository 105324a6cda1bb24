using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS {
	internal class TeltanexScope : OptionsEventArgs {
		internal TeltanexScope(PdfVisualImage image, EditorSettings drawingWorkspace, byte pixelBitDepth) : base(
			image, drawingWorkspace, image.Palette, pixelBitDepth)
			=> this.syncObjectEnabled = 1;

		/// <summary>
		/// Detaches the specified x.
		/// </summary>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <returns>The index of the palette for the given image coordinate.</returns>
		internal override int Detach(int x, int y) =>
			(int)((object)this.activeVariable.ImageStream as MivaFen.Core.PdfImageStream).Strips[0][
				y * this.activeVariable.Width + x];
	}
}

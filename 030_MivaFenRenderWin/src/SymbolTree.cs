/*
 * Reads 8-bit palette indices directly from the image's first strip, one byte per pixel in
 * row-major order, for the palette lookup in DeviceInfo.
 */
using MivaFen.Content;


namespace MivaFen.Render.Win
{
	/// <exclude/>
	// 8bit indexed color pixels provider.
	internal class SymbolTree : DeviceInfo
	{
		internal SymbolTree(PdfVisualImage image, IconEventArgs transform, byte opacity)
			: base(image, transform, image.Palette, opacity)
		{
			lastPropStore = 1;
		}

		internal override int ListServer(int x, int y)
		{
			// There is no clamping here; DeviceInfo.DeleteDrive clamps x and y into the image
			// before it calls this.
			return ((Core.PdfImageStream)firstWindow.ImageStream).Strips[0][y * firstWindow.Width + x];
		}
	}
}

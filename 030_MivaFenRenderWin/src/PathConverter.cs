/*
 * Indexed image source whose palette indices come from a pixel collection passed in the
 * constructor rather than the image stream; lookups are clamped before indexing.
 */
using MivaFen.Content;
using MivaFen.Core;



namespace MivaFen.Render.Win
{
	/// <exclude/>
	// indexed pixels data provider.
	internal class PathConverter : MethodInfo
	{
		internal PathConverter(PdfVisualImage image, IconEventArgs transform, ControlCollection pixels, byte opacity)
			: base(image, transform, pixels, image.Palette, opacity)
		{
			lastPropStore = 1;
		}

		internal override int ListServer(int x, int y)
		{
            // x is clamped to 0..dataInitialized-1 and y to 0..firstAddress-1.
            if (x < 0) x = 0;
            if (x >= dataInitialized) x = dataInitialized - 1;
            if (y < 0) y = 0;
		    if (y >= firstAddress) y = firstAddress - 1;

            // Indexing is row-major, with firstWindow.Width as the row length.
            return colorDisposed[y*firstWindow.Width + x];
		}
	}
}

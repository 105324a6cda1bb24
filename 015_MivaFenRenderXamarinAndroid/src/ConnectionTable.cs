/*
 * Reads one-byte-per-pixel samples: DisposeIcon returns the byte at column versionCache, row
 * rootContainer of the image's first strip, with each row as long as the image width.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ConnectionTable : ImageLayout
	{
		internal ConnectionTable(Content.PdfVisualImage versionCache, TeltanexType rootContainer, byte containerCache)
			: base(versionCache, rootContainer, versionCache.Palette, containerCache)
		{
			cancelLength = 1;
		}

		internal override int DisposeIcon(int versionCache, int rootContainer)
		{
			byte[] bitmap = (fontCache.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			return bitmap[rootContainer * fontCache.Width + versionCache];
		}
	}
}

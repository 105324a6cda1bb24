/*
 * Reads palette indices from a stored index array. It clamps x and y to the stored dimensions and
 * steps rows by the image width.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	internal class LineHelper : DirectoryResolver
	{
		internal LineHelper(PdfVisualImage image, ReferenceScope interpolator, PaneLayout source, byte flags)
			: base(image, interpolator, source, image.Palette, flags)
		{
			lastHandler = 1;
		}

		internal override int CopyStore(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= versionCount)
			{
				x = versionCount - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= parentData)
			{
				y = parentData - 1;
			}
			return variableCollection[y * handlerAvailable.Width + x];
		}
	}
}

/*
 * Palette variant of ServerProvider that reads one byte per pixel as a palette index and hands the
 * image's own palette to the base.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Resources;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class PaneList : ServerProvider
	{
		internal PaneList(PdfVisualImage wrapperMap, AddinOptions rootLog, byte nextPath)
			: base(wrapperMap, rootLog, wrapperMap.Palette, nextPath)
		{
			timerHeader = 1;
		}

		internal override int AllocateReference(int wrapperMap, int rootLog)
		{
			// The caller has already clamped and flipped the row, so this reads directly at row *
			// Width + column.
			return (propStoreCollection.ImageStream as PdfImageStream).Strips[0][rootLog * propStoreCollection.Width + wrapperMap];
		}
	}
}

/*
 * Drives a painter over the scanlines that a ProjectTree produces. RebuildConfig sends each
 * scanline to the painter's PrintResource for a single-colour fill. DeployPartition first calls
 * colorSource.ReplaceFunction, then for each run asks colorSource for that run's colours in the
 * shared activeCancel buffer and passes them to the painter's AllocateContext. Both methods do
 * nothing unless tree.IncreaseComponent() returns true. Both reset the scanline with no mask, so
 * coverage lands in its parentFilter.
 */
namespace SeldaZo
{
    class SelectionSerializer
    {
        internal int[] activeCancel;

        internal SelectionSerializer(int[] activeCancel)
        {
            this.activeCancel = activeCancel;
        }

        internal void RebuildConfig(ProjectTree tree, StreamHelper scanline, SymbolCollection painter, bool flag, double value)
        {
            if (tree.IncreaseComponent())
            {
                scanline.QuoteBuilder(tree.reasonEnabled.managerDisposed, tree.reasonEnabled.rootKeywords, null);
                while (tree.QuoteIcon(scanline, flag, value))
                    painter.PrintResource(scanline);
            }
        }

        internal void DeployPartition(ProjectTree tree, StreamHelper scanline, SymbolCollection painter, VectorConverter colorSource)
        {
            if (tree.IncreaseComponent())
            {
                scanline.QuoteBuilder(tree.reasonEnabled.managerDisposed, tree.reasonEnabled.rootKeywords, null);
				colorSource.ReplaceFunction();
                while (tree.QuoteIcon(scanline, false, 1.0))
                    DeleteBookmark(scanline, painter, colorSource);
            }
        }

		internal void DeleteBookmark(StreamHelper scanline, SymbolCollection painter, VectorConverter colorSource)
		{
            int scanlineNumber = scanline.PublishFunction;
            int destEndX = scanline.OpenStore();

			for (int count = 1; count <= destEndX; count++)
			{
                OptionsProvider span = scanline.propStoreHandle[count];
                // The same buffer is refilled for every run, so it must hold at least the longest
                // run, and the painter must finish with it before the next run.
                int[] buffer = this.activeCancel;

                colorSource.FormatMenu(buffer, 0, span.activeCancel, scanlineNumber, span.optionsHandle);

                painter.AllocateContext(span.activeCancel, scanlineNumber, span.optionsHandle, buffer, 0, scanline.parentFilter, span.handlerToken);
			}
		}
	}
}

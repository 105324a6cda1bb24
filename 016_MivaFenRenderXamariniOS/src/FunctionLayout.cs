/*
 * Drives the filling of one path: while the scanner produces scanlines into a VectorType, each
 * line is passed to a ReferenceEventArgs writer. The line goes either as coverage spans with one
 * color or, when a PageEditor is given, as spans whose colors are first gathered into the shared
 * dash array.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class FunctionLayout
    {
        /// <summary>
        /// Per-pixel color row reused for every span, so it must be at least as long as the longest
        /// span handed to SortQueue.
        /// </summary>
        internal int[] dash;
        internal FunctionLayout(int[] patterns)
        {
            this.dash = patterns;
        }

        internal void StrokePath(ResourceAttribute scan, VectorType tangentClip, ReferenceEventArgs SetPixel, bool sncAA, double su)
        {
            // Nothing is drawn unless QuoteTextFile reports true; the clip is sized to the
            // scanner's x range with no mask surface, so coverage goes into its byte buffer.
            if (scan.QuoteTextFile())
            {
                tangentClip.AddDatabase(scan.urlInitialized.min_x, scan.urlInitialized.max_x, null);
                while (scan.RegisterWindow(tangentClip, sncAA, su))
                {
                    SetPixel.SearchClient(tangentClip);
                }
            }
        }

        internal void StrokePath(ResourceAttribute scan, VectorType tangentClip, ReferenceEventArgs SetPixel, PageEditor painter)
        {
            if (scan.QuoteTextFile())
            {
                tangentClip.AddDatabase(scan.urlInitialized.min_x, scan.urlInitialized.max_x, null);
                painter.FreeResource();

                while (scan.RegisterWindow(tangentClip, false, 1.0))
                {
                    this.StrokePath(tangentClip, SetPixel, painter);
                }
            }
        }

        internal void StrokePath(VectorType tangentClip, ReferenceEventArgs SetPixel, PageEditor context)
        {
            int y = tangentClip.RebuildSymbol;
            int n = tangentClip.DisconnectDialog();
            for (int i = 1; i <= n; i++)
            {
                // The span at (x, y) has its colors requested into dash from index 0, and those
                // colors are then blended with coverage read from the clip's buffer at the span's
                // _index.
                context.RegisterToolbox(this.dash, 0, tangentClip._manager[i]._x, y, tangentClip._manager[i]._len);
                SetPixel.SortQueue(tangentClip._manager[i]._x, y, tangentClip._manager[i]._len, this.dash, 0, tangentClip._text, tangentClip._manager[i]._index);
            }
        }
    }
}

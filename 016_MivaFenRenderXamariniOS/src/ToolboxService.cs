/*
 * Keeps a reusable chain of TeltanexProvider nodes linked through captionCollection, with uriCount
 * as a zero-valued head and pathToken as a cursor. ResolveClient returns the node after the
 * cursor, creating it only when the chain is too short. UpdateWindow rewinds the cursor so later
 * calls overwrite existing nodes. RebuildBitmap drops the chain.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ToolboxService
    {
        private TeltanexProvider uriCount;
        private TeltanexProvider pathToken;
        internal ToolboxService()
        {
            this.RebuildBitmap();
        }
        internal TeltanexProvider ResolveClient(double uriCount, double pathToken, int filterLength)
        {
            TeltanexProvider teltanexProvider = this.pathToken.captionCollection;
            if (teltanexProvider == null)
            {
                teltanexProvider = new TeltanexProvider(uriCount, pathToken, filterLength);
                this.pathToken.captionCollection = teltanexProvider;
            }
            else
            {
                teltanexProvider.pathToken = uriCount;
                teltanexProvider.filterLength = pathToken;
                teltanexProvider.lastWrapper = filterLength;
            }
            this.pathToken = this.pathToken.captionCollection;
            return teltanexProvider;
        }
        internal void UpdateWindow()
        {
            this.pathToken = this.uriCount;
        }
        internal void RebuildBitmap()
        {
            this.uriCount = (this.pathToken = new TeltanexProvider(0.0, 0.0, 0));
        }
    }
}

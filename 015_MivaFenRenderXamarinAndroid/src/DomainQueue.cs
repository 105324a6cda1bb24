/*
 * Wraps a NetworkService that is loaded by name and forwards encoding tables, code-to-glyph
 * lookups and outline building to it, with AspectEditor producing each glyph path. CopyPartition
 * must run first, since every forwarding member reads the wrapped service that it creates.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DomainQueue : ToolbarToken
    {
        private NetworkService logDisposed;

        public DomainQueue()
        {
        }

        internal override OtfEncodingRecordTable[] IncreaseOutline
        {
            get
            {
                return logDisposed.IncreaseOutline;
            }
        }

        internal override string[] FreePage
        {
            get
            {
                return logDisposed.FreePage;
            }
            set
            {
                logDisposed.FreePage = value;
            }
        }

        /// <summary>
        /// Each call replaces the wrapped service. One fixed name is swapped for another before
        /// loading, and any other name is passed through unchanged. The fresh 256-entry FreePage
        /// replaces whatever the load set. FreeMenuItem and CloneImage are copied into the base
        /// fields so that the base properties report the wrapped values.
        /// </summary>
        internal void CopyPartition(string activeContainer)
        {
            logDisposed = new NetworkService();
            if (activeContainer == OutlineScope.UnregisterTextFile(44615))
            {
                logDisposed.CopyPartition(OutlineScope.UnregisterTextFile(44646));
            }
            else
            {
                logDisposed.CopyPartition(activeContainer);
            }

            logDisposed.FreePage = new string[256];

            captionLength = logDisposed.FreeMenuItem;
            windowSet     = logDisposed.CloneImage;
        }

        internal DialogSerializer DeleteSelection()
        {
            return null;
        }

        internal PathService SaveDatabase
        {
            get
            {
                return PathService.categoryInitialized;
            }
        }

        internal override int ReduceAddin(string activeContainer)
        {
            return logDisposed.ReduceAddin(activeContainer);
        }

        internal override int FindActivity(int activeContainer)
        {
            return logDisposed.FindActivity(activeContainer);
        }

        /// <summary>
        /// A new AspectEditor is made for each call; repeated requests for the same code through
        /// LoadStream are served from its cache instead of reaching this method.
        /// </summary>
        protected override GlyphDefinition CopyActivity(int activeContainer, double categoryInitialized, MivaFen.Rendering.Core.ExtensibleGraphicPath activeWindow)
        {
            AspectEditor type2Charstring = new AspectEditor(logDisposed);

            GlyphDefinition cachedGlyphDefinition = type2Charstring.UnregisterTextFile(activeContainer, activeWindow);

            return cachedGlyphDefinition;
        }
    }
}

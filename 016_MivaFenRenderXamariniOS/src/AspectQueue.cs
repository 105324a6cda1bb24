/*
 * Serves glyph data for a font whose outlines come from a ReferenceSettings object, not from a
 * parsed font file. AttachToolbar must run first, because it creates that object and every
 * override afterwards delegates to it; calling them earlier throws a NullReferenceException. Each
 * drawing request builds a fresh LineManager, which decodes the stored outline bytes into the
 * supplied path.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Otf.Tables;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class AspectQueue : ResourceStack
    {
        private ReferenceSettings activeReason;

        public AspectQueue()
        {
        }
        internal override OtfEncodingRecordTable[] DetachTeltanex
        {
            get
            {
                return activeReason.DetachTeltanex;
            }
        }

        internal override string[] SearchToolbar
        {
            get
            {
                return activeReason.SearchToolbar;
            }
            set
            {
                activeReason.SearchToolbar = value;
            }
        }

        internal void AttachToolbar(string nodeInitialized)
        {
            // Each call replaces the previous settings, so every member reflects the name attached
            // last.
            activeReason = new ReferenceSettings();
            // One specific name returned by ToolbarService is swapped for another before loading;
            // all other names pass through unchanged.
            if(nodeInitialized == ToolbarService.NavigateProcess(44615))
            {
                activeReason.AttachToolbar(ToolbarService.NavigateProcess(44646));
            }
            else
            {
                activeReason.AttachToolbar(nodeInitialized);
            }
            // The 256 slots match the code range 0–255 that LineManager accepts; it returns an
            // empty glyph for higher codes.
            activeReason.SearchToolbar = new string[256];
            managerEnabled = activeReason.QuoteBuilder;
            addressToken = activeReason.CleanReference;
        }

        internal StreamList DeployCommand()
        {
            return null;
        }

        internal ProjectConverter FormatFunction
        {
            get
            {
                return ProjectConverter.nextData;
            }
        }

        internal override int TestBookmark(string nodeInitialized)
        {
            return activeReason.TestBookmark(nodeInitialized);
        }

        internal override int DeployControl(int nodeInitialized)
        {
            return activeReason.DeployControl(nodeInitialized);
        }

        protected override GlyphDefinition TestForm(int nodeInitialized, double nextData, ExtensibleGraphicPath childId)
        {
            var lineManager = new LineManager(activeReason);
            return lineManager.NavigateProcess(nodeInitialized, childId);
        }
    }
}

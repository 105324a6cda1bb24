/*
 * Wraps a ProcessManager as a NodeList. GenerateDialog has to run first, because it creates the
 * manager that the encoding table, the string array, the two lookups and glyph building all
 * forward to. Each glyph request builds a new AssistantQueue over that same manager.
 */
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuItemProvider : NodeList
    {
        private ProcessManager lineEnabled;
        internal override OtfEncodingRecordTable[] SaveQueue
        {
            get
            {
                return this.lineEnabled.SaveQueue;
            }
        }
        internal override string[] QuoteStream
        {
            get
            {
                return this.lineEnabled.QuoteStream;
            }
            set
            {
                this.lineEnabled.QuoteStream = value;
            }
        }
        public MenuItemProvider()
        {
        }
        internal void GenerateDialog(string uriCount)
        {
            this.lineEnabled = new ProcessManager();
            // One particular name is swapped for a different name before the manager loads it; any
            // other value is passed through unchanged.
            if (uriCount == ContextInvoker.GeneratePackage(44363))
            {
                this.lineEnabled.GenerateDialog(ContextInvoker.GeneratePackage(44394));
            }
            else
            {
                this.lineEnabled.GenerateDialog(uriCount);
            }
            // This is set after the manager has loaded, so from then on QuoteStream reports this
            // empty 256-slot array; the two inherited fields are then copied from the loaded
            // manager.
            this.lineEnabled.QuoteStream = new string[256];
            this.nextQuery = this.lineEnabled.CopyDisk;
            this.versionEnabled = this.lineEnabled.UpdateBitmap;
        }
        internal MemoryDictionary SplitTreeNode()
        {
            return null;
        }
        internal ProjectInfo DetachPackage
        {
            get
            {
                return ProjectInfo.pathToken;
            }
        }
        internal override int DeletePackage(string uriCount)
        {
            return this.lineEnabled.DeletePackage(uriCount);
        }
        internal override int TestXmlFile(int uriCount)
        {
            return this.lineEnabled.TestXmlFile(uriCount);
        }
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition QuoteResource(int uriCount, double pathToken)
        {
            AssistantQueue assistantQueue = new AssistantQueue(this.lineEnabled);
            return assistantQueue.GeneratePackage(uriCount);
        }
    }
}

/*
 * Wraps an Assembly that SplitMemory creates and loads from a string, and exposes its data through
 * WindowTree overrides that forward straight to it. SplitMemory must run before any other member,
 * because every member reads handlerCollection, which stays null until then. SplitMemory also
 * copies two values from the loaded Assembly into the inherited fields colorHandle and
 * previousSession.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class DialogProvider : WindowTree
    {
        #region Fields

        /// <summary>
        /// Assigned only in SplitMemory, and each later call replaces it with a fresh Assembly.
        /// </summary>
        private Assembly handlerCollection;

        #endregion // Fields

        public DialogProvider()

        {

        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] InsertSelection
        {
            get { return this.handlerCollection.InsertSelection; }
        }

        internal TreeNodeConverter NavigateStream
        {
            get { return TreeNodeConverter.previousMessage; }
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable NavigatePage
        {
            get { return this.handlerCollection.NavigatePage; }
            set { this.handlerCollection.NavigatePage = value; }
        }

        /// <summary>
        /// Always returns true. Anything thrown by Assembly.SplitMemory passes to the caller
        /// instead.
        /// </summary>
        internal bool SplitMemory(string previousMessage)
        {
            this.handlerCollection = new Assembly();
            this.handlerCollection.SplitMemory(previousMessage);

            this.colorHandle = this.handlerCollection.OpenDockingPane;
            this.previousSession = this.handlerCollection.PrintForm;

            return true;
        }

        internal ViewSerializer DeployConnection()
        {
            ViewSerializer encodingTable = null;

            // Looks up a single font table by a fixed numeric tag. A null result means the loaded
            // font has no such table.
            MivaFen.Graphics.Fonts.Otf.OtfTable cmap = this.handlerCollection.QuoteProject.GetFontTable(0x43464620);

            if (cmap != null)
            {
                encodingTable = new ViewSerializer();
                // Parses the raw table bytes through a memory stream. The method returns null
                // whenever the table was not found.
                encodingTable.SplitMemory(new System.IO.MemoryStream(cmap.TableData), true);
            }
            return encodingTable;
        }

        internal override int SplitStream(string previousMessage)
        {
            return this.handlerCollection.SplitStream(previousMessage);
        }

        internal override int OpenNode(int previousMessage)
        {
            return this.handlerCollection.OpenNode(previousMessage);
        }

        protected override GlyphDefinition BatchBuildComponent(int previousMessage, double wrapperInitialized, ExtensibleGraphicPath fontCollection)
        {
            ToolbarManager result = new ToolbarManager(this.handlerCollection);
            // Index zero is replaced by -1 before the lookup is passed to ToolbarManager.
            if (previousMessage == 0)
            {
                previousMessage = -1;
            }
            return result.ReplaceReference(previousMessage, ExtractAspect.DisposeMethod, wrapperInitialized, fontCollection);
        }

        internal override int SortSelection(int previousMessage)
        {
            return this.handlerCollection.SortSelection(previousMessage);
        }
    }
}

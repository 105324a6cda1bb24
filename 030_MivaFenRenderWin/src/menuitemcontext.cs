/*
 * Adapts a DatabaseSet to the DiskFactory base. RebuildTreeNode creates and loads the set from a
 * string and copies two of its values into inherited fields. After that, the table, lookup and
 * glyph-building members forward to it. Any member that reads the wrapped set throws a
 * NullReferenceException until RebuildTreeNode has run.
 */
namespace MivaFen.Render.Win {

    using System.IO;
    using MivaFen.Rendering.Core;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core.Fonts;

    internal class MenuItemContext : DiskFactory
    {
        private DatabaseSet previousContainer;

        public MenuItemContext()
        {
        }

        internal override OtfEncodingRecordTable[] AttachDockingPane
        {
            get
            {
                return previousContainer.AttachDockingPane;
            }
        }

        /// <summary>
        /// Returns a shared static value rather than anything from the loaded set, so it works
        /// before RebuildTreeNode.
        /// </summary>
        internal SymbolStack AllocateToolbar
        {
            get
            {
                return SymbolStack.activeMessage;
            }
        }

        internal override OtfEncodingRecordTable OrderOutline
        {
            get
            {
                return previousContainer.OrderOutline;
            }

            set
            {
                previousContainer.OrderOutline = value;
            }
        }

        internal bool RebuildTreeNode(string activeMessage)
        {
            // Each call replaces the wrapped set, so loading again discards the previous one. The
            // return value is always true.
            previousContainer = new DatabaseSet();
            previousContainer.RebuildTreeNode(activeMessage);
            // The inherited fields are refreshed from the newly loaded set, so they always match
            // the current one.
            messageAvailable = previousContainer.EnableFunction;
            logMap = previousContainer.RemoveQueue;
            return true;
        }

        internal ConditionLoader DetachPath()
        {
            ConditionLoader loader = null;

            // Looks up the table by its tag. When the table is absent, null is returned rather
            // than an empty loader.
            MivaFen.Graphics.Fonts.Otf.OtfTable table = previousContainer.ProcessAspect.GetFontTable(0x43464620); /* CFF */

            if (table != null)
            {
                loader = new ConditionLoader();
                // The loader reads through a MemoryStream over the table's bytes.
                loader.RebuildTreeNode(new MemoryStream(table.TableData), true);
            }

            return loader;
        }

        internal override int UncheckMenuItem(string activeMessage)
        {
            return previousContainer.UncheckMenuItem(activeMessage);
        }

        internal override int ReduceFunction(int activeMessage)
        {
            return previousContainer.ReduceFunction(activeMessage);
        }

        protected override GlyphDefinition BuildIcon(int activeMessage, double nextReason, ExtensibleGraphicPath activeLock)
        {
            IconSet iconSet = new IconSet(previousContainer);

            // Glyph id 0 is passed on as -1; every other id is passed unchanged.
            if (activeMessage == 0)
            {
                activeMessage = -1;
            }

            return iconSet.CloseView(activeMessage, ExtractEmulator.ChangeAddin, nextReason, activeLock);
        }

        internal override int GenerateProcess(int activeMessage)
        {
            return previousContainer.GenerateProcess(activeMessage);
        }
    }
}

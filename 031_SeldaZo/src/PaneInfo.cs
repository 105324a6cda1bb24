/*
 * Implements the DialogLayout members by forwarding to an OptionsProvider that PrintTreeNode
 * creates and loads. PrintTreeNode must run first: until then handlerCache is null, and every
 * forwarding member throws NullReferenceException. Loading also copies the provider's
 * SearchPackage and SearchNode into the inherited handlerCollection and rootData fields. The
 * remaining methods pass lookups straight through, or build helper objects over the loaded
 * provider on demand.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class PaneInfo: DialogLayout
    {
        private OptionsProvider handlerCache;

        public PaneInfo()
        {
        }

        internal override OtfEncodingRecordTable[] InsertDockingPane
        {
            get { return this.handlerCache.InsertDockingPane; }
        }

        internal ActionOptions SortConnection
        {
            // Returns the same fixed ActionOptions value whatever has been loaded.
            get { return ActionOptions.addressDisposed; }
        }

        internal override OtfEncodingRecordTable ToggleReference
        {
            get
            {
                return this.handlerCache.ToggleReference;
            }
            set
            {
                this.handlerCache.ToggleReference = value;
            }
        }

        internal bool PrintTreeNode(string addressDisposed)
        {
            // Each call discards any previously loaded provider. The method returns true whatever
            // the provider's load does.
            this.handlerCache = new OptionsProvider();
            this.handlerCache.PrintTreeNode(addressDisposed);
            this.handlerCollection = this.handlerCache.SearchPackage;
            this.rootData = this.handlerCache.SearchNode;

            return true;
        }

        internal SymbolService ClonePlugin()
        {
            SymbolService symbolService = null;

            // Looks up a table by a fixed numeric identifier. When it is absent, the method
            // returns null, so callers must check the result.
            OtfTable cffTable = this.handlerCache.ExitTemplate.GetFontTable(1128678944);
            if (cffTable != null)
            {
                symbolService = new SymbolService();
                // The table's raw bytes are wrapped in a fresh in-memory stream.
                symbolService.PrintTreeNode(new MemoryStream(cffTable.TableData), true);
            }

            return symbolService;
        }

        internal override int GenerateAddin(string addressDisposed)
        {
            return this.handlerCache.GenerateAddin(addressDisposed);
        }

        internal override int IncreaseIcon(int addressDisposed)
        {
            return this.handlerCache.IncreaseIcon(addressDisposed);
        }

        protected override GlyphDefinition EditBuilder(int addressDisposed, double parentSession, ExtensibleGraphicPath urlDisposed)
        {
            // A new dictionary is built over the current provider on every call, so nothing is
            // cached between glyph requests.
            ResourceDictionary dictionary = new ResourceDictionary(this.handlerCache);
            // Zero is remapped to -1 before the lookup: 0 becomes -1, while 5 passes through
            // unchanged.
            if (addressDisposed == 0)
            {
                addressDisposed = -1;
            }

            return dictionary.SaveStub(addressDisposed, QuoteOutline.TogglePartition, parentSession, urlDisposed);
        }

        internal override int OrderDomain(int addressDisposed)
        {
            return this.handlerCache.OrderDomain(addressDisposed);
        }
    }
}

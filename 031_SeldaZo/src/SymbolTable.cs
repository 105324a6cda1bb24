/*
 * Wraps a PartitionStack created by RemoveControl(string) and forwards encoding records,
 * glyph-name lookup, widths and outlines to it. That call must come first, because every
 * forwarding member reads the wrapped instance. It also copies UncheckDialog and ResolveActivator
 * into its own inherited fields. CloseIcon builds a SymbolResolver from the font's table
 * 1128678944 when the font has one.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class SymbolTable : QueueProvider
    {
        private PartitionStack syncObjectSet;

        public SymbolTable()
        {
        }

        internal override OtfEncodingRecordTable[] OpenBitmap
        {
            get { return this.syncObjectSet.OpenBitmap; }
        }

        internal ConfigService ProcessDatabase
        {
            get { return ConfigService.generator; }
        }

        internal override OtfEncodingRecordTable SaveClient
        {
            get { return this.syncObjectSet.SaveClient; }
            set { this.syncObjectSet.SaveClient = value; }
        }

        /// <summary>
        /// Each call replaces the wrapped PartitionStack, and it returns true whatever was loaded.
        /// </summary>
        internal bool RemoveControl(string generator)
        {
            this.syncObjectSet = new PartitionStack();

            this.syncObjectSet.RemoveControl(generator);

            this.managerHeader = this.syncObjectSet.UncheckDialog;
            this.queryLength = this.syncObjectSet.ResolveActivator;

            return true;
        }

        internal SymbolResolver CloseIcon()
        {
            SymbolResolver returnSymbolResolver = null;
            OtfTable cffTable = this.syncObjectSet.ResolveImage.GetFontTable(1128678944);

            // Returns null when the loaded font lacks table 1128678944; otherwise the table bytes
            // are read through a new MemoryStream.
            if (cffTable != null)
            {
                returnSymbolResolver = new SymbolResolver();
                returnSymbolResolver.RemoveControl(new MemoryStream(cffTable.TableData), true);
            }

            return returnSymbolResolver;
        }

        internal override int RegisterToolbar(string generator)
        {
            return this.syncObjectSet.RegisterToolbar(generator);
        }

        internal override int ClearSelection(int generator)
        {
            return this.syncObjectSet.ClearSelection(generator);
        }

        /// <summary>
        /// Unlike PartitionStack, glyph 0 is always changed to -1 here, without checking
        /// GenerateStream.NavigateBuilder.
        /// </summary>
        protected override GlyphDefinition SelectNode(int generator, double currentManager, ExtensibleGraphicPath parentAddress)
        {
            var fontProvider = new FormService(this.syncObjectSet);
            if (generator == 0)
            {
                generator = -1;
            }

            return fontProvider.ConnectPath(generator, GenerateStream.EditSolution, currentManager, parentAddress);
        }

        internal override int NavigateTreeNode(int generator)
        {
            return this.syncObjectSet.NavigateTreeNode(generator);
        }
    }
}

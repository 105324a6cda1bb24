/*
 * Adapts a FunctionOptions object to the FileSite base: ReduceCommand creates and loads it, and
 * the properties and lookups then forward to it. ReduceCommand must run first, because
 * currentWindow starts null and any forwarding member used earlier throws NullReferenceException.
 * Glyph requests go through RegisterAddin, which wraps the loaded object in a new ToolbarFactory
 * for each call.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core.Native;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
    internal class QueueInfo : FileSite
    {
        private FunctionOptions currentWindow = null;

        /// <summary>
        /// Initializes a new instance of the QueueInfo class.
        /// </summary>
        public QueueInfo()
        {
        }

        #region Properties
        internal override OtfEncodingRecordTable[] TestAddin
        {
            get
            {
                return this.currentWindow.TestAddin;
            }
        }

        internal override string[] ReduceRegistry
        {
            get
            {
                return this.currentWindow.ReduceRegistry;
            }

            set
            {
                this.currentWindow.ReduceRegistry = value;
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// Each call replaces the previous FunctionOptions. One fixed name is swapped for another
        /// before loading.
        /// </summary>
        internal void ReduceCommand(string fontMap)
        {
            this.currentWindow = new FunctionOptions();

            if (fontMap == TreeNodeList.DisposeToolbox(42998))
            {
                this.currentWindow.ReduceCommand(TreeNodeList.DisposeToolbox(43029));
            }
            else
            {
                this.currentWindow.ReduceCommand(fontMap);
            }

            // Goes through the forwarding setter, so the new object's ReduceRegistry becomes 256
            // null entries; filterAvailable and activeCategory are then copied from it.
            ReduceRegistry = new string[256];
            filterAvailable = this.currentWindow.CleanCommand;
            activeCategory = this.currentWindow.EditDockingPane;
        }

        internal ImageConverter BuildTextFile()
        {
            return null;
        }


        internal PartitionTable ChangePackage
        {
            get
            {
                return PartitionTable.logToken;
            }
        }

        internal override int ReplacePartition(string fontMap)
        {
            return currentWindow.ReplacePartition(fontMap);
        }

        internal override int RemoveServer(int fontMap)
        {
            return this.currentWindow.RemoveServer(fontMap);
        }


        protected override GlyphDefinition RegisterAddin(int fontMap, double logToken, ExtensibleGraphicPath sessionToken)
        {
            // A new ToolbarFactory is built per glyph over the current object.
            ToolbarFactory type2Info = new ToolbarFactory(this.currentWindow);
            return type2Info.DisposeToolbox(fontMap, sessionToken);
        }
        

        #endregion // end methods
    }
}

/*
 * Serves DriveLayout by loading a source into a ReferenceAttribute and delegating encoding tables,
 * name, view and memory lookups, and glyph building to it. InsertBitmap must run first, because
 * every other member reads the ReferenceAttribute it creates.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using System.IO;

namespace SeldaZo
{
    internal class NodeSite : DriveLayout
    {
        /// <summary>
        /// Table tag passed to GetFontTable by ToggleBookmark.
        /// </summary>
        private const int CffTableTag = 0x43464620;

        private ReferenceAttribute nodeDisposed;

        public NodeSite()
        {

        }

        internal override OtfEncodingRecordTable[] ChangePane
        {
            get
            {
                return nodeDisposed.ChangePane;
            }
        }

        /// <summary>
        /// Returns the static ViewList.activeName, so every instance gets the same value.
        /// </summary>
        internal ViewList AddDrive
        {
            get
            {
                return ViewList.activeName;
            }
        }

        internal override OtfEncodingRecordTable DisableDatabase
        {
            get
            {
                return nodeDisposed.DisableDatabase;
            }
            set
            {
                nodeDisposed.DisableDatabase = value;
            }
        }

        /// <summary>
        /// Replaces any earlier ReferenceAttribute, then copies its LoadSymbol and ProcessEmulator
        /// into the inherited fields optionsList and lineToken. Always returns true.
        /// </summary>
        internal bool InsertBitmap(string activeName)
        {
            nodeDisposed = new ReferenceAttribute();
            nodeDisposed.InsertBitmap(activeName);
            optionsList = nodeDisposed.LoadSymbol;
            lineToken = nodeDisposed.ProcessEmulator;
            return true;
        }

        /// <summary>
        /// Returns null when the font has no table with that tag; otherwise it parses the table
        /// bytes from an in-memory stream into a new FormTree.
        /// </summary>
        internal FormTree ToggleBookmark()
        {
            FormTree formTree = null;
            var fontTable = nodeDisposed.CopySymbol.GetFontTable(CffTableTag);
            if (fontTable != null)
            {
                formTree = new FormTree();
                formTree.InsertBitmap(new MemoryStream(fontTable.TableData), true);
            }
            return formTree;
        }

        internal override int RebuildNode(string activeName)
        {
            return nodeDisposed.RebuildNode(activeName);
        }

        internal override int ResolveView(int activeName)
        {
            return nodeDisposed.ResolveView(activeName);
        }

        protected override GlyphDefinition AttachConfig(int activeName, double keywordsDisposed, ExtensibleGraphicPath filterID)
        {
            // A new IconService wrapping the current ReferenceAttribute is created on every call.
            // A key of 0 reaches CloseAssistant as -1, and all other keys pass through unchanged.
            var glyphCache = new IconService(nodeDisposed);
            if (activeName == 0)
            {
                activeName = -1;
            }
            return glyphCache.CloseAssistant(activeName, CloneDrive.ResolvePath, keywordsDisposed, filterID);
        }

        internal override int BuildMemory(int activeName)
        {
            return nodeDisposed.BuildMemory(activeName);
        }
    }
}

/*
 * Wraps a system font that is looked up by name and exposes it through the ImageType members.
 * JoinPane must run first: it creates the SelectionSet that every other member reads, then copies
 * two of its values into the inherited parentPath and reason fields. Cmap records, glyph widths
 * and glyph-name lookups are passed straight to that SelectionSet. ClearDrive builds a
 * CommandToken parser over the font's 'CFF ' table when there is one, and GenerateTextFile draws
 * glyphs through a StubProvider.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    internal class ResourceTable : ImageType
    {
        #region Variables
        /// <summary>
        /// Null until JoinPane runs, so any member that reads it before then throws a
        /// NullReferenceException.
        /// </summary>
        private SelectionSet systemFont;
        #endregion Variables

        #region Internal

        /// <summary>
        /// 'cmap' table mapping
        /// </summary>
        internal override OtfEncodingRecordTable[] UpdateConnection
        {
            get
            {
                return systemFont.UpdateConnection;
            }
        }

        internal GroupStack FreeAssembly
        {
            get
            {
                // Returns the shared static GroupStack.namesList, not anything taken from the
                // loaded font.
                return GroupStack.namesList;
            }
        }

        /// <summary>
        /// 'cmap' table mapping
        /// </summary>
        internal override OtfEncodingRecordTable ReduceDockingPane
        {
            set
            {
                systemFont.ReduceDockingPane = value;
            }
            get
            {
                return systemFont.ReduceDockingPane;
            }
        }
        internal bool JoinPane(string fontName)
        {
            systemFont = new SelectionSet();
            systemFont.JoinPane(fontName);
            // Font-level values are cached in inherited fields once the font is loaded.
            parentPath = systemFont.UncheckSelection;
            reason = systemFont.ExtractEditor;
            // Every path that reaches this line returns true.
            return true;
        }
        internal CommandToken ClearDrive()
        {
            CommandToken cffParser = null;

            // 0x43464620 is the 'CFF ' tag packed into an int; when the font has no such table,
            // null is returned.
            OtfTable cff = systemFont.OrderLine.GetFontTable(0x43464620);
            if (cff != null)
            {
                cffParser = new CommandToken();
                cffParser.JoinPane(new MemoryStream(cff.TableData), true);
            }
            return cffParser;
        }
        internal override int ChangeEmulator(string glyphName)
        {
            return systemFont.ChangeEmulator(glyphName);
        }
        internal override int SearchAssistant(int code)
        {
            return systemFont.SearchAssistant(code);
        }
        /// <summary>
        /// Builds the glyph for the char code specified; code 0 is treated as an undefined glyph.
        /// </summary>
        /// <param name="charCode">Char code to draw.</param>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition GenerateTextFile(int charCode, double fontSize, ExtensibleGraphicPath path)
        {
            StubProvider draw = new StubProvider(systemFont);
            if (charCode == 0)
            {
                // Code 0 is always turned into -1 here, which marks the undefined glyph;
                // SelectionSet does this only for some font flags.
                charCode = -1;
            }
            return draw.SelectConnection(charCode, ConnectDockingPane.UncheckResource, fontSize, path);
        }
        internal override int SortCommand(int glyphIndex)
        {
            return systemFont.SortCommand(glyphIndex);
        }
        #endregion Internal
    }
}

/*
 * Wraps a DriveManager loaded from a font path and forwards glyph-name, code and encoding-table
 * queries to it, overriding the TreeNodeContext members that need font data. GenerateBuilder must
 * run first, because it creates the DriveManager that every forwarding member reads. It also
 * copies SearchLine and PrintResource into the inherited url and outputAvailable fields.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    internal class ConditionContext : TreeNodeContext
    {
        /// <summary>
        /// Null until GenerateBuilder runs, and every override below dereferences it.
        /// </summary>
        private DriveManager fontFile;

        public ConditionContext()
        {
        }

        internal override OtfEncodingRecordTable[] UnregisterOutline
        {
            get
            {
                return fontFile.UnregisterOutline;
            }
        }

        /// <summary>
        /// Reads a static value shared across instances, so it does not depend on GenerateBuilder
        /// having run.
        /// </summary>
        internal VectorStack DisableToolbar
        {
            get
            {
                return VectorStack.lastFont;
            }
        }

        internal override OtfEncodingRecordTable ToggleXmlFile
        {
            get
            {
                return fontFile.ToggleXmlFile;
            }

            set
            {
                fontFile.ToggleXmlFile = value;
            }
        }

        /// <summary>
        /// Replaces any previously loaded file with a new DriveManager and returns true regardless,
        /// so the result carries no success information.
        /// </summary>
        internal bool GenerateBuilder(string fontPath)
        {
            fontFile = new DriveManager();
            fontFile.GenerateBuilder(fontPath);
            url = fontFile.SearchLine;
            outputAvailable = fontFile.PrintResource;
            return true;
        }

        internal ActivatorType ShowTreeNode()
        {
            ActivatorType cffFont = null;
            // Looks up one table by a fixed numeric tag. When the file lacks that table the method
            // returns null rather than an empty object, so callers must check.
            OtfTable cffTable = fontFile.JoinEditor.GetFontTable(1128678944);
            if ((object)cffTable != null)
            {
                cffFont = new ActivatorType();
                // MemoryStream(byte[]) wraps the table's own byte array without copying it.
                cffFont.GenerateBuilder(new MemoryStream(cffTable.TableData), true);
            }

            return cffFont;
        }

        internal override int JoinFile(string glyphName)
        {
            return fontFile.JoinFile(glyphName);
        }

        internal override int ExitAction(int code)
        {
            return fontFile.ExitAction(code);
        }

        protected override GlyphDefinition FreeOptions(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            MenuToken builder = new MenuToken(fontFile);
            // Glyph index 0 is remapped to -1 before the builder sees it, while any other index,
            // such as 5, passes through unchanged.
            if (glyphIndex == 0)
            {
                glyphIndex = -1;
            }

            return builder.RegisterClient(glyphIndex, HideAction.AttachStream, size, path);
        }

        internal override int ChangeCommand(int code)
        {
            return fontFile.ChangeCommand(code);
        }
    }
}

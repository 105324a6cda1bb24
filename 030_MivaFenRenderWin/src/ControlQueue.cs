/*
 * Wraps a TextFileProvider to serve font data to the BuilderDictionary base. SearchFile loads the
 * file into a fresh provider and copies two of its values into inherited fields; after that, the
 * overridden lookups and properties forward straight to that provider. SearchFile has to run
 * first, because it is the only place the provider is assigned. AttachStream and JoinDisk build
 * helper readers over the same provider, one to parse an embedded font table and one to outline
 * single glyphs.
 */
using MivaFen.Graphics;
using System.Runtime.CompilerServices;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Blendings;
using MivaFen;

namespace MivaFen.Render.Win
{
    internal class ControlQueue : BuilderDictionary
    {
        private TextFileProvider fontProvider;

        public ControlQueue()
        {
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] UncheckIcon
        {
            get { return fontProvider.UncheckIcon; }
        }

        internal ControlTree SearchDrive
        {
            get { return ControlTree.nodeDisposed; }
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable BatchBuildFunction
        {
            get { return fontProvider.BatchBuildFunction; }
            set { fontProvider.BatchBuildFunction = value; }
        }

        /// <summary>
        /// Replaces any provider left from an earlier call, and always returns true whatever the
        /// load did.
        /// </summary>
        internal bool SearchFile(string fileName)
        {
            fontProvider = new TextFileProvider();
            fontProvider.SearchFile(fileName);
            lineCount = fontProvider.DetachQueue;
            userDataAvailable = fontProvider.OrderTextFile;

            return true;
        }

        internal ControlAttribute AttachStream()
        {
            ControlAttribute cffData = null;
            // Looks the table up by its numeric tag. When the font has no such table, the method
            // returns null instead of a parsed object.
            MivaFen.Graphics.Fonts.Otf.OtfTable cffTable = fontProvider.ClosePage.GetFontTable(1128678944);
            if ((object)cffTable != null)
            {
                cffData = new ControlAttribute();
                cffData.SearchFile(new System.IO.MemoryStream(cffTable.TableData), true);
            }

            return cffData;
        }

        internal override int CheckWindow(string glyphName)
        {
            return fontProvider.CheckWindow(glyphName);
        }

        internal override int JoinSelection(int glyphCode)
        {
            return fontProvider.JoinSelection(glyphCode);
        }

        protected override GlyphDefinition JoinDisk(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            // Only glyph index 0 is rewritten, to -1, before the reader is asked to outline it;
            // every other index passes through unchanged.
            ProjectType glyphReader = new ProjectType(fontProvider);
            if (glyphIndex == 0)
            {
                glyphIndex = -1;
            }

            return glyphReader.SaveOptions(glyphIndex, IncreaseMenu.CopySymbol, size, path);
        }

        internal override int ConnectAspect(int glyphCode)
        {
            return fontProvider.ConnectAspect(glyphCode);
        }
    }
}

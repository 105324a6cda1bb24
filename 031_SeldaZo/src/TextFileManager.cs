/*
 * Adapts a ViewContext font program to the DomainToken members. FindDomain loads the font from a
 * path and copies two of its values into inherited fields, and the overrides forward encoding and
 * name lookups to it. Glyph outlines come from a new ContextFactory on each request, and
 * SearchPackage exposes the font's CFF table as a parsed PageToken.
 */
using System.Runtime;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    class TextFileManager : DomainToken
    {
        /// <summary>
        /// This stays null until FindDomain runs, so every forwarding member depends on FindDomain
        /// being called first.
        /// </summary>
        private ViewContext fontProgram;

        public TextFileManager()
        {
        }

        internal override OtfEncodingRecordTable[] ExtractControl
        {
            get
            {
                return fontProgram.ExtractControl;
            }
        }

        internal ActivityResolver ToggleView
        {
            get
            {
                return ActivityResolver.activeCancel;
            }
        }

        internal override OtfEncodingRecordTable UpdateOptions
        {
            get
            {
                return fontProgram.UpdateOptions;
            }
            set
            {
                fontProgram.UpdateOptions = value;
            }
        }

        internal bool FindDomain(string path)
        {
            // Each call replaces the previous font program, and the method returns true in every
            // case.
            fontProgram = new ViewContext();
            fontProgram.FindDomain(path);
            uriCollection = fontProgram.ClearImage;
            generatorInstance = fontProgram.DeleteAssembly;

            return true;
        }

        internal PageToken SearchPackage()
        {
            PageToken bf = null;

            //  "CFF " table tag.
            OtfTable lc = fontProgram.OrderDirectory.GetFontTable(1128678944);

            // Returns null when the font has no such table; otherwise the table bytes are wrapped
            // in a MemoryStream for PageToken to parse.
            if (lc != null)
            {
                bf = new PageToken();
                bf.FindDomain(new MemoryStream(lc.TableData), true);
            }

            return bf;
        }

        internal override int ResolveRegistry(string name)
        {
            return fontProgram.ResolveRegistry(name);
        }

        internal override int TestSymbol(int code)
        {
            return fontProgram.TestSymbol(code);
        }

        protected override GlyphDefinition RegisterForm(int unicode, double fontSize, ExtensibleGraphicPath glyphPath)
        {
            // A new factory is built for each glyph, so its scratch buffer is never shared between
            // requests.
            ContextFactory glyphOutlineFactory = new ContextFactory(fontProgram);

            if (unicode == 0)
            {
                //  Always treat no unicode as .notdef
                unicode = -1;
            }

            return glyphOutlineFactory.DeployPartition(unicode, DisableCondition.DisconnectProcess, fontSize, glyphPath);
        }

        internal override int DisposeSelection(int code)
        {
            return fontProgram.DisposeSelection(code);
        }
    }
}

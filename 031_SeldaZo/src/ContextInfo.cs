/*
 * Wraps a DirectoryCollection built from a file name and exposes it through the
 * ActivatorCollection members it overrides. FindSolution must run first: it creates the collection
 * and copies two of its values into inherited fields. Until then every member that reads fontFile
 * throws NullReferenceException. Encoding tables, name and value lookups and glyph building all
 * delegate to that collection.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class ContextInfo : ActivatorCollection
    {
        private DirectoryCollection fontFile;

        public ContextInfo()
        {
            
        }

        internal override OtfEncodingRecordTable[] DetachClient
        {
            get
            {
                return fontFile.DetachClient;
            }
        }

        internal TemplateService DetachMenuItem
        {
            get
            {
                // Comes from a static field of TemplateService, so it does not depend on the file
                // loaded here.
                return TemplateService.firstFont;
            }
        }

        internal override OtfEncodingRecordTable DeployTreeNode
        {
            get
            {
                return fontFile.DeployTreeNode;
            }
            set
            {
                fontFile.DeployTreeNode = value;
            }
        }

        /// <summary>
        /// Returns true whenever the call completes. Calling it again replaces the previous
        /// collection and overwrites both inherited fields.
        /// </summary>
        internal bool FindSolution(string fileName)
        {
            fontFile = new DirectoryCollection();
            fontFile.FindSolution(fileName);
            parentAddress = fontFile.CloseWindow;
            filterSet = fontFile.CloseGroup;
            return true;
        }
        internal ImageDesigner BuildView()
        {
            ImageDesigner image = null;
            // Returns null when ExitResource has no table for this numeric tag. Otherwise the
            // table bytes are wrapped in a new MemoryStream and handed to a fresh ImageDesigner.
            OtfTable fontTable = fontFile.ExitResource.GetFontTable(1128678944);
            if (fontTable != null)
            {
                image = new ImageDesigner();
                image.FindSolution(new MemoryStream(fontTable.TableData), true);
            }
            return image;
        }
        internal override int ResolveDrive(string name)
        {
            return fontFile.ResolveDrive(name);
        }
        internal override int ProcessDomain(int value)
        {
            return fontFile.ProcessDomain(value);
        }

        protected override GlyphDefinition RebuildNetwork(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            // A new StoreResolver over the same collection is built on every call; none is kept
            // between glyphs.
            StoreResolver filter = new StoreResolver(fontFile);
            // Glyph index 0 is passed on as -1; every other index passes through unchanged.
            glyphIndex = glyphIndex == 0 ? -1 : glyphIndex;
            return filter.HideAddin(glyphIndex, UncheckActivity.ToggleGroup, size, path);
        }

        internal override int UncheckBuilder(int value)
        {
            return fontFile.UncheckBuilder(value);
        }
    }
}

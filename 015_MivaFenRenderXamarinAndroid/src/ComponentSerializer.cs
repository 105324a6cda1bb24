/*
 * Wraps a PackageFactory as an EditorCollection. AddBuilder must run first, because it creates and
 * loads the factory. After that, the encoding, name and code lookups forward to the factory, and
 * glyph outlines are built by a PaneToken that reads the same factory.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ComponentSerializer : EditorCollection
    {
        /// <summary>
        /// Stays null until AddBuilder runs, and every override below dereferences it, so calling
        /// any of them earlier throws a NullReferenceException.
        /// </summary>
        private PackageFactory fontData;

        public ComponentSerializer()
        {
        }

        internal override OtfEncodingRecordTable[] SplitView
        {
            get
            {
                return fontData.SplitView;
            }
        }

        internal override string[] FreeSelection
        {
            get
            {
                return fontData.FreeSelection;
            }

            set
            {
                fontData.FreeSelection = value;
            }
        }

        internal void AddBuilder(string fontName)
        {
            fontData = new PackageFactory();

            // One specific requested name is swapped for another looked-up name before loading;
            // any other name is loaded exactly as given.
            if (fontName == ToolbarScope.AttachSelection(44615))
            {
                fontData.AddBuilder(ToolbarScope.AttachSelection(44646));
            }
            else
            {
                fontData.AddBuilder(fontName);
            }

            // Replaces the name table with a fresh 256-slot array, which matches the index limit
            // PaneToken applies when reading glyphs.
            fontData.FreeSelection = new string[256];
            // These inherited fields are copied only after loading, so they hold this font's
            // values rather than a previous font's.
            activeNames = fontData.RemoveDevice;
            uriInitialized = fontData.SavePackage;
        }

        internal DatabaseSerializer ExtractPath()
        {
            return null;
        }

        internal BookmarkTable ChangeServer
        {
            get
            {
                return BookmarkTable.activeCaption;
            }
        }

        internal override int QuoteStore(string name)
        {
            return fontData.QuoteStore(name);
        }

        internal override int DisposePage(int code)
        {
            return fontData.DisposePage(code);
        }

        protected override GlyphDefinition ReducePath(int glyphIndex, double width, ExtensibleGraphicPath path)
        {
            // A new reader is made on each call; it keeps only the factory reference, so nothing
            // carries over between glyphs.
            PaneToken reader = new PaneToken(fontData);
            GlyphDefinition glyph = reader.AttachSelection(glyphIndex, path);
            return glyph;
        }
    }
}

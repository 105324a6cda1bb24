/*
 * Wraps an XmlFileService so the MenuScope base class can read glyph codes, names and outlines
 * from it. DeletePackage must run first: it creates and loads the fontFile that every override
 * reads, and it copies two of its values into the inherited optionsHeader and rootId fields.
 * Properties and lookups pass straight through to that loaded file. Glyph drawing in
 * DisableSolution hands the same file to a new EditorInvoker, which fills the caller's path.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    class DeploymentInvoker:MenuScope
    {
        XmlFileService fontFile;

        public DeploymentInvoker()
        {
        }

        #region Methods

        internal override OtfEncodingRecordTable[] ExitControl
        {
            get
            {
                return fontFile.ExitControl;
            }
        }
        internal override string[] DetachEmulator
        {
            get
            {
                return fontFile.DetachEmulator;
            }
            set
            {
                fontFile.DetachEmulator = value;
            }
        }

        internal void DeletePackage(string fontName)
        {
            fontFile = new  XmlFileService();
            // When fontName equals one name that PackageProvider returns, a different name from
            // PackageProvider is loaded instead; any other name is loaded as given.
            if (fontName == PackageProvider.CheckConnection(44615))
                fontFile.DeletePackage(PackageProvider.CheckConnection(44646));
            else
                fontFile.DeletePackage(fontName);
            // The loaded file's name table is replaced with 256 empty slots, one per code that
            // EditorInvoker accepts (0 to 255).
            fontFile.DetachEmulator = new string[256];
            // These inherited fields are copied only here, so they change only when DeletePackage
            // runs again.
            optionsHeader = fontFile.HideDomain;
            rootId = fontFile.ReplaceReference;
        }

        internal TreeNodeStream InsertDockingPane()
        {
            return null;
        }

        internal BuilderProvider FindTeltanex
        {
            get
            {
                return BuilderProvider.containerCache;
            }
        }

        #endregion

        #region Protected Methods

        internal override int AllocateLine(string glyphName)
        {
            return fontFile.AllocateLine(glyphName);
        }

        internal override int CheckPane(int code)
        {
            return fontFile.CheckPane(code);
        }

        protected override GlyphDefinition DisableSolution(int glyphCode, double size, ExtensibleGraphicPath path)
        {
            // Each call builds a new EditorInvoker over the current fontFile, so a later
            // DeletePackage call affects the next glyph.
            var invoker = new EditorInvoker(fontFile);
            return invoker.CheckConnection(glyphCode, path);
        }
        #endregion
    }
}

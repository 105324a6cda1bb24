/*
 * Resolves a PDF font name to a built-in outline package and answers encoding, name and code
 * lookups by delegating to it. SearchPartition must run first, because it creates the package that
 * every other member reads; calling it again replaces that package. Glyph requests go to a fresh
 * VectorProvider over the same package.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    // PDF font decoder for standard fonts with built-in outlines
    internal class FormResolver : OptionsScope
    {
        // font file provider
        private PackageContext fontPackage;

        public FormResolver() : base() { }

        // gets encoding tables

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] SelectCondition
        {
            get { return fontPackage.SelectCondition; }
        }

        internal override string[] SelectOptions
        {
            get
            {
                return fontPackage.SelectOptions;
            }
            set
            {
                fontPackage.SelectOptions = value;
            }
        }

        // maps font name to built-in font
        internal void SearchPartition(string fontName)
        {
            // Each call builds a new package, so any state from an earlier font, including
            // SelectOptions, is discarded.
            fontPackage = new PackageContext();

            // Only this exact name, with its leading slash, is redirected to the Courier outlines.
            if (fontName == "/Lucida Console")
            {
                fontPackage.SearchPartition("/Courier");
            }
            else
            {
                fontPackage.SearchPartition(fontName);
            }


            // Replaces whatever names the load produced with 256 null slots, one for each
            // single-byte code.
            fontPackage.SelectOptions = new string[256];

            // Copies these package values into inherited fields, so the base class sees the loaded
            // font.
            namesInstance = fontPackage.CopyDatabase;
            addressHandle = fontPackage.AllocateActivator;
        }

        // unavailable

        internal PathToken ViewDeployment()
        {
            return null;
        }

        // gets font flags
        internal ServerOptions DetachMenu { get { return ServerOptions.firstCancel; } }

        internal override int ExitDevice(string name)
        {
            return fontPackage.ExitDevice(name);
        }

        // maps code to character index
        internal override int DisconnectSolution(int code)
        {
            return fontPackage.DisconnectSolution(code);
        }

        // converts glyph to glyph definition
        protected override GlyphDefinition SelectPartition(int code, double size, ExtensibleGraphicPath path)
        {
            // The size argument is unused; ShowSymbol scales only by the package's own factor.
            VectorProvider provider = new VectorProvider(fontPackage);
            return provider.ShowSymbol(code, path);
        }
    }
}

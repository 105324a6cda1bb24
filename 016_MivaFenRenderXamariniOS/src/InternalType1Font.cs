/*
 * Adapts a ControlConverter-backed Type 1 font to the TreeNodeType font API. LoadFont must run
 * first: it creates the converter, loads the font and copies two converter values into inherited
 * fields. The overrides then delegate encoding tables, glyph names and code lookups to that
 * converter. Glyph rendering goes through GlyphDefinitionExtractor.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    class InternalType1Font : TreeNodeType
    {
        /// <summary>
        /// Stays null until LoadFont runs, so every delegating member here throws if it is used
        /// earlier.
        /// </summary>
        private ControlConverter _converter;

        public InternalType1Font()
        {
        }

        internal override OtfEncodingRecordTable[] ChangePane
        {
            get { return _converter.ChangePane; }
        }

        internal override string[] SplitPage
        {
            get { return _converter.SplitPage; }
            set { _converter.SplitPage = value; }
        }

        internal void LoadFont(string fontName)
        {
            _converter = new ControlConverter();
            // A name equal to the string looked up under 44615 is swapped for the one looked up
            // under 44646. Every other name is passed through unchanged.
            if (fontName == ClientCollection.FreeControl(44615))
            {
                _converter.ExitClient(ClientCollection.FreeControl(44646));
            }
            else
            {
                _converter.ExitClient(fontName);
            }
            // The 256 slots match the extractor, which only renders codes below 256.
            _converter.SplitPage = new string[256];
            timerInstance = _converter.UncheckPartition;
            rootData = _converter.InsertStub;
        }

        internal MethodSettings GetMetrics()
        {
            return null;
        }

        internal BitmapAttribute FontKind
        {
            get { return BitmapAttribute.lastUserData; }
        }

        internal override int JoinFile(string glyphName)
        {
            return _converter.JoinFile(glyphName);
        }

        internal override int SaveMenu(int charCode)
        {
            return _converter.SaveMenu(charCode);
        }

        /// <summary>
        /// The size argument is not passed on. A new extractor is built on each call over the same
        /// converter.
        /// </summary>
        protected override GlyphDefinition PrintBitmap(int charCode, double size, ExtensibleGraphicPath graphicPath)
        {
            GlyphDefinitionExtractor extractor = new GlyphDefinitionExtractor(_converter);
            return extractor.ExtractGlyphDefinitionFromOtfType1Type0(charCode, graphicPath);
        }
    }
}

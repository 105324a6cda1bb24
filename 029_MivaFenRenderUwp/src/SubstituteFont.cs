using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Forwards font queries to an inner StandardFont. SelectFace must run first: until then
    /// standardFont is null and every forwarding member throws NullReferenceException.
    /// </summary>
    internal class SubstituteFont : FontProgram
    {
        private StandardFont standardFont;

        public SubstituteFont()
        {
        }

        internal override OtfEncodingRecordTable[] EncodingRecords
        {
            get
            {
                return standardFont.EncodingRecords;
            }
        }

        internal override string[] GlyphNames
        {
            get
            {
                return standardFont.GlyphNames;
            }
            set
            {
                standardFont.GlyphNames = value;
            }
        }

        internal void SelectFace(string fontName)
        {
            // Each call replaces the inner object, so nothing from an earlier font is kept.
            standardFont = new StandardFont();
            // Only the exact, case-sensitive string with its leading slash matches.
            if (fontName == "/Lucida Console")
            {
                standardFont.SelectFace("/Courier"); // Changed LC to Courier because it doesn't look proper.
            }
            else
            {
                standardFont.SelectFace(fontName);
            }
            // This runs after the inner SelectFace, so whatever GlyphNames that call left is
            // replaced by 256 null entries.
            standardFont.GlyphNames = new string[256];

            // These values are copied from the inner object and are valid only after its
            // SelectFace has run.
            _emSize = standardFont.UnitsPerEm;
            _boundingBox = standardFont.BoundingBox;
        }

        internal CffFontProgram GetCffSubstitute()
        {
            return null;
        }

        internal FontProgramType EncodingType
        {
            get
            {
                return FontProgramType.Type1;
            }
        }

        internal override int GetGlyphIndexByName(string glyphName)
        {
            return standardFont.GetGlyphIndexByName(glyphName);
        }

        internal override int GetGlyphIndex(int code)
        {
            return standardFont.GetGlyphIndex(code);
        }

        protected override GlyphDefinition BuildGlyph(int code, double advWidth, ExtensibleGraphicPath path)
        {
            GlyphProgramDecoder decoder = new GlyphProgramDecoder(standardFont);
            return decoder.BuildGlyph(code, path);
        }
    }
}

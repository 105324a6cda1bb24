using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    // The two members of the font program base class that FontProgram.cs reads and the font
    // programs (Type3Font, ...) override, but that no copy of the part declares.
    internal partial class FontProgram
    {
        /// <summary>
        /// The encoding records of the font's cmap table; null when the font program has none.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] EncodingRecords
        {
            get { return null; }
        }

        /// <summary>
        /// Builds the outline of the glyph for a code (GetGlyph caches the result); null
        /// when the font program draws no outline for it.
        /// </summary>
        protected virtual GlyphDefinition BuildGlyph(int code, double advWidth, ExtensibleGraphicPath path)
        {
            return null;
        }
    }
}

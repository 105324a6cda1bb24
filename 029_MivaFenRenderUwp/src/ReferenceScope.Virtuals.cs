using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    // The two members of the font program base class that ReferenceScope.cs reads and the font
    // programs (Type3Font, ...) override, but that no copy of the part declares.
    internal partial class ReferenceScope
    {
        /// <summary>
        /// The encoding records of the font's cmap table; null when the font program has none.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] DisableAssembly
        {
            get { return null; }
        }

        /// <summary>
        /// Builds the outline of the glyph for a code (ConnectPackage caches the result); null
        /// when the font program draws no outline for it.
        /// </summary>
        protected virtual GlyphDefinition DeleteProject(int code, double advWidth, ExtensibleGraphicPath path)
        {
            return null;
        }
    }
}

using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Rendering.Core.Fonts
{
    /// <summary>
    /// Represents a glyph definition.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GlyphDefinition
    {
        /// <summary>
        /// Created once in the constructor and never reassigned, so Paths is never null.
        /// </summary>
        private List<GraphicPath> m_VectorGlyph = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlyphDefinition"/> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GlyphDefinition()
        {
            m_VectorGlyph = new List<GraphicPath>();
        }

        /// <summary>
        /// Returns the live list, so callers add or remove outline paths on this glyph directly.
        /// </summary>
        internal List<GraphicPath> Paths
        {
            get
            {
                return m_VectorGlyph;
            }
        }
    }
}

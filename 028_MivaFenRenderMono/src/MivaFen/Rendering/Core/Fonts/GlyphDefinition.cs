using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Rendering.Core.Fonts
{
    /// <summary>
    /// Glyph definition.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GlyphDefinition
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so Paths is never null and callers
        /// fill the same list in place.
        /// </summary>
        private List<GraphicPath> paths;

        /// <summary>
        /// Initializes a new instance of a <see cref="GlyphDefinition">GlyphDefinition</see> class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GlyphDefinition()
        {
            paths = new List<GraphicPath>();
        }

        /// <summary>
        /// Exposes the live list rather than a copy, so additions through this property change the
        /// glyph itself.
        /// </summary>
        internal List<GraphicPath> Paths
        {
            get
            {
                return paths;
            }
        }
    }
}

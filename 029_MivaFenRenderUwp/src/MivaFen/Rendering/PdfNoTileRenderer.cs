using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Rendering
{
    /// <summary>
    /// Represents (no-tile) pdf renderer class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfNoTileRenderer : PdfTileRenderer
    {
        /// <summary>
        /// Initializes new instance of the PdfNoTileRenderer class. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfNoTileRenderer() : base(0, 1)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfNoTileRenderer class.
        /// </summary>
        /// <param name="enableRenderingCache">Enables or disables rendering cache.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfNoTileRenderer(bool enableRenderingCache) : base(0, 1, enableRenderingCache)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfNoTileRenderer class using specified rendering cache dictionary.
        /// </summary>
        /// <param name="renderingCache">A dictionary that holds rendering cache. Different renderers may use the same
        /// rendering cache dictionary if the same data need to be used.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfNoTileRenderer(Dictionary<object, object> renderingCache) : base(0, 1, renderingCache)
        {
        }

        /// <summary>
        /// Left empty, so this renderer does nothing at this step for any node or settings.
        /// </summary>
        internal override void RenderNodes(MivaFen.Rendering.Core.PdfRenderNode node, PdfRendererSettings settings)
        {
        }
    }

}

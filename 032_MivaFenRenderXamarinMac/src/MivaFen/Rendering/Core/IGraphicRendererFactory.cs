using System.ComponentModel;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Defines a factory for graphic renderers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGraphicRendererFactory
    {
        /// <summary>
        /// Each call returns a new renderer, giving every render its own drawing state.
        /// </summary>
        IGraphicRenderer CreateRenderer();
    }
}

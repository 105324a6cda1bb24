namespace MivaFen.Rendering.Core
{
    using System.ComponentModel;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Interface which must be implemented by a IGraphicRenderer class in order it can be instancied for multi-threading rendering.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IGraphicRendererFactory
    {
        /// <summary>
        /// Method which creates a renderer instance each rendering rectangle.
        /// </summary>  
        /// <returns>Instance of IGraphicRenderer.</returns>
        IGraphicRenderer CreateRenderer();
    }
}

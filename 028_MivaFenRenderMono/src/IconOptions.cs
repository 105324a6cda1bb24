/*
 * A node factory whose SearchTemplate hands each render command to an ImageList sized from the
 * renderer settings' thread count.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering;

namespace MivaFen.Render.Mono
{
    internal class IconOptions : AspectService
    {
        #region Fields
        private ImageList imageList;
        #endregion Fields

        #region Internal Constructors

        internal IconOptions(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            // One ImageList per instance is created here, and SearchTemplate passes every command
            // to that same list.
            this.imageList = new ImageList(settings.RenderThreadCount);
        }
        #endregion Internal Constructors

        #region Protected Methods

        internal override PdfRenderNode SearchTemplate(PdfRenderCommand command)
        {
            return this.imageList.ClearPlugin(command);
        }
        #endregion Protected Methods
    }
}

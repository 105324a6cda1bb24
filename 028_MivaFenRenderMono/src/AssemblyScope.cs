/*
 * Supplies a FileTable whose render nodes come from one DeviceDictionary, sized by the settings'
 * render thread count. SplitReference passes each command straight to that factory.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class AssemblyScope : FileTable
    {
        #region fields
        private DeviceDictionary nodeFactory = null;
        #endregion

        #region methods
        internal AssemblyScope(PdfTileRenderer renderer, PdfRendererSettings settings)
            : base(renderer, settings)
        {
            // Built once per instance, so every command this table splits goes through the same
            // factory.
            this.nodeFactory = new DeviceDictionary(settings.RenderThreadCount);
        }

        internal override PdfRenderNode SplitReference(PdfRenderCommand command)
        {
            return this.nodeFactory.BatchBuildEditor(command);
        }
        #endregion
    }
}

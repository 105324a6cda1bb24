/*
 * Line renderer whose render nodes come from a DatabaseSet pool built with
 * settings.RenderThreadCount, so each node expects that many releases before it is reused.
 */
namespace MivaFen.Render.Win
{
    using System.Collections.Concurrent;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    
    internal class MethodOptions : LineHelper
    {
        private DatabaseSet nodePool;
        
        internal MethodOptions(PdfTileRenderer renderer, PdfRendererSettings settings) : base(renderer, settings)
        {
            nodePool = new DatabaseSet(settings.RenderThreadCount);
        }
        
        internal override PdfRenderNode AttachPage(PdfRenderCommand command)
        {
            return nodePool.SortTeltanex(command);
        }
    }
}

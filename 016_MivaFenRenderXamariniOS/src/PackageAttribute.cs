/*
 * Per-tile FunctionInfo that hands node creation to an AspectInfo built with the settings'
 * RenderThreadCount; ExitDirectory passes each command straight to it.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PackageAttribute : FunctionInfo
    {
        private AspectInfo nodeFactory;
        internal PackageAttribute(PdfTileRenderer tileRenderer, PdfRendererSettings settings) : base(tileRenderer, settings) { nodeFactory = new AspectInfo(settings.RenderThreadCount); }

        internal override PdfRenderNode ExitDirectory(PdfRenderCommand command) 
        { return nodeFactory.IncreaseDatabase(command); }
    }
}

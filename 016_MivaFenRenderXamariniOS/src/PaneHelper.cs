/*
 * Sends each render command to an ImageList sized by the configured render thread count, and
 * returns the node it produces.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen.Core;

    internal class PaneHelper : EmulatorToken
    {
        private ImageList m_Cache;

        internal PaneHelper(MivaFen.Rendering.PdfTileRenderer ar, MivaFen.Rendering.PdfRendererSettings rpi) : base(ar, rpi)
        {
            m_Cache = new ImageList(rpi.RenderThreadCount);
        }

        internal override Rendering.Core.PdfRenderNode OrderPage(Rendering.Core.PdfRenderCommand cmd)
        {
            // The node comes entirely from the cache's AttachDevice.
            return m_Cache.AttachDevice(cmd);
        }
    }
}

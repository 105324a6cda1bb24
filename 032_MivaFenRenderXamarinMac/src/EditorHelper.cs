/*
 * Serves as a renderer base whose virtual hooks the fill code calls, SelectProcess once per
 * finished scanline and SplitAspect once per colored span. Here every hook is empty,
 * ProcessPackage returns null and InsertPlugin returns its argument, so a subclass overrides only
 * what it needs.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class EditorHelper
    {
        internal BuilderTable currentUrl;

        public EditorHelper()
        {
        }

        internal virtual void SelectProcess(NodeProvider scanline)
        {
        }

        internal virtual void SplitAspect(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
        }

        internal virtual void ExtractStore(
            PdfRenderingSurface surface, 
            int x, 
            int y, 
            int width,
            int height, 
            int offsetX, 
            int offsetY, 
            IMaskRenderingSurface mask, 
            int maskOffset)
        {
        }

        internal virtual IMaskRenderingSurface ProcessPackage()
        {
            return null;
        }

        internal virtual int InsertPlugin(int value)
        {
            return value;
        }
    }
}

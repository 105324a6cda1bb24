/*
 * Base class for pixel-format renderers whose virtual members do nothing or return a neutral
 * value. A subclass overrides only the operations its format supports and does the pixel work
 * through the GroupQueue held in filterID.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class FormList
    {
        internal GroupQueue filterID;
        public FormList()
        {
        }
        internal virtual void CloneActivator(ToolboxDictionary scanline)
        {
        }
        internal virtual void NavigateAssembly(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
        {
        }
        internal virtual void SearchTreeNode(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
        }
        internal virtual IMaskRenderingSurface ConnectPage()
        {
            return null;
        }

        /// <summary>
        /// The base class returns the color unchanged.
        /// </summary>
        internal virtual int FreePane(int color)
        {
            return color;
        }
    }
}

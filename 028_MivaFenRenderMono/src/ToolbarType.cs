/*
 * Pairs a mask surface with a rectangle given by left, top, width and height, and forwards pixel
 * and row lookups to the mask using that rectangle's origin and width. FindContext sets all
 * fields, while the default constructor leaves the mask null, so lookups need FindContext or the
 * other constructor first.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class ToolbarType
    {
        int left;
        int top;
        int width;
        int height;
        internal IMaskRenderingSurface uriMap;

        internal ToolbarType()
        {
            this.left = this.top = this.width = this.height = 0;
            this.uriMap = null;
        } //Constructor

        internal ToolbarType(IMaskRenderingSurface mask, int left, int top, int width, int height)
        {
            this.FindContext(mask, left, top, width, height);
        } //Constructor

        internal int SearchTemplate(int x, int y)
        {
            return this.uriMap. GetIndexForPixel(x, y, this.left, this.top, this.width);
        } //end method 

        internal byte[] ClearBitmap(int y)
        {
            return this.uriMap.GetMaskLine(y, this.top);
        } //end method 

        internal void FindContext(IMaskRenderingSurface mask, int left, int top, int width, int height)
        {
            this.uriMap = mask;
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        } //end method 
    } //Class
}

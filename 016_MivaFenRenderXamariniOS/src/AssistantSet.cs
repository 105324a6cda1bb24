using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// This class provides access to a clip mask used in scan conversion, standard alpha: 255.
    /// The mask is used to modulate the spans of a scan line.
    /// </summary>
    
    internal class AssistantSet
    {
        int originX, originY, width, height;

        internal IMaskRenderingSurface valuesLength;

        internal AssistantSet() 
        {
            // With no mask surface set, calling TestIcon or OpenPlugin dereferences null.
            originX = originY = width = height = 0; 
            valuesLength = null;
        }
        
        internal AssistantSet(IMaskRenderingSurface mask, int originX, int originY, int width, int height)
        {
            ReplaceToolbar(mask, originX, originY, width, height);
        }

        internal int TestIcon(int x, int y)
        {
            return this.valuesLength.GetIndexForPixel(x, y, this.originX,
                this.originY, width);
        }

        internal byte[] OpenPlugin(int line) 
        {
            return this.valuesLength.GetMaskLine(line, originY);
        }

        internal void ReplaceToolbar(IMaskRenderingSurface mask, int originX, int originY, int width, int height)
        {
            this.valuesLength = mask;
            this.originX = originX;
            this.originY = originY;
            this.width = width;
            this.height = height;
        }
    }
}

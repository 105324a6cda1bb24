/*
 * Binds a mask surface to an origin and a width, so callers can fetch a mask line by y and a pixel
 * index within it by x and y. PaneService uses it as a clip mask. The default constructor leaves
 * colorSet null, so TestActivator must supply a mask before either lookup is used.
 */
namespace MivaFen.Render.Mono
{
    
    internal class ResourceSettings
    {
        
        private int originX;

        
        private int originY;

        
        private int width;

        
        private int height;

        
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface colorSet;

        
        internal ResourceSettings()
        {
            originX = 0;
            originY = 0;
            width = 0;
            height = 0;
            colorSet = null;
        }

        
        internal ResourceSettings(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int originX, int originY, int width, int height)
        {
            TestActivator(mask, originX, originY, width, height);
        }

        
        internal int GenerateMenuItem(int x, int y)
        {
            return this.colorSet.GetIndexForPixel(x, y, this.originX, this.originY, width);
        }

        
        /// <summary>
        /// Passes y and originY to GetMaskLine; GenerateMenuItem gives the index into the returned
        /// line.
        /// </summary>
        internal byte[] FindDevice(int y)
        {
            return this.colorSet.GetMaskLine(y, originY);
        }

        
        internal void TestActivator(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int originX, int originY, int width, int height)
        {
            this.colorSet = mask;
            this.originX = originX;
            this.originY = originY;
            this.width = width;
            this.height = height;
        }
    }
}

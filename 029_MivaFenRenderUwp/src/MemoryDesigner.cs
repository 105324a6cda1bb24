/*
 * Pools up to eight mask rendering surfaces for reuse: IncreaseFunction returns a surface to the
 * pool, and LoadDrive hands out the smallest-area surface that fits and removes it, so it is not
 * handed out twice.
 */
#nullable enable
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class MemoryDesigner
    {        
        private readonly HashSet<IMaskRenderingSurface> activeCategory;

        
        internal MemoryDesigner()
        {
            activeCategory = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface? LoadDrive(int activeCategory, int nextLine)
        {
            if (this.activeCategory.Count == 0) 
                return null;
            var endRecord = int.MaxValue;
            IMaskRenderingSurface? finalConvert = null;

            foreach (var maskDataSurface in this.activeCategory)
            {

                int width = maskDataSurface.MaskBounds.Width;
                int height = maskDataSurface.MaskBounds.Height;
                
                // The parameters are the minimum width and height, and strict less-than keeps the
                // first smallest match in set order. For example, asking for 10x10 from 20x5,
                // 12x12 and 30x30 picks 12x12, area 144.
                if (width >= activeCategory && height >= nextLine && width * height < endRecord)
                {                    
                    finalConvert = maskDataSurface;
                    endRecord = width * height;
                }
            }

            if (finalConvert != null) 
                this.activeCategory.Remove(finalConvert);
            return finalConvert;
        }
                
        internal void IncreaseFunction(IMaskRenderingSurface activeCategory)
        {
            // Once eight surfaces are held, further ones are dropped, and the set ignores
            // duplicates.
            if (this.activeCategory.Count < 8) 
                this.activeCategory.Add(activeCategory);
        }

    }
}

/*
 * Pools up to eight mask rendering surfaces for reuse. HideConnection removes and returns the
 * smallest-area pooled surface that meets the requested width and height, and CloseView returns a
 * surface to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Rendering.RenderingSurfaces;
using System.Drawing.Imaging;

namespace MivaFen.Render.Win
{
   internal class SelectionDictionary
    {
       private HashSet<IMaskRenderingSurface> surfaces;

      internal SelectionDictionary()
      {
         surfaces = new HashSet<IMaskRenderingSurface>();
      }

      internal IMaskRenderingSurface HideConnection(int minWidth, int minHeight)
      {
         if (this.surfaces.Count == 0)
         {
            return null;
         }

         // Holds the smallest fitting area so far; starting at int.MaxValue lets the first fit
         // win, and the strict < keeps the first enumerated of equal areas.
         int width = int.MaxValue;
         IMaskRenderingSurface result = null;
         int maskWidth;
         int maskHeight;

         foreach (var item in this.surfaces)
         {
            maskWidth = item.MaskBounds.Width;
            maskHeight = item.MaskBounds.Height;

            if (maskWidth >= minWidth && maskHeight >= minHeight && maskWidth * maskHeight < width)
            {
               result = item;

               width = maskWidth * maskHeight;
            }
         }

         // Null means nothing was large enough, and the pool is then left unchanged.
         if (result != null)
         {
            this.surfaces.Remove(result);
         }

         return result;
      }

      internal void CloseView(IMaskRenderingSurface surface)
      {
            const int MaxCachedSurfaces = 8;

         // At eight surfaces, further ones are not kept; the HashSet also ignores a surface that
         // is already present.
         if (this.surfaces.Count < MaxCachedSurfaces)
         {
            this.surfaces.Add(surface);
         }
      }
    }
}

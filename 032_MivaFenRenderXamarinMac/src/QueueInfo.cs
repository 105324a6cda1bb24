/*
 * Keeps a pool of at most eight mask rendering surfaces for reuse. ReplaceView hands out and
 * removes the smallest-area surface whose mask bounds meet both minimums, or returns null when
 * none fits. SplitAddin returns a surface to the pool.
 */
using System.Collections.Generic;

using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class QueueInfo
  {
    private HashSet<IMaskRenderingSurface> surfaces;

    internal QueueInfo()
    {
      surfaces = new HashSet<IMaskRenderingSurface>();
    }

    internal IMaskRenderingSurface ReplaceView(int minWidth, int minHeight)
    {
      if (this.surfaces.Count == 0)
        return null;

      int minSize = int.MaxValue;
      IMaskRenderingSurface surface = null;
      int width, height;
      foreach (IMaskRenderingSurface s in this.surfaces)
      {
        width = s.MaskBounds.Width;
        height = s.MaskBounds.Height;

        // The strict less-than keeps the first of several equal-area fits in the set's enumeration
        // order.
        if (width >= minWidth && height >= minHeight && width * height < minSize)
        {
          surface = s;
          minSize = width * height;
        }
      }

      bool result = surface == null ? false : this.surfaces.Remove(surface);
      return surface;
    }

    internal void SplitAddin(IMaskRenderingSurface surface)
    {
      // A full pool drops the surface, and the set ignores one that is already present.
      if (this.surfaces.Count < 8)
      {
        bool result = this.surfaces.Add(surface);
      }
    }
  }
}

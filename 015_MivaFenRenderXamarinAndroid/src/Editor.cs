/*
 * Keeps a small pool of mask rendering surfaces for reuse. TestDialog adds a surface while fewer
 * than 8 are held. UpdateCondition removes and returns the smallest-area surface at least minWidth
 * by minHeight, or null when none fits.
 */
namespace MivaFen.Render.Xamarin.Android
{
  using System.Collections.Generic;

  using Rendering.RenderingSurfaces;

  internal class Editor
  {
    private HashSet<IMaskRenderingSurface> surfaces;

    internal Editor()
    {
      this.surfaces = new HashSet<IMaskRenderingSurface>();
    }

    internal IMaskRenderingSurface UpdateCondition(int minWidth, int minHeight)
    {
      if (this.surfaces.Count == 0)
      {
        return null;
      }

      // width holds the smallest qualifying area found so far; only a strictly smaller area
      // replaces the current pick.
      var width = int.MaxValue;

      IMaskRenderingSurface result = null;

      int surfaceWidth;
      int surfaceHeight;

      foreach (var surface in this.surfaces)
      {
        surfaceWidth = surface.MaskBounds.Width;
        surfaceHeight = surface.MaskBounds.Height;

        if (surfaceWidth >= minWidth && surfaceHeight >= minHeight)
        {
          if (surfaceWidth * surfaceHeight < width)
          {
            result = surface;
            width = surfaceWidth * surfaceHeight;
          }
        }
      }

      if (result != null)
      {
        var x = this.surfaces.Remove(result);
      }

      return result;
    }

    internal void TestDialog(IMaskRenderingSurface surface)
    {
      if (this.surfaces.Count < 8)
      {
        this.surfaces.Add(surface);
      }
    }
  }
}

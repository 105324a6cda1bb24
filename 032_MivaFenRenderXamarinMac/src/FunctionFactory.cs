/*
 * Keeps a reuse pool of at most eight mask rendering surfaces. BuildPlugin hands a surface back to
 * the pool. AllocateStore removes and returns the smallest pooled surface that fits the request,
 * or null if none fits.
 */
namespace MivaFen.Render.Xamarin.Mac
{                                
  using System.Collections.Generic;
  using MivaFen.Rendering.RenderingSurfaces;

  internal class FunctionFactory
  {
    #region Fields

    private HashSet<IMaskRenderingSurface> surfacePool;

    #endregion

    #region Constructors

    internal FunctionFactory()
    {
      this.surfacePool = new HashSet<IMaskRenderingSurface>();
    }
    #endregion

    #region Methods
       
    internal IMaskRenderingSurface AllocateStore(int minWidth, int minHeight)
    {
      if (this.surfacePool.Count == 0)
        return null;

      int pixelN = int.MaxValue;

      IMaskRenderingSurface result = null;

      foreach (IMaskRenderingSurface item in this.surfacePool)
      {
        int width = item.MaskBounds.Width;
        int height = item.MaskBounds.Height;

        // Keeps the fitting surface with the least area. For a 40x40 request with 100x100 and
        // 50x60 pooled, 50x60 wins because 3000 < 10000.
        if (width >= minWidth && height >= minHeight && width*height < pixelN)
        {
          result = item;
          pixelN = width * height;
        }
      }
      if (result != null)
      {
        // Removal gives the caller sole use of the surface until it comes back through
        // BuildPlugin.
        this.surfacePool.Remove(result);
      }
     
      return result;
    }

    internal void BuildPlugin(IMaskRenderingSurface surface)
    {
      // Once eight surfaces are held, extra surfaces are dropped. Because the pool is a set,
      // adding one already in it changes nothing.
      if (this.surfacePool.Count < 8)
      {
        this.surfacePool.Add(surface);
      }
    }
    #endregion
  }
}

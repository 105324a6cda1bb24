/*
 * Keeps a pool of at most eight mask rendering surfaces for reuse. Surfaces are added by the
 * registration method, and the lookup removes and returns the best-fitting one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
    internal class LineAttribute
    {
        #region Fields

        private HashSet<Rendering.RenderingSurfaces.IMaskRenderingSurface> nodeCount;

        #endregion

        #region Constructors

        internal LineAttribute()
        {
            nodeCount = new HashSet<Rendering.RenderingSurfaces.IMaskRenderingSurface>();
        }

        #endregion

        #region Methods

        internal Rendering.RenderingSurfaces.IMaskRenderingSurface ProcessConfig(int nodeCount, int colorHeader)
        {
            if (this.nodeCount.Count == 0)
            {
                return null;
            }

            var limit = int.MaxValue;
            Rendering.RenderingSurfaces.IMaskRenderingSurface graphic = null;
            int width, height;

            foreach (var target in this.nodeCount)
            {
                width = target.MaskBounds.Width;
                height = target.MaskBounds.Height;

                // Best fit: a surface must cover both requested dimensions, and the smallest area
                // wins. For example, asking 100x50 from 120x60 and 200x200 picks 120x60, since
                // 7200 < 40000.
                if (width >= nodeCount && height >= colorHeader && width * height < limit)
                {
                    graphic = target;
                    limit = width * height;
                }
            }

            if (graphic != null)
            {
                // A taken surface leaves the pool, so it is not handed to a second caller until it
                // is registered again.
                this.nodeCount.Remove(graphic);
            }

            return graphic;
        }

        internal void RegisterRegistry(Rendering.RenderingSurfaces.IMaskRenderingSurface nodeCount)
        {
            // Past eight entries, new surfaces are dropped; the HashSet also ignores duplicates.
            if (this.nodeCount.Count < 8)
            {
                this.nodeCount.Add(nodeCount);
            }
        }

        #endregion
    }
}

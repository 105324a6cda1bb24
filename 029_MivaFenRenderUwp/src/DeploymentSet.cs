using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Small pool of reusable mask surfaces, capped at 8 entries.
    /// </summary>
    class DeploymentSet
    {
        private HashSet<IMaskRenderingSurface> syncObjectInstance;

        internal DeploymentSet()
        {
            this.syncObjectInstance = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Returns the smallest pooled surface at least the requested width by height, or null, and
        /// removes it from the pool so it cannot be handed out twice.
        /// </summary>
        internal IMaskRenderingSurface FindTeltanex(int syncObjectInstance, int containerInitialized)
        {
            if (this.syncObjectInstance.Count == 0)
            {
                return null;
            }

            int num3 = int.MaxValue;
            IMaskRenderingSurface maskRenderingSurface = null;
            using (HashSet<IMaskRenderingSurface>.Enumerator enumerator = this.syncObjectInstance.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IMaskRenderingSurface item = enumerator.Current;
                    int width = item.MaskBounds.Width;
                    int height = item.MaskBounds.Height;
                    // Best fit by area: for a 100x50 request, a 120x60 surface (7200) wins over a
                    // 200x50 one (10000).
                    if ((width >= syncObjectInstance) && (height >= containerInitialized) && ((width * height) < num3))
                    {
                        maskRenderingSurface = item;
                        num3 = width * height;
                    }
                }
            }

            if (maskRenderingSurface != null)
            {
                bool flag = this.syncObjectInstance.Remove(maskRenderingSurface);
            }

            return maskRenderingSurface;
        }

        internal void Rebuild(IMaskRenderingSurface syncObjectInstance)
        {
            // Surfaces offered once the pool holds 8 are dropped; a surface already in the set is
            // not added again.
            if (this.syncObjectInstance.Count < 8)
            {
                bool flag = this.syncObjectInstance.Add(syncObjectInstance);
            }
        }
    }
}

using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    ///<summary>A small pool of reusable mask surfaces.</summary>
    internal class NetworkService
    {


        ///<summary>Initializes a new instance of the <see cref="NetworkService" /> class.</summary>
        internal NetworkService()
        {
            this.masks = new HashSet<IMaskRenderingSurface>();
        }

        private HashSet<IMaskRenderingSurface> masks;

        ///<summary>Takes the smallest pooled mask that is at least the given size out of the pool.</summary>
        ///<param name = "minWidth">The minimum width.</param>
        ///<param name = "minHeight">The minimum height.</param>
        ///<returns>The mask, or null if none fits.</returns>
        internal IMaskRenderingSurface ShowPage(int minWidth, int minHeight)
        {
            if (this.masks.Count == 0)
                return null;

            // Despite the name, this holds the smallest qualifying area found so far.
            var maxArea = int.MaxValue;
            IMaskRenderingSurface maxParent = null;

            foreach (IMaskRenderingSurface mask in this.masks)
            {
                var width = mask.MaskBounds.Width;
                var height = mask.MaskBounds.Height;

                if (width >= minWidth && height >= minHeight)
                {
                    // The product is computed in int, so surfaces larger than about 46340 by 46340
                    // would overflow.
                    if (width * height < maxArea)
                    {
                        maxParent = mask;
                        maxArea = width * height;
                    }
                }
            }

            // The chosen mask leaves the pool, so it cannot be handed out twice until it is
            // returned.
            if (maxParent != null)
                this.masks.Remove(maxParent);

            return maxParent;
        }

        ///<summary>Returns a mask to the pool if the pool is not full.</summary>
        ///<param name = "mask">The mask.</param>
        internal void ListPlugin(IMaskRenderingSurface mask)
        {
            // The pool holds at most eight masks; extras are dropped rather than kept, and adding
            // the same instance twice has no effect.
            if (this.masks.Count < 8)
                this.masks.Add(mask);
        }
    }
}

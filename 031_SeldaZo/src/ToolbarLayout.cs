/*
 * Keeps a small pool of reusable mask rendering surfaces: EditEditor puts a surface into the pool,
 * and BatchBuildDisk takes out the best-fitting one for a requested width and height.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ToolbarLayout
    {
        internal ToolbarLayout()
        {
            this.nextPath = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// The best fit is the smallest-area surface whose width and height both reach the request,
        /// and ties keep the first one enumerated. For a 100x50 request, 120x60 (area 7200) beats
        /// 300x300, and 200x40 is too short. The chosen surface leaves the pool; null means the
        /// pool is empty or nothing fits.
        /// </summary>
        internal IMaskRenderingSurface BatchBuildDisk(int nextPath, int userDataHeader)
        {
            if (this.nextPath.Count == 0)
            {
                return null;
            }
            int smallestArea = int.MaxValue;
            IMaskRenderingSurface bestSurface = null;
            using (HashSet<IMaskRenderingSurface>.Enumerator enumerator = this.nextPath.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IMaskRenderingSurface surface = enumerator.Current;
                    int width = surface.MaskBounds.Width;
                    int height = surface.MaskBounds.Height;
                    if (width >= nextPath && height >= userDataHeader && width * height < smallestArea)
                    {
                        bestSurface = surface;
                        smallestArea = width * height;
                    }
                }
            }
            if (bestSurface != null)
            {
                this.nextPath.Remove(bestSurface);
            }
            return bestSurface;
        }

        /// <summary>
        /// The pool holds at most eight surfaces; extra ones are dropped, and a surface already
        /// held is not added again.
        /// </summary>
        internal void EditEditor(IMaskRenderingSurface nextPath)
        {
            if (this.nextPath.Count < 8)
            {
                this.nextPath.Add(nextPath);
            }
        }

        private HashSet<IMaskRenderingSurface> nextPath;
    }
}

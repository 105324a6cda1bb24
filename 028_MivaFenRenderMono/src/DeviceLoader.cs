/*
 * Keeps a small pool of reusable mask surfaces. FindCommand puts a surface into the pool, and
 * FindBuilder takes out the surface that best fits a requested size. A surface handed out by
 * FindBuilder stays out of the pool until it is passed to FindCommand again.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class DeviceLoader
    {
        /// <summary>
        /// Being a set, adding the same surface twice keeps only one entry.
        /// </summary>
        private HashSet<IMaskRenderingSurface> rootPath;

        internal DeviceLoader()
        {
            this.rootPath = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface FindBuilder(int width, int height)
        {
            if (this.rootPath.Count == 0)
            {
                return null;
            }

            int area = int.MaxValue;
            IMaskRenderingSurface result = null;

            int cwidth, cheight;

            foreach (IMaskRenderingSurface item in this.rootPath)
            {
                cwidth = item.MaskBounds.Width;
                cheight = item.MaskBounds.Height;

                // Best fit means the smallest area that covers the request: for 100x50, surfaces
                // of 120x60 (7200) and 200x50 (10000) both fit, and 120x60 wins. On a tie, the
                // surface met first in set order is kept.
                if (cwidth >= width && cheight >= height)
                {
                    if (cwidth * cheight < area)
                    {
                        result = item;
                        area = cwidth * cheight;
                    }
                }
            }

            if (result != null)
            {
                this.rootPath.Remove(result);
            }

            return result;
        }

        internal void FindCommand(IMaskRenderingSurface surface)
        {
            // At most eight surfaces are held, and any surface offered beyond that is not stored.
            if (this.rootPath.Count < 8)
            {
                this.rootPath.Add(surface);
            }
        }
    }
}

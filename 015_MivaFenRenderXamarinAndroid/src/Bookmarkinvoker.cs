/*
 * Keeps a small pool of spare mask surfaces: NavigateMenuItem returns one to the pool, and
 * OpenNode takes out the smallest-area surface at least as big as the requested width and height.
 */
using Android.Graphics;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class BookmarkInvoker
    {
        private HashSet<IMaskRenderingSurface> versionCache;

        internal BookmarkInvoker()
        {
            versionCache = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface OpenNode(int versionCache, int rootContainer)
        {
            if (this.versionCache.Count == 0)
            {
                return null;
            }

            int minSizeArea = int.MaxValue;
            IMaskRenderingSurface result = null;

            int width, height;
            foreach (IMaskRenderingSurface surface in this.versionCache)
            {
                width = surface.MaskBounds.Width;
                height = surface.MaskBounds.Height;

                // The parameter versionCache shadows the field and is the minimum width; asking
                // for 100x50 from 120x60 (area 7200) and 200x200 picks 120x60.
                if (width >= versionCache && height >= rootContainer && (width * height) < minSizeArea)
                {
                    result = surface;
                    minSizeArea = width * height;
                }
            }

            if (result != null)
            {
                // The chosen surface leaves the pool, so it cannot be handed out twice.
                this.versionCache.Remove(result);
            }

            return result;
        }

        internal void NavigateMenuItem(IMaskRenderingSurface versionCache)
        {
            // Once eight surfaces are held, further ones are dropped.
            if (this.versionCache.Count < 8)
            {
                this.versionCache.Add(versionCache);
            }
        }

    }
}

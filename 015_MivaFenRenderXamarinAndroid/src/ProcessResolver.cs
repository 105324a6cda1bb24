/*
 * Keeps a small pool of reusable mask rendering surfaces. SelectSymbol takes out the best-fitting
 * surface for a requested width and height, and ResolvePage puts surfaces back.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android {
    internal class ProcessResolver {
        /// <summary>
        /// Pooled surfaces; the HashSet ignores a surface that is already pooled.
        /// </summary>
        private HashSet<IMaskRenderingSurface> currentWindow;
        internal ProcessResolver() {
            currentWindow = new HashSet<IMaskRenderingSurface>();
        }
        internal IMaskRenderingSurface SelectSymbol(int currentWindow, int managerLength) {
            if (this.currentWindow.Count == 0) {
                return null;
            }
            int maxHeapSize = int.MaxValue;
            IMaskRenderingSurface target = null;
            int width, heigth;
            // We look for the smallest surface that is at least as large as the requested size.
            foreach (IMaskRenderingSurface item in this.currentWindow) {
                width = item.MaskBounds.Width;
                heigth = item.MaskBounds.Height;
                // The first argument is the minimum width and the second the minimum height. For a
                // 100x50 request, a 120x60 surface (area 7200) beats a 200x50 one (area 10000).
                if (width >= currentWindow && heigth >= managerLength && width * heigth < maxHeapSize) {
                    target = item;
                    maxHeapSize = width * heigth;
                }
            }
            if (target != null) {
                // The chosen surface leaves the pool, so it is not handed out twice until it is
                // returned.
                this.currentWindow.Remove(target);
            }
            return target;
        }
        internal void ResolvePage(IMaskRenderingSurface currentWindow) {
            // Returned surfaces beyond eight are dropped, which keeps the pool from growing
            // without limit.
            if (this.currentWindow.Count < 8) {
                this.currentWindow.Add(currentWindow);
            }
        }
    }
}

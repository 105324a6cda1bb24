/*
 * Pools up to eight mask rendering surfaces for reuse. ExtractPlugin puts a surface back into the
 * pool, and AttachNetwork takes out the smallest one that fits.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

/* rendering abstraction for pdf library */

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PageType
    {
        private HashSet<IMaskRenderingSurface> timerList;

        internal PageType()
        {
            timerList = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Takes out the smallest-area surface that is at least as wide and as tall as requested.
        /// For a 100x50 request, a 120x60 surface (7200) beats a 200x50 one (10000). Returns null
        /// when the pool is empty or no surface fits.
        /// </summary>
        internal IMaskRenderingSurface AttachNetwork(int saveSymbol, int splitTextFile)
        {
            if (timerList.Count == 0x0) return null;

            int selectMethod = int.MaxValue;

            IMaskRenderingSurface deployActivity = null;

            foreach (IMaskRenderingSurface registerActivator in timerList)
            {
                int sortNode = registerActivator.MaskBounds.Width, uncheckQueue = registerActivator.MaskBounds.Height;

                if (sortNode >= saveSymbol)

                    if (uncheckQueue >= splitTextFile && sortNode * uncheckQueue < selectMethod)
                    {
                        deployActivity = registerActivator;
                        selectMethod = sortNode * uncheckQueue;
                    }
            }

            if (deployActivity != null)
                timerList.Remove(deployActivity);

            return deployActivity;
        }

        /// <summary>
        /// Surfaces offered once eight are held are dropped, and adding one that is already pooled
        /// changes nothing.
        /// </summary>
        internal void ExtractPlugin(IMaskRenderingSurface saveSymbol)
        {
            if (timerList.Count < 0x8)
                timerList.Add(saveSymbol);
        }
    }
}

/*
 * Keeps a pool of at most eight mask surfaces for reuse. ShowComponent hands out and removes the
 * smallest-area surface that is at least as large as asked, or returns null when none fits.
 * FormatMemory puts a surface back unless the pool already holds eight, in which case the surface
 * is not kept.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    #region Class ServerContext

    internal class ServerContext
    {
        #region Fields

        private HashSet<IMaskRenderingSurface> surfaces;

        #endregion

        #region Constructors

        internal ServerContext()
        {
            surfaces = new HashSet<IMaskRenderingSurface>();
        }

        #endregion

        #region Methods

        internal IMaskRenderingSurface ShowComponent(int minWidth, int minHeight)
        {
            if (surfaces.Count == 0)
            {
                return null;
            }

            int area = int.MaxValue;
            IMaskRenderingSurface value = null;

            foreach (var member in surfaces)
            {
                int width = member.MaskBounds.Width;
                int height = member.MaskBounds.Height;

                // Strict less-than keeps the first of equal-area fits in enumeration order.
                // Example: for a request of 60 by 40, a 100 by 50 surface (area 5000) beats an 80
                // by 80 one (area 6400).
                if (width >= minWidth && height >= minHeight && (width * height) < area)
                {
                    value = member;
                    area = width * height;
                }
            }

            if (value != null)
            {
                bool result = surfaces.Remove(value);
            }

            #region Return found value.

            return value;

            #endregion
        }

        internal void FormatMemory(IMaskRenderingSurface surface)
        {
            if (surfaces.Count < 8)
            {
                bool result = surfaces.Add(surface);
            }
        }

        #endregion
    }
    #endregion
}

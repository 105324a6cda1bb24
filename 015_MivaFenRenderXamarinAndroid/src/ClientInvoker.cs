/*
 * Keeps a pool of at most eight mask rendering surfaces and hands back the smallest one that fits
 * a requested size, taking it out of the pool until it is published again.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    class ClientInvoker
    {
        HashSet<IMaskRenderingSurface> _surfaces;

        internal ClientInvoker()
        {
            _surfaces = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Returns null when the pool is empty or when no surface has both width &gt;= width and
        /// height &gt;= height. Ties in area keep the first surface met in set order, because the
        /// comparison is strict.
        /// </summary>
        internal IMaskRenderingSurface UpdateView(int width, int height)
        {
            if (_surfaces.Count == 0)
            {
                return null;
            }

            int optorSize = int.MaxValue;
            IMaskRenderingSurface retVal = null;

            foreach (IMaskRenderingSurface ms in _surfaces)
            {
                int ssw = ms.MaskBounds.Width;
                int ssh = ms.MaskBounds.Height;

                if (ssw >= width)
                {
                    if (ssh >= height)
                    {
                        if (ssw * ssh < optorSize)
                        {
                            optorSize = ssw * ssh;
                            retVal = ms;
                        }
                    }
                }
            }

            if (retVal != null)
            {
                _surfaces.Remove(retVal);
            }

            return retVal;
        }

        internal void PublishDialog(IMaskRenderingSurface surface)
        {
            // With eight surfaces already pooled, the surface is dropped; adding one that is
            // already present leaves the set unchanged.
            if (_surfaces.Count < 8)
            {
                bool retVal = _surfaces.Add(surface);
            }
        }
    }
}

/*
 * Keeps a small pool of mask surfaces. Callers hand surfaces back with SaveStub, and OrderProcess
 * later takes out the smallest one that is large enough.
 */
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class DomainEventArgs
    {
        /// <summary>
        /// The pool is a set, so adding a surface it already holds changes nothing.
        /// </summary>
        readonly HashSet<IMaskRenderingSurface> addressDisposed;

        internal DomainEventArgs()
        {
            addressDisposed = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Picks the fitting surface with the least area and removes it from the pool. For example,
        /// with 10x10 and 20x20 held, a 5x5 request takes the 10x10 (area 100). Returns null if
        /// none fits.
        /// </summary>
        internal IMaskRenderingSurface OrderProcess(int minWidth, int minHeight)
        {
            if (this.addressDisposed.Count == 0)
            {
                return null;
            }

            var min = int.MaxValue;
            IMaskRenderingSurface chosen = null;

            foreach (var item in this.addressDisposed)
            {
                var w = item.MaskBounds.Width;
                var h = item.MaskBounds.Height;

                if (w >= minWidth && h >= minHeight)
                {
                    var px = w * h;

                    // Because the test is strictly less-than, the first of several equal-area
                    // candidates in the set's enumeration order is kept.
                    if (px < min)
                    {
                        chosen = item;
                        min = px;
                    }
                }
            }

            if (chosen != null)
            {
                this.addressDisposed.Remove(chosen);
            }

            return chosen;
        }

        internal void SaveStub(IMaskRenderingSurface surface)
        {
            // The pool holds at most eight surfaces; further ones are not kept.
            if (this.addressDisposed.Count < 8)
            {
                this.addressDisposed.Add(surface);
            }
        }
    }
}

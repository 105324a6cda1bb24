/*
 * Keeps a pool of at most eight mask surfaces for reuse. Surfaces handed back are stored, and a
 * request for a minimum size removes and returns the smallest stored surface that fits, or null if
 * none does.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    class ProcessDictionary
    {
        HashSet<IMaskRenderingSurface> currentOutput;

        internal ProcessDictionary()
        {
            this.currentOutput = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// Picks the smallest fitting area. For a 10x10 request, a 12x10 surface (120) beats a
        /// 20x20 (400), and a 9x50 never fits. Ties keep whichever the set yields first.
        /// </summary>
        internal IMaskRenderingSurface CloneCondition(int currentOutput, int containerEnabled)
        {
            if (this.currentOutput.Count == 0) return null;

            int best = Int32.MaxValue;
            IMaskRenderingSurface returnValue = null;

            foreach (IMaskRenderingSurface item in this.currentOutput)
            {
                int width = item.MaskBounds.Width;
                int height = item.MaskBounds.Height;
                if (width >= currentOutput && height >= containerEnabled && width * height < best)
                {
                    returnValue = item;
                    best = width * height;
                }
            }

            if (returnValue != null)
            {
                this.currentOutput.Remove(returnValue);
            }

            return returnValue;
        }

        internal void UnregisterView(IMaskRenderingSurface currentOutput)
        {
            // Once eight are stored, further surfaces are dropped, and re-adding a stored one
            // changes nothing.
            if (this.currentOutput.Count < 8)
            {
                this.currentOutput.Add(currentOutput);
            }
        }
    }
}

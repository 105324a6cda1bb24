/*
 * Keeps a small pool of mask rendering surfaces for reuse. Callers take the smallest surface that
 * fits a requested size, and hand surfaces back, up to eight at a time.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using System.Collections.Generic;
namespace MivaFen.Render.Win
{
    internal class DeploymentScope
    {
        /// <summary>
        /// Pooled surfaces. Because this is a set, handing back the same surface twice stores it
        /// once.
        /// </summary>
        private HashSet<IMaskRenderingSurface> previousMessage;

        internal DeploymentScope()
        {
            this.previousMessage = new HashSet<IMaskRenderingSurface>();
        }

        internal IMaskRenderingSurface RebuildEmulator(int minWidth, int minHeight)
        {
            if (this.previousMessage.Count == 0)
            {
                return null;
            }

            // Example: with 10x10 and 20x20 pooled and an 8x8 request, both fit and the 10x10 wins
            // with area 100. On equal areas, the first one enumerated is kept.
            int smallestArea = int.MaxValue;
            IMaskRenderingSurface bestMatch = null;

            int width, height;
            foreach (IMaskRenderingSurface item in this.previousMessage)
            {
                width = item.MaskBounds.Width;
                height = item.MaskBounds.Height;

                if (width >= minWidth && height >= minHeight && width * height < smallestArea)
                {
                    bestMatch = item;
                    smallestArea = width * height;
                }
            }

            if (bestMatch != null)
            {
                // The match leaves the pool until ReplaceReference returns it.
                this.previousMessage.Remove(bestMatch);
            }

            return bestMatch;
        }

        internal void ReplaceReference(IMaskRenderingSurface surface)
        {
            // Once eight surfaces are pooled, any further surface is dropped.
            if (this.previousMessage.Count < 8)
            {
                this.previousMessage.Add(surface);
            }
        }
    }
}

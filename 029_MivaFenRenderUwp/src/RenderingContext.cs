/*
 * Keeps clipping state for rendering. ClientQueue holds a clip mask with its bounds and a second
 * mask, and combines them into an effective mask and bounds. RebuildResource and ReplaceAspect
 * change those inputs and then call EditContext to recombine them, while back-to-back appending
 * calls union masks instead of intersecting bounds. NodeToken keeps a small pool of mask surfaces
 * and hands out the smallest one that fits a requested size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Primitives;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Graphics.Text;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class ClientQueue
    {
        /// <summary>
        /// nameMap and currentHandler are the derived effective bounds and mask, rebuilt from
        /// pathMap, containerInstance and handlerList.
        /// </summary>
        internal BoundingBox nameMap;
        internal IMaskRenderingSurface currentHandler;
        internal IMaskRenderingSurface containerInstance;
        internal BoundingBox pathMap;
        internal IMaskRenderingSurface handlerList;
        internal bool timerList;

        internal ClientQueue()
        {
        }

        /// <summary>
        /// Copies references only, so the copy shares the same surface objects as the source.
        /// </summary>
        internal ClientQueue(ClientQueue source)
        {
            this.nameMap = source.nameMap;
            currentHandler = source.currentHandler;
            containerInstance = source.containerInstance;
            pathMap = source.pathMap;
            handlerList = source.handlerList;
            timerList = source.timerList;
        }

        internal void RebuildResource(IMaskRenderingSurface mask, BoundingBox bounds, bool append)
        {
            bool handlersChanged = true;

            // The new mask is unioned into the existing clip only when the previous call also
            // appended; otherwise the clip bounds are narrowed by intersection.
            if (timerList && append)
            {
                LoadRegistry(mask);
            }
            else
            {
                pathMap = BoundingBox.Intersect(pathMap, bounds);

                // An empty intersection, where width or height is zero or less, drops the clip
                // mask entirely.
                if (pathMap.X2 > pathMap.X1 && pathMap.Y2 > pathMap.Y1)
                {
                    this.containerInstance = mask;
                }
                else
                {
                    this.containerInstance = null;
                }

                // With no clip mask but an existing effective mask, that mask is trimmed to the
                // new bounds in place and recombining is skipped.
                if (this.containerInstance == null && this.currentHandler != null)
                {
                    this.currentHandler = this.currentHandler.Extract(pathMap);
                    this.nameMap = pathMap;
                    handlersChanged = false;
                }
            }

            timerList = append;

            if (handlersChanged)
            {
                EditContext();
            }
        }

        internal void ReplaceAspect(IMaskRenderingSurface mask)
        {
            // Recombining is skipped only when the old and new masks are both null, since nothing
            // would change.
            bool handlersChanged = handlerList != null || mask != null;
            handlerList = mask;

            if (handlersChanged)
            {
                EditContext();
            }
        }

        internal void LoadRegistry(IMaskRenderingSurface mask)
        {
            if (containerInstance != null)
            {
                containerInstance = containerInstance.Union(containerInstance, mask);
                // A union can widen the clip, so the bounds are read back from the merged surface.
                pathMap = (containerInstance as PdfRenderingSurface).Bounds;
            }
        }

        private void EditContext()
        {
            if (containerInstance != null && handlerList != null)
            {
                var intersect = BoundingBox.Intersect(pathMap, (handlerList as PdfRenderingSurface).Bounds);

                // For example, clip bounds spanning 0 to 100 and second-mask bounds spanning 150
                // to 200 give zero width, so the clip mask is used unaltered.
                if (intersect.Width > 0 && intersect.Height > 0)
                {
                    currentHandler = containerInstance.Merge(handlerList, intersect);
                }
                else
                {
                    currentHandler = containerInstance;
                }

                nameMap = pathMap;
                return;
            }

            if (containerInstance != null)
            {
                currentHandler = containerInstance;
                nameMap = pathMap;
            }
            else if (handlerList != null)
            {
                // With no clip mask, the second mask is expanded to cover the clip bounds.
                nameMap = pathMap;
                currentHandler = handlerList.Expand(nameMap);
            }
            else
            {
                nameMap = pathMap;
                currentHandler = null;
            }
        }
    }

    internal class NodeToken
    {
        private HashSet<IMaskRenderingSurface> pool;

        internal NodeToken()
        {
            pool = new HashSet<IMaskRenderingSurface>();
        }

        /// <summary>
        /// For example, with pooled 10x10, 20x5 and 30x30 surfaces, a 15x4 request skips 10x10 and
        /// takes 20x5 (area 100, below 900). Equal areas keep whichever the set enumerates first.
        /// </summary>
        internal IMaskRenderingSurface DisconnectActivity(int minWidth, int minHeight)
        {
            if (this.pool.Count == 0)
            {
                return null;
            }

            int smallestArea = Int32.MaxValue;
            IMaskRenderingSurface result = null;

            foreach (IMaskRenderingSurface item in this.pool)
            {
                int width = item.MaskBounds.Width;
                int height = item.MaskBounds.Height;

                if (width >= minWidth && height >= minHeight && width * height < smallestArea)
                {
                    result = item;
                    smallestArea = width * height;
                }
            }

            if (result != null)
            {
                this.pool.Remove(result);
            }

            return result;
        }

        internal void ShowDirectory(IMaskRenderingSurface surface)
        {
            // Caps the pool at eight surfaces and drops any extra. A surface already in the set is
            // not added twice.
            if (this.pool.Count < 8)
            {
                this.pool.Add(surface);
            }
        }
    }
}

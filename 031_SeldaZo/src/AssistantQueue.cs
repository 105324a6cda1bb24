/*
 * Tracks the current clip as a hard clip surface (rootMask, with its box in rootBounds) plus an
 * optional soft mask, and keeps the combined result in mask with its box in bounds.
 * PublishPartition narrows or unions the clip and QuoteEmulator replaces the soft mask. Both then
 * usually call AddPackage, which rebuilds mask and bounds from rootMask, rootBounds and softMask.
 * The copy constructor copies the surface references, so a saved state and its copy share the same
 * surface objects until a field is reassigned.
 */
using System.Linq;
using System.Windows;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Clipping state.
    /// </summary>
    internal class AssistantQueue
    {
        /// <summary>
        /// Box of the combined mask. It is only ever set to the current rootBounds, by AddPackage
        /// or by PublishPartition's extract path.
        /// </summary>
        internal BoundingBox bounds;

        /// <summary>
        /// Root mask.
        /// </summary>
        internal IMaskRenderingSurface rootMask;

        /// <summary>
        /// Mask.
        /// </summary>
        internal IMaskRenderingSurface mask;

        /// <summary>
        /// Surface bounds.
        /// </summary>
        internal BoundingBox rootBounds;

        /// <summary>
        /// Soft mask.
        /// </summary>
        internal IMaskRenderingSurface softMask;

        /// <summary>
        /// Mask root.
        /// </summary>
        internal bool maskRoot;

        /// <summary>
        /// Initializes a clipping state.
        /// </summary>
        internal AssistantQueue()
        {
        }

        /// <summary>
        /// Initializes a clipping state.
        /// </summary>
        /// <param name="source">Copy of the source state.</param>
        internal AssistantQueue(AssistantQueue source)
        {
            // The surface fields are interface references, so source and this state point to the
            // same surface objects afterwards.
            bounds = source.bounds;
            mask = source.mask;
            rootMask = source.rootMask;
            rootBounds = source.rootBounds;
            softMask = source.softMask;
            maskRoot = source.maskRoot;
        }

        /// <summary>
        /// Clip.
        /// </summary>
        /// <param name="clip">Clip.</param>
        /// <param name="clipBounds">Clip bounds.</param>
        /// <param name="maskRoot">Mask root.</param>
        internal void PublishPartition(IMaskRenderingSurface clip, BoundingBox clipBounds, bool maskRoot)
        {
            // flag stays true unless the clip becomes empty while a combined mask exists. In that
            // case the existing mask is cut down directly and AddPackage is skipped.
            bool flag = true;

            // When both the stored and the new maskRoot are true, the clip is united into the
            // current root mask instead of narrowing it.
            if (this.maskRoot & maskRoot)
            {
                ClearView(clip);
            }
            else
            {
                // Otherwise the clip only narrows. For example, rootBounds (0,0)-(100,100) and
                // clipBounds (50,50)-(150,150) give (50,50)-(100,100), which has positive width
                // and height, so clip becomes the root mask. A result with zero width or height
                // drops it.
                rootBounds = BoundingBox.Intersect(rootBounds, clipBounds);
                if (rootBounds.X2 > rootBounds.X1 && rootBounds.Y2 > rootBounds.Y1)
                {
                    rootMask = clip;
                }
                else
                {
                    rootMask = null;
                }
                // Without this branch, AddPackage would expand the soft mask or set mask to null.
                // Here the old mask is extracted to the new rootBounds instead.
                if (rootMask == null && mask != null)
                {
                    mask = mask.Extract(rootBounds);
                    bounds = rootBounds;
                    flag = false;
                }
            }
            // Stored after the branch so the next call compares against this call's value.
            this.maskRoot = maskRoot;

            if (flag)
            {
                AddPackage();
            }
        }

        /// <summary>
        /// Soft mask.
        /// </summary>
        /// <param name="softMask">Soft mask.</param>
        internal void QuoteEmulator(IMaskRenderingSurface softMask)
        {
            // Rebuilds only when a soft mask is set, replaced or removed. Going from null to null
            // leaves mask and bounds as they are.
            bool flag = this.softMask != null || softMask != null;
            this.softMask = softMask;
            if (flag)
            {
                AddPackage();
            }
        }

        /// <summary>
        /// Clear view.
        /// </summary>
        internal void ClearView(IMaskRenderingSurface softMask)
        {
            // With no root mask this does nothing, so the union never creates a root mask. The
            // union's bounds become rootBounds, read through a cast to PdfRenderingSurface.
            if (rootMask != null)
            {
                rootMask = rootMask.Union(rootMask, softMask);
                rootBounds = (rootMask as PdfRenderingSurface).Bounds;
            }
        }

        private void AddPackage()
        {
            if (rootMask != null)
            {
                if (softMask != null)
                {
                    // The two masks are merged only over their overlap. If that overlap has no
                    // positive area, the root mask is used alone.
                    BoundingBox intersection = BoundingBox.Intersect(rootBounds, (softMask as PdfRenderingSurface).Bounds);
                    if (intersection.Width > 0 && intersection.Height > 0)
                    {
                        mask = rootMask.Merge(softMask, intersection);
                    }
                    else
                    {
                        mask = rootMask;
                    }
                    bounds = rootBounds;
                    return;
                }
            }
            if (rootMask != null)
            {
                mask = rootMask;
                bounds = rootBounds;
                return;
            }
            // Soft mask only: it is expanded to rootBounds. With neither mask, mask becomes null.
            if (softMask != null)
            {
                bounds = rootBounds;
                mask = softMask.Expand(bounds);
                return;
            }
            bounds = rootBounds;
            mask = null;
        }
    }
}

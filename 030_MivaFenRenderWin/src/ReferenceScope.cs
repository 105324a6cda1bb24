/*
 * Tracks a clip mask surface with its bounds, plus a separate mask, and keeps a combined result
 * mask with the bounds it was computed for. RebuildXmlFile updates the clip, either by union with
 * the current clip when merging twice in a row or by intersecting bounds. RemoveContext swaps the
 * separate mask. Both end by recomputing the result in QuoteRegistry, unless RebuildXmlFile
 * already produced it by cutting down the old result. The copy constructor copies each field, so
 * both scopes refer to the same surfaces.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ReferenceScope
    {
        /// <summary>
        /// Bounds the result wrapperInitialized was last computed for. Both QuoteRegistry and the
        /// narrowing path below copy it from handlerDisposed.
        /// </summary>
        internal BoundingBox previousMessage;
        internal IMaskRenderingSurface wrapperInitialized;
        internal IMaskRenderingSurface fontCollection;
        internal BoundingBox handlerDisposed;
        internal IMaskRenderingSurface windowCollection;
        /// <summary>
        /// Merge flag of the previous RebuildXmlFile call.
        /// </summary>
        internal bool uriLength;

        internal ReferenceScope() { }

        internal ReferenceScope(ReferenceScope other)
        {
            this.previousMessage = other.previousMessage;
            this.wrapperInitialized = other.wrapperInitialized;
            this.fontCollection = other.fontCollection;
            this.handlerDisposed = other.handlerDisposed;
            this.windowCollection = other.windowCollection;
            this.uriLength = other.uriLength;
        }

        internal void RebuildXmlFile(IMaskRenderingSurface surface, BoundingBox clipBounds, bool merge)
        {
            bool flag = true;

            // Union only when this call and the previous one both merge. Otherwise the clip bounds
            // are narrowed to their overlap with clipBounds.
            if (this.uriLength & merge)
            {
                this.BuildSelection(surface);
            }
            else
            {
                this.handlerDisposed = BoundingBox.Intersect(this.handlerDisposed, clipBounds);
                // An empty overlap, for example X1 and X2 both 50, leaves no clip surface.
                if (this.handlerDisposed.X2 > this.handlerDisposed.X1 && this.handlerDisposed.Y2 > this.handlerDisposed.Y1)
                {
                    this.fontCollection = surface;
                }
                else
                {
                    this.fontCollection = null;
                }

                // With no clip surface left but an existing result, the result is cut down to the
                // new bounds and the full recompute is skipped.
                if (this.fontCollection == null && this.wrapperInitialized != null)
                {
                    this.wrapperInitialized = this.wrapperInitialized.Extract(this.handlerDisposed);
                    this.previousMessage = this.handlerDisposed;
                    flag = false;
                }
            }

            // Stored after use, so the next call compares against this call's flag.
            this.uriLength = merge;
            if (flag)
            {
                this.QuoteRegistry();
            }
        }

        internal void RemoveContext(IMaskRenderingSurface mask)
        {
            // Recompute only if a mask was present before or is present now. Replacing null with
            // null changes nothing.
            var changed = this.windowCollection != null || mask != null;
            this.windowCollection = mask;
            if (changed)
            {
                this.QuoteRegistry();
            }
        }

        internal void BuildSelection(IMaskRenderingSurface surface)
        {
            // Without a clip surface there is nothing to union with, so surface is ignored and the
            // bounds stay as they are.
            if (this.fontCollection != null)
            {
                this.fontCollection = this.fontCollection.Union(fontCollection, surface);
                this.handlerDisposed = (this.fontCollection as PdfRenderingSurface).Bounds;
            }
        }

        private void QuoteRegistry()
        {
            if (this.fontCollection != null)
            {
                if (this.windowCollection != null)
                {
                    // The masks are combined only over their overlap. With no overlap, the clip
                    // surface alone becomes the result.
                    BoundingBox temp = BoundingBox.Intersect(this.handlerDisposed, (this.windowCollection as PdfRenderingSurface).Bounds);
                    if (temp.Width > 0 && temp.Height > 0)
                    {
                        this.wrapperInitialized = this.fontCollection.Merge(this.windowCollection, temp);
                    }
                    else
                    {
                        this.wrapperInitialized = this.fontCollection;
                    }
                    this.previousMessage = this.handlerDisposed;
                    return;
                }
                else 
                {
                    this.wrapperInitialized = this.fontCollection;
                    this.previousMessage = this.handlerDisposed;
                }
            }
            else if (this.windowCollection != null)
            {
                // Only the separate mask exists: the result is that mask passed through Expand
                // with the clip bounds.
                this.previousMessage = this.handlerDisposed;
                this.wrapperInitialized = this.windowCollection.Expand(this.previousMessage);
            }
            else 
            {
                // With neither mask there is no result, but the bounds are still recorded.
                this.previousMessage = this.handlerDisposed;
                this.wrapperInitialized = null;
            }
        }
    }
}

/*
 * MaskState keeps a clip mask and a soft mask, each a mask rendering surface, and combines them
 * into an effective mask with matching bounds. SetClip and SetSoftMask change one part, then
 * usually rebuild the effective pair through UpdateEffectiveMask. ExtendedGraphicsState pairs a
 * MaskState with a blend mode, and its copy constructor gives each copy its own MaskState object.
 * The delegates describe callbacks that receive the rendering graphics state for saves, restores,
 * changes, pattern fills and path fills.
 */
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class MaskState
    {
        internal BoundingBox effectiveBounds;
        internal IMaskRenderingSurface effectiveMask;
        internal IMaskRenderingSurface clipMask;
        internal BoundingBox clipBounds;
        internal IMaskRenderingSurface softMask;
        internal bool accumulateClip;

        internal MaskState()
        {
        }

        /// <summary>
        /// Copies every field, so the new state refers to the same mask surface objects as the
        /// source.
        /// </summary>
        internal MaskState(MaskState source)
        {
            this.effectiveBounds = source.effectiveBounds;
            this.effectiveMask = source.effectiveMask;
            this.clipMask = source.clipMask;
            this.clipBounds = source.clipBounds;
            this.softMask = source.softMask;
            this.accumulateClip = source.accumulateClip;
        }

        internal void SetClip(IMaskRenderingSurface mask, BoundingBox bounds, bool accumulate)
        {
            bool updateMask = true;
            // The union happens only when both the current state and this call accumulate; any
            // other combination narrows the clip instead.
            if (this.accumulateClip & accumulate)
            {
                this.UnionClip(mask);
            }
            else
            {
                this.clipBounds = BoundingBox.Intersect(this.clipBounds, bounds);

                // For example, intersecting clip bounds of 0..100 with new bounds of 150..200 on X
                // leaves no positive width, so the clip mask is dropped.
                if (this.clipBounds.X2 > clipBounds.X1 && this.clipBounds.Y2 > this.clipBounds.Y1)
                {
                    this.clipMask = mask;
                }
                else
                {
                    this.clipMask = null;
                }

                // When the clip is now empty but an effective mask exists, that mask is cropped to
                // the new clip bounds and kept, so the usual rebuild is skipped.
                if (this.clipMask == null && this.effectiveMask != null)
                {
                    this.effectiveMask = this.effectiveMask.Extract(this.clipBounds);
                    this.effectiveBounds = this.clipBounds;
                    updateMask = false;
                }
            }

            this.accumulateClip = accumulate;

            if (updateMask)
            {
                UpdateEffectiveMask();
            }
        }

        internal void SetSoftMask(IMaskRenderingSurface mask)
        {
            // A rebuild is skipped only when the soft mask was null and stays null.
            bool updateMask = softMask != null || mask != null;
            softMask = mask;

            if (updateMask)
            {
                UpdateEffectiveMask();
            }
        }

        internal void UnionClip(IMaskRenderingSurface mask)
        {
            // With no current clip mask, this does nothing and the bounds stay as they are.
            if (this.clipMask != null)
            {
                this.clipMask = clipMask.Union(clipMask, mask);

                // The bounds are taken from the union result, so the clip area can grow here,
                // unlike the intersection in SetClip.
                this.clipBounds = (this.clipMask as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// In every branch the effective bounds become the clip bounds, whatever the soft mask's
        /// own bounds are.
        /// </summary>
        private void UpdateEffectiveMask()
        {
            if (this.clipMask != null && this.softMask != null)
            {
                BoundingBox intersection = BoundingBox.Intersect(clipBounds,
                    (this.softMask as PdfRenderingSurface).Bounds);

                // The masks are merged only over their shared area; if they do not overlap, the
                // clip mask alone is used.
                if (intersection.Width > 0 && intersection.Height > 0)
                {
                    this.effectiveMask = this.clipMask.Merge(softMask, intersection);
                }
                else
                {
                    this.effectiveMask = this.clipMask;
                }

                effectiveBounds = this.clipBounds;
            }
            else if (this.clipMask != null)
            {
                effectiveMask = this.clipMask;
                this.effectiveBounds = this.clipBounds;
            }
            else if (this.softMask != null)
            {
                this.effectiveBounds = this.clipBounds;
                // With no clip mask, the soft mask is expanded to the clip bounds.
                this.effectiveMask = this.softMask.Expand(this.effectiveBounds);
            }
            else
            {
                this.effectiveBounds = this.clipBounds;
                this.effectiveMask = null;
            }
        }
    }

    internal class ExtendedGraphicsState
    {
        internal string name;
        internal MaskState maskState;
        internal PdfBlendMode blendMode;

        internal ExtendedGraphicsState()
        {
            this.blendMode = PdfBlendMode.Normal;
        }

        internal ExtendedGraphicsState(ExtendedGraphicsState source)
        {
            // The source's mask state must not be null, because the MaskState copy constructor
            // reads its fields.
            this.maskState = new MaskState(source.maskState);
            this.blendMode = source.blendMode;
        }
    }

    internal delegate void GraphicsStateSavedHandler(PdfRenderingGraphicsState gs);

    internal enum RenderingStep
    {
        rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable, firstManager,
        fontEnabled, lockHeader, lastLock, categoryAvailable, propStoreID, lockSet, firstMessage, messageLength,
        pathCollection, lastFont, firstContainer, windowToken, lastContainer, previousWindow, cancelPosition, optionsSet
    }

    internal delegate void PatternFillHandler(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

    internal delegate void GraphicsStateRestoredHandler(PdfRenderingGraphicsState gs);

    internal delegate void PathFillHandler(ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    internal delegate void GraphicsStateChangedHandler(PdfRenderingGraphicsState gs);
}

/*
 * Keeps a combined mask from two inputs: a mask passed to TestAssembly, clipped by bounds, and a
 * mask passed to LoadDomain. Both entry points can end in ProcessBuilder, which merges the two
 * over the overlap of their bounds or keeps whichever one is present. padAngle records whether the
 * previous TestAssembly call was a backdrop, so back-to-back backdrop masks are unioned instead of
 * replacing each other.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    class MenuStream
    {
        /// <summary>
        /// desiredSize and segmentCounts are the outputs, a bounds box and a mask, written by
        /// ProcessBuilder or by the Extract shortcut in TestAssembly.
        /// </summary>
        internal BoundingBox desiredSize;
        internal IMaskRenderingSurface segmentCounts;
        /// <summary>
        /// Mask from TestAssembly, with its bounds in segmentCarries; null when the clipped bounds
        /// are empty.
        /// </summary>
        internal IMaskRenderingSurface bytes;
        internal BoundingBox segmentCarries;
        internal IMaskRenderingSurface displayValue;
        internal bool padAngle;

        internal MenuStream()
        {
        }

        internal MenuStream(MenuStream copy)
        {
            this.desiredSize = copy.desiredSize;
            this.segmentCounts = copy.segmentCounts;
            this.bytes = copy.bytes;
            this.segmentCarries = copy.segmentCarries;
            this.displayValue = copy.displayValue;
            this.padAngle = copy.padAngle;
        }

        internal void TestAssembly(IMaskRenderingSurface mask, BoundingBox bounds, bool isBackdrop)
        {
            bool f = true;

            if (padAngle & isBackdrop)
            {
                RegisterQueue(mask);
            }
            else
            {
                // Each call intersects the new bounds with the previous ones, so the box can only
                // shrink; the mask is kept only if the result has positive width and height.
                segmentCarries = BoundingBox.Intersect(segmentCarries, bounds);

                if (segmentCarries.X2 > segmentCarries.X1 && segmentCarries.Y2 > segmentCarries.Y1)
                {
                    this.bytes = mask;
                }
                else
                {
                    this.bytes = null;
                }

                // With no own mask but a LoadDomain mask, the result is that mask cut to the clip
                // by Extract, and ProcessBuilder is skipped; displayValue itself is replaced by
                // the cut copy.
                if (this.bytes == null && this.displayValue != null)
                {
                    this.displayValue = this.displayValue.Extract(segmentCarries);
                    this.segmentCounts = this.displayValue;
                    this.desiredSize = segmentCarries;

                    f = false;
                }
            }

            padAngle = isBackdrop;

            if (f) ProcessBuilder();
        }

        internal void LoadDomain(IMaskRenderingSurface mask)
        {
            // The rebuild is skipped only when both the old and the new mask are null.
            bool f = (displayValue != null || mask != null);
            displayValue = mask;

            if (f) ProcessBuilder();
        }

        internal void RegisterQueue(IMaskRenderingSurface mask)
        {
            if (bytes != null)
            {
                bytes = bytes.Union(bytes, mask);

                // After a union the bounds come from the unioned mask, not from an intersection.
                segmentCarries = (bytes as PdfRenderingSurface).Bounds;
            }
        }

        void ProcessBuilder()
        {
            if (bytes != null)
            {
                if (displayValue != null)
                {
                    var bb = BoundingBox.Intersect(segmentCarries, (displayValue as PdfRenderingSurface).Bounds);

                    // Merging needs an overlap with positive width and height; otherwise the own
                    // mask is used alone.
                    if (bb.Width > 0)
                    {
                        if (bb.Height > 0)
                        {
                            segmentCounts = bytes.Merge(displayValue, bb);
                        }
                        else
                        {
                            segmentCounts = bytes;
                        }
                    }
                    else
                    {
                        segmentCounts = bytes;
                    }

                    desiredSize = segmentCarries;
                }
                else
                {
                    segmentCounts = bytes;
                    desiredSize = segmentCarries;
                }
            }
            else if (displayValue != null)
            {
                desiredSize = segmentCarries;

                segmentCounts = displayValue.Expand(desiredSize);
            }
            else
            {
                desiredSize = segmentCarries;
                segmentCounts = null;
            }
        }
    }
}

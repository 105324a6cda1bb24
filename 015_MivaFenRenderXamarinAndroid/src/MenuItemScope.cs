/*
 * Tracks a clip box and two mask surfaces during rendering, and derives one combined mask from
 * them. ResolveDialog narrows the box with each new region and then does one of three things:
 * keeps the supplied surface, unions it into the current one, or trims the existing combined mask.
 * SelectImage replaces the second mask. When needed, both end in ShowForm, which rebuilds
 * nextReason and records in lastNode the box it was built for.
 */
using System.Linq;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Manages the mask state used while rendering.
    /// </summary>
    internal class MenuItemScope
    {
        internal MenuItemScope()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemScope"/> class.
        /// </summary>
        /// <param name="state">The state.</param>
        internal MenuItemScope(MenuItemScope state)
        {
            // The surface fields copy references, so the new scope and the source share the same
            // mask objects.
            this.lastNode = state.lastNode;
            this.nextReason = state.nextReason;
            this.captionPosition = state.captionPosition;
            this.lineInstance = state.lineInstance;
            this.variableCollection = state.variableCollection;
            this.previousReason = state.previousReason;
        }

        internal void ResolveDialog(IMaskRenderingSurface keyValuePair, BoundingBox value, bool reflect)
        {
            bool flag = true;

            // When two reflect calls come in a row, the new surface is merged into the current one
            // instead of clipping again.
            if (this.previousReason && reflect)
            {
                TestToolbar(keyValuePair);
            }
            else
            {
                // For example, (0,0)-(10,10) intersected with (5,5)-(10,20) leaves (5,5)-(10,10),
                // which has positive width and height, so the supplied surface is kept.
                lineInstance = BoundingBox.Intersect(lineInstance, value);

                if (lineInstance.X2 > lineInstance.X1 && lineInstance.Y2 > lineInstance.Y1)
                {
                    captionPosition = keyValuePair;
                }
                else
                {
                    captionPosition = null;
                }

                // With an empty clip, the existing combined mask is cut down to the box directly,
                // and the full rebuild is skipped.
                if (captionPosition == null && nextReason != null)
                {
                    nextReason = nextReason.Extract(lineInstance);
                    lastNode = lineInstance;
                    flag = false;
                }
            }

            this.previousReason = reflect;

            if (flag)
            {
                ShowForm();
            }
        }

        internal void SelectImage(IMaskRenderingSurface keyValuePair)
        {
            // A rebuild is needed unless the mask is null both before and after the call.
            bool modify = this.variableCollection != null || keyValuePair != null;

            this.variableCollection = keyValuePair;

            if (modify)
            {
                ShowForm();
            }
        }

        internal void TestToolbar(IMaskRenderingSurface mask)
        {
            if (captionPosition != null)
            {
                captionPosition = captionPosition.Union(captionPosition, mask);
                // The clip box takes the bounds of the united surface.
                lineInstance = (captionPosition as PdfRenderingSurface).Bounds;
            }
        }

        private void ShowForm()
        {
            // When both masks exist, they are merged only over the area where they overlap; with
            // no overlap, the clip-derived mask is used alone.
            if (captionPosition != null && variableCollection != null)
            {
                var coveredBox = BoundingBox.Intersect(lineInstance, (variableCollection as PdfRenderingSurface).Bounds);
                if (coveredBox.Width > 0 && coveredBox.Height > 0)
                {
                    nextReason = captionPosition.Merge(variableCollection, coveredBox);
                }
                else
                {
                    nextReason = captionPosition;
                }

                lastNode = lineInstance;
            }
            else if (captionPosition != null)
            {
                nextReason = captionPosition;
                lastNode = lineInstance;
            }
            else if (variableCollection != null)
            {
                lastNode = lineInstance;
                // A lone second mask is expanded to the clip box.
                nextReason = variableCollection.Expand(lastNode);
            }
            else
            {
                lastNode = lineInstance;
                nextReason = null;
            }
        }

        /// <summary>
        /// Box that nextReason was last computed for.
        /// </summary>
        internal BoundingBox lastNode;
        /// <summary>
        /// Combined mask currently in effect; null when neither mask is set.
        /// </summary>
        internal IMaskRenderingSurface nextReason;
        /// <summary>
        /// Mask taken from the clip path; null once the clip box is empty.
        /// </summary>
        internal IMaskRenderingSurface captionPosition;
        /// <summary>
        /// Current clip box, narrowed by each ResolveDialog call.
        /// </summary>
        internal BoundingBox lineInstance;
        internal IMaskRenderingSurface variableCollection;
        /// <summary>
        /// Whether the previous ResolveDialog call had reflect set.
        /// </summary>
        internal bool previousReason;
    }
}

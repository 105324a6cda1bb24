/*
 * Tracks a current mask (handler) with its box (valuesCache) and a second mask (messageEnabled),
 * and derives from them an effective mask optionsAvailable with bounds activeWindow. TestVector
 * either unions a new mask into the current one or shrinks the box by intersection, then calls
 * TestOutline to rebuild the effective mask. DetachFunction swaps the second mask and rebuilds the
 * same way. containerID records whether the last TestVector requested a union.
 */
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class AssistantEventArgs
    {
        internal BoundingBox activeWindow;

        internal IMaskRenderingSurface optionsAvailable;

        internal IMaskRenderingSurface handler;

        internal BoundingBox valuesCache;

        internal IMaskRenderingSurface messageEnabled;

        internal bool containerID;

        internal AssistantEventArgs()
        {
        }

        /// <summary>
        /// Copies every field, so the mask surfaces end up shared with the source; a null source
        /// throws.
        /// </summary>
        internal AssistantEventArgs(MivaFen.Render.Xamarin.Mac.AssistantEventArgs activeWindow)
        {
            this.activeWindow = activeWindow.activeWindow;
            optionsAvailable = activeWindow.optionsAvailable;
            handler = activeWindow.handler;
            valuesCache = activeWindow.valuesCache;
            messageEnabled = activeWindow.messageEnabled;
            containerID = activeWindow.containerID;
        }

        /// <summary>
        /// Unions only when both the stored flag and this call's flag are true. Otherwise
        /// valuesCache becomes its overlap with the given box, and the new mask is kept only if
        /// that overlap has positive width and height.
        /// </summary>
        internal void TestVector(IMaskRenderingSurface activeWindow  , BoundingBox optionsAvailable , bool handler)
        {
            bool containerID = true;
            if (this.containerID & handler)
            {
                SelectAspect(activeWindow);
            }
            else
            {
                valuesCache = BoundingBox.Intersect(valuesCache, optionsAvailable);
                if ((valuesCache.X2 > valuesCache.X1) && (valuesCache.Y2 > valuesCache.Y1))
                {
                    this.handler = activeWindow;
                }
                else
                {
                    this.handler = null;
                }
                // With no current mask, an existing effective mask is cut down to the shrunken box
                // and the rebuild is skipped.
                if ((this.handler == null) && (this.optionsAvailable != null))
                {
                    this.optionsAvailable = this.optionsAvailable.Extract(valuesCache);
                    this.activeWindow = valuesCache;
                    containerID = false;
                }
            }
            this.containerID = handler;
            if (containerID)
            {
                TestOutline();
            }
        }

        internal void DetachFunction(IMaskRenderingSurface activeWindow)
        {
            // The rebuild is skipped only when the old and new second masks are both null.
            bool containerID = (messageEnabled != null) || (activeWindow != null);
            messageEnabled = activeWindow;
            if (containerID)
            {
                TestOutline();
            }
        }

        internal void SelectAspect(IMaskRenderingSurface activeWindow)
        {
            // Nothing happens while handler is null. The union must be a PdfRenderingSurface,
            // since its Bounds become the tracked box.
            if (handler != null)
            {
                handler = handler.Union(handler, activeWindow);
                valuesCache = (handler as PdfRenderingSurface).Bounds;
            }
        }

        private void TestOutline()
        {
            // All branches copy valuesCache into activeWindow. optionsAvailable becomes the two
            // masks merged over their overlap, the current mask alone, the second mask expanded to
            // the box, or null.
            if (handler != null)
            {
                if (messageEnabled != null)
                {
                    BoundingBox toggleBomDelete = BoundingBox.Intersect(valuesCache, (messageEnabled as PdfRenderingSurface).Bounds);
                    if ((toggleBomDelete.Width > 0) && (toggleBomDelete.Height > 0))
                    {
                        this.optionsAvailable = this.handler.Merge(messageEnabled, toggleBomDelete);
                    }
                    else
                    {
                        this.optionsAvailable = this.handler;
                    }
                    this.activeWindow = this.valuesCache;
                }
                else
                {
                    this.optionsAvailable = this.handler;
                    this.activeWindow = this.valuesCache;
                }
            }
            else if (messageEnabled != null)
            {
                this.activeWindow = this.valuesCache;
                this.optionsAvailable = messageEnabled.Expand(this.activeWindow);
            }
            else
            {
                this.activeWindow = this.valuesCache;
                this.optionsAvailable = null;
            }
        }
    }
}

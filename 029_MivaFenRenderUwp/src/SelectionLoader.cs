using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds the clipping and soft-mask state for one drawing context; the combined mask lives in
    /// containerInitialized with its bounds in syncObjectInstance.
    /// </summary>
    class SelectionLoader
    {
        internal BoundingBox syncObjectInstance;

        internal IMaskRenderingSurface containerInitialized;

        internal IMaskRenderingSurface lastCategory;

        internal BoundingBox previousHandler;

        internal IMaskRenderingSurface wrapperAvailable;

        internal bool captionSet;

        internal SelectionLoader()
        {
        }

        // Copy constructor.
        internal SelectionLoader(SelectionLoader syncObjectInstance)
        {
            // Copies references only, so the copy shares the same mask surfaces with the source.
            this.syncObjectInstance = syncObjectInstance.syncObjectInstance;
            this.containerInitialized = syncObjectInstance.containerInitialized;
            this.lastCategory = syncObjectInstance.lastCategory;
            this.previousHandler = syncObjectInstance.previousHandler;
            this.wrapperAvailable = syncObjectInstance.wrapperAvailable;
            this.captionSet = syncObjectInstance.captionSet;
        }

        internal void IncreaseCommand(IMaskRenderingSurface syncObjectInstance, BoundingBox containerInitialized, bool lastCategory)
        {
            bool flag2 = true;
            // When both the previous and the new clip carry this flag, the new mask is unioned
            // into the current one instead of narrowing the bounds.
            if (this.captionSet && lastCategory)
            {
                AttachStore(syncObjectInstance);
            }
            else
            {
                // Clip bounds only ever shrink on this path; an empty intersection drops the clip
                // mask below.
                this.previousHandler = BoundingBox.Intersect(this.previousHandler, containerInitialized);
                // A zero or negative width or height counts as empty, e.g. X1 = 10 and X2 = 10
                // gives no mask.
                if ((this.previousHandler.X2 > this.previousHandler.X1) && (this.previousHandler.Y2 > this.previousHandler.Y1))
                {
                    this.lastCategory = syncObjectInstance;
                }
                else
                {
                    this.lastCategory = null;
                }

                // With no clip mask left, the existing combined mask is cut down to the new bounds
                // directly, which makes a full rebuild unnecessary.
                if ((this.lastCategory == null) && (this.containerInitialized != null))
                {
                    this.containerInitialized = this.containerInitialized.Extract(this.previousHandler);
                    this.syncObjectInstance = this.previousHandler;
                    flag2 = false;
                }
            }

            // Recorded after the branch so the next call compares against this call's flag, not
            // the one before it.
            this.captionSet = lastCategory;
            if (flag2)
            {
                UnregisterActivity();
            }
        }

        /// <summary>
        /// Sets the soft mask; a rebuild runs only if a soft mask was present before or is being
        /// set, so clearing an absent mask costs nothing.
        /// </summary>
        internal void CopyMemory(IMaskRenderingSurface syncObjectInstance)
        {
            bool flag = (this.wrapperAvailable != null) || (syncObjectInstance != null);
            this.wrapperAvailable = syncObjectInstance;
            if (flag)
            {
                UnregisterActivity();
            }
        }

        /// <summary>
        /// Does nothing without a current clip mask, since there is nothing to union into.
        /// </summary>
        internal void AttachStore(IMaskRenderingSurface syncObjectInstance)
        {
            if (this.lastCategory != null)
            {
                this.lastCategory = this.lastCategory.Union(this.lastCategory, syncObjectInstance);
                // The bounds follow the unioned surface, so they can grow here, unlike in the
                // intersect path.
                this.previousHandler = (this.lastCategory as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Rebuilds the combined mask from the clip mask and the soft mask; every path sets
        /// syncObjectInstance to previousHandler.
        /// </summary>
        private void UnregisterActivity()
        {
            if (this.lastCategory != null)
            {
                if (this.wrapperAvailable != null)
                {
                    BoundingBox boundingBox = BoundingBox.Intersect(this.previousHandler, (this.wrapperAvailable as PdfRenderingSurface).Bounds);
                    // The merge runs only when the clip and soft-mask bounds overlap; otherwise
                    // the clip mask alone is used.
                    if ((boundingBox.Width > 0) && (boundingBox.Height > 0))
                    {
                        this.containerInitialized = this.lastCategory.Merge(this.wrapperAvailable, boundingBox);
                    }
                    else
                    {
                        this.containerInitialized = this.lastCategory;
                    }

                    this.syncObjectInstance = this.previousHandler;
                    return;
                }
            }

            if (this.lastCategory != null)
            {
                this.containerInitialized = this.lastCategory;
                this.syncObjectInstance = this.previousHandler;
            }
            else if (this.wrapperAvailable != null)
            {
                this.syncObjectInstance = this.previousHandler;
                // With only a soft mask, it is expanded to the clip bounds so the combined mask
                // always covers those bounds.
                this.containerInitialized = this.wrapperAvailable.Expand(this.syncObjectInstance);
            }
            else
            {
                this.syncObjectInstance = this.previousHandler;
                this.containerInitialized = null;
            }
        }
    }
}

/*
 * Tracks a mask surface with its bounds and an optional soft mask, and derives from them one
 * combined surface together with its bounds. CloneView and NavigateImage change these inputs and
 * then rebuild the result through AllocateProject, and SearchBitmap unions a further mask into the
 * current one. The copy constructor copies every field, so both objects refer to the same surface
 * objects.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class FileSet
    {
        internal BoundingBox rootPath;
        internal IMaskRenderingSurface captionCollection;
        internal IMaskRenderingSurface addressHeader;
        internal BoundingBox lockHandle;
        internal IMaskRenderingSurface nextWrapper;
        internal bool queryHandle;

        internal FileSet()
        {
        }

        internal FileSet(FileSet other)
        {
            this.rootPath = other.rootPath;
            this.captionCollection = other.captionCollection;

            this.addressHeader = other.addressHeader;
            this.lockHandle = other.lockHandle;

            this.nextWrapper = other.nextWrapper;

            this.queryHandle = other.queryHandle;
        }

        internal void CloneView(IMaskRenderingSurface mask, BoundingBox bounds, bool combine)
        {
            bool flag = true;

            // A union happens only when both the previous call and this one pass combine as true.
            // In that case the bounds are taken from the union rather than narrowed.
            if (this.queryHandle && combine)
            {
                this.SearchBitmap(mask);
            }
            else
            {
                this.lockHandle = BoundingBox.Intersect(this.lockHandle, bounds);

                // If the overlap has no positive width and height, no mask is kept.
                if (this.lockHandle.X2 > this.lockHandle.X1 && this.lockHandle.Y2 > this.lockHandle.Y1)
                {
                    this.addressHeader = mask;
                }
                else
                {
                    this.addressHeader = null;
                }

                // With no mask left but a combined surface present, that surface is cut to the new
                // bounds in place of a rebuild, so AllocateProject is skipped.
                if (this.addressHeader == null && this.captionCollection != null)
                {
                    this.captionCollection = this.captionCollection.Extract(this.lockHandle);

                    this.rootPath = this.lockHandle;

                    flag = false;
                }
            }

            // Stored so that the next call can decide whether to union.
            this.queryHandle = combine;

            if (flag)
            {
                this.AllocateProject();
            }
        }

        internal void NavigateImage(IMaskRenderingSurface softMask)
        {
            // A rebuild is needed only if a soft mask was set before or is set now. Clearing an
            // absent soft mask changes nothing.
            bool flag = this.nextWrapper != null || softMask != null;

            this.nextWrapper = softMask;

            if (flag)
            {
                this.AllocateProject();
            }
        }

        internal void SearchBitmap(IMaskRenderingSurface mask)
        {
            // Without a current mask, the mask passed in is ignored.
            if (this.addressHeader != null)
            {
                this.addressHeader = this.addressHeader.Union(this.addressHeader, mask);
                this.lockHandle = (this.addressHeader as PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Chooses one of four cases according to which of the mask and the soft mask are set. In
        /// every case, the result bounds become lockHandle.
        /// </summary>
        private void AllocateProject()
        {
            if (this.addressHeader != null && this.nextWrapper != null)
            {
                BoundingBox box = BoundingBox.Intersect(this.lockHandle, (this.nextWrapper as PdfRenderingSurface).Bounds);

                // The two are merged only where the soft mask's bounds overlap the mask bounds
                // with positive area. Otherwise the mask alone is used.
                if (box.Width > 0 && box.Height > 0)
                {
                    this.captionCollection = this.addressHeader.Merge(this.nextWrapper, box);
                }
                else
                {
                    this.captionCollection = this.addressHeader;
                }

                this.rootPath = this.lockHandle;
            }
            else if (this.addressHeader != null)
            {
                this.captionCollection = this.addressHeader;
                this.rootPath = this.lockHandle;
            }
            else if (nextWrapper != null)
            {
                this.rootPath = this.lockHandle;

                // With only a soft mask, it is expanded to the current bounds.
                this.captionCollection = this.nextWrapper.Expand(this.rootPath);
            }
            else
            {
                this.rootPath = this.lockHandle;
                this.captionCollection = null;
            }
        }
    }
}

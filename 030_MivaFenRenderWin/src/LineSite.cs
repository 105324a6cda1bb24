/*
 * Tracks mask surfaces for one site and keeps a combined output mask (previousUrl) and its bounds
 * (captionLength) current. AttachLine narrows or unions the current mask held in childCancel and
 * wrapperDisposed. Join sets a second mask in childCategory. Both usually end in PublishAssembly,
 * which rebuilds the output from that shared state.
 */
using System.Linq;

namespace MivaFen.Render.Win
{
    class LineSite
    {
        internal MivaFen.Rendering.Core.BoundingBox captionLength;
        internal Rendering.RenderingSurfaces.IMaskRenderingSurface previousUrl;
        internal Rendering.RenderingSurfaces.IMaskRenderingSurface childCancel;
        internal MivaFen.Rendering.Core.BoundingBox wrapperDisposed;
        internal Rendering.RenderingSurfaces.IMaskRenderingSurface childCategory;
        internal bool filterLength;    

        internal LineSite()
        {
        }

        /// <summary>
        /// Copies every field, so the new site starts with the same state and refers to the same
        /// surface objects.
        /// </summary>
        internal LineSite(LineSite captionLength)
        {
            this.captionLength = captionLength.captionLength;
            this.previousUrl = captionLength.previousUrl;
            this.childCancel = captionLength.childCancel;
            this.wrapperDisposed = captionLength.wrapperDisposed;
            this.childCategory = captionLength.childCategory;
            this.filterLength = captionLength.filterLength;

        }

        internal void AttachLine(Rendering.RenderingSurfaces.IMaskRenderingSurface captionLength, MivaFen.Rendering.Core.BoundingBox previousUrl, bool childCancel)
        {
            bool flag = true;

            // Two union-mode calls in a row grow the current mask instead of narrowing its bounds.
            if ((this.filterLength && childCancel))
            {
                this.ListMethod(captionLength);
            }
            else
            {
                // For example, bounds (0,0,10,10) and box (5,5,20,20) give (5,5,10,10), which is
                // non-empty, so the new mask becomes current.
                this.wrapperDisposed = MivaFen.Rendering.Core.BoundingBox.Intersect(this.wrapperDisposed, previousUrl);
                if (((this.wrapperDisposed.X2 > this.wrapperDisposed.X1) && (this.wrapperDisposed.Y2 > this.wrapperDisposed.Y1)))
                {
                    this.childCancel = captionLength;
                }
                else
                {
                    this.childCancel = null;
                }

                // With no current mask, the previous output is cut down to the new bounds and
                // publishing is skipped.
                if (((this.childCancel == null) && (this.previousUrl != null)))
                {
                    this.previousUrl = (Rendering.RenderingSurfaces.IMaskRenderingSurface)this.previousUrl.Extract(this.wrapperDisposed);
                    this.captionLength = this.wrapperDisposed;
                    flag = false;
                }
            }

            // Remembered so the next call can tell whether it continues a union run.
            this.filterLength = childCancel;

            if (flag)
            {
                this.PublishAssembly();
            }
        }

        internal void Join(Rendering.RenderingSurfaces.IMaskRenderingSurface captionLength)
        {
            // Publishes only if a second mask was set before or is set now, so clearing an already
            // empty one does nothing.
            bool flag = this.childCategory != null || captionLength != null;
            this.childCategory = captionLength;
            if (flag)
            {
                this.PublishAssembly();
            }
        }

        internal void ListMethod(Rendering.RenderingSurfaces.IMaskRenderingSurface captionLength)
        {
            if (childCancel != null)
            {
                this.childCancel = this.childCancel.Union(this.childCancel, captionLength);
                // Bounds are read through a cast, so the unioned mask must be a
                // PdfRenderingSurface.
                this.wrapperDisposed = ((Rendering.RenderingSurfaces.PdfRenderingSurface)this.childCancel).Bounds;
            }
        }

        private void PublishAssembly()
        {
            if ((this.childCancel != null) && (this.childCategory != null))
            {
                // The two masks are merged only over a region where their bounds overlap with
                // positive width and height; otherwise the current mask is used alone.
                MivaFen.Rendering.Core.BoundingBox box2 = MivaFen.Rendering.Core.BoundingBox.Intersect(this.wrapperDisposed, ((MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface)this.childCategory).Bounds);
                if ((box2.Width > 0) && (box2.Height > 0))
                {
                    this.previousUrl = (MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface)this.childCancel.Merge(this.childCategory, box2);
                }
                else
                {
                    this.previousUrl = this.childCancel;
                }
                this.captionLength = this.wrapperDisposed;
            }
            else if (this.childCancel != null)
            {
                this.previousUrl = this.childCancel;
                this.captionLength = this.wrapperDisposed;
            }
            else if (this.childCategory != null)
            {
                this.captionLength = this.wrapperDisposed;
                // With only the second mask, it is expanded to the current bounds.
                this.previousUrl = this.childCategory.Expand(this.captionLength);
            }
            else
            {
                this.captionLength = this.wrapperDisposed;
                this.previousUrl = null;
            }
        }
    }
}

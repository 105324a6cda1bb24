namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    /// <summary>
    /// Represents an image rendering context.
    /// </summary>
	internal class ImageContext
    {
        internal BoundingBox MaskBounds;
        internal IMaskRenderingSurface Mask;
        internal IMaskRenderingSurface ImageMask;
        internal BoundingBox ClipBounds;
        internal IMaskRenderingSurface ClipMask;
        internal bool SoftMask;

        #region constructors and destructors
        /// <summary>
        /// Creates an instance of the ImageContext class with default values.
        /// </summary>
        internal ImageContext()
        {
        }

        /// <summary>
        /// Creates an instance of the ImageContext class with specified values.
        /// </summary>
        /// <param name="imageContext">
        /// A reference to an ImageContext object representing the image rendering parameters.
        /// </param>
        internal ImageContext(ImageContext imageContext)
        {
            // Shallow copy: the mask surfaces are shared with the source context, not duplicated.
            this.MaskBounds = imageContext.MaskBounds;
            this.Mask = imageContext.Mask;
            this.ImageMask = imageContext.ImageMask;
            this.ClipBounds = imageContext.ClipBounds;
            this.ClipMask = imageContext.ClipMask;
            this.SoftMask = imageContext.SoftMask;
        }
        #endregion

        #region methods region
        /// <summary>
        /// Sets the specified image mask.
        /// </summary>
        /// <param name="imageMask">
        /// A reference to an IMaskRenderingSurface representing a soft image mask.
        /// </param>
        /// <param name="clipBounds">
        /// A BoundingBox object representing the clipping bounds.
        /// </param>
        /// <param name="softMask">
        /// A Boolean value that indicates whether this is a soft mask. 
        /// </param>
        internal void SetImageMask(IMaskRenderingSurface imageMask, BoundingBox clipBounds, bool softMask)
        {
            bool rebuild = true;

            // Two soft masks in a row are unioned into the current image mask, and the clip bounds
            // become the union's bounds; the clipBounds argument is ignored on this path.
            if (this.SoftMask && softMask)
            {
                this.UnionImageMask(imageMask);
            }
            else
            {
                // Otherwise the new clip only narrows the old one; an empty or inverted
                // intersection drops the image mask entirely.
                this.ClipBounds = BoundingBox.Intersect(this.ClipBounds, clipBounds);
                if (this.ClipBounds.X2 > this.ClipBounds.X1 && this.ClipBounds.Y2 > this.ClipBounds.Y1)
                {
                    this.ImageMask = imageMask;
                }
                else
                {
                    this.ImageMask = null;
                }

                // With no image mask, the existing combined mask is only cropped to the new
                // bounds, so CreateMask is skipped and the clip mask is not reapplied.
                if (this.ImageMask == null && this.Mask != null)
                {
                    this.Mask = this.Mask.Extract(this.ClipBounds);
                    this.MaskBounds = this.ClipBounds;
                    rebuild = false;
                }
            }

            // Recorded after the branch so the test above compares against the previous call's
            // mode.
            this.SoftMask = softMask;

            if (rebuild)
            {
                this.CreateMask();
            }
        }

        /// <summary>
        /// Sets the specified clip mask.
        /// </summary>
        /// <param name="clipMask">
        /// A reference to an IMaskRenderingSurface representing a clipping mask.
        /// </param>
        internal void SetClipMask(IMaskRenderingSurface clipMask)
        {
            // Rebuilds only when a clip mask is being set, replaced or removed; null to null
            // leaves the mask alone.
            bool rebuild = (this.ClipMask != null || clipMask != null);

            this.ClipMask = clipMask;

            if (rebuild)
            {
                this.CreateMask();
            }
        }
        internal void UnionImageMask(IMaskRenderingSurface imageMask)
        {
            // With no image mask yet, the incoming mask is discarded rather than stored.
            if (this.ImageMask != null)
            {
                ImageMask = ImageMask.Union(ImageMask, imageMask);
                this.ClipBounds = ((PdfRenderingSurface)this.ImageMask).Bounds;
            }
        }
        /// <summary>
        /// Creates a complete image mask.
        /// </summary>
        private void CreateMask()
        {
            if (this.ImageMask != null)
            {
                if (this.ClipMask != null)
                {
                    // Merging is limited to where the image clip and clip mask overlap; when they
                    // do not overlap, the image mask is used unclipped.
                    BoundingBox intersect = BoundingBox.Intersect(ClipBounds, ((PdfRenderingSurface)ClipMask).Bounds);

                    if (intersect.Width > 0 && intersect.Height > 0)
                    {
                        Mask = ImageMask.Merge(ClipMask, intersect);
                    }
                    else
                    {
                        Mask = ImageMask;
                    }
                }
                else
                {
                    Mask = ImageMask;
                }

                // Mask bounds always follow ClipBounds, even when the merge covered only the
                // smaller intersection.
                MaskBounds = this.ClipBounds;
            }
            else if (this.ClipMask != null)
            {
                MaskBounds = this.ClipBounds;
                // A clip mask alone is grown to the clip bounds so it covers the same area as an
                // image mask would.
                Mask = ClipMask.Expand(MaskBounds);
            }
            else
            {
                MaskBounds = this.ClipBounds;
                Mask = null;
            }
        }
        #endregion
    }
}

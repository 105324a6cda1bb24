/*
 * Tracks a clip mask and combines it with a second mask surface into one effective mask and its
 * bounds. FreeConnection sets or grows the clip mask, ClearDeployment sets the second mask, and
 * both refresh the effective mask through UpdateMask. The copy constructor lets a copy change its
 * fields without altering the source's, though the surfaces themselves are shared.
 */
namespace SeldaZo
{
    using Rendering.RenderingSurfaces;
    using Rendering.Core;

    internal class MethodScope
    {
        /// <summary>
        /// urlPosition and filterEnabled hold the combined result; rootReason and versionID hold
        /// the clip mask and its bounds; keywordsInstance holds the second mask; captionEnabled
        /// records whether the last clip accumulated.
        /// </summary>
        internal BoundingBox urlPosition;
        internal IMaskRenderingSurface filterEnabled;
        internal IMaskRenderingSurface rootReason;
        internal BoundingBox versionID;
        internal IMaskRenderingSurface keywordsInstance;
        internal bool captionEnabled;

        internal MethodScope()
        {
        }

        internal MethodScope(MethodScope source)
        {
            this.urlPosition = source.urlPosition;
            this.filterEnabled = source.filterEnabled;
            this.rootReason = source.rootReason;
            this.versionID = source.versionID;
            this.keywordsInstance = source.keywordsInstance;
            this.captionEnabled = source.captionEnabled;
        }

        internal void FreeConnection(IMaskRenderingSurface surface, BoundingBox clipBox, bool accumulate)
        {
            bool proceed = true;
            // Two accumulating calls in a row merge the new surface into the existing clip mask
            // instead of replacing it.
            if (this.captionEnabled & accumulate)
            {
                this.FormatStub(surface);
            }
            else
            {
                // If the intersection is empty, meaning either edge pair fails to increase, the
                // clip mask is dropped.
                this.versionID = BoundingBox.Intersect(this.versionID, clipBox);
                if (this.versionID.X2 > this.versionID.X1 && this.versionID.Y2 > this.versionID.Y1)
                {
                    this.rootReason = surface;
                }
                else
                {
                    this.rootReason = null;
                }
                // With no clip mask but an existing result, the result is cut down to the new
                // bounds and UpdateMask is skipped, so the second mask is not reapplied.
                if (this.rootReason == null && this.filterEnabled != null)
                {
                    this.filterEnabled = this.filterEnabled.Extract(this.versionID);
                    this.urlPosition = this.versionID;
                    proceed = false;
                }
            }
            this.captionEnabled = accumulate;
            if (proceed)
            {
                this.UpdateMask();
            }
        }

        internal void ClearDeployment(IMaskRenderingSurface surface)
        {
            // Only replacing null with null changes nothing, so that is the one case where the
            // refresh is skipped.
            bool proceed = this.keywordsInstance != null || surface != null;
            this.keywordsInstance = surface;
            if (proceed)
            {
                this.UpdateMask();
            }
        }

        /// <summary>
        /// Does nothing without a clip mask. The new bounds come from the union surface, which must
        /// be a PdfRenderingSurface.
        /// </summary>
        internal void FormatStub(IMaskRenderingSurface surface)
        {
            if (this.rootReason != null)
            {
                this.rootReason = this.rootReason.Union(this.rootReason, surface);
                this.versionID = (this.rootReason as PdfRenderingSurface).Bounds;
            }
        }

        private void UpdateMask()
        {
            if (this.rootReason != null && this.keywordsInstance != null)
            {
                // Disjoint bounds give a zero or negative width or height, and then the clip mask
                // is used alone; otherwise the two masks merge within their overlap.
                BoundingBox boundingBox = BoundingBox.Intersect(this.versionID, (this.keywordsInstance as PdfRenderingSurface).Bounds);
                if (boundingBox.Width <= 0 || boundingBox.Height <= 0)
                {
                    this.filterEnabled = this.rootReason;
                }
                else
                {
                    this.filterEnabled = this.rootReason.Merge(this.keywordsInstance, boundingBox);
                }
                this.urlPosition = this.versionID;
            }
            else if (this.rootReason != null)
            {
                this.filterEnabled = this.rootReason;
                this.urlPosition = this.versionID;
            }
            else if (this.keywordsInstance == null)
            {
                this.urlPosition = this.versionID;
                this.filterEnabled = null;
            }
            else
            {
                this.urlPosition = this.versionID;
                this.filterEnabled = this.keywordsInstance.Expand(this.urlPosition);
            }
        }
    }
}

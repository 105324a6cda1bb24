/*
 * Tracks a clip surface with its bounds and an optional extra mask, and keeps a combined mask and
 * its bounds up to date. GenerateTeltanex either unions a surface into the clip or narrows the
 * clip bounds, and ChangeVector replaces the extra mask. Both then usually call InsertXmlFile to
 * rebuild the combined result.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class XmlFileLayout
    {
        internal XmlFileLayout()
        {
        }

        /// <summary>
        /// Copies every field as it is, so both instances refer to the same surfaces.
        /// </summary>
        internal XmlFileLayout(XmlFileLayout source)
        {
            addressDisposed = source.addressDisposed;
            parentSession = source.parentSession;
            urlDisposed = source.urlDisposed;
            categoryPosition = source.categoryPosition;
            addressLength = source.addressLength;
            versionDisposed = source.versionDisposed;
        }

        internal BoundingBox addressDisposed;
        internal IMaskRenderingSurface parentSession;
        internal IMaskRenderingSurface urlDisposed;
        internal BoundingBox categoryPosition;
        internal IMaskRenderingSurface addressLength;
        /// <summary>
        /// The merge flag passed to the last GenerateTeltanex call.
        /// </summary>
        internal bool versionDisposed;

        internal void GenerateTeltanex(IMaskRenderingSurface surface, BoundingBox clipBounds, bool merge)
        {
            var v = true;

            // A union happens only when both this call and the previous one pass merge; the first
            // merge call in a row still intersects.
            if (versionDisposed && merge)
            {
                ReduceBuilder(surface);
            }
            else
            {
                categoryPosition = BoundingBox.Intersect(categoryPosition, clipBounds);
                
                if (categoryPosition.X2 > categoryPosition.X1 && categoryPosition.Y2 > categoryPosition.Y1)
                {
                    this.urlDisposed = surface;
                }
                else
                {
                    this.urlDisposed = null;
                }

                // With no clip surface left, the existing combined mask is cut down to the new
                // bounds directly, and the rebuild is skipped.
                if (this.urlDisposed == null && this.parentSession != null)
                {
                    this.parentSession = this.parentSession.Extract(categoryPosition);
                    this.addressDisposed = categoryPosition;
                    v = false;
                }
            }

            versionDisposed = merge;

            if (v)
            {
                InsertXmlFile();
            }
        }


        internal void ChangeVector(IMaskRenderingSurface mask)
        {
            // If the old and the new mask are both null, nothing changes, so no rebuild is needed.
            var v = addressLength != null || mask != null;

            addressLength = mask;

            if (v)
            {
                InsertXmlFile();
            }
        }

        internal void ReduceBuilder(IMaskRenderingSurface surface)
        {
            // Without a clip surface there is nothing to union into, and the call does nothing.
            if (urlDisposed != null)
            {
                urlDisposed = urlDisposed.Union(urlDisposed, surface);
                categoryPosition = ((PdfRenderingSurface) urlDisposed).Bounds;
            }
        }

        private void InsertXmlFile()
        {
            if (urlDisposed != null)
            {
                if (addressLength != null)
                {
                    // For example, clip bounds 0..100 and mask bounds 50..150 on both axes overlap
                    // in a 50 by 50 area, so the two are merged.
                    var bounds = BoundingBox.Intersect(categoryPosition, ((PdfRenderingSurface) addressLength).Bounds);

                    if (bounds.Width > 0 &&
                        bounds.Height > 0)
                    {
                        parentSession = urlDisposed.Merge(addressLength, bounds);
                    }
                    else
                    {
                        parentSession = urlDisposed;
                    }

                    addressDisposed = categoryPosition;
                    return;
                }
            }

            if (urlDisposed != null)
            {
                parentSession = urlDisposed;
                addressDisposed = categoryPosition;
                return;
            }
            
            // Only the extra mask exists, so it is expanded to the clip bounds.
            if (addressLength != null)
            {
                addressDisposed = categoryPosition;
                parentSession = addressLength.Expand(addressDisposed);
                return;
            }
            
            // Neither surface exists, so there is no combined mask.
            addressDisposed = categoryPosition;
            parentSession = null;
        }
    }
}

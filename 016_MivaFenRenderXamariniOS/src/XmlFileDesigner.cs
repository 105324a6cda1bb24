/*
 * Combines a surface set through DetachVector (versionSet) with one set through CheckEmulator
 * (previousKeywords) into colorHeader, and records the bounds it covers in activeNames.
 * DetachVector either unions a new surface into versionSet or intersects the stored bounds and
 * replaces versionSet, and CheckEmulator replaces previousKeywords. Both then call UpdateMask when
 * the result must be recomputed. The copy constructor copies each field from another instance.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class XmlFileDesigner
    {
        internal BoundingBox activeNames;
        internal IMaskRenderingSurface colorHeader;
        internal IMaskRenderingSurface versionSet;
        internal BoundingBox idCount;
        internal IMaskRenderingSurface previousKeywords;
        internal bool logInitialized;
        internal XmlFileDesigner()
        {
        }
        internal XmlFileDesigner(XmlFileDesigner source)
        {
            this.activeNames = source.activeNames;
            this.colorHeader = source.colorHeader;
            this.versionSet = source.versionSet;
            this.idCount = source.idCount;
            this.previousKeywords = source.previousKeywords;
            this.logInitialized = source.logInitialized;
        }

        /// <summary>
        /// Consecutive calls with union true grow versionSet by union; otherwise the stored bounds
        /// are intersected with bounds, and an empty result clears versionSet. If that leaves no
        /// versionSet while a colorHeader exists, Extract cuts colorHeader to the new bounds and
        /// UpdateMask is skipped.
        /// </summary>
        internal void DetachVector(IMaskRenderingSurface surface, BoundingBox bounds, bool union)
        {
            bool done = true;
            if (this.logInitialized && union)
            {
                this.LoadConfig(surface);
            }
            else
            {
                this.idCount = BoundingBox.Intersect(this.idCount, bounds);
                if(this.idCount.X2 > this.idCount.X1 && this.idCount.Y2 > this.idCount.Y1)
                {
                    this.versionSet = surface;
                }
                else
                {
                    this.versionSet = null;
                }
                if (null == this.versionSet && null != this.colorHeader)
                {
                    this.colorHeader = this.colorHeader.Extract(this.idCount);
                    this.activeNames = this.idCount;
                    done = false;
                }
            }
            this.logInitialized = union;
            if(done)
            {
                this.UpdateMask();
            }
        }
        /// <summary>
        /// Recomputes unless both the old and the new surface are null, so setting null twice does
        /// no work.
        /// </summary>
        internal void CheckEmulator(IMaskRenderingSurface surface)
        {
            bool changed = null != this.previousKeywords || null != surface;
            this.previousKeywords = surface;
            if(changed)
                this.UpdateMask();
        }
        /// <summary>
        /// The union happens only when versionSet already exists; its bounds are then read back
        /// from the result.
        /// </summary>
        internal void LoadConfig(IMaskRenderingSurface surface)
        {
            if(null!=this.versionSet)
            {
                this.versionSet=this.versionSet.Union(this.versionSet,surface);
                this.idCount = (this.versionSet as PdfRenderingSurface).Bounds;
            }
        }
        /// <summary>
        /// With both surfaces present, they are merged only where their bounds overlap with
        /// positive width and height; otherwise versionSet is used alone. Only previousKeywords is
        /// expanded to idCount, and with neither surface colorHeader is null. activeNames always
        /// ends equal to idCount.
        /// </summary>
        void UpdateMask()
        {
            if (this.versionSet != null)
            {
                if (this.previousKeywords != null)
                {
                    BoundingBox overlap = BoundingBox.Intersect(this.idCount, (this.previousKeywords as PdfRenderingSurface).Bounds);
                    if (overlap.Width > 0 && overlap.Height > 0)
                        this.colorHeader = this.versionSet.Merge(this.previousKeywords, overlap);
                    else
                        this.colorHeader = this.versionSet;
                    this.activeNames = this.idCount;
                    return;
                }
            }
            if (this.versionSet != null)
            {
                this.colorHeader = this.versionSet;
                this.activeNames = this.idCount;
                return;
            }
            if (this.previousKeywords != null)
            {
                this.activeNames = this.idCount;
                this.colorHeader = this.previousKeywords.Expand(this.activeNames);
                return;
            }
            this.activeNames = this.idCount;
            this.colorHeader = null;
        }
    }
}

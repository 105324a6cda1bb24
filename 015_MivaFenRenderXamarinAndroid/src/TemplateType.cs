/*
 * Keeps a combined mask surface and the box it covers. DisconnectServer clips the current surface
 * and box, or on consecutive masked calls widens them. CloneImage sets a second surface. Both then
 * call AttachView, which rebuilds lastUserData and containerToken from the current surface, the
 * second surface and the box.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TemplateType
    {
        #region Internal Constructors
        internal TemplateType()
        {

        }

        /// <summary>
        /// Copies all six fields, so the surface references are shared with the source rather than
        /// duplicated.
        /// </summary>
        internal TemplateType(TemplateType templateType)
        {
            containerToken = templateType.containerToken;
            lastUserData = templateType.lastUserData;
            lockHeader = templateType.lockHeader;
            firstKeywords = templateType.firstKeywords;
            previousQuery = templateType.previousQuery;
            nextColor = templateType.nextColor;
        }
        #endregion Internal Constructors

        #region Internal Methods
        /// <summary>
        /// If no surface is kept but an earlier result exists, that result is cut down to the
        /// clipped box directly and AttachView is skipped.
        /// </summary>
        internal void DisconnectServer(IMaskRenderingSurface userData, BoundingBox bounds, bool mask)
        {
            bool flag = true;

            // nextColor still holds the previous call's mask flag here, because it is overwritten
            // only at the end.
            if (nextColor && mask)
            {
                ResolveReference(userData);
            }
            else
            {
                this.firstKeywords = BoundingBox.Intersect(this.firstKeywords, bounds);

                // userData is kept only if the clipped box has positive width and height.
                if (this.firstKeywords.X2 > this.firstKeywords.X1 && this.firstKeywords.Y2 > this.firstKeywords.Y1)
                {
                    this.lockHeader = userData;
                }
                else
                {
                    this.lockHeader = null;
                }

                if (this.lockHeader == null && this.lastUserData != null)
                {
                    this.lastUserData = this.lastUserData.Extract(this.firstKeywords);
                    this.containerToken = this.firstKeywords;

                    flag = false;
                }
            }

            this.nextColor = mask;

            if (flag)
            {
                AttachView();
            }
        }

        /// <summary>
        /// The result is rebuilt unless the second surface was null and is still null.
        /// </summary>
        internal void CloneImage(IMaskRenderingSurface userData)
        {
            bool flag = this.previousQuery != null || userData != null;
            this.previousQuery = userData;

            if (flag)
            {
                AttachView();
            }
        }

        /// <summary>
        /// Does nothing without a current surface. Otherwise it unions userData into that surface
        /// and resets the box to the union's bounds, so the box can grow here, unlike in the
        /// clipping path.
        /// </summary>
        internal void ResolveReference(IMaskRenderingSurface userData)
        {
            if (this.lockHeader != null)
            {
                this.lockHeader = this.lockHeader.Union(this.lockHeader, userData);

                this.firstKeywords = (this.lockHeader as PdfRenderingSurface).Bounds;
            }
        }
        #endregion Internal Methods

        /// <summary>
        /// Picks one of four cases by which surfaces are set. For example, with both set and an
        /// overlap of positive width and height, the second surface is merged into the current one
        /// over that overlap. With no such overlap, the current surface is used alone.
        /// </summary>
        private void AttachView()
        {
            if (this.lockHeader != null && this.previousQuery != null)
            {
                BoundingBox intersect = BoundingBox.Intersect(this.firstKeywords, (previousQuery as PdfRenderingSurface).Bounds);

                if (intersect.Width > 0 && intersect.Height > 0)
                {
                    this.lastUserData = this.lockHeader.Merge(previousQuery, intersect);
                }
                else
                {
                    this.lastUserData = this.lockHeader;
                }

                this.containerToken = this.firstKeywords;
            }
            else if (this.lockHeader != null)
            {
                this.lastUserData = this.lockHeader;
                this.containerToken = this.firstKeywords;
            }
            else if (this.previousQuery != null)
            {
                this.containerToken = this.firstKeywords;
                // With only the second surface set, it is expanded to the current box.
                this.lastUserData = this.previousQuery.Expand(this.containerToken);
            }
            else
            {
                this.containerToken = this.firstKeywords;
                this.lastUserData = null;
            }
        }

        #region Internal Fields
        /// <summary>
        /// Latest combined result, which goes with the box in containerToken.
        /// </summary>
        internal IMaskRenderingSurface lastUserData;
        internal IMaskRenderingSurface lockHeader;
        internal IMaskRenderingSurface previousQuery;
        internal bool nextColor;
        internal BoundingBox containerToken;
        internal BoundingBox firstKeywords;
        #endregion Internal Fields
    }
}

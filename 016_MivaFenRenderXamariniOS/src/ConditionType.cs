/*
 * Tracks a mask state built from two surfaces: a current mask with its bounds, and a second mask
 * set through DetachVector. FormatEditor either unions a new surface into the current mask, when
 * this call and the previous one both pass true, or narrows the bounds and replaces the mask. Most
 * changes then run RebuildTeltanex, which recomputes the combined surface and its bounds from
 * whichever masks are present. The copy constructor copies every field, so a copy starts from the
 * same surfaces.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS;

internal class ConditionType
{
    #region Fields

    /// <summary>
    /// Bounds and surface of the combined result that RebuildTeltanex produces.
    /// </summary>
    internal BoundingBox parentReason;
    internal IMaskRenderingSurface sessionEnabled;
    internal IMaskRenderingSurface activeAddress;

    internal BoundingBox childCaption;
    internal IMaskRenderingSurface lineInitialized;

    /// <summary>
    /// True when the previous FormatEditor call passed true, so the next true call accumulates by
    /// union instead of replacing.
    /// </summary>
    internal bool queryAvailable;

    #endregion

    #region Constructors

    internal ConditionType()
    {
    }

    internal ConditionType(ConditionType parentReason)
    {
        this.parentReason = parentReason.parentReason;
        this.sessionEnabled = parentReason.sessionEnabled;

        this.activeAddress = parentReason.activeAddress;

        this.childCaption = parentReason.childCaption;
        this.lineInitialized = parentReason.lineInitialized;

        this.queryAvailable = parentReason.queryAvailable;
    }

    #endregion

    #region Public Properties

    #endregion

    #region Methods

    internal void FormatEditor(IMaskRenderingSurface parentReason, BoundingBox sessionEnabled, bool activeAddress)
    {
        bool sessionSelector = true;

        if (queryAvailable && activeAddress)
        {
            ViewMethod(parentReason);
        }
        else
        {
            // Example: bounds (0,0,10,10) and a box of (5,5,20,20) give (5,5,10,10), which is
            // non-empty, so the new surface becomes the current mask.
            childCaption = BoundingBox.Intersect(childCaption, sessionEnabled);

            if (childCaption.X2 > childCaption.X1 && childCaption.Y2 > childCaption.Y1)
            {
                this.activeAddress = parentReason;
            }
            else
            {
                this.activeAddress = null;
            }

            // With no current mask, the combined surface is cut down to the narrowed bounds
            // directly and the rebuild is skipped.
            if (this.activeAddress is null && this.sessionEnabled != null)
            {
                this.sessionEnabled = this.sessionEnabled.Extract(childCaption);
                this.parentReason = childCaption;
                sessionSelector = false;
            }
        }
        queryAvailable = activeAddress;

        if (sessionSelector)
        {
            RebuildTeltanex();
        }
    }

    internal void DetachVector(IMaskRenderingSurface parentReason)
    {
        // Rebuilds only when a second mask was present before or is set now, so clearing one that
        // is already empty does nothing.
        bool sessionSelector = lineInitialized != null || parentReason != null;
        lineInitialized = parentReason;
        if (sessionSelector)
        {
            RebuildTeltanex();
        }
    }

    internal void ViewMethod(IMaskRenderingSurface parentReason)
    {
        if (activeAddress != null)
        {
            activeAddress = activeAddress.Union(activeAddress, parentReason);
            childCaption = (activeAddress as PdfRenderingSurface).Bounds;
        }
    }

    /// <summary>
    /// With both masks present, they are merged over the overlap of their bounds, or the current
    /// mask is used alone when they do not overlap. Either mask alone is used as is, with the
    /// second one expanded to the current bounds. With neither, the combined surface becomes null.
    /// The combined bounds always take the current bounds.
    /// </summary>
    private void RebuildTeltanex()
    {
        if (activeAddress is not null && lineInitialized is not null)
        {
            BoundingBox sessionSelector = BoundingBox.Intersect(childCaption, (lineInitialized as PdfRenderingSurface).Bounds);

            if (sessionSelector.Width > 0 && sessionSelector.Height > 0)
            {
                sessionEnabled = activeAddress.Merge(lineInitialized, sessionSelector);
            }
            else
            {
                sessionEnabled = activeAddress;
            }

            parentReason = childCaption;
        }
        else if (activeAddress != null)
        {
            sessionEnabled = activeAddress;
            parentReason = childCaption;
        }
        else if (lineInitialized != null)
        {
            parentReason = childCaption;
            sessionEnabled = lineInitialized.Expand(parentReason);
        }
        else
        {
            parentReason = childCaption;
            sessionEnabled = null;
        }
    }

    #endregion
}

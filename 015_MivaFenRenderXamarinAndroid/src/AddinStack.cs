/*
 * Keeps a running mask state: a clip surface with its bounds, an optional extra mask, and the
 * combined surface and box derived from them. PrintDockingPane narrows or widens the clip,
 * UpdateQueue swaps the extra mask, and both call PrintImage to rebuild closeWindow and
 * updatedBox. The copy constructor snapshots this state.
 */
using Android.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class AddinStack
    {
        internal BoundingBox updatedBox;
        internal IMaskRenderingSurface closeWindow;
        internal IMaskRenderingSurface childWindow;
        internal BoundingBox childWindows;
        internal IMaskRenderingSurface newAlpha;
        internal bool hasCanvasColor;

        internal AddinStack()
        {
        }

        /// <summary>
        /// Copies every field, so the surface objects are shared between the snapshot and the
        /// original rather than duplicated.
        /// </summary>
        internal AddinStack(AddinStack state)
        {
            this.updatedBox = state.updatedBox;
            this.closeWindow = state.closeWindow;
            this.childWindow = state.childWindow;
            this.childWindows = state.childWindows;
            this.newAlpha = state.newAlpha;
            this.hasCanvasColor = state.hasCanvasColor;
        }

        internal void PrintDockingPane(IMaskRenderingSurface picture, BoundingBox bounds, bool mask)
        {
            bool paint = true;

            // A masked call that follows another masked call unions the picture into the current
            // clip instead of intersecting it.
            if (this.hasCanvasColor && mask)
            {
                this.FindCommand(picture);
            }
            else
            {
                // For example, a clip of (0,0,10,10) and bounds of (5,5,20,20) give (5,5,10,10);
                // that box has positive area, so the picture becomes the clip.
                this.childWindows = BoundingBox.Intersect(this.childWindows, bounds);
                if ((this.childWindows.X2 > this.childWindows.X1) && (this.childWindows.Y2 > this.childWindows.Y1))
                {
                    this.childWindow = picture;
                }
                else
                {
                    this.childWindow = null;
                }
                // With no clip left but an earlier result present, the result is cut down to the
                // new box directly and PrintImage is skipped.
                if (this.childWindow == null && this.closeWindow != null)
                {
                    this.closeWindow = this.closeWindow.Extract(this.childWindows);
                    this.updatedBox = this.childWindows;
                    paint = false;
                }
            }

            // Remembered so that the next call can decide between union and intersection.
            this.hasCanvasColor = mask;

            if (paint)
            {
                PrintImage();
            }
        }

        internal void UpdateQueue(IMaskRenderingSurface picture)
        {
            // Skips the rebuild when the extra mask was null and stays null.
            bool paint = this.newAlpha != null || picture != null;
            this.newAlpha = picture;
            if (paint)
            {
                PrintImage();
            }
        }

        internal void FindCommand(IMaskRenderingSurface picture)
        {
            if (this.childWindow != null)
            {
                this.childWindow = this.childWindow.Union(this.childWindow, picture);
                this.childWindows = ( this.childWindow as PdfRenderingSurface).Bounds;
            }
        }

        private void PrintImage()
        {
            if (this.childWindow != null)
            {
                if (this.newAlpha != null)
                {
                    BoundingBox newBounds = BoundingBox.Intersect(this.childWindows, (this.newAlpha as PdfRenderingSurface).Bounds);
                    // Merges only on an overlap with positive area; otherwise the clip alone
                    // becomes the result.
                    if ((newBounds.Width > 0) && (newBounds.Height > 0))
                    {
                        this.closeWindow = this.childWindow.Merge(this.newAlpha, newBounds);
                    }
                    else
                    {
                        this.closeWindow = this.childWindow;
                    }
                    this.updatedBox = this.childWindows;
                }
                else
                {
                    this.closeWindow = this.childWindow;
                    this.updatedBox = this.childWindows;
                }
            }
            else if (this.newAlpha != null)
            {
                // With no clip surface, the extra mask is expanded to the clip bounds.
                this.updatedBox = this.childWindows;
                this.closeWindow = this.newAlpha.Expand(this.updatedBox);
            }
            else
            {
                this.updatedBox = this.childWindows;
                this.closeWindow = null;
            }
        }
    }
}

/*
 * Keeps a combined mask surface built from two inputs and recomputes it when either input changes.
 * SearchToolbox supplies the clip surface in sessionSet, checking its box against the running box
 * in managerHeader, which each clipping call narrows by intersection. When this call and the
 * previous one both carry the expanded flag, it unions the new surface into sessionSet instead.
 * ListActivity supplies the second surface in previousSession. UpdateOutput then derives the
 * output pair pathEnabled and wrapper from whichever inputs exist, so callers read those two
 * fields after each call.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Buffered surface handler.
    /// </summary>
    internal class ActionQueue
    {
        /// <summary>
        /// Expand surface.
        /// </summary>
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface sessionSet;

        /// <summary>
        /// Expand surface bounding box.
        /// </summary>
        internal MivaFen.Rendering.Core.BoundingBox managerHeader;

        /// <summary>
        /// Regular surface.
        /// </summary>
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface pathEnabled;

        /// <summary>
        /// Regular surface bounding box.
        /// </summary>
        internal MivaFen.Rendering.Core.BoundingBox wrapper;

        /// <summary>
        /// Resulting surface.
        /// </summary>
        internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface previousSession;

        /// <summary>
        /// Expanded suface flag.
        /// </summary>
        internal bool previousVersion;

        /// <summary>
        /// Constructor.
        /// </summary>
        internal ActionQueue()
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">Source object.</param>
        internal ActionQueue(ActionQueue source)
        {
            // Copies every field; the surface fields hold interface references, so the copy shares
            // the same surface objects as the source.
            this.wrapper = source.wrapper;
            this.pathEnabled = source.pathEnabled;
            this.sessionSet = source.sessionSet;
            this.managerHeader = source.managerHeader;
            this.previousSession = source.previousSession;
            this.previousVersion = source.previousVersion;
        }

        /// <summary>
        /// Select surface for expand surface.
        /// </summary>
        /// <param name="surface">Surface.</param>
        /// <param name="surfaceBoundingBox">Surface bounding box.</param>
        /// <param name="hasExpandedMaskSurface">Flag has expanded mask surface.</param>
        internal void SearchToolbox(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface, MivaFen.Rendering.Core.BoundingBox surfaceBoundingBox, bool hasExpandedMaskSurface)
        {
            // Cleared only when the empty-clip branch below sets the output itself, so
            // UpdateOutput does not replace the extracted surface.
            bool wasUpdateDone = true;

            // The union branch needs this call and the previous call to both carry the expanded
            // flag. The flag is stored only at the end of the method, so the first flagged call
            // after an unflagged one still clips.
            if (this.previousVersion && hasExpandedMaskSurface)
            {
                this.SelectToolbox(surface);
            }
            else
            {
                this.managerHeader = MivaFen.Rendering.Core.BoundingBox.Intersect(this.managerHeader, surfaceBoundingBox);

                // Both width and height must be positive. An intersection where X2 equals X1 or Y2
                // equals Y1 counts as empty and clears sessionSet.
                if (this.managerHeader.X2 > this.managerHeader.X1 && this.managerHeader.Y2 > this.managerHeader.Y1)
                {
                    this.sessionSet = surface;
                }
                else
                {
                    this.sessionSet = null;
                }

                // With no clip surface left but an existing output, the output is cut down to the
                // new box directly. UpdateOutput is skipped because it would otherwise rebuild the
                // output from previousSession alone or set it to null.
                if (this.sessionSet == null && this.pathEnabled != null)
                {
                    this.pathEnabled = this.pathEnabled.Extract(this.managerHeader);
                    this.wrapper = this.managerHeader;
                    wasUpdateDone = false;
                }
            }

            this.previousVersion = hasExpandedMaskSurface;

            if (wasUpdateDone)
            {
                this.UpdateOutput();
            }
        }

        /// <summary>
        /// Select surface for expand surface.
        /// </summary>
        /// <param name="resourceSurface">Resource surface.</param>
        internal void ListActivity(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface resourceSurface)
        {
            // An update is needed unless the surface was null before and stays null. Replacing one
            // non-null surface with another still triggers it.
            bool wasUpdateDone = this.previousSession != null || resourceSurface != null;

            this.previousSession = resourceSurface;

            if (wasUpdateDone)
            {
                this.UpdateOutput();
            }
        }

        /// <summary>
        /// Merge surface clipping.
        /// </summary>
        /// <param name="surface">Surface clipping.</param>
        internal void SelectToolbox(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface)
        {
            // Does nothing while sessionSet is null, so a flagged call after an empty clip neither
            // stores the surface nor moves the box.
            if (this.sessionSet != null)
            {
                this.sessionSet = this.sessionSet.Union(this.sessionSet, surface);
                // The box comes from the union result, which must be a PdfRenderingSurface for the
                // cast to reach its Bounds.
                this.managerHeader = (this.sessionSet as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds;
            }
        }

        /// <summary>
        /// Update output surface.
        /// </summary>
        private void UpdateOutput()
        {
            // Chooses by which inputs are present. Every branch sets wrapper to managerHeader, so
            // the output box follows the clip box even when only previousSession exists.
            if (this.sessionSet != null && this.previousSession != null)
            {
                // Merging is limited to where the clip box overlaps the second surface's bounds;
                // that surface must also be a PdfRenderingSurface.
                MivaFen.Rendering.Core.BoundingBox mergeBoundingBox = MivaFen.Rendering.Core.BoundingBox.Intersect(this.managerHeader, (this.previousSession as MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface).Bounds);

                // A zero or negative width or height means no overlap, so the clip surface is used
                // unmerged.
                if (mergeBoundingBox.Width > 0 && mergeBoundingBox.Height > 0)
                {
                    this.pathEnabled = this.sessionSet.Merge(this.previousSession, mergeBoundingBox);
                }
                else
                {
                    this.pathEnabled = this.sessionSet;
                }

                this.wrapper = this.managerHeader;
            }
            else if (this.sessionSet != null)
            {
                this.pathEnabled = this.sessionSet;
                this.wrapper = this.managerHeader;
            }
            else if (this.previousSession != null)
            {
                this.wrapper = this.managerHeader;
                // With no clip surface, the second surface is expanded to the clip box instead of
                // merged.
                this.pathEnabled = this.previousSession.Expand(this.wrapper);
            }
            else
            {
                this.wrapper = this.managerHeader;
                this.pathEnabled = null;
            }
        }
    }
}

/*
 * Tracks a clip mask with its bounds and a soft mask, and keeps a combined mask and its bounds in
 * step with them. HideBuilder and ListProject change those inputs and then usually call UpdateMask
 * to rebuild the combined mask. The copy constructor copies each field, so mask references are
 * shared with the source.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class CommandToken
    {
        internal BoundingBox versionAvailable;
        internal IMaskRenderingSurface generator;
        internal IMaskRenderingSurface parentCaption;
        internal BoundingBox handlerEnabled;
        internal IMaskRenderingSurface urlInitialized;
        /// <summary>
        /// Records whether the previous HideBuilder call was in union mode.
        /// </summary>
        internal bool colorDisposed;

        internal CommandToken() { }

        internal CommandToken(CommandToken source)
        {
            versionAvailable = source.versionAvailable;
            generator = source.generator;
            parentCaption = source.parentCaption;
            handlerEnabled = source.handlerEnabled;
            urlInitialized = source.urlInitialized;
            colorDisposed = source.colorDisposed;
        }

        internal void HideBuilder(IMaskRenderingSurface clipMask, BoundingBox clipBounds, bool unionMode)
        {
            bool updateMask = true;
            // Only two union-mode calls in a row merge masks; any other pair intersects the bounds
            // instead.
            if (colorDisposed & unionMode)
            {
                FormatBookmark(clipMask);
            }
            else
            {
                handlerEnabled = BoundingBox.Intersect(handlerEnabled, clipBounds);
                // A non-empty intersection keeps clipMask, while an empty or inverted one (for
                // example X2 equal to X1) clears the clip mask.
                if (handlerEnabled.X2 > handlerEnabled.X1 && handlerEnabled.Y2 > handlerEnabled.Y1)
                {
                    parentCaption = clipMask;
                }
                else
                {
                    parentCaption = null;
                }

                if (parentCaption == null)
                {
                    if (generator != null)
                    {
                        // With no clip mask but an existing combined mask, that mask is cut to the
                        // new bounds and UpdateMask is skipped so the cut result is kept.
                        generator = generator.Extract(handlerEnabled);
                        versionAvailable = handlerEnabled;
                        updateMask = false;
                    }
                }
            }
            colorDisposed = unionMode;
            if (updateMask) UpdateMask();
        }

        internal void ListProject(IMaskRenderingSurface softMask)
        {
            // Rebuilds only when a soft mask is set or cleared; replacing null with null changes
            // nothing.
            bool updateMask = urlInitialized != null || softMask != null;
            urlInitialized = softMask;
            if (updateMask) UpdateMask();
        }

        internal void FormatBookmark(IMaskRenderingSurface clipMask)
        {
            if (parentCaption != null)
            {
                // Union happens only when a clip mask already exists, and the bounds are then read
                // from the result.
                parentCaption = parentCaption.Union(parentCaption, clipMask);
                handlerEnabled = (parentCaption as PdfRenderingSurface).Bounds;
            }
        }

        private void UpdateMask()
        {
            if (parentCaption != null && urlInitialized != null)
            {
                // The soft mask is merged only over the overlap of the clip bounds and its own
                // bounds; zero width or height leaves the clip mask alone.
                BoundingBox overlap = BoundingBox.Intersect(handlerEnabled, (urlInitialized as PdfRenderingSurface).Bounds);
                if (overlap.Width > 0 && overlap.Height > 0)
                {
                    generator = parentCaption.Merge(urlInitialized, overlap);
                }
                else
                {
                    generator = parentCaption;
                }
                versionAvailable = handlerEnabled;
            }
            else if (parentCaption != null)
            {
                generator = parentCaption;
                versionAvailable = handlerEnabled;
            }
            else if (urlInitialized != null)
            {
                versionAvailable = handlerEnabled;
                // Without a clip mask, the soft mask is expanded to the clip bounds.
                generator = urlInitialized.Expand(versionAvailable);
            }
            else
            {
                // With neither mask, there is no combined mask.
                versionAvailable = handlerEnabled;
                generator = null;
            }
        }
    }
}

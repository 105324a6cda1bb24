/*
 * Tracks a clip region as bounds plus mask, an optional second mask, and the combined mask with
 * its bounds. ProcessAssistant updates the clip and PublishComponent updates the second mask. Both
 * then rebuild the combined result through SelectControl, except when the clip mask is gone and a
 * combined mask exists, where that mask is cut down to the window instead.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo {
    internal class PackageSettings {
        internal BoundingBox logPosition;
        internal IMaskRenderingSurface managerInitialized;
        internal IMaskRenderingSurface pathHeader;
        internal BoundingBox firstWindow;
        internal IMaskRenderingSurface lockMap;
        internal bool generatorDisposed;
        internal PackageSettings() {

        }
        /// <summary>
        /// Copies every field, so the surface fields refer to the same mask objects as in other.
        /// </summary>
        internal PackageSettings(PackageSettings other) {
            logPosition = other.logPosition;
            managerInitialized = other.managerInitialized;
            pathHeader = other.pathHeader;
            firstWindow = other.firstWindow;
            lockMap = other.lockMap;
            generatorDisposed = other.generatorDisposed;
        }
        internal void ProcessAssistant(IMaskRenderingSurface mask, BoundingBox bounds, bool accumulate) {
            bool updateMask = true;
            // Two accumulating calls in a row union the new mask into the current clip instead of
            // intersecting the bounds.
            if (generatorDisposed && accumulate) {
                BatchBuildPage(mask);
            } else {
                firstWindow = BoundingBox.Intersect(firstWindow, bounds);
                // The mask is kept only if the window has positive width and height; an empty
                // window clears it.
                if (firstWindow.X2 > firstWindow.X1 && firstWindow.Y2 > firstWindow.Y1) {
                    this.pathHeader = mask;
                } else {
                    this.pathHeader = null;
                }
                // With no clip mask left, the existing combined mask is trimmed to the window and
                // the rebuild is skipped.
                if (this.pathHeader == null && this.managerInitialized != null) {
                    this.managerInitialized = this.managerInitialized.Extract(firstWindow);
                    this.logPosition = firstWindow;
                    updateMask = false;
                }
            }
            generatorDisposed = accumulate;
            if (updateMask) {
                SelectControl();
            }
        }
        internal void PublishComponent(IMaskRenderingSurface mask) {
            // Rebuilds unless the second mask was null and stays null.
            bool changed = lockMap != null || mask != null;
            lockMap = mask;
            if (changed) {
                SelectControl();
            }
        }
        internal void BatchBuildPage(IMaskRenderingSurface mask) {
            if (pathHeader != null) {
                pathHeader = pathHeader.Union(pathHeader, mask);
                firstWindow = (pathHeader as PdfRenderingSurface).Bounds;
            }
        }
        /// <summary>
        /// Chooses the combined mask. It is the clip merged with the second mask over their
        /// overlap, or the clip alone when they don't overlap or no second mask is set. If only the
        /// second mask exists, it is expanded to the window; with neither, it is null.
        /// </summary>
        void SelectControl() {
            if (pathHeader != null) {
                if (lockMap != null) {
                    BoundingBox overlap = BoundingBox.Intersect(firstWindow, (lockMap as PdfRenderingSurface).Bounds);
                    if (overlap.Width > 0 && overlap.Height > 0) {
                        managerInitialized = pathHeader.Merge(lockMap, overlap);
                    } else {
                        managerInitialized = pathHeader;
                    }
                    logPosition = firstWindow;
                } else {
                    managerInitialized = pathHeader;
                    logPosition = firstWindow;
                }
            } else if (lockMap != null) {
                logPosition = firstWindow;
                managerInitialized = lockMap.Expand(logPosition);
            } else {
                logPosition = firstWindow;
                managerInitialized = null;
            }
        }
    }
}

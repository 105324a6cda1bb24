/*
 * Tracks a mask state made of a current mask surface with its bounds, an optional second mask, and
 * a cached combined surface with the bounds it covers. DisconnectBookmark narrows or unions the
 * current mask and AddConfig swaps the second mask; both then rebuild the cache through
 * ReplaceWindow, except when a dropped mask lets the cache be trimmed directly.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ServerInvoker
    {
        internal BoundingBox lockHeader;
        internal IMaskRenderingSurface lastVariable;
        internal IMaskRenderingSurface activeSession;
        internal BoundingBox session;
        internal IMaskRenderingSurface containerDisposed;
        internal bool nodeDisposed;

        internal ServerInvoker()
        {
        }

        /// <summary>
        /// Copies field values only; the interface-typed surface fields end up referring to the
        /// same objects as the source.
        /// </summary>
        internal ServerInvoker(ServerInvoker lockHeader)
        {
            this.lockHeader = lockHeader.lockHeader;
            lastVariable = lockHeader.lastVariable;
            activeSession = lockHeader.activeSession;
            session = lockHeader.session;
            containerDisposed = lockHeader.containerDisposed;
            nodeDisposed = lockHeader.nodeDisposed;
        }

        /// <summary>
        /// When the previous call and this one both pass true, the surface is unioned into the
        /// current mask; otherwise the bounds are intersected, e.g. (0,0,10,10) with (5,5,20,20)
        /// gives (5,5,10,10) and keeps the surface, while a disjoint box gives no extent and drops
        /// it.
        /// </summary>
        internal void DisconnectBookmark(IMaskRenderingSurface lockHeader, BoundingBox lastVariable, bool activeSession)
        {
            bool replaceWindow = true;

            if (nodeDisposed && activeSession)
            {
                CleanDatabase(lockHeader);
            }
            else
            {
                session = BoundingBox.Intersect(session, lastVariable);
                if (session.X2 > session.X1 && session.Y2 > session.Y1)
                {
                    this.activeSession = lockHeader;
                }
                else
                {
                    this.activeSession = null;
                }

                // With no current mask but a cached surface, the cache is cut to the new bounds
                // instead of rebuilt, so ReplaceWindow is skipped.
                if (this.activeSession == null && this.lastVariable != null)
                {
                    this.lastVariable = this.lastVariable.Extract(session);
                    this.lockHeader = session;

                    replaceWindow = false;
                }
            }

            nodeDisposed = activeSession;

            if (replaceWindow)
            {
                ReplaceWindow();
            }
        }

        internal void AddConfig(IMaskRenderingSurface lockHeader)
        {
            // Rebuilds only when the second mask was or becomes set; replacing null with null
            // changes nothing.
            bool replaceWindow = containerDisposed != null || lockHeader != null;
            containerDisposed = lockHeader;

            if (replaceWindow)
            {
                ReplaceWindow();
            }
        }

        /// <summary>
        /// Does nothing while no current mask is set; the union result must be a
        /// PdfRenderingSurface or the cast throws.
        /// </summary>
        internal void CleanDatabase(IMaskRenderingSurface lockHeader)
        {
            if (activeSession != null)
            {
                activeSession = activeSession.Union(activeSession, lockHeader);

                session = ((PdfRenderingSurface)activeSession).Bounds;
            }
        }
        
        private void ReplaceWindow()
        {
            if (activeSession != null && containerDisposed != null)
            {
                BoundingBox intersectBounds = BoundingBox.Intersect(session, ((PdfRenderingSurface)containerDisposed).Bounds);

                // Merges only over an overlap with positive width and height; otherwise the
                // current mask is used alone.
                lastVariable = (intersectBounds.Width > 0 && intersectBounds.Height > 0) ? activeSession.Merge(containerDisposed, intersectBounds) : activeSession;
                lockHeader = session;
            }
            else if (activeSession != null)
            {
                lastVariable = activeSession;
                lockHeader = session;
            }
            else if (containerDisposed != null)
            {
                lockHeader = session;
                lastVariable = containerDisposed.Expand(lockHeader);
            }
            else
            {
                lockHeader = session;
                lastVariable = null;
            }
        }
    }
}

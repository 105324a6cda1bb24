/*
 * Maintains a combined output surface and its bounds from two mask surface inputs: a clipped
 * primary surface and a separately set secondary one. DisableAction and DisableServer update the
 * inputs and then call BatchBuildDrive, which rebuilds generatorToken and dataDisposed.
 * ConnectIcon grows the primary by union while accumulation is on. The copy constructor shares
 * surface references with the source.
 */
namespace MivaFen.Render.Uwp
{
    internal class PaneEditor
    {
        internal Rendering.Core.BoundingBox dataDisposed;
        internal Rendering.RenderingSurfaces.IMaskRenderingSurface generatorToken;
        internal Rendering.RenderingSurfaces.IMaskRenderingSurface messageEnabled;
        internal Rendering.Core.BoundingBox lockList;
        internal Rendering.RenderingSurfaces.IMaskRenderingSurface generatorPosition;
        internal bool childValues;

        internal PaneEditor()
        {

        }

        internal PaneEditor(PaneEditor dataDisposed)
        {
            this.dataDisposed = dataDisposed.dataDisposed;
            generatorToken = dataDisposed.generatorToken;
            messageEnabled = dataDisposed.messageEnabled;
            lockList = dataDisposed.lockList;
            generatorPosition = dataDisposed.generatorPosition;
            childValues = dataDisposed.childValues;
        }

        /// <summary>
        /// A call whose flag is true while childValues is already true unions the surface into the
        /// current primary. Otherwise lockList is clipped to the given box, and the surface is kept
        /// only if the clipped box has positive area.
        /// </summary>
        internal void DisableAction(Rendering.RenderingSurfaces.IMaskRenderingSurface dataDisposed, Rendering.Core.BoundingBox generatorToken, bool messageEnabled)
        {
            var recalc = true;

            if (childValues && messageEnabled)
            {
                ConnectIcon(dataDisposed);
            }
            else
            {
                lockList = Rendering.Core.BoundingBox.Intersect(lockList, generatorToken);

                if (lockList.X2 > lockList.X1 && lockList.Y2 > lockList.Y1)
                {
                    this.messageEnabled = dataDisposed;
                }
                else
                {
                    this.messageEnabled = null;
                }

                // When the primary is dropped but an output exists, the old output is cropped to
                // the clipped box instead of being rebuilt.
                if (this.messageEnabled == null && this.generatorToken != null)
                {
                    this.generatorToken = this.generatorToken.Extract(lockList);
                    this.dataDisposed = lockList;
                    recalc = false;
                }
            }

            // The flag is stored last, so the first true call only starts accumulation, and later
            // true calls union.
            childValues = messageEnabled;

            if (recalc)
            {
                BatchBuildDrive();
            }
        }

        internal void DisableServer(Rendering.RenderingSurfaces.IMaskRenderingSurface dataDisposed)
        {
            // The rebuild is skipped only when both the old and new secondary are null.
            var recalc = generatorPosition != null || dataDisposed != null;

            generatorPosition = dataDisposed;

            if (recalc)
            {
                BatchBuildDrive();
            }
        }

        internal void ConnectIcon(Rendering.RenderingSurfaces.IMaskRenderingSurface dataDisposed)
        {
            if (messageEnabled != null)
            {
                messageEnabled = messageEnabled.Union(messageEnabled, dataDisposed);
                // The union result must be a PdfRenderingSurface, because Bounds is read through a
                // cast.
                lockList = ((Rendering.RenderingSurfaces.PdfRenderingSurface)messageEnabled).Bounds;
            }
        }

        private void BatchBuildDrive()
        {
            if (messageEnabled != null && generatorPosition != null)
            {
                // For example, lockList 0..10 and secondary bounds 5..20 on both axes overlap at
                // 5..10, a 5 by 5 area, so the two surfaces are merged over it.
                var item = Rendering.Core.BoundingBox.Intersect(lockList, ((Rendering.RenderingSurfaces.PdfRenderingSurface)generatorPosition).Bounds);

                if (item.Width > 0 && item.Height > 0)
                {
                    generatorToken = messageEnabled.Merge(generatorPosition, item);
                }
                else
                {
                    generatorToken = messageEnabled;
                }

                dataDisposed = lockList;
            }
            else if (messageEnabled != null)
            {
                generatorToken = messageEnabled;
                dataDisposed = lockList;
            }
            else if (generatorPosition != null)
            {
                dataDisposed = lockList;
                // With only a secondary, the output is the secondary expanded to lockList.
                generatorToken = generatorPosition.Expand(dataDisposed);
            }
            else
            {
                dataDisposed = lockList;
                generatorToken = null;
            }
        }
    }
}

/*
 * Renders a page by splitting its bounds into previousUserData tiles, each handled by its own
 * PdfTileRenderer with a cloned graphic renderer. Each tile is driven through an EditorToken that
 * is started at once. QuoteFunction must run first, because it builds the tokens that SortPath,
 * JoinPath and FormatPath forward to and that EnableAspect collects errors from. The event array
 * passed in needs one more slot than the tile count, since tile i uses slot i + 1.
 */
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    class DriveType : PdfTileRenderer
    {
        private int userDataInitialized;
        private int previousUserData;

        EditorToken[] nextData;
        ManualResetEventSlim[] reasonHandle;
         
        internal DriveType(int userDataCount, int previousUserData,IGraphicRenderer propStoreID, ManualResetEventSlim[] optionsPosition): base(0, previousUserData)
        {
            userDataInitialized = userDataCount;
            this.previousUserData = previousUserData;
            graphicRenderer = propStoreID;
            reasonHandle = optionsPosition;
        }

  
        internal override void QuoteFunction(PdfRenderingSurface userDataCount, BoundingBox previousUserData, BoundingBox propStoreID, PdfStandardRectangle optionsPosition, PdfRendererSettings firstHandler, int activeColor, double userDataInitialized)
        {
            // A renderer is created only when none was supplied; each tile then works on its own
            // clone.
            if (base.graphicRenderer == null)
                base.graphicRenderer = new OutlineTree(this.previousUserData, firstHandler);

            // Moves the bounds to the origin while keeping width and height, before they are
            // assigned to the surface and split among the tiles.
            previousUserData.X2 -= previousUserData.X1;
            previousUserData.Y2 -= previousUserData.Y1;
            previousUserData.X1 = 0;
            previousUserData.Y1 = 0;
            userDataCount.Bounds = previousUserData;

            // A single tile covers the whole area without calling Split.
            BoundingBox[] b = this.previousUserData > 1 ? previousUserData.Split(this.previousUserData) : new BoundingBox[] { previousUserData };
            nextData = new EditorToken[this.previousUserData];
            for (int i = 0; i < this.previousUserData; i++)
            {
                PdfTileRenderer tr = new PdfTileRenderer(i, this.previousUserData, firstHandler.EnableRenderingCache);
                tr.GraphicRenderer = graphicRenderer.Clone();
                tr.QuoteFunction(userDataCount, previousUserData, b[i], optionsPosition, firstHandler, activeColor, userDataInitialized);

                reasonHandle[i + 1] = new ManualResetEventSlim(false);
                nextData[i] = new EditorToken(tr, this.userDataInitialized, firstHandler, reasonHandle[i + 1]);
                nextData[i].FormatPath = ToolboxTable.ConnectConfig(29882) + i;
                nextData[i].QuoteFunction();
            }
        }

        internal override void SortPath ()
        {
            for (int i = 0; i < previousUserData; i++)
            {
                nextData[i].BuildDialog.SortPath();
            }
        }

        internal void JoinPath ()
        {
            for (int i = 0; i < previousUserData; i++)
            {
                nextData[i].BuildDialog.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void FormatPath (PdfRenderNode userDataCount, PdfRendererSettings previousUserData)
        {
            for (int i = 0; i < this.previousUserData; i++)
            {
                // The node must actually be a DriveSettings, or the cast throws.
                nextData[i].SortPath((DriveSettings)userDataCount);
            }
        }

        internal List<PdfRenderingError> EnableAspect ()
        {
            // Returns an empty list when no tile reported an error.
            List<PdfRenderingError> errorList = new List<PdfRenderingError>();
            for (int i = 0; i < nextData.Length; i++)
                if (nextData[i].HideEmulator != null)
                    errorList.Add(nextData[i].HideEmulator);
            return errorList;
        }
    }
}

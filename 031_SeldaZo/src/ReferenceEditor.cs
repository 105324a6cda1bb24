/*
 * Splits a rendering area into totalBands parts and drives one PdfTileRenderer per part, each
 * wrapped in a ServerInfo worker with its own ManualResetEventSlim. UncheckBookmark must run
 * first, because it creates the bandWorkers array that ListMenu, PrintToolbar, Change and
 * LoadMemory loop over. Each tile renderer gets its own clone of the shared graphic renderer. Slot
 * 0 of doneEvents is not written here; slots 1 to totalBands get a new event each.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class ReferenceEditor : PdfTileRenderer
    {
        int workerSetting;
        int totalBands;
        ServerInfo[] bandWorkers;
        ManualResetEventSlim[] doneEvents;

        /// <summary>
        /// graphicRenderer may be null here; in that case UncheckBookmark creates a TextFileHelper
        /// the first time it runs.
        /// </summary>
        internal ReferenceEditor(int workerSetting, int bandCount, 
            IGraphicRenderer graphicRenderer, ManualResetEventSlim[] doneEvents)
           :base(0, bandCount)
        {
            this.workerSetting = workerSetting;
            this.totalBands = bandCount;
            this.graphicRenderer = graphicRenderer;
            this.doneEvents = doneEvents;
        }

        internal override void UncheckBookmark(PdfRenderingSurface surface, BoundingBox bounds, BoundingBox tileBounds,
                    PdfStandardRectangle rectangle, PdfRendererSettings settings,int mode, double factor)
        {
            if (graphicRenderer == null)
                graphicRenderer = new TextFileHelper(this.totalBands, settings);

            // Moves the bounds to the origin while keeping their size: (100,50,300,250) becomes
            // (0,0,200,200).
            bounds.X2 = bounds.X2 - bounds.X1;
            bounds.Y2 = bounds.Y2 - bounds.Y1;
            bounds.X1 = 0;
            bounds.Y1 = 0;

            surface.Bounds = bounds;

            // With a single band the whole area is used as is, without splitting.
            BoundingBox[] bbs = this.totalBands > 1 ? bounds.Split(this.totalBands) : new BoundingBox[] { bounds };

            bandWorkers = new ServerInfo[this.totalBands];

            for (int i = 0; i < this.totalBands; i++)
            {
                PdfTileRenderer rr = new PdfTileRenderer(i, this.totalBands, settings.EnableRenderingCache);
                rr.GraphicRenderer = graphicRenderer.Clone();
                rr.UncheckBookmark(surface, bounds, bbs[i], rectangle, settings,mode, factor);

                // doneEvents must have at least totalBands+1 slots, because band i uses slot i+1.
                doneEvents[i + 1] = new ManualResetEventSlim(false);

                bandWorkers[i] = new ServerInfo(rr, this.workerSetting, settings, doneEvents[i + 1]);
                // Each worker gets a label made from ReferenceTable.CloseTeltanex(31704) with its
                // band index appended.
                bandWorkers[i].UncheckBookmark = ReferenceTable.CloseTeltanex(31704) + i.ToString();
                bandWorkers[i].ListMenu();
            }
        }

        internal override void ListMenu()
        {
            for (int i = 0; i < totalBands; i++)
            {
                bandWorkers[i].DisablePackage.ListMenu();
            }
        }

        internal void PrintToolbar()
        {
            for (int i = 0; i < totalBands; i++)
            {
                bandWorkers[i].DisablePackage.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void Change(PdfRenderNode node, PdfRendererSettings settings)
        {
            for (int i = 0; i < totalBands; i++)
            {
                // The same node goes to every worker; the cast through object throws
                // InvalidCastException when the node is not a BuilderInvoker.
                bandWorkers[i].Change((BuilderInvoker)(object)node);
            }
        }

        /// <summary>
        /// Collects the error of each worker that reports one; the list is empty when no band has
        /// failed.
        /// </summary>
        internal List<PdfRenderingError> LoadMemory()
        {
            List<PdfRenderingError> res = new List<PdfRenderingError>();
            for (int i = 0; i < bandWorkers.Length; i++)
            {
                if (bandWorkers[i].AllocateAction != null)
                {
                    res.Add(bandWorkers[i].AllocateAction);
                }
            }
            return res;
        }

    }
}

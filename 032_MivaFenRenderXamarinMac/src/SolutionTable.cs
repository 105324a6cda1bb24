/*
 * Coordinating tile renderer that splits a page into queueCount bands and renders each band on its
 * own PageEditor thread. BuildActivity must run first, because it creates the tile renderers,
 * reset events and threads for each band. Afterwards, DisconnectPlugin broadcasts every node to
 * all threads and ListDatabase post-processes the graphic renderer of each band. PrintActivity
 * then gathers the errors the threads recorded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Mac {
    
    internal class SolutionTable : PdfTileRenderer {
	
		private Int32 pageIndex;
        private Int32 queueCount;
        private PageEditor[] renderThreads;
		private ManualResetEventSlim[] resetEventsArr;

		internal SolutionTable(
			Int32 pageIndex,
			Int32 queueCount,
			IGraphicRenderer graphicRenderer,
			ManualResetEventSlim[] resetEventsArr) : base(0, queueCount)
		{
			this.pageIndex = pageIndex;
			this.queueCount = queueCount;
			this.graphicRenderer = graphicRenderer;
			this.resetEventsArr = resetEventsArr;
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="surfaceBounds"></param>
        /// <param name="renderBounds"></param>
        /// <param name="cropbox"></param>
        /// <param name="renderingSettings"></param>
        /// <param name="rotationAngle"></param>
        /// <param name="scaleFactor"></param>
        internal override void BuildActivity(PdfRenderingSurface surface, BoundingBox surfaceBounds, BoundingBox renderBounds, PdfStandardRectangle cropbox, PdfRendererSettings renderingSettings, Int32 rotationAngle, Double scaleFactor) {
			if (this.graphicRenderer == null) {
				this.graphicRenderer = new AddinLoader(queueCount, renderingSettings);
			}
			
			// Moves the bounds to the origin and keeps their size: X1 = 100, X2 = 400 becomes X1 =
			// 0, X2 = 300.
			surfaceBounds.X2 = surfaceBounds.X2 - surfaceBounds.X1; 
			surfaceBounds.Y2 = surfaceBounds.Y2 - surfaceBounds.Y1;
			surfaceBounds.X1 = 0; 
			surfaceBounds.Y1 = 0;

			surface.Bounds = surfaceBounds;

            // Split gives one band per thread; with a single thread, that thread renders the whole
            // normalized surface.
            BoundingBox[] bounds = (this.queueCount > 1) ? surfaceBounds.Split(this.queueCount) : new BoundingBox[] { surfaceBounds };
            renderThreads = new PageEditor[queueCount];
            
            for (Int32 i = 0; i < this.queueCount; i++) {
				PdfTileRenderer tileRenderer = new PdfTileRenderer(i, this.queueCount, renderingSettings.EnableRenderingCache);
				// Each band's renderer gets Clone() of the shared graphic renderer instead of the
				// instance itself.
				tileRenderer.GraphicRenderer = this.graphicRenderer.Clone();
				tileRenderer.BuildActivity(surface, surfaceBounds, bounds[i], cropbox, renderingSettings, rotationAngle, scaleFactor);

				// Slot i + 1 holds worker i's event and slot 0 is not touched here, so
				// resetEventsArr needs at least queueCount + 1 entries.
				this.resetEventsArr[i + 1] = new ManualResetEventSlim(false);
				this.renderThreads[i] = new PageEditor(tileRenderer, this.pageIndex, renderingSettings, this.resetEventsArr[i + 1]);
                this.renderThreads[i].BuildActivity = "RenderThread" + i;
                this.renderThreads[i].DisconnectCommand();
            }
        }

        internal override void DisconnectCommand() {
            for (Int32 i = 0; i < this.queueCount; i++) {
                this.renderThreads[i].ConnectActivity.DisconnectCommand();
            }
        }

        internal void ListDatabase() {
            for (Int32 i = 0; i < this.queueCount; i++) {
				this.renderThreads[i].ConnectActivity.GraphicRenderer.PostProcessRenderingSurface();
            }
        }

        internal override void DisconnectPlugin(PdfRenderNode renderNode, PdfRendererSettings renderingSettings) {
            for (Int32 i = 0; i < this.queueCount; i++) {
				// The same node goes to every thread, so its pending count has to equal
				// queueCount. With a smaller count it returns to the pool while threads still use
				// it; with a larger one it never returns.
				this.renderThreads[i].DisconnectPlugin((MenuLoader)renderNode);
            }
        }

        internal List<PdfRenderingError> PrintActivity() {
            List<PdfRenderingError> errors = new List<PdfRenderingError>();

            for (Int32 i = 0; i < this.renderThreads.Length; i++) {
                // Read this only after the workers' events are set, since each error is written on
                // its worker's thread.
                if (this.renderThreads[i].ProcessLine != null) {
                    errors.Add(this.renderThreads[i].ProcessLine);
                }
            }

            return errors;
        }
    }
}

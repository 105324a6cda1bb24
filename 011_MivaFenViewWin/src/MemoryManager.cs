/*
 * Renders one tile's pixels on a thread-pool thread and posts completion back through a
 * synchronization context. It is built with the ComponentStack to fill, a zoom given in percent
 * that is turned into a scale factor, and shared page data. SelectView runs
 * PdfTileRenderer.RenderTile into the stack's pixel array using the geometry on the stack's
 * ComponentSerializer, then posts captionID with itself. OrderPartition sets the cancel flag
 * firstPath and stops a render already running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	class MemoryManager
	{
        private Dictionary<object, object> renderCache;
        private Dictionary<object, object> pageData;

        private PdfTileRenderer tileRenderer;

		internal MemoryManager(ComponentStack inp, double yJoin, SynchronizationContext synCtx, Dictionary<object, object> pageData)
		{
			// Example: PartitionHelper passes 100 * 96 / 72 = 133.33 at 96 dpi, which gives a
			// scale of 1.3333.
			this.zoom = yJoin / 100.0;
			this.stack = inp;
			this.syncContext = synCtx;
            this.pageData = pageData;
            this.renderCache = new Dictionary<object, object>();
            this.settings = new PdfRendererSettings();
		}

		private double zoom;

		/// <summary>
		/// Cancel flag: set by OrderPartition and read by the completion handler to decide whether
		/// the tile is cached or released.
		/// </summary>
		internal volatile bool firstPath;

		private SynchronizationContext syncContext;

		private ComponentStack stack;
		internal ComponentStack SplitStore
		{
			get { return this.stack; }
			set { this.stack = value; }
		}

		/// <summary>
		/// Completion callback; it receives this MemoryManager as its state.
		/// </summary>
		internal SendOrPostCallback captionID;

		private IGraphicRenderer graphicRenderer;
		internal IGraphicRenderer AllocateImage
		{
			get { return this.graphicRenderer; }
			set { this.graphicRenderer = value; }
		}

		private PdfRenderList renderList;
		internal PdfRenderList SplitDomain
		{
			get { return this.renderList; }
			set { this.renderList = value; }
		}

		private PdfRendererSettings settings;
		internal PdfRendererSettings CloneContext
		{
			get { return this.settings; }
			set { this.settings = value; }
		}

		internal void OrderPartition()
		{
			this.firstPath = true;
            if (this.tileRenderer != null)
                this.tileRenderer.CancelRendering();
		}

		internal void SelectView(object state)
		{
			PdfRenderList rends = (PdfRenderList)state;
			ComponentSerializer es = this.stack.valuesEnabled;

            // Stored in a field before rendering so that OrderPartition, called from another
            // thread, can cancel it.
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;
            try
            {
                // The BoundingBox is built as (x, y, x + width, y + height) from nextFilter, and
                // the pixel area from the serializer's bounds.
                this.tileRenderer.RenderTile(this.stack.valuesEnabled.JoinDialog, this.stack.LoadVector, new BoundingBox(es.nextFilter[0], es.nextFilter[1], es.nextFilter[0] + es.nextFilter[2], es.nextFilter[1] + es.nextFilter[3]), es.currentReason, es.userDataCount, es.parentName,
                es.syncObject, es.valuesInitialized, es.syncObjectCollection - es.syncObject, es.valuesCollection - es.valuesInitialized, this.zoom, rends, this.renderCache, this.settings);
            }
            catch (Exception)
            {
            }

            this.syncContext.Post(this.captionID, this);
		}

		/// <summary>
		/// Renders the list stored in SplitDomain; the st argument is not read.
		/// </summary>
		internal void JoinDialog(object st)
		{
			this.SelectView(this.renderList);
		}
	}
}

/*
 * Turns tile requests from a view into batched background render jobs. FormatBookmark reuses
 * finished tiles from the tile cache and gathers pending ones into one batch. It sizes a shared
 * pixel buffer to the batch's bounding box and queues a single render context. The queue's
 * callbacks then either hand rendered tiles to the cache or reset them. Dispose stops the queue
 * and waits before releasing the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class ProjectStream : IDisposable
	{
		uint requestCounter;
		OutlineEditor view;
		DatabaseTable renderQueue;
		int[] pixelBuffer;
		ViewProvider tileCache;

		internal ProjectStream(OutlineEditor view)
		{
			this.view = view;

			this.tileCache = new ViewProvider();

			this.renderQueue = new DatabaseTable(this);
			this.renderQueue.childId += this.OnTilesReset;
			this.renderQueue.nameHandle += this.OnTilesRendered;
			this.renderQueue.lastHandler += this.OnRequestsCompleted;
			this.requestCounter = 0;
		}

		internal OutlineEditor GenerateTreeNode
		{
			get { return this.view; }
		}

		internal ViewProvider OrderStub
		{
			get { return this.tileCache; }
		}

		internal IGraphicRendererFactory HideBuilder
		{
			get { return this.renderQueue.QuoteNode; }
			set { this.renderQueue.QuoteNode = value; }
		}

		internal bool ListProject
		{
			get { return this.renderQueue.NavigateAspect; }
		}

		internal Dictionary<long, DriveList> FormatBookmark(ProjectSet command, Dictionary<long, DriveList> tiles, MenuTree tree, int layer, double scaleX, double scaleY)
		{
			var dictionary = new Dictionary<long, DriveList>();
			var splittedTileInfos = new List<DriveList>();
			foreach (var item in tiles)
			{
				DriveList tileInfoEx = this.tileCache.ListProject(item.Value);
				// Finished tiles keep the caller's key; pending ones are keyed by their own packed
				// key.
				if (!tileInfoEx.UnregisterConnection)
				{
					dictionary.Add(item.Key, tileInfoEx);
				}
				else
				{
					// Only pending tiles for which IncreaseXmlFile returns false join the new
					// batch; the others are still returned.
					if (!tree.IncreaseXmlFile(item.Value))
					{
						splittedTileInfos.Add(tileInfoEx);
						tileInfoEx.SelectBuilder();
						tree.SplitDockingPane(tileInfoEx);
					}

					dictionary.Add(tileInfoEx.CheckTeltanex, tileInfoEx);
				}
			}

			if (splittedTileInfos.Count > 0)
			{
				var pageCommand = command as ProcessService;
				if (pageCommand != null)
				{
					pageCommand.HideMemory();
				}

				// The bounds cover every tile in the batch, so one pixel buffer and one render
				// request serve them all.
				int[] bounds = this.GetBounds(splittedTileInfos);

				CommandSet renderData = null;

				PdfRenderList snapshot;

				if (pageCommand != null)
				{
					renderData = this.view.Document.JoinSelection(this.view.UISyncContext, pageCommand.SortStub.Page);
					snapshot = renderData.NavigateSelection;
				}
				else
				{
					ContextScope annotationCommand = command as ContextScope;

					PdfPage page = annotationCommand.CheckMemory.VisualPage.Page;
					PdfAnnotation annotation = annotationCommand.CheckMemory.Annotation;
					int number = page.Annotations.IndexOf(annotation);

					// The flag makes OrderView build data for this annotation once and is then
					// cleared, so later batches use the page's render data.
					if (annotationCommand.CheckMemory.TogglePartition)
					{
						renderData = this.view.Document.OrderView(this.view.UISyncContext, annotation);
						annotationCommand.CheckMemory.TogglePartition = false;
					}
					else
					{
						renderData = this.view.Document.JoinSelection(this.view.UISyncContext, page);
					}

					// There are two lists per annotation, selected by 2*number + layer; for
					// example, annotation 1 on layer 1 uses slot 3.
					snapshot = renderData.GenerateTreeNode[(2 * number) + layer];
				}
				
				this.pixelBuffer = this.JoinSelection(bounds);

				// The request counter is a uint, so it wraps to 0 after uint.MaxValue under
				// unchecked arithmetic.
				TreeNodeSerializer context = new TreeNodeSerializer(this.view.UISyncContext, command, splittedTileInfos, bounds, scaleX, scaleY, renderData, snapshot, this.pixelBuffer)
				{
					ViewView = layer,
					OrderView = this.requestCounter++
				};

				this.renderQueue.OrderImage(context,
					new PdfDocumentView.SolutionFactory(this.view.DocumentID, this.view.ScaledZoom, this.view.ScreenDpi, this.view.AvailableClientSize));
			}

			return dictionary;
		}

		private void OnTilesRendered(object state)
		{
			TreeNodeSerializer context = (TreeNodeSerializer)state;
			// Hands the rendered tiles and their layer to the tree, then stores them in the tile
			// cache, and only then calls CheckTeltanex on the context.
			context.JoinActivity.EditAspect(context.JoinSelection, context.ViewView);
			this.tileCache.OrderStub(context.JoinSelection);
			context.CheckTeltanex();
		}

		private void OnTilesReset(object state)
		{
			TreeNodeSerializer context = (TreeNodeSerializer)state;
			foreach (DriveList item in context.JoinSelection)
			{
				// Marks every tile of the batch as no longer pending before returning them to the
				// tree with the reset argument true.
				item.UnregisterConnection = false;
				item.HideIcon = false;
			}
			context.JoinActivity.ResolveStub(context.JoinSelection, true, context.ViewView, this.view.ExtraData);
			context.CheckTeltanex();
		}

		private void OnRequestsCompleted(object state)
		{
			this.view.RenderingRequestsCompleted();
		}

		internal void ClearEditor(int value)
		{
			this.tileCache.FormatBookmark(value);
		}

		internal void JoinActivity()
		{
			this.renderQueue.ShowDevice();
			this.tileCache.SaveNode();
		}

		#region ( method )

		private int[] GetBounds(List<DriveList> tiles)
		{
			// Rectangle dimensions
			int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
			// Takes the union of the tile rectangles in document units: tiles at columns 0 and 1
			// of row 0, each 512x512, give left 0, top 0, right 1024, bottom 512.
			foreach (DriveList tile in tiles)
			{
				if (tile.DeleteDrive < left)
				{
					left = tile.DeleteDrive;
				}
				if (tile.CleanBuilder < top)
				{
					top = tile.CleanBuilder;
				}
				if (tile.DeleteDrive + tile.PrintPage > right)
				{
					right = tile.DeleteDrive + tile.PrintPage;
				}
				if (tile.CleanBuilder + tile.ResolveProject > bottom)
				{
					bottom = tile.CleanBuilder + tile.ResolveProject;
				}
			}

			// bitmap dimensions
			return new int[] { left, top, right, bottom };
		}

		internal int[] JoinSelection(int[] bounds)
		{
			int auxWidth = bounds[2] - bounds[0];
			int auxHeight = bounds[3] - bounds[1];

			// Reuses the buffer when it holds at least width*height ints; otherwise it allocates
			// with 256 extra in each dimension. For example, 1024x512 needs 524,288 ints and gets
			// 1280*768 = 983,040.
			if (this.pixelBuffer == null || this.pixelBuffer.Length < auxWidth * auxHeight)
			{
				this.pixelBuffer = new int[(auxWidth + 256) * (auxHeight + 256)];
			}

			return this.pixelBuffer;
		}
		#endregion

		#region ( Dispose )

		public void Dispose()
		{
			// Waits on the event handed to ViewView, so the handlers are detached and the cache
			// disposed only after the queue has set it.
			using (ManualResetEventSlim stoppedEvent = new ManualResetEventSlim(false))
			{
				this.renderQueue.ViewView(stoppedEvent);
				stoppedEvent.Wait();
			}
			this.renderQueue.childId -= this.OnTilesReset;
			this.renderQueue.nameHandle -= this.OnTilesRendered;
			this.renderQueue = null;

			this.tileCache.Dispose();
		}
		#endregion
	}
}

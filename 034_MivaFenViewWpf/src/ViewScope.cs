/*
 * Renders pages on one dedicated background thread. AttachAssistant queues a request, records the
 * scale, marks the scope paused and wakes the thread. AttachFunction asks the thread to exit and
 * supplies an event that the thread sets when it stops. The thread drains the queue and drops
 * requests that ShowDisk rejects. It renders each remaining request through a PdfTileRenderer and
 * posts results to the request's SynchronizationContext. When the queue runs dry it posts
 * tileRenderCompleted once, clears isPaused and waits on syncObject for more data or exit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	internal class ViewScope
	{
		/// <summary>
		/// Guards isPaused and hasRenderData; the rendering thread waits on it and callers pulse
		/// it.
		/// </summary>
		private object syncObject = new object();

		private Thread internalThread;

		private TreeNodeSerializer viewer;

		private ConcurrentQueue<DeploymentCollection> pageRenderDatas;

		private PdfRendererSettings syncObjectHeader;

		/// <summary>
		/// Written by callers and read by the thread outside the lock, so it is volatile.
		/// </summary>
		private volatile bool exit;

		private DeploymentCollection pageRenderData;

		private IGraphicRendererFactory graphicRendererFactory;

		private PdfTileRenderer tileRenderer;

		private ManualResetEventSlim stopped;

		private int pageVersion;

		private int setVersion;

		private PdfDocumentView.IconType pageScale;

		/// <summary>
		/// Set under the lock before each Pulse and checked before each Wait, so a wake-up sent
		/// while the thread is busy is not lost.
		/// </summary>
		private bool hasRenderData;

		internal SendOrPostCallback pageRenderCompleted;

		internal SendOrPostCallback tileRenderCompleted;

		internal SendOrPostCallback pageRenderingCompleted;

		private bool isPaused;

		internal IGraphicRendererFactory GraphicRendererFactory
		{
			get
			{
				return graphicRendererFactory;
			}
			set
			{
				graphicRendererFactory = value;
				graphicRendererChanged = true;
			}
		}

		private volatile bool graphicRendererChanged;

		/// <summary>
		/// Runs on the rendering thread. The flag is cleared before the factory is read, so a
		/// change made meanwhile triggers another apply before the next render.
		/// </summary>
		private void ApplyGraphicRenderer()
		{
			graphicRendererChanged = false;
			IGraphicRendererFactory factory = graphicRendererFactory;
			tileRenderer.GraphicRenderer = ((factory != null) ? factory.CreateRenderer() : null);
		}

		/// <summary>
		/// True from a queued request until the thread finds the queue empty and goes idle.
		/// </summary>
		internal bool IsPaused => isPaused;

		internal ViewScope(TreeNodeSerializer viewer)
		{
			this.viewer = viewer;
			pageRenderDatas = new ConcurrentQueue<DeploymentCollection>();
			syncObjectHeader = new PdfRendererSettings();
			internalThread = new Thread(RenderingThread);
			internalThread.IsBackground = true;
			internalThread.Name = StubList.CloseTeltanex(5221);
			hasRenderData = false;
			syncObject = new object();
			internalThread.Start();
		}

		internal void AttachAssistant(DeploymentCollection pageRenderData, PdfDocumentView.IconType scale)
		{
			// The thread reads this scale when it dequeues, so every still-queued request is
			// checked against the newest scale.
			pageScale = scale;
			pageVersion = pageRenderData.PrintToolbar[0].DeployDeployment;
			setVersion = pageRenderData.PrintToolbar[0].FreeOutline;
			pageRenderDatas.Enqueue(pageRenderData);
			lock (syncObject)
			{
				isPaused = true;
				hasRenderData = true;
				Monitor.Pulse(syncObject);
			}
		}

		internal void AttachFunction(ManualResetEventSlim stopped)
		{
			this.stopped = stopped;
			// Once set, the thread stops after its current request, leaving any still-queued
			// requests unrendered.
			exit = true;
			lock (syncObject)
			{
				hasRenderData = true;
				Monitor.Pulse(syncObject);
			}
		}

		internal void RenderingThread()
		{
			// Created on the worker thread; a GraphicRendererFactory change is applied here
			// before the next render.
			tileRenderer = new PdfTileRenderer(0, 1);
			tileRenderer.TileRenderingProgress = (TileRenderingProgress)Delegate.Combine(tileRenderer.TileRenderingProgress, new TileRenderingProgress(RenderingProgress));
			tileRenderer.RenderNodeProvider = new PdfRenderNode.PdfRenderNodeViewerProvider();
			bool flag = false;
			SynchronizationContext synchronizationContext = null;
			while (true)
			{
				// The flag lets the loop go straight to the next request without waiting while the
				// queue is non-empty.
				if ((flag = pageRenderDatas.TryDequeue(out pageRenderData)))
				{
					synchronizationContext = pageRenderData.Change;
					PdfDocumentView.IconType iconType = pageScale;
					if (!ShowDisk(pageRenderData, iconType))
					{
						continue;
					}
					DomainScope pageInfo = pageRenderData.PrintToolbar[0].ExtractGroup;
					syncObjectHeader.BackgroundColor = ((!pageInfo.SelectPage) ? 16777215 : (-1));
					if (graphicRendererChanged)
					{
						ApplyGraphicRenderer();
					}
					try
					{
						// Example: AddRegistry {10,20,110,70} gives a tile at 10,20 of size
						// 100×50; the box is origin plus width and height.
						tileRenderer.RenderTile(-1, pageRenderData.OrderMenu, new BoundingBox(pageInfo.SelectEmulator, pageInfo.SplitWindow, pageInfo.SelectEmulator + pageInfo.AllocateContext, pageInfo.SplitWindow + pageInfo.QuoteXmlFile), pageInfo.CleanDirectory, pageInfo.CopyDockingPane, pageRenderData.AddRegistry[0], pageRenderData.AddRegistry[1], pageRenderData.AddRegistry[2] - pageRenderData.AddRegistry[0], pageRenderData.AddRegistry[3] - pageRenderData.AddRegistry[1], pageRenderData.AttachAssistant, pageRenderData.AttachFunction, pageRenderData.BatchBuildProject, syncObjectHeader);
					}
					catch
					{
					}
					if (!pageRenderData.AddPackage.DisablePackage)
					{
						AddProcess(pageRenderData.OrderMenu, pageRenderData.PrintToolbar, pageRenderData.AddRegistry, true);
						synchronizationContext.Post(pageRenderCompleted, pageRenderData);
					}
					else
					{
						synchronizationContext.Post(pageRenderingCompleted, pageRenderData);
					}
					// Reset after every request so renderer state does not carry into the next
					// one.
					tileRenderer.Reset();
				}
				if (exit)
				{
					break;
				}
				if (flag)
				{
					continue;
				}
				// Posted to the context of the last processed request; it stays null after a wait
				// until a request is processed.
				if (synchronizationContext != null)
				{
					synchronizationContext.Post(tileRenderCompleted, null);
				}
				lock (syncObject)
				{
					synchronizationContext = null;
					isPaused = false;
					// The loop guards against spurious wake-ups; the flag is then consumed.
					while (!hasRenderData)
					{
						Monitor.Wait(syncObject);
					}
					hasRenderData = false;
				}
				if (exit)
				{
					break;
				}
			}
			tileRenderer.TileRenderingProgress = (TileRenderingProgress)Delegate.Remove(tileRenderer.TileRenderingProgress, new TileRenderingProgress(RenderingProgress));
			// Only AttachFunction sets exit, and it assigns this event first, so the event is
			// non-null here.
			stopped.Set();
			viewer = null;
		}

		private void RenderingProgress()
		{
			_ = exit;
		}

		private bool ShowDisk(DeploymentCollection data, PdfDocumentView.IconType scaleData)
		{
			// A mismatch with the scale rejects the request without posting anything.
			if (pageRenderData.PrintToolbar[0].DeployDeployment != scaleData.CloneSelection)
			{
				return false;
			}
			if (pageRenderData.PrintToolbar[0].FreeOutline != scaleData.NavigateMemory)
			{
				return false;
			}
			bool flag = false;
			for (int i = 0; i < pageRenderData.PrintToolbar.Count; i++)
			{
				// The scale's size is truncated to ints; the search stops at the first slice for
				// which ProcessTextFile returns true.
				if (pageRenderData.PrintToolbar[i].ExtractGroup.ProcessTextFile(pageRenderData.PrintToolbar[i], (int)scaleData.DisablePackage.Width, (int)scaleData.DisablePackage.Height))
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				double unregisterBuilder = scaleData.UnregisterBuilder;
				for (int j = 0; j < pageRenderData.PrintToolbar.Count; j++)
				{
					if (!pageRenderData.PrintToolbar[j].DisposeTreeNode)
					{
						pageRenderData.PrintToolbar[j].DetachRegistry(!pageRenderData.PrintToolbar[j].ExtractGroup.SelectPage, unregisterBuilder, pageRenderData.PrintToolbar[j].ExtractGroup.DeleteXmlFile.Logger);
					}
				}
			}
			else
			{
				// With no slice accepted, pageRenderingCompleted is posted so the request still
				// ends without rendering.
				data.Change.Post(pageRenderingCompleted, pageRenderData);
			}
			return flag;
		}

		private void AddProcess(int[] pageRequest, List<BookmarkHelper> slices, int[] tileRequest, bool tileRenderingComplete)
		{
			int num = tileRequest[0];
			int num2 = tileRequest[1];
			int num3 = tileRequest[2] - tileRequest[0];
			_ = (tileRequest[3]);
			_ = tileRequest[1];
			foreach (BookmarkHelper slice in slices)
			{
				int attachOptions = slice.AttachOptions;
				int resolveNetwork = slice.ResolveNetwork;
				int uncheckNode = slice.UncheckNode;
				int disableToolbar = slice.DisableToolbar;
				if (slice.DisposeTreeNode)
				{
					// Offsets are relative to the tile origin: a tile left of 10 and a slice at 50
					// pass 40.
					slice.CleanDirectory(pageRequest, attachOptions - num, resolveNetwork - num2, num3);
				}
				// The only caller passes true, so SearchPlugin ends false for every slice.
				slice.SearchPlugin = !tileRenderingComplete;
			}
		}
	}
}

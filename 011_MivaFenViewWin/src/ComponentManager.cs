/*
 * Runs one background thread that takes queued ViewManager requests, renders each one with a
 * PdfTileRenderer, and posts the result callbacks to that request's SynchronizationContext.
 * AddFunction enqueues work and wakes the thread, while OrderReference asks it to stop and later
 * signals the wait handle it was given. Callers and the thread share the stopped and isRendering
 * flags under orchestrator_rendering_lock and coordinate with Monitor.Wait and Pulse. The aborted
 * flag is volatile, so the loop sees it without taking the lock. The three callback fields must be
 * set before any work is queued, because the thread posts them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.GraphicsModel;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PdfRenderNode;

namespace MivaFen.View.Win
{
	internal class ComponentManager
	{
		private MenuItemEditor documentManager;

		private readonly object orchestrator_rendering_lock = new object();

		private Thread renderThread;

		private ConcurrentQueue<ViewManager> viewManagers;

		private PdfRendererSettings renderSettings;

		private volatile bool aborted;

		private ViewManager executingViewManager;

		private IGraphicRendererFactory graphicRendererFactory;

		private PdfTileRenderer byteCodeRenderer;

		private ManualResetEventSlim stopWaitHandle;

		private int scale;

		private int rotation;

		private PdfDocumentView.LineType executingViewSettings;

		private bool isRendering;

		private bool stopped;

		internal SendOrPostCallback tileSynchronizationCallback;

		internal SendOrPostCallback tileCompleteCallback;

		internal SendOrPostCallback bitmapUpdateSynchronizationCallback;

		/// <summary>
		/// Storing a factory also replaces the live renderer's GraphicRenderer once the thread has
		/// created byteCodeRenderer; before that, only the factory is kept. A null factory clears
		/// the renderer's GraphicRenderer.
		/// </summary>
		internal IGraphicRendererFactory UncheckTextFile
		{
			get
			{
				return graphicRendererFactory;
			}
			set
			{
				graphicRendererFactory = value;
				if (byteCodeRenderer != null)
				{
					if (graphicRendererFactory != null)
					{
						byteCodeRenderer.GraphicRenderer = graphicRendererFactory.CreateRenderer();
						return;
					}
					byteCodeRenderer.GraphicRenderer = null;
				}
			}
		}

		internal bool JoinActivator => isRendering;

		/// <summary>
		/// The thread starts at once, creates its own PdfTileRenderer and then waits until
		/// AddFunction or OrderReference pulses the lock.
		/// </summary>
		internal ComponentManager(MenuItemEditor documentManager)
		{
			this.documentManager = documentManager;
			viewManagers = new ConcurrentQueue<ViewManager>();
			renderSettings = new PdfRendererSettings();
			renderThread = new Thread(UnregisterActivator);
			renderThread.IsBackground = true;
			// The thread name is read from the ProjectToken string table at offset 40.
			renderThread.Name = ProjectToken.UpdateGroup(40);
			stopped = false;
			orchestrator_rendering_lock = new object();
			renderThread.Start();
		}

		/// <summary>
		/// Records the settings that SaveForm later checks each dequeued request against.
		/// ListAssembly must hold at least one entry. Setting stopped to true under the lock is
		/// what releases the wait in UnregisterActivator, and isRendering becomes true before the
		/// thread picks up the work.
		/// </summary>
		internal void AddFunction(ViewManager viewSettings, PdfDocumentView.LineType documentViewPageRenderSettings)
		{
			executingViewSettings = documentViewPageRenderSettings;
			scale = viewSettings.ListAssembly[0].InsertClient;
			rotation = viewSettings.ListAssembly[0].SplitMenu;
			viewManagers.Enqueue(viewSettings);
			lock (orchestrator_rendering_lock)
			{
				isRendering = true;
				stopped = true;
				Monitor.Pulse(orchestrator_rendering_lock);
			}
		}

		/// <summary>
		/// The wait handle is stored before aborted is set, because the thread calls Set on it as
		/// it exits. A request that is already rendering is finished first, and then the loop
		/// breaks at its aborted check.
		/// </summary>
		internal void OrderReference(ManualResetEventSlim waitHandle)
		{
			stopWaitHandle = waitHandle;
			aborted = true;
			lock (orchestrator_rendering_lock)
			{
				stopped = true;
				Monitor.Pulse(orchestrator_rendering_lock);
			}
		}

		/// <summary>
		/// Thread body. Each pass dequeues one request, and SaveForm rejects requests whose scale
		/// or rotation is stale without rendering them. When the queue is empty, it posts
		/// tileSynchronizationCallback once to the last context used, clears isRendering and waits
		/// until stopped is set.
		/// </summary>
		internal void UnregisterActivator()
		{
			byteCodeRenderer = new PdfTileRenderer(0, 1);
			byteCodeRenderer.TileRenderingProgress = (TileRenderingProgress)Delegate.Combine(byteCodeRenderer.TileRenderingProgress, new TileRenderingProgress(ViewStore));
			byteCodeRenderer.RenderNodeProvider = new PdfRenderNodeViewerProvider();
			bool flag = false;
			SynchronizationContext printSynchronizationContext = null;
			while (true)
			{
				if (flag = viewManagers.TryDequeue(out executingViewManager))
				{
					printSynchronizationContext = executingViewManager.PrintFile;
					PdfDocumentView.LineType rendererSettings = executingViewSettings;
					if (!SaveForm(executingViewManager, rendererSettings))
					{
						continue;
					}
					FileQueue renderData = executingViewManager.ListAssembly[0].UnregisterActivator;
					// The background colour is one of two values, chosen by the first context's
					// OpenXmlFile.
					renderSettings.BackgroundColor = ((!renderData.OpenXmlFile) ? 16777215 : (-1));
					try
					{
						// The box runs from the page origin (DisposeAction, DeployForm) over the
						// region width and height. The zoom array gives the output area as x0, y0,
						// x1 minus x0 and y1 minus y0; for example, {10,20,110,70} is a 100 by 50
						// area at (10,20). Exceptions are swallowed, so the thread keeps running
						// and still posts a callback.
						byteCodeRenderer.RenderTile(-1, executingViewManager.RegisterOutline, new BoundingBox(renderData.DisposeAction, renderData.DeployForm, renderData.DisposeAction + renderData.ConnectAssembly, renderData.DeployForm + renderData.ViewDockingPane), renderData.CloseAssistant, renderData.LoadPackage, executingViewManager.IncreaseXmlFile[0], executingViewManager.IncreaseXmlFile[1], executingViewManager.IncreaseXmlFile[2] - executingViewManager.IncreaseXmlFile[0], executingViewManager.IncreaseXmlFile[3] - executingViewManager.IncreaseXmlFile[1], executingViewManager.AddFunction, executingViewManager.OrderReference, executingViewManager.TestToolbar, renderSettings);
					}
					catch
					{
					}
					// When RebuildPackage.EditMethod is false, the rendered pixels are copied into
					// the image contexts and tileCompleteCallback is posted; otherwise only
					// bitmapUpdateSynchronizationCallback is posted. Reset then readies the
					// renderer for the next request.
					if (!executingViewManager.RebuildPackage.EditMethod)
					{
						RectifyResource(executingViewManager.RegisterOutline, executingViewManager.ListAssembly, executingViewManager.IncreaseXmlFile, interlaced: true);
						printSynchronizationContext.Post(tileCompleteCallback, executingViewManager);
					}
					else
					{
						printSynchronizationContext.Post(bitmapUpdateSynchronizationCallback, executingViewManager);
					}
					byteCodeRenderer.Reset();
				}
				if (aborted)
				{
					break;
				}
				if (!flag)
				{
					if (printSynchronizationContext != null)
					{
						printSynchronizationContext.Post(tileSynchronizationCallback, null);
					}
					lock (orchestrator_rendering_lock)
					{
						printSynchronizationContext = null;
						isRendering = false;
						while (!stopped)
						{
							Monitor.Wait(orchestrator_rendering_lock);
						}
						stopped = false;
					}
					if (aborted)
					{
						break;
					}
				}
			}
			// The progress handler is unhooked before stopWaitHandle.Set, which needs the handle
			// stored by OrderReference.
			byteCodeRenderer.TileRenderingProgress = (TileRenderingProgress)Delegate.Remove(byteCodeRenderer.TileRenderingProgress, new TileRenderingProgress(ViewStore));
			stopWaitHandle.Set();
			documentManager = null;
		}

		private void ViewStore()
		{
			_ = aborted;
		}

		/// <summary>
		/// Returns false when the first context's InsertClient or SplitMenu no longer match the
		/// current settings. Otherwise, if any context passes InsertXmlFile against the settings'
		/// EditMethod width and height, it calls FreePackage on every context whose UncheckPane is
		/// false and returns true. If none passes, it posts bitmapUpdateSynchronizationCallback and
		/// returns false.
		/// </summary>
		private bool SaveForm(ViewManager viewSettings, PdfDocumentView.LineType documentViewPageRenderSettings)
		{
			if (executingViewManager.ListAssembly[0].InsertClient != documentViewPageRenderSettings.UnregisterDirectory)
			{
				return false;
			}
			if (executingViewManager.ListAssembly[0].SplitMenu != documentViewPageRenderSettings.TogglePage)
			{
				return false;
			}
			bool flag = false;
			for (int i = 0; i < executingViewManager.ListAssembly.Count; i++)
			{
				if (executingViewManager.ListAssembly[i].UnregisterActivator.InsertXmlFile(executingViewManager.ListAssembly[i], documentViewPageRenderSettings.EditMethod.Width, documentViewPageRenderSettings.EditMethod.Height))
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				double joinSelection = documentViewPageRenderSettings.JoinSelection;
				for (int j = 0; j < executingViewManager.ListAssembly.Count; j++)
				{
					if (!executingViewManager.ListAssembly[j].UncheckPane)
					{
						executingViewManager.ListAssembly[j].FreePackage(!executingViewManager.ListAssembly[j].UnregisterActivator.OpenXmlFile, joinSelection, executingViewManager.ListAssembly[j].UnregisterActivator.ClosePartition.UpdatePage);
					}
				}
			}
			else
			{
				viewSettings.PrintFile.Post(bitmapUpdateSynchronizationCallback, executingViewManager);
			}
			return flag;
		}

		/// <summary>
		/// Shifts each context's position by the zoom origin and passes the row width zoom[2] minus
		/// zoom[0], so each context can copy its part of the rendered buffer. For example, a
		/// context at (150,40) with origin (100,20) reads from (50,20). Only contexts with
		/// UncheckPane true copy pixels, but every context gets LoadPackage set to the inverse of
		/// interlaced.
		/// </summary>
		private void RectifyResource(int[] renderSessionRenderSettings, List<ImageContext> imageContextCheckStates, int[] zoomSettingsRenderSettings, bool interlaced)
		{
			int num = zoomSettingsRenderSettings[0];
			int num2 = zoomSettingsRenderSettings[1];
			int num3 = zoomSettingsRenderSettings[2] - zoomSettingsRenderSettings[0];
			foreach (ImageContext item in imageContextCheckStates)
			{
				int checkSelection = item.CheckSelection;
				int showMenuItem = item.ShowMenuItem;
				if (item.UncheckPane)
				{
					item.InsertXmlFile(renderSessionRenderSettings, checkSelection - num, showMenuItem - num2, num3);
				}
				item.LoadPackage = !interlaced;
			}
		}
	}
}

/*
 * Renders queued page and annotation requests on one background worker thread and hands each
 * result back through the request's own synchronization context. OrderVector queues a request and
 * wakes the worker. The worker skips requests whose page is not visible. Otherwise it converts the
 * whole page plus every annotation and extracts the text, or converts only the one annotation
 * named, then posts the request to filterLength. SplitView interrupts the current conversion, ends
 * the loop after that request, and has the worker set the given event when it stops.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	internal class MenuManager
	{
		internal MenuManager()
		{
			this.requests = new ConcurrentQueue<ActionResolver>();
			// The worker starts as soon as the manager exists and, being a background thread, does
			// not keep the process alive.
			this.workerThread = new Thread(new ThreadStart(this.GenerateView));
			this.workerThread.IsBackground = true;
			this.workerThread.Name = PartitionStream.DeleteMenu(4992);
			this.stopRequested = false;
			this.currentRenderer = null;
			this.syncRoot = new object();
			this.workerThread.Start();
		}
		private object syncRoot;
		private bool signaled;
		private Thread workerThread;
		private ConcurrentQueue<ActionResolver> requests;
		private PdfPageRenderer currentRenderer;
		private List<int[]> visiblePages;
		internal void OrderVector(ActionResolver request, List<int[]> visiblePages)
		{
			// Replaced on each call, so queued requests are filtered against the list passed most
			// recently.
			this.visiblePages = visiblePages;
			this.requests.Enqueue(request);
			// The worker only waits while signaled is false and resets it under this same lock, so
			// a request queued just after a failed TryDequeue still wakes it.
			object obj = this.syncRoot;
			bool flag = false;
			try
			{
				Monitor.Enter(obj, ref flag);
				this.signaled = true;
				Monitor.Pulse(this.syncRoot);
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(obj);
				}
			}
		}
		private volatile bool stopRequested;
		private ManualResetEventSlim stoppedEvent;
		internal void SplitView(ManualResetEventSlim stoppedEvent)
		{
			this.stoppedEvent = stoppedEvent;
			// Read once into a local because the worker sets currentRenderer to null after each
			// request.
			PdfPageRenderer renderer = this.currentRenderer;
			if (renderer != null)
			{
				renderer.StopPageToRenderListConversion();
			}
			this.stopRequested = true;
			lock (this.syncRoot)
			{
				this.signaled = true;
				Monitor.Pulse(this.syncRoot);
			}
		}
		internal SendOrPostCallback filterLength;
		internal SendOrPostCallback handlerMap;
		internal void GenerateView()
		{
			bool flag = true;
			PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
			// The 1 MB work buffer, both graphic paths and the extraction context are created once
			// and reused for every request on this thread.
			pdfRendererSettings.InternalContext.RenderListWorkbuffer = new byte[1048576];
			pdfRendererSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
			pdfRendererSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
			PdfContentExtractionContext pdfContentExtractionContext = new PdfContentExtractionContext();
			for (;;)
			{
				ActionResolver actionResolver;
				if (flag = this.requests.TryDequeue(out actionResolver))
				{
					// For a page not among the visible pages, ListPath has already posted the
					// request to handlerMap; the render data's DeployCommand is called and nothing
					// is rendered.
					if (!this.ListPath(actionResolver, this.visiblePages))
					{
						actionResolver.InsertAction.DeployCommand();
						continue;
					}
					else
					{
						this.currentRenderer = new PdfPageRenderer(actionResolver.DetachTeltanex);
						if (actionResolver.DeployCommand == null)
						{
							try
							{
								pdfRendererSettings.InternalContext.Data = actionResolver.InsertAction.InsertAspect;
								this.currentRenderer.ConvertPageToRenderList(pdfRendererSettings);
							}
							catch (Exception ex)
							{
								actionResolver.OrderVector = ex;
							}
							// Annotation i uses render-data slot 2i for the pass with argument 0
							// and slot 2i+1, when not null, for the pass with argument 1;
							// annotation 3 thus uses slots 6 and 7.
							for (int i = 0; i < actionResolver.DetachTeltanex.Annotations.Count; i++)
							{
								pdfRendererSettings.InternalContext.Data = actionResolver.InsertAction.EnableFile[2 * i];
								this.currentRenderer.ConvertAnnotationToRenderList(actionResolver.DetachTeltanex.Annotations[i], pdfRendererSettings, 0);
								if (actionResolver.InsertAction.EnableFile[2 * i + 1] != null)
								{
									pdfRendererSettings.InternalContext.Data = actionResolver.InsertAction.EnableFile[2 * i + 1];
									this.currentRenderer.ConvertAnnotationToRenderList(actionResolver.DetachTeltanex.Annotations[i], pdfRendererSettings, 1);
								}
							}
							PdfContentExtractor pdfContentExtractor = new PdfContentExtractor(actionResolver.DetachTeltanex);
							actionResolver.InsertAction.ListVector = pdfContentExtractor.ExtractTextFragments(pdfContentExtractionContext);
							pdfContentExtractionContext.Clear();
						}
						else
						{
							// IndexOf finds the annotation's position so the same two-slot layout
							// applies; text is not extracted on this path.
							int num = actionResolver.DetachTeltanex.Annotations.IndexOf(actionResolver.DeployCommand);
							pdfRendererSettings.InternalContext.Data = actionResolver.InsertAction.EnableFile[2 * num];
							this.currentRenderer.ConvertAnnotationToRenderList(actionResolver.DetachTeltanex.Annotations[num], pdfRendererSettings, 0);
							if (actionResolver.InsertAction.EnableFile[2 * num + 1] != null)
							{
								pdfRendererSettings.InternalContext.Data = actionResolver.InsertAction.EnableFile[2 * num + 1];
								this.currentRenderer.ConvertAnnotationToRenderList(actionResolver.DetachTeltanex.Annotations[num], pdfRendererSettings, 1);
							}
						}
						actionResolver.ListVector.Post(this.filterLength, actionResolver);
						this.currentRenderer = null;
						pdfRendererSettings.InternalContext.Data = null;
					}
				}
				// Checked after each request, so a stop leaves any still-queued requests
				// unprocessed and unposted.
				if (this.stopRequested)
				{
					break;
				}
				if (!flag)
				{
					lock (this.syncRoot)
					{
						while (!this.signaled)
						{
							Monitor.Wait(this.syncRoot);
						}
						this.signaled = false;
					}
					if (this.stopRequested)
					{
						break;
					}
				}
			}
			// The loop only exits after SplitView has stored the event, so it is set here.
			this.stoppedEvent.Set();
		}

		/// <summary>
		/// Compares the page's hash code with every id in every visible-page array; a page found
		/// nowhere is posted to handlerMap and false is returned.
		/// </summary>
		private bool ListPath(ActionResolver request, List<int[]> visiblePages)
		{
			bool flag = false;
			for (int i = 0; i < visiblePages.Count; i++)
			{
				foreach (int num in visiblePages[i])
				{
					if (num == request.DetachTeltanex.GetHashCode())
					{
						flag = true;
					}
				}
			}
			if (!flag)
			{
				request.ListVector.Post(this.handlerMap, request);
			}
			return flag;
		}
	}
}

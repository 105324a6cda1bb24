/*
 * Runs a background worker that fills CommandSet render lists for queued requests. SaveNode
 * enqueues a request and releases the semaphore the worker waits on. The worker skips pages
 * missing from the latest page hashes, converts the page or a single annotation, and posts a
 * callback through the request's synchronization context. DeployAction stops the worker, which
 * then sets the given event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
	internal class XmlFileAttribute
	{
		private Thread workerThread;

		private ConcurrentQueue<VectorTree> requests;
		private PdfPageRenderer renderer;
		private List<int[]> pageHashes;
		private volatile bool stopRequested;

		private ManualResetEventSlim stoppedEvent;
		private SemaphoreSlim signal;

		/// <summary>
		/// firstAddress is posted after a request is processed, and urlPosition when its page is no
		/// longer listed.
		/// </summary>
		internal SendOrPostCallback firstAddress;
		internal SendOrPostCallback urlPosition;

		internal XmlFileAttribute()
		{
			this.requests = new ConcurrentQueue<VectorTree>();
			this.workerThread = new Thread(this.TestEmulator);
			this.workerThread.IsBackground = true;
			this.workerThread.Name = QueueProvider.DeployAspect(239);
			this.stopRequested = false;
			this.renderer = null;
			this.signal = new SemaphoreSlim(0);
			this.workerThread.Start();
		}

		internal void SaveNode(VectorTree request, List<int[]> pageHashes)
		{
			// The latest hash list replaces the previous one for every queued request, not just
			// this one.
			this.pageHashes = pageHashes;
			this.requests.Enqueue(request);
			int semaphoreCount = this.signal.Release();
		}

		internal void DeployAction(ManualResetEventSlim stoppedEvent)
		{
			this.stoppedEvent = stoppedEvent;

			PdfPageRenderer currentRenderer = this.renderer;
			if (currentRenderer != null)
			{
				currentRenderer.StopPageToRenderListConversion();
			}

			// The event is stored before the flag is set, so it is assigned by the time the worker
			// sees the flag; the extra Release wakes a worker blocked in Wait.
			this.stopRequested = true;
			var releaseResult = this.signal.Release();
		}

		internal void TestEmulator()
		{
			PdfRendererSettings settings = new PdfRendererSettings();
			// One 1,048,576-byte work buffer and one pair of graphic paths are reused for every
			// request on this thread.
			settings.InternalContext.RenderListWorkbuffer = new Byte[1 << 20];
			settings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
			settings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
			settings.ErrorHandling = PdfRenderingErrorHandling.DontThrow;
			PdfContentExtractionContext extractionContext = new PdfContentExtractionContext();

			PdfFixedDocument oldDocument = null;

			while (!this.stopRequested)
			{
				this.signal.Wait();

				VectorTree request;
				// The flag is checked after each dequeue, so a stop ends the batch between
				// requests.
				while (this.requests.TryDequeue(out request) && !this.stopRequested)
				{
					List<int[]> pageHashes = this.pageHashes;

					if (!this.IsRequested(request, pageHashes))
					{
						// Closes the set's lists without rendering, so readers see them finished.
						request.SaveNode.ListProject();
						continue;
					}

					this.renderer = new PdfPageRenderer(request.ListProject);

					// global cache
					if (oldDocument != request.ListProject.Document)
					{
						// Consecutive requests from the same document share the global cache; it
						// is cleared when the document changes.
						oldDocument = request.ListProject.Document;
						settings.GlobalCache.Clear();
					}

					if (request.FormatBookmark == null)
					{
						// page contents
						try
						{
							settings.InternalContext.Data = request.SaveNode.NavigateSelection;
							PdfRenderList pageRenderList = this.renderer.ConvertPageToRenderList(settings);
							// On rendering errors, the page list is closed with a RenderFinish
							// node and a generic error is recorded; a thrown exception is stored
							// instead.
							if (this.renderer.RenderingErrors != null &&
							    this.renderer.RenderingErrors.Length != 0)
							{
								PdfRenderNode node = request.SaveNode.NavigateSelection.Root;
								for (; node.Next != null; node = node.Next)
								{
								}
								node.Next = new PdfRenderNode(PdfRenderCommand.RenderFinish);
								request.DeployAction = new Exception(QueueProvider.DeployAspect(1));
							}
						}
						catch (Exception ex)
						{
							request.DeployAction = ex;
						}

						// page annotations
						for (int i = 0; i < request.ListProject.Annotations.Count; i++)
						{
							// Annotation i fills slot 2*i with appearance 0, and slot 2*i+1 with
							// appearance 1 only when that slot is non-null; for example,
							// annotation 2 uses slots 4 and 5.
							settings.InternalContext.Data = request.SaveNode.GenerateTreeNode[2 * i];
							PdfRenderList normalRenderList = this.renderer.ConvertAnnotationToRenderList(
								request.ListProject.Annotations[i], settings, 0);

							if (request.SaveNode.GenerateTreeNode[(2 * i) + 1] != null)
							{
								settings.InternalContext.Data = request.SaveNode.GenerateTreeNode[
									(2 * i) + 1];
								PdfRenderList alternateRenderList = this.renderer.ConvertAnnotationToRenderList(
									request.ListProject.Annotations[i], settings, 1);
							}
						}

						// visual text fragments for search and selection
						PdfContentExtractor extractor = new PdfContentExtractor(request.ListProject);
						request.SaveNode.OrderStub = extractor.ExtractTextFragments(extractionContext);
						extractionContext.Clear();
					}
					else
					{
						// page annotations
						int index = request.ListProject.Annotations.IndexOf(request.FormatBookmark);
						settings.InternalContext.Data = request.SaveNode.GenerateTreeNode[2 * index];
						PdfRenderList normalRenderList = this.renderer.ConvertAnnotationToRenderList(
							request.ListProject.Annotations[index], settings, 0);

						if (request.SaveNode.GenerateTreeNode[(2 * index) + 1] != null)
						{
							settings.InternalContext.Data = request.SaveNode.GenerateTreeNode[
								(2 * index) + 1];
							PdfRenderList alternateRenderList = this.renderer.ConvertAnnotationToRenderList(
								request.ListProject.Annotations[index], settings, 1);
						}
					}

					// Posted whether or not an error was recorded; the callback can read
					// DeployAction to tell.
					request.HideBuilder.Post(this.firstAddress, request);

					// we dont need rendering sequences anymore
					this.renderer = null;

					// Detaching the list from the shared settings keeps the next request from
					// writing into this one.
					settings.InternalContext.Data = null;
				}
			}

			this.stoppedEvent.Set();
		}

		private bool IsRequested(VectorTree request, List<int[]> pageHashes)
		{
			bool found = false;

			for (int i = 0; i < pageHashes.Count; i++)
			{
				foreach (int item in pageHashes[i])
				{
					// A match in any entry of any array counts as requested.
					if (item == request.ListProject.GetHashCode())
					{
						found = true;
					}
				}
			}

			if (!found)
			{
				request.HideBuilder.Post(this.urlPosition, request);
			}

			return found;
		}
	}
}

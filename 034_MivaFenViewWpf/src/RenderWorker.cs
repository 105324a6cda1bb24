/*
 * Runs rendering on one background thread, which the constructor starts. Enqueue queues a request
 * and releases the semaphore. Run then drains the queue and drops requests for pages no view
 * shows. For the rest it converts the page and its annotations into the request's lists and
 * extracts text, then posts the result to the request's context. Stop aborts the current
 * conversion and wakes the thread, which leaves its loop and sets the caller's event.
 */
namespace MivaFen.View.Wpf
{
	#region Using Directives
	using MivaFen.Annotations;
	using MivaFen.Rendering;
	using MivaFen.Rendering.Core;
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Threading;
	#endregion

	internal class RenderWorker
	{
		#region Constructors

		internal RenderWorker()
		{
			this.requests = new ConcurrentQueue<RenderRequest>();
			this.thread = new Thread(Run);
			this.thread.IsBackground = true;
			this.thread.Name = DockingPaneScope.BatchBuildMethod(6397);
			this.stopRequested = false;
			this.renderer = null;

			this.signal = new SemaphoreSlim(0);

			this.thread.Start();
		}

		#endregion

		#region Fields

		internal SendOrPostCallback RenderCompleted;
		internal SendOrPostCallback RenderSkipped;

		#endregion

		#region Methods

		internal void Enqueue(RenderRequest request, List<int[]> visiblePageHashCodes)
		{
			// Each call overwrites the snapshot, so every queued request is checked against the
			// latest one, not the one passed with it.
			this.visiblePageHashCodes = visiblePageHashCodes;
			this.requests.Enqueue(request);
			this.signal.Release();
		}

		/// <summary>
		/// stoppedEvent is stored before the flag is set, so Run has it when it exits. The renderer
		/// is copied to a local because the worker thread may set the field to null at any moment.
		/// </summary>
		internal void Stop(ManualResetEventSlim stoppedEvent)
		{
			this.stoppedEvent = stoppedEvent;

			PdfPageRenderer currentRenderer = this.renderer;

			if (currentRenderer != null)
			{
				currentRenderer.StopPageToRenderListConversion();
			}

			this.stopRequested = true;
			this.signal.Release();
		}

		#endregion

		#region Private methods

		#region Run

		internal void Run()
		{
			PdfRendererSettings settings = new PdfRendererSettings();
			settings.InternalContext.RenderListWorkbuffer = new byte[1048576];
			settings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
			settings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
			settings.ErrorHandling = PdfRenderingErrorHandling.ThrowException;

			MivaFen.Content.PdfContentExtractionContext context = new MivaFen.Content.PdfContentExtractionContext();

			PdfFixedDocument lastFixedDocumentInView = null;

			while (!stopRequested)
			{
				// Each Release adds one count while the inner loop drains every queued request, so
				// some waits return with an empty queue and simply loop again.
				this.signal.Wait();

				RenderRequest request;

				while (this.requests.TryDequeue(out request))
				{
					if (this.stopRequested)
						break;

					var hashCodes = this.visiblePageHashCodes;

					if (!IsPageVisible(request, hashCodes))
					{
						// Ending the lists lets views holding this data treat it as finished even
						// though nothing was drawn.
						request.RenderData.Stop();
						continue;
					}

					this.renderer = new PdfPageRenderer(request.Page);

					// The global cache is cleared only when the document changes between requests.
					if ((lastFixedDocumentInView) != (request.Page.Document))
					{
						lastFixedDocumentInView = request.Page.Document;
						settings.GlobalCache.Clear();
					}

					if (request.Annotation == null)
					{
						try
						{
							settings.InternalContext.Data = request.RenderData.PageRenderList;
							PdfRenderList convertedPageRenderList = this.renderer.ConvertPageToRenderList(settings);

							// When the renderer reports errors without throwing, the page list is
							// ended and Error gets a fixed message.
							if (this.renderer.RenderingErrors != null && this.renderer.RenderingErrors.Length > 0)
							{
								var node = request.RenderData.PageRenderList.Root;

								while (node.Next != null)
								{
									node = node.Next;
								}

								node.Next = new PdfRenderNode(PdfRenderCommand.ParseComplete);

								request.Error = new Exception(DockingPaneScope.BatchBuildMethod(6159));
							}
						}
						catch (Exception malformedOrDamagedRenderList)
						{
							request.Error = malformedOrDamagedRenderList;
						}

						// A separate try means a failure in the page content still lets the
						// annotations and text be processed; a later failure overwrites Error.
						try
						{
						for (int i = 0; i < request.Page.Annotations.Count; i++)
						{
							settings.InternalContext.Data = request.RenderData.AnnotationRenderLists[2 * i];
							PdfRenderList convertedUpRenderList = this.renderer.ConvertAnnotationToRenderList(request.Page.Annotations[i], settings, 0);

							if (request.RenderData.AnnotationRenderLists[2 * i + 1] != null)
							{
								settings.InternalContext.Data = request.RenderData.AnnotationRenderLists[2 * i + 1];
								PdfRenderList convertedDownRenderList = this.renderer.ConvertAnnotationToRenderList(request.Page.Annotations[i], settings, 1);
							}
						}

						MivaFen.Content.PdfContentExtractor extractor = new MivaFen.Content.PdfContentExtractor(request.Page);
						request.RenderData.TextFragments = extractor.ExtractTextFragments(context);
						}
						catch (Exception malformedOrDamagedContent)
						{
							request.Error = malformedOrDamagedContent;
						}

						context.Clear();
					}
					else
					{
						// Re-finds the annotation's current position, since slots are laid out by
						// index in the page's annotation list; an annotation removed meanwhile
						// (index -1) is not drawn.
						int index = request.Page.Annotations.IndexOf(request.Annotation);

						if (index >= 0)
						{
							settings.InternalContext.Data = request.RenderData.AnnotationRenderLists[2 * index];
							PdfRenderList convertedUpRenderList = this.renderer.ConvertAnnotationToRenderList(request.Page.Annotations[index], settings, 0);

							if (request.RenderData.AnnotationRenderLists[2 * index + 1] != null)
							{
								settings.InternalContext.Data = request.RenderData.AnnotationRenderLists[2 * index + 1];
								PdfRenderList convertedDownRenderList = this.renderer.ConvertAnnotationToRenderList(request.Page.Annotations[index], settings, 1);
							}
						}
					}

					request.Context.Post(RenderCompleted, request);

					this.renderer = null;
					settings.InternalContext.Data = null;
					request = null;
				}
			}

			this.stoppedEvent.Set();
		}

		/// <summary>
		/// A page counts as visible when its hash code appears in any view's array. When it does
		/// not, RenderSkipped is posted before the caller stops the data.
		/// </summary>
		private bool IsPageVisible(RenderRequest request, List<int[]> visiblePageHashCodes)
		{
			bool returnValue = false;

			for (int i = 0; i < visiblePageHashCodes.Count; i++)
			{
				foreach (int hashCode in visiblePageHashCodes[i])
				{
					if (hashCode == request.Page.GetHashCode())
					{
						returnValue = true;
					}
				}
			}

			if (!returnValue)
			{
				request.Context.Post(RenderSkipped, request);
			}

			return returnValue;
		}

		#endregion

		#endregion

		#region Private fields

		private Thread thread;
		private ConcurrentQueue<RenderRequest> requests;
		private PdfPageRenderer renderer;
		private List<int[]> visiblePageHashCodes;
		private volatile bool stopRequested;
		private ManualResetEventSlim stoppedEvent;
		private SemaphoreSlim signal;

		#endregion
	}
}

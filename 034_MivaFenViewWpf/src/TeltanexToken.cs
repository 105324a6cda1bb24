/*
 * Runs a background thread that turns queued page requests into render lists. UncheckPlugin
 * enqueues a request and releases a semaphore, and the worker then drains the queue. A request
 * whose page is no longer visible is cancelled and reported through lastId. Otherwise the worker
 * renders the page or one annotation and posts currentWrapper to the request's context.
 * QuoteMethod stops any running conversion, raises the stop flag and wakes the worker, which sets
 * the supplied event as it exits.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	class TeltanexToken
	{
		Thread worker;
		ConcurrentQueue<ServerInfo> queue;
		PdfPageRenderer renderer;
		List<int []> visiblePages;
		/// <summary>
		/// Volatile, so the worker sees a stop request made on another thread.
		/// </summary>
		volatile bool stopping;
		ManualResetEventSlim stoppedEvent;
		SemaphoreSlim signal;
		internal SendOrPostCallback currentWrapper;
		internal SendOrPostCallback lastId;
		internal TeltanexToken ()
		{
			queue = new ConcurrentQueue<ServerInfo> ();
			worker = new Thread (AllocateProject);
			worker.IsBackground = true;
			worker.Name = DirectorySet.TestPartition (5727);
			stopping = false;
			renderer = null;
			signal = new SemaphoreSlim (0);
			worker.Start ();
		}

		internal void UncheckPlugin (ServerInfo request, List<int []> pages)
		{
			// The visible-page list is replaced on each call, and the worker checks each request
			// against whichever list is current then.
			visiblePages = pages;
			this.queue.Enqueue (request);
			signal.Release ();
		}

		internal void QuoteMethod (ManualResetEventSlim stopped)
		{
			// The event is stored before the flag is raised and the worker is woken, because the
			// worker sets it on exit.
			stoppedEvent = stopped;
			if (renderer != null) {
				renderer.StopPageToRenderListConversion ();
			}

			stopping = true;
			signal.Release ();
		}

		internal void AllocateProject ()
		{
			var settings = new PdfRendererSettings ();
			// One work buffer and one pair of graphic paths are reused for every request on this
			// thread.
			settings.InternalContext.RenderListWorkbuffer = new byte [1048576];
			settings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath ();
			settings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath ();
			settings.ErrorHandling = PdfRenderingErrorHandling.Catch | PdfRenderingErrorHandling.Ignore;
			var extractionContext = new PdfContentExtractionContext ();
			PdfFixedDocument lastDocument = null;
			while (!stopping) {
				signal.Wait ();
				// Leaves the inner loop when the queue is empty or a stop is requested. Requests
				// still queued are left unprocessed.
				while (!(!queue.TryDequeue (out var request) || stopping)) {
					var pages = visiblePages;
					if (!IsPageVisible (request, pages)) {
						request.UncheckPlugin.AllocateStub ();
					} else {
						renderer = new PdfPageRenderer (request.DisconnectPage);
						// The global cache is cleared only when the document changes, so
						// successive pages of one document share it.
						if (lastDocument != request.DisconnectPage.Document) {
							lastDocument = request.DisconnectPage.Document;
							settings.GlobalCache.Clear ();
						}

						if (request.AllocateStub == null) {
							try {
								settings.InternalContext.Data = request.UncheckPlugin.SortBookmark;
								renderer.ConvertPageToRenderList (settings);
								// On rendering errors it appends a BeginSequence node to the page
								// list's tail and records an exception. A thrown exception is
								// recorded instead. Annotation rendering still runs afterwards.
								if (renderer.RenderingErrors != null)
									if (renderer.RenderingErrors.Length != 0) {
									var node = request.UncheckPlugin.SortBookmark.Root;
									while (node.Next != null) {
										node = node.Next;
									}
									node.Next = new PdfRenderNode (PdfRenderCommand.BeginSequence);
									request.QuoteMethod = new Exception (DirectorySet.TestPartition (5489));
								}
							} catch (Exception ex) {
								request.QuoteMethod = ex;
							}

							// Annotation i uses list 2i for layer 0 and list 2i+1 for layer 1.
							// Layer 1 is converted only when that list is not null.
							int i = 0;
							while (i < request.DisconnectPage.Annotations.Count) {
								settings.InternalContext.Data = request.UncheckPlugin.ListBitmap [2 * i];
								renderer.ConvertAnnotationToRenderList (request.DisconnectPage.Annotations [i], settings, 0);
								if (request.UncheckPlugin.ListBitmap [2 * i + 1] != null) {
									settings.InternalContext.Data = request.UncheckPlugin.ListBitmap [2 * i + 1];
									renderer.ConvertAnnotationToRenderList (request.DisconnectPage.Annotations [i], settings, 1);
								}

								i++;
							}

							var extractor = new PdfContentExtractor (request.DisconnectPage);
							request.UncheckPlugin.SearchAspect = extractor.ExtractTextFragments (extractionContext);
							// The shared extraction context is cleared after each page.
							extractionContext.Clear ();
						} else {
							var index = request.DisconnectPage.Annotations.IndexOf (request.AllocateStub);
							settings.InternalContext.Data = request.UncheckPlugin.ListBitmap [2 * index];
							renderer.ConvertAnnotationToRenderList (request.DisconnectPage.Annotations [index], settings, 0);
							if (request.UncheckPlugin.ListBitmap [2 * index + 1] != null) {
								settings.InternalContext.Data = request.UncheckPlugin.ListBitmap [2 * index + 1];
								renderer.ConvertAnnotationToRenderList (request.DisconnectPage.Annotations [index], settings, 1);
							}
						}

						request.SearchAspect.Post (currentWrapper, request);
						// Cleared so that a later QuoteMethod does not stop a renderer that has
						// already finished.
						renderer = null;
						settings.InternalContext.Data = null;
					}
				}
			}

			stoppedEvent.Set ();
		}

		/// <summary>
		/// Compares the page's hash code with every entry of every visible-page array and keeps
		/// scanning after a match. When nothing matches, it posts lastId for the request.
		/// </summary>
		bool IsPageVisible (ServerInfo request, List<int []> pages)
		{
			bool visible = false;
			for (int i = 0; i < pages.Count; i++) {
				foreach (var hash in pages [i]) {
					if (hash == request.DisconnectPage.GetHashCode ()) {
						visible = true;
					}
				}
			}

			if (!visible) {
				request.SearchAspect.Post (lastId, request);
			}

			return visible;
		}
	}
}

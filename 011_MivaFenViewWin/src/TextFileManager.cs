/*
 * Runs page rendering on one background thread fed by a request queue. FindComponent enqueues a
 * FileManager and releases a semaphore. The worker then drains the queue and checks through shared
 * hash lists whether each page is still wanted. It renders the page, its annotations and its text,
 * or a single annotation, into the request's DeviceDictionary, then posts urlHandle through the
 * request's SynchronizationContext. ReduceGroup stops the worker, which sets the supplied event
 * once its loop ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Colors;
using MivaFen.Common;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Pdfa;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Security;
using MivaFen.Serialization;
using MivaFen.Structure;

using ArgumentException = System.ArgumentException;
using Encoding = System.Text.Encoding;

namespace MivaFen.View.Win
{
	internal class TextFileManager
	{
		private Thread renderThread;
		private ConcurrentQueue<FileManager> requests;
		private PdfPageRenderer renderer;
		/// <summary>
		/// Shared hash lists, replaced by each FindComponent call. The worker reads whichever list
		/// is current when it dequeues a request, not necessarily the one passed with that request.
		/// </summary>
		private List<int[]> pageHashes;
		private volatile bool stopRequested;
		private ManualResetEventSlim stoppedEvent;
		private SemaphoreSlim requestSignal;

		#region Constructors

		internal TextFileManager()
		{
			this.requests = new ConcurrentQueue<FileManager>();
			this.renderThread = new Thread(this.BatchBuildDatabase);
			// A background thread, so it does not keep the process alive.
			this.renderThread.IsBackground = true;
			this.renderThread.Name = "RenderingThread";
			this.stopRequested = false;
			this.renderer = null;
			// Starts at zero, so the worker blocks in Wait until the first request or the stop
			// call.
			this.requestSignal = new SemaphoreSlim(0);
			this.renderThread.Start();
		}

		#endregion

		#region Internal methods

		internal void FindComponent(FileManager request, List<int[]> pageHashes)
		{
			this.pageHashes = pageHashes;
			this.requests.Enqueue(request);
			this.requestSignal.Release();
		}



		/// <summary>
		/// The event is stored before the volatile stop flag is written, so a worker that sees the
		/// flag also sees the event. Any running page conversion is cut short, and one release
		/// wakes a waiting worker.
		/// </summary>
		internal void ReduceGroup(ManualResetEventSlim stoppedEvent)
		{
			this.stoppedEvent = stoppedEvent;

			PdfPageRenderer currentRenderer = this.renderer;
			if (currentRenderer != null)
			{
				currentRenderer.StopPageToRenderListConversion();
			}

			this.stopRequested = true;
			int r = this.requestSignal.Release();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The settings, the 1 MB work buffer, the graphic paths and the extraction context are
		/// created once and reused for every request on this thread.
		/// </summary>
		internal void BatchBuildDatabase()
		{
			PdfRendererSettings renderSettings = new PdfRendererSettings();
			renderSettings.InternalContext.RenderListWorkbuffer = new byte[1024 * 1024];
			renderSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
			renderSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
			renderSettings.ErrorHandling = PdfRenderingErrorHandling.ApplyDefaults;

			PdfContentExtractionContext extractContext = new PdfContentExtractionContext();
			PdfFixedDocument lastDocument = null;

			while (this.stopRequested == false)
			{
				this.requestSignal.Wait();

				FileManager request;
				while (this.requests.TryDequeue(out request))
				{
					if (this.stopRequested)
					{
						// On stop, any requests still queued are left unprocessed.
						break;
					}

					List<int[]> data = this.pageHashes;

					bool found = this.IsPageRequested(request, data);
					if (found == false)
					{
						// A page no longer requested gets its lists closed with EOD and its abort
						// flag set. IsPageRequested has already posted previousNode for it.
						request.FindComponent.SelectDisk();
					}
					else
					{
						this.renderer = new PdfPageRenderer(request.FindTemplate);

						// The global cache is kept only while consecutive requests come from the
						// same document.
						if (lastDocument != request.FindTemplate.Document)
						{
							lastDocument = request.FindTemplate.Document;
							renderSettings.GlobalCache.Clear();
						}

						// A null annotation means a full-page request.
						if (request.SelectDisk == null)
						{
							try
							{
								// InternalContext.Data points the conversion at the request's own
								// page render list.
								renderSettings.InternalContext.Data = request.FindComponent.SelectSolution;
								PdfRenderList pageRenderList = this.renderer.ConvertPageToRenderList(renderSettings);
								// Errors reported without an exception still close the page list
								// with EOD and record a generic exception.
								if (this.renderer.RenderingErrors != null)
								{
									if (this.renderer.RenderingErrors.Length > 0)
									{
										PdfRenderNode node = request.FindComponent.SelectSolution.Root;
										while (node.Next != null)
										{
											node = node.Next;
										}

										node.Next = new PdfRenderNode(PdfRenderCommand.EOD);
										request.ReduceGroup = new Exception("Page rendering failed.");
									}
								}
							}
							catch (Exception e)
							{
								request.ReduceGroup = e;
							}

							// A separate try, so a page failure does not skip annotations and
							// text. A failure here replaces any page error already stored in
							// ReduceGroup.
							try
							{
								for (int i = 0; i < request.FindTemplate.Annotations.Count; i++)
								{
									// Slot 2i receives the normal appearance. The down appearance
									// is rendered only when slot 2i+1 is non-null.
									renderSettings.InternalContext.Data = request.FindComponent.DisconnectMemory[2 * i];
									PdfRenderList normalModeRenderList = this.renderer.ConvertAnnotationToRenderList(request.FindTemplate.Annotations[i], renderSettings, PdfAppearanceMode.Normal);

									if (request.FindComponent.DisconnectMemory[(2 * i) + 1] != null)
									{
										renderSettings.InternalContext.Data = request.FindComponent.DisconnectMemory[(2 * i) + 1];
										this.renderer.ConvertAnnotationToRenderList(request.FindTemplate.Annotations[i], renderSettings, PdfAppearanceMode.Down);
									}
								}

								PdfContentExtractor extractor = new PdfContentExtractor(request.FindTemplate);
								request.FindComponent.GenerateToolbar = extractor.ExtractTextFragments(extractContext);
							}
							catch (Exception e)
							{
								request.ReduceGroup = e;
							}

							// Reset after each full-page request, ready for the next page.
							extractContext.Clear();
						}
						else
						{
							// Single-annotation request. An annotation no longer on the page
							// (index -1) renders nothing, but the request is still posted.
							int index = request.FindTemplate.Annotations.IndexOf(request.SelectDisk);

							if (index >= 0)
							{
								renderSettings.InternalContext.Data = request.FindComponent.DisconnectMemory[(2 * index)];
								PdfRenderList normalModeRenderList = this.renderer.ConvertAnnotationToRenderList(request.FindTemplate.Annotations[index], renderSettings, PdfAppearanceMode.Normal);

								if (request.FindComponent.DisconnectMemory[(2 * index) + 1] != null)
								{
									renderSettings.InternalContext.Data = request.FindComponent.DisconnectMemory[(2 * index) + 1];
									PdfRenderList downModeRenderList = this.renderer.ConvertAnnotationToRenderList(request.FindTemplate.Annotations[index], renderSettings, PdfAppearanceMode.Down);
								}
							}
						}

						// Completion goes through the request's context. Clearing the renderer
						// afterwards leaves ReduceGroup no renderer to stop between requests.
						request.GenerateToolbar.Post(this.urlHandle, request);
						this.renderer = null;
						renderSettings.InternalContext.Data = null;
						request = null;
					}
				}
			}

			// Reached only after the stop flag ends the loop; ReduceGroup must already have
			// supplied the event.
			this.stoppedEvent.Set();
		}



		/// <summary>
		/// Matches the page's GetHashCode against every value in every list, so a different page
		/// with an equal hash code also counts as requested. When nothing matches, previousNode is
		/// posted here before returning false.
		/// </summary>
		private bool IsPageRequested(FileManager request, List<int[]> pageHashes)
		{
			bool found = false;
			for (int i = 0; i < pageHashes.Count; i++)
			{
				int[] info = pageHashes[i];
				foreach (int item in info)
				{
					if (item == request.FindTemplate.GetHashCode())
					{
						found = true;
					}
				}
			}

			if (found == false)
			{
				request.GenerateToolbar.Post(this.previousNode, request);
			}

			return found;
		}

		#endregion

		#region Internal fields

		/// <summary>
		/// urlHandle is posted when a request has been rendered, and previousNode when its page is
		/// no longer requested; both receive the FileManager as state.
		/// </summary>
		internal SendOrPostCallback urlHandle;
		internal SendOrPostCallback previousNode;

		#endregion
	}
}

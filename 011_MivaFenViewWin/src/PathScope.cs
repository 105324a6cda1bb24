/*
 * Runs a background thread that turns queued PaneResolver jobs into render lists and text
 * fragments. TestStream enqueues a job and wakes the thread through a monitor flag. RegisterDialog
 * drains the queue, skips pages whose hash is not in the current list of known pages, renders the
 * rest, and posts each job back to its context through parentHandler or rootQuery. ExitNode stops
 * the thread: it aborts the conversion in progress, sets the stop flag and wakes the loop, which
 * sets the supplied event as it exits.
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
	internal class PathScope
	{
		/// <summary>
		/// Monitor lock; the bool next to it records a wake-up, so a Pulse sent while the thread is
		/// busy is not lost.
		/// </summary>
		private object valuesCount;

		private bool handlerCollection;

		private Thread userDataLength;

		private ConcurrentQueue<PaneResolver> keywordsID;

		private PdfPageRenderer lastCaption;

		/// <summary>
		/// Arrays of page hash codes for the pages that are still wanted; this is replaced on every
		/// enqueue and read by the worker for each job.
		/// </summary>
		private List<int[]> lineAvailable;

		/// <summary>
		/// Stop request, checked after each job and after each wait.
		/// </summary>
		private volatile bool nextMessage;

		private ManualResetEventSlim captionLength;

		internal SendOrPostCallback parentHandler;

		internal SendOrPostCallback rootQuery;

		/// <summary>
		/// The thread is a background thread, so it will not keep the process alive.
		/// </summary>
		internal PathScope()
		{
			keywordsID = new ConcurrentQueue<PaneResolver>();
			userDataLength = new Thread(RegisterDialog);
			userDataLength.IsBackground = true;
			userDataLength.Name = NetworkStack.RebuildFunction(1);
			nextMessage = false;
			lastCaption = null;
			valuesCount = new object();
			userDataLength.Start();
		}

		internal void TestStream(PaneResolver valuesCount, List<int[]> handlerCollection)
		{
			lineAvailable = handlerCollection;
			keywordsID.Enqueue(valuesCount);
			lock (this.valuesCount)
			{
				this.handlerCollection = true;
				Monitor.Pulse(this.valuesCount);
			}
		}

		internal void ExitNode(ManualResetEventSlim valuesCount)
		{
			captionLength = valuesCount;
			if (lastCaption != null)
			{
				lastCaption.StopPageToRenderListConversion();
			}
			nextMessage = true;
			object syncRoot = this.valuesCount;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(syncRoot, ref lockTaken);
				handlerCollection = true;
				Monitor.Pulse(this.valuesCount);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(syncRoot);
				}
			}
		}

		/// <summary>
		/// A single settings object with a 1 MiB work buffer is reused for every job. Data is
		/// pointed at each target list in turn and reset to null after every job.
		/// </summary>
		internal void RegisterDialog()
		{
			bool dequeued = true;
			PdfRendererSettings pdfRendererSettings = new PdfRendererSettings();
			pdfRendererSettings.InternalContext.RenderListWorkbuffer = new byte[1048576];
			pdfRendererSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
			pdfRendererSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
			pdfRendererSettings.ErrorHandling = PdfRenderingErrorHandling.ContinueOnError;
			PdfContentExtractionContext pdfContentExtractionContext = new PdfContentExtractionContext();
			while (true)
			{
				PaneResolver result;
				if (dequeued = keywordsID.TryDequeue(out result))
				{
					List<int[]> unknownPages = this.lineAvailable;
					// A stale job still gets its lists closed with Stop nodes, so code waiting on
					// the stack can finish.
					if (!ClearDirectory(result, unknownPages))
					{
						result.QuotePage.JoinPage();
						continue;
					}
					lastCaption = new PdfPageRenderer(result.EditOptions);
					if (result.JoinPage == null)
					{
						// Page conversion errors are recorded on the job and the annotations are
						// still converted; errors from annotation conversion are not caught here.
						try
						{
							pdfRendererSettings.InternalContext.Data = result.QuotePage.CloseProject;
							lastCaption.ConvertPageToRenderList(pdfRendererSettings);
						}
						catch (Exception ex)
						{
							result.TestStream = ex;
						}
						for (int i = 0; i < result.EditOptions.Annotations.Count; i++)
						{
							pdfRendererSettings.InternalContext.Data = result.QuotePage.FormatNetwork[2 * i];
							lastCaption.ConvertAnnotationToRenderList(result.EditOptions.Annotations[i], pdfRendererSettings, AnnotationState.Normal);
							if (result.QuotePage.FormatNetwork[2 * i + 1] != null)
							{
								pdfRendererSettings.InternalContext.Data = result.QuotePage.FormatNetwork[2 * i + 1];
								lastCaption.ConvertAnnotationToRenderList(result.EditOptions.Annotations[i], pdfRendererSettings, AnnotationState.MouseDown);
							}
						}
						PdfContentExtractor pdfContentExtractor = new PdfContentExtractor(result.EditOptions);
						result.QuotePage.AttachStream = pdfContentExtractor.ExtractTextFragments(pdfContentExtractionContext);
						pdfContentExtractionContext.Clear();
					}
					else
					{
						int annotationIndex = result.EditOptions.Annotations.IndexOf(result.JoinPage);
						pdfRendererSettings.InternalContext.Data = result.QuotePage.FormatNetwork[2 * annotationIndex];
						lastCaption.ConvertAnnotationToRenderList(result.EditOptions.Annotations[annotationIndex], pdfRendererSettings, AnnotationState.Normal);
						if (result.QuotePage.FormatNetwork[2 * annotationIndex + 1] != null)
						{
							pdfRendererSettings.InternalContext.Data = result.QuotePage.FormatNetwork[2 * annotationIndex + 1];
							lastCaption.ConvertAnnotationToRenderList(result.EditOptions.Annotations[annotationIndex], pdfRendererSettings, AnnotationState.MouseDown);
						}
					}
					// Posting hands the finished job to the requester's context, so the handler
					// runs there and not on this thread.
					result.AttachStream.Post(parentHandler, result);
					lastCaption = null;
					pdfRendererSettings.InternalContext.Data = null;
				}
				if (nextMessage)
				{
					break;
				}
				// The thread waits only when the queue was empty. If it was just woken, the flag
				// is reset and the queue is polled again.
				if (!dequeued)
				{
					lock (valuesCount)
					{
						while (!handlerCollection)
						{
							Monitor.Wait(valuesCount);
						}
						handlerCollection = false;
					}
					if (nextMessage)
					{
						break;
					}
				}
			}
			// Signals the event given to ExitNode, which the disposing code waits on.
			captionLength.Set();
		}

		/// <summary>
		/// True when the page's hash code appears in any of the arrays. For example, hash 42 with
		/// the arrays [7] and [42, 9] gives true. When the result is false, the job is posted to
		/// rootQuery.
		/// </summary>
		private bool ClearDirectory(PaneResolver valuesCount, List<int[]> handlerCollection)
		{
			bool result = false;
			for (int i = 0; i < handlerCollection.Count; i++)
			{
				foreach (int hash in handlerCollection[i])
				{
					if (hash == valuesCount.EditOptions.GetHashCode())
					{
						result = true;
					}
				}
			}
			if (!result)
			{
				valuesCount.AttachStream.Post(rootQuery, valuesCount);
			}
			return result;
		}
	}
}

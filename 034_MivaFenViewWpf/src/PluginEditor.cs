/*
 * A single background thread takes queued EditorLoader jobs and turns the page, its annotations,
 * or one annotation into render lists with a PdfPageRenderer. For full-page jobs it also extracts
 * text fragments, then posts each job back through its own SynchronizationContext. CopyNetwork
 * enqueues a job and wakes the thread. ReplacePlugin cancels current work, requests a stop, and
 * the thread later sets the supplied event. Callers and the thread share syncRoot/signaled as the
 * wake flag and hashLists as the page hash codes still wanted.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Wpf
{
	internal class PluginEditor
	{
		private object syncRoot;

		private bool signaled;

		private Thread workerThread;

		private ConcurrentQueue<EditorLoader> queue;

		private PdfPageRenderer renderer;

		private List<int[]> hashLists;

		private volatile bool stopRequested;

		private ManualResetEventSlim stoppedEvent;

		internal SendOrPostCallback outputDisposed;

		internal SendOrPostCallback fontCollection;

		/// <summary>
		/// The thread starts here, before any callback is assigned. outputDisposed and
		/// fontCollection are read only when a job finishes, so assign them before enqueueing.
		/// </summary>
		internal PluginEditor()
		{
			queue = new ConcurrentQueue<EditorLoader>();
			workerThread = new Thread(ShowConnection);
			workerThread.IsBackground = true;
			workerThread.Name = PackageList.CopyFunction(4992);
			stopRequested = false;
			renderer = null;
			syncRoot = new object();
			workerThread.Start();
		}

		internal void CopyNetwork(EditorLoader evt, List<int[]> module)
		{
			// The list is replaced wholesale and read by the worker when it dequeues. A job is
			// therefore checked against the latest list, not necessarily the one passed with it.
			hashLists = module;
			queue.Enqueue(evt);
			lock (syncRoot)
			{
				// Setting signaled under the lock keeps a wake-up that arrives while the worker is
				// busy from being lost.
				signaled = true;
				Monitor.Pulse(syncRoot);
			}
		}

		internal void ReplacePlugin(ManualResetEventSlim evt)
		{
			stoppedEvent = evt;
			// Read into a local because the worker thread may set renderer to null at any moment.
			PdfPageRenderer pdfPageRenderer = renderer;
			if (pdfPageRenderer != null)
			{
				pdfPageRenderer.StopPageToRenderListConversion();
			}
			stopRequested = true;
			lock (syncRoot)
			{
				signaled = true;
				Monitor.Pulse(syncRoot);
			}
		}

		internal void ShowConnection()
		{
			bool flag = true;
			PdfRendererSettings obj = new PdfRendererSettings();
			// The settings, the 1048576-byte work buffer and both graphic paths are allocated once
			// and reused for every job.
			obj.InternalContext.RenderListWorkbuffer = new byte[1048576];
			obj.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
			obj.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
			obj.ErrorHandling = PdfRenderingErrorHandling.RenderPathHandled;
			PdfContentExtractionContext pdfContentExtractionContext = new PdfContentExtractionContext();
			while (true)
			{
				EditorLoader result;
				// flag records whether a job was taken. If it was not, the thread sleeps until
				// signaled.
				if (flag = queue.TryDequeue(out result))
				{
					List<int[]> evt = hashLists;
					if (!SortMenuItem(result, evt))
					{
						// A page whose hash is no longer wanted was already posted to
						// fontCollection by SortMenuItem; its data is handled here and skipped.
						result.DeployTextFile.LoadEditor();
						continue;
					}
					renderer = new PdfPageRenderer(result.PublishConnection);
					// A null LoadEditor means the whole page: render the page, then every
					// annotation. Otherwise only that annotation is rendered.
					if (result.LoadEditor == null)
					{
						try
						{
							obj.InternalContext.Data = result.DeployTextFile.ViewIcon;
							renderer.ConvertPageToRenderList(obj);
						}
						catch (Exception fOpOLWZ)
						{
							// A page conversion failure is stored on the job instead of thrown, so
							// annotations and text extraction still run.
							result.InsertPartition = fOpOLWZ;
						}
						for (int i = 0; i < result.PublishConnection.Annotations.Count; i++)
						{
							// TestCondition holds two slots per annotation. Slot 2i is appearance
							// 0, and slot 2i+1 is an optional appearance 1, skipped when null.
							// Annotation 3 uses slots 6 and 7.
							obj.InternalContext.Data = result.DeployTextFile.TestCondition[2 * i];
							PdfRenderList obj2 = renderer.ConvertAnnotationToRenderList(result.PublishConnection.Annotations[i], obj, 0);
							if (result.DeployTextFile.TestCondition[2 * i + 1] != null)
							{
								obj.InternalContext.Data = result.DeployTextFile.TestCondition[2 * i + 1];
								renderer.ConvertAnnotationToRenderList(result.PublishConnection.Annotations[i], obj, 1);
							}
						}
						PdfContentExtractor pdfContentExtractor = new PdfContentExtractor(result.PublishConnection);
						result.DeployTextFile.FindStub = pdfContentExtractor.ExtractTextFragments(pdfContentExtractionContext);
						// The extraction context is reused across jobs, so it is cleared after
						// each one.
						pdfContentExtractionContext.Clear();
					}
					else
					{
						// IndexOf returns -1 when the annotation is no longer on the page. Nothing
						// is rendered then, but the job is still posted below.
						int num = result.PublishConnection.Annotations.IndexOf(result.LoadEditor);
						if (num >= 0)
						{
							obj.InternalContext.Data = result.DeployTextFile.TestCondition[2 * num];
							renderer.ConvertAnnotationToRenderList(result.PublishConnection.Annotations[num], obj, 0);
							if (result.DeployTextFile.TestCondition[2 * num + 1] != null)
							{
								obj.InternalContext.Data = result.DeployTextFile.TestCondition[2 * num + 1];
								PdfRenderList pdfRenderList = renderer.ConvertAnnotationToRenderList(result.PublishConnection.Annotations[num], obj, 1);
							}
						}
					}
					result.FindStub.Post(outputDisposed, result);
					// Clearing renderer stops ReplacePlugin from cancelling a finished job.
					// Resetting Data releases the job's buffer.
					renderer = null;
					obj.InternalContext.Data = null;
				}
				if (stopRequested)
				{
					break;
				}
				if (!flag)
				{
					lock (syncRoot)
					{
						// The loop guards against spurious wake-ups. It also lets a pulse sent
						// before Wait still be seen through signaled.
						while (!signaled)
						{
							Monitor.Wait(syncRoot);
						}
						signaled = false;
					}
					if (stopRequested)
					{
						break;
					}
				}
			}
			// ReplacePlugin assigns stoppedEvent before setting stopRequested, so it is set by the
			// time the loop exits.
			stoppedEvent.Set();
		}

		/// <summary>
		/// Scans every array in full, without stopping early, for the page's hash code. If no match
		/// is found, including for an empty list, it posts the job to fontCollection and returns
		/// false.
		/// </summary>
		private bool SortMenuItem(EditorLoader evt, List<int[]> module)
		{
			bool flag = false;
			for (int i = 0; i < module.Count; i++)
			{
				int[] array = module[i];
				foreach (int num in array)
				{
					if (num == evt.PublishConnection.GetHashCode())
					{
						flag = true;
					}
				}
			}
			if (!flag)
			{
				evt.FindStub.Post(fontCollection, evt);
			}
			return flag;
		}
	}
}

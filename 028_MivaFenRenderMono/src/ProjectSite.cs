/*
 * Owns a background thread and a concurrent queue of ProcessSerializer commands. AttachComponent
 * enqueues from any thread. After CloneResource starts the thread, HideDevice passes each command
 * with the settings to the PdfTileRenderer and then calls the command's ReduceQueue. ParseComplete
 * or the first exception ends the loop, the error being kept with parentData as index, and the
 * shared event is set either way.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	internal class ProjectSite
	{
		private int parentData;

		private PdfTileRenderer messageInstance;

		private PdfRendererSettings childVariable;

		private Thread rootWindow;

		private ConcurrentQueue<ProcessSerializer> activeVersion;

		private ManualResetEventSlim syncObjectID;

		private PdfRenderingError urlDisposed;

		internal PdfTileRenderer BuildAspect
		{
			get
			{
				return messageInstance;
			}
		}

		internal PdfRenderingError ReduceAssistant
		{
			get
			{
				return urlDisposed;
			}
		}

		internal string EnableCommand
		{
			get
			{
				return rootWindow.Name;
			}
			set
			{
				rootWindow.Name = value;
			}
		}

		internal void CloneResource()
		{
			rootWindow.Start();
		}

		internal void AttachComponent(ProcessSerializer parentData)
		{
			activeVersion.Enqueue(parentData);
		}

		internal void HideDevice()
		{
			// On an empty queue the loop retries at once without waiting.
			while (true)
			{
				if (activeVersion.TryDequeue(out ProcessSerializer result))
				{
					if (result.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					try
					{
						messageInstance.HideDevice(result, childVariable);
					}
					catch (Exception ex)
					{
						// The message template is read by offset and filled with the thread id,
						// followed by the exception text.
						urlDisposed = new PdfRenderingError(parentData, PdfRenderingErrorType.UnhandledException, string.Format(TreeNodeInfo.FindDirectory(28892), Thread.CurrentThread.ManagedThreadId) + ex);
						break;
					}
					result.ReduceQueue();
				}
			}
			syncObjectID.Set();
		}

		internal ProjectSite(PdfTileRenderer parentData, int messageInstance, PdfRendererSettings childVariable, ManualResetEventSlim rootWindow)
		{
			this.messageInstance = parentData;
			this.parentData = messageInstance;
			this.childVariable = childVariable;
			this.rootWindow = new Thread(HideDevice);
			this.rootWindow.IsBackground = true;
			activeVersion = new ConcurrentQueue<ProcessSerializer>();
			syncObjectID = rootWindow;
			urlDisposed = null;
		}
	}
}

/*
 * Runs one background worker thread per scope. The thread drains a concurrent queue of
 * ComponentAttribute commands and hands each one to the parent PdfTileRenderer with the stored
 * settings. Callers enqueue with BuildTeltanex and start the thread with ToggleToolbar, and a
 * ParseComplete command ends the loop without being processed. After each processed command, that
 * command's countdown is decremented. If rendering throws, the exception is kept as a
 * PdfRenderingError for the page and the loop stops; once the loop ends, the shared done event is
 * set.
 */
using System;
using System.Threading;
using System.Collections.Concurrent;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	class DeviceScope
	{
		Int32 pageNumber;
		PdfTileRenderer parent;
		PdfRendererSettings settings;
		Thread thread;
		ConcurrentQueue<ComponentAttribute> commandQueue;
		ManualResetEventSlim doneEvent;
		PdfRenderingError renderingError;

		#region DeviceScope(PdfTileRenderer parent, Int32 pageNumber, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
		internal DeviceScope(PdfTileRenderer parent, Int32 pageNumber, PdfRendererSettings settings, ManualResetEventSlim doneEvent)
		{
			this.parent = parent;
			this.pageNumber = pageNumber;
			this.settings = settings;

			// create a thread
			this.thread = new Thread(SaveAction);
			// A background thread does not keep the process alive if ParseComplete never arrives.
			this.thread.IsBackground = true;

			// create tile command queue for thread
			commandQueue = new ConcurrentQueue<ComponentAttribute>();
			this.doneEvent = doneEvent;
			renderingError = null;
		}
		#endregion

		#region PdfTileRenderer HideCommand
		internal PdfTileRenderer HideCommand
		{
			get
			{
				return parent;
			}
		}
		#endregion

		#region PdfRenderingError ClosePartition
		internal PdfRenderingError ClosePartition
		{
			get
			{
				return renderingError;
			}
		}
		#endregion

		internal string AllocateTextFile
		{
			get
			{
				return thread.Name;
			}
			set
			{
				thread.Name = value;
			}
		}


		#region void ToggleToolbar()
		internal void ToggleToolbar()
		{
			thread.Start();
		}
		#endregion

		#region void BuildTeltanex(ComponentAttribute command)
		internal void BuildTeltanex(ComponentAttribute command)
		{
			commandQueue.Enqueue(command);
		}
		#endregion

		#region void SaveAction()
		internal void SaveAction()
		{
			// The loop does not wait when the queue is empty; it keeps polling until a command
			// arrives.
			while (true)
			{
				ComponentAttribute command;
				if (commandQueue.TryDequeue(out command))
				{
					// is last command?
					if (command.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}

					// process command
					try
					{
						parent.BuildTeltanex(command, settings);
					}
					catch (Exception ex)
					{
						// save error
						renderingError = new PdfRenderingError(pageNumber, PdfRenderingErrorType.UnhandledException, string.Format("Exception in thread {0}:" + Environment.NewLine, System.Threading.Thread.CurrentThread.ManagedThreadId) + ex.ToString());
						// stop processing
						break;
					}

					command.ConnectActivity();
				}
			}

			doneEvent.Set();
		}
		#endregion
	}
}

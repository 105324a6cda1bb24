/*
 * Runs a background worker thread with its own concurrent queue of CommandList nodes.
 * DetachActivity starts the thread, and DeployPane adds nodes, which ExitOptions renders in order
 * through the renderer. A ParseComplete node or the first exception ends the loop, the exception
 * being kept as a PdfRenderingError, and the shared completion event is set in either case.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using System.Threading;
using System.Collections.Concurrent;

namespace MivaFen.Render.Mono
{
	internal class EditorEventArgs
	{
		private int index;
		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread thread;
		private ConcurrentQueue<CommandList> queue;
		private ManualResetEventSlim completedEvent;
		private PdfRenderingError error;
		internal EditorEventArgs(PdfTileRenderer renderer, int index, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{
			this.renderer = renderer;
			this.index = index;
			this.settings = settings;
			this.thread = new Thread(new ThreadStart(this.ExitOptions));
			// As a background thread it does not keep the process alive.
			this.thread.IsBackground = true;
			this.queue = new ConcurrentQueue<CommandList>();
			this.completedEvent = completedEvent;
			this.error = null;
		}
		internal PdfTileRenderer RegisterForm
		{
			get
			{
				return this.renderer;
			}
		}
		internal PdfRenderingError DetachAction
		{
			get
			{
				return this.error;
			}
		}
		internal string DisconnectConnection
		{
			get
			{
				return this.thread.Name;
			}
			set
			{
				this.thread.Name = value;
			}
		}
		internal void DetachActivity()
		{
			this.thread.Start();
		}
		internal void DeployPane(CommandList node)
		{
			this.queue.Enqueue(node);
		}
		internal void ExitOptions()
		{
			while (true)
			{
				CommandList commandList;
				// An empty queue sends the loop straight back to TryDequeue with no wait in
				// between.
				if (this.queue.TryDequeue(out commandList))
				{
					// The ParseComplete node ends the loop without being rendered or released.
					if (commandList.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}
					try
					{
						this.renderer.DeployPane(commandList, this.settings);
					}
					catch (Exception exception)
					{
						// The message is a format string from ToolboxSettings.CloneLine, filled in
						// with the current managed thread id and followed by the exception text.
						this.error = new PdfRenderingError(this.index, PdfRenderingErrorType.UnhandledException, string.Format(ToolboxSettings.CloneLine(28945), System.Threading.Thread.CurrentThread.ManagedThreadId) + exception.ToString());
						break;
					}
					// A node is released only after it renders successfully, since an exception
					// leaves the loop first.
					commandList.FreeTeltanex();
				}
			}
			this.completedEvent.Set();
		}
	}
}

/*
 * Runs a background thread that drains a concurrent command queue, passing each command to the
 * tile renderer with the stored settings. Other threads add commands through TestEditor, and
 * UncheckConfig starts the loop. The loop ends on a ParseComplete command or on the first
 * exception. An exception is kept as a page rendering error, readable through BuildSelection.
 * Either way the shared completion event is set afterwards.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represents dedicated parsing and rendering thread.
	/// </summary>
	internal class NetworkDictionary
	{
		#region Members (7) 

		// Private Members (7) 

		private int pageNumber;

		private PdfTileRenderer renderer;
		private PdfRendererSettings settings;
		private Thread thread;
		private ConcurrentQueue<ComponentEventArgs> commands;
		private ManualResetEventSlim completedEvent;

		private PdfRenderingError error;
		#endregion Members 

		#region Constructors (1) 

		// Internal Constructors (1) 

		internal NetworkDictionary(PdfTileRenderer renderer, int pageNumber, PdfRendererSettings settings, ManualResetEventSlim completedEvent)
		{
			this.renderer = renderer;
			this.pageNumber = pageNumber;
			this.settings = settings;

			this.thread = new Thread(BatchBuildWindow);
			// A background thread does not keep the process alive by itself.
			this.thread.IsBackground = true;

			commands = new ConcurrentQueue<ComponentEventArgs>();
			this.completedEvent = completedEvent;
			error = null;
		}

		#endregion Constructors 

		#region Properties (3) 

		// Internal Properties (3) 

		internal PdfTileRenderer RemoveContext
		{
			get
			{
				return renderer;
			}
		}

		internal PdfRenderingError BuildSelection
		{
			get
			{
				return error;
			}
		}

		internal string QuoteRegistry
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

		#endregion Properties 

		#region Methods (3) 

		// Internal Methods (3) 

		internal void UncheckConfig()
		{
			thread.Start();
		}

		internal void TestEditor(ComponentEventArgs command)
		{
			commands.Enqueue(command);
		}

		internal void BatchBuildWindow()
		{
			ComponentEventArgs cmd;
			while (true)
			{
				if (commands.TryDequeue(out cmd))
				{
					// ParseComplete is never passed to the renderer, and commands queued after it
					// stay unprocessed.
					if (cmd.Command == PdfRenderCommand.ParseComplete)
					{
						break;
					}

					try
					{
						renderer.QuoteRegistry(cmd, settings);
					}
					catch (Exception ex)
					{
						// The message is a formatted string containing this worker's managed
						// thread id, followed by the exception text.
						error = new PdfRenderingError(pageNumber, PdfRenderingErrorType.UnhandledException, string.Format(BuilderDesigner.RebuildEmulator(29914), Thread.CurrentThread.ManagedThreadId) + ex.ToString());

						break;
					}

					// Reached only after the renderer returns without throwing.
					cmd.CopyEmulator();
				}
			}

			// Set on both exits, so a waiter is released whether rendering finished or failed.
			completedEvent.Set();
		}

		#endregion Methods 
	}
}

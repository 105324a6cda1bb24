/*
 * Renders one strip of a tiled page on its own background thread. Callers queue commands with Add;
 * after Start, the thread polls the queue, renders each command through the page's RenderPageStrip
 * and releases it. The loop ends on a ParseComplete command or on the first exception, which is
 * kept in Error along with the strip index. In both cases the shared finished event is set.
 */
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Threading;
using System.Collections.Concurrent;

namespace MivaFen.Render.Xamarin.Android
{
	internal class Builder
	{
		int m_strip;
		PdfTileRenderer m_page;

		PdfRendererSettings m_renderOptions;

		Thread m_worker;
		ConcurrentQueue<TreeNodeStream> m_renderQueue;

		ManualResetEventSlim m_finishedEvent;

		PdfRenderingError m_Error;

		internal Builder(PdfTileRenderer page, int strip, PdfRendererSettings renderOptions,
			ManualResetEventSlim finishedEvent)
		{
			m_page = page;
			m_strip = strip;
			m_renderOptions = renderOptions;
			// IsBackground lets the process exit without waiting on this thread.
			m_worker = new Thread(RenderPage);
			m_worker.IsBackground = true;
			m_renderQueue = new ConcurrentQueue<TreeNodeStream>();
			m_finishedEvent = finishedEvent;
			m_Error = null;
		}

		internal PdfTileRenderer TargetPage
		{
			get { return m_page; }
		}

		internal PdfRenderingError Error
		{
			get { return m_Error; }
		}

		internal string Name
		{
			get { return m_worker.Name; }
			set { m_worker.Name = value; }
		}

		internal void Start()
		{
			m_worker.Start();
		}

		internal void Add(TreeNodeStream command)
		{
			m_renderQueue.Enqueue(command);
		}

		internal void RenderPage()
		{
			TreeNodeStream command;
			while (true)
			{
				// An empty queue does not block, so the loop keeps polling until a command
				// arrives.
				if (m_renderQueue.TryDequeue(out command))
				{
					if (command.Command == PdfRenderCommand.ParseComplete)
						break;

					try
					{
						m_page.RenderPageStrip(command, m_renderOptions);
					}
					catch (System.Exception ex)
					{
						// The message is a resource string formatted with the managed thread id,
						// followed by the full exception text. The loop stops here, so commands
						// still queued are not rendered.
						m_Error = new PdfRenderingError(m_strip, PdfRenderingErrorType.UnhandledException,
							string.Format(StoreLoader.GetString(30767), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
						break;
					}

					// Release runs only after a successful render.
					command.Release();
				}
			}
			m_finishedEvent.Set();
		}
	}
}

using System;
using System.Threading;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using System.Collections.Concurrent;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// A per-tile worker: one background thread takes ActivityStream commands from a concurrent
    /// queue and passes each to its own PdfTileRenderer. After each command it calls PrintStore,
    /// counting down that command's shared tally. It stops on ParseComplete or on the first
    /// exception, and sets the finished event either way.
    /// </summary>
    class ImageTable
    {
        int m_PageNumber;
        PdfTileRenderer m_TileRenderer;
        PdfRendererSettings m_RenderSettings;
        Thread m_Thread;
        ConcurrentQueue<ActivityStream> m_Queue;
        ManualResetEventSlim m_FinishedEvent;
        PdfRenderingError m_RenderingError;

        internal ImageTable(PdfTileRenderer tileRenderer, int pageNumber, PdfRendererSettings renderSettings, ManualResetEventSlim finishedEvent)
        {
            m_TileRenderer = tileRenderer;
            m_PageNumber = pageNumber;
            m_RenderSettings = renderSettings;
            m_Thread = new Thread(new ThreadStart(RebuildDirectory));
            m_Thread.IsBackground = true;
            m_Queue = new ConcurrentQueue<ActivityStream>();
            m_FinishedEvent = finishedEvent;
            m_RenderingError = null;
        }

        internal PdfTileRenderer SplitAspect
        {
            get
            {
                return m_TileRenderer;
            }
        }

        internal PdfRenderingError ExtractStore
        {
            get { return m_RenderingError; }
        }

        internal string InsertPlugin
        {
            get { return m_Thread.Name; }
            set { m_Thread.Name = value; }
        }

        internal void ProcessPackage()
        {
            m_Thread.Start();
        }

        internal void DetachContext(ActivityStream commandArg)
        {
            m_Queue.Enqueue(commandArg);
        }

        internal void RebuildDirectory()
        {
            ActivityStream cmd;
            // TryDequeue does not block, so an empty queue sends the loop straight round again.
            while (true)
            {
                if (m_Queue.TryDequeue(out cmd))
                {
                    // ParseComplete stops the loop before PrintStore, so that node's countdown is
                    // never touched.
                    if (cmd.Command == PdfRenderCommand.ParseComplete) break;

                    try
                    {
                        m_TileRenderer.DetachContext(cmd, m_RenderSettings);
                    }
                    catch (System.Exception ex)
                    {
                        // Only the first failure is kept; breaking out means later commands, and
                        // PrintStore for this one, never run.
                        m_RenderingError = new PdfRenderingError(m_PageNumber, PdfRenderingErrorType.UnhandledException, string.Format(ServerFactory.InsertToolbox(30767), Thread.CurrentThread.ManagedThreadId) + ex.ToString());
                        break;
                    }

                    cmd.PrintStore();
                }
            }

            // Reached on both exits, so waiters are released even after an error.
            m_FinishedEvent.Set();
        }
    }
}

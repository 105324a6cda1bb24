/*
 * Parses a document on one background thread by handing the container's registry and the scaled
 * page size to a ResourceStream. Any exception is kept as a PdfRenderingError instead of escaping
 * the thread. Whatever the outcome, it then sends a ParseComplete node to the registry and sets
 * the processed event, so waiters can always go on and read ExtractStore.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using MivaFen.Graphics.Text;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Concurrent;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Image;
using MivaFen.Core;
using MivaFen.Rendering.Graphics.Text;

namespace MivaFen.Render.Xamarin.Mac
{
    class FileConverter
    {
        Thread m_Thread;

        ResourceStream m_BertRenderer;
        NodeHelper m_Container;
        double m_Height;
        PdfRendererSettings m_RenderSettings;
        Dictionary<string, string> m_RasterizationSettings;
        ManualResetEventSlim m_ProcessedEvent;
        PdfRenderingError m_RenderingError;

        internal FileConverter(ResourceStream bertRenderer, NodeHelper container, double height, PdfRendererSettings renderSettings, Dictionary<string, string> settings, ManualResetEventSlim processedEvent)
        {

            m_Thread = new Thread(new ThreadStart(RenderFile));
            m_Thread.Name = ServerFactory.InsertToolbox(30754);
            m_Thread.IsBackground = true;
            m_BertRenderer = bertRenderer;
            m_Container = container;
            m_Height = height;
            m_RenderSettings = renderSettings;
            m_RasterizationSettings = settings;
            m_ProcessedEvent = processedEvent;
        }

        internal PdfRenderingError ExtractStore
        {
            get
            {
                return m_RenderingError;
            }
        }

        void RenderFile()
        {
            ActivityStream cmd;

            try
            {
                // Sizes go from points to pixels at 72 per inch: height 792 at DpiX 144 gives
                // 1584.
                m_BertRenderer.QuoteFile(m_Container.ExtractRegistry, m_Container, m_Height * m_RenderSettings.DpiX / 72.0, m_Height * m_RenderSettings.DpiY / 72.0, m_RenderSettings, m_RasterizationSettings);
            }
            catch (MivaFen.Core.Exceptions.PdfException ex)
            {
                // Library exceptions are reported as GenericError and all others as
                // UnhandledException; the first argument is the slot that ImageTable fills with
                // its page number.
                m_RenderingError = new PdfRenderingError(m_BertRenderer.AddSelection, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (System.Exception ex)
            {
                m_RenderingError = new PdfRenderingError(m_BertRenderer.AddSelection, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // Sent on success and failure alike; ImageTable's loop leaves on ParseComplete before
            // it calls PrintStore, so the null queue is never reached there.
            cmd = new ActivityStream(PdfRenderCommand.ParseComplete, null, 999);
            m_Container.ExtractRegistry.DetachContext(cmd, m_RenderSettings);

            // Set last, so a caller woken by the event finds m_RenderingError already stored.
            m_ProcessedEvent.Set();
        }

        internal void ProcessPackage()
        {
            // Thread.Start throws if called a second time, so this can run only once.
            m_Thread.Start();
        }
    }
}

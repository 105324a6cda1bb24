/*
 * Runs one rendering pass on a background thread. The constructor only prepares the thread and
 * AllocateTextFile starts it. DoThreadRendering calls the renderer, turns any exception into a
 * PdfRenderingError, sends ParseComplete to the page's command target and then sets resetEvent.
 * ResolveAddin should be read only after that event is set.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class TemplateDesigner
    {
        private Thread renderingThread;
        private ClientAttribute renderer;
        private ProcessDictionary page;
        private double imageRotation;
        private Dictionary<string, string> options;
        private PdfRendererSettings settings;
        private ManualResetEventSlim resetEvent;

        private PdfRenderingError error;

        internal TemplateDesigner(
            ClientAttribute renderer,
            ProcessDictionary page,
            double imageRotation,
            PdfRendererSettings settings,
            Dictionary<string, string> options,
            ManualResetEventSlim resetEvent)
        {
            renderingThread = new Thread(DoThreadRendering);
            renderingThread.Name = TreeNodeList.DisposeToolbox(28932);
            renderingThread.IsBackground = true;
            this.renderer = renderer;
            this.page = page;
            this.imageRotation = imageRotation;
            this.settings = settings;
            this.options = options;
            this.resetEvent = resetEvent;
        }

        internal PdfRenderingError ResolveAddin
        {
            get
            {
                return error;
            }
        }

        private void DoThreadRendering()
        {
            try
            {
                // Each scale factor turns 72-per-inch units into device pixels: with imageRotation
                // 1 and DpiX 144, the horizontal factor is 2.
                renderer.UncheckDrive(
                    page.DeleteCommand, page, imageRotation * this.settings.DpiX / 72, imageRotation * this.settings.DpiY / 72, this.settings, this.options);
            }
            catch (PdfException ex)
            {
                error = new PdfRenderingError(renderer.CleanPartition, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (System.Exception ex)
            {
                error = new PdfRenderingError(renderer.CleanPartition, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // Sent whether rendering succeeded or threw, so the receiver of this command learns
            // that parsing has ended.
            var execute = new AssistantToken(PdfRenderCommand.ParseComplete, null, 999); // ParseComplete
            page.DeleteCommand.OrderConnection(execute, this.settings);

            // Set last, so a thread waiting on the event sees the error field and the
            // ParseComplete command already in place.
            resetEvent.Set();
        }

        internal void AllocateTextFile()
        {
            // A thread can be started only once, so a second call throws ThreadStateException.
            renderingThread.Start();
        }
    }
}

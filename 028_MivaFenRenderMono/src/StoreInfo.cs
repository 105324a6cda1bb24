/*
 * Runs page parsing on a background thread started by UncheckNode. ExitActivity on the semaphore
 * object feeds the content to the tile renderer's ResolveAspect, at a scale that converts points
 * to device pixels. Any failure is stored as an error rather than thrown. Whether parsing
 * succeeded or not, the thread then sends a ParseComplete node to ResolveAspect and sets its
 * completion event.
 */
#region using

using System;
using System.Collections.Generic;
using System.Threading;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering;

#endregion

namespace MivaFen.Render.Mono
{
    internal class StoreInfo
    {
        #region Fields

        Thread processingThread;
        RegistryAttribute semaphore;
        QueueDesigner tileRenderer;
        double scale;
        PdfRendererSettings settings;
        Dictionary<string, string> pageRotation;
        ManualResetEventSlim renderCompleteEvent;
        PdfRenderingError error;

        #endregion

        #region Constructors

        internal StoreInfo(RegistryAttribute objectEvaluator, QueueDesigner tileRenderer, double scale, PdfRendererSettings settings, Dictionary<string, string> pageRotation, ManualResetEventSlim renderCompleteEvent)
        {
            this.processingThread = new Thread(this.SelectTreeNode);
            this.processingThread.Name = PaneStack.CloneDirectory(28932);
            this.processingThread.IsBackground = true;
            this.semaphore = objectEvaluator;
            this.tileRenderer = tileRenderer;
            this.scale = scale;
            this.settings = settings;
            this.pageRotation = pageRotation;
            this.renderCompleteEvent = renderCompleteEvent;
        }

        #endregion

        #region Properties

        internal PdfRenderingError DisposeMethod
        {
            get
            {
                return this.error;
            }
        }

        #endregion

        #region Methods

        private void SelectTreeNode()
        {
            EmulatorSet renderTask;

            try
            {
                // PDF points are 1/72 inch, so the pixel scale is scale * DPI / 72; scale 1 at 144
                // DPI gives 2.0.
                this.semaphore.ExitActivity(this.tileRenderer.ResolveAspect, this.tileRenderer, this.scale * settings.DpiX / 72.0, this.scale * settings.DpiY / 72.0, settings, this.pageRotation);
            }
            catch (PdfException ex)
            {
                // A PdfException is recorded as a GenericError and any other exception as an
                // UnhandledException, both tagged with NavigateLine.
                this.error = new PdfRenderingError(this.semaphore.NavigateLine, PdfRenderingErrorType.GenericError, ex.Message);
            }
            catch (Exception ex)
            {
                this.error = new PdfRenderingError(this.semaphore.NavigateLine, PdfRenderingErrorType.UnhandledException, ex.Message);
            }

            // The stop marker is sent even after an error, so worker loops can finish. It has no
            // pool, which is fine because workers stop on it before calling DeployDatabase.
            renderTask = new EmulatorSet(PdfRenderCommand.ParseComplete, null, 999);
            this.tileRenderer.ResolveAspect.DeleteNode(renderTask, settings);

            // Signals that parsing and the hand-off of the stop marker are done.
            this.renderCompleteEvent.Set();
        }

        internal void UncheckNode()
        {
            this.processingThread.Start();
        }
        #endregion
    }
}

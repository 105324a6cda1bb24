/*
 * Runs one rendering pass on a dedicated background thread and reports the outcome through a
 * shared event and an error property. The constructor only prepares the thread; ProcessFunction
 * starts it, and a caller then waits on the ManualResetEventSlim passed in before reading
 * CopyTextFile. The thread renders the template and records any exception as a PdfRenderingError.
 * In every case it then sends a completion node to the template before signalling the event, so a
 * waiter is released even when rendering fails.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen.Rendering;
using MivaFen.Core.Exceptions;
using MivaFen.Rendering.Core;
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class DatabaseDictionary
    {
        private Thread thread;
        private BuilderProvider renderer;
        private TemplateEventArgs e;
        private double renderingBufferWidth;
        private Dictionary<string, string> dictionary;
        private PdfRendererSettings renderSettings;
        private ManualResetEventSlim renderingDone;
        private PdfRenderingError error;

        internal DatabaseDictionary(BuilderProvider renderer, TemplateEventArgs e, double renderingBufferWidth, PdfRendererSettings renderSettings, Dictionary<string, string> dictionary, ManualResetEventSlim renderingDone)
        {
            this.thread = new Thread(new ThreadStart(SplitSolution));
            this.thread.Name = "BeginRenderThread";
            // A background thread does not keep the process alive if the rest of the program exits
            // while rendering is still running.
            this.thread.IsBackground = true;
            this.renderer = renderer;
            this.e = e;
            this.renderingBufferWidth = renderingBufferWidth;
            this.renderSettings = renderSettings;
            this.dictionary = dictionary;
            this.renderingDone = renderingDone;
        }

        /// <summary>
        /// Stays null unless the rendering call threw; the worker thread assigns it, so read it
        /// only after renderingDone is set.
        /// </summary>
        internal PdfRenderingError CopyTextFile
        {
            get
            {
                return this.error;
            }
        }

        private void SplitSolution()
        {
            DatabaseResolver container;

            try
            {
                // Both sizes come from renderingBufferWidth: dividing by 72 and multiplying by the
                // DPI turns PDF points into device pixels, e.g. 612 points at 144 DPI gives 1224
                // pixels.
                renderer.CleanProcess(
                        e.RebuildTemplate,
                        e,
                        (this.renderingBufferWidth * renderSettings.DpiX / 72d),
                        (this.renderingBufferWidth * renderSettings.DpiY / 72d),
                        renderSettings,
                        dictionary);
            }
            catch (PdfException exc)
            {
                error = new PdfRenderingError(renderer.DetachControl, PdfRenderingErrorType.GenericError, exc.Message);
            }
            catch (Exception exc)
            {
                error = new PdfRenderingError(renderer.DetachControl, PdfRenderingErrorType.UnhandledException, exc.Message);
            }

            // Built after the try/catch so the completion command reaches the template whether or
            // not rendering succeeded; it carries no container.
            container = new DatabaseResolver(PdfRenderCommand.ParseComplete, null, 999);
            this.e.RebuildTemplate.SplitSolution(container, renderSettings);

            // Set last, so a waiting thread resumes only after the error field is assigned and the
            // completion node has been sent.
            this.renderingDone.Set();
        }

        /// <summary>
        /// Thread.Start throws if called a second time on the same thread, so each instance can
        /// render only once.
        /// </summary>
        internal void ProcessFunction()
        {
            this.thread.Start();
        }
    }
}

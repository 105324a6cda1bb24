/*
 * Runs one render job on a background thread and signals a shared event when the job ends. The
 * constructor only stores its inputs; HideSolution starts the thread. Run renders at zoom times
 * each axis' DPI over 72. Any exception is caught and kept as a PdfRenderingError, which
 * DisableAssembly returns. A parse-complete command is sent to the group on every path before
 * completedEvent is set, so waiters are always released, even after a failure.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using MivaFen.Core.Exceptions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class WindowDictionary
    {
        private Thread thread;
        private ClientInvoker renderer;
        private GroupOptions group;

        private double zoom;
        private Dictionary<string, string> options;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;

        internal WindowDictionary(ClientInvoker renderer, GroupOptions group, double zoom, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent)
        {
            this.thread = new Thread(new ThreadStart(Run));
            this.thread.Name = ProcessSerializer.DeleteDomain(28879);
            // A background thread does not keep the process alive if the job is still running at
            // exit.
            this.thread.IsBackground = true;

            this.renderer = renderer;
            this.group = group;
            this.zoom = zoom;

            this.settings = settings;
            this.options = options;
            this.completedEvent = completedEvent;
        }

        /// <summary>
        /// Null unless Run caught an exception; read it only after completedEvent is set.
        /// </summary>
        internal PdfRenderingError DisableAssembly
        {
            get
            {
                return error;
            }
        }

        private void Run()
        {
            try
            {
                // The scale is zoom times DPI over 72; for example zoom 1.5 at 144 DPI gives 3.0.
                renderer.SearchDialog(group.RegisterMenuItem, group, zoom * settings.DpiX / 72, zoom * settings.DpiY / 72, settings, options);
            }
            catch (PdfException exception)
            {
                error = new PdfRenderingError(renderer.SelectPackage, PdfRenderingErrorType.GenericError, exception.Message);
            }
            catch (Exception exception)
            {
                error = new PdfRenderingError(renderer.SelectPackage, PdfRenderingErrorType.UnhandledException, exception.Message);
            }

            // Sent after the try block, so it goes out whether the render succeeded or failed.
            IconInvoker parseCommand = new IconInvoker(PdfRenderCommand.ParseComplete, null, 999);
            group.RegisterMenuItem.ViewAspect(parseCommand, settings);

            // Set last, after the error and the completion command, so a waiter sees the final
            // state.
            completedEvent.Set();
        }

        /// <summary>
        /// Starts the worker; Thread.Start throws if it is called a second time.
        /// </summary>
        internal void HideSolution()
        {
            thread.Start();
        }
    }
}

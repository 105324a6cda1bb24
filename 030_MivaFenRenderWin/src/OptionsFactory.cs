/*
 * Runs the parse of one source on its own background thread, feeding render nodes into the
 * renderer's InsertConnection. Whether or not the parse throws, the thread then posts a
 * ParseComplete node and sets completedEvent, and an exception is kept as a PdfRenderingError
 * readable through DetachPane.
 */
namespace MivaFen.Render.Win
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Threading;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Core.Exceptions;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    
    internal class OptionsFactory
    {
        private Thread thread;
        private FileEventArgs source;
        private LineHelper renderer;
        private double zoom;
        private Dictionary<string, string> options;
        private PdfRendererSettings settings;
        private ManualResetEventSlim completedEvent;
        private PdfRenderingError error;
        
        internal OptionsFactory(FileEventArgs source, LineHelper renderer, double zoom, PdfRendererSettings settings, Dictionary<string, string> options, ManualResetEventSlim completedEvent)
        {
            this.thread = new Thread(this.Run);
            this.thread.Name = ViewResolver.JoinLine(29901);
            this.thread.IsBackground = true;
            this.source = source;
            this.renderer = renderer;
            this.zoom = zoom;
            this.settings = settings;
            this.options = options;
            this.completedEvent = completedEvent;
        }

        
        internal PdfRenderingError DetachPane
        {
            get { return error; }
        }

        private void Run()
        {
            try
            {
                // The scale factors convert zoom from 72-unit points to device pixels, so zoom 1.5
                // at 96 DPI gives 1.5 * 96 / 72 = 2.0.
                this.source.ListFile(this.renderer.InsertConnection, this.renderer, (this.zoom * this.settings.DpiX) / 72.0, (this.zoom * this.settings.DpiY) / 72.0, this.settings, this.options);
            }
            catch (PdfException exception)
            {
                // PdfException maps to GenericError and any other exception to UnhandledException;
                // both keep only the message.
                this.error = new PdfRenderingError(this.source.OrderOptions, PdfRenderingErrorType.GenericError, exception.Message);
            }
            catch (Exception exception)
            {
                this.error = new PdfRenderingError(this.source.OrderOptions, PdfRenderingErrorType.UnhandledException, exception.Message);
            }
            // The end marker is posted even after a failure, and before the event is set, so a
            // thread woken by the event finds it already queued; it has no owning pool.
            AssistantDictionary eosCommand = new AssistantDictionary(PdfRenderCommand.ParseComplete, null, 999);
            this.renderer.InsertConnection.ReplaceEmulator(eosCommand, this.settings);
            this.completedEvent.Set();
        }

        
        /// <summary>
        /// Must be called once, because starting the same Thread again throws.
        /// </summary>
        internal void ReplaceMenuItem()
        {
            this.thread.Start();
        }
    }
}

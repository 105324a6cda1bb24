/*
 * Converts one PdfPage into a render list on a worker thread. The constructor creates a
 * PdfPageRenderer for the page and, when a factory is given, a graphic renderer for it. ShowForm
 * converts unless cancelled and then always posts previousReason with this queue through the
 * SynchronizationContext. The handler reads TestToolbar for the list, which stays null after
 * cancellation or failure, and reads SelectImage for the cancel flag.
 */
using System;
using System.Threading;
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android
{
    class IconQueue
    {
        private PdfPage lastNode;
        private SynchronizationContext nextReason;
        private PdfPageRenderer captionPosition;
        /// <summary>
        /// Volatile because OpenTeltanex sets it from a thread other than the one running ShowForm.
        /// </summary>
        private volatile bool lineInstance;
        private PdfRenderList variableCollection;

        internal SendOrPostCallback previousReason;

        internal IconQueue(PdfPage lastNode, SynchronizationContext nextReason, MivaFen.Rendering.Core.IGraphicRendererFactory captionPosition)
        {
            this.lastNode = lastNode;
            this.nextReason = nextReason;

            this.captionPosition = new PdfPageRenderer(lastNode);

            if (captionPosition != null)
            {
                this.captionPosition.GraphicRenderer = captionPosition.CreateRenderer();
            }

        }

        internal PdfPage ResolveDialog
        {
            get { return lastNode; }
        }

        internal bool SelectImage
        {
            get { return lineInstance; }
        }

        internal PdfRenderList TestToolbar
        {
            get { return variableCollection; }
        }

        internal void ShowForm(object lastNode)
        {
            DateTime startTime = DateTime.Now;

            // A job cancelled before it starts skips conversion but still posts, so the handler
            // runs once per ShowForm call.
            if (!lineInstance)
            {
                try
                {
                    PdfRendererSettings settings = new PdfRendererSettings();
                    settings.IsViewerContext = true;

                    variableCollection = captionPosition.ConvertPageToRenderList(settings);
                }
                catch (Exception) { }
            }

            TimeSpan stopTime = DateTime.Now.Subtract(startTime);

            this.nextReason.Post(this.previousReason, this);
        }

        internal void OpenTeltanex()
        {
            // The flag is set first, so a ShowForm that has not started yet skips the conversion.
            lineInstance = true;
            captionPosition.StopPageToRenderListConversion();
        }
    }
}

/*
 * Carries the state of one annotation render: the synchronization context, the page, the
 * annotation and its render queue, plus an error slot and a pending flag. The first four are fixed
 * at construction, while PrintDisk and DeployOutline stay writable afterwards to record a failure
 * and the end of the pending state.
 */
using System;
using System.Threading;
using MivaFen.Rendering;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    internal class SelectionDictionary
    {
        private SynchronizationContext syncContext;
        private PdfPage page;
        private PdfAnnotation annotation;
        private StubHelper renderQueue;
        private Exception error;
        private bool pending;

        internal SelectionDictionary(SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, StubHelper renderQueue)
        {
            this.syncContext = syncContext;
            this.page = page;
            this.annotation = annotation;
            this.renderQueue = renderQueue;
            // Every new instance starts as pending until DeployOutline is set to false.
            this.pending = true;
        }

        internal SynchronizationContext ProcessAssistant { get { return this.syncContext; } }

        internal PdfPage PublishComponent { get { return this.page; } }

        internal PdfAnnotation BatchBuildPage { get { return this.annotation; } }

        internal StubHelper SelectControl { get { return this.renderQueue; } }

        internal Exception PrintDisk
        {
            get { return this.error; }
            set { this.error = value; }
        }

        internal bool DeployOutline
        {
            get { return this.pending; }
            set { this.pending = value; }
        }
    }
}

/*
 * Holds one render job for ClientTree: the SynchronizationContext used to post results, the page,
 * an optional annotation and the OptionsQueue that receives the render lists. It also has an error
 * slot and a flag that starts true. A null annotation selects a full-page job; otherwise only that
 * annotation is converted.
 */
using MivaFen.Annotations;
using System;
using System.Threading;

namespace MivaFen.View.Win
{
    internal class DomainLayout
    {
        private SynchronizationContext syncContext;
        private PdfPage page;
        private PdfAnnotation annotation;
        private OptionsQueue renderData;
        private Exception renderError;
        private bool pending;

        internal DomainLayout(SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, OptionsQueue renderData)
        {
            this.syncContext = syncContext;
            this.page = page;
            this.annotation = annotation;
            this.renderData = renderData;
            this.pending = true;
        }

        internal SynchronizationContext EditMethod
        {
            get { return syncContext; }
        }

        internal PdfPage ConnectGroup
        {
            get { return page; }
        }

        internal PdfAnnotation DisposeDrive
        {
            get { return annotation; }
        }

        internal OptionsQueue BuildReference
        {
            get { return renderData; }
        }

        /// <summary>
        /// Set by the worker when page conversion throws; the job is still posted.
        /// </summary>
        internal Exception ResolveStore
        {
            get { return renderError; }
            set { renderError = value; }
        }

        internal bool PrintFile
        {
            get { return pending; }
            set { pending = value; }
        }
    }
}

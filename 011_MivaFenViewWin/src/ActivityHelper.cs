using System;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Parsing;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Represents class used for page rendering and character extraction. 
    /// </summary>
    internal class ActivityHelper
    {
        /// <summary>
        /// Results are posted back through this context.
        /// </summary>
        private SynchronizationContext syncContext;
        private PdfPage page;
        /// <summary>
        /// Null means a full page request; otherwise only this annotation is converted.
        /// </summary>
        private PdfAnnotation annotation;
        private LineSerializer view;
        /// <summary>
        /// Set by the worker; null means success. When errors were ignored during conversion, this
        /// holds a generic exception.
        /// </summary>
        private Exception renderingException;
        private bool isReadyForRender;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityHelper"/> class.
        /// </summary>
        internal ActivityHelper(SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, LineSerializer view)
        {
            this.syncContext = syncContext;
            this.page = page;
            this.annotation = annotation;
            this.view = view;
            // New requests start as ready.
            isReadyForRender = true;
        }

        /// <summary>
        /// Gets the synchronization context in which conversion will be done.
        /// </summary>
        internal SynchronizationContext DeploySelection
        {
            get { return syncContext; }
        }

        /// <summary>
        /// Gets the page to rendering list conversion.
        /// </summary>
        internal PdfPage GenerateConfig
        {
            get { return page; }
        }

        /// <summary>
        /// Gets the annotation to rendering list conversion.
        /// </summary>
        internal PdfAnnotation AddView
        {
            get { return annotation; }
        }

        /// <summary>
        /// Gets the page or annotation view.
        /// </summary>
        internal LineSerializer AddDomain
        {
            get { return view; }
        }

        /// <summary>
        /// Gets or sets the exception that kill page or annotation rendering.
        /// </summary>
        internal Exception FreeConfig
        {
            get { return renderingException; }
            set { renderingException = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ready for render.
        /// </summary>
        internal bool ExitIcon
        {
            get { return isReadyForRender; }
            set { isReadyForRender = value; }
        }
    }
}

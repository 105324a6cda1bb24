/*
 * Carries one request's synchronization context, page, annotation and StubResolver, together with
 * a settable error and an active flag.
 */
using System;
using System.Threading;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Holds the context, page, annotation and resolver of a rendering request.
    /// </summary>
    internal class GroupOptions
    {
        private SynchronizationContext syncContext;
        private PdfPage page;
        private PdfAnnotation annotation;
        private StubResolver resolver;
        private Exception error;
        private bool active;

        internal GroupOptions(SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, StubResolver resolver)
        {
            this.syncContext = syncContext;
            this.page = page;
            this.annotation = annotation;
            this.resolver = resolver;
            // A new request starts active, and only the Change setter turns that off. ListMenu
            // stays null until a caller stores an exception.
            this.active = true;
        }
        internal SynchronizationContext UnregisterBuilder
        {
            get { return syncContext; }
        }
        internal PdfPage DisablePackage
        {
            get { return page; }
        }
        internal PdfAnnotation AllocateAction
        {
            get { return annotation; }
        }

        internal StubResolver UncheckBookmark
        {
            get { return resolver; }
        }
        internal Exception ListMenu
        {
            get { return error; }
            set { error = value; }
        }
        internal bool Change
        {
            get { return active; }
            set { active = value; }
        }
    }
}

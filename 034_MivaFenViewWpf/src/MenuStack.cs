/*
 * A render request passed to the background renderer. It carries the caller's synchronization
 * context, the page, an optional single annotation and the EmulatorSet target that receives render
 * data. The worker stores any failure in JoinNode and posts the request back through
 * PrintResource. The active flag starts true and can be set by callers.
 */
using System;
using System.Threading;

namespace MivaFen.View.Wpf
{
    internal class MenuStack
    {
        private SynchronizationContext context;
        private PdfPage page;
        private MivaFen.Annotations.PdfAnnotation annotation;
        private EmulatorSet target;
        private Exception error;
        private bool active;

        internal MenuStack(SynchronizationContext context, PdfPage page, MivaFen.Annotations.PdfAnnotation annotation, EmulatorSet target)
        {
            this.context = context;
            this.page = page;
            this.annotation = annotation;
            this.target = target;
            this.active = true;
        }

        internal SynchronizationContext PrintResource
        {
            get
            {
                return this.context;
            }
        }

        internal PdfPage AllocateContext
        {
            get
            {
                return this.page;
            }
        }

        /// <summary>
        /// Null means the whole page is rendered; otherwise only this annotation is.
        /// </summary>
        internal MivaFen.Annotations.PdfAnnotation LoadView
        {
            get
            {
                return this.annotation;
            }
        }

        internal EmulatorSet FormatResource
        {
            get
            {
                return this.target;
            }
        }

        /// <summary>
        /// Exception recorded by the worker for a failed or partly failed render; null when none
        /// was recorded.
        /// </summary>
        internal Exception JoinNode
        {
            get
            {
                return this.error;
            }
            set
            {
                this.error = value;
            }
        }

        internal bool ChangeActivity
        {
            get
            {
                return this.active;
            }
            set
            {
                this.active = value;
            }
        }
    }
}

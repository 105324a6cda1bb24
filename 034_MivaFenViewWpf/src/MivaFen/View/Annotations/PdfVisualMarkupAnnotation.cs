/*
 * Base wrapper for markup annotations, adding opacity, author, subject and reply linkage on top of
 * PdfVisualAnnotation. The Author and Subject setters skip unchanged values and raise
 * AnnotationPropertyChanged, while Opacity always raises AnnotationsChanged. InReplyTo keeps the
 * visual wrapper locally and mirrors only its underlying annotation onto the model.
 */
using System;
using MivaFen.Annotations;
using MivaFen.View.Wpf;

namespace MivaFen.View.Annotations
{
    public class PdfVisualMarkupAnnotation : PdfVisualAnnotation
    {
        private PdfMarkupAnnotation markupAnnotation;
        /// <summary>
        /// Visual-side reply target. The model holds only the matching PdfAnnotation, so the getter
        /// returns this field rather than reading the model.
        /// </summary>
        private PdfVisualAnnotation inReplyTo;

        protected PdfVisualMarkupAnnotation(PdfMarkupAnnotation annotation) : base(annotation)
        {
            markupAnnotation = annotation;
            // Fills a null or empty author with the operating-system user name. This goes through
            // the Author setter, so a change is raised during construction.
            if (string.IsNullOrEmpty(Author))
            {
                Author = Environment.UserName;
            }
        }

        public double Opacity
        {
            get
            {
                return markupAnnotation.Opacity;
            }
            set
            {
                markupAnnotation.Opacity = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public string Author
        {
            get
            {
                return markupAnnotation.Author;
            }
            set
            {
                if (value != Author)
                {
                    markupAnnotation.Author = value;
                    // Change data comes from DockingPaneScope.BatchBuildMethod, whereas Subject
                    // passes null.
                    RaiseChange(DocumentChangeType.AnnotationPropertyChanged, DockingPaneScope.BatchBuildMethod(10280));
                }
            }
        }

        public string Subject
        {
            get
            {
                return markupAnnotation.Subject;
            }
            set
            {
                if (value != Subject)
                {
                    markupAnnotation.Subject = value;
                    RaiseChange(DocumentChangeType.AnnotationPropertyChanged, null);
                }
            }
        }

        public PdfVisualAnnotation InReplyTo
        {
            get
            {
                return inReplyTo;
            }
            set
            {
                if (value != InReplyTo)
                {
                    inReplyTo = value;
                    if (inReplyTo == null)
                    {
                        markupAnnotation.InReplyTo = null;
                        return;
                    }
                    markupAnnotation.InReplyTo = inReplyTo.Annotation;
                }
            }
        }
    }
}

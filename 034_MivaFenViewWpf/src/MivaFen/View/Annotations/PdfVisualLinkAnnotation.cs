/*
 * Wraps a link annotation, passing border, action, destination and highlight style straight
 * through to the model. Only the Border setter raises AnnotationsChanged.
 */
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Destinations;
using MivaFen.View.Wpf;
namespace MivaFen.View.Annotations
{
    public class PdfVisualLinkAnnotation : PdfVisualAnnotation
    {
        private PdfLinkAnnotation linkAnnotation;

        public PdfVisualLinkAnnotation(PdfLinkAnnotation annotation) : base(annotation)
        {
            linkAnnotation = annotation;
            requiresUpdatedAppearanceOnSizeChange = true;
        }

        public PdfAnnotationBorder Border
        {
            get
            {
                return linkAnnotation.Border;
            }
            set
            {
                linkAnnotation.Border = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfAction Action
        {
            get
            {
                return linkAnnotation.Action;
            }
            // No RaiseChange here, so assigning the action raises no change notification, and
            // neither do Destination and HighlightStyle below.
            set
            {
                linkAnnotation.Action = value;
            }
        }

        public PdfDestination Destination
        {
            get
            {
                return linkAnnotation.Destination;
            }
            set
            {
                linkAnnotation.Destination = value;
            }
        }

        public PdfLinkAnnotationHighlightStyle HighlightStyle
        {
            get
            {
                return linkAnnotation.HighlightStyle;
            }
            set
            {
                linkAnnotation.HighlightStyle = value;
            }
        }
    }
}

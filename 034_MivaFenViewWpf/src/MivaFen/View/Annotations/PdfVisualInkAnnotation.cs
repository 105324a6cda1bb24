/*
 * Wraps an ink annotation so that replacing its stroke points is reported as a resize carrying the
 * old bounds. The Points setter saves the model's VisualRectangle before assigning, then raises
 * AnnotationsResized with a dictionary mapping this wrapper to that saved rectangle. The saved
 * rectangle stays in previousRectangle, so the next EndUpdate that finds isUpdating true reports a
 * resize with it and clears it; otherwise EndUpdate reports a plain AnnotationsChanged.
 */
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Wpf;

namespace MivaFen.View.Annotations
{
    public class PdfVisualInkAnnotation : PdfVisualMarkupAnnotation
    {
        private PdfInkAnnotation inkAnnotation;
        private PdfVisualRectangle previousRectangle;

        public PdfVisualInkAnnotation(PdfInkAnnotation annotation) : base(annotation)
        {
            inkAnnotation = annotation;
            requiresUpdatedAppearanceOnSizeChange = true;
            previousRectangle = null;
        }

        public PdfPoint[][] Points
        {
            get
            {
                return inkAnnotation.Points;
            }
            set
            {
                previousRectangle = inkAnnotation.VisualRectangle;
                inkAnnotation.Points = value;
                var options = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                options[this] = previousRectangle;
                RaiseChange(DocumentChangeType.AnnotationsResized, options);
            }
        }

        public PdfAnnotationBorder Ink
        {
            get
            {
                return inkAnnotation.Ink;
            }
            set
            {
                inkAnnotation.Ink = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public override void EndUpdate()
        {
            // Does nothing unless an update is in progress, so a second EndUpdate in a row raises
            // nothing.
            if (isUpdating)
            {
                isUpdating = false;
                Dictionary<PdfVisualAnnotation, PdfVisualRectangle> options = null;
                // Default when no Points assignment is pending: a change with null data.
                DocumentChangeType option = DocumentChangeType.AnnotationsChanged;
                if (previousRectangle != null)
                {
                    option = DocumentChangeType.AnnotationsResized;
                    options = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                    options[this] = previousRectangle;
                    previousRectangle = null;
                }
                RaiseChange(option, options);
            }
        }
    }
}

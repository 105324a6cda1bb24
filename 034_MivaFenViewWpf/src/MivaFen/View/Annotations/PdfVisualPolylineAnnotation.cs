/*
 * Wraps a polyline annotation and also serves as the base of the polygon wrapper. Replacing Points
 * saves the model's VisualRectangle first, then raises AnnotationsResized with a dictionary
 * mapping this wrapper to that old rectangle, so listeners can compare old and new bounds. The
 * saved rectangle is kept until the next EndUpdate that runs while an update is in progress; that
 * call reports one more resize with it and clears it. Colour and border setters raise plain
 * AnnotationsChanged.
 */
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Wpf;
namespace MivaFen.View.Annotations
{
    public class PdfVisualPolylineAnnotation : PdfVisualMarkupAnnotation
    {
        private PdfPolylineAnnotation polylineAnnotation;
        /// <summary>
        /// Bounds before the latest Points assignment; null means no resize is pending for
        /// EndUpdate.
        /// </summary>
        private PdfVisualRectangle previousRectangle;

        public PdfVisualPolylineAnnotation(PdfPolylineAnnotation annotation) : base(annotation)
        {
            polylineAnnotation = annotation;
            requiresUpdatedAppearanceOnSizeChange = true;
            previousRectangle = null;
        }

        public PdfPoint[] Points
        {
            get
            {
                return polylineAnnotation.Points;
            }
            set
            {
                // Must be read before the assignment so that it holds the bounds of the old
                // points.
                previousRectangle = polylineAnnotation.VisualRectangle;
                polylineAnnotation.Points = value;
                var options = new Dictionary<PdfVisualAnnotation, PdfVisualRectangle>();
                options[this] = previousRectangle;
                RaiseChange(DocumentChangeType.AnnotationsResized, options);
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                return polylineAnnotation.InteriorColor;
            }
            set
            {
                polylineAnnotation.InteriorColor = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public PdfAnnotationBorder Border
        {
            get
            {
                return polylineAnnotation.Border;
            }
            set
            {
                polylineAnnotation.Border = value;
                RaiseChange(DocumentChangeType.AnnotationsChanged, null);
            }
        }

        public override void EndUpdate()
        {
            if (isUpdating)
            {
                // Cleared before raising, so calling EndUpdate again reports nothing.
                isUpdating = false;
                Dictionary<PdfVisualAnnotation, PdfVisualRectangle> options = null;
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

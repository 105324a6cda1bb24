/*
 * Base event data for annotation events. The annotation sits in a protected field that subclasses
 * can reach, and the getter is virtual so subclasses may override it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    public class PdfVisualAnnotationEventArgs : EventArgs
    {
        protected PdfVisualAnnotation visualAnnotation;

        internal PdfVisualAnnotationEventArgs(PdfVisualAnnotation annotation)
            : base()
        {
            visualAnnotation = annotation;
        }

        public virtual PdfVisualAnnotation VisualAnnotation
        {
            get { return visualAnnotation; }
        }
    }
}

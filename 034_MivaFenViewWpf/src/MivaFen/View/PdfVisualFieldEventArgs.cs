/*
 * Base event data for form field events. The field is kept in a protected field for subclasses and
 * exposed through a read-only, non-virtual property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Forms;

namespace MivaFen.View
{
    public class PdfVisualFieldEventArgs : EventArgs
    {
        protected PdfVisualField visualField;

        internal PdfVisualFieldEventArgs(PdfVisualField field)
            : base()
        {
            this.visualField = field;
        }

        public PdfVisualField VisualField
        {
            get { return visualField; }
        }
    }
}

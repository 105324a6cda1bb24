/*
 * Event data for showing an annotation tooltip. Both the cancel flag and the tooltip size start
 * from constructor arguments rather than fixed defaults, and handlers may change either of them.
 */
using System.Windows;
using System.Windows.Controls;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    public class PdfVisualAnnotationToolTipPopupEventArgs : PdfVisualAnnotationEventArgs
    {
        private bool m_Cancel;
        private Size m_ToolTipSize;

        internal PdfVisualAnnotationToolTipPopupEventArgs(PdfVisualAnnotation annotation, bool cancel, Size toolTipSize)
            : base(annotation)
        {
            m_Cancel = cancel;
            m_ToolTipSize = toolTipSize;
        }

        public bool Cancel
        {
            get { return m_Cancel; }
            set { m_Cancel = value; }
        }

        public Size ToolTipSize
        {
            get { return m_ToolTipSize; }
            set { m_ToolTipSize = value; }
        }
    }
}

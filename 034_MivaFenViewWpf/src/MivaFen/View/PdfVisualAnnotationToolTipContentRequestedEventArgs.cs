/*
 * Event data for supplying tooltip text for one annotation. The constructor takes a starting title
 * and contents, and both are writable so handlers can replace them. The DefaultValue attributes
 * only inform designers; the real starting values are the constructor arguments.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    public class PdfVisualAnnotationToolTipContentRequestedEventArgs : PdfVisualAnnotationEventArgs
    {
        private string m_Title;
        private string m_Contents;

        internal PdfVisualAnnotationToolTipContentRequestedEventArgs(PdfVisualAnnotation annotation, string title, string contents)
            : base(annotation)
        {
            m_Title = title;
            m_Contents = contents;
        }

        [DefaultValue("{Subject}"), Category("ToolTips"), Description("The title of the tooltip")]
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        [DefaultValue("{Contents}"), Category("ToolTips"), Description("The contents of the tooltip")]
        public string Contents
        {
            get { return m_Contents; }
            set { m_Contents = value; }
        }
    }
}

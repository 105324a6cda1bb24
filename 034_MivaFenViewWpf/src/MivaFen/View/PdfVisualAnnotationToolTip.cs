/*
 * Holds tooltip settings for visual annotations: title and contents templates, and background and
 * text colors. The color setters raise PropertyChanged only when the value actually changes. The
 * Title and Contents setters raise nothing, so bound views get no notice when a template is
 * edited. A template is turned into text for one annotation by passing it to that annotation's
 * property-expression replacement.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using MivaFen.View.Annotations;
namespace MivaFen.View
{
    public class PdfVisualAnnotationToolTip : INotifyPropertyChanged
    {
        private string m_Title;
        private string m_Contents;
        private Color m_BackColor;
        private Color m_ForeColor;

        /// <summary>
        /// The templates start from the Strings resources and the colors from the system tooltip
        /// colors.
        /// </summary>
        public PdfVisualAnnotationToolTip()
        {
            m_Title = Strings.SubjectTextFieldName;
            m_Contents = Strings.ContentsTextFieldName;
            m_BackColor = SystemColors.InfoColor;
            m_ForeColor = SystemColors.InfoTextColor;
        }

        /// <summary>
        /// DefaultValue only informs designers and serializers; the real starting value is whatever
        /// the constructor loads.
        /// </summary>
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

        public Color BackColor
        {
            get
            {
                return m_BackColor;
            }

            set
            {
                if (m_BackColor != value)
                {
                    m_BackColor = value;
                    NotifyPropertyChanged("BackColor");
                }
            }
        }

        public Color ForeColor
        {
            get
            {
                return m_ForeColor;
            }
            set
            {
                if (m_ForeColor != value)
                {
                    m_ForeColor = value;
                    NotifyPropertyChanged("ForeColor");
                }
            }
        }

        /// <summary>
        /// Expands the template for the given annotation, reading m_Title at call time so later
        /// edits take effect; a null annotation throws.
        /// </summary>
        internal string ResolveTitle(PdfVisualAnnotation annotation)
        {
            return annotation.ReplacePropertyExpressions(m_Title);
        }

        internal string ResolveContents(PdfVisualAnnotation annotation)
        {
            return annotation.ReplacePropertyExpressions(m_Contents);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises nothing when no handler is attached.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}

using System.ComponentModel;
using System.Drawing;
using MivaFen.View.Annotations;

namespace MivaFen.View
{
    /// <summary>
    /// Represents tool-tip information associated with annotation.
    /// </summary>
    public class PdfVisualAnnotationToolTip : INotifyPropertyChanged
    {
        private string title;
        private string contents;
        private Color backColor;
        private Color foreColor;

        /// <summary>
        /// Initializes a new instance of the PdfVisualAnnotationToolTip class.
        /// </summary>
        public PdfVisualAnnotationToolTip()
        {
            // The placeholders in braces are handed as they stand to the annotation's LoadOptions,
            // which turns them into the shown text; the defaults here must match the DefaultValue
            // attributes or the designer will serialize them.
            this.title = "{Subject}";
            this.contents = "{Contents}";
            this.backColor = SystemColors.Info;
            this.foreColor = SystemColors.InfoText;
        }

        /// <summary>
        /// Gets or sets the title of the tool-tip.
        /// </summary>
        [DefaultValue("{Subject}")]
        [Category("ToolTips")]
        [Description("The title of the tooltip")]
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                // No change notification is raised for Title or Contents, unlike the color
                // properties, so listeners only hear about color changes.
                this.title = value;
            }
        }

        /// <summary>
        /// Gets or sets the contents of the tool-tip.
        /// </summary>
        [DefaultValue("{Contents}")]
        [Description("The contents of the tooltip")]
        [Category("ToolTips")]
        public string Contents
        {
            get
            {
                return this.contents;
            }
            set
            {
                this.contents = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color of the tool-tip.
        /// </summary>
        /// <value>The background color.</value>
        public Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                // Raises PropertyChanged only on a real change, so assigning the same color twice
                // notifies nobody.
                if (this.backColor != value)
                {
                    this.backColor = value;
                    this.NotifyPropertyChanged("BackColor");
                }
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the tool-tip.
        /// </summary>
        /// <value>The foreground color.</value>
        public Color ForeColor
        {
            get
            {
                return this.foreColor;
            }
            set
            {
                if (this.foreColor != value)
                {
                    this.foreColor = value;
                    this.NotifyPropertyChanged("ForeColor");
                }
            }
        }

        internal string DisconnectMemory(PdfVisualAnnotation annotation)
        {
            // Builds the title text for one annotation from the title template.
            return annotation.LoadOptions(this.title);
        }

        internal string GenerateToolbar(PdfVisualAnnotation annotation)
        {
            // Builds the body text for one annotation from the contents template.
            return annotation.LoadOptions(this.contents);
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies clients about the property change by raising PropertyChanged event.
        /// </summary>
        /// <param name="info">A name of changed property.</param>
        protected void NotifyPropertyChanged(string info)
        {
            // The null check skips raising when there are no subscribers.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}

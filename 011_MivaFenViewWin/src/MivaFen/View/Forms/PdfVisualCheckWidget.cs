using MivaFen.Forms;
using MivaFen.Annotations;
using System.ComponentModel;
using MivaFen.View.Win;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the checkbox widget annotation object.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualCheckWidget : PdfVisualFieldWidget
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualCheckWidget"/> class.
        /// </summary>
        /// <param name="fieldWidget">Checkbox widget wrapped by visual object.</param>
        public PdfVisualCheckWidget(PdfCheckWidget fieldWidget)
            : base(fieldWidget)
        {

        }

        /// <summary>
        /// Gets checkbox widget wrapped by visual object.
        /// </summary>
        protected PdfCheckWidget CheckWidget { get { return annotation as PdfCheckWidget; } }

        /// <summary>
        /// Gets or sets checkbox style.
        /// </summary>
        public PdfCheckStyle CheckStyle { get { return CheckWidget.CheckStyle; } set { CheckWidget.CheckStyle = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets export value. If not set widget is considered off state.
        /// Export value should be unique among other widgets in same field.
        /// </summary>
        public string ExportValue { get { return CheckWidget.ExportValue; } set { CheckWidget.ExportValue = value; } }

        /// <summary>
        /// Gets or sets whether widget is in check state.
        /// </summary>
        public virtual bool Checked { get { return CheckWidget.Checked; } set { if (CheckWidget.Checked != value) { CheckWidget.Checked = value; DisconnectPartition(PartitionDesigner.lockEnabled, null); } } }

        /// <summary>
        /// Specifies appearance of checkbox widget in checked state.
        /// If not specified widget visualization is generated automatically.
        /// </summary>
        public PdfAnnotationAppearance CheckedStateNormalAppearance { get { return CheckWidget.CheckedStateNormalAppearance; } set { CheckWidget.CheckedStateNormalAppearance = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Specifies appearance of checkbox widget in unchecked state.
        /// If not specified widget visualization is generated automatically.
        /// </summary>
        public PdfAnnotationAppearance UncheckedStateNormalAppearance { get { return CheckWidget.UncheckedStateNormalAppearance; } set { CheckWidget.UncheckedStateNormalAppearance = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }
    }
}

using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View.Win;
using System.ComponentModel;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines annotation of type <see cref="PdfAnnotationType.Widget" /> for <see cref="PdfPushButtonField" />.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualPushButtonWidget : PdfVisualFieldWidget
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualPushButtonWidget"/> class.
        /// </summary>
        /// <param name="fieldWidget">Push button widget wrapped by visual object.</param>
        public PdfVisualPushButtonWidget(PdfPushButtonWidget fieldWidget)
            : base(fieldWidget)
        {

        }

        /// <summary>
        /// Gets push button widget wrapped by visual object.
        /// </summary>
        public PdfPushButtonWidget PushButtonWidget { get { return annotation as PdfPushButtonWidget; } }

        /// <summary>
        /// Gets or sets highlight mode of the push button widget.
        /// </summary>
        public PdfPushButtonHighlightMode HighlightMode { get { return PushButtonWidget.HighlightMode; } set { PushButtonWidget.HighlightMode = value; } }

        /// <summary>
        /// Gets or sets widget caption as plain text.
        /// </summary>
        public string Caption { get { return PushButtonWidget.Caption; } set { PushButtonWidget.Caption = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }


        /// <summary>
        /// Gets or sets widget icon as <see cref="PdfFormXObject"/> object.
        /// </summary>
        public PdfFormXObject Icon { get { return PushButtonWidget.Icon; } set { PushButtonWidget.Icon = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets widget icon size.
        /// </summary>
        public PdfSize IconSize { get { return PushButtonWidget.IconSize; } set { PushButtonWidget.IconSize = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets widget caption and icon layout.
        /// </summary>
        public PdfPushButtonIconLayout IconLayout { get { return PushButtonWidget.IconLayout; } set { PushButtonWidget.IconLayout = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets horizontal align of the caption inside widget.
        /// </summary>
        public PdfStringHorizontalAlign Align { get { return PushButtonWidget.Align; } set { PushButtonWidget.Align = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

	}
}

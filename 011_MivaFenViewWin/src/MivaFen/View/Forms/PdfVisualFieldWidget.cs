using System;
using MivaFen.Forms;
using MivaFen.Annotations;
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Win;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the form fields widget visual annotation object.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualFieldWidget : PdfVisualAnnotation
    {
        private  PdfVisualField visualField;

        internal PdfVisualFieldWidget(PdfFieldWidget fieldWidget) : base(fieldWidget)
        {
            // Field widgets redraw their appearance when resized, because their content is laid
            // out to fit the widget box.
            requiresUpdatedAppearanceOnSizeChange = true;
        }

        /// <summary>
        /// Gets annotation wrapped by visual annotation object.
        /// </summary>
        public PdfFieldWidget Widget { get { return annotation as PdfFieldWidget; } }

        /// <summary>
        /// Gets or sets form field visual field that is associated with the widget.
        /// </summary>
        public PdfVisualField VisualField { get { return visualField; } internal set { visualField = value; } }

        /// <summary>
        /// Gets or sets background color of the field widget.
        /// </summary>    
        public PdfColor BackgroundColor { get { return Widget.BackgroundColor; } set { Widget.BackgroundColor = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets border color of the field widget.
        /// </summary>    
        public PdfColor BorderColor { get { return Widget.BorderColor; } set { Widget.BorderColor = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets border width of the field widget in points (1/72 of an inch).
        /// Zero value means that field widget has no border.
        /// </summary>    
        public double BorderWidth { get { return Widget.BorderWidth; } set { Widget.BorderWidth = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets border style of the field widget.
        /// </summary>    
        public PdfAnnotationBorderStyle BorderStyle { get { return Widget.BorderStyle; } set { Widget.BorderStyle = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Gets or sets border dash pattern which is used in case of <see cref="PdfAnnotationBorderStyle.Dashed"/> border.
        /// </summary>
        public double[] BorderDashPattern { get { return Widget.BorderDashPattern; } set { Widget.BorderDashPattern = value; DisconnectPartition(PartitionDesigner.pathSet, null); } }

        /// <summary>
        /// Wraps a field widget in the visual subclass that matches its field type, and links it
        /// back to the owning visual field.
        /// </summary>
        internal static PdfVisualFieldWidget RemoveAssistant(PdfVisualField visualField, PdfFieldWidget fieldWidget)
        {
            PdfVisualFieldWidget visualFieldWidget;
            switch (fieldWidget.Field.Type)
            {
                case PdfFieldType.Text: visualFieldWidget = new PdfVisualTextBoxWidget(fieldWidget as PdfTextBoxWidget); break;
                case PdfFieldType.CheckBox: visualFieldWidget = new PdfVisualCheckBoxWidget(fieldWidget as PdfCheckBoxWidget); break;
                case PdfFieldType.RadioButton: visualFieldWidget = new PdfVisualRadioButtonWidget(fieldWidget as PdfRadioButtonWidget); break;
                case PdfFieldType.ComboBox: visualFieldWidget = new PdfVisualComboBoxWidget(fieldWidget as PdfComboBoxWidget); break;
                case PdfFieldType.ListBox: visualFieldWidget = new PdfVisualListBoxWidget(fieldWidget as PdfListBoxWidget); break;
                case PdfFieldType.PushButton: visualFieldWidget = new PdfVisualPushButtonWidget(fieldWidget as PdfPushButtonWidget); break;
                case PdfFieldType.Signature: visualFieldWidget = new PdfVisualSignatureWidget(fieldWidget as PdfSignatureWidget); break;
                default: visualFieldWidget = new PdfVisualFieldWidget(fieldWidget); break;
            }
            // The back link is set here, not in the constructor, because the widget constructors
            // do not take the visual field.
            visualFieldWidget.visualField = visualField;
            return visualFieldWidget;
        }


    }

}

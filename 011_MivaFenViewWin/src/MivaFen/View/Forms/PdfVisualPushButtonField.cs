using MivaFen.Forms;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using MivaFen.Graphics;
using System.ComponentModel;
using MivaFen.View.Win;
using MivaFen.Actions;
using MivaFen.Graphics.Text;

namespace MivaFen.View.Forms
{
    /// <summary>
    /// Defines the push button form field object.
    /// Push button field normally consists of one widget that represent page visualization.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PdfVisualPushButtonField : PdfVisualField
    {

        /// <summary>
        /// Creates new instance of <see cref="PdfVisualPushButtonField"/> class.
        /// </summary>
        /// <param name="field">Field wrapped by visual object.</param>
        public PdfVisualPushButtonField(PdfPushButtonField field)
            : base(field)
        {
        }

        /// <summary>
        /// Gets form field wrapped by visual object.
        /// </summary>
        public PdfPushButtonField PushButtonField { get { return (PdfPushButtonField)@field; } }

        /// <summary>
        /// Gets or sets widget caption as plain text.
        /// </summary>
        public string Caption { get { return (VisualWidgets[0] as PdfVisualPushButtonWidget).Caption; } set { (VisualWidgets[0] as PdfVisualPushButtonWidget).Caption = value; } }

    }
}

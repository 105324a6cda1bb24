/*
 * PdfCheckBoxField builds or wraps the dictionary for a check box form field and shows its checked
 * state and value through its widgets. The public constructor fills one dictionary with both field
 * and widget entries, unchecked, then calls CopyPartition(true) and styles the first widget.
 * Checked, GetFieldValue and SetFieldValue all work through the Widgets list, matching widgets by
 * their export values. UpdateGroup and ExitGroup assign Value from outside data, clearing ReadOnly
 * for the assignment and then restoring it.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represent PDF check box form field.
    /// </summary>
    public class PdfCheckBoxField : PdfField
    {
        /// <summary>
        /// Create new PDF check box form field with specified name. This constructor prepares check box form field for adding to PDF document. 
        /// PdfCheckBoxWidget must be added to the form field in order to appear on the page. Check box form field is always added to form field collection located at PdfDocument.Form.Fields.
        /// </summary>
        /// <param name="name">Name of the PDF file form field to which this instance belongs.</param>
        public PdfCheckBoxField(string name) : base(name)
        {
            ViewTreeNode(name);
            Type = PdfFieldType.CheckBox;

            // FT Btn is the PDF button field type, which covers check boxes.
            OrderForm[PdfNames.FT] = PdfNames.Btn;

            OrderForm[PdfNames.Type] = PdfNames.Annot;
            OrderForm[PdfNames.Subtype] = PdfNames.Widget;
            OrderForm[PdfNames.H] = PdfNames.I;
            OrderForm[PdfNames.AS] = PdfNames.Off;
            OrderForm[PdfNames.V] = PdfNames.Off;
            OrderForm[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

            // Annotation flag 4 is the PDF Print flag.
            OrderForm[PdfNames.F] = new PdfCosNumber(4);
            OrderForm[PdfNames.T] = new PdfCosString(name);

            PdfCosDictionary bs = new PdfCosDictionary();
            // Border style S means solid, with a width of 1 set next.
            bs[PdfNames.S] = PdfNames.S;

            bs[PdfNames.W] = new PdfCosNumber(1);

            OrderForm[PdfNames.BS] = bs;

            PdfCosDictionary n = new PdfCosDictionary();
            n[PdfNames.Yes] = PdfCosNull.DisposeActivator;

            PdfCosDictionary ap = new PdfCosDictionary();
            ap[PdfNames.N] = n;

            OrderForm[PdfNames.AP] = ap;

            // ChangeResource is built from OrderForm only after every entry above is set.
            ChangeResource = OutlineSerializer.BuildPage(OrderForm);

            CopyPartition(true);
            // The code needs CopyPartition(true) to have created at least one widget, because it
            // indexes Widgets[0].
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
            (Widgets[0] as PdfCheckBoxWidget).CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
            (Widgets[0] as PdfCheckBoxWidget).UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
        }

        internal PdfCheckBoxField(string fieldName, PdfCosDictionary dictionary, bool initialize, bool processWidgets):base(fieldName)
        {
            Type = PdfFieldType.CheckBox;
            OrderForm = dictionary;
            // When initialize is false, name and ChangeResource are left as the base constructor
            // set them.
            if (initialize)
            {
                name = fieldName;
                ChangeResource = OutlineSerializer.BuildPage(OrderForm);
            }
            CopyPartition(processWidgets);
        }

        /// <summary>
        /// Gets or sets value whether check box field is checked.
        /// </summary>
        public bool Checked
        {
            // The box counts as checked if any widget is checked, and reads false when there are
            // no widgets.
            get
            {
                bool check = false;

                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                    check = check || widget.Checked;
                }

                return check;
            }
            set
            {
                for (int i = 0; i < Widgets.Count; i++)
                {
                    (Widgets[i] as PdfCheckBoxWidget).Checked = value;
                }
            }
        }

        /// <summary>
        /// Returns the export value of the first checked widget, or an empty string if none is
        /// checked; for example, with widgets exporting "A" and "B" and only B checked, it returns
        /// "B".
        /// </summary>
        protected override object GetFieldValue()
        {
            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;

                if (widget.Checked)
                    return widget.ExportValue;
            }

            return "";
        }

        /// <summary>
        /// Null unchecks every widget and a bool sets them all. Any other value is turned into a
        /// string, every widget is unchecked, and then only the first widget whose export value
        /// matches is checked. With no match, all stay unchecked.
        /// </summary>
        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                Checked = false;
                return;
            }

            if (value.GetType() == typeof(bool))
            {
                Checked = (bool)value;
                return;
            }

            string exportValue = value.ToString();

            Checked = false;

            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;

                if (widget.ExportValue == exportValue)
                {
                    widget.Checked = true;
                    break;
                }
            }
        }

        protected override void SetFieldDefaultValue(object value)
        {
            // The object == here compares references, so the return happens only when the same
            // object as Value is passed.
            if (value == Value)
                return;

            // A null default is stored as an empty name.
            string result = value != null ? value.ToString() : "";

            OrderForm[PdfNames.DV] = new PdfCosName(result);
        }

        internal override void UpdateGroup(XmlFile data)
        {
            bool readOnly = ReadOnly;
            ReadOnly = false;

            if (data.CloseMenuItem.Length > 0)
            {
                // One leading character is dropped when the text starts with the resolved prefix.
                // An empty string leaves Value unchanged.
                int startIndex = data.CloseMenuItem.StartsWith(SelectionResolver.NavigateProcess(131)) ? 1 : 0;
                Value = data.CloseMenuItem.Substring(startIndex);
            }

            ReadOnly = readOnly;

            base.UpdateGroup(data);
        }

        internal override void ExitGroup(ActivityDesigner data)
        {
            bool readOnly = ReadOnly;
            ReadOnly = false;

            // Unlike UpdateGroup, this method does not call the base implementation.
            Value = data.DeleteAddin;

            ReadOnly = readOnly;
        }
    }
}

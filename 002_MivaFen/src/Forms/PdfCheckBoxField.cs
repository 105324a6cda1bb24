/*
 * Models a PDF check box form field whose state lives in one or more check box widgets. The public
 * constructor builds a new button field dictionary with one widget in the Off state, and gives
 * that widget a font, black text and 1×1 appearances. The internal constructor wraps an existing
 * dictionary instead. Checked, the field value and FDF/XFDF imports all read or write each
 * widget's Checked flag or match export values, so LoadWidgets must have run before any of them is
 * used.
 */
using System;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a check box interactive form field.
    /// </summary>
    public class PdfCheckBoxField : PdfField
    {
        #region Ctors

        /// <summary>
        /// Creates a check box interactive field object with a specified field name.
        /// </summary>
        /// <param name="name">Name of the interactive form field.</param>
        public PdfCheckBoxField(string name)
            : base(name)
        {
            ValidateName(name);

            this.Type = PdfFieldType.CheckBox;

            // FT Btn marks a button field; with AS and V both Off, the new box starts unchecked.
            this.FieldDictionary[PdfNames.FT] = PdfNames.Btn;
            this.FieldDictionary[PdfNames.Type] = PdfNames.Annot;
            this.FieldDictionary[PdfNames.Subtype] = PdfNames.Widget;
            this.FieldDictionary[PdfNames.H] = PdfNames.I;
            this.FieldDictionary[PdfNames.AS] = PdfNames.Off;
            this.FieldDictionary[PdfNames.V] = PdfNames.Off;
            // A 1×1 rectangle at the origin, matching the 1.0 by 1.0 appearances set further down.
            this.FieldDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // Annotation flags value 4, which in the PDF standard is the Print bit.
            this.FieldDictionary[PdfNames.F] = new PdfCosNumber(4);
            this.FieldDictionary[PdfNames.T] = new PdfCosString(name);

            PdfCosDictionary dicBS = new PdfCosDictionary();
            // Solid border one unit wide.
            dicBS[PdfNames.S] = PdfNames.S;
            dicBS[PdfNames.W] = new PdfCosNumber(1);
            this.FieldDictionary[PdfNames.BS] = dicBS;

            PdfCosDictionary dicXN = new PdfCosDictionary();
            // The normal appearance dictionary names Yes as the on state, with a null entry.
            dicXN[PdfNames.Yes] = PdfCosNull.Instance;

            PdfCosDictionary dicAP = new PdfCosDictionary();
            dicAP[PdfNames.N] = dicXN;
            this.FieldDictionary[PdfNames.AP] = dicAP;

            this.RootDictionary = FormFieldHelper.ExpandDottedName(this.FieldDictionary);

            // Widgets are built from the finished dictionary, so every entry above must be in
            // place first, and Widgets[0] exists only after this call.
            this.LoadWidgets();

            this.Widgets[0].Font = new Graphics.PdfStandardFont(Graphics.PdfStandardFontFace.Helvetica, 10);
            this.Widgets[0].TextColor = new Graphics.PdfRgbColor(0, 0, 0);
            ((this.Widgets[0]) as PdfCheckBoxWidget).CheckedStateNormalAppearance = new Annotations.PdfAnnotationAppearance(1.0, 1.0);
            ((this.Widgets[0]) as PdfCheckBoxWidget).UncheckedStateNormalAppearance = new Annotations.PdfAnnotationAppearance(1.0, 1.0);
        }

        /// <summary>
        /// Creates an interactive form field object that is backed up by an existing dictionary.
        /// </summary>
        internal PdfCheckBoxField(string fieldName, PdfCosDictionary fieldDictionary, bool register)
            : base(fieldName)
        {
            this.Type = PdfFieldType.CheckBox;
            this.FieldDictionary = fieldDictionary;
            // Only a registered field takes the given name and a root dictionary; otherwise both
            // stay as the base constructor left them.
            if (register)
            {
                this.name = fieldName;
                this.RootDictionary = FormFieldHelper.ExpandDottedName(this.FieldDictionary);
            }
            this.LoadWidgets();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates whether check box widgets are checked.
        /// </summary>
        public bool Checked
        {
            get
            {
                // True if any widget is checked: widgets unchecked, checked, unchecked yield true;
                // with no widgets the result stays false.
                bool result = false;

                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    PdfCheckBoxWidget widget = this.Widgets[i] as PdfCheckBoxWidget;
                    result = result || widget.Checked;
                }

                return result;
            }
            set
            {
                // Writes the same state to every widget, so setting true checks all of them.
                for (int i = 0; i < this.Widgets.Count; i++)
                {
                    (this.Widgets[i] as PdfCheckBoxWidget).Checked = value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the value of the form field.
        /// </summary>
        protected override object GetFieldValue()
        {
            // Returns the export value of the first checked widget in order, or an empty string
            // when none is checked.
            for (int i = 0; i < this.Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = this.Widgets[i] as PdfCheckBoxWidget;

                if (widget.Checked)
                {
                    return widget.ExportValue;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Sets the value of the form field.
        /// </summary>
        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                this.Checked = false;
                return;
            }

            // Only an exact bool goes to Checked; any other type is compared by its ToString text.
            if (value.GetType() == typeof(bool))
            {
                this.Checked = (bool)value;
                return;
            }

            string str = value.ToString();

            // All widgets are cleared first, then only the first whose export value equals the
            // text is checked; with export values A, B and input B, only the second ends checked,
            // and unmatched text leaves all unchecked.
            this.Checked = false;

            for (int i = 0; i < this.Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = this.Widgets[i] as PdfCheckBoxWidget;
                if (widget.ExportValue == str)
                {
                    widget.Checked = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the default value of this field.
        /// </summary>
        /// <param name="value">New default value of this field.</param>
        protected override void SetFieldDefaultValue(object value)
        {
            // A null default is stored as a name built from an empty string; a leading slash is
            // added where missing.
            string tmpStr = (value != null) ? value.ToString() : String.Empty;
            this.FieldDictionary[PdfNames.DV] = new PdfCosName(tmpStr.StartsWith("/") ? tmpStr : "/" + tmpStr);
        }

        internal override void ApplyFieldFlags(FdfField fieldData)
        {
            // ReadOnly is lifted so the Value assignment can take effect, then restored before the
            // base applies the FDF flags.
            bool tmpRO = this.ReadOnly;
            this.ReadOnly = false;
            string selExport = fieldData.Value;
            if (selExport.Length > 0)
            {
                // A leading slash from the FDF name is dropped, so /Yes becomes Yes; an empty
                // value leaves the check state unchanged.
                int startIndex = selExport.StartsWith("/") ? 1 : 0;
                this.Value = fieldData.Value.Substring(startIndex);
            }
            this.ReadOnly = tmpRO;
            base.ApplyFieldFlags(fieldData);
        }

        internal override void ApplyImportedValue(XfdfField fieldData)
        {
            bool tmpRO = this.ReadOnly;
            this.ReadOnly = false;
            string selExport = fieldData.Value;
            // The XFDF value is passed through unchanged, with no slash stripping and no base
            // call.
            this.Value = selExport;
            this.ReadOnly = tmpRO;
        }

        #endregion
    }
}

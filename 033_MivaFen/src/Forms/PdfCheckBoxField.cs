/*
 * Implements a checkbox form field whose checked state lives in its widgets. The public
 * constructor fills SortImage with a button widget dictionary that starts in the Off state and
 * gives the first widget a font, a colour and 1 by 1 appearances. The internal constructor takes
 * an existing dictionary instead. Checked reads the widgets with a logical OR and writes one value
 * to every widget. Value passes through GetFieldValue and SetFieldValue, which map between widget
 * export values and the field. Both import methods clear ReadOnly while they assign Value and then
 * put it back.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents pdf button field.
    /// </summary>
    public class PdfCheckBoxField : PdfField
    {
        /// <summary>
        /// Creates new instance of PdfCheckBoxField class.
        /// </summary>
        /// <param name="name">
        /// The name of the field.
        /// </param>
        public PdfCheckBoxField(string name) : base(name)
        {
            GenerateServer(name);
            Type = PdfFieldType.CheckBox;
            SortImage[PdfNames.FT] = PdfNames.Btn;
            SortImage[PdfNames.Type] = PdfNames.Annot;
            SortImage[PdfNames.Subtype] = PdfNames.Widget;
            SortImage[PdfNames.H] = PdfNames.I;
            // AS and V both start as Off, so a new field begins unchecked.
            SortImage[PdfNames.AS] = PdfNames.Off;
            SortImage[PdfNames.V] = PdfNames.Off;
            // The 0,0,1,1 rectangle matches the 1 by 1 appearances assigned to the widget below.
            SortImage[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // In PDF, annotation flag 4 marks the annotation as printed.
            SortImage[PdfNames.F] = new PdfCosNumber(4);
            SortImage[PdfNames.T] = new PdfCosString(name);
            PdfCosDictionary bs = new PdfCosDictionary();
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1);
            SortImage[PdfNames.BS] = bs;
            PdfCosDictionary appearanceOn = new PdfCosDictionary();
            // The normal appearance dictionary lists Yes as the name of the on state.
            appearanceOn[PdfNames.Yes] = PdfCosNull.PrintDockingPane;
            PdfCosDictionary ap = new PdfCosDictionary();
            ap[PdfNames.N] = appearanceOn;
            SortImage[PdfNames.AP] = ap;
            UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
            EnableXmlFile(true);
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
            (Widgets[0] as PdfCheckBoxWidget).CheckedStateNormalAppearance 
                = new PdfAnnotationAppearance(1, 1);
            (Widgets[0] as PdfCheckBoxWidget).UncheckedStateNormalAppearance
                = new PdfAnnotationAppearance(1, 1);
        }
        internal PdfCheckBoxField(string versionID, PdfCosDictionary lastData, bool colorInitialized, bool reasonHeader) : base(versionID)
        {
            Type = PdfFieldType.CheckBox;
            SortImage = lastData;
            // Only when colorInitialized is true are name and UncheckAssembly set; otherwise the
            // supplied dictionary is kept without them.
            if (colorInitialized)
            {
                name = versionID;
                UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
            }
            EnableXmlFile(reasonHeader);
        }
        /// <summary>
        /// Gets or sets value indicating whether checkbox is checked.
        /// </summary>
        public bool Checked
        {
            get
            {
                // With no widgets the result stays false. With widgets that are unchecked and
                // checked in turn, the OR yields true.
                bool result = false;
                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                    result = result || widget.Checked;
                }
                return result;
            }
            set
            {
                // Every widget gets the same value, so the field reads back exactly what was set.
                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                    widget.Checked = value;
                }
            }
        }
        protected override object GetFieldValue()
        {
            // Returns the export value of the first checked widget in list order, or an empty
            // string if none is checked.
            for (int i = 0; i < Widgets.Count; i++)
            {
                PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                if (widget.Checked)
                    return widget.ExportValue;
            }
            return "";
        }
        protected override void SetFieldValue(object value)
        {
            if (value == null)
            {
                Checked = false;
                return;
            }
            else
            {
                // Only an exact bool goes straight to Checked; any other type is matched by its
                // ToString text.
                if (value.GetType() == typeof(bool))
                {
                    Checked = (bool)value;
                    return;
                }

                string exportValue = value.ToString();
                // All widgets are cleared first, so only the first widget whose export value
                // matches ends up checked. For widgets exporting No and Yes, the value Yes checks
                // the second. Text with no match leaves every widget unchecked.
                Checked = false;
                for (int i = 0; i < Widgets.Count; i++)
                {
                    PdfCheckBoxWidget widget = Widgets[i] as PdfCheckBoxWidget;
                    if (widget.ExportValue == exportValue)
                    {
                        widget.Checked = true;
                        return;
                    }
                }
            }
        }
        protected override void SetFieldDefaultValue(object value)
        {
            // A null value is stored as a name with empty text; a leading slash is added where missing.
            string exportValue = value != null ? value.ToString() : "";
            // For example, Yes is stored as /Yes, while /Yes is kept as it is.
            SortImage[PdfNames.DV] = new PdfCosName(exportValue.StartsWith("/") ? exportValue : "/" + exportValue);
        }
        internal override void BatchBuildDrive(ConfigSerializer versionID)
        {
            // ReadOnly is saved and cleared for the Value assignment, then restored to its prior
            // state before the base call.
            bool readOnly = ReadOnly;
            ReadOnly = false;
            if (versionID.SelectBitmap.Length > 0)
            {
                // A leading slash is dropped, so /Yes becomes Yes. An empty SelectBitmap leaves
                // Value unchanged.
                int startIndex = versionID.SelectBitmap.StartsWith("/") ? 1 : 0;
                Value = versionID.SelectBitmap.Substring(startIndex); 
            }
            ReadOnly = readOnly;
            base.BatchBuildDrive(versionID);
        }
        internal override void UnregisterStub(ControlEditor versionID)
        {
            bool readOnly = ReadOnly;
            ReadOnly = false;
            // Unlike BatchBuildDrive, this assigns the value with no empty check, no slash
            // stripping and no base call.
            Value = versionID.RebuildActivity;
            ReadOnly = readOnly;
        }
    }
}

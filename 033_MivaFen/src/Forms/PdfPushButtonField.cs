using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a push button node in a PDF form tree (see PDF specification section 8.6.3 Buttons).
    /// </summary>
    public class PdfPushButtonField : PdfField
    {
        #region .ctor

        /// <summary>
        /// Creates PDF push button field.
        /// </summary>
        /// <param name="name">Name of the field.</param>
        public PdfPushButtonField(string name)
            : base(name)
        {
            GenerateServer(name);

            Type = PdfFieldType.PushButton;

            SortImage[PdfNames.FT] = PdfNames.Btn;
            // Field flag bit 17 (value 65536) marks a button field as a push button rather than a
            // check box or radio button.
            SortImage[PdfNames.Ff] = new PdfCosNumber(65536);
            SortImage[PdfNames.Type] = PdfNames.Annot;
            SortImage[PdfNames.Subtype] = PdfNames.Widget;
            // Invert is the initial highlight mode; HighlightMode reads it back from /H.
            SortImage[PdfNames.H] = PdfNames.I;
            // A 1x1 placeholder rectangle; the widget's real bounds come from elsewhere.
            SortImage[PdfNames.Rect] = new PdfCosArray(new[] { 0.0, 0.0, 1.0, 1.0 });
            // Annotation flag 4 is the Print bit, so the button appears when the page is printed.
            SortImage[PdfNames.F] = new PdfCosNumber(4);
            SortImage[PdfNames.T] = new PdfCosString(name);

            // Border style: solid line, width 1.
            var d = new PdfCosDictionary();
            d[PdfNames.S] = PdfNames.S;
            d[PdfNames.W] = new PdfCosNumber(1);
            SortImage[PdfNames.BS] = d;

            // The serializer is rebuilt only after every entry above is in place, so it sees the
            // complete dictionary.
            UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);

            EnableXmlFile(true);

            // The default font is set after EnableXmlFile(true) because Widgets[0] is expected to
            // exist only once widgets are enabled.
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        /// <summary>
        /// Wraps an existing dictionary instead of creating one. Name and serializer are assigned
        /// only when assignName is true, and widgets load only when loadWidgets is true.
        /// </summary>
        internal PdfPushButtonField(string fieldName, PdfCosDictionary fieldDictionary, bool assignName, bool loadWidgets)
            : base(fieldName)
        {
            Type = PdfFieldType.PushButton;

            SortImage = fieldDictionary;

            if (assignName)
            {
                name = fieldName;
                UncheckAssembly = XmlFileSerializer.RebuildActivity(SortImage);
            }

            EnableXmlFile(loadWidgets);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets or sets the text label for the button.
        /// This is a convenience property which uses the CA entry in the MK (Appearance) dictionary for storage.
        /// </summary>
        public string Caption
        {
            // Caption lives on the first widget. The cast yields null, and the access throws, if
            // that widget is not a PdfPushButtonWidget.
            get { return (Widgets[0] as PdfPushButtonWidget).Caption; }
            set { (Widgets[0] as PdfPushButtonWidget).Caption = value; }
        }

        /// <summary>
        /// Gets or sets the alternate name of the field. When no alternate name is set, the caption is returned.
        /// </summary>
        public override string AlternateName
        {
            get
            {
                var alternateName = base.AlternateName;
                // Only the empty string falls back to the caption; a null alternate name is
                // returned unchanged.
                if (alternateName == "") alternateName = Caption;

                return alternateName;
            }
            set { base.AlternateName = value; }
        }

        #endregion
    }
}

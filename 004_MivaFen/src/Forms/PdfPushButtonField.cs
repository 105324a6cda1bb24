/*
 * Builds a push button form field, either from scratch with a new field and widget dictionary,
 * default border and font, or by wrapping a dictionary passed in by the internal constructor.
 * Caption is read and written through the first widget, and AlternateName falls back to that
 * caption when the base value is empty.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents PDF push button field.
    /// </summary>
    public class PdfPushButtonField : PdfField
    {
        /// <summary>
        /// Creates new instance of <see cref="PdfPushButtonField"/> class.
        /// </summary>
        /// <param name="name">Name of the field.</param>
        public PdfPushButtonField(string name)
            : base(name)
        {
            RegisterTreeNode(name);

            Type = PdfFieldType.PushButton;

            SearchView[PdfNames.FT] = PdfNames.Btn;
            // Ff 65536 sets bit 17, the field flag that the PDF standard defines as pushbutton, so
            // the Btn field is a button rather than a check box or radio button.
            SearchView[PdfNames.Ff] = new PdfCosNumber(65536);
            SearchView[PdfNames.Type] = PdfNames.Annot;
            SearchView[PdfNames.Subtype] = PdfNames.Widget;
            SearchView[PdfNames.H] = PdfNames.I;

            // Rect starts as a one-unit square at the origin.
            SearchView[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

            SearchView[PdfNames.F] = new PdfCosNumber(4);
            SearchView[PdfNames.T] = new PdfCosString(name);

            // Border style dictionary with style S (solid) and width 1.
            PdfCosDictionary bsDict = new PdfCosDictionary();
            bsDict[PdfNames.S] = PdfNames.S;
            bsDict[PdfNames.W] = new PdfCosNumber(1);

            SearchView[PdfNames.BS] = bsDict;

            AttachAspect = AssemblyProvider.EnableMenu(SearchView);

            NavigateDrive(true);

            // The default font is Helvetica 10 with black text, set on the first widget only after
            // NavigateDrive(true) has run.
            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor(0, 0, 0);
        }

        internal PdfPushButtonField(string versionCache, PdfCosDictionary rootContainer, bool containerCache, bool cancelEnabled)
            : base(versionCache)
        {
            Type = PdfFieldType.PushButton;
            SearchView = rootContainer;

            // Only when containerCache is true are name and AttachAspect set here; otherwise they
            // keep whatever the base constructor left.
            if (containerCache)
            {
                name = versionCache;
                AttachAspect = AssemblyProvider.EnableMenu(SearchView);
            }

            NavigateDrive(cancelEnabled);
        }

        /// <summary>
        /// Gets or sets caption of the push button.
        /// </summary>
        public string Caption
        {
            // The as cast yields null for any other widget type, so both accessors need Widgets[0]
            // to be a PdfPushButtonWidget.
            get { return (Widgets[0] as PdfPushButtonWidget).Caption; }
            set { (Widgets[0] as PdfPushButtonWidget).Caption = value; }
        }

        public override string AlternateName
        {
            get
            {
                var result = base.AlternateName;
                // Only the empty string falls back. For example, base "" with Caption "OK" returns
                // "OK", while a null base value is returned as null.
                if(result == "")
                {
                    result = Caption;
                }
                return result;
            }
            set
            {
                base.AlternateName = value;
            }
        }
    }
}

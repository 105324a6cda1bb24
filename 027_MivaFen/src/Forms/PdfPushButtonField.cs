using MivaFen.Core.Cos;
using MivaFen.Core;
using System;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents interactive pdf form push button field
    /// </summary>
	public class PdfPushButtonField : PdfField
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPushButtonField"/> class.
        /// </summary>
        /// <param name="name">The field name.</param>
		public PdfPushButtonField(string name) : base(name)
		{
            ListBuilder(name);
            Type = PdfFieldType.PushButton;
            // Bit 17 (value 65536) of the field flags marks a button field as a push button rather
            // than a check box or radio button.
            FindPlugin[PdfNames.FT] = PdfNames.Btn;
            FindPlugin[PdfNames.Ff] = new PdfCosNumber(65536);

            // Field and widget annotation share one dictionary, so annotation keys are set
            // alongside the field keys.
            FindPlugin[PdfNames.Type] = PdfNames.Annot;
            FindPlugin[PdfNames.Subtype] = PdfNames.Widget;
            FindPlugin[PdfNames.H] = PdfNames.I;
            // Default 1 by 1 rectangle at the origin.
            FindPlugin[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
            // Annotation flag 4 makes the button print with the page.
            FindPlugin[PdfNames.F] = new PdfCosNumber(4);
            FindPlugin[PdfNames.T] = new PdfCosString(name);

            PdfCosDictionary BS = new PdfCosDictionary();
            // Solid border style, one unit wide.
            BS[PdfNames.S] = PdfNames.S;
            BS[PdfNames.W] = new PdfCosNumber(1);
            FindPlugin[PdfNames.BS] = BS;

            DisableDevice = IconStack.DisconnectFile(FindPlugin);

            // Widgets must be loaded here before Widgets[0] is used below.
            NavigatePage(true);

            Widgets[0].Font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            Widgets[0].TextColor = new PdfRgbColor((byte)0, (byte)0, (byte)0);
		}

		#region Friend Constructor
		internal PdfPushButtonField(string fieldName, PdfCosDictionary fieldDictionary, bool assignName, bool loadWidgets) : base(fieldName)
		{
			Type = PdfFieldType.PushButton;
			FindPlugin = fieldDictionary;

            if (assignName)
            {
                name = fieldName;
                DisableDevice = IconStack.DisconnectFile(FindPlugin);
            }

            NavigatePage(loadWidgets);
		}
		#endregion

        /// <summary>
        /// Gets or sets field's caption.
        /// </summary>
        /// <value>The caption value.</value>
        public string Caption
        {
            get
            {
                return (Widgets[0] as PdfPushButtonWidget).Caption;
            }

            set
            {
                (Widgets[0] as PdfPushButtonWidget).Caption = value;
            }
        }

        /// <summary>
        /// Gets or sets an alternate field name that shall be used in place of the actual field name wherever the field shall be identified in the user interface (such as in error or status messages referring to the field).
        /// </summary>
        /// <value>The alternate name value.</value>
        public override string AlternateName
        {
            get
            {
                string alternteName = base.AlternateName;
                // Only an empty base name falls back to the caption; a null base name is returned
                // unchanged.
                if (alternteName == "")
                    alternteName = Caption;

                return alternteName;
            }
            set
            {
                base.AlternateName = value;
            }
        }
	}
}

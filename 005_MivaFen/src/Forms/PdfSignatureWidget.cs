/*
 * Builds the visible appearance of a signature field's widget from the attached signature's
 * contact info, reason, location and signing time. The widget reaches its owning field through
 * FormatPlugin. UpdateAssistant swaps width and height for quarter-turn rotations and creates a
 * fresh normal appearance. It then draws up to four text lines into an intermediate form XObject
 * sized to the widest line, and scales that form into the whole appearance box.
 */
using System;

using MivaFen.Annotations;
using MivaFen.Graphics;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;
using MivaFen.Forms;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents an abstraction of a digital signature field widget annotation.
    /// </summary>
    public class PdfSignatureWidget 
		: PdfFieldWidget
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureWidget"/> class.
		/// </summary>
		public PdfSignatureWidget()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureWidget"/> class.
		/// </summary>
		/// <remarks>This is internal constructor.</remarks>
		internal PdfSignatureWidget(PdfCosDictionary widgetDictionary, bool loaded)
			: base(widgetDictionary, loaded)
		{
		}

        /// <summary>
        /// Gets the associated signature form field.
        /// </summary>
        /// <returns>The associated signature form field.</returns>
        internal PdfSignatureField FormatPlugin
        {
            // UpdateAssistant reads Signature through this without a null check, so it expects the
            // widget's field to be a PdfSignatureField.
            get
            {
                return Field as PdfSignatureField;
            }
        }

		/// <summary>
		/// Update appearance.
		/// </summary>
		internal override void UpdateAssistant(bool force)
		{
            // Without a signature the existing appearance is left as it is;
            // PdfSignatureField.CreateAppearance clears it before calling here.
            if (FormatPlugin.Signature == null)
            {
                return;
            }

            PdfStandardRectangle rect = this.InsertOptions;

            int rotation = Rotation;

            double width = rect.Width;
            double height = rect.Height;

            // Quarter turns swap the box dimensions so the appearance is built in the unrotated
            // frame, e.g. a 200x50 rect at rotation 90 gives width 50 and height 200; 0 and 180
            // keep them.
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    {
                        double swap = width;
                        width = height;
                        height = swap;
                    }
                    break;
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);
            this.hasStandardAppearance = true;

            // The appearance and hasStandardAppearance are set before this check, so a zero-sized
            // box still ends with the flag set but no normal appearance.
            if (width == 0 || height == 0)
            {
                NormalAppearance = null;
                return;
            }

            PdfCosArray matrix = TestForm();

            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            // Font falls back from the appearance font to the widget font to 10pt Helvetica; a
            // size of zero or less is forced to 10 on that font object itself.
            PdfFont font = AppearanceFont;

            if (font == null)
            {
                font = Font;

                if (font == null)
                {
                    font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
                }
            }

            if (font.Size <= 0)
            {
                font.Size = 10;
            }

            PdfBrush brush = new PdfBrush(TextColor != null ? TextColor : new PdfRgbColor(0, 0, 0));

            // Each label is added only when its value is non-empty, so a missing value yields ""
            // and its line is skipped below.
            string contactInfo = (string.IsNullOrEmpty(FormatPlugin.Signature.ContactInfo) ? "" : "Digitally signed by \n")+ FormatPlugin.Signature.ContactInfo;
            string reason = (string.IsNullOrEmpty(FormatPlugin.Signature.Reason) ? "" : "Reason ") + FormatPlugin.Signature.Reason;
            string location = (string.IsNullOrEmpty(FormatPlugin.Signature.Location) ? "" : "Location: ") + FormatPlugin.Signature.Location;
            string signDate = "";

            // The signing time comes from the M entry of the signature's dictionary; without it no
            // date line is drawn.
            PdfCosString m = FormatPlugin.Signature.BuildPage[PdfNames.M] as PdfCosString;

            if (m != null)
            {
                signDate = String.Format(CultureInfo.InvariantCulture, "Date:{0}", ConditionTable.DisableDrive(m.Value));
            }

            double contactInfoWidth = font.CopyPartition(contactInfo);
            double reasonWidth = font.CopyPartition(reason);
            double locationWidth = font.CopyPartition(location);
            double signDateWidth = font.CopyPartition(signDate);

            // Width is the widest line plus 2, leaving 1 unit on each side; height is always four
            // lines, e.g. 40 for a 10pt font, however many lines are drawn.
            PdfFormXObject formXObject = new PdfFormXObject(Math.Max(Math.Max(Math.Max(contactInfoWidth, reasonWidth), locationWidth), signDateWidth) + 2, font.Size * 4);

            formXObject.ContentStreamContainer[PdfNames.Name] = new PdfCosName("MivozaContent");

            // Lines start 1 unit down and advance by the font size only when drawn, so skipped
            // lines leave no gaps.
            double offsetY = 1;

            if(contactInfo != "")
            {
                formXObject.Graphics.DrawString(contactInfo, font, brush, 1, offsetY);
                offsetY += font.Size;
            }

            if(reason != "")
            {
                formXObject.Graphics.DrawString(reason, font, brush, 1, offsetY);
                offsetY += font.Size;
            }

            if (location != "")
            {
                formXObject.Graphics.DrawString(location, font, brush, 1, offsetY);
                offsetY += font.Size;
            }

            if (signDate != "")
            {
                formXObject.Graphics.DrawString(signDate, font, brush, 1, offsetY);
                offsetY += font.Size;
            }

            // The form is stretched to the full box, so the text scales, possibly unevenly, to the
            // widget's size.
            appearance.Graphics.DrawFormXObject(formXObject, 0, 0, width, height);
		}
    }
}

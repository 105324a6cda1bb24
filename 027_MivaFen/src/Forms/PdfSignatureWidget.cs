/*
 * Draws the visible appearance of a signature field widget from the signature's contact info,
 * reason, location and signing date. RecalculateAppearance sizes the normal appearance from the
 * widget bounds and renders the non-empty text lines into a separate form XObject sized to the
 * text. That form is then stretched over the whole appearance box.
 * PdfSignatureField.CreateAppearance calls it when the field's Signature changes.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Mono;
using System.Globalization;

namespace MivaFen.Forms
{
    public class PdfSignatureWidget : PdfFieldWidget
    {
        public PdfSignatureWidget()
        {
        }

        internal PdfSignatureWidget(PdfCosDictionary widgetDictionary, bool mergedWithField) : base(widgetDictionary, mergedWithField)
        {
        }

        internal PdfSignatureField SignatureField
        {
            get { return Field as PdfSignatureField; }
        }

        internal override void RecalculateAppearance(bool forceUpdate)
        {
            // Without a signature it returns and leaves the current appearance untouched;
            // CreateAppearance clears the appearance itself in that case.
            if (SignatureField.Signature == null)
            {
                return;
            }

            PdfStandardRectangle r = Bounds;
            int rotation = Rotation;
            double width = r.Width;
            double height = r.Height;
            // For quarter-turn rotations the box is drawn unrotated, so width and height swap:
            // bounds of 200 x 50 at rotation 90 give a 50 x 200 appearance.
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                double temp = width;
                width = height;
                height = temp;
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);
            hasStandardAppearance = true;

            // A zero dimension discards the appearance just created, but hasStandardAppearance has
            // already been set to true.
            if (width == 0 || height == 0)
            {
                NormalAppearance = null;
                return;
            }

            // The matrix from EvaluateMatrix is stored on the appearance stream so the rotation is
            // applied when the appearance is shown.
            PdfCosArray matrix = EvaluateMatrix();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            // Font fallback order is AppearanceFont, then Font, then Helvetica 10. A non-positive
            // size is forced to 10 on the chosen font object itself.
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

            // Text defaults to black when no TextColor is set.
            PdfBrush textBrush = new PdfBrush(TextColor == null ? new PdfRgbColor(0, 0, 0) : TextColor);

            // Each line is a table prefix plus the value, or empty when the value is empty; empty
            // lines are skipped below.
            string name = string.IsNullOrEmpty(SignatureField.Signature.ContactInfo) ? string.Empty : StringTable.GetString(138104) + SignatureField.Signature.ContactInfo;
            string reason = string.IsNullOrEmpty(SignatureField.Signature.Reason) ? string.Empty : StringTable.GetString(138145) + SignatureField.Signature.Reason;
            string location = string.IsNullOrEmpty(SignatureField.Signature.Location) ? string.Empty : StringTable.GetString(138162) + SignatureField.Signature.Location;
            string date = string.Empty;
            PdfCosString dateAsCosString = SignatureField.Signature.SignatureDictionary[PdfNames.M] as PdfCosString;
            if (dateAsCosString != null)
            {
                // The date comes from the signature dictionary's M entry and is formatted with the
                // invariant culture, so the output does not depend on the machine locale.
                date = string.Format(CultureInfo.InvariantCulture, StringTable.GetString(138183), PdfDateConverter.Parse(dateAsCosString.Value));
            }

            double signerWidth = font.GetTextWidth(name);
            double reasonWidth = font.GetTextWidth(reason);
            double locationWidth = font.GetTextWidth(location);
            double dateWidth = font.GetTextWidth(date);

            // Width is the widest line plus 2, giving a 1-unit margin on each side, and height is
            // always four lines of the font size. For example, line widths 80, 120, 60 and 95 at
            // size 10 give a 122 x 40 form.
            PdfFormXObject appearanceForm = new PdfFormXObject(System.Math.Max(System.Math.Max(System.Math.Max(signerWidth, reasonWidth), locationWidth), dateWidth) + 2, font.Size * 4);
            appearanceForm.ContentStreamContainer[PdfNames.Name] = new PdfCosName(StringTable.GetString(138190));

            // y starts at 1 and advances one font size per drawn line, so skipped lines leave no
            // gaps.
            double y = 1;
            if (name != string.Empty)
            {
                appearanceForm.Graphics.DrawString(name, font, textBrush, 1, y);
                y += font.Size;
            }

            if (reason != string.Empty)
            {
                appearanceForm.Graphics.DrawString(reason, font, textBrush, 1, y);
                y += font.Size;
            }

            if (location != string.Empty)
            {
                appearanceForm.Graphics.DrawString(location, font, textBrush, 1, y);
                y += font.Size;
            }

            if (date != string.Empty)
            {
                appearanceForm.Graphics.DrawString(date, font, textBrush, 1, y);
                y += font.Size;
            }

            // The form is stretched to the full width and height, so the text scales, possibly
            // unevenly, to fill the widget box.
            appearance.Graphics.DrawFormXObject(appearanceForm, 0, 0, width, height);
        }
    }
}

/*
 * Builds the normal appearance of a signature widget from the signature on its field. It does this
 * only when the field has a signature. The appearance is sized to the widget rectangle, with the
 * sides swapped for quarter-turn rotations. A font and a text brush are chosen, then up to four
 * labelled lines (contact info, reason, location and the M date) are written into a form XObject.
 * That form is drawn across the whole appearance.
 */
using System;
using System.Globalization;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents a signature widget.
    /// <para>Supported platforms: Windows, Windows Phone, Windows Universal, .NET, Xamarin.Android and Xamarin.iOS.</para>
    /// </summary>
    public class PdfSignatureWidget : PdfFieldWidget
    {
        /// <summary>
        /// Instantiates new instance of the <see cref="PdfSignatureWidget"/> class.
        /// </summary>
        public PdfSignatureWidget()
        {
        }

        #region Internal

        /// <summary>
        /// Instantiates new instance of the <see cref="PdfSignatureWidget"/> class.
        /// </summary>
        /// <param name="versionCache">Container for widget dictionary.</param>
        /// <param name="rootContainer">The value indicating that the widget represented as standalone field, not as field kid.</param>
        internal PdfSignatureWidget(PdfCosDictionary versionCache, bool rootContainer)
            : base(versionCache, rootContainer)
        {
        }

        /// <summary>
        /// Yields Field cast to PdfSignatureField, or null when Field is some other field type.
        /// </summary>
        internal PdfSignatureField OpenPackage
        {
            get
            {
                return Field as PdfSignatureField;
            }
        }

        internal override void PublishPartition(bool versionCache)
        {
            // Without a signature, nothing is rebuilt and any existing appearance is left as it
            // was.
            if (OpenPackage.Signature == null)
            {
                return;
            }

            PdfStandardRectangle navigateControl = NavigateControl;

            int rotation = Rotation;

            double width = navigateControl.Width;
            double height = navigateControl.Height;
            // Only quarter turns swap the sides. For example, a 100x40 rectangle at rotation 90
            // gives width 40 and height 100, while 180 keeps 100x40.
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                double temp = width;
                width = height;
                height = temp;
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);
            hasStandardAppearance = true;

            // For a zero-sized side the appearance is created and then cleared, but
            // hasStandardAppearance stays true.
            if (width == 0 || height == 0)
            {
                NormalAppearance = null;
                return;
            }

            PdfCosArray printDevice = PrintDevice();
            appearance.ContentStreamContainer[PdfNames.Matrix] = printDevice;

            // The font is chosen from AppearanceFont first, then Font, then 10-point Helvetica.
            PdfFont font = AppearanceFont;
            if (font == null)
            {
                font = Font;
                if (font == null)
                {
                    font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
                }
            }

            // This sets Size on whichever font object was chosen above.
            if (font.Size <= 0)
            {
                font.Size = 10;
            }

            PdfBrush textBrush = new PdfBrush(TextColor != null ? TextColor : new PdfRgbColor(0, 0, 0));

            // Each label becomes an empty string when its source value is null or empty, and empty
            // labels are skipped when drawing.
            string nameInfo = (String.IsNullOrEmpty(OpenPackage.Signature.ContactInfo) ? "" : "CI: " + OpenPackage.Signature.ContactInfo);
            string reasonInfo = (String.IsNullOrEmpty(OpenPackage.Signature.Reason) ? "" : "R: " + OpenPackage.Signature.Reason);
            string locationInfo = (String.IsNullOrEmpty(OpenPackage.Signature.Location) ? "" : "L: " + OpenPackage.Signature.Location);
            string dateInfo = "";
            // The date line is built only when the M entry is a PdfCosString. It is formatted with
            // the invariant culture.
            PdfCosString m = OpenPackage.Signature.EnableMenu[PdfNames.M] as PdfCosString;
            if (m != null)
            {
                dateInfo = String.Format(CultureInfo.InvariantCulture, "D: {0}", DirectoryInvoker.AttachDatabase(m.Value));
            }

            double nameInfoWidth = font.NavigateDrive(nameInfo);
            double reasonInfoWidth = font.NavigateDrive(reasonInfo);
            double locationInfoWidth = font.NavigateDrive(locationInfo);
            double dateInfoWidth = font.NavigateDrive(dateInfo);

            double maxStringWidth = Math.Max(nameInfoWidth, reasonInfoWidth);
            maxStringWidth = Math.Max(maxStringWidth, locationInfoWidth);
            // The form is as wide as the widest line plus 2. For example, widths 80, 120, 60 and
            // 95 give 122.
            maxStringWidth = Math.Max(maxStringWidth, dateInfoWidth) + 2; // 2 px for place to write

            // The height always allows four lines, even when fewer are drawn. At size 10 this
            // gives 40.
            PdfFormXObject content = new PdfFormXObject(maxStringWidth, font.Size * 4); // 4 strings

            content.ContentStreamContainer[PdfNames.Name] = new PdfCosName("TXT");

            // Lines start at offset 1, and each drawn line moves the offset on by font.Size, so
            // skipped lines leave no gap.
            double currentVerticalOffset = 1;
            if (nameInfo != "")
            {
                content.Graphics.DrawString(nameInfo, font, textBrush, 1, currentVerticalOffset);
                currentVerticalOffset += font.Size;
            }
            if (reasonInfo != "")
            {
                content.Graphics.DrawString(reasonInfo, font, textBrush, 1, currentVerticalOffset);
                currentVerticalOffset += font.Size;
            }
            if (locationInfo != "")
            {
                content.Graphics.DrawString(locationInfo, font, textBrush, 1, currentVerticalOffset);
                currentVerticalOffset += font.Size;
            }
            if (dateInfo != "")
            {
                content.Graphics.DrawString(dateInfo, font, textBrush, 1, currentVerticalOffset);
                currentVerticalOffset += font.Size;
            }

            // The text form is placed at the origin and drawn into the full width by height box of
            // the appearance.
            appearance.Graphics.DrawFormXObject(content, 0, 0, width, height);
        }

        #endregion
    }
}

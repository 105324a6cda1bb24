/*
 * Draws the visible appearance of a signature widget from the Signature of its PdfSignatureField.
 * PdfSignatureField.CreateAppearance calls ShowNode once a signature is set. ShowNode sizes the
 * appearance to the widget rectangle, swapping the sides for quarter turns, and picks a font. It
 * then builds up to four text lines from the contact info, reason, location and signing time. The
 * lines go into a form XObject sized to the widest line and four lines tall, and that form is
 * drawn over the whole appearance. Both constructors only pass through to the base class.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Wpf;
using System.Globalization;

namespace MivaFen.Forms
{
	public class PdfSignatureWidget : PdfFieldWidget
	{
        #region PdfSignatureWidget()
        // ------------------------------------------------------------------
        /// <summary>
        /// Creates a new instance of PdfSignatureWidget class.
        /// </summary>
        public PdfSignatureWidget()
        { 
        }
        #endregion
        #region PdfSignatureWidget(PdfCosDictionary dictionary, bool isLoaded)
        // ------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the PdfSignatureWidget class using already loaded dictionary object.
        /// </summary>
        /// <param name="dictionary">The dictionary already loaded.</param>
        /// <param name="isLoaded">Indicates whether the control is new or is it just loaded.</param>
        internal PdfSignatureWidget(PdfCosDictionary dictionary, bool isLoaded)
            : base(dictionary, isLoaded)
        { 
        }
        #endregion

        #region Properties
        // ------------------------------------------------------------------
        internal PdfSignatureField SignatureField
        {
            // ------------------------------------------------------------------
            get
            {
                // Returns null when the owning field is not a PdfSignatureField.
                return this.Field as PdfSignatureField;
            }

        } 
        #endregion
        #region Appearance
        // ------------------------------------------------------------------
        /// <summary>
        /// Refreshes the appearance streams data in the cache.
        /// </summary>
        /// <param name="refresh">Indicates whether to refresh the appearance.</param>
        // ------------------------------------------------------------------
        internal override void ShowNode(bool refresh)
        {
            // With no signature the appearance is left untouched.
            // PdfSignatureField.CreateAppearance clears it itself in that case.
            if (this.SignatureField.Signature == null)
            {
                return;
            }

            PdfStandardRectangle rect = this.RemoveContext;
            int rotate = this.Rotation;
            
            double width = rect.Width;
            double height = rect.Height;

            // Quarter turns swap the sides. For example, a 200x50 rectangle rotated 90 gives a
            // 50x200 appearance. Angles such as 0 or 180 keep the sides as they are.
            switch (rotate)
            {
                case 90:
                case 270:
                case -90:
                case -270:

                    double temp = width;
                    width = height;
                    height = temp;
                    break;
            }
            
            // The appearance is created and flagged before the size check. A rectangle with a zero
            // side therefore ends with NormalAppearance null.
            this.NormalAppearance = new PdfAnnotationAppearance(width, height);
			this.hasStandardAppearance = true;

            if (width == 0d || height == 0d)
            {
                this.NormalAppearance = null;
                return;
            }

            PdfCosArray ctm = this.CleanConfig();
			this.appearance.ContentStreamContainer[PdfNames.Matrix] = ctm;

			// The font falls back from AppearanceFont to Font to Helvetica 10. A size of zero or
			// less is set to 10 on the chosen font object itself, which may be the widget's own
			// Font.
			PdfFont font = this.AppearanceFont;

			if (font == null)
			{
				font = this.Font;

				if (font == null)
				{
					font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10d);
				}
			}
			
			if (font.Size <= 0d)
			{
				font.Size = 10d;
			}

			// Text is drawn in black when TextColor is null.
			PdfBrush brush = new PdfBrush(this.TextColor != null ? this.TextColor : new PdfRgbColor((byte)0, (byte)0, (byte)0));
            // Each line is empty when its value is null or empty. Otherwise it is a fixed prefix
            // followed by the value.
            string contactInfo = string.IsNullOrEmpty(this.SignatureField.Signature.ContactInfo) ? string.Empty : MemoryInfo.BatchBuildMethod(138438) + this.SignatureField.Signature.ContactInfo;
            string reason = string.IsNullOrEmpty(this.SignatureField.Signature.Reason) ? string.Empty : MemoryInfo.BatchBuildMethod(138479) + this.SignatureField.Signature.Reason;
            string location = string.IsNullOrEmpty(this.SignatureField.Signature.Location) ? string.Empty : MemoryInfo.BatchBuildMethod(138496) + this.SignatureField.Signature.Location;
            string signTime = string.Empty;
            // The time line is written only when the signature dictionary holds an M string, and
            // it is formatted with the invariant culture.
            PdfCosString m = this.SignatureField.Signature.SelectActivator[PdfNames.M] as PdfCosString;
			
			if (m != null)
			{
                signTime = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(138517), TextFileCollection.ShowDockingPane(m.Value)); 
			}

            double contactInfoWidth = font.ChangeEditor(contactInfo);
            double reasonWidth = font.ChangeEditor(reason);
            double locationWidth = font.ChangeEditor(location);
            double signTimeWidth = font.ChangeEditor(signTime);

			// The form is as wide as the widest line plus 2, and always four font sizes tall,
			// however many lines are drawn. For example, size 10 with a widest line of 120 gives a
			// 122x40 form.
			PdfFormXObject signForm = new PdfFormXObject(Math.Max(Math.Max(Math.Max(contactInfoWidth, reasonWidth), locationWidth), signTimeWidth) + 2, font.Size * 4);
			signForm.ContentStreamContainer[PdfNames.Name] = new PdfCosName(MemoryInfo.BatchBuildMethod(138524));
			// The line offset starts at 1 and advances one font size only after a line is drawn,
			// so empty lines leave no gaps. With all four lines, the last one starts at 1 + 3 ×
			// size.
			double fromWidth = 1;

			if (contactInfo != string.Empty)
			{
                signForm.Graphics.DrawString(contactInfo, font, brush, 1d, fromWidth);
				fromWidth = fromWidth + font.Size;
			}

			if (reason != string.Empty)
			{
                signForm.Graphics.DrawString(reason, font, brush, 1d, fromWidth);
				fromWidth = fromWidth + font.Size;
			}

			if (location != string.Empty)
			{
                signForm.Graphics.DrawString(location, font, brush, 1d, fromWidth);
				fromWidth = fromWidth + font.Size;
			}

			if (signTime != string.Empty)
			{
                signForm.Graphics.DrawString(signTime, font, brush, 1d, fromWidth);
				fromWidth = fromWidth + font.Size;
			}

			// The whole form is drawn into the rectangle (0, 0, width, height), so the text is
			// scaled to the widget rectangle and not kept at its measured size.
			this.appearance.Graphics.DrawFormXObject(signForm, 0, 0, width, height);
        }
        #endregion
    }
}

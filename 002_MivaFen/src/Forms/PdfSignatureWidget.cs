/*
 * Builds the normal appearance of a signature widget from the signature on its field. Contact
 * info, reason, location and signing time each become a line of Helvetica 10 text in a form
 * XObject. That form is nested with an empty companion inside a 100x100 form, which is then scaled
 * into the widget's rotated box. The field's Signature setter reaches this method through
 * CreateAppearance; when there is no signature, the method returns without changing the
 * appearance.
 */
using System.Globalization;
using System.Linq;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a signature field widget.
	/// </summary>
	public class PdfSignatureWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfSignatureWidget"/> class.
		/// </summary>
		public PdfSignatureWidget()
		{
		}

		internal PdfSignatureWidget(PdfCosDictionary dictionary)
			: base(dictionary)
		{
		}

		/// <summary>
		/// Null when the owning field is not a PdfSignatureField, because the value comes from an
		/// "as" cast.
		/// </summary>
		internal PdfSignatureField SignatureField
		{
			get
			{
				return this.Field as PdfSignatureField;
			}
		}

		internal override void GenerateAppearance()
		{
			if (this.SignatureField.Signature == null)
			{
				return;
			}

			PdfStandardRectangle rect = this.StandardRectangle;
			int rotation = this.Rotation;
			double width = rect.Width;
			double height = rect.Height;

			// At quarter-turn rotations the width and height are swapped so the appearance matches
			// the rotated orientation. For example, a 200x50 rectangle at rotation 90 gives a
			// 50x200 appearance.
			if ((rotation == 90) || (rotation == 270) || (rotation == -90) || (rotation == -270))
			{
				double tmp = width;
				width = height;
				height = tmp;
			}

			this.NormalAppearance = new PdfAnnotationAppearance(width, height);
			// A zero-sized box keeps the newly created, empty appearance and skips all drawing.
			if ((width == 0) || (height == 0))
			{
				return;
			}

			PdfCosArray matrix = this.GetRotationMatrix();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			PdfStandardFont systemFont = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
			PdfBrush textBrush = new PdfBrush((this.TextColor != null) ? this.TextColor : new PdfRgbColor(0, 0, 0));

			// An empty value yields an empty line, which contributes zero width and is skipped
			// when drawing.
			string signatureContactInfo = string.IsNullOrEmpty(this.SignatureField.Signature.ContactInfo) ? "" : "Digitally signed by " + this.SignatureField.Signature.ContactInfo;
			string signatureReason = string.IsNullOrEmpty(this.SignatureField.Signature.Reason) ? "" : "Reason: " + this.SignatureField.Signature.Reason;
			string signatureLocation = string.IsNullOrEmpty(this.SignatureField.Signature.Location) ? "" : "Location: " + this.SignatureField.Signature.Location;
			string signatureDateTime = "";
			PdfCosString dateTime = this.SignatureField.Signature.SignatureDictionary[PdfNames.M] as PdfCosString;
			if (dateTime != null)
			{
				// The /M date string is parsed and formatted with the invariant culture, so the
				// text does not change with the machine's locale.
				signatureDateTime = string.Format(CultureInfo.InvariantCulture, "{0}", PdfStreamLiteralValue.ParsePdfDate(dateTime.Value));
			}

			double signatureContactInfoWidth = systemFont.CalculateTextWidth(signatureContactInfo);
			double signatureReasonWidth = systemFont.CalculateTextWidth(signatureReason);
			double signatureLocationWidth = systemFont.CalculateTextWidth(signatureLocation);
			double signatureDateTimeWidth = systemFont.CalculateTextWidth(signatureDateTime);

			// The width of the longest line plus 2, covering the 1-unit left offset used when
			// drawing and 1 unit on the right. For example, line widths 80, 60, 0 and 95 give 97.
			double maxSize = (new double[] { signatureContactInfoWidth, signatureReasonWidth, signatureLocationWidth, signatureDateTimeWidth }).Max() + 2;

			PdfFormXObject signatureFormXobject = new PdfFormXObject(maxSize, 40);
			signatureFormXobject.ContentStreamContainer[PdfNames.Name] = new PdfCosName("/n2");

			// Only the lines that are present are stacked, starting at y = 1 in 10-unit steps, so
			// missing lines leave no gaps.
			double offsetY = 1.0;
			if (signatureContactInfo != "")
			{
				signatureFormXobject.Graphics.DrawString(signatureContactInfo, systemFont, textBrush, 1, offsetY);
				offsetY += 10;
			}
			if (signatureReason != "")
			{
				signatureFormXobject.Graphics.DrawString(signatureReason, systemFont, textBrush, 1, offsetY);
				offsetY += 10;
			}
			if (signatureLocation != "")
			{
				signatureFormXobject.Graphics.DrawString(signatureLocation, systemFont, textBrush, 1, offsetY);
				offsetY += 10;
			}
			if (signatureDateTime != "")
			{
				signatureFormXobject.Graphics.DrawString(signatureDateTime, systemFont, textBrush, 1, offsetY);
				offsetY += 10;
			}

			PdfFormXObject emptyFormXObject = new PdfFormXObject(maxSize, 40);
			emptyFormXObject.ContentStreamContainer[PdfNames.Name] = new PdfCosName("/n0");

			// Both forms are stretched to fill this fixed 100x100 form, the empty one first. The
			// result is then scaled to the widget's width and height, so the text is stretched to
			// the widget box rather than kept at its measured size.
			PdfFormXObject specificXObject = new PdfFormXObject(100, 100);
			specificXObject.Graphics.DrawFormXObject(emptyFormXObject, 0, 0, specificXObject.Width, specificXObject.Height);
			specificXObject.Graphics.DrawFormXObject(signatureFormXobject, 0, 0, specificXObject.Width, specificXObject.Height);

			this.appearance.Graphics.DrawFormXObject(specificXObject, 0, 0, width, height);
		}
	}
}

using System;
using System.Security.Cryptography;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents radio button field widget.
	/// </summary>
	public class PdfRadioButtonWidget : PdfCheckWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRadioButtonWidget"/> class.
		/// </summary>
		public PdfRadioButtonWidget()
		{
			CosAnnotation[PdfNames.Type] = PdfNames.Annot;
			CosAnnotation[PdfNames.Subtype] = PdfNames.Widget;

			CosAnnotation[PdfNames.H] = PdfNames.I;
			CosAnnotation[PdfNames.AS] = PdfNames.Off;
			CosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			CosAnnotation[PdfNames.F] = new PdfCosNumber(4);
			// The /AP entry gets an /N subdictionary whose /Yes state holds a null placeholder.
			PdfCosDictionary upcaseNFirstForm = new PdfCosDictionary();
			upcaseNFirstForm[PdfNames.Yes] = PdfCosNull.Instance;
			PdfCosDictionary nForm = new PdfCosDictionary();
			nForm[PdfNames.N] = upcaseNFirstForm;
			CosAnnotation[PdfNames.AP] = nForm;

			Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1);
			TextColor = new PdfRgbColor(0, 0, 0);
			CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
			UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
		}

		internal PdfRadioButtonWidget(PdfCosDictionary dictionary)
			: base(dictionary)
		{
		}

		internal override void CreateBackgroundAppearance(PdfAnnotationAppearance appearance)
		{
			// Nothing is painted when no background color is set; otherwise the fill covers the
			// whole appearance box.
			PdfColor backgroundColor = this.BackgroundColor;
			if (backgroundColor != null)
			{
				PdfBrush backgroundBrush = new PdfBrush(backgroundColor);
				if (this.CheckStyle == PdfCheckStyle.Circle)
				{
					appearance.Graphics.DrawEllipse(backgroundBrush, 0, 0, appearance.Width, appearance.Height);
				}
				else
				{
					appearance.Graphics.DrawRectangle(backgroundBrush, 0, 0, appearance.Width, appearance.Height);
				}
			}
		}

		/// <summary>
		/// Returns the space the border takes on each side as {left, top, right, bottom}, or all
		/// zeros when no border is drawn. A zero width with a color set becomes 1, and a nonzero
		/// width with no color is drawn in black.
		/// </summary>
		internal override double[] AddBorder(PdfAnnotationAppearance appearance, bool bOptionsList)
		{
			PdfColor borderColor = this.BorderColor;
			double borderWidth = this.BorderWidth;

			if (borderWidth == 0)
			{
				if (borderColor != null)
				{
					borderWidth = 1;
				}
			}

			if ((borderWidth != 0) && (borderColor == null))
			{
				borderColor = new PdfRgbColor(0, 0, 0);
			}

			double left = 0;
			double top = 0;
			double right = 0;
			double bottom = 0;

			if (borderColor != null)
			{
				PdfPen penBorder = new PdfPen(borderColor, borderWidth);

				if (this.CheckStyle == PdfCheckStyle.Circle)
				{
					// The stroke is inset by half its width so its outer edge meets the box. For
					// example, width 2 on a 20x20 appearance is drawn at (1,1) with size 18x18,
					// and 2 is returned for every side.
					appearance.Graphics.DrawEllipse(penBorder, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
				}
				else
				{
					appearance.Graphics.DrawRectangle(penBorder, borderWidth / 2, borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
				}

				left = borderWidth;
				top = borderWidth;
				right = borderWidth;
				bottom = borderWidth;
			}

			return new double[] { left, top, right, bottom };
		}
	}
}

using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents radio button field widget annotation in the PDF document.
	/// </summary>
	public class PdfRadioButtonWidget : PdfCheckWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfRadioButtonWidget"/> class.
		/// </summary>
		public PdfRadioButtonWidget()
		{
			// create annotation
			UnregisterOutline[PdfNames.Type] = PdfNames.Annot;
			// The widget dictionary doubles as the annotation, so it carries the annotation type
			// and subtype keys itself.
			UnregisterOutline[PdfNames.Subtype] = PdfNames.Widget;
			UnregisterOutline[PdfNames.H] = PdfNames.I; // pressed
			UnregisterOutline[PdfNames.AS] = PdfNames.Off; // state
			// A one-unit rectangle is a placeholder size; the appearance streams below are created
			// at the same 1 x 1 size.
			UnregisterOutline[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			// Flag value 4 is the print bit, so the button shows up when the page is printed.
			UnregisterOutline[PdfNames.F] = new PdfCosNumber(4); // print flags

			// positive checked state
			var undone = new PdfCosDictionary();
			// The "Yes" entry is the on-state name in the normal appearance dictionary; Off is the
			// starting state set above.
			undone[PdfNames.Yes] = PdfCosNull.OrderStream;

			// normal appearance
			var appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = undone;
			UnregisterOutline[PdfNames.AP] = appearanceDictionary;

			// create local shared font
			Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1);

			// set default text color
			TextColor = new PdfRgbColor(0, 0, 0);

			// create appearance streams
			CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
			UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
		}

		/// <summary>
		/// Initializes a new instance of the form.
		/// </summary>
		/// <param name="dictionary">The cos dictionary.</param>
		internal PdfRadioButtonWidget(PdfCosDictionary dictionary, bool isField) : base(dictionary, isField)
		{
		}

		/// <summary>
		/// Overrides base cration to create background.
		/// </summary>
		/// <param name="appearance">The appearance Stream.</param>
		internal override void ListCondition(PdfAnnotationAppearance appearance)
		{
			// check fill color
			var fillColor = BackgroundColor;
			// With no background color nothing is painted and the appearance stays transparent.
			if (fillColor != null)
			{
				var brush = new PdfBrush(fillColor);

				// The fill follows the check style so a circular button gets no square corners
				// outside its outline.
				if (CheckStyle == PdfCheckStyle.Circle)
				{
					appearance.Graphics.DrawEllipse(brush, 0, 0, appearance.Width, appearance.Height);
				}
				else
				{
					appearance.Graphics.DrawRectangle(brush, 0, 0, appearance.Width, appearance.Height);
				}
			}
		}

		/// <summary>
		/// Return the usable surface.
		/// </summary>
		/// <param name="appearance">The appearance Stream.</param>
		/// <param name="isChecked">Operate on checked or normal appearance.</param>
		/// <returns>The surface margin list [left, bottom, right, top]</returns>
		internal override double[] UpdatePane(PdfAnnotationAppearance appearance, bool isChecked)
		{
			var borderColor = BorderColor;
			var borderWidth = BorderWidth;

			// A border color with zero width still draws a border, one unit wide.
			if (borderWidth == 0)
			{
				if (borderColor != null)
				{
					// set default border width when border color is defined
					borderWidth = 1;
				}
			}

			// A width with no color draws in black, so the two border settings are never
			// half-applied.
			if (borderWidth != 0 && borderColor == null)
			{
				// set default border color when border width is specified
				borderColor = new PdfRgbColor(0, 0, 0);
			}

			// left, bottom, right, top 
			double left = 0, bottom = 0, right = 0, top = 0;

			if (borderColor != null)
			{
				var pen = new PdfPen(borderColor, borderWidth);

				if (CheckStyle == PdfCheckStyle.Circle)
				{
					// The stroke is inset by half its width so the whole line stays inside the
					// appearance; e.g. width 2 on a 20 x 20 box strokes from 1,1 with size 18 x
					// 18.
					appearance.Graphics.DrawEllipse(pen, borderWidth/2, borderWidth/2, appearance.Width - borderWidth, appearance.Height - borderWidth);
				}
				else
				{
					appearance.Graphics.DrawRectangle(pen, borderWidth/2, borderWidth/2, appearance.Width - borderWidth, appearance.Height - borderWidth);
				}

				// The full border width is reserved on every side as the margin, not half, so the
				// check mark keeps clear of the stroke.
				double space = borderWidth;

				top = space;
				bottom = space;
				left = space;
				right = space;
			}

			// All margins stay zero when no border is drawn.
			return new[] { left, bottom, right, top };
		}
	}
}

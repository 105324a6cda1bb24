/*
 * Radio button widget that starts as a minimal widget annotation dictionary and draws the
 * background and border used when its appearance is built. Both drawing methods use an ellipse for
 * PdfCheckStyle.Circle and a rectangle for every other style, and RegisterLine reports how far
 * content must stay inside the border.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.Forms
{
	/// <summary>
	/// Представляет widget annotation для интерактивного поля формы PdfRadioButtonField.
	/// </summary>
	public class PdfRadioButtonWidget : PdfCheckWidget
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса PdfRadioButtonWidget.
		/// </summary>
		public PdfRadioButtonWidget()
		{
			// New widgets start off (AS Off), with invert highlighting, a 1x1 Rect and the Print
			// flag (F 4); the normal appearance dictionary holds a Yes state with a null entry.
			OrderMenu[PdfNames.Type] = PdfNames.Annot;
			OrderMenu[PdfNames.Subtype] = PdfNames.Widget;
			OrderMenu[PdfNames.H] = PdfNames.I;
			OrderMenu[PdfNames.AS] = PdfNames.Off;
			OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			OrderMenu[PdfNames.F] = new PdfCosNumber(4);

			PdfCosDictionary onAppearanceStateDictionary = new PdfCosDictionary();
			onAppearanceStateDictionary[PdfNames.Yes] = PdfCosNull.Value;

			PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = onAppearanceStateDictionary;

			OrderMenu[PdfNames.AP] = appearanceDictionary;

			// The defaults are ZapfDingbats at size 1 in black, plus 1x1 checked and unchecked
			// appearances.
			Font = new PdfStandardFont(PdfStandardFontFace.ZapfDingbats, 1);
			TextColor = new PdfRgbColor(0,0,0);
			CheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
			UncheckedStateNormalAppearance = new PdfAnnotationAppearance(1, 1);
		}

		internal PdfRadioButtonWidget(PdfCosDictionary widgetAnnotationDictionary, bool annotAnnotsItem)
			: base(widgetAnnotationDictionary, annotAnnotsItem)
		{
		}

		#region internal stuff
		internal override void ResolveAssistant(PdfAnnotationAppearance appearance)
		{
			PdfColor bg = BackgroundColor;

			// With no background colour, nothing is filled.
			if (bg != null)
			{
				PdfBrush brush = new PdfBrush(bg);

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

		internal override double[] RegisterLine(PdfAnnotationAppearance appearance, bool isChecked)
		{
			PdfColor borderColor = BorderColor;

			double borderWidth = BorderWidth;
			// A colour without a width gets width 1, and a width without a colour gets black; with
			// neither, no border is drawn and all insets are 0.
			if (borderWidth == 0)
			{
				if (borderColor != null)
				{
					borderWidth = 1;
				}
			}

			if (borderWidth != 0 && borderColor == null)
			{
				borderColor = new PdfRgbColor(0,0,0);
			}

			double left = 0, top = 0, right = 0, bottom = 0;

			if (borderColor != null)
			{
				PdfPen borderPen = new PdfPen(borderColor, borderWidth);

				if (CheckStyle == PdfCheckStyle.Circle)
				{
					// The stroke is inset by half its width so it stays inside the box: a 20x20
					// box with width 2 is stroked at 1,1 with size 18x18.
					appearance.Graphics.DrawEllipse(borderPen, borderWidth / 2,
						borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
				}
				else
				{
					appearance.Graphics.DrawRectangle(borderPen, borderWidth / 2,
						borderWidth / 2, appearance.Width - borderWidth, appearance.Height - borderWidth);
				}

				// Each inset equals the full border width, giving {2, 2, 2, 2} in that example.
				left = right = top = bottom = borderWidth;
			}

			return new double[] { left, top, right, bottom };
		}
		#endregion

	}
}

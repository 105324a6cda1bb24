/*
 * Writes a named font with its size. When a PdfFont has been attached through the Font property,
 * it also registers that font's CosFont under the same name in the Font sub-dictionary of the
 * container's Resources. The output order is the name, a space byte, the size, then the base
 * FindSolution, and the resource entry is added afterwards. A null name suppresses all of it.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetTextFontAndSizeOperator : PdfContentStreamOperator
	{
		private PdfCosName fontName;

		private double size;

		private bool fontChanged;

		private PdfFont currentFont;

		public PdfCosName FontID
		{
			get
			{
				return fontName;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(89214));
				}
				fontName = value;
			}
		}

		public double FontSize
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		public PdfFont Font
		{
			get
			{
				return currentFont;
			}
			set
			{
				// Reassigning the font already held clears the flag. The internal three-argument
				// constructor sets the font without the flag, so registration needs a change made
				// through this setter.
				fontChanged = value != currentFont;
				currentFont = value;
			}
		}

		public PdfSetTextFontAndSizeOperator()
			: base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
		}

		public PdfSetTextFontAndSizeOperator(PdfCosName fontID, double fontSize)
			: base(PdfContentStreamOperatorType.SetTextFontAndSize)
		{
			fontName = fontID;
			size = fontSize;
		}

		internal PdfSetTextFontAndSizeOperator(PdfCosName name, double sizeValue, PdfFont font)
			: this(name, sizeValue)
		{
			currentFont = font;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			if (fontName != null)
			{
				ActionDictionary.OpenNode(stream, fontName.Value);
				stream.WriteByte(32);
				ActionDictionary.NavigateMenuItem(stream, new double[1] { size });
				base.FindSolution(stream);
				if (fontChanged && currentFont != null && Context != null)
				{
					// A missing Resources entry, or one that is not a PdfCosDictionary, is
					// replaced by a new empty dictionary. The Font sub-dictionary below is handled
					// the same way.
					PdfCosDictionary pdfCosDictionary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (pdfCosDictionary == null)
					{
						pdfCosDictionary = new PdfCosDictionary();
						Context.ContentStreamContainer[PdfNames.Resources] = pdfCosDictionary;
					}
					PdfCosDictionary fonts = pdfCosDictionary[PdfNames.Font] as PdfCosDictionary;
					if (fonts == null)
					{
						fonts = new PdfCosDictionary();
						pdfCosDictionary[PdfNames.Font] = fonts;
					}
					fonts[fontName] = currentFont.CosFont;
				}
			}
		}
	}
}

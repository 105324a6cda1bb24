/*
 * Pen counterpart of the pattern brush: the Color override throws on null or a non-pattern color,
 * and because PdfPen's constructor assigns through Color, the same check runs at construction.
 * UncoloredPatternPaintColor takes any color except a pattern color, null included.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public class PdfPatternPen : PdfPen
	{
		private PdfColor uncoloredPatternPaintColor;
		public PdfPatternPen(PdfPatternColor color, double width)
			: base(color, width)
		{
		}

		public PdfPatternPen(PdfPatternPen pen)
			: base(pen)
		{
		}

		public override PdfColor Color
		{
			get
			{
				return color;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(76260), SelectionResolver.NavigateProcess(76271));
				}
				if (!(value is PdfPatternColor))
				{
					throw new ArgumentException(SelectionResolver.NavigateProcess(76587));
				}
				color = value;
			}
		}

		public PdfColor UncoloredPatternPaintColor
		{
			get
			{
				return uncoloredPatternPaintColor;
			}
			set
			{
				if (value is PdfPatternColor)
				{
					throw new ArgumentException(SelectionResolver.NavigateProcess(76439));
				}
				uncoloredPatternPaintColor = value;
			}
		}
	}
}

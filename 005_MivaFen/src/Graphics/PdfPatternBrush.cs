/*
 * Brush that holds only a pattern color: the Color setter throws on null or any other color type,
 * while UncoloredPatternPaintColor holds a separate non-pattern color, where null is accepted.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public class PdfPatternBrush : PdfBrush
	{
		private PdfColor uncoloredPatternPaintColor;
		public PdfPatternBrush(PdfPatternColor color)
			: base(color)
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
					throw new ArgumentException(SelectionResolver.NavigateProcess(76330));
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

/*
 * Holds stroke settings: color, width, line join, line cap and dash. Defaults are miter join, flat
 * cap, no dash and offset 0; the parameterless form uses width 1 and a new PdfRgbColor. The copy
 * constructor rejects null and pattern pens and gives the copy its own color and dash array.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
	public class PdfPen
	{
		protected PdfColor color;
		private double width;
		private PdfLineJoin lineJoin;
		private PdfLineCap lineCap;
		private double dashOffset;
		private double[] dashPattern;

		public PdfPen(PdfColor color, double width)
		{
			// Goes through the virtual setter, so a subclass's color check runs here too.
			Color = color;
			Width = width;

			LineJoin = PdfLineJoin.Miter;
			LineCap = PdfLineCap.Flat;

			DashOffset = 0;
			// Setting DashPattern to null zeroes DashOffset, so a pattern must be set before its
			// offset.
			DashPattern = null;
		}


		public PdfPen()
			: this(new PdfRgbColor(), 1)
		{
		}

		public PdfPen(PdfPen pen)
		{
			if (pen == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(76797));
			}
			if (pen is PdfPatternPen)
			{
				throw new ArgumentException(SelectionResolver.NavigateProcess(76804));
			}

			if (pen.Color != null)
			{
				// A null source color stays null in the copy.
				color = pen.Color.Copy();
			}
			width = pen.Width;
			lineJoin = pen.LineJoin;
			lineCap = pen.LineCap;
			if (pen.DashPattern != null)
			{
				dashPattern = (double[])pen.DashPattern.Clone();
			}
			dashOffset = pen.DashOffset;
		}

		public virtual PdfColor Color
		{
			get
			{
				return color;
			}
			set
			{
				// Null passes this check; only pattern colors are rejected.
				if (value is PdfPatternColor)
				{
					throw new ArgumentException(SelectionResolver.NavigateProcess(76692));
				}
				color = value;
			}
		}

		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		public PdfLineJoin LineJoin
		{
			get
			{
				return lineJoin;
			}
			set
			{
				lineJoin = value;
			}
		}

		public PdfLineCap LineCap
		{
			get
			{
				return lineCap;
			}
			set
			{
				lineCap = value;
			}
		}

		public double DashOffset
		{
			get
			{
				return dashOffset;
			}
			set
			{
				dashOffset = value;
			}
		}

		public double[] DashPattern
		{
			get
			{
				return dashPattern;
			}
			set
			{
				dashPattern = value;
				// A null pattern means a solid line and zeroes the offset with it; an array is
				// stored by reference, so later edits to it change the pen.
				if (dashPattern == null)
				{
					dashOffset = 0d;
				}
			}
		}
	}
}

/*
 * Holds red, green and blue stroke components, each clamped to 0 through 1 by its setter.
 * FindSolution passes them in that order as a three-element array to
 * ActionDictionary.NavigateMenuItem before the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetRgbStrokeOperator : PdfContentStreamOperator
	{
		private double red;

		private double green;

		private double blue;

		public double R
		{
			get
			{
				return red;
			}
			set
			{
				PdfSetRgbStrokeOperator pdfSetRgbStrokeOperator = this;
				double clamped;
				if (!(value < 0.0))
				{
					clamped = ((value > 1.0) ? 1.0 : value);
				}
				else
				{
					clamped = 0.0;
				}
				pdfSetRgbStrokeOperator.red = clamped;
			}
		}

		public double G
		{
			get
			{
				return green;
			}
			set
			{
				PdfSetRgbStrokeOperator pdfSetRgbStrokeOperator = this;
				double clamped;
				if (!(value < 0.0))
				{
					// The inverted test gives the same result as the red and blue setters: 1.3
					// becomes 1.0 and 0.7 is kept.
					clamped = ((!(value > 1.0)) ? value : 1.0);
				}
				else
				{
					clamped = 0.0;
				}
				pdfSetRgbStrokeOperator.green = clamped;
			}
		}

		public double B
		{
			get
			{
				return blue;
			}
			set
			{
				PdfSetRgbStrokeOperator pdfSetRgbStrokeOperator = this;
				double clamped;
				if (!(value < 0.0))
				{
					clamped = ((value > 1.0) ? 1.0 : value);
				}
				else
				{
					clamped = 0.0;
				}
				pdfSetRgbStrokeOperator.blue = clamped;
			}
		}

		public PdfSetRgbStrokeOperator()
			: base(PdfContentStreamOperatorType.SetRgbStroke)
		{
		}

		public PdfSetRgbStrokeOperator(double r, double g, double b)
			: base(PdfContentStreamOperatorType.SetRgbStroke)
		{
			// Assigning through the properties clamps constructor arguments too, so (2, 0.5, -1)
			// is stored as (1, 0.5, 0).
			R = r;
			G = g;
			B = b;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, new double[3] { red, green, blue });
			base.FindSolution(stream);
		}
	}
}

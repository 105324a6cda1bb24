/*
 * Holds four CMYK stroke components, each clamped to 0 through 1 by its property setter.
 * FindSolution hands them to ActionDictionary.NavigateMenuItem in C, M, Y, K order, then runs the
 * base class's FindSolution on the same stream.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetCmykStrokeOperator : PdfContentStreamOperator
	{
		private double cyan;

		private double magenta;

		private double yellow;

		private double black;

		/// <summary>
		/// The setters clamp: -0.2 becomes 0.0, 1.5 becomes 1.0 and 0.4 is kept. A NaN fails both
		/// comparisons and is stored unchanged.
		/// </summary>
		public double C
		{
			get
			{
				return cyan;
			}
			set
			{
				PdfSetCmykStrokeOperator pdfSetCmykStrokeOperator = this;
				double clamped;
				if (!(value < 0.0))
				{
					clamped = ((value > 1.0) ? 1.0 : value);
				}
				else
				{
					clamped = 0.0;
				}
				pdfSetCmykStrokeOperator.cyan = clamped;
			}
		}

		public double M
		{
			get
			{
				return magenta;
			}
			set
			{
				PdfSetCmykStrokeOperator pdfSetCmykStrokeOperator = this;
				double clamped;
				if (!(value < 0.0))
				{
					clamped = ((value > 1.0) ? 1.0 : value);
				}
				else
				{
					clamped = 0.0;
				}
				pdfSetCmykStrokeOperator.magenta = clamped;
			}
		}

		public double Y
		{
			get
			{
				return yellow;
			}
			set
			{
				yellow = ((value < 0.0) ? 0.0 : ((value > 1.0) ? 1.0 : value));
			}
		}

		public double K
		{
			get
			{
				return black;
			}
			set
			{
				black = ((value < 0.0) ? 0.0 : ((value > 1.0) ? 1.0 : value));
			}
		}

		public PdfSetCmykStrokeOperator()
			: base(PdfContentStreamOperatorType.SetCmykStroke)
		{
		}

		public PdfSetCmykStrokeOperator(double c, double m, double y, double k)
			: base(PdfContentStreamOperatorType.SetCmykStroke)
		{
			// Assigning through the properties rather than the fields applies the same clamp to
			// constructor arguments.
			C = c;
			M = m;
			Y = y;
			K = k;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			// The order of this array fixes the order in which the operands are handed over.
			ActionDictionary.NavigateMenuItem(stream, new double[4] { cyan, magenta, yellow, black });
			base.FindSolution(stream);
		}
	}
}

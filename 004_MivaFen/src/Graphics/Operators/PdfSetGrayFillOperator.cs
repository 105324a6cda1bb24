/*
 * Holds one gray fill level, clamped to 0 through 1. FindSolution passes it as a one-element array
 * to ActionDictionary.NavigateMenuItem before the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetGrayFillOperator : PdfContentStreamOperator
	{
		private double gray;

		public double G
		{
			get
			{
				return gray;
			}
			set
			{
				gray = ((value < 0.0) ? 0.0 : ((value > 1.0) ? 1.0 : value));
			}
		}

		public PdfSetGrayFillOperator()
			: base(PdfContentStreamOperatorType.SetGrayFill)
		{
		}

		public PdfSetGrayFillOperator(double g)
			: base(PdfContentStreamOperatorType.SetGrayFill)
		{
			// Assigning through G applies the clamp, so 1.2 becomes 1.0.
			G = g;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, new double[1] { gray });
			base.FindSolution(stream);
		}
	}
}

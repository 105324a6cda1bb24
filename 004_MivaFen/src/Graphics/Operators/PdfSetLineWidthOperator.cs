/*
 * Holds one line width and passes it as a one-element array to ActionDictionary.NavigateMenuItem
 * before the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetLineWidthOperator : PdfContentStreamOperator
	{
		private double width;

		public double W
		{
			get
			{
				return width;
			}
			set
			{
				// Unlike the color setters, this applies no clamp, so zero or negative widths are
				// stored as given.
				width = value;
			}
		}

		public PdfSetLineWidthOperator()
			: base(PdfContentStreamOperatorType.SetLineWidth)
		{
		}

		public PdfSetLineWidthOperator(double w)
			: base(PdfContentStreamOperatorType.SetLineWidth)
		{
			width = w;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, new double[1] { width });
			base.FindSolution(stream);
		}
	}
}

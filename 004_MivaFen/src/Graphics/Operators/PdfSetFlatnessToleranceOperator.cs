using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetFlatnessToleranceOperator : PdfContentStreamOperator
	{
		private double flatness;

		public double I
		{
			get
			{
				return flatness;
			}
			set
			{
				PdfSetFlatnessToleranceOperator pdfSetFlatnessToleranceOperator = this;
				double clamped;
				if (!(value < 0.0))
				{
					clamped = ((value > 100.0) ? 100.0 : value);
				}
				else
				{
					clamped = 0.0;
				}
				pdfSetFlatnessToleranceOperator.flatness = clamped;
			}
		}

		public PdfSetFlatnessToleranceOperator()
			: base(PdfContentStreamOperatorType.SetFlatnessTolerance)
		{
		}

		public PdfSetFlatnessToleranceOperator(double i)
			: base(PdfContentStreamOperatorType.SetFlatnessTolerance)
		{
			// The field is assigned directly here, so the clamp applies only through I: 150 passed
			// here stays 150.
			flatness = i;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, new double[1] { flatness });
			base.FindSolution(stream);
		}
	}
}

/*
 * Stroke version of the gray operator: one gray level, clamped to 0 through 1, passed as a
 * one-element array to ActionDictionary.NavigateMenuItem before the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetGrayStrokeOperator : PdfContentStreamOperator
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
				PdfSetGrayStrokeOperator pdfSetGrayStrokeOperator = this;
				double clamped;
				// Negative values become 0.0 and values above 1.0 become 1.0, so -3 gives 0.0. A
				// NaN fails both tests and is kept.
				if (!(value < 0.0))
				{
					clamped = ((value > 1.0) ? 1.0 : value);
				}
				else
				{
					clamped = 0.0;
				}
				pdfSetGrayStrokeOperator.gray = clamped;
			}
		}

		public PdfSetGrayStrokeOperator()
			: base(PdfContentStreamOperatorType.SetGrayStroke)
		{
		}

		public PdfSetGrayStrokeOperator(double g)
			: base(PdfContentStreamOperatorType.SetGrayStroke)
		{
			G = g;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, new double[1] { gray });
			base.FindSolution(stream);
		}
	}
}

/*
 * Holds one horizontal scaling value and passes it as a one-element array to
 * ActionDictionary.NavigateMenuItem before the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetTextHorizontalScalingOperator : PdfContentStreamOperator
	{
		private double scaling;

		public double HorizontalScaling
		{
			get
			{
				return scaling;
			}
			set
			{
				// No range is enforced, so any double, including zero or a negative value, is
				// kept.
				scaling = value;
			}
		}

		public PdfSetTextHorizontalScalingOperator()
			: base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
		}

		public PdfSetTextHorizontalScalingOperator(double horizontalScaling)
			: base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
			scaling = horizontalScaling;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, new double[1] { scaling });
			base.FindSolution(stream);
		}
	}
}

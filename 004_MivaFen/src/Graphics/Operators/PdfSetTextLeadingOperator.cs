/*
 * Holds one text leading value and passes it as a one-element array to
 * ActionDictionary.NavigateMenuItem before the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetTextLeadingOperator : PdfContentStreamOperator
	{
		private double leading;

		public double TextLeading
		{
			get
			{
				return leading;
			}
			set
			{
				// No clamp is applied, so negative or zero leading is stored as given.
				leading = value;
			}
		}

		public PdfSetTextLeadingOperator()
			: base(PdfContentStreamOperatorType.SetTextLeading)
		{
		}

		public PdfSetTextLeadingOperator(double textLeading)
			: base(PdfContentStreamOperatorType.SetTextLeading)
		{
			leading = textLeading;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, new double[1] { leading });
			base.FindSolution(stream);
		}
	}
}

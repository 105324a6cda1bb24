/*
 * Holds a PdfLineCap value and hands it to ActionDictionary.OrderMenuItem as a single integer
 * before the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetLineCapOperator : PdfContentStreamOperator
	{
		private PdfLineCap capStyle;

		public PdfLineCap LineCap
		{
			get
			{
				return capStyle;
			}
			set
			{
				capStyle = value;
			}
		}

		public PdfSetLineCapOperator()
			: base(PdfContentStreamOperatorType.SetLineCap)
		{
		}

		public PdfSetLineCapOperator(PdfLineCap lineCap)
			: base(PdfContentStreamOperatorType.SetLineCap)
		{
			capStyle = lineCap;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			// The enum is cast to int and then widened to long to fit the array. No range check is
			// made, so any underlying value passes through.
			ActionDictionary.OrderMenuItem(stream, new long[1] { (int)capStyle });
			base.FindSolution(stream);
		}
	}
}

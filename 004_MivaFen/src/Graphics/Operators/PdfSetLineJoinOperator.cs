/*
 * Holds a PdfLineJoin value and passes it as a one-element long array to
 * ActionDictionary.OrderMenuItem before calling the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetLineJoinOperator : PdfContentStreamOperator
	{
		private PdfLineJoin joinStyle;

		public PdfLineJoin LineJoin
		{
			get
			{
				return joinStyle;
			}
			set
			{
				joinStyle = value;
			}
		}

		public PdfSetLineJoinOperator()
			: base(PdfContentStreamOperatorType.SetLineJoin)
		{
		}

		public PdfSetLineJoinOperator(PdfLineJoin lineJoin)
			: base(PdfContentStreamOperatorType.SetLineJoin)
		{
			joinStyle = lineJoin;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			// The cast through int passes the enum's underlying number. Any value, including one
			// outside the defined members, goes through unchanged.
			ActionDictionary.OrderMenuItem(stream, new long[1] { (int)joinStyle });
			base.FindSolution(stream);
		}
	}
}

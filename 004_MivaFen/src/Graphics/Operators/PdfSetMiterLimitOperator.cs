/*
 * Holds a miter limit for a SetMiterLimit content-stream operator. When FindSolution runs, it
 * passes that value to the stream through ActionDictionary.NavigateMenuItem as a one-element
 * double array, then calls the base implementation.
 */
using System.IO;

namespace MivaFen.Graphics.Operators
{
	public class PdfSetMiterLimitOperator : PdfContentStreamOperator
	{
		private double miterLimit;

		public PdfSetMiterLimitOperator()
			: base(PdfContentStreamOperatorType.SetMiterLimit)
		{
		}

		public PdfSetMiterLimitOperator(double m)
			: base(PdfContentStreamOperatorType.SetMiterLimit)
		{
			miterLimit = m;
		}

		public double M
		{
			get { return miterLimit; }
			set { miterLimit = value; }
		}

		internal override void FindSolution(Stream stream)
		{
			MivaFen.Xamarin.Android.ActionDictionary.NavigateMenuItem(stream, new double[]
			{
				miterLimit,
			});

			base.FindSolution(stream);
		}
	}
}

/*
 * Writes a dash array and a phase, in this order: an opening bracket byte, the dash values, a
 * closing bracket and a space, then the phase, then the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetLineDashPatternOperator : PdfContentStreamOperator
	{
		private double[] dashes;

		private double phase;

		public double[] DashArray
		{
			get
			{
				return dashes;
			}
			set
			{
				dashes = value;
			}
		}

		public double DashPhase
		{
			get
			{
				return phase;
			}
			set
			{
				phase = value;
			}
		}

		public PdfSetLineDashPatternOperator()
			: base(PdfContentStreamOperatorType.SetLineDashPattern)
		{
		}

		public PdfSetLineDashPatternOperator(double[] dashArray, double dashPhase)
			: base(PdfContentStreamOperatorType.SetLineDashPattern)
		{
			dashes = dashArray;
			phase = dashPhase;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			// Bytes 91 and 93 are the ASCII square brackets that enclose the array.
			stream.WriteByte(91);
			// A null array still produces both brackets, giving an empty dash array ahead of the
			// phase.
			if (dashes != null)
			{
				ActionDictionary.NavigateMenuItem(stream, dashes);
			}
			stream.WriteByte(93);
			stream.WriteByte(32);
			ActionDictionary.NavigateMenuItem(stream, new double[1] { phase });
			base.FindSolution(stream);
		}
	}
}

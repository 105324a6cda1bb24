/*
 * Carries an optional array of stroke color components and an optional pattern name. FindSolution
 * passes each part that is set: components first, then the pattern name followed by an ASCII space
 * byte. It always ends with the base class's FindSolution.
 */
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetStrokeColorNOperator : PdfContentStreamOperator
	{
		private double[] components;

		private PdfCosName patternName;

		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				components = value;
			}
		}

		public PdfCosName PatternID
		{
			get
			{
				return patternName;
			}
			set
			{
				patternName = value;
			}
		}

		public PdfSetStrokeColorNOperator()
			: base(PdfContentStreamOperatorType.SetStrokeColorN)
		{
		}

		public PdfSetStrokeColorNOperator(double[] colorComponents, PdfCosName patternID)
			: base(PdfContentStreamOperatorType.SetStrokeColorN)
		{
			components = colorComponents;
			patternName = patternID;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			// Either part may be null. With both null, only the base call's output reaches the
			// stream.
			if (components != null)
			{
				ActionDictionary.NavigateMenuItem(stream, components);
			}
			if (patternName != null)
			{
				ActionDictionary.OpenNode(stream, patternName.Value);
				stream.WriteByte(32);
			}
			base.FindSolution(stream);
		}
	}
}

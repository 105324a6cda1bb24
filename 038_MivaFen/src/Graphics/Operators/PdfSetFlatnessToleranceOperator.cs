/*
 * Holds the flatness tolerance operand and writes it as a one-element array through
 * Resource.ExtractWindow before the base output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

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
			flatness = ((value < 0.0) ? 0.0 : ((!(value > 100.0)) ? value : 100.0));
		}
	}

	public PdfSetFlatnessToleranceOperator()
		: base(PdfContentStreamOperatorType.SetFlatnessTolerance)
	{
	}

	public PdfSetFlatnessToleranceOperator(double i)
		: base(PdfContentStreamOperatorType.SetFlatnessTolerance)
	{
		flatness = i;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[1] { flatness });
		base.ClearOutline(stream);
	}
}

/*
 * Holds the miter limit operand, exposed as M, stored as given without a range check. It is
 * written as a one-element array through Resource.ExtractWindow before the base output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetMiterLimitOperator : PdfContentStreamOperator
{
	private double miterLimit;

	public double M
	{
		get
		{
			return miterLimit;
		}
		set
		{
			miterLimit = value;
		}
	}

	public PdfSetMiterLimitOperator()
		: base(PdfContentStreamOperatorType.SetMiterLimit)
	{
	}

	public PdfSetMiterLimitOperator(double m)
		: base(PdfContentStreamOperatorType.SetMiterLimit)
	{
		miterLimit = m;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[1] { miterLimit });
		base.ClearOutline(stream);
	}
}

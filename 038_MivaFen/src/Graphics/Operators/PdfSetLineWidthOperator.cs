/*
 * Holds the line width operand, exposed as W, with no range check. ClearOutline writes it as a
 * one-element array through Resource.ExtractWindow and then runs the base output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetLineWidthOperator : PdfContentStreamOperator
{
	private double lineWidth;

	public double W
	{
		get
		{
			return lineWidth;
		}
		set
		{
			lineWidth = value;
		}
	}

	public PdfSetLineWidthOperator()
		: base(PdfContentStreamOperatorType.SetLineWidth)
	{
	}

	public PdfSetLineWidthOperator(double w)
		: base(PdfContentStreamOperatorType.SetLineWidth)
	{
		lineWidth = w;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[1] { lineWidth });
		base.ClearOutline(stream);
	}
}

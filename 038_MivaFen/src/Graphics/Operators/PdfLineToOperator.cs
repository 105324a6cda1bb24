/*
 * Holds the end point of a line-to path operator. ClearOutline passes x then y as a two-element
 * array to Resource.ExtractWindow, then runs the base output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfLineToOperator : PdfContentStreamOperator
{
	private double x;

	private double y;

	public double X
	{
		get
		{
			return x;
		}
		set
		{
			x = value;
		}
	}

	public double Y
	{
		get
		{
			return y;
		}
		set
		{
			y = value;
		}
	}

	public PdfLineToOperator()
		: base(PdfContentStreamOperatorType.LineTo)
	{
	}

	public PdfLineToOperator(double x, double y)
		: base(PdfContentStreamOperatorType.LineTo)
	{
		this.x = x;
		this.y = y;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[2] { x, y });
		base.ClearOutline(stream);
	}
}

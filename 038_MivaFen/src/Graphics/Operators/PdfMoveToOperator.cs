/*
 * Holds the target point of a move-to path operator. The values are stored as given, and
 * ClearOutline writes x then y through Resource.ExtractWindow before the base output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfMoveToOperator : PdfContentStreamOperator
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

	public PdfMoveToOperator()
		: base(PdfContentStreamOperatorType.MoveTo)
	{
	}

	public PdfMoveToOperator(double x, double y)
		: base(PdfContentStreamOperatorType.MoveTo)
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

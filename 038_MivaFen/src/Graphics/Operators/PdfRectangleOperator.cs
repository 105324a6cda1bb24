/*
 * Holds the x, y, width and height operands of a rectangle operator. They are written in that
 * order as one four-element array through Resource.ExtractWindow, followed by the base output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfRectangleOperator : PdfContentStreamOperator
{
	private double x;

	private double y;

	/// <summary>
	/// No property or constructor checks the sign of width or height, so negative values are stored
	/// and written as given.
	/// </summary>
	private double width;

	private double height;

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

	public double Width
	{
		get
		{
			return width;
		}
		set
		{
			width = value;
		}
	}

	public double Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}

	public PdfRectangleOperator()
		: base(PdfContentStreamOperatorType.Rectangle)
	{
	}

	public PdfRectangleOperator(double x, double y, double width, double height)
		: base(PdfContentStreamOperatorType.Rectangle)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[4] { x, y, width, height });
		base.ClearOutline(stream);
	}
}

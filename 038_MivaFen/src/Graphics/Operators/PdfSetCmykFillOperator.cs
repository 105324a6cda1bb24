/*
 * Holds the four components of a CMYK fill color, each clamped into the range 0 to 1 by its
 * setter. They are written in c, m, y, k order through Resource.ExtractWindow before the base
 * output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetCmykFillOperator : PdfContentStreamOperator
{
	private double c;

	private double m;

	private double y;

	private double k;

	public double C
	{
		get
		{
			return c;
		}
		set
		{
			c = ((value < 0.0) ? 0.0 : (value = ((value > 1.0) ? 1.0 : value)));
		}
	}

	public double M
	{
		get
		{
			return m;
		}
		set
		{
			m = ((value < 0.0) ? 0.0 : (value = ((value > 1.0) ? 1.0 : value)));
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
			y = ((value < 0.0) ? 0.0 : ((!(value > 1.0)) ? value : 1.0));
		}
	}

	public double K
	{
		get
		{
			return k;
		}
		set
		{
			k = ((value < 0.0) ? 0.0 : (value = ((value > 1.0) ? 1.0 : value)));
		}
	}

	public PdfSetCmykFillOperator()
		: base(PdfContentStreamOperatorType.SetCmykFill)
	{
	}

	public PdfSetCmykFillOperator(double c, double m, double y, double k)
		: base(PdfContentStreamOperatorType.SetCmykFill)
	{
		// The constructor assigns through the setters, so its arguments are clamped too; for
		// example, (1.5, -0.2, 0.3, 0) is stored as (1, 0, 0.3, 0).
		C = c;
		M = m;
		Y = y;
		K = k;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[4] { c, m, y, k });
		base.ClearOutline(stream);
	}
}

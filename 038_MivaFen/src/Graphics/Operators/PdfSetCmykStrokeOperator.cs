/*
 * Holds the four components of a CMYK stroke color. Apart from the operator type passed to the
 * base, it matches the fill variant: each setter clamps into 0 to 1, and output follows c, m, y, k
 * order.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetCmykStrokeOperator : PdfContentStreamOperator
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
			// Values below 0 become 0 and values above 1 become 1, so 1.2 is stored as 1 while 0.4
			// is kept.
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
			y = ((value < 0.0) ? 0.0 : (value = ((value > 1.0) ? 1.0 : value)));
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

	public PdfSetCmykStrokeOperator()
		: base(PdfContentStreamOperatorType.SetCmykStroke)
	{
	}

	public PdfSetCmykStrokeOperator(double c, double m, double y, double k)
		: base(PdfContentStreamOperatorType.SetCmykStroke)
	{
		// Assigning through the properties applies the clamp to the constructor arguments as well.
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

/*
 * Holds a dash array and a dash phase for the set-line-dash-pattern operator. Neither value is
 * validated, and a null array is allowed.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetLineDashPatternOperator : PdfContentStreamOperator
{
	private double[] dashArray;

	private double dashPhase;

	public double[] DashArray
	{
		get
		{
			return dashArray;
		}
		set
		{
			dashArray = value;
		}
	}

	public double DashPhase
	{
		get
		{
			return dashPhase;
		}
		set
		{
			dashPhase = value;
		}
	}

	public PdfSetLineDashPatternOperator()
		: base(PdfContentStreamOperatorType.SetLineDashPattern)
	{
	}

	public PdfSetLineDashPatternOperator(double[] dashArray, double dashPhase)
		: base(PdfContentStreamOperatorType.SetLineDashPattern)
	{
		this.dashArray = dashArray;
		this.dashPhase = dashPhase;
	}

	internal override void ClearOutline(Stream stream)
	{
		// The array is framed by '[' and ']' bytes, followed by a space and the phase. With a null
		// array only the brackets are written. For example, dashArray {3, 2} with phase 0 passes
		// {3, 2} inside the brackets and then {0}.
		stream.WriteByte(91);
		if (dashArray != null)
		{
			Resource.ExtractWindow(stream, dashArray);
		}
		stream.WriteByte(93);
		stream.WriteByte(32);
		Resource.ExtractWindow(stream, new double[1] { dashPhase });
		base.ClearOutline(stream);
	}
}

/*
 * Holds the gray level of a fill color, clamped by the G setter into 0 to 1, so -0.5 becomes 0.
 * The constructor assigns through G, so its argument is clamped too.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetGrayFillOperator : PdfContentStreamOperator
{
	private double gray;

	public double G
	{
		get
		{
			return gray;
		}
		set
		{
			gray = ((value < 0.0) ? 0.0 : (value = ((value > 1.0) ? 1.0 : value)));
		}
	}

	public PdfSetGrayFillOperator()
		: base(PdfContentStreamOperatorType.SetGrayFill)
	{
	}

	public PdfSetGrayFillOperator(double g)
		: base(PdfContentStreamOperatorType.SetGrayFill)
	{
		G = g;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[1] { gray });
		base.ClearOutline(stream);
	}
}

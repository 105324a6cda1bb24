/*
 * Holds the gray level of a stroke color. As in the fill variant, both the G setter and the
 * constructor clamp it into 0 to 1, and ClearOutline writes it as a one-element array.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetGrayStrokeOperator : PdfContentStreamOperator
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

	public PdfSetGrayStrokeOperator()
		: base(PdfContentStreamOperatorType.SetGrayStroke)
	{
	}

	public PdfSetGrayStrokeOperator(double g)
		: base(PdfContentStreamOperatorType.SetGrayStroke)
	{
		G = g;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.ExtractWindow(stream, new double[1] { gray });
		base.ClearOutline(stream);
	}
}

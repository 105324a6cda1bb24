/*
 * Holds the operands of the set-fill-color-N operator: an optional array of color components and
 * an optional pattern name. Either may be null, since neither setter nor constructor checks them.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetFillColorNOperator : PdfContentStreamOperator
{
	private double[] colorComponents;

	private PdfCosName patternId;

	public double[] ColorComponents
	{
		get
		{
			return colorComponents;
		}
		set
		{
			colorComponents = value;
		}
	}

	public PdfCosName PatternID
	{
		get
		{
			return patternId;
		}
		set
		{
			patternId = value;
		}
	}

	public PdfSetFillColorNOperator()
		: base(PdfContentStreamOperatorType.SetFillColorN)
	{
	}

	public PdfSetFillColorNOperator(double[] colorComponents, PdfCosName patternID)
		: base(PdfContentStreamOperatorType.SetFillColorN)
	{
		this.colorComponents = colorComponents;
		patternId = patternID;
	}

	/// <summary>
	/// Components go out first, then the pattern name followed by a space byte. The base output
	/// always runs, even when both operands are null.
	/// </summary>
	internal override void ClearOutline(Stream stream)
	{
		if (colorComponents != null)
		{
			Resource.ExtractWindow(stream, colorComponents);
		}
		if (patternId != null)
		{
			Resource.DetachQueue(stream, patternId.Value);
			stream.WriteByte(32);
		}
		base.ClearOutline(stream);
	}
}

/*
 * Holds the line cap style of the set-line-cap operator. ClearOutline converts the enum to its
 * integer value, puts it in a one-element long array for Resource.JoinPlugin, then runs the base
 * output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetLineCapOperator : PdfContentStreamOperator
{
	private PdfLineCap lineCap;

	public PdfLineCap LineCap
	{
		get
		{
			return lineCap;
		}
		set
		{
			lineCap = value;
		}
	}

	public PdfSetLineCapOperator()
		: base(PdfContentStreamOperatorType.SetLineCap)
	{
	}

	public PdfSetLineCapOperator(PdfLineCap lineCap)
		: base(PdfContentStreamOperatorType.SetLineCap)
	{
		this.lineCap = lineCap;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.JoinPlugin(stream, new long[1] { (int)lineCap });
		base.ClearOutline(stream);
	}
}

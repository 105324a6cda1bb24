/*
 * Holds the line join style of the set-line-join operator. Like the line cap operator, it writes
 * the integer enum value in a one-element long array through Resource.JoinPlugin, then the base
 * output.
 */
using System.IO;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics.Operators;

public class PdfSetLineJoinOperator : PdfContentStreamOperator
{
	private PdfLineJoin lineJoin;

	public PdfLineJoin LineJoin
	{
		get
		{
			return lineJoin;
		}
		set
		{
			lineJoin = value;
		}
	}

	public PdfSetLineJoinOperator()
		: base(PdfContentStreamOperatorType.SetLineJoin)
	{
	}

	public PdfSetLineJoinOperator(PdfLineJoin lineJoin)
		: base(PdfContentStreamOperatorType.SetLineJoin)
	{
		this.lineJoin = lineJoin;
	}

	internal override void ClearOutline(Stream stream)
	{
		Resource.JoinPlugin(stream, new long[1] { (int)lineJoin });
		base.ClearOutline(stream);
	}
}

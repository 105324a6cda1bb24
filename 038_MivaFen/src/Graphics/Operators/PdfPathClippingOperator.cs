/*
 * Pairs a clipping operator, whose exact type the caller supplies, with an optional path visual
 * object. The public constructor leaves Path null; only the internal one can set it.
 */
using MivaFen.Content;

namespace MivaFen.Graphics.Operators;

public class PdfPathClippingOperator : PdfContentStreamOperator
{
	private PdfPathVisualObject path;

	public PdfPathVisualObject Path => path;

	public PdfPathClippingOperator(PdfContentStreamOperatorType operatorType)
		: this(operatorType, null)
	{
	}

	internal PdfPathClippingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject pathVisualObject)
		: base(operatorType)
	{
		path = pathVisualObject;
	}
}

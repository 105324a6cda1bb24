/*
 * Pairs a path-painting operator of a caller-chosen type with the path visual object it paints.
 * That object is null unless the internal constructor supplied it, and the class adds no output of
 * its own.
 */
using MivaFen.Content;

namespace MivaFen.Graphics.Operators;

public class PdfPathPaintingOperator : PdfContentStreamOperator
{
	private PdfPathVisualObject pathVisualObject;

	public PdfPathVisualObject PathVisualObject => pathVisualObject;

	public PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType)
		: this(operatorType, null)
	{
	}

	internal PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject pathVisualObject)
		: base(operatorType)
	{
		this.pathVisualObject = pathVisualObject;
	}
}

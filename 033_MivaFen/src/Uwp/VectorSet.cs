/*
 * A PdfCosNumber whose HideComponent override does nothing.
 */
namespace MivaFen.Uwp
{
	using Graphics;
	using Core.Cos;

	internal class VectorSet : PdfCosNumber
	{
		internal VectorSet(double value) : base(value)
		{
		}

		internal override void HideComponent(NodeEditor editor, long offset)
		{
		}

	}
}

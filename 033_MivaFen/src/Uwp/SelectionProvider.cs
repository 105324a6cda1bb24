/*
 * A PDF number whose SelectView writes nothing, so it produces no output.
 */
using MivaFen.Core.Cos;
namespace MivaFen.Uwp
{
	internal class SelectionProvider : PdfCosNumber
	{
		internal SelectionProvider(double versionID)
			: base(versionID)
		{
		}
		internal override void SelectView(GroupSet versionID, long lastData)
		{
		}
	}
}

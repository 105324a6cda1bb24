/*
 * A PDF name whose SelectView writes nothing, so it produces no output.
 */
using MivaFen.Core.Cos;
namespace MivaFen.Uwp
{
	internal class ReferenceCollection : PdfCosName
	{
		internal ReferenceCollection(string versionID)
			: base(versionID)
		{
		}
		internal override void SelectView(GroupSet versionID, long lastData)
		{
		}
	}
}

/*
 * A PDF name written as its raw Value, without the TeltanexQueue.HideRegistry conversion that
 * PdfCosName applies.
 */
using MivaFen.Core.Cos;
namespace MivaFen.Uwp
{
	internal class TemplateHelper : PdfCosName
	{
		public TemplateHelper(string versionID)
			: base(versionID)
		{
		}
		internal override void SelectView(GroupSet versionID, long lastData)
		{
			ControlFactory.UnregisterClient(versionID.RemoveProject, base.Value);
		}
	}
}

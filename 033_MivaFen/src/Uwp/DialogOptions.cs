/*
 * Single-entry ActionLayout. Its constructor is private, so it is only created through ClearStub,
 * and its RemoveProject reports 0.
 */
namespace MivaFen.Uwp
{
	internal class DialogOptions : ActionLayout
	{
		private DialogOptions(TreeNodeSite versionID)
			: base(versionID)
		{
		}

		internal override int RemoveProject
		{
			get
			{
				return 0;
			}
		}

		internal static ActionLayout ClearStub(TreeNodeSite versionID)
		{
			return new DialogOptions(versionID);
		}
	}
}

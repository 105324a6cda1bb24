/*
 * Emits one template for the current item when its CheckCommand is found in the owner's
 * DeployPartition. With ListToolbox 1 the owner is cast to Bookmark and its single
 * UncheckAssistant is used. With ListToolbox 2 the owner is cast to ServerStream and the found
 * index selects from GenerateCondition. Both write into the HideDockingPane slot at BuildNetwork
 * and then advance BuildNetwork by one.
 */
using MivaFen;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Mono
{
	internal class ProjectInvoker : WindowInvoker
	{
		private OutlineFactory wrapper;

		internal ProjectInvoker (OutlineFactory wrapper) : base (BookmarkList.ProcessBookmark (82221))
		{
			this.wrapper = wrapper;
		}

		public override bool DisposeSelection (OutlineEventArgs wrapper)
		{
			FormScope batchBuildTemplate = wrapper.BatchBuildTemplate;
			int num = this.wrapper.DeployPartition.BuildReference (batchBuildTemplate.TestMenuItem ().CheckCommand);
			if (num == -1) {
				return false;
			}
			if (this.wrapper.ListToolbox == 1) {
				return this.IncreaseEmulator (wrapper);
			}
			if (this.wrapper.ListToolbox == 2) {
				return this.CheckCommand (wrapper, num);
			}
			return false;
		}

		private bool IncreaseEmulator (OutlineEventArgs wrapper)
		{
			FormScope batchBuildTemplate = wrapper.BatchBuildTemplate;
			Teltanex teltanex = ((Bookmark)(object)this.wrapper).UncheckAssistant;
			// The return value of RebuildXmlFile is stored but not consulted. The position
			// advances and true is returned whatever it reports.
			bool flag = BookmarkStream.RebuildXmlFile (wrapper, teltanex, batchBuildTemplate.HideDockingPane [batchBuildTemplate.BuildNetwork]);
			batchBuildTemplate.BuildNetwork++;
			return true;
		}

		private bool CheckCommand (OutlineEventArgs wrapper, int pathEnabled)
		{
			FormScope batchBuildTemplate = wrapper.BatchBuildTemplate;
			ServerStream serverStream = (ServerStream)(object)this.wrapper;
			// The index comes from DeployPartition, so it is checked against GenerateCondition's
			// length before use.
			if (pathEnabled >= serverStream.GenerateCondition.Length) {
				return false;
			}
			Teltanex teltanex = serverStream.GenerateCondition [pathEnabled];
			BookmarkStream.RebuildXmlFile (wrapper, teltanex, batchBuildTemplate.HideDockingPane [batchBuildTemplate.BuildNetwork]);
			batchBuildTemplate.BuildNetwork++;
			return true;
		}
	}
}

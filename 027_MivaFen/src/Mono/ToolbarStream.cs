/*
 * Tries the current item's ControlStream candidates in order through the base SplitLine, returning
 * true at the first success. The candidate list is chosen by looking up CheckCommand in
 * DeployPartition. It returns false when the lookup fails or the index is beyond EnableAction.
 */
using MivaFen;

namespace MivaFen.Mono
{
	internal class ToolbarStream : AspectStream
	{
		private AssistantManager sessionSet;
		internal ToolbarStream(AssistantManager wrapper)
		{
			sessionSet = wrapper;
		}
		public override bool DisposeSelection(OutlineEventArgs wrapper)
		{
			int num = sessionSet.DeployPartition.BuildReference(wrapper.BatchBuildTemplate.TestMenuItem().CheckCommand);
			if (num == -1)
			{
				return false;
			}
			DirectoryDictionary.DomainManager domainManager = new DirectoryDictionary.DomainManager();
			// The same DomainManager instance fills three of the scope's slots, so all three share
			// its state during the SplitLine calls.
			DirectoryScope previousVersion = new DirectoryScope(domainManager, null, domainManager, null, domainManager, null);
			if (num >= sessionSet.EnableAction.Length)
			{
				return false;
			}
			ControlStream[] array = sessionSet.EnableAction[num];
			return this.InsertStore(array, wrapper, previousVersion);
		}
		private bool InsertStore(ControlStream[] wrapper, OutlineEventArgs pathEnabled, DirectoryScope sessionSet)
		{
			for (int i = 0; i < wrapper.Length; i++)
			{
				// Each candidate supplies its RegisterPackage, DisableControl and DisposeClient
				// arrays with their own lengths, plus InsertActivity, and the same scope is reused
				// for every candidate.
				if (base.SplitLine(pathEnabled, wrapper[i].RegisterPackage.Length, wrapper[i].RegisterPackage, 0, wrapper[i].DisableControl, wrapper[i].DisableControl.Length, wrapper[i].DisposeClient, wrapper[i].DisposeClient.Length, wrapper[i].InsertActivity, sessionSet))
				{
					return true;
				}
			}
			return false;
		}
	}
}

/*
 * Dispatches on the AllocateDirectory value of its PathOptions. Values 1, 2 and 3 each cast the
 * options to a different type and build DirectorySettings with a different matcher in the third
 * slot. Any other value declines. All three paths end in ReduceMenu, which matches with
 * AspectList.BatchBuildTemplate into the shared urlHandle buffer. On success ReduceMenu calls
 * BuildSolution and then ViewResolver.NavigateConnection.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class NodeToken : FileStack
	{
		PathOptions currentCategory;

		/// <summary>
		/// ReduceMenu reuses this buffer on every call: BatchBuildTemplate fills it and
		/// NavigateConnection shifts it in place. Calls on one instance therefore must not overlap.
		/// </summary>
		protected int[] urlHandle = new int[64];

		internal NodeToken(PathOptions addressInstance)
		{
			currentCategory = addressInstance;
		}

		public override bool PrintDockingPane(PageCollection addressInstance)
		{
			switch (currentCategory.AllocateDirectory)
			{
				case 1:
					return PrintActivity(addressInstance, (MethodLayout)currentCategory);

				case 2:
					return TestStub(addressInstance, (TreeNodeLayout)currentCategory);

				case 3:
					return BuildConnection(addressInstance, (ToolbarTree)currentCategory);

				default:
					return false;

			}
		}

		private bool PrintActivity(PageCollection addressInstance, MethodLayout queryHeader)
		{
			int index = queryHeader.ShowFile.SortLine(addressInstance.NavigateConnection.ShowAspect().TestStub);

			if (index == -1)
				return false;

			ResourceQueue[] queues = queryHeader.DisableTreeNode[index];
			// For this case only the third slot, a DeploymentSerializer, is set.
			DirectorySettings cache = new DirectorySettings(null, null, new AspectList.DeploymentSerializer(), null, null, null);
			return CloseResource(queues, addressInstance, cache);
		}

		private bool CloseResource(ResourceQueue[] addressInstance, PageCollection queryHeader, DirectorySettings currentCategory)
		{
			bool found = false;
			for (int i = 0; i < addressInstance.Length; i++)
			{
				if (ProcessMenu(addressInstance[i], queryHeader, currentCategory))
				{
					return true;
				}
			}
			// found is never set, so the result is false whenever no queue applies.
			return found;
		}

		private bool ProcessMenu(ResourceQueue addressInstance, PageCollection queryHeader, DirectorySettings currentCategory)
		{
			return ReduceMenu(queryHeader, addressInstance.ClearProcess.Length, addressInstance.ClearProcess, 0, addressInstance.BatchBuildMemory, currentCategory);
		}

		private bool TestStub(PageCollection addressInstance, TreeNodeLayout queryHeader)
		{
			if (!currentCategory.AllocateStore(addressInstance.NavigateConnection.ShowAspect().TestStub))
				return false;

			ActivatorList listSolution = queryHeader.EditWindow;

			// The element's class under EditWindow picks the queue list. The same table becomes
			// the matcher's context, so CommandCollection compares classes against it.
			int index = listSolution.ViewTemplate(addressInstance.NavigateConnection.ShowAspect().TestStub);

			ResourceQueue[] queues = queryHeader.DisableTreeNode[index];
			DirectorySettings cache = new DirectorySettings(null, null, new ViewResolver.CommandCollection(), listSolution, null, null);
			return CloseResource(queues, addressInstance, cache);
		}

		private bool BuildConnection(PageCollection addressInstance, ToolbarTree queryHeader)
		{
			// Only DeployProject[0] is tested here. The remaining tables are matched by ReduceMenu
			// starting at offset 1.
			if (queryHeader.DeployProject[0].SortLine(addressInstance.NavigateConnection.ShowAspect().TestStub) == -1)
				return false;

			int[] memory = queryHeader.BatchBuildMemory;
			ViewResolver.DriveScope symSet = new ViewResolver.DriveScope(queryHeader.DeployProject);
			DirectorySettings cache = new DirectorySettings(null, null, symSet, symSet.JoinPlugin, null, null);
			// JoinPlugin is the identity array, so position i is tested against DeployProject[i].
			// For example, three tables give a count of 2 starting at offset 1.
			return ReduceMenu(addressInstance, queryHeader.DeployProject.Length - 1, symSet.JoinPlugin, 1, memory, cache);
		}

		private bool ReduceMenu(PageCollection addressInstance,
			int queryHeader, int[] currentCategory, int urlHandle,
			int[] lockHeader, DirectorySettings parentManager)
		{
			int lastNode = 0;

			if (AspectList.BatchBuildTemplate(addressInstance, queryHeader, currentCategory, urlHandle, parentManager.ProcessLine, parentManager.BuildActivity, ref lastNode, this.urlHandle, null))
			{
				addressInstance.NavigateConnection.BuildSolution(addressInstance.NavigateConnection.ListSelection, lastNode);
				// queryHeader + 1 counts the current element together with the matched followers.
				ViewResolver.NavigateConnection(addressInstance, queryHeader + 1, this.urlHandle, lockHeader, lastNode);
				return true;
			}

			// On failure, AttachOptions gets the current position and the lastNode reached.
			addressInstance.NavigateConnection.AttachOptions(addressInstance.NavigateConnection.ListSelection, lastNode);
			return false;
		}
	}
}

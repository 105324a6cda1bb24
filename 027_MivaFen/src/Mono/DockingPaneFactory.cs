/*
 * Attempts a match for the current item by picking one of three lookup strategies from the
 * settings object's ListToolbox value, and returns false for any other value. Each strategy finds
 * a table index for the current item's CheckCommand, builds a DirectoryScope from its own helper
 * objects, and funnels the work into UpdateNode. UpdateNode runs DirectoryDictionary.CloneAspect
 * and then either commits or rolls back the build position. The 64-int managerHeader buffer is
 * shared scratch space for every call on this instance.
 */
using MivaFen;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Mono
{
	internal class DockingPaneFactory : TextFileScope
	{
		private ViewSettings sessionSet;
		/// <summary>
		/// CloneAspect fills this buffer and AspectStream.BatchBuildTemplate reads it back in the
		/// same UpdateNode call. Concurrent calls on one instance would therefore share it.
		/// </summary>
		protected int[] managerHeader = new int[64];
		internal DockingPaneFactory(ViewSettings wrapper)
		{
			sessionSet = wrapper;
		}
		public override bool DisposeSelection(OutlineEventArgs wrapper)
		{
			// The settings object is cast through object to the type matching the case. If its
			// runtime type differs, the cast throws InvalidCastException instead of returning
			// false.
			switch (sessionSet.ListToolbox)
			{
			case 1:
				return this.IncreaseEmulator(wrapper, (DiskDesigner)(object)sessionSet);
			case 2:
				return this.CheckCommand(wrapper, (ConditionEventArgs)(object)sessionSet);
			case 3:
				return this.SelectSolution(wrapper, (EditorStream)(object)sessionSet);
			default:
				return false;
			}
		}
		private bool IncreaseEmulator(OutlineEventArgs wrapper, DiskDesigner pathEnabled)
		{
			int num = pathEnabled.DeployPartition.BuildReference(wrapper.BatchBuildTemplate.TestMenuItem().CheckCommand);
			if (num == -1)
			{
				return false;
			}
			DatabaseEventArgs[] availableValues = pathEnabled.JoinQueue[num];
			DirectoryScope previousVersion = new DirectoryScope(null, null, new DirectoryDictionary.DomainManager(), null, null, null);
			return this.InsertStore(availableValues, wrapper, previousVersion);
		}
		/// <summary>
		/// Tries each candidate in array order and stops at the first one whose UpdateNode
		/// succeeds. An empty array yields false.
		/// </summary>
		private bool InsertStore(DatabaseEventArgs[] wrapper, OutlineEventArgs pathEnabled, DirectoryScope sessionSet)
		{
			bool flag = false;
			for (int i = 0; i < wrapper.Length; i++)
			{
				if (this.ProcessRegistry(wrapper[i], pathEnabled, sessionSet))
				{
					return true;
				}
			}
			return flag;
		}
		private bool ProcessRegistry(DatabaseEventArgs wrapper, OutlineEventArgs pathEnabled, DirectoryScope sessionSet)
		{
			return this.UpdateNode(pathEnabled, wrapper.RegisterPackage.Length, wrapper.RegisterPackage, 0, wrapper.InsertActivity, sessionSet);
		}
		/// <summary>
		/// Rejects the item early when TestSelection fails. Otherwise it trusts SearchBookmark's
		/// index to address JoinQueue directly.
		/// </summary>
		private bool CheckCommand(OutlineEventArgs wrapper, ConditionEventArgs pathEnabled)
		{
			int checkCommand = wrapper.BatchBuildTemplate.TestMenuItem().CheckCommand;
			if (!sessionSet.TestSelection(checkCommand))
			{
				return false;
			}
			SelectionCollection searchPackage = pathEnabled.SearchPackage;
			int index = searchPackage.SearchBookmark(wrapper.BatchBuildTemplate.TestMenuItem().CheckCommand);
			DatabaseEventArgs[] availableValues = pathEnabled.JoinQueue[index];
			DirectoryScope previousVersion = new DirectoryScope(null, null, new AspectStream.ConfigTree(), searchPackage, null, null);
			return this.InsertStore(availableValues, wrapper, previousVersion);
		}
		private bool SelectSolution(OutlineEventArgs wrapper, EditorStream pathEnabled)
		{
			int checkCommand = wrapper.BatchBuildTemplate.TestMenuItem().CheckCommand;
			int num = pathEnabled.ConnectBookmark[0].BuildReference(checkCommand);
			if (num == -1)
			{
				return false;
			}
			int[] insertActivity = pathEnabled.InsertActivity;
			AspectStream.OutlineInvoker outlineInvoker = new AspectStream.OutlineInvoker(pathEnabled.ConnectBookmark);
			DirectoryScope previousVersion = new DirectoryScope(null, null, outlineInvoker, outlineInvoker.PublishTeltanex, null, null);
			// The count passed is ConnectBookmark.Length - 1 and the start offset is 1, where
			// ProcessRegistry passes the full length and 0.
			return this.UpdateNode(wrapper, pathEnabled.ConnectBookmark.Length - 1, outlineInvoker.PublishTeltanex, 1, insertActivity, previousVersion);
		}
		private bool UpdateNode(OutlineEventArgs wrapper, int pathEnabled, int[] sessionSet, int managerHeader, int[] previousSession, DirectoryScope previousVersion)
		{
			int num = 0;
			// num receives a count from CloneAspect by reference. That same count is handed to
			// SortActivator on success or to NavigateConnection on failure, so both paths adjust
			// the build by the amount CloneAspect reported.
			if (DirectoryDictionary.CloneAspect (wrapper, pathEnabled, sessionSet, managerHeader, previousVersion.SelectToolbox, previousVersion.FindConnection, ref num, this.managerHeader, null)) {
				wrapper.BatchBuildTemplate.SortActivator (wrapper.BatchBuildTemplate.BuildNetwork, num);
				AspectStream.BatchBuildTemplate (wrapper, pathEnabled + 1, this.managerHeader, previousSession, num);
				return true;
			}
			wrapper.BatchBuildTemplate.NavigateConnection (wrapper.BatchBuildTemplate.BuildNetwork, num);
			return false;
		}
	}
}

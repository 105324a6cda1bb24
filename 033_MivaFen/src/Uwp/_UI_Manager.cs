/*
 * Handlers that test the item at the current position of a WindowLoader sequence against index
 * tables and, on a match, replace it, drop it, expand it or run a context match over neighboring
 * positions. MenuItemAttribute builds one handler per ProjectContext entry, chosen by its kind,
 * and tries them in order until one reports true. SaveIcon works on a WindowLoader and
 * DeleteNetwork on an AssistantManager. Project supplies the shared context path: match the input
 * run, check what follows it, check what precedes it, then remap the recorded positions after
 * nested actions change the length. The remaining classes hold state, such as per-value records
 * decoded from an int array and a stack with a capped depth.
 */
using System;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Matches the current item through LoadComponent. It then finds the nearest earlier item for
	/// which OrderDevice.QuoteResource gives 0, matches that item through PrintStore, and hands
	/// both indices to ViewSettings.DeployAddin.
	/// </summary>
	internal class SymbolQueue : FunctionStream
	{
		private DomainSet activeCategory;

		internal SymbolQueue(DomainSet activeCategory)
			: base("MarkToLigatureAttachment")
		{
			this.activeCategory = activeCategory;
		}

		/// <summary>
		/// Returns false at once when the current item is not in LoadComponent; otherwise the
		/// result comes from ViewSettings.DeployAddin, or is false after a SearchSelection call
		/// over the scanned span.
		/// </summary>
		public override bool SaveIcon(WindowLoader activeCategory)
		{
			ToolbarQueue toolbarQueue = activeCategory.UpdateFile;
			int num = this.activeCategory.LoadComponent.UnregisterToolbar(toolbarQueue.ViewFunction().UncheckNetwork);
			if (num < 0)
			{
				return false;
			}
			DomainTree registerService = activeCategory.OrderDevice;
			registerService.JoinToolbox(8);
			// ChangeView and OrderReference cache how far the previous call scanned and what it
			// found; a cached position past the current one (ClearControl) is stale, so both are
			// cleared.
			if (activeCategory.ChangeView > toolbarQueue.ClearControl)
			{
				activeCategory.ChangeView = 0;
				activeCategory.OrderReference = -1;
			}
			// Scans backward only over positions not covered by the cache. With ChangeView 2 and
			// ClearControl 5 it tests indices 4, 3 and 2 and keeps the first whose QuoteResource
			// is 0. If none qualifies, the earlier cached OrderReference stays in use.
			for (int num2 = toolbarQueue.ClearControl; num2 > activeCategory.ChangeView; num2--)
			{
				if ((int)registerService.QuoteResource(toolbarQueue.ChangeView[num2 - 1]) == 0)
				{
					activeCategory.OrderReference = num2 - 1;
					break;
				}
			}
			// Marks the scan complete up to the current position, so a later call at a later
			// position tests only the new items.
			activeCategory.ChangeView = toolbarQueue.ClearControl;
			if (activeCategory.OrderReference == -1)
			{
				// With no qualifying earlier item, SearchSelection gets the span from 0 through
				// the current position before the call fails.
				toolbarQueue.SearchSelection(0, toolbarQueue.ClearControl + 1);
				return false;
			}
			int num3 = activeCategory.OrderReference;
			int num4 = this.activeCategory.PrintStore.UnregisterToolbar(toolbarQueue.ChangeView[num3].UncheckNetwork);
			if (num4 == -1)
			{
				toolbarQueue.SearchSelection(num3, toolbarQueue.ClearControl + 1);
				return false;
			}
			int num5 = this.activeCategory.SelectWindow[num4].Length;
			// An entry of length zero leaves nothing to pick, so it fails the same way as a
			// missing index.
			if (num5 == 0)
			{
				toolbarQueue.SearchSelection(num3, toolbarQueue.ClearControl + 1);
				return false;
			}
			int num7;
			int num6 = toolbarQueue.ChangeView[num3].SearchResource();
			int num8 = toolbarQueue.ViewFunction().SearchResource();
			int num9 = toolbarQueue.ViewFunction().FindAction();
			// If both items report the same nonzero SearchResource value and the current item's
			// FindAction is positive, FindAction caps the index: length 3 with FindAction 2 gives
			// num7 = 1 instead of 2. Otherwise the last entry, length minus 1, is used.
			if (num6 != 0 && num6 == num8 && num9 > 0)
			{
				num7 = Math.Min(num5, toolbarQueue.ViewFunction().FindAction()) - 1;
			}
			else
			{
				num7 = num5 - 1;
			}
			// num is the current item's LoadComponent index; it picks the CloneAddin entry whose
			// SearchSymbol goes into DeleteActivator along with num4 and num7.
			TreeNodeStream treeNodeStream = this.activeCategory.CloneAddin[num];
			int num10 = treeNodeStream.SearchSymbol;
			ConfigFactory routeService = this.activeCategory.DeleteActivator(num4, num7, num10);
			return ViewSettings.DeployAddin(activeCategory, treeNodeStream, routeService, this.activeCategory.AddRegistry, num3);
		}
	}
	/// <summary>
	/// Shared base for the three handler kinds built by BatchBuildComponent; SearchPlugin runs the
	/// forward and backward context checks and remaps recorded positions through UpdateFile.
	/// </summary>
	internal class Project : XmlFileList
	{
		/// <summary>
		/// Scratch buffer of 64 positions filled by DriveResolver.BuildActivator and remapped by
		/// UpdateFile; its size is the limit UpdateFile checks before growing the list.
		/// </summary>
		protected int[] idToken = new int[64];

		public Project()
		{
		}

		/// <summary>
		/// Picks the subclass from ExitNode; any other value returns null.
		/// </summary>
		internal static Project BatchBuildComponent(AddinLoader activeCategory)
		{
			Project result = null;
			switch (activeCategory.ExitNode)
			{
			case ProjectNode.BatchBuildProject:
				result = new DeviceSet((EmulatorSettings)(object)activeCategory);
				break;
			case ProjectNode.DisconnectProject:
				result = new ResourceManager((ConditionProvider)(object)activeCategory);
				break;
			case ProjectNode.UpdateComponent:
				result = new FileManager((AssemblySite)(object)activeCategory);
				break;
			}
			return result;
		}

		/// <summary>
		/// Delegates to DriveResolver.SearchPlugin only when CopyImage is false or both extra
		/// counts are zero; otherwise it reports no match.
		/// </summary>
		protected bool OrderPage(AssistantManager activeCategory, int nextLine, int[] manager, int idToken, int userDataToken, int lastReason, int[] captionMap, ComponentEventArgs idAvailable)
		{
			if (!activeCategory.CopyImage || (userDataToken == 0 && lastReason == 0))
			{
				return DriveResolver.SearchPlugin(activeCategory, nextLine, manager, idToken, idAvailable.JoinToolbox, idAvailable.CopyImage);
			}
			return false;
		}

		/// <summary>
		/// Order matters: the input run is matched first, giving its end num2. The following run is
		/// then matched forward from num2 - 1, and the preceding run backward from ConnectAspect.
		/// Each failure passes the furthest positions reached to ReplaceDirectory or
		/// SearchSelection and returns false. Only full success calls EnableRegistry and then
		/// UpdateFile with the positions recorded in this.idToken.
		/// </summary>
		protected bool SearchPlugin(WindowLoader activeCategory, int nextLine, int[] manager, int idToken, int[] userDataToken, int lastReason, int[] captionMap, int idAvailable, int[] managerHandle, ComponentEventArgs generatorHeader)
		{
			int num = activeCategory.UpdateFile.ClearControl;
			int num2 = 0;
			// The middle clause copies num2 into num as a side effect, so num holds the input end
			// when the forward check starts; an end of zero stops here.
			if (!DriveResolver.BuildActivator(activeCategory, nextLine, manager, idToken, generatorHeader.JoinToolbox, generatorHeader.CopyImage, ref num2, this.idToken, null) || (num = num2) == 0 || !BuildActivator(activeCategory, generatorHeader, captionMap, idAvailable, num2, ref num))
			{
				activeCategory.UpdateFile.ReplaceDirectory(activeCategory.UpdateFile.ClearControl, num);
				return false;
			}
			int num3 = activeCategory.UpdateFile.ConnectAspect;
			if (!CopyImage(activeCategory, generatorHeader, userDataToken, lastReason, ref num3))
			{
				activeCategory.UpdateFile.SearchSelection(num3, num);
				return false;
			}
			activeCategory.UpdateFile.EnableRegistry(num3, num);
			// UpdateFile is told to adjust nextLine + 1 entries of this.idToken, using num2 as the
			// untranslated end.
			UpdateFile(activeCategory, nextLine + 1, this.idToken, managerHandle, num2);
			return true;
		}

		protected virtual DriveResolver.ActivatorManager NavigateEditor()
		{
			return null;
		}

		protected virtual DriveResolver.ActivatorManager FreeQueue()
		{
			return null;
		}

		protected virtual DriveResolver.ActivatorManager JoinToolbox()
		{
			return null;
		}

		/// <summary>
		/// Steps registerService forward idToken times from userDataToken - 1, checking each step
		/// against the ComponentEventArgs pair and the manager sequence. On success lastReason is
		/// one past the last matched position; on failure it is the value the failing step wrote
		/// into array[0]. With idToken 0 the loop is skipped and lastReason is FreeQueue + 1 right
		/// after setup.
		/// </summary>
		protected bool BuildActivator(WindowLoader activeCategory, ComponentEventArgs nextLine, int[] manager, int idToken, int userDataToken, ref int lastReason)
		{
			DomainTree registerService = activeCategory.SelectEmulator;
			registerService.ExtractSelection(userDataToken - 1);
			registerService.CopyImage(nextLine.CheckEmulator, nextLine.ExtractSelection);
			registerService.CheckEmulator(manager, 0);
			int[] array = new int[1];
			for (int i = 0; i < idToken; i++)
			{
				if (!registerService.BatchBuildComponent(array))
				{
					lastReason = array[0];
					return false;
				}
			}
			lastReason = registerService.FreeQueue + 1;
			return true;
		}

		/// <summary>
		/// Same walk as BuildActivator, but it starts at UpdateFile.EnablePane, uses the
		/// NavigateEditor and FreeQueue pair, calls OrderPage for each step, and returns FreeQueue
		/// itself without the + 1.
		/// </summary>
		protected virtual bool CopyImage(WindowLoader activeCategory, ComponentEventArgs nextLine, int[] manager, int idToken, ref int userDataToken)
		{
			DomainTree registerService = activeCategory.SelectEmulator;
			registerService.ExtractSelection(activeCategory.UpdateFile.EnablePane);
			registerService.CopyImage(nextLine.NavigateEditor, nextLine.FreeQueue);
			registerService.CheckEmulator(manager, 0);
			int[] array = new int[1];
			for (int i = 0; i < idToken; i++)
			{
				if (!registerService.OrderPage(array))
				{
					userDataToken = array[0];
					return false;
				}
			}
			userDataToken = registerService.FreeQueue;
			return true;
		}

		/// <summary>
		/// Rebases the first nextLine recorded positions in manager by EnablePane - ClearControl.
		/// For each pair in idToken, it then runs the action named by the second value at the
		/// position named by the first, and shifts later positions by however much EnablePane +
		/// SortOptions changed. num2 tracks the translated end of the match.
		/// </summary>
		internal static void UpdateFile(WindowLoader activeCategory, int nextLine, int[] manager, int[] idToken, int userDataToken)
		{
			ToolbarQueue updateFile = activeCategory.UpdateFile;
			int num = updateFile.EnablePane;
			int num2 = num + userDataToken - updateFile.ClearControl;
			// Example: EnablePane 5, ClearControl 3 and userDataToken 7 give num3 = 2 and num2 =
			// 9.
			int num3 = num - updateFile.ClearControl;
			for (int i = 0; i < nextLine; i++)
			{
				manager[i] += num3;
			}
			for (int j = 0; j < idToken.Length; j += 2)
			{
				// Each pair keeps a position index and an action number in the low 16 bits of two
				// consecutive entries; an index at or past nextLine is skipped.
				int num4 = idToken[j] & 0xFFFF;
				if (num4 >= nextLine)
				{
					continue;
				}
				// num5 is the total before the action; a recorded position at or past it is out of
				// range, so the pair is skipped.
				int num5 = updateFile.EnablePane + updateFile.SortOptions;
				if (manager[num4] >= num5)
				{
					continue;
				}
				// A false FindAction ends the whole loop, not just this pair.
				if (!updateFile.FindAction(manager[num4]))
				{
					break;
				}
				if (!activeCategory.DeployGroup(idToken[j + 1] & 0xFFFF))
				{
					continue;
				}
				// num6 is the change in EnablePane + SortOptions caused by DeployGroup; with no
				// change nothing has to move.
				int num6 = updateFile.EnablePane + updateFile.SortOptions - num5;
				if (num6 == 0)
				{
					continue;
				}
				num2 += num6;
				// The end may not fall below the acted-on position; if shrinking would put it
				// there, num6 is widened by the gap and num2 is pinned to manager[num4].
				if (num2 < manager[num4])
				{
					num6 += manager[num4] - num2;
					num2 = manager[num4];
				}
				int num7 = num4 + 1;
				if (num6 > 0)
				{
					// Growth is refused when it would push the count past the 64 slots of the
					// buffer.
					if (num6 + nextLine > 64)
					{
						break;
					}
				}
				else
				{
					// Shrinking removes at most the entries after num4; num7 moves right, past the
					// entries being removed.
					num6 = Math.Max(num6, num7 - nextLine);
					num7 -= num6;
				}
				// Moves the tail by num6 slots; Array.Copy is safe for overlapping ranges, so no
				// entry is overwritten before it is copied in either direction.
				Array.Copy(manager, num7, manager, num7 + num6, nextLine - num7);
				num7 += num6;
				nextLine += num6;
				// Growth trace: nextLine 3, manager [10,11,12], num4 0, num6 2. The copy gives
				// [10,11,12,11,12]. Indices 1 and 2 are refilled as 11 and 12, and the tail gets
				// +2, ending at [10,11,12,13,14] with nextLine 5.
				for (int k = num4 + 1; k < num7; k++)
				{
					manager[k] = manager[k - 1] + 1;
				}
				// Later positions move by num6. Shrink trace: [10,11,12,13] with num4 0 and num6
				// -2 becomes [10,13,12,13] after the copy, then [10,11] with nextLine 2.
				while (num7 < nextLine)
				{
					manager[num7] += num6;
					num7++;
				}
			}
			bool flag = updateFile.FindAction(num2);
		}

		/// <summary>
		/// Matches position i against the i-th ToolbarContext table; the identity array exposed by
		/// DisconnectProject supplies those indices.
		/// </summary>
		internal class BuilderLayout : DriveResolver.ActivatorManager
		{
			private ToolbarContext[] activeCategory;

			private int[] nextLine;

			internal int[] DisconnectProject => nextLine;

			internal BuilderLayout(ToolbarContext[] activeCategory)
			{
				this.activeCategory = activeCategory;
				nextLine = new int[activeCategory.Length];
				for (int i = 0; i < nextLine.Length; i++)
				{
					nextLine[i] = i;
				}
			}

			internal override bool IncreaseFunction(ContextStack activeCategory, int nextLine, object manager)
			{
				// nextLine picks the table, so the order of the constructor's array decides which
				// table checks which position.
				return this.activeCategory[nextLine].SelectFunction(activeCategory.UncheckNetwork);
			}
		}

		internal class DeviceTree : DriveResolver.ActivatorManager
		{
			internal DeviceTree()
			{
			}

			internal override bool IncreaseFunction(ContextStack activeCategory, int nextLine, object manager)
			{
				// Matches when CleanBuilder on the object passed as manager, cast to
				// ActivityFactory, gives exactly nextLine for the item's value.
				return ((ActivityFactory)manager).CleanBuilder(activeCategory.UncheckNetwork) == nextLine;
			}
		}

		private enum MethodEditor
		{
			activeCategory,
			nextLine,
			manager
		}
	}
	internal class DeviceSet : Project
	{
		private EmulatorSettings manager;

		internal DeviceSet(EmulatorSettings activeCategory)
		{
			manager = activeCategory;
		}

		/// <summary>
		/// The RemovePage index of the current item chooses a group of DirectoryTable rules in
		/// DetachTeltanex. One SelectionSet instance fills all three non-null slots of the
		/// ComponentEventArgs.
		/// </summary>
		public override bool SaveIcon(WindowLoader activeCategory)
		{
			int num = manager.RemovePage.UnregisterToolbar(activeCategory.UpdateFile.ViewFunction().UncheckNetwork);
			if (num == -1)
			{
				return false;
			}
			DriveResolver.SelectionSet activatorService = new DriveResolver.SelectionSet();
			ComponentEventArgs managerHandle = new ComponentEventArgs(activatorService, null, activatorService, null, activatorService, null);
			// An index past the end of DetachTeltanex fails instead of throwing.
			if (num >= manager.DetachTeltanex.Length)
			{
				return false;
			}
			DirectoryTable[] array = manager.DetachTeltanex[num];
			return SelectFile(array, activeCategory, managerHandle);
		}

		/// <summary>
		/// Rules are tried in array order and the first one SearchPlugin accepts wins. Each rule
		/// passes its full BatchBuildProject length with 0 as the fourth argument.
		/// </summary>
		private bool SelectFile(DirectoryTable[] activeCategory, WindowLoader nextLine, ComponentEventArgs manager)
		{
			for (int i = 0; i < activeCategory.Length; i++)
			{
				if (SearchPlugin(nextLine, activeCategory[i].BatchBuildProject.Length, activeCategory[i].BatchBuildProject, 0, activeCategory[i].SplitDevice, activeCategory[i].SplitDevice.Length, activeCategory[i].EditAssistant, activeCategory[i].EditAssistant.Length, activeCategory[i].TestXmlFile, manager))
				{
					return true;
				}
			}
			return false;
		}
	}
	internal class FileManager : Project
	{
		private AssemblySite manager;

		internal FileManager(AssemblySite activeCategory)
		{
			manager = activeCategory;
		}

		public override bool DeleteNetwork(AssistantManager activeCategory)
		{
			Project.BuilderLayout builderLayout = new Project.BuilderLayout(manager.AddQueue);
			// The three layouts check positions against AddQueue, OrderWindow and ToggleForm, the
			// same tables the NavigateEditor, JoinToolbox and FreeQueue overrides return. The
			// length passed is AddQueue.Length - 1, with 1 as the fourth argument.
			ComponentEventArgs searchPlugin = new ComponentEventArgs(new Project.BuilderLayout(manager.OrderWindow), null, builderLayout, null, new Project.BuilderLayout(manager.ToggleForm), null);
			return this.OrderPage(activeCategory, manager.AddQueue.Length - 1, builderLayout.DisconnectProject, 1, manager.OrderWindow.Length, manager.ToggleForm.Length, manager.TestXmlFile, searchPlugin);
		}

		public override bool SaveIcon(WindowLoader activeCategory)
		{
			// The current item must pass manager.SelectFunction before any layout is built or
			// SearchPlugin runs.
			if (!manager.SelectFunction(activeCategory.UpdateFile.ViewFunction().UncheckNetwork))
			{
				return false;
			}
			Project.BuilderLayout builderLayout = new Project.BuilderLayout(manager.AddQueue);
			Project.BuilderLayout builderLayout2 = new Project.BuilderLayout(manager.OrderWindow);
			Project.BuilderLayout builderLayout3 = new Project.BuilderLayout(manager.ToggleForm);
			ComponentEventArgs searchPlugin = new ComponentEventArgs(builderLayout2, null, builderLayout, null, builderLayout3, null);
			return SearchPlugin(activeCategory, manager.AddQueue.Length - 1, builderLayout.DisconnectProject, 1, builderLayout2.DisconnectProject, manager.OrderWindow.Length, builderLayout3.DisconnectProject, manager.ToggleForm.Length, manager.TestXmlFile, searchPlugin);
		}

		/// <summary>
		/// Each call returns a new BuilderLayout, so separate uses share no state.
		/// </summary>
		protected override DriveResolver.ActivatorManager NavigateEditor()
		{
			return new Project.BuilderLayout(manager.AddQueue);
		}

		protected override DriveResolver.ActivatorManager FreeQueue()
		{
			return new Project.BuilderLayout(manager.ToggleForm);
		}

		protected override DriveResolver.ActivatorManager JoinToolbox()
		{
			return new Project.BuilderLayout(manager.OrderWindow);
		}
	}
	internal class StubTree : XmlFileList
	{
		private MenuItemToken manager;

		internal StubTree(MenuItemToken activeCategory)
		{
			manager = activeCategory;
		}

		public override bool DeleteNetwork(AssistantManager activeCategory)
		{
			// Accepts only a one-item input, tested against RemovePage.
			if (activeCategory.JoinToolbox == 1)
			{
				return manager.RemovePage.SelectFunction(activeCategory.NavigateEditor[0]);
			}
			return false;
		}

		public override bool SaveIcon(WindowLoader activeCategory)
		{
			int num = manager.RemovePage.UnregisterToolbar(activeCategory.UpdateFile.ViewFunction().UncheckNetwork);
			if (num == -1)
			{
				return false;
			}
			// The RemovePage index selects the replacement list in UpdateDatabase.
			return ConnectAspect(activeCategory, manager.UpdateDatabase[num]);
		}

		/// <summary>
		/// Handles the list by its length. One value goes to SortOptions, and an empty list calls
		/// UnregisterLine. Longer lists are written item by item with DisconnectDomain and closed
		/// with SelectBookmark. It always returns true.
		/// </summary>
		private bool ConnectAspect(WindowLoader activeCategory, int[] nextLine)
		{
			int num = nextLine.Length;
			if (num == 1)
			{
				activeCategory.SortOptions(nextLine[0]);
			}
			else if (num == 0)
			{
				activeCategory.UpdateFile.UnregisterLine();
			}
			else
			{
				// num2 and num3 are read once from the current item before the loop, so the
				// DisconnectDomain calls cannot change them; num2 is 2 when EditPackage is true,
				// else 0.
				int num2 = (activeCategory.UpdateFile.ViewFunction().EditPackage() ? 2 : 0);
				int num3 = activeCategory.UpdateFile.ViewFunction().SearchResource();
				for (int i = 0; i < num; i++)
				{
					// ProcessReference(i) runs before each write only when num3 was 0.
					if (num3 == 0)
					{
						activeCategory.UpdateFile.ViewFunction().ProcessReference(i);
					}
					activeCategory.DisconnectDomain(nextLine[i], num2);
				}
				activeCategory.UpdateFile.SelectBookmark();
			}
			return true;
		}
	}
	internal class OptionsStream : XmlFileList
	{
		private StoreToken manager;

		internal OptionsStream(StoreToken activeCategory)
		{
			manager = activeCategory;
		}

		/// <summary>
		/// Mask that keeps the shifted value within 16 bits.
		/// </summary>
		private int SortPackage()
		{
			return 0xFFFF;
		}

		public override bool SaveIcon(WindowLoader activeCategory)
		{
			bool result = false;
			ContextStack register = activeCategory.UpdateFile.ViewFunction();
			int uncheckNetwork = register.UncheckNetwork;
			int num = manager.RemovePage.UnregisterToolbar(register.UncheckNetwork);
			if (num != -1)
			{
				int num2 = -1;
				// Two layouts: add a fixed AddVector, or take a per-index value from
				// ClearBookmark. Any other ExitNode leaves num2 at -1, and the call returns false.
				switch (manager.ExitNode)
				{
				case ProjectNode.BatchBuildProject:
				{
					int centerAddin = manager.AddVector;
					int num3 = SortPackage();
					// + binds tighter than &, so the sum is masked: 0xFFFE + 3 = 0x10001 becomes
					// 1. The masked result is never -1, so this branch always applies.
					num2 = uncheckNetwork + centerAddin & num3;
					break;
				}
				case ProjectNode.DisconnectProject:
					// Out-of-range indices leave num2 at -1.
					if (num >= 0 && num < manager.ClearBookmark.Length)
					{
						num2 = manager.ClearBookmark[num];
					}
					break;
				}
				if (num2 != -1)
				{
					activeCategory.SortOptions(num2);
					result = true;
				}
			}
			return result;
		}
	}
	internal class MenuItemAttribute : PluginConverter
	{
		private AddinToken[] activeCategory;

		/// <summary>
		/// Builds one handler per IncreaseReference entry, keyed by OpenDeployment. A kind not
		/// listed leaves its slot null, and DeleteComponent stores whatever
		/// Project.BatchBuildComponent returns.
		/// </summary>
		public MenuItemAttribute(ProjectContext activeCategory)
		{
			nextLine = activeCategory;
			this.activeCategory = new AddinToken[activeCategory.IncreaseReference.Length];
			for (int i = 0; i < this.activeCategory.Length; i++)
			{
				switch (activeCategory.IncreaseReference[i].OpenDeployment)
				{
				case TokenFactory.BatchBuildProject:
					this.activeCategory[i] = new OptionsStream((StoreToken)(object)activeCategory.IncreaseReference[i]);
					break;
				case TokenFactory.DisconnectProject:
					this.activeCategory[i] = new StubTree((MenuItemToken)(object)activeCategory.IncreaseReference[i]);
					break;
				case TokenFactory.UpdateComponent:
					this.activeCategory[i] = new OptionsList((StubAttribute)(object)activeCategory.IncreaseReference[i]);
					break;
				case TokenFactory.UpdateTemplate:
					this.activeCategory[i] = new PathConverter((PluginDesigner)(object)activeCategory.IncreaseReference[i]);
					break;
				case TokenFactory.DeleteTemplate:
					this.activeCategory[i] = new DockingPaneList((OptionsQueue)(object)activeCategory.IncreaseReference[i]);
					break;
				case TokenFactory.DeleteComponent:
					this.activeCategory[i] = Project.BatchBuildComponent((AddinLoader)(object)activeCategory.IncreaseReference[i]);
					break;
				}
			}
		}

		/// <summary>
		/// Tries handlers in order and returns true at the first that accepts the current position;
		/// it returns false if none does.
		/// </summary>
		internal override bool IncreaseFunction(WindowLoader activeCategory)
		{
			bool result = false;
			for (int i = 0; i < this.activeCategory.Length; i++)
			{
				result = this.activeCategory[i].SaveIcon(activeCategory);
				if (result)
				{
					break;
				}
			}
			return result;
		}

		internal override bool SaveIcon(AssistantManager activeCategory)
		{
			bool result = false;
			// Empty input, or input whose first item fails DisconnectProject, is rejected before
			// any handler is asked.
			if (activeCategory.JoinToolbox == 0)
			{
				return false;
			}
			if (!DisconnectProject(activeCategory.NavigateEditor[0]))
			{
				return false;
			}
			for (int i = 0; i < this.activeCategory.Length; i++)
			{
				result = this.activeCategory[i].DeleteNetwork(activeCategory);
				if (result)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// nextLine is the ProjectContext stored by the constructor.
		/// </summary>
		internal override bool DisconnectProject(int activeCategory)
		{
			return nextLine.SelectFunction(activeCategory);
		}
	}
	/// <summary>
	/// Mutable state record; ConnectAspect builds the starting instance from an int array.
	/// </summary>
	internal class DialogScope
	{
		private BookmarkFactory activeCategory;

		private int nextLine;

		private long manager;

		private AspectStream idToken;

		private int userDataToken;

		private int lastReason;

		private FileOptions[] captionMap;

		private DirectoryLayout idAvailable;

		private DirectoryLayout managerHandle;

		private BuilderStack generatorHeader;

		private BuilderStack lockToken;

		private int userDataLength;

		private string captionLength;

		private int messageCount;

		internal BookmarkFactory UncheckNetwork
		{
			get
			{
				return activeCategory;
			}
			set
			{
				activeCategory = value;
			}
		}

		internal int QuoteResource
		{
			get
			{
				return nextLine;
			}
			set
			{
				nextLine = value;
			}
		}

		internal long BatchBuildComponent
		{
			get
			{
				return manager;
			}
			set
			{
				manager = value;
			}
		}

		internal AspectStream OrderPage
		{
			get
			{
				return idToken;
			}
			set
			{
				idToken = value;
			}
		}

		internal int SearchPlugin
		{
			get
			{
				return userDataToken;
			}
			set
			{
				userDataToken = value;
			}
		}

		internal int BuildActivator
		{
			get
			{
				return lastReason;
			}
			set
			{
				lastReason = value;
			}
		}

		internal FileOptions[] UpdateFile
		{
			get
			{
				return captionMap;
			}
			set
			{
				captionMap = value;
			}
		}

		internal DirectoryLayout SelectFile
		{
			get
			{
				return idAvailable;
			}
			set
			{
				idAvailable = value;
			}
		}

		internal DirectoryLayout DisposeClient
		{
			get
			{
				return managerHandle;
			}
			set
			{
				managerHandle = value;
			}
		}

		internal BuilderStack OrderDevice
		{
			get
			{
				return generatorHeader;
			}
			set
			{
				generatorHeader = value;
			}
		}

		internal BuilderStack SelectEmulator
		{
			get
			{
				return lockToken;
			}
			set
			{
				lockToken = value;
			}
		}

		internal int OrderReference
		{
			get
			{
				return userDataLength;
			}
			set
			{
				userDataLength = value;
			}
		}

		internal string ChangeView
		{
			get
			{
				return captionLength;
			}
			set
			{
				captionLength = value;
			}
		}

		internal int OpenMemory
		{
			get
			{
				return messageCount;
			}
			set
			{
				messageCount = value;
			}
		}

		/// <summary>
		/// Starts with OrderReference -1, zero counters, BuildActivator set to the input length and
		/// one FileOptions record per input value; OpenMemory is not set and stays 0.
		/// </summary>
		internal static DialogScope ConnectAspect(int[] activeCategory, AspectStream nextLine)
		{
			DialogScope tetraTemplate = new DialogScope();
			FileOptions[] array = SortPackage(activeCategory);
			tetraTemplate.activeCategory = BookmarkFactory.nextLine;
			tetraTemplate.manager = 0L;
			tetraTemplate.nextLine = 0;
			tetraTemplate.idToken = nextLine;
			tetraTemplate.userDataToken = 0;
			tetraTemplate.lastReason = activeCategory.Length;
			tetraTemplate.captionMap = array;
			tetraTemplate.idAvailable = null;
			tetraTemplate.managerHandle = null;
			tetraTemplate.generatorHeader = null;
			tetraTemplate.lockToken = null;
			tetraTemplate.userDataLength = -1;
			tetraTemplate.captionLength = null;
			return tetraTemplate;
		}

		/// <summary>
		/// Splits the byte RegistrySite.BatchBuildComponent returns for each value. Bits 0–4 give
		/// the ActionSet kind, bits 5–6 a distance 0–3, and bit 7 its sign. Example: 0x62 gives
		/// kind 2 and distance 3 with bit 7 clear, so BatchBuildComponent becomes value + 3 and
		/// OrderPage is ContextInvoker.activeCategory.
		/// </summary>
		private static FileOptions[] SortPackage(int[] activeCategory)
		{
			FileOptions[] array = new FileOptions[activeCategory.Length];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = new FileOptions();
				array[i].ExtractSelection = activeCategory[i];
				byte registry = RegistrySite.BatchBuildComponent(activeCategory[i]);
				array[i].DeployAddin = (ActionSet)Convert.ToInt32(registry & 0x1F);
				int num = Convert.ToInt32(registry >> 5 & 3);
				// A zero distance leaves BatchBuildComponent and OrderPage at their defaults.
				if (num != 0)
				{
					int num2 = Convert.ToInt32(registry >> 7 & 1);
					int num3 = 1;
					ContextInvoker mergeBookmark_DeployAddin_Sort_Asc = ContextInvoker.activeCategory;
					if (num2 == 1)
					{
						num3 = -1;
						mergeBookmark_DeployAddin_Sort_Asc = ContextInvoker.nextLine;
					}
					num *= num3;
					array[i].BatchBuildComponent = activeCategory[i] + num;
					array[i].OrderPage = mergeBookmark_DeployAddin_Sort_Asc;
				}
				array[i].SplitTemplate = array[i].DeployAddin;
				array[i].UncheckNetwork = false;
				array[i].QuoteResource = false;
				// Two kinds set UncheckNetwork and three others set QuoteResource; every other
				// kind leaves both false.
				if (array[i].DeployAddin == ActionSet.managerHandle || array[i].DeployAddin == ActionSet.lastReason)
				{
					array[i].UncheckNetwork = true;
				}
				else if (array[i].DeployAddin == ActionSet.rootCaption || array[i].DeployAddin == ActionSet.reasonList || array[i].DeployAddin == ActionSet.childMessage)
				{
					array[i].QuoteResource = true;
				}
				array[i].SearchPlugin = 0;
				array[i].BuildActivator = 0;
				// UpdateFile and SelectFile both start as the record's own index.
				array[i].UpdateFile = i;
				array[i].SelectFile = i;
			}
			return array;
		}
	}
	/// <summary>
	/// Stack of TeltanexSet entries whose depth SaveIcon caps.
	/// </summary>
	internal class NetworkSettings
	{
		private System.Collections.Generic.Stack<TeltanexSet> activeCategory;

		internal int LoadDrive => activeCategory.Count;

		internal NetworkSettings()
		{
			activeCategory = new System.Collections.Generic.Stack<TeltanexSet>();
		}

		/// <summary>
		/// Only creates the entry, with its flag false; nothing is pushed.
		/// </summary>
		internal TeltanexSet IncreaseFunction(int activeCategory, ToolboxSite nextLine)
		{
			TeltanexSet result = new TeltanexSet();
			result.DisconnectProject = activeCategory;
			result.SaveIcon = nextLine;
			result.DeleteNetwork = false;
			return result;
		}

		internal TeltanexSet DisconnectProject(int activeCategory, ToolboxSite nextLine, bool manager)
		{
			TeltanexSet result = new TeltanexSet();
			result.DisconnectProject = activeCategory;
			result.SaveIcon = nextLine;
			result.DeleteNetwork = manager;
			return result;
		}

		internal void SaveIcon(DialogScope activeCategory, TeltanexSet nextLine)
		{
			// Pushes only while the count is below OpenMemory + 2. With OpenMemory 0 the stack
			// holds at most two entries, and further pushes are dropped without notice.
			if (this.activeCategory.Count < activeCategory.OpenMemory + 2)
			{
				this.activeCategory.Push(nextLine);
			}
		}

		internal TeltanexSet DeleteNetwork()
		{
			TeltanexSet result = null;
			// Returns null on an empty stack instead of letting Pop throw; NavigateEditor does the
			// same for Peek.
			if (this.activeCategory.Count > 0)
			{
				result = this.activeCategory.Pop();
			}
			return result;
		}

		internal TeltanexSet NavigateEditor()
		{
			TeltanexSet result = null;
			if (this.activeCategory.Count > 0)
			{
				result = this.activeCategory.Peek();
			}
			return result;
		}
	}
	/// <summary>
	/// Plain field holder with no behavior of its own.
	/// </summary>
	internal class ActivatorResolver
	{
		internal int activeCategory;

		internal int nextLine;

		internal MivaFen.Graphics.Text.PdfTextDirection manager;

		internal int[] idToken;
	}
	/// <summary>
	/// Holds a PackageAttribute and three strings given to the constructor, each exposed as a
	/// read-write property.
	/// </summary>
	internal class ToolbarFactory
	{
		private PackageAttribute activeCategory;

		private string nextLine;

		private string manager;

		private string idToken;

		internal PackageAttribute SaveIcon
		{
			get
			{
				return activeCategory;
			}
			set
			{
				activeCategory = value;
			}
		}

		internal string DeleteNetwork
		{
			get
			{
				return nextLine;
			}
			set
			{
				nextLine = value;
			}
		}

		internal string NavigateEditor
		{
			get
			{
				return manager;
			}
			set
			{
				manager = value;
			}
		}

		internal string FreeQueue
		{
			get
			{
				return idToken;
			}
			set
			{
				idToken = value;
			}
		}

		internal ToolbarFactory(PackageAttribute activeCategory, string nextLine, string manager, string idToken)
		{
			this.activeCategory = activeCategory;
			this.nextLine = nextLine;
			this.manager = manager;
			this.idToken = idToken;
		}
	}
}

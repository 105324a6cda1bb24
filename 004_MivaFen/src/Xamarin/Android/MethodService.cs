/*
 * Keeps two table-indexed sets of layout data: a tag-sorted list of ViewHelper records, a list of
 * ControlCollection entries per table, and PackageContext markers that cut each list into
 * consecutive stages. Query methods binary-search the records with one reused key and return fixed
 * defaults when the tag is absent. SaveSelection walks a table's stages in order, runs each entry
 * over the Bookmark buffer through NavigateClient, then calls the stage's optional LineDictionary.
 * OpenContext and ListPartition differ only in which PaneDesigner they build before delegating to
 * SaveSelection.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Owns the per-table lists; callers fill colorSet in ascending tag order, since every query
	/// relies on BinarySearch.
	/// </summary>
	internal class MethodService
	{
		//*****************************************************************************

		internal const int currentWindow = 8;
		internal const int managerLength = 255;

		/// <summary>
		/// Length two, matching the table index (0 or 1) used by the other arrays.
		/// </summary>
		internal uint[] currentMessage;
		internal bool[] caption;

		/// <summary>
		/// Must stay sorted by ViewHelper.Compare; an out-of-order list makes BinarySearch miss
		/// tags that are present.
		/// </summary>
		internal List<ViewHelper> colorSet;
		/// <summary>
		/// Entries per table in application order; PackageContext end positions index into these
		/// lists.
		/// </summary>
		internal List<ControlCollection>[] generatorCount;

		/// <summary>
		/// Each stage's currentWindow is an exclusive end index into generatorCount for the same
		/// table, and the previous stage's end is its start.
		/// </summary>
		private List<PackageContext>[] stages;

		/// <summary>
		/// Reused probe for every BinarySearch; only its tag is overwritten per query, so no key is
		/// allocated each call.
		/// </summary>
		private ViewHelper searchKey;

		private int stateValue;

		//*****************************************************************************

		internal MethodService()
		{
			this.currentMessage = new uint[2];
			this.caption = new bool[2];
			this.generatorCount = new List<ControlCollection>[] { new List<ControlCollection>(), new List<ControlCollection>() };
			this.stages = new List<PackageContext>[] { new List<PackageContext>(), new List<PackageContext>() };
			this.colorSet = new List<ViewHelper>();
			this.searchKey = new ViewHelper();
		}

		//*****************************************************************************

		internal List<PackageContext>[] ReduceSymbol
		{
			// Hands out the array itself, so stages added through it are what SaveSelection and
			// ProcessXmlFile later walk.
			get { return this.stages; }
		}

		//*****************************************************************************

		internal int HideDockingPane
		{
			get { return this.stateValue; }
			set { this.stateValue = value; }
		}

		//*****************************************************************************

		internal int SplitDomain(GroupSettings tag, out int shift)
		{
			// Writes the probe's tag, then searches with the probe serving as both item and
			// comparer.
			this.searchKey.currentWindow = tag;
			int index = this.colorSet.BinarySearch(this.searchKey, this.searchKey);
			ViewHelper feature = (index >= 0) ? this.colorSet[index] : null;

			// A missing tag yields zero for both the out value and the return value.
			shift = (feature != null) ? feature.caption : 0;
			return (feature != null) ? feature.colorSet : 0;
		}

		//*****************************************************************************

		internal bool ToggleStore(GroupSettings tag)
		{
			this.searchKey.currentWindow = tag;
			int index = this.colorSet.BinarySearch(this.searchKey, this.searchKey);
			ViewHelper feature = (index >= 0) ? this.colorSet[index] : null;

			return (feature != null) && feature.keywords;
		}

		//*****************************************************************************

		internal int TestDisk(GroupSettings tag)
		{
			this.searchKey.currentWindow = tag;
			int index = this.colorSet.BinarySearch(this.searchKey, this.searchKey);
			ViewHelper feature = (index >= 0) ? this.colorSet[index] : null;

			return (feature != null) ? feature.generatorCount : 0;
		}

		//*****************************************************************************

		internal uint NavigateTextFile(uint table, GroupSettings tag)
		{
			this.searchKey.currentWindow = tag;
			int index = this.colorSet.BinarySearch(this.searchKey, this.searchKey);
			ViewHelper feature = (index >= 0) ? this.colorSet[index] : null;

			// Returns 0xFFFF when the tag is absent; a table other than 0 or 1 throws
			// IndexOutOfRangeException even then.
			return (feature != null) ? feature.managerLength[(int)table] : 0xFFFFu;
		}

		//*****************************************************************************

		internal uint JoinFile(uint table, GroupSettings tag)
		{
			this.searchKey.currentWindow = tag;
			int index = this.colorSet.BinarySearch(this.searchKey, this.searchKey);
			ViewHelper feature = (index >= 0) ? this.colorSet[index] : null;

			// Absent tag yields uint.MaxValue rather than the 0xFFFF used by NavigateTextFile.
			return (feature != null) ? feature.currentMessage[(int)table] : uint.MaxValue;
		}

		//*****************************************************************************

		internal List<ControlCollection> ProcessXmlFile(uint table, uint stage)
		{
			List<PackageContext> tableStages = this.stages[(int)table];
			List<ControlCollection> tableLookups = this.generatorCount[(int)table];

			// stage equal to Count is allowed and names the tail after the last marker; anything
			// beyond gives an empty list.
			if (stage > tableStages.Count)
				return new List<ControlCollection>();

			uint start = (stage == 0) ? 0u : tableStages[(int)stage - 1].currentWindow;
			// Example: stage ends 3 and 5 with 7 entries give stage 0 as 0 to 3, stage 1 as 3 to
			// 5, stage 2 as 5 to 7, stage 3 empty.
			uint end = (stage >= tableStages.Count) ? (uint)tableLookups.Count : tableStages[(int)stage].currentWindow;

			// GetRange returns a new list of the same entry objects; ends that decrease make the
			// count negative and GetRange throws.
			return tableLookups.GetRange((int)start, (int)(end - start));
		}

		//*****************************************************************************

		internal void ToggleDisk(uint table, HashSet<uint> lookupIndices)
		{
			List<ControlCollection> tableLookups = this.generatorCount[(int)table];
			// Adds every entry's index without clearing the set, so results from several calls
			// accumulate and duplicates collapse.
			for (int i = 0; i < tableLookups.Count; i++)
				lookupIndices.Add(tableLookups[i].currentWindow);
		}

		//*****************************************************************************

		internal static bool SelectNode(MenuItemCollection context, BookmarkScope accelerator)
		{
			bool applied = false;
			Bookmark buffer = context.SelectForm;

			// Forward pass from the current position to the end; on a match the loop does not
			// advance, so progress then depends on ResolvePage moving BatchBuildDockingPane.
			while (buffer.BatchBuildDockingPane < buffer.ChangeDomain)
			{
				bool matched = false;
				ViewStream glyph = buffer.AllocateVector();

				if (accelerator.ViewConnection(glyph.TestDisk) &&
					(glyph.JoinFile & context.ChangeDomain) != 0 &&
					context.DetachDisk(glyph, context.DeleteMenu))
				{
					matched = accelerator.ResolvePage(context);
				}

				// Only a miss advances the buffer here, through UnregisterDatabase.
				if (matched)
					applied = true;
				else
					buffer.UnregisterDatabase();
			}

			return applied;
		}

		//*****************************************************************************

		internal static bool SelectForm(MenuItemCollection context, BookmarkScope accelerator)
		{
			bool applied = false;
			Bookmark buffer = context.SelectForm;

			// Backward pass that runs at least once; NavigateClient guarantees a start of
			// ChangeDomain - 1 with ChangeDomain above zero.
			do
			{
				ViewStream glyph = buffer.AllocateVector();

				if (accelerator.ViewQueue.ExitAssistant(glyph.TestDisk) &&
					(glyph.JoinFile & context.ChangeDomain) != 0 &&
					context.DetachDisk(glyph, context.DeleteMenu))
				{
					applied |= accelerator.ResolvePage(context);
				}

				// Steps back after each item whether or not it matched, ending after position 0.
				buffer.BatchBuildDockingPane--;
			}
			while (buffer.BatchBuildDockingPane >= 0);

			return applied;
		}

		//*****************************************************************************

		internal static bool NavigateClient(MenuItemCollection context, PaneDesigner proxy, BookmarkScope accelerator)
		{
			Bookmark buffer = context.SelectForm;
			// An empty buffer or a zero context mask means nothing can match, so no pass is
			// started.
			if (buffer.ChangeDomain == 0 || context.ChangeDomain == 0)
				return false;

			bool applied;
			context.DisposeMenuItem(accelerator.ViewQueue.AddAddin());

			// Chooses the direction: the forward pass starts at position 0, the backward pass at
			// the last item.
			if (!accelerator.ViewQueue.GenerateCondition())
			{
				// ConnectLine and PrintServer bracket the forward pass only when proxy.ViewQueue
				// is false.
				if (!proxy.ViewQueue)
					buffer.ConnectLine();

				buffer.BatchBuildDockingPane = 0;
				applied = SelectNode(context, accelerator);

				if (!proxy.ViewQueue)
					buffer.PrintServer();
			}
			else
			{
				buffer.BatchBuildDockingPane = buffer.ChangeDomain - 1;
				applied = SelectForm(context, accelerator);
			}

			return applied;
		}

		//*****************************************************************************

		internal void SaveSelection(PaneDesigner proxy, NetworkQueue plan, OtfFont font, Bookmark buffer)
		{
			// The proxy picks which of the two tables this run uses.
			int table = proxy.ConnectStub;
			// Declared outside the stage loop so each stage resumes at the previous stage's end
			// index.
			int lookupIndex = 0;

			MenuItemCollection context = new MenuItemCollection(table, font, buffer, proxy);
			context.ClearAssembly(new MenuItemCollection.ComponentSite(proxy));

			for (int stageIndex = 0; stageIndex < this.stages[table].Count; stageIndex++)
			{
				PackageContext stage = this.stages[table][stageIndex];

				for (; lookupIndex < stage.currentWindow; lookupIndex++)
				{
					ControlCollection lookup = this.generatorCount[table][lookupIndex];
					int index = lookup.currentWindow;
					// Fetched per entry index from the proxy and handed to NavigateClient.
					BookmarkScope accelerator = proxy.IncreaseControl(index);

					// Copies the entry's settings into the shared context before it runs over the
					// buffer.
					context.AttachAssistant(index);
					context.GenerateRegistry(lookup.generatorCount, false);
					context.ResolveConnection(lookup.currentMessage, false);
					context.CopyToolbar(lookup.managerLength, false);
					context.CleanTeltanex = lookup.caption;
					context.UnregisterImage(lookup.colorSet, false);

					NavigateClient(context, proxy, accelerator);
				}

				// Runs after all of a stage's entries, and only when the stage has one.
				if (stage.managerLength != null)
					stage.managerLength.ResolvePage(plan, font, buffer);
			}
		}

		//*****************************************************************************

		internal void OpenContext(NetworkQueue plan, OtfFont font, Bookmark buffer)
		{
			// Same path as ListPartition except for the proxy type and the font property it
			// receives.
			ConnectionService proxy = new ConnectionService(font.SearchFile);
			SaveSelection(proxy, plan, font, buffer);
		}

		//*****************************************************************************

		internal void ListPartition(NetworkQueue plan, OtfFont font, Bookmark buffer)
		{
			AddinTree proxy = new AddinTree(font.ChangeDomain);
			SaveSelection(proxy, plan, font, buffer);
		}

		//*****************************************************************************

		internal class ViewHelper : IComparer<ViewHelper>
		{
			//-------------------------------------------------------------------------

			internal GroupSettings currentWindow;

			/// <summary>
			/// Two slots indexed by table, read by NavigateTextFile and JoinFile.
			/// </summary>
			internal uint[] managerLength;
			internal uint[] currentMessage;

			/// <summary>
			/// Read together with colorSet by SplitDomain; generatorCount is read by TestDisk.
			/// </summary>
			internal int caption;
			internal int colorSet;
			internal int generatorCount;

			/// <summary>
			/// Read by ToggleStore.
			/// </summary>
			internal bool keywords;
			internal bool idCollection;
			internal bool versionCount;
			internal bool rootSyncObject;

			internal bool activeValues;

			//-------------------------------------------------------------------------

			internal ViewHelper()
			{
				// Only this constructor allocates the per-table arrays.
				this.managerLength = new uint[2];
				this.currentMessage = new uint[2];
			}

			//-------------------------------------------------------------------------

			internal ViewHelper(GroupSettings currentWindow)
			{
				// Leaves both arrays null, while NavigateTextFile and JoinFile index them on any
				// found record.
				this.currentWindow = currentWindow;
			}

			//-------------------------------------------------------------------------

			public int Compare(ViewHelper x, ViewHelper y)
			{
				// Orders by tag alone, so an instance acts as both search key and comparer in the
				// queries.
				if (x.currentWindow < y.currentWindow)
					return -1;
				else if (x.currentWindow > y.currentWindow)
					return 1;
				else
					return 0;
			}

			//-------------------------------------------------------------------------

		}// class

		//*****************************************************************************

		internal class ControlCollection : IComparer<ControlCollection>
		{
			//-------------------------------------------------------------------------

			internal ushort currentWindow;

			/// <summary>
			/// These flags and generatorCount are copied into the context by SaveSelection before
			/// each run.
			/// </summary>
			internal bool managerLength;
			internal bool currentMessage;
			internal bool caption;
			internal bool colorSet;
			internal int generatorCount;

			internal GroupSettings keywords;

			//-------------------------------------------------------------------------

			public int Compare(MethodService.ControlCollection x, MethodService.ControlCollection y)
			{
				// Orders entries by index only.
				if (x.currentWindow < y.currentWindow)
					return -1;
				else if (x.currentWindow > y.currentWindow)
					return 1;
				else
					return 0;
			}

			//-------------------------------------------------------------------------

		}// class

		//*****************************************************************************

		internal class PackageContext
		{
			//-------------------------------------------------------------------------

			internal uint currentWindow;

			/// <summary>
			/// Optional step run once the stage's entries are done; null skips it.
			/// </summary>
			internal LineDictionary managerLength;

			//-------------------------------------------------------------------------
		}// class

		//*****************************************************************************
	}//
}// namespace

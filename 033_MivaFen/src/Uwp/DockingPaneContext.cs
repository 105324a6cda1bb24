/*
 * Holds a compiled feature and lookup plan for two tables and runs it over a DialogList. Features
 * are kept in nodeMap sorted by tag and found by binary search with one reused key object, so all
 * lookups by tag share that object and the list must stay in tag order. Each table also has a flat
 * lookup list and a list of stage end markers that split it. ResolveControl walks each table's
 * lookups stage by stage, sets up a DiskTree from each lookup and applies it through
 * EnableControl, which picks a forward pass (CopyDevice) or a backward pass (FormatMemory); after
 * each stage it runs that stage's callback if one is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Otf = MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
	class DockingPaneContext
	{
		/// <summary>
		/// Per-table values copied in by OptionsProvider.FormatMemory; index 0 and 1 are the two
		/// tables throughout.
		/// </summary>
		internal uint[] pathAvailable = new uint[2];
		internal bool[] handler = new bool[2];
		/// <summary>
		/// Feature entries in ascending tag order; every tag lookup below binary-searches this
		/// list, so entries added out of order would be missed.
		/// </summary>
		internal List<ConditionSet> nodeMap;
		internal List<TeltanexCollection>[] wrapperAvailable = new List<TeltanexCollection>[] { new List<TeltanexCollection>(), new List<TeltanexCollection>() };
		List<ReferenceSerializer>[] stages = new List<ReferenceSerializer>[] { new List<ReferenceSerializer>(), new List<ReferenceSerializer>() };
		internal const int keywordsToken = 8;
		/// <summary>
		/// Shared probe for BinarySearch; each lookup overwrites its tag, so the lookup methods
		/// must not run concurrently on one instance.
		/// </summary>
		ConditionSet searchKey = new ConditionSet();
		internal const int idInitialized = 255;
		int globalMask = 0;

		internal DockingPaneContext()
		{
			nodeMap = new List<ConditionSet>();
		}
		internal List<ReferenceSerializer>[] ViewSelection { get { return stages; } }

		/// <summary>
		/// FormatMemory starts this at 1 &lt;&lt; 31 and ORs in each feature's default value
		/// shifted into its bit range.
		/// </summary>
		internal int CopyAction { get => globalMask; set => globalMask = value; }

		internal class ConditionSet: IComparer<ConditionSet>
		{
			internal BookmarkInvoker keywordsToken;
			internal uint[] idInitialized;
			internal uint[] pathAvailable;
			internal int handler;
			internal int nodeMap;
			internal int wrapperAvailable;
			internal bool childGenerator;
			internal bool filterCollection;
			internal bool optionsList;
			internal bool rootCategory;
			internal bool messageEnabled;
			internal ConditionSet()
			{
				idInitialized = new uint[2];
				pathAvailable = new uint[2];
			}
			/// <summary>
			/// Leaves both per-table arrays null, so an entry made this way serves only for
			/// comparison.
			/// </summary>
			internal ConditionSet(BookmarkInvoker tag) { this.keywordsToken = tag; }
			public int Compare(ConditionSet x, ConditionSet y)
			{
				// Orders by tag alone; no other field affects the order.
				if (x.keywordsToken.CompareTo(y.keywordsToken) < 0) return -1; else return x.keywordsToken.CompareTo(y.keywordsToken)>0?1:0;
			}
		}

		internal class TeltanexCollection: IComparer<TeltanexCollection>
		{
			internal ushort keywordsToken;
			internal bool idInitialized;
			internal bool pathAvailable;
			internal bool handler;
			internal bool nodeMap;
			internal int wrapperAvailable; 
			internal BookmarkInvoker childGenerator;
			public TeltanexCollection() { }
			public int Compare(TeltanexCollection x, TeltanexCollection y)
			{
				if (x.keywordsToken.CompareTo(y.keywordsToken) < 0) return -1; else return x.keywordsToken.CompareTo(y.keywordsToken) > 0 ? 1 : 0;
			}
		}

		internal class ReferenceSerializer
		{
			/// <summary>
			/// Exclusive end of this stage in the table's lookup list; the previous marker, or 0,
			/// is the start.
			/// </summary>
			internal uint keywordsToken;
			internal ActivatorManager idInitialized;
			public ReferenceSerializer() { }
		}

		internal int ProcessCondition(BookmarkInvoker tag, out int shift)
		{
			searchKey.keywordsToken = tag;
			int index = nodeMap.BinarySearch(searchKey, searchKey);
			ConditionSet feature = index >= 0 ? this.nodeMap[index] : null;

			// A missing tag yields shift 0 and mask 0, so it selects no bits.
			shift = feature != null ? feature.handler : 0;
			return feature != null ? feature.nodeMap : 0;
		}

		internal bool FormatBitmap(BookmarkInvoker tag)
		{
			searchKey.keywordsToken = tag;
			int index = nodeMap.BinarySearch(searchKey, searchKey);
			ConditionSet feature = index >= 0 ? nodeMap[index] : null;
			return feature != null && feature.childGenerator;
		}

		internal int EditOptions(BookmarkInvoker tag)
		{
			searchKey.keywordsToken = tag;
			int index = nodeMap.BinarySearch(searchKey, searchKey);
			ConditionSet feature = index >= 0 ? nodeMap[index] : null;
			return feature != null ? feature.wrapperAvailable : 0;
		}

		internal uint DeleteGroup(uint tableIndex, BookmarkInvoker tag)
		{
			searchKey.keywordsToken = tag;
			int index = nodeMap.BinarySearch(searchKey, searchKey);
			ConditionSet feature = index >= 0 ? nodeMap[index] : null;
			// A missing tag returns 0xFFFF, the same value OptionsProvider stores for a feature
			// absent from a table.
			return feature != null ? feature.idInitialized[tableIndex] : UInt16.MaxValue;
		}

		internal uint RegisterOutline(uint tableIndex, BookmarkInvoker tag)
		{
			searchKey.keywordsToken = tag;
			int index = nodeMap.BinarySearch(searchKey, searchKey);
			ConditionSet feature = index >= 0 ? nodeMap[index] : null;
			// A missing tag returns UInt32.MaxValue, which matches no stage number.
			return feature != null ? feature.pathAvailable[tableIndex] : UInt32.MaxValue;
		}

		internal List<TeltanexCollection> IncreaseXmlFile(uint tableIndex, uint stage)
		{
			// A stage equal to the marker count is allowed and means the tail after the last
			// marker; anything larger gives an empty list. With markers ending at 3 and 5 and 7
			// lookups, stages 0, 1 and 2 give the ranges 0..3, 3..5 and 5..7.
			if (stage > stages[(int)tableIndex].Count)
				return new List<TeltanexCollection>();
			uint start = stage == 0 ? 0 : stages[(int)tableIndex][(int)(stage - 1)].keywordsToken;
			uint endIndex = stage >= stages[(int)tableIndex].Count ? (uint)wrapperAvailable[(int)tableIndex].Count : stages[(int)tableIndex][(int)stage].keywordsToken;
			// GetRange returns a new list holding the same entries.
			List<TeltanexCollection> lookups = wrapperAvailable[(int)tableIndex].GetRange((int)start, (int)(endIndex - start));
			return lookups;
		}

		internal void InsertActivity(uint tableIndex, HashSet<uint> lookupIndexes)
		{
			for (int a = 0; a < wrapperAvailable[(int)tableIndex].Count; a++)
				lookupIndexes.Add((uint)wrapperAvailable[(int)tableIndex][a].keywordsToken);
		}

		internal static bool CopyDevice(DiskTree context, AddinInvoker accelerator)
		{
			bool applied = false;
			DialogList buffer = context.EnableControl;
			// On a match the position is not advanced here, so progress depends on ResolveSymbol
			// moving LoadActivity forward.
			while (buffer.LoadActivity < buffer.CopyPane)
			{
				bool matched = false;
				DatabaseManager info = buffer.ConnectPage();
				if (accelerator.CheckLine(info.DeleteGroup))
				{
					if ((info.IncreaseXmlFile & context.CopyPane) != 0)
					{
						if (context.TogglePackage(info, context.PublishTemplate))
						{
							matched = accelerator.ResolveSymbol(context);
						}
					}
				}
				if (matched)
				{
					applied = true;
				}
				else
				{
					buffer.RegisterStream();
				}
			}
			return applied;
		}

		internal static bool FormatMemory(DiskTree context, AddinInvoker accelerator)
		{
			bool applied = false;
			DialogList buffer = context.EnableControl;
			do
			{
				DatabaseManager info = buffer.ConnectPage();
				if (accelerator.ExitAssembly.EditDatabase(info.DeleteGroup))
				{
					if ((info.IncreaseXmlFile & context.CopyPane) != 0)
					{
						if (context.TogglePackage(info, context.PublishTemplate))
						{
							applied |= accelerator.ResolveSymbol(context);
						}
					}
				}
				// Steps back whether or not the lookup applied; the do-while needs a valid
				// starting position, which EnableControl ensures by rejecting an empty buffer.
				buffer.LoadActivity--;
			} while (buffer.LoadActivity >= 0);
			return applied;
		}

		internal static bool EnableControl(DiskTree context, BitmapResolver applier, AddinInvoker accelerator)
		{
			DialogList buffer = context.EnableControl;
			if ((buffer.CopyPane == 0) || (context.CopyPane == 0))
				return false;
			bool applied = false;
			context.UpdateControl(accelerator.ExitAssembly.LoadQueue());
			if (!accelerator.ExitAssembly.ListDirectory())
			{
				// Unless applier.ExitAssembly is set, the forward pass is bracketed by
				// FormatProject and ExtractIcon on the buffer.
				if (!applier.ExitAssembly)
					buffer.FormatProject();
				buffer.LoadActivity = 0;
				applied |= CopyDevice(context, accelerator);
				if (!applier.ExitAssembly) buffer.ExtractIcon();
			}
			else
			{
				// The backward pass starts at the last entry.
				buffer.LoadActivity = (buffer.CopyPane) - 1;
				applied |= FormatMemory(context, accelerator);
			}
			return applied;
		}

		internal void ResolveControl(BitmapResolver applier, DiskFactory plan, Otf.OtfFont font, DialogList buffer)
		{
			int tableIndex = applier.PublishFile;
			// Carried across stages, so each stage continues where the previous one stopped and no
			// lookup runs twice.
			int lookupIndex = 0;
			DiskTree context = new DiskTree(tableIndex, font, buffer, applier);
			context.EditBitmap(new DiskTree.Dialog(applier));
			for (int stageIndex = 0; stageIndex < this.stages[tableIndex].Count; stageIndex++)
			{
				ReferenceSerializer stage = this.stages[tableIndex][stageIndex];
				for (; lookupIndex < stage.keywordsToken; lookupIndex++)
				{
					TeltanexCollection lookup = this.wrapperAvailable[tableIndex][lookupIndex];
					int index = lookup.keywordsToken;
					AddinInvoker accelerator = applier.GenerateServer(index);
					context.DetachOutline(index);
					context.QuotePlugin(lookup.wrapperAvailable, false);
					context.SearchMenuItem(lookup.pathAvailable, false);
					context.PublishPage(lookup.idInitialized, false);
					context.InsertPackage = lookup.handler;
					context.InsertStub(lookup.nodeMap, false);
					EnableControl(context, applier, accelerator);
				}
				// The callback runs after every lookup of its stage has been applied; stages
				// without one are skipped.
				if (stage.idInitialized != null)
				{
					stage.idInitialized.ResolveSymbol(plan, font, buffer);
				}
			}
		}

		internal void ConnectOptions(DiskFactory plan, Otf.OtfFont font, DialogList buffer)
		{
			var feature = new QueueOptions(font.CheckNode);
			ResolveControl(feature, plan, font, buffer);
		}

		internal void QuoteMemory(DiskFactory plan, Otf.OtfFont font, DialogList buffer)
		{
			var feature = new DeploymentSet(font.CopyPane);
			ResolveControl(feature, plan, font, buffer);
		}

		
	}
}

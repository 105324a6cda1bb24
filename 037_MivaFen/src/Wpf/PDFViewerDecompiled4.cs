/*
 * Applies table-driven rewrite and attachment rules to the items of the buffer held in a
 * StubCollection context. The buffer is context.SortBuilder: ReduceDevice() is the item at
 * position PrintNode, and OpenAspect is the key that is looked up in index tables through
 * BatchBuildWindow or CleanNetwork. MenuItemSet builds one handler per subtable from a numeric
 * type code and tries them in order until one reports a change. SelectionHelper and DomainProvider
 * share one path: DiskFactory.ExtractPath matches an input sequence and records the matched
 * positions in a 64-slot array, and SelectionHelper.SortBuilder then runs the nested lookup
 * records while it shifts those positions as the buffer grows or shrinks. The remaining classes
 * only hold data.
 */
using System;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Named base handler: ToString returns the name given to the constructor, and both virtual
	/// entry points throw unless a subclass overrides them.
	/// </summary>
	internal class PaneService : DockingPaneDictionary
	{
		protected string optionsCollection;
		internal PaneService(string name)
		{
			optionsCollection = name;
		}
		public virtual bool AddDatabase(StubCollection context)
		{
			throw new System.NotImplementedException();
		}
		public virtual bool ChangeGroup(BitmapSerializer request)
		{
			throw new System.NotImplementedException();
		}
		public override string ToString()
		{
			return optionsCollection;
		}
	}
	/// <summary>
	/// Attaches the current item to one component of an earlier item that it finds by a backward
	/// scan. The anchor is chosen by the earlier item's row, the component and the current item's
	/// class.
	/// </summary>
	internal class ToolbarInvoker : PaneService
	{
		private OutlineScope subtable;
		internal ToolbarInvoker(OutlineScope subtable) : base(AssemblyDesigner.ViewDomain(82411))
		{
			this.subtable = subtable;
		}
		/// <summary>
		/// Returns false and touches nothing when the current item is not covered. On the other
		/// failure paths it calls DisableAspect over the range it scanned before returning false.
		/// </summary>
		public override bool AddDatabase(StubCollection context)
		{
			ToolbarResolver buffer = context.SortBuilder;
			// A negative index means the current item is absent from the first index table. The
			// method returns at once, before the scan cache is read.
			int markIndex = subtable.SaveMenuItem.BatchBuildWindow(buffer.ReduceDevice().OpenAspect);
			if (markIndex < 0)
			{
				return false;
			}
			// The skipper's ListCondition tests each earlier item below, and the skipper is set up
			// with 8 before the scan.
			MenuStack skipper = context.TestCommand;
			skipper.BatchBuildForm(8);
			// ListDevice and ShowComponent cache how far an earlier call scanned and which
			// position it found. If the cache lies past the current position it is stale, so it is
			// reset to "scanned nothing, found nothing".
			if (context.ListDevice > buffer.PrintNode)
			{
				context.ListDevice = 0;
				context.ShowComponent = -1;
			}
			// Scans only the positions that were not scanned before. With ListDevice 3 and
			// PrintNode 7 it tests positions 6, 5, 4 and 3, and it stops at the first one for
			// which ListCondition returns 0.
			int index = buffer.PrintNode;
			while (index > context.ListDevice)
			{
				if (skipper.ListCondition(buffer.ShowComponent[index - 1]) == 0)
				{
					context.ShowComponent = index - 1;
					break;
				}
				index--;
			}
			// Records the current position so that the next call for a later item scans only the
			// new stretch.
			context.ListDevice = buffer.PrintNode;
			// ShowComponent holds -1 when no earlier candidate exists, either from this scan or
			// from the cache. The whole range from 0 through the current position is then passed
			// to DisableAspect.
			if (context.ShowComponent == -1)
			{
				buffer.DisableAspect(0, buffer.PrintNode + 1);
				return false;
			}
			int ligatureIndex = context.ShowComponent;
			// The found item must also appear in the second index table, and its row there selects
			// the component array.
			int ligatureCoverageIndex = subtable.BatchBuildCondition.BatchBuildWindow(buffer.ShowComponent[ligatureIndex].OpenAspect);
			if (ligatureCoverageIndex == -1)
			{
				buffer.DisableAspect(ligatureIndex, buffer.PrintNode + 1);
				return false;
			}
			int componentCount = subtable.RegisterPath[ligatureCoverageIndex].Length;
			if (componentCount == 0)
			{
				buffer.DisableAspect(ligatureIndex, buffer.PrintNode + 1);
				return false;
			}
			// Component choice: when both items carry the same nonzero id and the current item has
			// a nonzero component number, that number is clamped to componentCount. Otherwise the
			// last component is used. With 3 components, a number of 2 gives index 1 and a number
			// of 5 gives index 2. A mismatched id gives index 2.
			int ligatureId = buffer.ShowComponent[ligatureIndex].DisableXmlFile();
			int markId = buffer.ReduceDevice().DisableXmlFile();
			int markComponent = buffer.ReduceDevice().CleanDeployment();
			int componentIndex;
			if (ligatureId != 0 && ligatureId == markId && markComponent > 0)
			{
				componentIndex = System.Math.Min(componentCount, buffer.ReduceDevice().CleanDeployment()) - 1;
			}
			else
				componentIndex = componentCount - 1;
			// The record's SelectBookmark class is the third coordinate of the anchor lookup,
			// after the row and the component.
			TeltanexSettings markRecord = subtable.PrintDrive[markIndex];
			int markClass = markRecord.SelectBookmark;
			TreeNodeContext anchor = subtable.NavigateSolution(ligatureCoverageIndex, componentIndex, markClass);
			// ToggleStore does the final placement, and its result becomes the handler's result.
			return EmulatorManager.ToggleStore(context, markRecord, anchor, subtable.LoadPath, ligatureIndex);
		}
	}
	/// <summary>
	/// Replaces the current item with one entry from its list of alternatives. The entry is chosen
	/// by the item's mask bits, or at random.
	/// </summary>
	internal class ReferenceDesigner : NodeQueue
	{
		private Solution subtable;
		internal ReferenceDesigner(Solution subtable)
		{
			this.subtable = subtable;
		}
		public override bool AddDatabase(StubCollection context)
		{
			bool applied = false;
			ResourceOptions glyph = context.SortBuilder.ReduceDevice();
			// The index must be non-negative and also inside UncheckConnection. An index past the
			// end is ignored and is not an error.
			int index = subtable.DetachMenu.BatchBuildWindow(glyph.OpenAspect);
			if (index >= 0)
			{
				if (index < subtable.UncheckConnection.Length)
				{
					ushort[] alternates = subtable.UncheckConnection[index];
					int count = alternates.Length;
					if (count > 0)
					{
						// The alternative number is the item's bits under the lookup mask, shifted
						// down to bit 0. With lookupMask 48 and glyphMask 32 the shift is 4 and
						// the number is 2, so alternates[1] is chosen.
						int glyphMask = context.SortBuilder.ReduceDevice().ProcessPane;
						int lookupMask = context.ShowDomain;
						int shift = CountTrailingZeros(lookupMask);
						int alternateIndex = (lookupMask & glyphMask) >> shift;
						// The value 255 requests a random choice, but only when AddToolbar is set.
						// Before choosing, ProcessDrive runs from 0 to ListDevice. When AddToolbar
						// is not set, 255 stays as it is and applies only if the list has at least
						// 255 entries.
						if (alternateIndex == 255)
						{
							if (context.AddToolbar)
							{
								context.SortBuilder.ProcessDrive(0, context.SortBuilder.ListDevice);
								// A new Random is created on each call, and Next() % count + 1
								// always lies in 1..count.
								alternateIndex = new System.Random().Next() % count + 1;
							}
						}
						// Number 0 means "no alternative", and numbers above count are ignored. In
						// both cases the item is left unchanged and false is returned.
						if (alternateIndex > 0 && alternateIndex <= count)
						{
							context.ChangeResource(alternates[alternateIndex - 1]);
							applied = true;
						}
					}
				}
			}
			return applied;
		}
		/// <summary>
		/// Counts the trailing zero bits. value &amp; -value keeps only the lowest set bit, and
		/// each mask test subtracts the width of the half it falls in. For 8: 32 becomes 31, then
		/// 15, then 7, then 3, and the last two masks miss, so the result is 3. For 0 the result is
		/// 32, and for int.MinValue it is 31.
		/// </summary>
		private int CountTrailingZeros(int value)
		{
			int zeros = 32;
			value = (value & -value);
			if (value != 0)
			{
				zeros--;
			}
			if ((value & 65535) != 0)
			{
				zeros -= 16;
			}
			if ((value & 16711935) != 0)
			{
				zeros -= 8;
			}
			if ((value & 252645135) != 0)
			{
				zeros -= 4;
			}
			if ((value & 858993459) != 0)
			{
				zeros -= 2;
			}
			if ((value & 1431655765) != 0)
			{
				zeros--;
			}
			return zeros;
		}
	}
	/// <summary>
	/// Base for sequence rules with optional backward and forward context. It builds the matching
	/// subclass from a format number and holds the shared code for matching, context checks and the
	/// nested-lookup replay.
	/// </summary>
	internal class SelectionHelper : NodeQueue
	{
		private enum MatchKind
		{
			Glyph,
			Class,
			Coverage
		}
		/// <summary>
		/// Matcher that tests each input position against its own index table. The indices array is
		/// 0..n-1, so input value i selects coverages[i].
		/// </summary>
		internal class ConditionSettings : DiskFactory.SymbolStream
		{
			private PathList[] coverages;
			private int[] indices;
			internal int[] ExtractIcon
			{
				get
				{
					return indices;
				}
			}
			internal ConditionSettings(PathList[] coverages)
			{
				this.coverages = coverages;
				indices = new int[coverages.Length];
				for (int i = 0; i < indices.Length; i++)
				{
					indices[i] = i;
				}
			}
			internal override bool SearchTextFile(ResourceOptions glyph, int value, object data)
			{
				return coverages[value].CleanNetwork(glyph.OpenAspect);
			}
		}
		/// <summary>
		/// Matcher that succeeds when the class that the StoreEditor passed as data assigns to the
		/// item equals the expected value.
		/// </summary>
		internal class ActionToken : DiskFactory.SymbolStream
		{
			internal ActionToken()
			{
			}
			internal override bool SearchTextFile(ResourceOptions glyph, int value, object data)
			{
				return ((StoreEditor)data).LoadPane(glyph.OpenAspect) == value;
			}
		}
		/// <summary>
		/// Scratch array for the matched positions that ExitLine fills and SortBuilder rewrites.
		/// Its 64 slots are the limit that SortBuilder enforces when the match grows.
		/// </summary>
		protected int[] currentLog = new int[64];
		public SelectionHelper()
		{
		}
		/// <summary>
		/// Format numbers 1, 2 and 3 select PackageInvoker, ViewScope and GroupTable. Any other
		/// number returns null.
		/// </summary>
		internal static SelectionHelper ProcessPane(ImageProvider subtable)
		{
			SelectionHelper result = null;
			switch (subtable.ViewProject)
			{
			case 1:
				result = new PackageInvoker((DirectoryScope)subtable);
				break;
			case 2:
				result = new ViewScope((SymbolTree)subtable);
				break;
			case 3:
				result = new GroupTable((ComponentSerializer)subtable);
				break;
			}
			return result;
		}
		/// <summary>
		/// When request.Build is set, only rules without backtrack and lookahead parts can match.
		/// Otherwise the context counts are ignored, and either way only the input part is tested.
		/// </summary>
		protected bool DetachDomain(BitmapSerializer request, int inputCount, int[] input, int inputStart, int backtrackCount, int lookaheadCount, int[] lookupRecords, MemoryType lookupContext)
		{
			if (request.Build ? (backtrackCount == 0 && lookaheadCount == 0) : true)
			{
				return DiskFactory.ExitLine(request, inputCount, input, inputStart, lookupContext.BatchBuildForm, lookupContext.Build);
			}
			return false;
		}
		/// <summary>
		/// Matches the input from the current position first, then the lookahead from matchEnd,
		/// then the backtrack before the current position. Only when all three succeed does it call
		/// DeleteAssembly over start..end and replay the lookup records. A failed backtrack passes
		/// the examined span to DisableAspect. A failed input or lookahead passes PrintNode..end to
		/// TogglePane.
		/// </summary>
		protected bool ExitLine(StubCollection context, int inputCount, int[] input, int inputStart, int[] backtrack, int backtrackCount, int[] lookahead, int lookaheadCount, int[] lookupRecords, MemoryType lookupContext)
		{
			int end = context.SortBuilder.PrintNode;
			int matchEnd = 0;
			if (DiskFactory.ExtractPath(context, inputCount, input, inputStart, lookupContext.BatchBuildForm, lookupContext.Build, ref matchEnd, this.currentLog, null))
			{
				end = matchEnd;
				// A matchEnd of 0 is treated as failure even when ExtractPath reports success.
				if (matchEnd != 0 && ExtractPath(context, lookupContext, lookahead, lookaheadCount, matchEnd, ref end))
				{
					int start = context.SortBuilder.ShowDomain;
					if (!Build(context, lookupContext, backtrack, backtrackCount, ref start))
					{
						context.SortBuilder.DisableAspect(start, end);
						return false;
					}
					context.SortBuilder.DeleteAssembly(start, end);
					SortBuilder(context, inputCount + 1, this.currentLog, lookupRecords, matchEnd);
					return true;
				}
			}
			context.SortBuilder.TogglePane(context.SortBuilder.PrintNode, end);
			return false;
		}
		/// <summary>
		/// Hooks that return null here, for subclasses that supply their own matchers.
		/// </summary>
		protected virtual DiskFactory.SymbolStream CloneXmlFile()
		{
			return null;
		}
		protected virtual DiskFactory.SymbolStream HideActivity()
		{
			return null;
		}
		protected virtual DiskFactory.SymbolStream BatchBuildForm()
		{
			return null;
		}
		/// <summary>
		/// Forward context check: the skipper starts just before start and uses the lookup's
		/// ExitView and SelectGroup matcher and data. On success end is one past the last matched
		/// item. On failure end is the position that ProcessPane reported.
		/// </summary>
		protected bool ExtractPath(StubCollection context, MemoryType lookupContext, int[] lookahead, int count, int start, ref int end)
		{
			MenuStack skipper = context.FreeMemory;
			skipper.SelectGroup(start - 1);
			skipper.Build(lookupContext.ExitView, lookupContext.SelectGroup);
			skipper.ExitView(lookahead, 0);
			int[] unsafeTo = new int[1];
			for (int i = 0; i < count; i++)
			{
				if (!skipper.ProcessPane(unsafeTo))
				{
					end = unsafeTo[0];
					return false;
				}
			}
			end = skipper.HideActivity + 1;
			return true;
		}
		/// <summary>
		/// Backward context check, starting at the buffer's ReplaceAssistant with the CloneXmlFile
		/// and HideActivity matcher and data. Success sets start to the earliest matched position.
		/// Failure sets it to the position that DetachDomain reported.
		/// </summary>
		protected virtual bool Build(StubCollection context, MemoryType lookupContext, int[] backtrack, int count, ref int start)
		{
			MenuStack skipper = context.FreeMemory;
			skipper.SelectGroup(context.SortBuilder.ReplaceAssistant);
			skipper.Build(lookupContext.CloneXmlFile, lookupContext.HideActivity);
			skipper.ExitView(backtrack, 0);
			int[] unsafeFrom = new int[1];
			for (int i = 0; i < count; i++)
			{
				if (!skipper.DetachDomain(unsafeFrom))
				{
					start = unsafeFrom[0];
					return false;
				}
			}
			start = skipper.HideActivity;
			return true;
		}
		/// <summary>
		/// Runs the nested lookups named by lookupRecords. The records come in pairs of a match
		/// index and a lookup index, and both use only their low 16 bits. The positions are first
		/// moved into the coordinates that ReplaceAssistant counts in: with PrintNode 10 and
		/// ReplaceAssistant 4, delta is -6, so position 12 becomes 6.
		/// </summary>
		internal static void SortBuilder(StubCollection context, int count, int[] matchPositions, int[] lookupRecords, int matchEnd)
		{
			ToolbarResolver buffer = context.SortBuilder;
			int backtrackLength = buffer.ReplaceAssistant;
			int end = backtrackLength + matchEnd - buffer.PrintNode;
			int delta = backtrackLength - buffer.PrintNode;
			for (int i = 0; i < count; i++)
			{
				matchPositions[i] += delta;
			}
			for (int i = 0; i < lookupRecords.Length; i += 2)
			{
				int index = lookupRecords[i] & 65535;
				if (index < count)
				{
					// The length before this nested lookup. It is used to skip positions that fall
					// past the current content and to measure how far the lookup changed the
					// length.
					int originalLength = buffer.ReplaceAssistant + buffer.SplitDirectory;
					if (matchPositions[index] < originalLength)
					{
						// When DisableCondition fails for the target position, the remaining
						// records are abandoned, but the final DisableCondition(end) still runs.
						if (!buffer.DisableCondition(matchPositions[index]))
						{
							break;
						}
						if (context.ProcessBookmark(lookupRecords[i + 1] & 65535))
						{
							// Keeps the later positions in step with the length change. For growth
							// by 1 at index 0 with [5,6,7], the tail is shifted and refilled to
							// [5,6,7,8]. For shrinkage by 1, the entry after index 0 is dropped
							// and the rest are decreased, which gives [5,6].
							int lengthChange = buffer.ReplaceAssistant + buffer.SplitDirectory - originalLength;
							if (lengthChange != 0)
							{
								end += lengthChange;
								// end never falls below the position that was just rewritten. Any
								// shortfall is moved into lengthChange, so the later positions
								// shift by the same amount.
								if (end < matchPositions[index])
								{
									lengthChange += matchPositions[index] - end;
									end = matchPositions[index];
								}
								int next = index + 1;
								if (lengthChange <= 0)
								{
									// Shrinkage is clamped so that it never removes more than the
									// entries after index.
									lengthChange = System.Math.Max(lengthChange, next - count);
									next -= lengthChange;
								}
								else if (lengthChange + count > 64)
								{
									break;
								}
								Array.Copy(matchPositions, next, matchPositions, next + lengthChange, count - next);
								next += lengthChange;
								count += lengthChange;
								for (int j = index + 1; j < next; j++)
								{
									matchPositions[j] = matchPositions[j - 1] + 1;
								}
								for (; next < count; next++)
								{
									matchPositions[next] += lengthChange;
								}
							}
						}
					}
				}
			}
			// Runs with the final end even when the loop broke early.
			buffer.DisableCondition(end);
		}
	}
	/// <summary>
	/// Sequence rules keyed by item classes. The current item must be covered, and its class
	/// selects the rule set. All three matcher and data pairs use ActionToken, each with a
	/// different class table.
	/// </summary>
	internal class ViewScope : SelectionHelper
	{
		private SymbolTree subtable;
		internal ViewScope(SymbolTree subtable)
		{
			this.subtable = subtable;
		}
		public override bool AddDatabase(StubCollection context)
		{
			if (!subtable.CleanNetwork(context.SortBuilder.ReduceDevice().OpenAspect))
			{
				return false;
			}
			SelectionHelper.ActionToken matchClass = new SelectionHelper.ActionToken();
			MemoryType lookupContext = new MemoryType(matchClass, subtable.SaveVector, matchClass, subtable.DisconnectActivator, matchClass, subtable.CloneStub);
			int inputClass = subtable.DisconnectActivator.LoadPane(context.SortBuilder.ReduceDevice().OpenAspect);
			// A class with no rule set makes the rule fail. It is not treated as an error.
			if (inputClass >= subtable.SaveDrive.Length)
			{
				return false;
			}
			AddinDictionary[] ruleSet = subtable.SaveDrive[inputClass];
			return ApplyRuleSet(ruleSet, context, lookupContext);
		}
		/// <summary>
		/// Rules are tried in array order and the first that matches wins, so the order of the
		/// rules affects the output.
		/// </summary>
		private bool ApplyRuleSet(AddinDictionary[] rules, StubCollection context, MemoryType lookupContext)
		{
			for (int i = 0; i < rules.Length; i++)
			{
				if (ExitLine(context, rules[i].ExtractMenu.Length, rules[i].ExtractMenu, 0, rules[i].DeployNetwork, rules[i].DeployNetwork.Length, rules[i].CheckCommand, rules[i].CheckCommand.Length, rules[i].EnableRegistry, lookupContext))
				{
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Sequence rules without backtrack or lookahead. Format 1 matches literal item values, format
	/// 2 matches classes, and format 3 matches one index table per position. Any other format
	/// returns false.
	/// </summary>
	internal class DomainProvider : NodeQueue
	{
		private DriveFactory subtable;
		protected int[] currentLog = new int[64];
		internal DomainProvider(DriveFactory subtable)
		{
			this.subtable = subtable;
		}
		public override bool AddDatabase(StubCollection context)
		{
			switch (subtable.ViewProject)
			{
			case 1:
				return ApplyGlyphFormat(context, (FileOptions)subtable);
			case 2:
				return ApplyClassFormat(context, (PluginInvoker)subtable);
			case 3:
				return ApplyCoverageFormat(context, (FileToken)subtable);
			default:
				return false;
			}
		}
		private bool ApplyGlyphFormat(StubCollection context, FileOptions format)
		{
			int index = format.DetachMenu.BatchBuildWindow(context.SortBuilder.ReduceDevice().OpenAspect);
			if (index == -1)
			{
				return false;
			}
			BitmapToken[] ruleSet = format.AddAction[index];
			// Only the input matcher is set, and it receives no data.
			MemoryType lookupContext = new MemoryType(null, null, new DiskFactory.OutlineContext(), null, null, null);
			return ApplyRuleSet(ruleSet, context, lookupContext);
		}
		private bool ApplyRuleSet(BitmapToken[] rules, StubCollection context, MemoryType lookupContext)
		{
			bool applied = false;
			for (int i = 0; i < rules.Length; i++)
			{
				if (ApplyRule(rules[i], context, lookupContext))
				{
					return true;
				}
			}
			return applied;
		}
		private bool ApplyRule(BitmapToken rule, StubCollection context, MemoryType lookupContext)
		{
			return ApplyLookup(context, rule.ExtractMenu.Length, rule.ExtractMenu, 0, rule.EnableRegistry, lookupContext);
		}
		private bool ApplyClassFormat(StubCollection context, PluginInvoker format)
		{
			// The coverage test uses the subtable's own CleanNetwork, and then the format's class
			// table selects the rule set.
			if (!subtable.CleanNetwork(context.SortBuilder.ReduceDevice().OpenAspect))
			{
				return false;
			}
			StoreEditor classDefinition = format.CloneOutline;
			int inputClass = classDefinition.LoadPane(context.SortBuilder.ReduceDevice().OpenAspect);
			if (inputClass >= format.AddAction.Length)
			{
				return false;
			}
			BitmapToken[] ruleSet = format.AddAction[inputClass];
			MemoryType lookupContext = new MemoryType(null, null, new SelectionHelper.ActionToken(), classDefinition, null, null);
			return ApplyRuleSet(ruleSet, context, lookupContext);
		}
		private bool ApplyCoverageFormat(StubCollection context, FileToken format)
		{
			// The first index table must contain the current item. The remaining Length-1 tables
			// are then matched from input index 1. With 3 tables, inputCount is 2 and the items
			// are tested against tables 1 and 2.
			if (format.BatchBuildDevice[0].BatchBuildWindow(context.SortBuilder.ReduceDevice().OpenAspect) == -1)
			{
				return false;
			}
			int[] lookupRecords = format.EnableRegistry;
			SelectionHelper.ConditionSettings matchCoverage = new SelectionHelper.ConditionSettings(format.BatchBuildDevice);
			MemoryType lookupContext = new MemoryType(null, null, matchCoverage, matchCoverage.ExtractIcon, null, null);
			return ApplyLookup(context, format.BatchBuildDevice.Length - 1, matchCoverage.ExtractIcon, 1, lookupRecords, lookupContext);
		}
		/// <summary>
		/// On a match, ProcessDrive is called over PrintNode..matchEnd and the records are replayed
		/// with inputCount+1 positions, so the current item is included. On no match, TogglePane is
		/// called over the same span.
		/// </summary>
		private bool ApplyLookup(StubCollection context, int inputCount, int[] input, int inputStart, int[] lookupRecords, MemoryType lookupContext)
		{
			int matchEnd = 0;
			if (DiskFactory.ExtractPath(context, inputCount, input, inputStart, lookupContext.BatchBuildForm, lookupContext.Build, ref matchEnd, this.currentLog, null))
			{
				context.SortBuilder.ProcessDrive(context.SortBuilder.PrintNode, matchEnd);
				SelectionHelper.SortBuilder(context, inputCount + 1, this.currentLog, lookupRecords, matchEnd);
				return true;
			}
			context.SortBuilder.TogglePane(context.SortBuilder.PrintNode, matchEnd);
			return false;
		}
	}
	/// <summary>
	/// Merges a sequence that starts at the current item into one replacement item, after trying
	/// each candidate from the row that the current item selects.
	/// </summary>
	internal class ConnectionResolver : NodeQueue
	{
		private ContextSet subtable;
		internal ConnectionResolver(ContextSet subtable)
		{
			this.subtable = subtable;
		}
		/// <summary>
		/// Non-mutating check on a request sequence. It applies only when the request has exactly 1
		/// + component count elements and elements 1..n equal the components in order.
		/// </summary>
		public override bool ChangeGroup(BitmapSerializer request)
		{
			int index = subtable.DetachMenu.BatchBuildWindow(request.CloneXmlFile[request.HideActivity]);
			if (index == -1)
			{
				return false;
			}
			FileSerializer[] ligatures = subtable.ShowTeltanex[index];
			for (int i = 0; i < ligatures.Length; i++)
			{
				if (WouldApplyLigature(request, ligatures[i]))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// A request [a, b, c] with BatchBuildForm 3 matches only components of length 2 that equal
		/// [b, c].
		/// </summary>
		private bool WouldApplyLigature(BitmapSerializer request, FileSerializer ligature)
		{
			if (request.BatchBuildForm != ligature.QuoteXmlFile.Length + 1)
			{
				return false;
			}
			int i = 1;
			while (i < request.BatchBuildForm)
			{
				if (request.CloneXmlFile[i] != ligature.QuoteXmlFile[i - 1])
				{
					return false;
				}
				i++;
			}
			return true;
		}
		public override bool AddDatabase(StubCollection context)
		{
			ResourceOptions glyph = context.SortBuilder.ReduceDevice();
			int index = subtable.DetachMenu.BatchBuildWindow(glyph.OpenAspect);
			if (index == -1)
			{
				return false;
			}
			FileSerializer[] ligatures = subtable.ShowTeltanex[index];
			for (int i = 0; i < ligatures.Length; i++)
			{
				if (ApplyLigature(context, ligatures[i]))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// A candidate with no components replaces the current item and always succeeds. Otherwise
		/// the components must match after the current item, and the total component count of the
		/// matched items is collected.
		/// </summary>
		private bool ApplyLigature(StubCollection context, FileSerializer ligature)
		{
			if (ligature.QuoteXmlFile.Length == 0)
			{
				context.ChangeResource(ligature.GenerateContext);
				return true;
			}
			int[] totalComponentCount = new int[1];
			int matchEnd = 0;
			int[] matchPositions = new int[64];
			if (!DiskFactory.ExtractPath(context, ligature.QuoteXmlFile.Length, ligature.QuoteXmlFile, 0, new DiskFactory.OutlineContext(), null, ref matchEnd, matchPositions, totalComponentCount))
			{
				context.SortBuilder.TogglePane(context.SortBuilder.PrintNode, matchEnd);
				return false;
			}
			LigateInput(context, ligature.QuoteXmlFile.Length, matchPositions, matchEnd, ligature.GenerateContext, totalComponentCount[0]);
			return true;
		}
		/// <summary>
		/// Replaces the matched items with ligatureGlyph. The kind is decided first: the flags from
		/// the first item hold only if every later matched item passes CleanQueue. When both flags
		/// are false, the result gets class 4 and a new id in 0..7, which is read again once when
		/// the first read is 0.
		/// </summary>
		private bool LigateInput(StubCollection context, int count, int[] matchPositions, int matchEnd, int ligatureGlyph, int totalComponentCount)
		{
			ToolbarResolver buffer = context.SortBuilder;
			buffer.ListMemory(buffer.PrintNode, matchEnd);
			bool isBaseLigature = buffer.ShowComponent[matchPositions[0]].ResolveAction();
			bool isMarkLigature = buffer.ShowComponent[matchPositions[0]].CleanQueue();
			for (int i = 0; i < count; i++)
			{
				if (!buffer.ShowComponent[matchPositions[i + 1]].CleanQueue())
				{
					isBaseLigature = false;
					isMarkLigature = false;
					break;
				}
			}
			bool isLigature = !isBaseLigature && !isMarkLigature;
			ResourceOptions current = buffer.ReduceDevice();
			int glyphClass = isLigature ? 4 : 0;
			int ligatureId = isLigature ? (buffer.FindLine() & 7) : 0;
			if (isLigature && ligatureId == 0)
			{
				ligatureId = buffer.FindLine() & 7;
			}
			int lastLigatureId = current.DisableXmlFile();
			int lastComponentCount = current.DisableCondition();
			int componentsSoFar = lastComponentCount;
			if (isLigature)
			{
				current.DeployDialog(ligatureId, totalComponentCount);
				if (current.AddToolbar() == 12)
				{
					current.EditRegistry(7);
				}
			}
			// The current item is replaced only after the id and component count have been stored
			// on it.
			context.SelectStub(ligatureGlyph, glyphClass);
			// Items that lie between matched positions are stepped over. When isLigature is set,
			// each of them gets the new id and a component number shifted by the components
			// already merged. With componentsSoFar 3 and lastComponentCount 2, a skipped item
			// numbered 2 becomes 3, and one numbered 0 is treated as 2 and also becomes 3.
			for (int i = 0; i < count; i++)
			{
				current = buffer.ReduceDevice();
				for (; buffer.PrintNode < matchPositions[i + 1]; buffer.CleanDeployment(), current = buffer.ReduceDevice())
				{
					if (isLigature)
					{
						int thisComponent = current.CleanDeployment();
						if (thisComponent == 0)
						{
							thisComponent = lastComponentCount;
						}
						int newComponent = componentsSoFar - lastComponentCount + System.Math.Min(thisComponent, lastComponentCount);
						current.FindLine(ligatureId, newComponent);
					}
				}
				lastLigatureId = current.DisableXmlFile();
				lastComponentCount = current.DisableCondition();
				componentsSoFar += lastComponentCount;
				// Moves past the matched item itself, whose counts were folded into
				// componentsSoFar just above.
				buffer.PrintNode++;
			}
			// Later items that still carry the last merged item's id are renumbered in the same
			// way. The walk stops at the first item with a different id or with component 0.
			if (!isMarkLigature && lastLigatureId != 0)
			{
				int index = buffer.PrintNode;
				while (index < buffer.ListDevice)
				{
					if (lastLigatureId != buffer.ShowComponent[index].DisableXmlFile())
					{
						break;
					}
					int thisComponent = buffer.ShowComponent[index].CleanDeployment();
					if (thisComponent == 0)
					{
						break;
					}
					int newComponent = componentsSoFar - lastComponentCount + System.Math.Min(thisComponent, lastComponentCount);
					buffer.ShowComponent[index].FindLine(ligatureId, newComponent);
					index++;
				}
			}
			return true;
		}
	}
	/// <summary>
	/// Base handler without a name. Both entry points throw unless a subclass overrides them.
	/// </summary>
	internal class NodeQueue : DockingPaneDictionary
	{
		public NodeQueue()
		{
		}
		public virtual bool AddDatabase(StubCollection context)
		{
			throw new System.NotImplementedException();
		}
		public virtual bool ChangeGroup(BitmapSerializer request)
		{
			throw new System.NotImplementedException();
		}
	}
	/// <summary>
	/// Builds one handler per subtable of the lookup from its ReplaceOptions code 1..6. Codes 7 and
	/// 8 throw in the constructor, and any other code leaves its slot null.
	/// </summary>
	internal class MenuItemSet : StubTree
	{
		private DockingPaneDictionary[] subtables;
		public MenuItemSet(RegistryList lookup)
		{
			optionsCollection = lookup;
			subtables = new DockingPaneDictionary[lookup.ChangeCondition.Length];
			for (int i = 0; i < subtables.Length; i++)
			{
				switch (lookup.ChangeCondition[i].ReplaceOptions)
				{
				case 1:
					subtables[i] = new XmlFileSite((IconList)lookup.ChangeCondition[i]);
					break;
				case 2:
					subtables[i] = new DomainLayout((ServerTree)lookup.ChangeCondition[i]);
					break;
				case 3:
					subtables[i] = new ReferenceDesigner((Solution)lookup.ChangeCondition[i]);
					break;
				case 4:
					subtables[i] = new ConnectionResolver((ContextSet)lookup.ChangeCondition[i]);
					break;
				case 5:
					subtables[i] = new DomainProvider((DriveFactory)lookup.ChangeCondition[i]);
					break;
				case 6:
					subtables[i] = SelectionHelper.ProcessPane((ImageProvider)lookup.ChangeCondition[i]);
					break;
				case 7:
					throw new System.NotImplementedException();
				case 8:
					throw new System.NotImplementedException();
				}
			}
		}
		/// <summary>
		/// Tries the handlers in array order and stops at the first that reports a change.
		/// </summary>
		internal override bool SearchTextFile(StubCollection context)
		{
			bool applied = false;
			for (int i = 0; i < subtables.Length; i++)
			{
				applied = subtables[i].AddDatabase(context);
				if (applied)
				{
					break;
				}
			}
			return applied;
		}
		/// <summary>
		/// An empty request never applies, and its first element must pass the lookup's own
		/// coverage before any handler is asked.
		/// </summary>
		internal override bool AddDatabase(BitmapSerializer request)
		{
			bool applied = false;
			if (request.BatchBuildForm == 0)
			{
				return false;
			}
			if (!ExtractIcon(request.CloneXmlFile[0]))
			{
				return false;
			}
			for (int i = 0; i < subtables.Length; i++)
			{
				applied = subtables[i].ChangeGroup(request);
				if (applied)
				{
					break;
				}
			}
			return applied;
		}
		internal override bool ExtractIcon(int glyph)
		{
			return optionsCollection.CleanNetwork(glyph);
		}
	}
	/// <summary>
	/// Holds a number, an AddinAttribute and an enabled flag behind properties, with no checks.
	/// </summary>
	internal class AspectContext
	{
		private int number;
		private AddinAttribute attribute;
		private bool enabled;
		internal int ExtractIcon
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}
		internal AddinAttribute AddDatabase
		{
			get
			{
				return attribute;
			}
			set
			{
				attribute = value;
			}
		}
		internal bool ChangeGroup
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}
		public AspectContext()
		{
		}
	}
	/// <summary>
	/// Holds two integers behind properties, with no checks.
	/// </summary>
	internal class AspectManager
	{
		private int firstValue;
		private int secondValue;
		internal int SearchTextFile
		{
			get
			{
				return firstValue;
			}
			set
			{
				firstValue = value;
			}
		}
		internal int ExtractIcon
		{
			get
			{
				return secondValue;
			}
			set
			{
				secondValue = value;
			}
		}
		public AspectManager()
		{
		}
	}
	/// <summary>
	/// Integer constants and two 25-entry string tables whose entries come from
	/// AssemblyDesigner.ViewDomain. The first two entries are the same in both tables.
	/// </summary>
	internal class TemplateSerializer
	{
		internal const int valuesEnabled = -1;
		internal const int optionsCollection = 63;
		internal const int currentMessage = -1;
		internal const int currentLog = 61;
		internal const int firstId = 125;
		internal const int parentFilter = 8205;
		internal const int colorHandle = 8204;
		internal static string[] fontInitialized = new string[]
		{
			AssemblyDesigner.ViewDomain(82460),
			AssemblyDesigner.ViewDomain(82469),
			AssemblyDesigner.ViewDomain(82478),
			AssemblyDesigner.ViewDomain(82487),
			AssemblyDesigner.ViewDomain(82496),
			AssemblyDesigner.ViewDomain(82505),
			AssemblyDesigner.ViewDomain(82514),
			AssemblyDesigner.ViewDomain(82523),
			AssemblyDesigner.ViewDomain(82532),
			AssemblyDesigner.ViewDomain(82541),
			AssemblyDesigner.ViewDomain(82550),
			AssemblyDesigner.ViewDomain(82559),
			AssemblyDesigner.ViewDomain(82568),
			AssemblyDesigner.ViewDomain(82577),
			AssemblyDesigner.ViewDomain(82586),
			AssemblyDesigner.ViewDomain(82595),
			AssemblyDesigner.ViewDomain(82604),
			AssemblyDesigner.ViewDomain(82613),
			AssemblyDesigner.ViewDomain(82622),
			AssemblyDesigner.ViewDomain(82631),
			AssemblyDesigner.ViewDomain(82640),
			AssemblyDesigner.ViewDomain(82649),
			AssemblyDesigner.ViewDomain(82658),
			AssemblyDesigner.ViewDomain(82667),
			AssemblyDesigner.ViewDomain(82676)
		};
		internal static string[] activeCategory = new string[]
		{
			AssemblyDesigner.ViewDomain(82460),
			AssemblyDesigner.ViewDomain(82469),
			AssemblyDesigner.ViewDomain(31465),
			AssemblyDesigner.ViewDomain(82685),
			AssemblyDesigner.ViewDomain(82690),
			AssemblyDesigner.ViewDomain(82693),
			AssemblyDesigner.ViewDomain(82698),
			AssemblyDesigner.ViewDomain(82703),
			AssemblyDesigner.ViewDomain(82708),
			AssemblyDesigner.ViewDomain(82713),
			AssemblyDesigner.ViewDomain(12418),
			AssemblyDesigner.ViewDomain(82718),
			AssemblyDesigner.ViewDomain(82721),
			AssemblyDesigner.ViewDomain(82726),
			AssemblyDesigner.ViewDomain(82731),
			AssemblyDesigner.ViewDomain(82738),
			AssemblyDesigner.ViewDomain(82743),
			AssemblyDesigner.ViewDomain(82750),
			AssemblyDesigner.ViewDomain(82757),
			AssemblyDesigner.ViewDomain(82764),
			AssemblyDesigner.ViewDomain(82771),
			AssemblyDesigner.ViewDomain(82778),
			AssemblyDesigner.ViewDomain(82785),
			AssemblyDesigner.ViewDomain(82792),
			AssemblyDesigner.ViewDomain(82799)
		};
		public TemplateSerializer()
		{
		}
	}
	/// <summary>
	/// One entry of a chain that is linked backwards through Build. It records an index, a length
	/// and start and end types, and keeps first and last node references.
	/// </summary>
	internal class TeltanexManager
	{
		private TeltanexManager previous;
		private NodeResolver firstNode;
		private NodeResolver lastNode;
		private int value;
		private int index;
		private int length;
		private ConnectionType startType;
		private ConnectionType endType;
		private ComponentConverter[] converters;
		internal TeltanexManager Build
		{
			get
			{
				return previous;
			}
			set
			{
				previous = value;
			}
		}
		internal NodeResolver ExitView
		{
			get
			{
				return firstNode;
			}
			set
			{
				firstNode = value;
			}
		}
		internal NodeResolver SelectGroup
		{
			get
			{
				return lastNode;
			}
			set
			{
				lastNode = value;
			}
		}
		internal int ToggleStore
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}
		internal int OrderTreeNode
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}
		internal int OpenAspect
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}
		internal ConnectionType ListCondition
		{
			get
			{
				return startType;
			}
			set
			{
				startType = value;
			}
		}
		internal ConnectionType ProcessPane
		{
			get
			{
				return endType;
			}
			set
			{
				endType = value;
			}
		}
		internal ComponentConverter[] DetachDomain
		{
			get
			{
				return converters;
			}
			set
			{
				converters = value;
			}
		}
		/// <summary>
		/// The chain starts with a single node that wraps the outline, so the first and last node
		/// are the same object. The length is taken from outline.SortBuilder, both types start as
		/// ConnectionType.optionsCollection, and there is no previous entry and no converter array.
		/// </summary>
		internal TeltanexManager(int index, OutlineManager outline)
		{
			NodeResolver node = new NodeResolver();
			node.ExtractIcon = outline;
			this.index = index;
			length = outline.SortBuilder;
			firstNode = node;
			lastNode = node;
			startType = ConnectionType.optionsCollection;
			endType = ConnectionType.optionsCollection;
			converters = null;
			previous = null;
		}
	}
}

/*
 * Tests glyphs in a buffer against a sequence of input values. An EmulatorHelper instance holds
 * options set through its setters and judges one glyph at a time: PrintControl says whether it
 * matches and OrderForm whether it may be skipped. The static FreeAddin steps the context's
 * CopyPartition object across count glyphs, records where each one matched, rejects matches that
 * cross into another ligature and sums component counts.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class EmulatorHelper
	{
		internal const int nodeInitialized = 1 << 6;
		private int lookupProps = 0;
		/// <summary>
		/// -1 sets every bit, so by default any glyph with a nonzero OrderForm passes the mask
		/// test.
		/// </summary>
		private int mask = -1;
		private bool ignoreZwnj = false;
		private bool ignoreZwj = false;
		private bool perSyllable = false;
		/// <summary>
		/// Zero turns off the syllable test; UpdateGroup stores a nonzero value only if BuildFile
		/// enabled per-syllable matching earlier.
		/// </summary>
		private byte syllable = 0;
		private EmulatorHelper.PartitionType matcher = null;
		private object matchData = null;
		internal void UpdateOptions(bool value)
		{
			ignoreZwnj = value;
		}
		internal void DisableDrive(bool value)
		{
			ignoreZwj = value;
		}
		internal void DisconnectPartition(int value)
		{
			lookupProps = value;
		}
		internal void CloseMenuItem(int value)
		{
			mask = value;
		}
		internal void BuildFile(bool value)
		{
			perSyllable = value;
		}
		internal void UpdateGroup(byte value)
		{
			syllable = perSyllable ? value : (byte)0;
		}
		internal void ExitGroup(EmulatorHelper.PartitionType value, object data)
		{
			matcher = value;
			matchData = data;
		}
		/// <summary>
		/// Returns nodeInitialized when the mask test fails, when a nonzero syllable differs, or
		/// when the matcher rejects the glyph; nextData when the matcher accepts it; childId when
		/// no matcher is set.
		/// </summary>
		internal EmulatorHelper.StoreScope PrintControl(SelectionTable glyphInfo, int index)
		{
			if ((glyphInfo.OrderForm & mask) != 0)
			{
				if (syllable == 0 || syllable == glyphInfo.NavigateForm)
				{
					if (matcher != null)
					{
						if (matcher.DisconnectForm(glyphInfo, index, matchData))
							return EmulatorHelper.StoreScope.nextData;
					}
					else
						return EmulatorHelper.StoreScope.childId;
				}
			}
			return EmulatorHelper.StoreScope.nodeInitialized;
		}
		/// <summary>
		/// The ExtractDockingPane test comes first and yields nextData; after it, a failed
		/// TestPackage, or IncreaseProcess without ignoreZwnj, or Deploy without ignoreZwj, yields
		/// nodeInitialized; anything else yields childId.
		/// </summary>
		internal EmulatorHelper.LineService OrderForm(ComponentCollection context, SelectionTable info)
		{
			if (!context.ExtractDockingPane(info, lookupProps))
				return EmulatorHelper.LineService.nextData;
			if (!info.TestPackage())
				return EmulatorHelper.LineService.nodeInitialized;
			if (((!ignoreZwnj && info.IncreaseProcess()) || (!ignoreZwj && info.Deploy())))
				return EmulatorHelper.LineService.nodeInitialized;
			return EmulatorHelper.LineService.childId;
		}
		/// <summary>
		/// data.BuildPage[0] is never checked: with count 3, BuildPage[1] is matched against
		/// input[0] and BuildPage[2] against input[1].
		/// </summary>
		internal static bool ChangeResource(IconList data, int count, int[] input, int startIndex, EmulatorHelper.PartitionType matcher, object matchData)
		{
			if (count != data.ReplaceFile)
				return false;
			SelectionTable glyphInfo = new SelectionTable();
			for (int i = 1; i < count; ++i)
			{
				glyphInfo.ExitGroup = data.BuildPage[i];
				if (!matcher.DisconnectForm(glyphInfo, input[i - 1], matchData))
					return false;
			}
			return true;
		}
		internal class AssemblyDictionary : PartitionType
		{
			internal override bool DisconnectForm(SelectionTable glyphInfo, int index, object context)
			{
				return glyphInfo.ExitGroup == index;
			}
		}
		internal class PartitionType
		{
			internal virtual bool DisconnectForm(SelectionTable glyphInfo, int index, object context)
			{
				return false;
			}
		}
		internal enum LineService
		{
			nodeInitialized,
			nextData,
			childId
		}
		internal enum StoreScope
		{
			nodeInitialized,
			nextData,
			childId
		}
		/// <summary>
		/// count must be below 64 and matchPositions must hold count + 1 slots: slot 0 gets the
		/// start index and slot i + 1 the position reached for input i. endIndex ends one past the
		/// last match, or takes the unsafeTo value written by the failing step.
		/// </summary>
		internal static bool FreeAddin(ComponentCollection context, int count, int[] input, int inputStart, EmulatorHelper.PartitionType matcher, object matchData, ref int endIndex, int[] matchPositions, int[] totalComponentCount)
		{
			if (count >= nodeInitialized)
				return false;
			var buffer = context.NavigateForm;
			var skipper = context.CopyPartition;
			skipper.DisableDrive(buffer.DetachActivator);
			skipper.BatchBuildTreeNode(matcher, matchData);
			skipper.UpdateOptions(input, inputStart);
			int totalComponents = 0;
			int firstLigatureId = buffer.JoinQueue().CloneDatabase();
			int firstLigatureComponent = buffer.JoinQueue().ReplaceStore();
			var ligatureBase = LigatureBase.NotChecked;
			int[] unsafeTo = new int[1];
			for (int i = 0; i < count; ++i)
			{
				if (!skipper.ExitGroup(unsafeTo))
				{
					endIndex = unsafeTo[0];
					return false;
				}
				matchPositions[i + 1] = skipper.SplitBookmark;
				int thisLigatureId = buffer.SortContext[skipper.SplitBookmark].CloneDatabase();
				int thisLigatureComponent = buffer.SortContext[skipper.SplitBookmark].ReplaceStore();
				// Inside a ligature, a glyph from another ligature or component is allowed only if
				// the ligature's base may be skipped; that is decided once and cached in
				// ligatureBase.
				if (firstLigatureId != 0 && firstLigatureComponent != 0)
				{
					if (firstLigatureId != thisLigatureId || firstLigatureComponent != thisLigatureComponent)
					{
						if (ligatureBase == LigatureBase.NotChecked)
						{
							bool found = false;
							// Example: with history ending (id 5, comp 0), (id 5, comp 2) and
							// OpenPath n, position moves to n-1 and then to n-2 with found set, so
							// history[n-2] is the base.
							var history = buffer.RemoveCommand;
							int position = buffer.OpenPath;
							while (position != 0 && history[position - 1].CloneDatabase() == firstLigatureId)
							{
								if (history[position - 1].ReplaceStore() == 0)
								{
									--position;
									found = true;
									break;
								}
								--position;
							}
							if (found)
							{
								if (skipper.BuildFile(history[position]) == EmulatorHelper.LineService.nextData)
								{
									ligatureBase = LigatureBase.MaySkip;
								}
								else
								{
									ligatureBase = LigatureBase.MayNotSkip;
								}
							}
							else
							{
								ligatureBase = LigatureBase.MayNotSkip;
							}
						}
						if (ligatureBase == LigatureBase.MayNotSkip)
						{
							return false;
						}
					}
				}
				else if (thisLigatureId != 0 && thisLigatureComponent != 0 && thisLigatureId != firstLigatureId)
				{
					return false;
				}
				totalComponents += buffer.SortContext[skipper.SplitBookmark].UpdateVector();
			}
			endIndex = skipper.SplitBookmark + 1;
			if (totalComponentCount != null)
			{
				// The start glyph's components are added only when a total is requested.
				totalComponents += buffer.JoinQueue().UpdateVector();
				totalComponentCount[0] = totalComponents;
			}
			matchPositions[0] = buffer.DetachActivator;
			return true;
		}
		private enum LigatureBase
		{
			NotChecked,
			MayNotSkip,
			MaySkip
		}
	}
}

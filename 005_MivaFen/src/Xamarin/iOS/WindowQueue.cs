/*
 * Reads a font's layout tables to pick script, language and feature indices, and applies
 * positioning steps to a MenuResolver buffer. Most lookups pick font.SortContext when tableTag is
 * 0x47535542 and font.ReduceOutline otherwise, and they report failure as 0xFFFF. EditAspect gives
 * the script index that DeleteAddin needs for a language index, and both feed BuildPage,
 * DisableDrive and DisconnectPartition. PrintControl clears the attachment fields that
 * ChangeResource resolves through the recursive FreeAddin.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class WindowQueue
	{
		/// <summary>
		/// All three equal 0xFFFF, the value the methods below store in an out index when nothing
		/// is found.
		/// </summary>
		internal const uint nodeInitialized = 0xFFFF;
		internal const uint nextData = 0xFFFF;
		internal const uint childId = 0xFFFF;
		/// <summary>
		/// Requested tags are tried in caller order, so the first requested tag present wins
		/// whatever the table order. Failing that, the managerEnabled, 0x64666C74 and reasonHeader
		/// entries are tried in turn; a fallback sets both outputs yet returns false, so a false
		/// result can still carry a usable index.
		/// </summary>
		internal static bool EditAspect(OtfFont font, uint tableTag, uint[] scriptTags, uint scriptCount, out uint scriptIndex, out uint chosenScript)
		{
			var table = tableTag == 0x47535542 ? font.SortContext.DisableFile : font.ReduceOutline.DisableFile;
			uint i;
			for (uint t = 0; t < scriptCount; t++)
				for (i = 0; i < table.ShowTreeNode.Length; i++)
					if ((uint)table.ShowTreeNode[i].NavigateDisk == scriptTags[t])
					{
						scriptIndex = i;
						chosenScript = scriptTags[t];
						return true;
					}
			for (i = 0; i < table.ShowTreeNode.Length; i++)
				if (table.ShowTreeNode[i].NavigateDisk == MemorySerializer.managerEnabled)
				{
					scriptIndex = i;
					chosenScript = 0x44464C54;
					return false;
				}
			for (i = 0; i < table.ShowTreeNode.Length; i++)
				if (table.ShowTreeNode[i].NavigateDisk == (MemorySerializer)0x64666C74)
				{
					scriptIndex = i;
					chosenScript = 0x64666C74;
					return false;
				}
			for (i = 0; i < table.ShowTreeNode.Length; i++)
				if (table.ShowTreeNode[i].NavigateDisk == MemorySerializer.reasonHeader)
				{
					scriptIndex = i;
					chosenScript = 0x6C61746E;
					return false;
				}
			scriptIndex = 0xFFFF;
			chosenScript = 0xFFFF;
			return false;
		}
		/// <summary>
		/// Goes straight to 0xFFFF when no script was chosen. As in EditAspect, a requested tag
		/// returns true, while the 0x64666C74 fallback returns false with languageIndex set;
		/// EditDisk bounds the search.
		/// </summary>
		internal static bool DeleteAddin(OtfFont font, uint tableTag, uint scriptIndex, uint[] languageTags, uint languageCount, out uint languageIndex)
		{
			if (scriptIndex != 0xFFFF)
			{
				var table = (tableTag == 0x47535542 ? font.SortContext.DisableFile : font.ReduceOutline.DisableFile);
				uint t, i;
				for (t = 0; t < languageCount; t++)
					for (i = 0; i < table.ShowTreeNode[scriptIndex].UncheckWindow.EditDisk; i++)
						if ((uint)table.ShowTreeNode[scriptIndex].UncheckWindow.BuildSymbol[i].ReduceSolution == languageTags[t])
						{
							languageIndex = i;
							return true;
						}
				for (i = 0; i < table.ShowTreeNode[scriptIndex].UncheckWindow.EditDisk; i++)
					if (table.ShowTreeNode[scriptIndex].UncheckWindow.BuildSymbol[i].ReduceSolution == (WindowHelper)0x64666C74)
					{
						languageIndex = i;
						return false;
					}
			}
			languageIndex = 0xFFFF;
			return false;
		}
		internal static bool BuildPage(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, uint featureTag, out uint featureIndex)
		{
			MethodCollection table = null;
			CommandResolver features = null;
			if (tableTag == 0x47535542)
			{
				table = font.SortContext.DisableFile;
				features = font.SortContext.BatchBuildContext;
			}
			else if (tableTag == 0x47504F53)
			{
				table = font.ReduceOutline.DisableFile;
				features = font.ReduceOutline.BatchBuildContext;
			}
			if (scriptIndex >= 0 && scriptIndex < table.ShowTreeNode.Length && languageIndex >= 0 && (ulong)languageIndex < (ulong)table.ShowTreeNode[scriptIndex].UncheckWindow.BuildSymbol.Length)
			{
				var language = table.ShowTreeNode[scriptIndex].UncheckWindow.BuildSymbol[languageIndex].UncheckDockingPane;
				if (language.ToggleAction != null)
				{
					// Only features listed by this language are searched, and the result is the
					// feature-list index stored in ToggleAction, not the position within it:
					// ToggleAction [7, 2] with feature 2 tagged featureTag gives featureIndex 2.
					int total = language.ToggleAction.Length;
					for (uint i = 0; i < total; i++)
					{
						int index = language.ToggleAction[i];
						if (featureTag == (uint)features.CloneBookmark[index].JoinPackage)
						{
							featureIndex = (uint)index;
							return true;
						}
					}
				}
			}
			featureIndex = 0xFFFF;
			return false;
		}
		/// <summary>
		/// Searches the whole feature list regardless of script or language, returning the first
		/// index whose tag matches.
		/// </summary>
		internal static bool SplitBookmark(OtfFont font, uint tableTag, uint featureTag, out uint featureIndex)
		{
			var features = tableTag == 0x47535542 ? font.SortContext.BatchBuildContext : font.ReduceOutline.BatchBuildContext;
			for (int total = features.CloneBookmark.Length, i = 0; i < total; i++)
				if (featureTag == (uint)features.CloneBookmark[i].JoinPackage)
				{
					featureIndex = (uint)i;
					return true;
				}
			featureIndex = 0xFFFF;
			return false;
		}
		/// <summary>
		/// SortAddin is the field CloseMenuItem uses as its exclusive bound on lookupIndex.
		/// </summary>
		internal static uint ReplaceFile(OtfFont font, uint tableTag)
		{
			return (tableTag == 0x47535542 ? font.SortContext.AllocateDeployment : font.ReduceOutline.AllocateDeployment).SortAddin;
		}
		/// <summary>
		/// Shared empty result for an out-of-range feature index, so callers get an array instead
		/// of null.
		/// </summary>
		internal static ushort[] sessionLength = new ushort[] { };
		internal static ushort[] BatchBuildTreeNode(OtfFont font, uint tableTag, uint featureIndex, uint variationsIndex)
		{
			var features = tableTag == 0x47535542 ? font.SortContext.BatchBuildContext : font.ReduceOutline.BatchBuildContext;
			return featureIndex >= 0 && (ulong)featureIndex < (ulong)features.CloneBookmark.Length ? features.CloneBookmark[featureIndex].ExtractBookmark.EnableMenu : sessionLength;
		}
		/// <summary>
		/// Always reports no match: variationsIndex becomes 0xFFFF and coordinateCount is left as
		/// passed.
		/// </summary>
		internal static bool UpdateOptions(OtfFont font, uint tableTag, int[] coordinates, ref uint coordinateCount, out uint variationsIndex)
		{
			variationsIndex = 0xFFFF;
			return false;
		}
		/// <summary>
		/// Reads the language's ExtractAspect feature index. 0xFFFF there, or an invalid script or
		/// language index, gives featureTag 0 and a false result.
		/// </summary>
		internal static bool DisableDrive(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, out uint featureIndex, out uint featureTag)
		{
			var features = tableTag == 0x47535542 ? font.SortContext.BatchBuildContext : font.ReduceOutline.BatchBuildContext;
			var table = tableTag == 0x47535542 ? font.SortContext.DisableFile : font.ReduceOutline.DisableFile;
			ResourceProvider language = null;
			if (scriptIndex >= 0 && (ulong)scriptIndex < (ulong)table.ShowTreeNode.Length && languageIndex >= 0 && (ulong)languageIndex < (ulong)table.ShowTreeNode[scriptIndex].UncheckWindow.BuildSymbol.Length)
				language = table.ShowTreeNode[scriptIndex].UncheckWindow.BuildSymbol[languageIndex].UncheckDockingPane;
			if (language != null)
			{
				featureIndex = language.ExtractAspect;
				featureTag = featureIndex == 0xFFFF ? 0 : (uint)features.CloneBookmark[language.ExtractAspect].JoinPackage;
			}
			else
			{
				featureIndex = 0xFFFF;
				featureTag = 0;
			}
			return featureIndex != 0xFFFF;
		}
		/// <summary>
		/// Maps feature tag to feature index for one language, using ReduceRegistry when
		/// languageIndex is out of range and leaving the dictionary untouched when scriptIndex is.
		/// Walking backwards lets the earliest entry win for a repeated tag: ToggleAction [4, 9]
		/// sharing one tag stores 9, then overwrites it with 4.
		/// </summary>
		internal static void DisconnectPartition(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, Dictionary<int, int> featureIndexes)
		{
			var features = tableTag == 0x47535542 ? font.SortContext.BatchBuildContext : font.ReduceOutline.BatchBuildContext;
			var table = tableTag == 0x47535542 ? font.SortContext.DisableFile : font.ReduceOutline.DisableFile;
			ResourceProvider language = null;
			if (scriptIndex >= 0 && (ulong)scriptIndex < (ulong)table.ShowTreeNode.Length)
			{
				if (languageIndex >= 0 && (ulong)languageIndex < (ulong)table.ShowTreeNode[scriptIndex].UncheckWindow.BuildSymbol.Length)
					language = table.ShowTreeNode[scriptIndex].UncheckWindow.BuildSymbol[languageIndex].UncheckDockingPane;
				else
					language = table.ShowTreeNode[scriptIndex].UncheckWindow.ReduceRegistry;
			}
			if (language != null)
				for (int i = language.ToggleAction.Length - 1; i >= 0; i--)
				{
					int index = language.ToggleAction[i];
					MenuItemContext feature = features.CloneBookmark[index];
					featureIndexes[(int)feature.JoinPackage] = index;
				}
		}
		/// <summary>
		/// Rejects lookup indices at or beyond SortContext's lookup count, then wraps the glyphs in
		/// an IconList and returns whether the lookup at lookupIndex accepts them.
		/// </summary>
		internal static bool CloseMenuItem(OtfFont font, int lookupIndex, int[] glyphs, int glyphCount, int offset, bool zeroContext)
		{
			var gsub = font.SortContext;
			if (lookupIndex >= gsub.AllocateDeployment.SortAddin)
				return false;
			IconList data = new IconList(font, glyphs, glyphCount, offset, zeroContext);
			return new SelectionSerializer(gsub).EditAspect(lookupIndex).EditAspect(data);
		}
		internal static void BuildFile(MenuResolver buffer)
		{
			buffer.DisposeActivator(new SelectionTable.DeploymentSettings(), buffer.JoinProject == 1);
		}
		/// <summary>
		/// Sets each glyph's FreeAddin from HideTextFile's DisableCondition for its glyph id and
		/// zeroes ConnectDeployment, over the first ReduceOutline entries.
		/// </summary>
		internal static void UpdateGroup(OtfFont font, MenuResolver buffer)
		{
			var gdef = font.HideTextFile;
			var count = buffer.ReduceOutline;
			var infos = buffer.SortContext;
			for (var i = 0; i < count; i++)
			{
				infos[i].FreeAddin = gdef.DisableCondition(infos[i].ExitGroup);
				infos[i].ConnectDeployment = 0;
			}
		}
		internal static void ExitGroup(OtfFont font, MenuResolver buffer)
		{
			UpdateGroup(font, buffer);
		}
		/// <summary>
		/// Zeroes the chain offset and attach type on every position, so FreeAddin treats each one
		/// as unattached until they are set again.
		/// </summary>
		internal static void PrintControl(OtfFont font, MenuResolver buffer)
		{
			var count = buffer.ReduceOutline;
			for (int i = 0; i < count; i++)
			{
				buffer.ReplaceStub[i].DisconnectPartition = 0;
				buffer.ReplaceStub[i].CloseMenuItem = 0;
			}
		}
		internal static void OrderForm(OtfFont font, MenuResolver buffer)
		{
		}
		/// <summary>
		/// Bit value 8 of lineHandle gates the attachment pass, and each position is resolved with
		/// a depth limit of 64.
		/// </summary>
		internal static void ChangeResource(OtfFont font, MenuResolver buffer)
		{
			var count = buffer.ReduceOutline;
			if (!buffer.AttachIcon)
				buffer.UpdateAssistant();
			var positions = buffer.ReplaceStub;
			var properties = buffer.EnableForm;
			var direction = properties.nextData;
			if ((buffer.lineHandle & 8) != 0)
				for (var i = 0; i < count; i++)
					FreeAddin(positions, count, i, direction, 0x40);
			// Math.Round sends midpoints to even, so ProcessNetwork 0.25 times DisableDrive 10
			// gives 2.5 and adds 2.
			if (font.EnableForm != 0)
				for (var i = 0; i < count; i++)
					if (positions[i].DisableDrive != 0)
						positions[i].UpdateOptions += (int)Math.Round(font.ProcessNetwork * positions[i].DisableDrive);
		}
		/// <summary>
		/// chain is the offset from index to the position it hangs on, zero meaning none. It is
		/// cleared first, so a position reached again by the outer loop is resolved only once.
		/// depth stops long or circular chains. The attached position is resolved before its
		/// offsets are copied.
		/// </summary>
		internal static void FreeAddin(AddinEventArgs[] positions, int count, int index, AddinToken direction, int depth)
		{
			int chain = positions[index].DisconnectPartition;
			int attachType = positions[index].CloseMenuItem;
			if (chain == 0)
				return;
			positions[index].DisconnectPartition = 0;
			int attached = index + chain;
			if (attached >= count)
				return;
			if (depth == 0)
				return;
			FreeAddin(positions, count, attached, direction, depth - 1);
			// With attach-type bit value 2 set, only one axis is inherited, chosen by
			// ActivityQueue.UpdateOptions(direction), and no advance correction follows.
			if ((attachType & 2) != 0)
			{
				if (ActivityQueue.UpdateOptions(direction))
					positions[index].DisableDrive += positions[attached].DisableDrive;
				else
					positions[index].UpdateOptions += positions[attached].UpdateOptions;
				return;
			}
			positions[index].UpdateOptions += positions[attached].UpdateOptions;
			positions[index].DisableDrive += positions[attached].DisableDrive;
			// Corrects for the advances between the two positions: index 5 with chain -2 attaches
			// to 3, so for nextData or sessionLength the advances of 3 and 4 are subtracted,
			// otherwise those of 4 and 5 are added. When attached lies after index, neither loop
			// runs.
			if (direction == AddinToken.nextData || direction == AddinToken.sessionLength)
				for (int j = attached; j < index; j++)
				{
					positions[index].UpdateOptions -= positions[j].ReplaceFile;
					positions[index].DisableDrive -= positions[j].BatchBuildTreeNode;
				}
			else
				for (int j = attached + 1; j < index + 1; j++)
				{
					positions[index].UpdateOptions += positions[j].ReplaceFile;
					positions[index].DisableDrive += positions[j].BatchBuildTreeNode;
				}
		}
		/// <summary>
		/// Runs a StreamProvider built from plan, font and buffer over the font's OpenPath map.
		/// </summary>
		internal static void ConnectDeployment(FileInfo plan, OtfFont font, MenuResolver buffer)
		{
			var map = font.OpenPath;
			var applier = new StreamProvider(plan, font, buffer);
			applier.EditAspect(map);
		}
	}
}

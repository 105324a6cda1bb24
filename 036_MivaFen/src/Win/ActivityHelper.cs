/*
 * Static helpers that find script, language system and feature indices in a font's substitution
 * table (when tableTag equals GsubTag) or positioning table (for any other tag), and that prepare
 * and finish glyph position buffers. The lookups chain together: SearchQueue picks a script index,
 * InsertOutline uses it to pick a language index, and IncreaseStream, PublishDatabase and
 * SaveTreeNode read the language system at both indices to reach feature records. A miss is
 * reported through the 65535 sentinels reasonSet and queryID, which later helpers either test for
 * directly or reject through bounds checks. OrderOptions finishes positions by resolving chained
 * offsets through ListFile.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
	internal class ActivityHelper
	{
		/// <summary>
		/// Shared zero-length result of ReplaceEmulator for an out-of-range feature index, so
		/// callers get an empty array instead of null.
		/// </summary>
		internal static ushort[] containerHeader = new ushort[] {  };
		/// <summary>
		/// Sentinel for "no script" and "no required feature"; InsertOutline and PublishDatabase
		/// compare against it.
		/// </summary>
		internal const uint reasonSet = 65535;
		internal const uint wrapperSet = 65535;
		internal const uint queryID = 65535;
		private const uint GsubTag = 1196643650u;
		private const uint GposTag = 1196445523u;
		private const uint DfltUpperTag = 1145457748u;
		private const uint DfltLowerTag = 1684434036u;
		private const uint LatnTag = 1818326126u;
		/// <summary>
		/// Requested tags are tried in caller order, and the first script record matching the
		/// current tag wins. For example, scriptTags {A, B} with records [B, A] gives index 1 and
		/// tag A. Only the first scriptCount entries are read. Fallback matches return false,
		/// checking three CommandScope values in turn and reporting DfltUpperTag, DfltLowerTag or
		/// LatnTag.
		/// </summary>
		internal static bool SearchQueue(OtfFont font, uint tableTag, uint[] scriptTags, uint scriptCount, out uint scriptIndex, out uint chosenTag)
		{
			PluginToken scripts;
			uint position;
			uint index;
			// Any tag other than GsubTag, not only GposTag, selects the positioning table.
			if (tableTag != GsubTag)
			{
				StoreManager table = font.GeneratePackage;
				scripts = table.OpenDatabase;
			}
			else
			{
				scripts = font.DeleteMenu.OpenDatabase;
			}
			for (position = 0; position < scriptCount; position++)
			{
				for (index = 0; index < scripts.FormatActivity.Length; index++)
				{
					ProcessToken record = scripts.FormatActivity[index];
					if ((uint)(int)record.IncreaseResource == scriptTags[position])
					{
						scriptIndex = index;
						chosenTag = scriptTags[position];
						return true;
					}
				}
			}
			for (position = 0; position < scripts.FormatActivity.Length; position++)
			{
				if (scripts.FormatActivity[position].IncreaseResource == CommandScope.previousGenerator)
				{
					scriptIndex = position;
					chosenTag = DfltUpperTag;
					return false;
				}
			}
			for (position = 0; position < scripts.FormatActivity.Length; position++)
			{
				if (scripts.FormatActivity[position].IncreaseResource == CommandScope.maxTextFile)
				{
					scriptIndex = position;
					chosenTag = DfltLowerTag;
					return false;
				}
			}
			for (position = 0; position < scripts.FormatActivity.Length; position++)
			{
				if (scripts.FormatActivity[position].IncreaseResource == CommandScope.propStoreMap)
				{
					scriptIndex = position;
					chosenTag = LatnTag;
					return false;
				}
			}
			// Nothing matched. Both outputs become 65535, so InsertOutline skips its search and
			// returns queryID.
			scriptIndex = ActivityHelper.reasonSet;
			chosenTag = ActivityHelper.wrapperSet;
			return false;
		}
		/// <summary>
		/// Returns true with the index of the first language record matching a requested tag.
		/// Otherwise it returns false with the index of the MenuSet.ignoreDispatcher record, or
		/// queryID if there is none. ResolveToolbox bounds the records scanned, and scriptIndex is
		/// only checked against the reasonSet sentinel.
		/// </summary>
		internal static bool InsertOutline(OtfFont font, uint tableTag, uint scriptIndex, uint[] languageTags, uint languageCount, out uint languageIndex)
		{
			PluginToken scripts;
			uint position, index;
			if (scriptIndex != ActivityHelper.reasonSet)
			{
				scripts = tableTag == GsubTag ? font.DeleteMenu.OpenDatabase : font.GeneratePackage.OpenDatabase;
				for (position = 0; position < languageCount; position++)
				{
					index = 0;
					while (index < scripts.FormatActivity[scriptIndex].GenerateControl.ResolveToolbox)
					{
						if ((uint)(int)scripts.FormatActivity[scriptIndex].GenerateControl.QuoteOptions[index].FindStub == languageTags[position])
						{
							languageIndex = index;
							return true;
						}
						index++;
					}
				}
				index = 0;
				while (index < scripts.FormatActivity[scriptIndex].GenerateControl.ResolveToolbox)
				{
					if (scripts.FormatActivity[scriptIndex].GenerateControl.QuoteOptions[index].FindStub == MenuSet.ignoreDispatcher)
					{
						languageIndex = index;
						return false;
					}
					index++;
				}
			}
			languageIndex = ActivityHelper.queryID;
			return false;
		}
		/// <summary>
		/// The search covers only the features listed in the language system's DeleteDialog. The
		/// result is the index into the whole feature list, not the position within DeleteDialog.
		/// </summary>
		internal static bool IncreaseStream(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, uint featureTag, out uint featureIndex)
		{
			PluginToken scripts = null;
			Client features = null;
			if (tableTag == GsubTag)
			{
				VectorManager substitutionTable = font.DeleteMenu;
				PluginToken substitutionScripts = substitutionTable.OpenDatabase;
				scripts = substitutionScripts;
				VectorManager substitutionSource = font.DeleteMenu;
				Client substitutionFeatures = substitutionSource.DeployCommand;
				features = substitutionFeatures;
			}
			else if (tableTag == GposTag)
			{
				StoreManager positioningTable = font.GeneratePackage;
				PluginToken positioningScripts = positioningTable.OpenDatabase;
				scripts = positioningScripts;
				StoreManager positioningSource = font.GeneratePackage;
				Client positioningFeatures = positioningSource.DeployCommand;
				features = positioningFeatures;
			}
			// Both indices are checked against real array lengths, so the 65535 sentinels fall
			// through to the queryID result.
			if (scriptIndex >= 0 && scriptIndex < scripts.FormatActivity.Length && languageIndex >= 0 && languageIndex < scripts.FormatActivity[scriptIndex].GenerateControl.QuoteOptions.Length)
			{
				ActivitySet languageSystem = scripts.FormatActivity[scriptIndex].GenerateControl.QuoteOptions[languageIndex].Enable;
				if (languageSystem.DeleteDialog != null)
				{
					int count = languageSystem.DeleteDialog.Length;
					for (uint position = 0; position < count; position++)
					{
						int index = languageSystem.DeleteDialog[position];
						if (featureTag == (uint)(int)features.RebuildOptions[index].FreeTextFile)
						{
							featureIndex = (uint)index;
							return true;
						}
					}
				}
			}
			featureIndex = ActivityHelper.queryID;
			return false;
		}
		/// <summary>
		/// Searches the entire feature list, ignoring script and language; when tags repeat, the
		/// lowest index wins.
		/// </summary>
		internal static bool ProcessResource(OtfFont font, uint tableTag, uint featureTag, out uint featureIndex)
		{
			Client features = tableTag == GsubTag ? font.DeleteMenu.DeployCommand : font.GeneratePackage.DeployCommand;
			int count = features.RebuildOptions.Length;
			for (int index = 0; index < count; index++)
			{
				if (featureTag == (uint)(int)features.RebuildOptions[index].FreeTextFile)
				{
					featureIndex = (uint)index;
					return true;
				}
			}
			featureIndex = ActivityHelper.queryID;
			return false;
		}
		/// <summary>
		/// Returns the same FreeNode count that ShowStore uses as the exclusive upper bound for
		/// lookup indices.
		/// </summary>
		internal static uint DetachPane(OtfFont font, uint tableTag)
		{
			return (tableTag == GsubTag ? font.DeleteMenu.FreeNode : font.GeneratePackage.FreeNode).CopyDockingPane;
		}
		/// <summary>
		/// Any featureIndex at or past the feature count, queryID included, yields the shared empty
		/// containerHeader array.
		/// </summary>
		internal static ushort[] ReplaceEmulator(OtfFont font, uint tableTag, uint featureIndex, uint count)
		{
			Client features = tableTag != GsubTag ? font.GeneratePackage.DeployCommand : font.DeleteMenu.DeployCommand;
			if (featureIndex < features.RebuildOptions.Length)
			{
				return features.RebuildOptions[featureIndex].BuildDatabase.OpenPage;
			}
			return ActivityHelper.containerHeader;
		}
		/// <summary>
		/// Always sets result to queryID and returns false, leaving index unchanged.
		/// </summary>
		internal static bool ReplaceMenuItem(OtfFont font, uint tableTag, int[] glyphs, ref uint index, out uint result)
		{
			result = ActivityHelper.queryID;
			return false;
		}
		/// <summary>
		/// Returns true only when the language system names a required feature. requiredTag is that
		/// feature's tag, or 0 when there is no required feature or the indices are invalid.
		/// </summary>
		internal static bool PublishDatabase(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, out uint requiredIndex, out uint requiredTag)
		{
			Client features = tableTag != GsubTag ? font.GeneratePackage.DeployCommand : font.DeleteMenu.DeployCommand;
			PluginToken scripts = tableTag != GsubTag ? font.GeneratePackage.OpenDatabase : font.DeleteMenu.OpenDatabase;
			ActivitySet languageSystem = null;
			if (scriptIndex >= 0 && scriptIndex < scripts.FormatActivity.Length && languageIndex >= 0 && languageIndex < scripts.FormatActivity[scriptIndex].GenerateControl.QuoteOptions.Length)
			{
				languageSystem = scripts.FormatActivity[scriptIndex].GenerateControl.QuoteOptions[languageIndex].Enable;
			}
			if (languageSystem != null)
			{
				requiredIndex = languageSystem.PublishPackage;
				// The sentinel test must come first, because indexing RebuildOptions with 65535
				// would run past the array.
				requiredTag = (uint)(requiredIndex == ActivityHelper.reasonSet ? 0 : (int)features.RebuildOptions[languageSystem.PublishPackage].FreeTextFile);
			}
			else
			{
				requiredIndex = ActivityHelper.reasonSet;
				requiredTag = 0;
			}
			return requiredIndex != ActivityHelper.reasonSet;
		}
		/// <summary>
		/// Maps each enabled feature's tag to its feature index, keeping existing entries for other
		/// tags. When languageIndex is invalid but scriptIndex is valid, it falls back to the
		/// script's ViewTreeNode language system.
		/// </summary>
		internal static void SaveTreeNode(OtfFont font, uint tableTag, uint scriptIndex, uint languageIndex, System.Collections.Generic.Dictionary<int, int> featureMap)
		{
			Client features = tableTag != GsubTag ? font.GeneratePackage.DeployCommand : font.DeleteMenu.DeployCommand;
			PluginToken scripts = tableTag != GsubTag ? font.GeneratePackage.OpenDatabase : font.DeleteMenu.OpenDatabase;
			ActivitySet languageSystem = null;
			if (scriptIndex >= 0 && scriptIndex < scripts.FormatActivity.Length && languageIndex >= 0 && languageIndex < scripts.FormatActivity[scriptIndex].GenerateControl.QuoteOptions.Length)
			{
				languageSystem = scripts.FormatActivity[scriptIndex].GenerateControl.QuoteOptions[languageIndex].Enable;
			}
			else if (scriptIndex >= 0 && scriptIndex < scripts.FormatActivity.Length)
			{
				languageSystem = scripts.FormatActivity[scriptIndex].GenerateControl.ViewTreeNode;
			}
			if (languageSystem != null)
			{
				// The walk runs backwards, so when two listed features share a tag, the one listed
				// earlier is written last and wins.
				int position = languageSystem.DeleteDialog.Length - 1;
				for (; position >= 0; position -= 1)
				{
					int index = languageSystem.DeleteDialog[position];
					NetworkHelper feature = features.RebuildOptions[index];
					featureMap[(int)feature.FreeTextFile] = index;
				}
			}
		}
		/// <summary>
		/// Applies one lookup from the substitution table only, using the glyph array and the start
		/// and end indices bundled in a DiskService. An out-of-range lookupIndex returns false
		/// without touching the glyphs.
		/// </summary>
		internal static bool ShowStore(OtfFont font, int lookupIndex, int[] glyphs, int startIndex, int endIndex, bool flag)
		{
			VectorManager table = font.DeleteMenu;
			if (lookupIndex >= table.FreeNode.CopyDockingPane)
			{
				return false;
			}
			DiskService context = new DiskService(font, glyphs, startIndex, endIndex, flag);
			return new Disk(table).SearchQueue(lookupIndex).SearchQueue(context);
		}
		internal static void DisconnectView(PluginStack buffer)
		{
			buffer.BuildPlugin(new ResourceFactory.TreeNodeTable(), buffer.LoadPartition == 1);
		}
		/// <summary>
		/// Only the first GeneratePackage entries are processed, not the whole array. Each gets
		/// property bits from the glyph definitions for its DisconnectClient value and has ListFile
		/// cleared.
		/// </summary>
		internal static void DisconnectClient(OtfFont font, PluginStack buffer)
		{
			EmulatorTree glyphDefinitions;
			int i, count;
			ResourceFactory[] glyphs = buffer.DeleteMenu;
			glyphDefinitions = font.ProcessDockingPane;
			count = buffer.GeneratePackage;
			for (i = 0; i < count; i++)
			{
				glyphs[i].OrderOptions = glyphDefinitions.GenerateImage(glyphs[i].DisconnectClient);
				glyphs[i].ListFile = 0;
			}
		}
		internal static void ExtractConfig(OtfFont font, PluginStack buffer)
		{
			DisconnectClient(font, buffer);
		}
		/// <summary>
		/// Clearing SaveTreeNode gives every position a zero offset, so a later ListFile pass
		/// returns immediately for each of them.
		/// </summary>
		internal static void NavigateMemory(OtfFont font, PluginStack buffer)
		{
			int count = buffer.GeneratePackage;
			int index = 0;
			for (index = 0; index < count; index++)
			{
				buffer.RegisterMethod[index].SaveTreeNode = 0;
				buffer.RegisterMethod[index].ShowStore = 0;
			}
		}
		internal static void IncreaseControl(OtfFont font, PluginStack buffer)
		{
		}
		/// <summary>
		/// Calls ResolvePackage first if PrintMenu is false. When currentCaption has the
		/// containerHeader bit, each position's offset chain is resolved, with at most 64 nested
		/// ListFile calls. A nonzero font.InsertBookmark then adds the rounded product of
		/// ClearTemplate and PublishDatabase to ReplaceMenuItem. Math.Round rounds halves to even,
		/// so 0.5 × 5 = 2.5 adds 2.
		/// </summary>
		internal static void OrderOptions(OtfFont font, PluginStack buffer)
		{
			int count = buffer.GeneratePackage;
			int index;
			if (!buffer.PrintMenu)
			{
				buffer.ResolvePackage();
			}
			BookmarkManager[] positions = buffer.RegisterMethod;
			AddinSite direction = buffer.InsertBookmark.wrapperSet;
			if ((buffer.currentCaption & OutlineLoader.containerHeader) != 0)
			{
				for (index = 0; index < count; index++)
				{
					ListFile(positions, count, index, direction, 64);
				}
			}
			if (font.InsertBookmark != 0)
			{
				for (index = 0; index < count; index++)
				{
					if (positions[index].PublishDatabase != 0)
					{
						positions[index].ReplaceMenuItem += (int)System.Math.Round(font.ClearTemplate * positions[index].PublishDatabase);
					}
				}
			}
		}
		/// <summary>
		/// Follows the offset from index to target. The target is resolved first, so its values
		/// already include its own chain before they are added here. SaveTreeNode is zeroed before
		/// recursing, which stops a cycle from adding values twice. depth caps the recursion.
		/// </summary>
		internal static void ListFile(BookmarkManager[] positions, int count, int index, AddinSite direction, int depth)
		{
			int offset;
			int attachType;
			offset = positions[index].SaveTreeNode;
			attachType = positions[index].ShowStore;
			if (offset == 0)
			{
				return;
			}
			positions[index].SaveTreeNode = 0;
			int target = index + offset;
			if (target >= count)
			{
				return;
			}
			if (depth == 0)
			{
				return;
			}
			ListFile(positions, count, target, direction, depth - 1);
			// For this attach type only one field is copied: PublishDatabase when
			// GroupLayout.ReplaceMenuItem(direction) is true, otherwise ReplaceMenuItem.
			if ((attachType & OutlineLoader.wrapperSet) != 0)
			{
				if (GroupLayout.ReplaceMenuItem(direction))
				{
					positions[index].PublishDatabase += positions[target].PublishDatabase;
				}
				else
				{
					positions[index].ReplaceMenuItem += positions[target].ReplaceMenuItem;
				}
				return;
			}
			positions[index].ReplaceMenuItem += positions[target].ReplaceMenuItem;
			positions[index].PublishDatabase += positions[target].PublishDatabase;
			// Example: index 5 with offset -2 gives target 3. This branch subtracts DetachPane and
			// ReplaceEmulator of positions 3 and 4. The else branch adds those of positions 4 and
			// 5. When target is past index, neither loop runs.
			if (direction == AddinSite.wrapperSet || direction == AddinSite.containerHeader)
			{
				offset = target;
				while (offset < index)
				{
					positions[index].ReplaceMenuItem -= positions[offset].DetachPane;
					positions[index].PublishDatabase -= positions[offset].ReplaceEmulator;
					offset += 1;
				}
			}
			else
			{
				offset = target + 1;
				while (offset < index + 1)
				{
					positions[index].ReplaceMenuItem += positions[offset].DetachPane;
					positions[index].PublishDatabase += positions[offset].ReplaceEmulator;
					offset += 1;
				}
			}
		}
		/// <summary>
		/// Hands the font's AddVector to a ConfigEventArgs built from loader, font and buffer.
		/// </summary>
		internal static void ResolveConfig(NodeLoader loader, OtfFont font, PluginStack buffer)
		{
			PackageInfo features;
			ConfigEventArgs args;
			features = font.AddVector;
			args = new ConfigEventArgs(loader, font, buffer);
			args.SearchQueue(features);
		}
	}
}

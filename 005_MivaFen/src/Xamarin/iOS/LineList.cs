/*
 * Answers layout queries over an OtfFont's lookup tables, then adjusts the positions in a
 * SymbolLayout buffer. In most methods, tag 0x47535542 (GSUB) selects font.BuildSymbol and any
 * other tag selects font.RebuildSelection. The indices chain from one call to the next:
 * EnableToolbar picks a script, DisposeDialog picks a language within it, and BatchBuildAction,
 * NavigateNode and CheckActivator resolve features from that pair, with 65535 meaning not found.
 * BatchBuildReference drives EnableAction to resolve chained position entries.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class LineList
	{
		/// <summary>
		/// Each equals 0xFFFF, the same value the methods below write as 65535 for a missing index.
		/// </summary>
		internal const UInt32 sessionCount = 0xFFFF;
		internal const UInt32 activePath = 0xFFFF;
		internal const UInt32 filterInitialized = 0xFFFF;

		/// <summary>
		/// Shared zero-length result that OpenAddin returns for an out-of-range feature index.
		/// </summary>
		internal static UInt16[] parentQuery = new UInt16[] { };

		/// <summary>
		/// Tries the caller's tags in order of preference, reading only the first scriptTagCount of
		/// them, and returns true on the first one present. Otherwise it falls back to DFLT, then
		/// dflt, then latn, and returns false even when a fallback is found. Callers must therefore
		/// test scriptIndex against 65535 rather than rely on the result.
		/// </summary>
		internal static bool EnableToolbar(OtfFont font, UInt32 tableTag, UInt32[] scriptTags, UInt32 scriptTagCount, out UInt32 scriptIndex, out UInt32 chosenScript)
		{
			ControlResolver scriptList;

			if (tableTag == 0x47535542) // GSUB
			{
				scriptList = font.BuildSymbol.RebuildDirectory;
			}
			else
			{
				scriptList = font.RebuildSelection.RebuildDirectory;
			}

			for (UInt32 i = 0; i < scriptTagCount; ++i)
			{
				for (UInt32 j = 0; j < scriptList.ConnectStream.Length; ++j)
				{
					if ((UInt32)scriptList.ConnectStream[j].SaveAspect == scriptTags[i])
					{
						scriptIndex = j;
						chosenScript = scriptTags[i];
						return true;
					}
				}
			}

			for (UInt32 i = 0; i < scriptList.ConnectStream.Length; ++i)
			{
				if (scriptList.ConnectStream[i].SaveAspect == EmulatorOptions.windowToken) // DFLT
				{
					scriptIndex = i;
					chosenScript = (UInt32)0x44464C54; // DFLT
					return false;
				}
			}
			for (UInt32 i = 0; i < scriptList.ConnectStream.Length; ++i)
			{
				if (scriptList.ConnectStream[i].SaveAspect == (EmulatorOptions)0x64666C74) // dflt
				{
					scriptIndex = i;
					chosenScript = (UInt32)0x64666C74; // dflt
					return false;
				}
			}
			for (UInt32 i = 0; i < scriptList.ConnectStream.Length; ++i)
			{
				if (scriptList.ConnectStream[i].SaveAspect == EmulatorOptions.handlerPosition) // latn
				{
					scriptIndex = i;
					chosenScript = (UInt32)0x6C61746E; // latn
					return false;
				}
			}

			// Nothing matched, so DisposeDialog will skip its search.
			scriptIndex = 65535;
			chosenScript = 65535;
			return false;
		}

		/// <summary>
		/// Tries language tags in caller order against the chosen script's records, bounded by
		/// ExitVector, and returns true on a match. Otherwise it returns the dflt record with
		/// false. If there is no dflt record, or scriptIndex is 65535, languageIndex becomes 65535.
		/// </summary>
		internal static bool DisposeDialog(OtfFont font, UInt32 tableTag, UInt32 scriptIndex, UInt32[] languageTags, UInt32 languageTagCount, out UInt32 languageIndex)
		{
			if (scriptIndex != 65535)
			{
				ControlResolver scriptList;

				if (tableTag == 0x47535542) // GSUB
				{
					scriptList = font.BuildSymbol.RebuildDirectory;
				}
				else
				{
					scriptList = font.RebuildSelection.RebuildDirectory;
				}

				for (UInt32 i = 0; i < languageTagCount; ++i)
				{
					for (UInt32 j = 0; j < scriptList.ConnectStream[scriptIndex].RemoveDeployment.ExitVector; ++j)
					{
						if ((UInt32)scriptList.ConnectStream[scriptIndex].RemoveDeployment.CheckSymbol[j].DisconnectPackage == languageTags[i])
						{
							languageIndex = j;
							return true;
						}
					}
				}

				for (UInt32 j = 0; j < scriptList.ConnectStream[scriptIndex].RemoveDeployment.ExitVector; ++j)
				{
					if (scriptList.ConnectStream[scriptIndex].RemoveDeployment.CheckSymbol[j].DisconnectPackage == (SymbolFactory)0x64666C74) // dflt
					{
						languageIndex = j;
						return false;
					}
				}
			}

			languageIndex = 65535u;
			return false;
		}

		/// <summary>
		/// Returns the matching feature's index into the whole feature list, as stored in
		/// ExitDomain, not its position within the language system. Only the GSUB and GPOS tags
		/// pick tables here.
		/// </summary>
		internal static bool BatchBuildAction(OtfFont font, UInt32 tableTag, UInt32 scriptIndex, UInt32 languageIndex, UInt32 featureTag, out UInt32 featureIndex)
		{
			ControlResolver scriptList = null;
			ProjectEventArgs featureList = null;

			if (tableTag == 0x47535542) // GSUB
			{
				scriptList = font.BuildSymbol.RebuildDirectory;
				featureList = font.BuildSymbol.ClearPath;
			}
			else if (tableTag == 0x47504F53) // GPOS
			{
				scriptList = font.RebuildSelection.RebuildDirectory;
				featureList = font.RebuildSelection.ClearPath;
			}

			if (scriptIndex >= 0 && scriptIndex < scriptList.ConnectStream.Length && languageIndex >= 0 && (languageIndex < scriptList.ConnectStream[scriptIndex].RemoveDeployment.CheckSymbol.Length || languageIndex == 65535u))
			{
				// A languageIndex of 65535 selects the script's default language system,
				// QuoteRegistry, instead of a language record.
				PartitionEditor languageSystem = languageIndex == 65535u ? scriptList.ConnectStream[scriptIndex].RemoveDeployment.QuoteRegistry : scriptList.ConnectStream[scriptIndex].RemoveDeployment.CheckSymbol[languageIndex].InsertMenuItem;

				if (languageSystem != null && languageSystem.ExitDomain != null)
				{
					UInt32 featureCount = (UInt32)languageSystem.ExitDomain.Length;

					for (UInt32 i = 0; i < featureCount; ++i)
					{
						Int32 featureNumber = languageSystem.ExitDomain[i];

						if (featureTag == (UInt32)featureList.RemoveMemory[featureNumber].EditTeltanex)
						{
							featureIndex = (UInt32)featureNumber;
							return true;
						}
					}
				}
			}

			featureIndex = 65535u;
			return false;
		}

		/// <summary>
		/// Ignores scripts and languages: the first index in the whole feature list whose tag
		/// equals featureTag wins.
		/// </summary>
		internal static bool LoadDialog(OtfFont font, UInt32 tableTag, UInt32 featureTag, out UInt32 featureIndex)
		{
			ProjectEventArgs featureList;

			if (tableTag == 0x47535542) // GSUB
			{
				featureList = font.BuildSymbol.ClearPath;
			}
			else
			{
				featureList = font.RebuildSelection.ClearPath;
			}

			int featureCount = featureList.RemoveMemory.Length;

			for (int featureNumber = 0; featureNumber < featureCount; featureNumber++)
			{
				if (featureTag == (UInt32)featureList.RemoveMemory[featureNumber].EditTeltanex)
				{
					featureIndex = (UInt32)featureNumber;
					return true;
				}
			}

			featureIndex = 65535u;
			return false;
		}

		/// <summary>
		/// ReduceMenu uses this same value as the exclusive upper bound of lookupIndex.
		/// </summary>
		internal static UInt32 FindClient(OtfFont font, UInt32 tableTag)
		{
			if (tableTag == 0x47535542) // GSUB
			{
				return font.BuildSymbol.UncheckConfig.DisableDisk;
			}

			return font.RebuildSelection.UncheckConfig.DisableDisk;
		}

		/// <summary>
		/// An index past the end of the feature list yields the shared empty parentQuery array
		/// instead of an exception.
		/// </summary>
		internal static UInt16[] OpenAddin(OtfFont font, UInt32 tableTag, UInt32 featureIndex, UInt32 startOffset)
		{
			ProjectEventArgs featureList;

			if (tableTag == 0x47535542) // GSUB
			{
				featureList = font.BuildSymbol.ClearPath;
			}
			else
			{
				featureList = font.RebuildSelection.ClearPath;
			}

			if (featureIndex < featureList.RemoveMemory.Length)
			{
				QueueEditor feature = featureList.RemoveMemory[featureIndex].ExitResource;
				return feature.Navigate;
			}

			return LineList.parentQuery;
		}

		/// <summary>
		/// Whatever the inputs, variationsIndex becomes 65535, coordinates and coordinateCount stay
		/// as passed, and the result is false.
		/// </summary>
		internal static bool EnableForm(OtfFont font, UInt32 tableTag, Int32[] coordinates, ref UInt32 coordinateCount, out UInt32 variationsIndex)
		{
			variationsIndex = 65535u;

			return false;
		}

		/// <summary>
		/// Unlike BatchBuildAction and CheckActivator, an out-of-range languageIndex, 65535
		/// included, gives no language system and so no required feature. The result is true only
		/// when ViewFile holds an index other than 65535; featureTag is then that feature's tag,
		/// and 0 otherwise.
		/// </summary>
		internal static bool NavigateNode(OtfFont font, UInt32 tableTag, UInt32 scriptIndex, UInt32 languageIndex, out UInt32 featureIndex, out UInt32 featureTag)
		{
			ProjectEventArgs featureList;

			if (tableTag == 0x47535542) // GSUB
			{
				featureList = font.BuildSymbol.ClearPath;
			}
			else
			{
				featureList = font.RebuildSelection.ClearPath;
			}

			ControlResolver scriptList;

			if (tableTag == 0x47535542) // GSUB
			{
				scriptList = font.BuildSymbol.RebuildDirectory;
			}
			else
			{
				scriptList = font.RebuildSelection.RebuildDirectory;
			}

			PartitionEditor languageSystem = null;

			if (scriptIndex >= 0)
			{
				if (scriptIndex < scriptList.ConnectStream.Length)
				{
					if (languageIndex >= 0)
					{
						if (languageIndex < scriptList.ConnectStream[scriptIndex].RemoveDeployment.CheckSymbol.Length)
						{
							languageSystem = scriptList.ConnectStream[scriptIndex].RemoveDeployment.CheckSymbol[languageIndex].InsertMenuItem;
						}
					}
				}
			}

			if (languageSystem != null)
			{
				UInt16 requiredFeature = languageSystem.ViewFile;

				featureIndex = (UInt32)requiredFeature;

				if (featureIndex != 65535u)
				{
					featureTag = (UInt32)featureList.RemoveMemory[languageSystem.ViewFile].EditTeltanex;
				}
				else
				{
					featureTag = 0u;
				}
			}
			else
			{
				featureIndex = 65535u;
				featureTag = 0u;
			}

			if (featureIndex == 65535u)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// An out-of-range languageIndex falls back to the script's QuoteRegistry, and an
		/// out-of-range scriptIndex leaves the dictionary unchanged. Entries already present for
		/// other tags are kept.
		/// </summary>
		internal static void CheckActivator(OtfFont font, UInt32 tableTag, UInt32 scriptIndex, UInt32 languageIndex, Dictionary<Int32, Int32> featureIndexes)
		{
			ProjectEventArgs featureList;

			if (tableTag == 0x47535542) // GSUB
			{
				featureList = font.BuildSymbol.ClearPath;
			}
			else
			{
				featureList = font.RebuildSelection.ClearPath;
			}

			ControlResolver scriptList;

			if (tableTag == 0x47535542) // GSUB
			{
				scriptList = font.BuildSymbol.RebuildDirectory;
			}
			else
			{
				scriptList = font.RebuildSelection.RebuildDirectory;
			}

			PartitionEditor languageSystem = null;

			if (scriptIndex >= 0 && scriptIndex < scriptList.ConnectStream.Length)
			{
				if (languageIndex >= 0 && languageIndex < scriptList.ConnectStream[scriptIndex].RemoveDeployment.CheckSymbol.Length)
				{
					languageSystem = scriptList.ConnectStream[scriptIndex].RemoveDeployment.CheckSymbol[languageIndex].InsertMenuItem;
				}
				else
				{
					languageSystem = scriptList.ConnectStream[scriptIndex].RemoveDeployment.QuoteRegistry;
				}
			}

			if (languageSystem != null)
			{
				Int32 featureNumber;

				// Walking backwards lets the earliest position win for duplicate tags: if
				// ExitDomain {3, 7} share a tag, 7 is written first, then 3.
				for (Int32 position = languageSystem.ExitDomain.Length - 1; position >= 0; --position)
				{
					featureNumber = languageSystem.ExitDomain[position];

					featureIndexes[(Int32)featureList.RemoveMemory[featureNumber].EditTeltanex] = featureNumber;
				}
			}
		}

		/// <summary>
		/// Uses the GSUB side only. A lookupIndex at or past UncheckConfig.DisableDisk returns
		/// false before any context is built; otherwise the chosen lookup's answer for the glyph
		/// range is returned.
		/// </summary>
		internal static bool ReduceMenu(OtfFont font, Int32 lookupIndex, Int32[] glyphs, Int32 glyphStart, Int32 glyphCount, Boolean zeroContext)
		{
			ComponentService substitutionTable = font.BuildSymbol;

			if (lookupIndex >= substitutionTable.UncheckConfig.DisableDisk)
				return false;

			MenuItemInfo context = new MenuItemInfo(font, glyphs, glyphStart, glyphCount, zeroContext);

			return new ConfigCollection(substitutionTable).EnableToolbar(lookupIndex).EnableToolbar(context);
		}

		internal static void NavigateEditor(SymbolLayout buffer)
		{
			buffer.AllocatePane(new SelectionList.PaneLayout(), buffer.OrderToolbox == 1);
		}

		/// <summary>
		/// For each of the first RebuildSelection items, sets SplitLine from the font's EditDevice
		/// mapping of its NavigateEditor and resets BatchBuildReference to 0.
		/// </summary>
		internal static void NavigateAction(OtfFont font, SymbolLayout buffer)
		{
			AssistantList info = font.EditDevice;
			int itemCount = buffer.RebuildSelection;
			SelectionList[] items = buffer.BuildSymbol;

			for (int itemNumber = 0; itemNumber < itemCount; ++itemNumber)
			{
				items[itemNumber].SplitLine = info.CopyResource(items[itemNumber].NavigateEditor);
				items[itemNumber].BatchBuildReference = 0;
			}
		}

		internal static void ResolveReference(OtfFont font, SymbolLayout buffer)
		{
			// Does the same work as NavigateAction.
			LineList.NavigateAction(font, buffer);
		}

		/// <summary>
		/// Zeroing the chain distance and flags makes every later EnableAction call return at once
		/// for these entries.
		/// </summary>
		internal static void DetachQueue(OtfFont font, SymbolLayout buffer)
		{
			int itemCount = buffer.RebuildSelection;

			for (int itemNumber = 0; itemNumber < itemCount; ++itemNumber)
			{
				buffer.ExitEditor[itemNumber].CheckActivator = 0;
				buffer.ExitEditor[itemNumber].ReduceMenu = 0;
			}
		}

		internal static void SplitLine(OtfFont font, SymbolLayout buffer)
		{

		}

		/// <summary>
		/// GenerateAddin runs first unless EditGroup is set. Chains are resolved only when bit 8 of
		/// parentManager is set, with recursion capped at 64. Font scaling comes last, so it scales
		/// NavigateNode values that already include linked contributions.
		/// </summary>
		internal static void BatchBuildReference(OtfFont font, SymbolLayout buffer)
		{
			int itemCount = buffer.RebuildSelection;

			if (buffer.EditGroup == false)
			{
				buffer.GenerateAddin();
			}

			PaneDictionary[] positions = buffer.ExitEditor;
			ContextList direction = buffer.CopyToolbox.activePath;

			if ((buffer.parentManager & 8) != 0)
			{
				for (int itemNumber = 0; itemNumber < itemCount; ++itemNumber)
				{
					LineList.EnableAction(positions, itemCount, itemNumber, direction, 64);
				}
			}

			if (font.CopyToolbox != 0)
			{
				for (int itemNumber = 0; itemNumber < itemCount; ++itemNumber)
				{
					if (positions[itemNumber].NavigateNode != 0)
					{
						// Math.Round rounds halves to even: CheckFunction 0.5 with NavigateNode 5
						// adds 2, not 3.
						positions[itemNumber].EnableForm += (Int32)Math.Round(font.CheckFunction * positions[itemNumber].NavigateNode);
					}
				}
			}
		}

		/// <summary>
		/// CheckActivator is a signed distance to a linked entry, and ReduceMenu holds that link's
		/// flags. Clearing the distance before following it means each entry is resolved at most
		/// once, so repeated calls from BatchBuildReference's loop return at once. A link past the
		/// end, or a depth of 0, stops after clearing without adding anything.
		/// </summary>
		internal static void EnableAction(PaneDictionary[] positions, int length, int index, ContextList direction, int depth)
		{
			Int32 chainDistance = positions[index].CheckActivator;
			Int32 chainFlags = positions[index].ReduceMenu;

			if (chainDistance == 0)
				return;

			positions[index].CheckActivator = 0;

			Int32 linkedIndex = index + chainDistance;

			if (linkedIndex >= length)
				return;

			if (depth == 0)
				return;

			// The linked entry is resolved first so that its totals are final before they are
			// added here.
			LineList.EnableAction(positions, length, linkedIndex, direction, depth - 1);

			// Flag value 2 adds one axis only: NavigateNode if ContextSettings.EnableForm accepts
			// the direction, and EnableForm otherwise.
			if ((chainFlags & 2) != 0)
			{
				if (ContextSettings.EnableForm(direction))
				{
					positions[index].NavigateNode += positions[linkedIndex].NavigateNode;
				}
				else
				{
					positions[index].EnableForm += positions[linkedIndex].EnableForm;
				}
			}
			else
			{
				positions[index].EnableForm += positions[linkedIndex].EnableForm;
				positions[index].NavigateNode += positions[linkedIndex].NavigateNode;

				// Example: index 5 with distance -2 links to entry 3. For activePath or
				// parentQuery, the FindClient and OpenAddin values of entries 3 and 4 are
				// subtracted; other directions add those of entries 4 and 5.
				if (direction == ContextList.activePath || direction == ContextList.parentQuery)
				{
					for (Int32 itemNumber = linkedIndex; itemNumber < index; ++itemNumber)
					{
						positions[index].EnableForm -= positions[itemNumber].FindClient;
						positions[index].NavigateNode -= positions[itemNumber].OpenAddin;
					}
				}
				else
				{
					for (Int32 itemNumber = linkedIndex + 1; itemNumber < index + 1; ++itemNumber)
					{
						positions[index].EnableForm += positions[itemNumber].FindClient;
						positions[index].NavigateNode += positions[itemNumber].OpenAddin;
					}
				}
			}
		}

		/// <summary>
		/// Wraps settings, font and buffer in a ViewCollection and passes it the font's
		/// DisableTreeNode table.
		/// </summary>
		internal static void EditVector(ConfigTable settings, OtfFont font, SymbolLayout buffer)
		{
			SolutionConverter positioningTable = font.DisableTreeNode;
			ViewCollection context = new ViewCollection(settings, font, buffer);

			context.EnableToolbar(positioningTable);
		}
	}
}

/*
 * Static helpers that look up scripts, languages and features in an OtfFont's layout tables and
 * adjust glyph positions held by an ActivitySettings element. Lookups use the font's CloneQueue
 * tables when scriptTable equals GsubTableTag and its OrderGroup tables for GposTableTag.
 * GetScriptLanguage yields a script index that GetLanguage takes. Both indices then feed
 * GetFeature, GetIsRequiredLookup and BuildFeatureIndexMap, with 65535 passed along to mean
 * nothing matched. PositionGlyphAdvancements resolves recorded attachment chains through
 * PropagateAttachmentOffsets.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class TextFile
	{
		/// <summary>
		/// Out parameters get these 65535 sentinels when nothing matches. Range checks further down
		/// let a sentinel be passed straight back in.
		/// </summary>
		internal const uint NoScriptIndex = 65535;
		internal const uint NoFeatureIndex = 65535;
		internal const uint DefaultLanguageIndex = 65535;

		private const uint GsubTableTag = 1196643650;
		private const uint GposTableTag = 1196445523;
		private const uint DfltScriptTag = 1145457748;
		private const uint DfltTag = 1684434036;
		private const uint LatnScriptTag = 1818326126;

		public TextFile()
		{
		}

		/// <summary>
		/// Shared empty array that GetFeatureLookupIndices returns for an out-of-range feature
		/// index, including NoFeatureIndex, so callers get an empty result rather than null.
		/// </summary>
		internal static ushort[] EMPTY_COLLECTION = new ushort[0];

		/// <summary>
		/// Requested scripts are tried in the caller's order, so the first one present anywhere in
		/// the table wins, and only such a match returns true. Otherwise it returns false with the
		/// entry equal to WindowResolver.node (reported as DfltScriptTag), then one tagged DfltTag,
		/// then one equal to WindowResolver.activeMessage (reported as LatnScriptTag). With none of
		/// these, both outputs are 65535.
		/// </summary>
		internal static bool GetScriptLanguage(OtfFont font, uint scriptTable, uint[] scripts, uint scriptsCount, out uint scriptIndex, out uint scriptTag)
		{
			EditorOptions scriptListTable;

			if (scriptTable == GsubTableTag)
			{
				scriptListTable = font.CloneQueue.ExitSolution;
			}
			else
			{
				scriptListTable = font.OrderGroup.ExitSolution;
			}

			uint count;

			for (uint i = 0; i < scriptsCount; i++)
			{
				for (count = 0; count < scriptListTable.SearchView.Length; count++)
				{
					WindowResolver fontTag = scriptListTable.SearchView[(int)count].SortSelection;

					if ((uint)fontTag == scripts[(int)i])
					{
						scriptIndex = count;
						scriptTag = scripts[(int)i];

						return true;
					}
				}
			}

			for (count = 0; count < scriptListTable.SearchView.Length; count++)
			{
				if (scriptListTable.SearchView[(int)count].SortSelection == WindowResolver.node)
				{
					scriptIndex = count;
					scriptTag = DfltScriptTag;

					return false;
				}
			}

			for (count = 0; count < scriptListTable.SearchView.Length; count++)
			{
				if ((uint)scriptListTable.SearchView[(int)count].SortSelection == DfltTag)
				{
					scriptIndex = count;
					scriptTag = DfltTag;

					return false;
				}
			}

			for (count = 0; count < scriptListTable.SearchView.Length; count++)
			{
				if (scriptListTable.SearchView[(int)count].SortSelection == WindowResolver.activeMessage)
				{
					scriptIndex = count;
					scriptTag = LatnScriptTag;

					return false;
				}
			}

			scriptIndex = NoScriptIndex;
			scriptTag = NoScriptIndex;

			return false;
		}

		/// <summary>
		/// A 65535 scriptIndex skips the search. Requested languages are tried in order against the
		/// first TestToolbox entries and return true on a match. An entry tagged DfltTag is the
		/// fallback and returns false; with neither, the result is DefaultLanguageIndex.
		/// </summary>
		internal static bool GetLanguage(OtfFont font, uint scriptTable, uint scriptIndex, uint[] languages, uint languagesCount, out uint languageIndex)
		{
			if (scriptIndex != NoScriptIndex)
			{
				EditorOptions scriptListTable = scriptTable == GsubTableTag ? font.CloneQueue.ExitSolution : font.OrderGroup.ExitSolution;
				MenuInvoker scriptTable1 = scriptListTable.SearchView[(int)scriptIndex].DetachAssembly;
				uint j;

				for (uint i = 0; i < languagesCount; i++)
				{
					for (j = 0; j < scriptTable1.TestToolbox; j++)
					{
						if ((uint)scriptTable1.AllocatePackage[(int)j].RemoveActivity == languages[(int)i])
						{
							languageIndex = j;

							return true;
						}
					}
				}

				for (j = 0; j < scriptTable1.TestToolbox; j++)
				{
					if ((uint)scriptTable1.AllocatePackage[(int)j].RemoveActivity == DfltTag)
					{
						languageIndex = j;

						return false;
					}
				}
			}

			languageIndex = DefaultLanguageIndex;

			return false;
		}

		internal static bool GetFeature(OtfFont font, uint scriptTable, uint scriptIndex, uint languageIndex, uint feature, out uint featureIndex)
		{
			EditorOptions scriptListTable = null;
			DeploymentAttribute featureListTable = null;

			if (scriptTable == GsubTableTag)
			{
				scriptListTable = font.CloneQueue.ExitSolution;
				featureListTable = font.CloneQueue.ConnectMethod;
			}
			else if (scriptTable == GposTableTag)
			{
				scriptListTable = font.OrderGroup.ExitSolution;
				featureListTable = font.OrderGroup.ConnectMethod;
			}

			if (scriptIndex < scriptListTable.SearchView.Length && languageIndex < scriptListTable.SearchView[(int)scriptIndex].DetachAssembly.AllocatePackage.Length)
			{
				ToolbarFactory langTable = scriptListTable.SearchView[(int)scriptIndex].DetachAssembly.AllocatePackage[(int)languageIndex].PublishVector;

				if (langTable.SortActivity != null)
				{
					// Only features listed for this language are searched, and the result is the
					// feature-list index read from SortActivity, not the position i. With
					// SortActivity {4, 9} and entry 9's tag matching, featureIndex is 9.
					for (int i = 0; i < langTable.SortActivity.Length; i++)
					{
						int featureIndex1 = langTable.SortActivity[i];

						if (feature == (uint)featureListTable.ConnectControl[featureIndex1].ExitImage)
						{
							featureIndex = (uint)featureIndex1;

							return true;
						}
					}
				}
			}

			featureIndex = NoFeatureIndex;

			return false;
		}

		/// <summary>
		/// Ignores script and language and returns the first entry in the whole feature list whose
		/// tag matches.
		/// </summary>
		internal static bool GetTableFeature(OtfFont font, uint scriptTable, uint feature, out uint featureIndex)
		{
			DeploymentAttribute featureListTable = scriptTable == GsubTableTag ? font.CloneQueue.ConnectMethod : font.OrderGroup.ConnectMethod;

			for (int i = 0; i < featureListTable.ConnectControl.Length; i++)
			{
				if (feature == (uint)featureListTable.ConnectControl[i].ExitImage)
				{
					featureIndex = (uint)i;

					return true;
				}
			}

			featureIndex = NoFeatureIndex;

			return false;
		}

		internal static uint GetLookupCount(OtfFont font, uint scriptTable)
		{
			return (scriptTable == GsubTableTag ? font.CloneQueue.HideVector : font.OrderGroup.HideVector).RebuildSolution;
		}

		internal static ushort[] GetFeatureLookupIndices(OtfFont font, uint scriptTable, uint featureIndex, uint lookupStart)
		{
			DeploymentAttribute featureListTable;

			if (scriptTable == GsubTableTag)
			{
				featureListTable = font.CloneQueue.ConnectMethod;
			}
			else
			{
				featureListTable = font.OrderGroup.ConnectMethod;
			}

			if (featureIndex < featureListTable.ConnectControl.Length)
			{
				return featureListTable.ConnectControl[(int)featureIndex].BatchBuildTextFile.SplitDockingPane;
			}

			return TextFile.EMPTY_COLLECTION;
		}

		internal static bool GetLookupIndices(OtfFont font, uint scriptTable, int[] types, ref uint featuresCount, out uint lookupIndicesCount)
		{
			lookupIndicesCount = ushort.MaxValue;

			return false;
		}

		internal static bool GetIsRequiredLookup(OtfFont font, uint scriptTable, uint scriptIndex, uint languageIndex, out uint featureIndex, out uint featureTag)
		{
			DeploymentAttribute featureListTable = scriptTable == GsubTableTag ? font.CloneQueue.ConnectMethod : font.OrderGroup.ConnectMethod;
			EditorOptions scriptListTable = scriptTable == GsubTableTag ? font.CloneQueue.ExitSolution : font.OrderGroup.ExitSolution;
			ToolbarFactory langTable = null;

			if (scriptIndex < scriptListTable.SearchView.Length && languageIndex < scriptListTable.SearchView[(int)scriptIndex].DetachAssembly.AllocatePackage.Length)
			{
				langTable = scriptListTable.SearchView[(int)scriptIndex].DetachAssembly.AllocatePackage[(int)languageIndex].PublishVector;
			}

			if (langTable != null)
			{
				featureIndex = langTable.UpdateSelection;
				// The tag is looked up only for a real index, so the 65535 sentinel never indexes
				// ConnectControl. A script or language out of range also yields 65535 and tag 0.
				featureTag = featureIndex == NoFeatureIndex ? 0 : (uint)featureListTable.ConnectControl[langTable.UpdateSelection].ExitImage;
			}
			else
			{
				featureIndex = NoFeatureIndex;
				featureTag = 0;
			}

			return featureIndex != NoFeatureIndex;
		}

		internal static void BuildFeatureIndexMap(OtfFont font, uint scriptTable, uint scriptIndex, uint languageIndex, Dictionary<int, int> featureIndices)
		{
			DeploymentAttribute featureListTable = scriptTable == GsubTableTag ? font.CloneQueue.ConnectMethod : font.OrderGroup.ConnectMethod;
			EditorOptions scriptListTable = scriptTable == GsubTableTag ? font.CloneQueue.ExitSolution : font.OrderGroup.ExitSolution;
			ToolbarFactory langTable = null;

			if (scriptIndex < scriptListTable.SearchView.Length)
			{
				MenuInvoker scriptTable1 = scriptListTable.SearchView[(int)scriptIndex].DetachAssembly;

				if (languageIndex < scriptTable1.AllocatePackage.Length)
				{
					langTable = scriptTable1.AllocatePackage[(int)languageIndex].PublishVector;
				}
				else
				{
					langTable = scriptTable1.ProcessProcess;
				}
			}

			if (langTable != null)
			{
				// Walking backwards makes the earliest SortActivity entry win when tags repeat:
				// indices {2, 7} sharing a tag leave the map at 2. Keys for other tags already in
				// the map are kept.
				for (int i = langTable.SortActivity.Length - 1; i >= 0; i--)
				{
					int featureIndex = langTable.SortActivity[i];

					featureIndices[(int)featureListTable.ConnectControl[featureIndex].ExitImage] = featureIndex;
				}
			}
		}

		/// <summary>
		/// Bounds lookupIndex by CloneQueue's lookup count and returns false past it without
		/// building a context. Otherwise the CloneQueue lookup at that index decides, and
		/// isPositioning is only passed into the context.
		/// </summary>
		internal static bool CanShape(OtfFont font, int lookupIndex, int[] glyphIndices, int glyphIndicesCount, int featuresTag, bool isPositioning)
		{
			DomainStream gsub = font.CloneQueue;

			if (lookupIndex >= gsub.HideVector.RebuildSolution)
			{
				return false;
			}

			NetworkDictionary context = new NetworkDictionary(font, glyphIndices, glyphIndicesCount, featuresTag, isPositioning);

			return new ToolboxCollection(gsub).Attach(lookupIndex).Attach(context);
		}

		internal static void PositionActualAdvancements(ActivitySettings element)
		{
			element.AttachPartition(new EmulatorAttribute.ActivatorContext(), element.OpenMenuItem == 1);
		}

		internal static void PositionGlyphOffsets(OtfFont font, ActivitySettings element)
		{
			SelectionStream metrics = font.CopyMenu;
			int glyphCount = element.OrderGroup;
			EmulatorAttribute[] glyphInfos = element.CloneQueue;

			// Only the first OrderGroup glyphs are updated. AddSelection is recomputed from the
			// font's metrics using the glyph's CheckServer value, and QuoteFile is reset to 0.
			for (int i = 0; i < glyphCount; i++)
			{
				glyphInfos[i].AddSelection = metrics.ClearQueue(glyphInfos[i].CheckServer);
				glyphInfos[i].QuoteFile = 0;
			}
		}

		internal static void PositionRelativeGlyph(OtfFont font, ActivitySettings element)
		{
			PositionGlyphOffsets(font, element);
		}

		internal static void ClearAttachments(OtfFont font, ActivitySettings element)
		{
			int glyphCount = element.OrderGroup;

			// Zeroing the chain and attach type makes PropagateAttachmentOffsets return at once
			// for these glyphs.
			for (int i = 0; i < glyphCount; i++)
			{
				element.ExtractRegistry[i].RebuildDirectory = 0;
				element.ExtractRegistry[i].CheckServer = 0;
			}
		}

		internal static void PositionEmbeddedMark(OtfFont font, ActivitySettings element)
		{
		}

		internal static void PositionGlyphAdvancements(OtfFont font, ActivitySettings element)
		{
			int glyphCount = element.OrderGroup;

			if (!element.CloneTeltanex)
			{
				element.PublishConfig();
			}

			DeploymentStack[] positions = element.ExtractRegistry;
			CommandSettings direction = element.ReduceAction.nextOptions;

			// Bit value 8 of dataCollection gates chain resolution, with a depth limit of 64 per
			// glyph. Because propagation clears chains, glyphs already reached through an earlier
			// glyph are skipped.
			if ((element.dataCollection & 8) != 0)
			{
				for (int i = 0; i < glyphCount; i++)
				{
					PropagateAttachmentOffsets(positions, glyphCount, i, direction, 64);
				}
			}

			// Each nonzero DetachContext adds ShowCommand times itself to ProcessPackage, rounded
			// by Math.Round to even at midpoints: 0.5 × 7 = 3.5 adds 4, while 0.5 × 5 = 2.5 adds
			// 2.
			if (font.ReduceAction != 0d)
			{
				for (int i = 0; i < glyphCount; i++)
				{
					if (positions[i].DetachContext != 0)
					{
						positions[i].ProcessPackage += (int)Math.Round(font.ShowCommand * positions[i].DetachContext);
					}
				}
			}
		}

		internal static void PropagateAttachmentOffsets(DeploymentStack[] positions, int glyphCount, int index, CommandSettings direction, int depth)
		{
			int chain = positions[index].RebuildDirectory;
			int attachType = positions[index].CheckServer;

			if (chain == 0)
			{
				return;
			}

			// The chain is cleared before any other check, so each glyph is resolved once and a
			// cycle stops at a glyph already cleared. Recursing before adding makes the attached
			// glyph's offsets final first.
			positions[index].RebuildDirectory = 0;

			int attachedIndex = index + chain;

			if (attachedIndex >= glyphCount)
			{
				return;
			}

			if (depth == 0)
			{
				return;
			}

			PropagateAttachmentOffsets(positions, glyphCount, attachedIndex, direction, depth - 1);

			// With flag 2 set only one axis is inherited: DetachContext when
			// EmulatorList.ProcessPackage(direction) is true, ProcessPackage otherwise, and
			// advances are not adjusted.
			if ((attachType & 2) != 0)
			{
				if (EmulatorList.ProcessPackage(direction))
				{
					positions[index].DetachContext += positions[attachedIndex].DetachContext;

					return;
				}

				positions[index].ProcessPackage += positions[attachedIndex].ProcessPackage;

				return;
			}

			positions[index].ProcessPackage += positions[attachedIndex].ProcessPackage;
			positions[index].DetachContext += positions[attachedIndex].DetachContext;

			// For these directions the ExtractStore and InsertPlugin advances of glyphs
			// attachedIndex through index − 1 are subtracted: index 5 with chain −2 subtracts
			// glyphs 3 and 4.
			if (direction == CommandSettings.nextOptions || direction == CommandSettings.sessionCollection)
			{
				for (int i = attachedIndex; i < index; i++)
				{
					positions[index].ProcessPackage -= positions[i].ExtractStore;
					positions[index].DetachContext -= positions[i].InsertPlugin;
				}

				return;
			}

			// Otherwise glyphs attachedIndex + 1 through index are added: index 5 with chain −2
			// adds glyphs 4 and 5. A positive chain runs neither loop.
			for (int i = attachedIndex + 1; i < index + 1; i++)
			{
				positions[index].ProcessPackage += positions[i].ExtractStore;
				positions[index].DetachContext += positions[i].InsertPlugin;
			}
		}

		/// <summary>
		/// Runs a StreamResolver built from plan, font and element against the font's TestEditor.
		/// </summary>
		internal static void ApplyPositioning(DomainTable plan, OtfFont font, ActivitySettings element)
		{
			BuilderManager accelerator = font.TestEditor;
			StreamResolver resolver = new StreamResolver(plan, font, element);

			resolver.Attach(accelerator);
		}
	}
}

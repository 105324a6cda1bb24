/*
 * Builds substitution lookups for a font from a fixed list of seven tags and later applies them to
 * a glyph run. The DisableAddin factory fills three parallel arrays (feature index, built lookup,
 * compiled form) through BuildFromFeatures. For the first four tags it calls
 * BuildSingleSubstitution, and for the last three BuildLigatureSubstitution. RebuildDeployment
 * then runs each compiled lookup against an XmlFileService in array order, so it applies nothing
 * until an instance has been filled.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class StoreStream
	{
		/// <summary>
		/// The position in this array is the featureIndex passed to BuildLookup. The last three
		/// entries repeat one tag, so each can be paired with a different ligature table.
		/// </summary>
		private static uint[] featureTags = { MenuItemLayout.UncheckAssistant(105u, 110u, 105u, 116u), MenuItemLayout.UncheckAssistant(109u, 101u, 100u, 105u), MenuItemLayout.UncheckAssistant(102u, 105u, 110u, 97u), MenuItemLayout.UncheckAssistant(105u, 115u, 111u, 108u), MenuItemLayout.UncheckAssistant(114u, 108u, 105u, 103u), MenuItemLayout.UncheckAssistant(114u, 108u, 105u, 103u), MenuItemLayout.UncheckAssistant(114u, 108u, 105u, 103u) };

		private int lookupCount;

		private int[] featureIndices;

		private CommandTree[] lookups;

		private SymbolOptions[] compiledLookups;

		internal int UncheckAssistant
		{
			get
			{
				return lookupCount;
			}
			set
			{
				lookupCount = value;
			}
		}

		internal int[] ViewImage
		{
			get
			{
				return featureIndices;
			}
		}

		internal CommandTree[] CloneDirectory
		{
			get
			{
				return lookups;
			}
		}

		internal SymbolOptions[] ToggleGroup
		{
			get
			{
				return compiledLookups;
			}
		}

		internal StoreStream()
		{
			lookupCount = 0;
			featureIndices = new int[featureTags.Length];
			lookups = new CommandTree[featureTags.Length];
			compiledLookups = new SymbolOptions[featureTags.Length];
		}

		/// <summary>
		/// Returns null when no lookup could be built, so callers must check for it.
		/// </summary>
		internal static StoreStream DisableAddin(NetworkOptions options, OtfFont font)
		{
			StoreStream storeStream = new StoreStream();
			if (storeStream.BuildFromFeatures(options, font))
			{
				return storeStream;
			}
			if (storeStream.BuildFallback(options, font))
			{
				return storeStream;
			}
			return null;
		}

		/// <summary>
		/// The arrays are filled packed: num advances only when a lookup is built. A tag whose
		/// feature is absent or whose lookup is null therefore leaves no gap, and its slot is
		/// overwritten by the next tag.
		/// </summary>
		private bool BuildFromFeatures(NetworkOptions options, OtfFont font)
		{
			ProjectSet projectSetLockObject = new ProjectSet(font.BuildCondition);
			int num = 0;
			for (int i = 0; i < featureTags.Length; i++)
			{
				// A zero result means options has no such feature, and the tag is skipped.
				featureIndices[num] = options.SearchPartition.BatchBuildClient((CommandEditor)(int)featureTags[i]);
				if (featureIndices[num] != 0)
				{
					lookups[num] = BuildLookup(options, font, i);
					if (lookups[num] != null)
					{
						compiledLookups[num] = projectSetLockObject.CheckToolbox(lookups[num]);
						num++;
					}
				}
			}
			// The slot at num may keep a feature index from a failed tag, but its lookup stays
			// null, and RebuildDeployment skips null lookups.
			lookupCount = num;
			return num > 0;
		}

		private bool BuildFallback(NetworkOptions options, OtfFont font)
		{
			return false;
		}

		/// <summary>
		/// Tags 0–3 use the column of BuilderProvider.categoryHeader with the same index. Tags 4
		/// and 5 pass different ControlToken tables with flags 8, and tag 6 passes
		/// ControlToken.urlEnabled with flags 0.
		/// </summary>
		private CommandTree BuildLookup(NetworkOptions options, OtfFont font, int featureIndex)
		{
			if (featureIndex < 4)
			{
				return BuildSingleSubstitution(options, font, featureIndex);
			}
			switch (featureIndex)
			{
			case 4:
				return BuildLigatureSubstitution(options, font, ControlToken.categoryHeader, 8);
			case 5:
				return BuildLigatureSubstitution(options, font, ControlToken.parentUserData, 8);
			case 6:
				return BuildLigatureSubstitution(options, font, ControlToken.urlEnabled, 0);
			default:
				return null;
			}
		}

		private CommandTree BuildSingleSubstitution(NetworkOptions options, OtfFont font, int featureIndex)
		{
			// One slot per code point in the scanned range 1569–1747 (179 values), so the arrays
			// cannot overflow.
			int[] array = new int[179];
			int[] array2 = new int[179];
			int num = 0;
			for (int i = 1569; i < 1748; i++)
			{
				// Row i - 1569 gives the replacement code point for this feature, where 0 means
				// none.
				int num2 = BuilderProvider.categoryHeader[i - 1569][featureIndex];
				int num3 = font.UnregisterAction(i, null);
				int num4 = font.UnregisterAction(num2, null);
				// A pair is kept only when both code points map to glyphs, the glyphs differ and
				// both fit in 16 bits. A row whose replacement maps to the same glyph is dropped.
				if (num2 != 0 && num3 != -1 && num4 != -1 && num3 != num4 && num3 <= 65535 && num4 <= 65535)
				{
					array[num] = num3;
					array2[num] = num4;
					num++;
				}
			}
			if (num == 0)
			{
				return null;
			}
			AssistantSite assistantSite = new AssistantSite();
			assistantSite.GenerateIcon = 2;
			// The coverage takes only the filled slots, so unused tail slots are left out.
			assistantSite.ReduceDomain = new MemorySerializer(array, num);
			// The replacement array keeps its full length of 179, and only its first num entries
			// line up with the coverage.
			assistantSite.ShowView = array2;
			CommandTree obj = new CommandTree
			{
				DisableQueue = 1,
				ExitStream = new FileQueue[1]
			};
			obj.ExitStream[0] = assistantSite;
			return obj;
		}

		private CommandTree BuildLigatureSubstitution(NetworkOptions options, OtfFont font, ControlToken.ToolboxManager[] ligatureSets, int flags)
		{
			// Packed arrays holding the first glyph of each set the font can map (array) and that
			// set's position in ligatureSets (array2).
			int[] array = new int[ligatureSets.Length];
			int[] array2 = new int[ligatureSets.Length];
			int num = 0;
			// Scratch buffer for component glyphs, sized from the first ligature of the first set
			// and reused for every ligature; each kept ligature copies out only its num2 entries.
			int[] array3 = new int[ligatureSets[0].RegisterAspect[0].SplitEmulator.Length];
			int num2 = 0;
			for (int i = 0; i < array.Length; i++)
			{
				int splitEmulator = ligatureSets[i].SplitEmulator;
				int num3 = font.UnregisterAction(splitEmulator, null);
				if (num3 != -1)
				{
					array[num] = num3;
					array2[num] = i;
					num++;
				}
			}
			ViewOptions viewOptions = new ViewOptions();
			viewOptions.ReduceDomain = new MemorySerializer(array, num);
			List<DeviceCollection[]> list = new List<DeviceCollection[]>();
			for (int j = 0; j < num; j++)
			{
				ControlToken.ToolboxManager toolboxManager = ligatureSets[array2[j]];
				List<DeviceCollection> list2 = new List<DeviceCollection>();
				for (int k = 0; k < toolboxManager.RegisterAspect.Length; k++)
				{
					DeviceCollection deviceCollection = new DeviceCollection();
					int registerAspect = toolboxManager.RegisterAspect[k].RegisterAspect;
					// A ligature whose result code point has no glyph is skipped.
					int num4 = font.UnregisterAction(registerAspect, null);
					if (num4 == -1)
					{
						continue;
					}
					deviceCollection.DeployActivator = num4;
					int[] splitEmulator2 = toolboxManager.RegisterAspect[k].SplitEmulator;
					bool flag = true;
					num2 = 0;
					for (int l = 0; l < splitEmulator2.Length; l++)
					{
						int num5 = toolboxManager.RegisterAspect[k].SplitEmulator[l];
						int num6 = font.UnregisterAction(num5, null);
						// A zero code point or an unmapped component drops the whole ligature, not
						// just that component.
						if (num5 == 0 || num6 == -1)
						{
							flag = false;
							break;
						}
						array3[num2++] = num6;
					}
					if (flag)
					{
						deviceCollection.SortSelection = new int[num2];
						Array.Copy(array3, 0, deviceCollection.SortSelection, 0, num2);
						list2.Add(deviceCollection);
					}
				}
				// A covered first glyph left with no ligatures is removed from the coverage, which
				// keeps coverage entries and the ligature-set list aligned one to one.
				if (list2.Count == 0)
				{
					viewOptions.ReduceDomain.BatchBuildTeltanex(array[j]);
				}
				else
				{
					list.Add(list2.ToArray());
				}
			}
			// When no first glyph kept a ligature, there is no lookup to build.
			if (list.Count == 0)
			{
				return null;
			}
			viewOptions.SortConnection = list.ToArray();
			CommandTree obj = new CommandTree
			{
				DisableQueue = 4,
				ExitStream = new FileQueue[1]
			};
			obj.ExitStream[0] = viewOptions;
			return obj;
		}

		/// <summary>
		/// Uses a single ActionOptions over glyphs for all lookups, so each lookup sees the result
		/// of the ones before it.
		/// </summary>
		internal void RebuildDeployment(OtfFont font, XmlFileService glyphs)
		{
			ProjectSet projectSetLockObject = new ProjectSet(font.BuildCondition);
			ActionOptions substitutionDownloader = new ActionOptions(0, font, glyphs, null);
			for (int i = 0; i < lookups.Length; i++)
			{
				if (lookups[i] != null)
				{
					// The matching feature index is selected before its compiled lookup runs. A
					// slot without a compiled form only selects the feature index.
					substitutionDownloader.SplitComponent(featureIndices[i], true);
					if (compiledLookups[i] != null)
					{
						ConfigContext.ConnectImage(substitutionDownloader, projectSetLockObject, compiledLookups[i]);
					}
				}
			}
		}
	}
}

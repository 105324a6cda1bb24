/*
 * Selects per-font lookup tables and resolves glyph names to stored glyph data or widths.
 * CopyAssembly normalizes a font name through CheckNode and stores a matching pair of tables in
 * userDataToken (name to index) and outputPosition (indexed data), which UpdateControl then reads,
 * so CopyAssembly must run first. LoadDomain makes the same kind of choice statically, but picks a
 * widths array and returns a flat int array of per-code entries. CheckNode and DisposeControl both
 * search the rows of addressList for a name with one substring removed.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	internal partial class FunctionScope : ReferenceCollection
	{
		internal void CopyAssembly(string fontName)
		{
			// The substring offset is applied before normalizing, so a null name or one shorter
			// than the offset throws here.
			fontName = CheckNode(fontName.Substring(PaneScopeAspectDesigner.HideSolution(93805)));
			// Each branch pairs a dictionary with its data store; if no branch matches, both
			// fields keep whatever an earlier call left in them.
			if (fontName == ImageOptionsAspectDesigner.BuildDomain(45819))
			{
				userDataToken = managerPosition;
				outputPosition = sessionInstance;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45838))
			{
				userDataToken = reasonSet;
				outputPosition = idCollection;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45867))
			{
				userDataToken = handlerHandle;
				outputPosition = nextPropStore;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45910))
			{
				userDataToken = fontMap;
				outputPosition = propStorePosition;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45945))
			{
				userDataToken = nextData;
				outputPosition = previousNode;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45960))
			{
				userDataToken = handlerCount;
				outputPosition = fontSet;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45985))
			{
				userDataToken = generatorInstance;
				outputPosition = versionCollection;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46024))
			{
				userDataToken = handlerList;
				outputPosition = uriMap;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46055))
			{
				userDataToken = activeReason;
				outputPosition = colorToken;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46078))
			{
				userDataToken = currentManager;
				outputPosition = generatorLength;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46099))
			{
				userDataToken = nodePosition;
				outputPosition = outputSet;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46132))
			{
				userDataToken = colorID;
				outputPosition = keywordsHeader;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45407))
			{
				userDataToken = previousReason;
				outputPosition = firstCaption;
				// Only this branch and the next also set DisposePartition and UncheckSelection;
				// the other fonts leave those two values untouched.
				DisposePartition = PaneScopeAspectDesigner.HideSolution(93809);
				UncheckSelection = ImageOptionsAspectDesigner.BuildDomain(45407);
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45420))
			{
				userDataToken = timerMap;
				outputPosition = activeValues;
				DisposePartition = PaneScopeAspectDesigner.HideSolution(93813);
				UncheckSelection = ImageOptionsAspectDesigner.BuildDomain(45420);
			}
			// This setup runs for every font name, whether or not a branch matched.
			variableInstance = new LineList(PaneScopeAspectDesigner.HideSolution(93817), PaneScopeAspectDesigner.HideSolution(93821), PaneScopeAspectDesigner.HideSolution(93825), PaneScopeAspectDesigner.HideSolution(93829));
			valuesPosition = new DockingPaneAttribute[PaneScopeAspectDesigner.HideSolution(93833)];
			DockingPaneAttribute range = new DockingPaneAttribute();
			range.RemoveProcess = (ushort)PaneScopeAspectDesigner.HideSolution(93837);
			range.ConnectActivity = (ushort)PaneScopeAspectDesigner.HideSolution(93841);
			range.Encoding = (PackageLoader)PaneScopeAspectDesigner.HideSolution(93845);
			valuesPosition[PaneScopeAspectDesigner.HideSolution(93849)] = range;
			// reasonHeader and the stored array entry refer to the same object, so a change made
			// through either one is seen by both.
			reasonHeader = range;
		}

		/// <summary>
		/// Remaps a code: one value gets its own replacement, four offsets from a base (0, 1, 4 and
		/// 5) each get their own, and every other code is returned unchanged.
		/// </summary>
		internal override int JoinRegistry(int code)
		{
			int original = code;
			if (original == PaneScopeAspectDesigner.HideSolution(93853))
			{
				code = PaneScopeAspectDesigner.HideSolution(93877);
			}
			else
			{
				// For example, base + 4 yields HideSolution(93869), while base + 2 matches no case
				// and is returned as it came in.
				switch (original - PaneScopeAspectDesigner.HideSolution(93857))
				{
					case 0:
						code = PaneScopeAspectDesigner.HideSolution(93861);
						break;
					case 1:
						code = PaneScopeAspectDesigner.HideSolution(93865);
						break;
					case 4:
						code = PaneScopeAspectDesigner.HideSolution(93869);
						break;
					case 5:
						code = PaneScopeAspectDesigner.HideSolution(93873);
						break;
				}
			}
			return code;
		}

		/// <summary>
		/// Creates a fresh SelectionLayout bound to this scope on each call and returns whatever
		/// its BuildDomain produces for the code and settings.
		/// </summary>
		protected override DeploymentContext FormatMenu(int code, double size, AssistantSettings settings)
		{
			SelectionLayout layout = new SelectionLayout(this);
			DeploymentContext context = layout.BuildDomain(code, settings);
			return context;
		}

		/// <summary>
		/// Returns null when the code is not below the limit, when childId has no name at that
		/// code, or when the current dictionary lacks the name.
		/// </summary>
		internal byte[] UpdateControl(int code)
		{
			byte[] glyphData = null;
			if (code < PaneScopeAspectDesigner.HideSolution(93881))
			{
				string glyphName = childId[code];
				// The cast to object makes this a plain reference null test.
				if ((object)glyphName != null)
				{
					int glyphIndex = PaneScopeAspectDesigner.HideSolution(93885);
					if (userDataToken.TryGetValue(glyphName, out glyphIndex))
					{
						glyphData = outputPosition[glyphIndex];
					}
				}
			}
			return glyphData;
		}

		/// <summary>
		/// Linear search of childId for an exact string match; the first match wins, and the
		/// initial constant is returned when nothing matches.
		/// </summary>
		internal override int ReduceDockingPane(string glyphName)
		{
			int code = PaneScopeAspectDesigner.HideSolution(93889);
			for (int index = PaneScopeAspectDesigner.HideSolution(93893); index < childId.Length; index += PaneScopeAspectDesigner.HideSolution(93897))
			{
				if (childId[index] == glyphName)
				{
					code = index;
					break;
				}
			}
			return code;
		}

		/// <summary>
		/// Static counterpart of CopyAssembly: the starting values select the first table pair, and
		/// each branch swaps in a widths array with its matching dictionary.
		/// </summary>
		internal static int[] LoadDomain(string fontName, string[] glyphNames)
		{
			int[] widths = childVersion;
			int[] result = null;
			Dictionary<string, int> widthMap = managerPosition;
			fontName = CheckNode(fontName.Substring(PaneScopeAspectDesigner.HideSolution(93901)));
			if (fontName == ImageOptionsAspectDesigner.BuildDomain(45819))
			{
				widths = childVersion;
				widthMap = managerPosition;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45838))
			{
				widths = versionMap;
				widthMap = reasonSet;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45867))
			{
				widths = rootPropStore;
				widthMap = handlerHandle;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45910))
			{
				widths = messageList;
				widthMap = fontMap;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45945))
			{
				widths = previousLock;
				widthMap = nextData;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45960))
			{
				widths = nextNames;
				widthMap = handlerCount;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45985))
			{
				widths = nodeID;
				widthMap = generatorInstance;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46024))
			{
				widths = timerLength;
				widthMap = handlerList;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46055))
			{
				widths = syncObject;
				widthMap = activeReason;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46078))
			{
				widths = previousVariable;
				widthMap = currentManager;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46099))
			{
				widths = urlHandle;
				widthMap = nodePosition;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(46132))
			{
				widths = filterAvailable;
				widthMap = colorID;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45407))
			{
				widths = nodeToken;
				widthMap = previousReason;
			}
			else if (fontName == ImageOptionsAspectDesigner.BuildDomain(45420))
			{
				widths = currentOptions;
				widthMap = timerMap;
			}
			double width = PaneScopeAspectDesigner.ReduceAspect(93905);
			// When the chosen widths array is null, the method returns null rather than an empty
			// array.
			if (widths != null)
			{
				result = new int[PaneScopeAspectDesigner.HideSolution(93913)];
				for (int code = PaneScopeAspectDesigner.HideSolution(93917); code < PaneScopeAspectDesigner.HideSolution(93957); code += PaneScopeAspectDesigner.HideSolution(93953))
				{
					// The width is reset on every iteration, so a code with a null name, or a name
					// missing from the dictionary, gets the default width instead of the previous
					// glyph's width.
					width = PaneScopeAspectDesigner.ReduceAspect(93921);
					// glyphNames must have at least as many entries as the loop bound, or indexing
					// throws.
					string glyphName = glyphNames[code];
					if ((object)glyphName != null)
					{
						int glyphIndex = PaneScopeAspectDesigner.HideSolution(93929);
						if (widthMap.TryGetValue(glyphName, out glyphIndex))
						{
							width = widths[glyphIndex];
						}
					}
					// Each code fills three slots found by a multiplier plus an offset: the code
					// is written twice, followed by the width truncated toward zero by the int
					// cast.
					result[PaneScopeAspectDesigner.HideSolution(93933) * code] = code;
					result[PaneScopeAspectDesigner.HideSolution(93937) * code + PaneScopeAspectDesigner.HideSolution(93941)] = code;
					result[PaneScopeAspectDesigner.HideSolution(93945) * code + PaneScopeAspectDesigner.HideSolution(93949)] = (int)width;
				}
			}
			return result;
		}

		/// <summary>
		/// Strips a prefix only when present, removes every occurrence of one substring, then tests
		/// each addressList row with Array.IndexOf.
		/// </summary>
		internal static bool DisposeControl(string fontName)
		{
			if (fontName.StartsWith(ImageOptionsAspectDesigner.BuildDomain(1671)))
			{
				fontName = fontName.Substring(PaneScopeAspectDesigner.HideSolution(93961));
			}
			fontName = fontName.Replace(ImageOptionsAspectDesigner.BuildDomain(1317), "");
			for (int index = PaneScopeAspectDesigner.HideSolution(93965); index < addressList.Length; index += PaneScopeAspectDesigner.HideSolution(93981))
			{
				// The IndexOf result is turned into 1 or 0 and compared with a constant; the first
				// row that passes returns one fixed boolean, and if none passes the other is
				// returned.
				if ((Array.IndexOf<string>(addressList[index], fontName) == PaneScopeAspectDesigner.HideSolution(93969) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(93973))
				{
					return PaneScopeAspectDesigner.HideSolution(93977) != 0;
				}
			}
			return PaneScopeAspectDesigner.HideSolution(93985) != 0;
		}

		/// <summary>
		/// Unlike DisposeControl, no prefix is stripped here, and on a match the result is the
		/// element at a fixed position in the matching row, which gives one canonical name for all
		/// spellings in that row.
		/// </summary>
		internal static string CheckNode(string fontName)
		{
			// The returned name keeps the removed substring when the fallback is not taken,
			// because only the local copy has it replaced.
			string result = fontName;
			fontName = fontName.Replace(ImageOptionsAspectDesigner.BuildDomain(1317), "");
			bool found = PaneScopeAspectDesigner.HideSolution(93989) != 0;
			for (int index = PaneScopeAspectDesigner.HideSolution(93993); index < addressList.Length; index += PaneScopeAspectDesigner.HideSolution(94013))
			{
				if ((Array.IndexOf<string>(addressList[index], fontName) == PaneScopeAspectDesigner.HideSolution(93997) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(94001))
				{
					result = addressList[index][PaneScopeAspectDesigner.HideSolution(94005)];
					found = PaneScopeAspectDesigner.HideSolution(94009) != 0;
					break;
				}
			}
			// A flag set on a match decides whether the result falls back to the name tested by
			// the first branch of CopyAssembly and LoadDomain, which selects their default tables.
			if ((found ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(94017))
			{
				result = ImageOptionsAspectDesigner.BuildDomain(45819);
			}
			return result;
		}
	}
}

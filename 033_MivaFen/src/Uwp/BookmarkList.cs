/*
 * Computes bidirectional embedding levels and reordering for one paragraph, following the rule
 * structure of the Unicode Bidirectional Algorithm, whose rule codes label the rules table.
 * CleanSymbol caps the depth at 125, and CheckNode then runs the stages in a fixed order over the
 * per-character entries in paragraph.EditSelection: paragraph level, explicit levels, removal of
 * explicit codes, level runs, isolating run sequences, weak-type rules, bracket and neutral rules,
 * implicit levels, whitespace reset and reversal. Most stages clear paragraph.PrintDrive and set
 * it to 1 once they change an entry, and on success they record their step in
 * paragraph.ExitTextFile. An entry whose level is -1 counts as removed, and the later scans skip
 * it. ShowDirectory groups the levelled code points into directional runs, and DisconnectActivity
 * tests code points for certain classes.
 */
#pragma warning disable 1591

namespace MivaFen.Uwp
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Graphics.Text;


	/// <summary>
	/// Holds no instance state; all the work is in static members, and the shared rules table is
	/// read-only after type initialisation.
	/// </summary>
	internal class BookmarkList
	{
		public BookmarkList()
		{
		}
		/// <summary>
		/// Rule table that ApplyRule indexes by the numeric value of a ConnectionAttribute, so the
		/// order of entries must stay in step with that enum. Each entry pairs a per-sequence
		/// resolver with a name, a rule code and a description. The final entry's resolver does
		/// nothing and returns 1.
		/// </summary>
		static PageStream[] rules = new PageStream[]{
			new PageStream( new QueueDesigner(ResolveCombiningMarks),                        "ResolveCombiningMarks",          "W1", "resolving combining marks"),
			new PageStream(new QueueDesigner(ResolveEuropeanNumbers),                     "ResolveEuropeanNumbers",         "W2", "resolving European numbers"),
			new PageStream(new QueueDesigner(ResolveArabicLetters),                        "ResolveAL",                      "W3", "resolving AL"),
			new PageStream(new QueueDesigner(ResolveSeparators),                  "ResolveSeparators",              "W4", "resolving separators"),
			new PageStream(new QueueDesigner(ResolveTerminators),                    "ResolveTerminators",             "W5", "resolving terminators"),
			new PageStream(new QueueDesigner(ResolveRemainingSeparators),                       "ResolveESCSET",                  "W6", "resolving ES, CS, ET"),
			new PageStream(new QueueDesigner(ResolveEuropeanNumbersToLeft),                        "ResolveEN",                      "W7", "resolving EN"),
			new PageStream(new QueueDesigner(ResolvePairedBrackets),           "ResolvePairedBrackets",          "N0", "resolving paired brackets"),
			new PageStream(new QueueDesigner(ResolveNeutralsByContext),          "ResolveNeutralsByContext",       "N1", "resolving neutrals by context"),
			new PageStream(new QueueDesigner(ResolveNeutralsByLevel),             "ResolveNeutralsByLevel",         "N2", "resolving neutrals by level"),
			new PageStream(new QueueDesigner(ResolveNothing), "Dummy",                          "ZZ", "Err")
		};

		/// <summary>
		/// Returns true as soon as one code point's class is addressList, handlerList or
		/// wrapperEnabled. An empty array returns false.
		/// </summary>
		internal static bool DisconnectActivity(int[] codePoints)
		{
			for (int i = 0; i < codePoints.Length; i++)
			{
				// The 0x1F mask keeps only the low five bits of the value from
				// ProjectStream.CopyStream, which limits the class to the range 0–31 before the
				// cast.
				DomainResolver directionality = (DomainResolver)(ProjectStream.CopyStream(codePoints[i]) & 0x1F);

				if (directionality == DomainResolver.addressList || directionality == DomainResolver.handlerList || directionality == DomainResolver.wrapperEnabled)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Splits the levelled entries into runs of equal level, for example levels [0,0,-1,1,1,0]
		/// over code points [a,b,x,c,d,e]. Removed entries are dropped, giving the compact array
		/// [a,b,c,d,e] and the runs {start 0, count 2, LeftToRight}, {2, 2, RightToLeft} and {4, 1,
		/// LeftToRight}. Each run then receives its own slice of code points. For a RightToLeft
		/// paragraph the run list is returned in reverse order.
		/// </summary>
		internal static List<DockingPaneService> ShowDirectory(StubAttribute paragraph, PdfTextDirection direction)
		{
			int[] codePoints = new int[paragraph.EditSelection.Length];

			DockingPaneService run = null;
			var runs = new List<DockingPaneService>();

			int o = 0;
			int level = -1;

			for (int i = 0; i < paragraph.EditSelection.Length; i++)
			{
				// Entries with level -1 were removed by RemoveExplicitCodes. They add no code
				// point and do not break a run, so equal levels on either side of them stay in one
				// run.
				if (paragraph.EditSelection[i].BatchBuildComponent != -1)
				{
					// A new run starts only when the level differs from the last kept entry. run
					// is always non-null by the time the else branch runs, because level starts at
					// -1 and so the first kept entry always opens a run.
					if (level != paragraph.EditSelection[i].BatchBuildComponent)
					{
						run = new DockingPaneService();
						runs.Add(run);

						run.nameMap = o;
						run.currentHandler = 1;

						// An even level maps to LeftToRight and an odd level to RightToLeft.
						run.containerInstance = (PdfTextDirection)((paragraph.EditSelection[i].BatchBuildComponent % 2 == 0) ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft);

						level = paragraph.EditSelection[i].BatchBuildComponent;
					}
					else
					{
						run.currentHandler++;
					}

					// o counts the kept entries. It doubles as the write position in codePoints
					// and as each run's start offset (nameMap).
					codePoints[o] = paragraph.EditSelection[i].JoinTextFile;
					o++;
				}
			}

			for (int i = 0; i < runs.Count; i++)
			{
				runs[i].pathMap = new int[runs[i].currentHandler];
				// Buffer.BlockCopy counts in bytes, so offset and length are scaled by 4, the size
				// of an int. A run starting at 2 with 2 entries copies bytes 8 to 15.
				Buffer.BlockCopy(codePoints, 4 * runs[i].nameMap, runs[i].pathMap, 0, 4 * runs[i].currentHandler);
			}

			if (direction == PdfTextDirection.RightToLeft)
			{
				runs.Reverse();
			}

			return runs;
		}

		/// <summary>
		/// Sets the depth ceiling to 125 before running the full pipeline. NextOddLevel accepts
		/// levels up to this value, and NextEvenLevel accepts levels up to one below it.
		/// </summary>
		internal static int CleanSymbol(StubAttribute paragraph)
		{
			paragraph.OpenProcess = 125;
			return CheckNode(paragraph);
		}

		/// <summary>
		/// Runs every stage in dependency order. Each stage returns 1 on success, and the first
		/// stage that returns anything else stops the pipeline with -4. Later stages read fields
		/// that earlier stages fill: the level runs need the -1 marks from RemoveExplicitCodes, the
		/// rules need the sequences and their boundary classes, and reversal needs the final
		/// levels.
		/// </summary>
		internal static int CheckNode(StubAttribute paragraph)
		{
			if (DetermineParagraphLevel(paragraph) != 1)
			{
				return -4;
			}

			if (ResolveExplicitLevels(paragraph) != 1)
			{
				return -4;
			}

			if (RemoveExplicitCodes(paragraph) != 1)
			{
				return -4;
			}

			if (BuildLevelRuns(paragraph) != 1)
			{
				return -4;
			}

			if (BuildIsolatingRunSequences(paragraph) != 1)
			{
				return -4;
			}

			if (ResolveWeakTypes(paragraph) != 1)
			{
				return -4;
			}

			// The three rules after the weak types run in table order. The first pairs brackets,
			// the second resolves neutrals from their neighbours, and the third resolves whatever
			// neutrals remain by level parity, so it has to come last.
			if (ApplyRule(paragraph, ConnectionAttribute.parentManager) != 1)
			{
				return -4;
			}

			if (ApplyRule(paragraph, ConnectionAttribute.addressList) != 1)
			{
				return -4;
			}

			if (ApplyRule(paragraph, ConnectionAttribute.propStore) != 1)
			{
				return -4;
			}

			if (ResolveImplicitLevels(paragraph) != 1)
			{
				return -4;
			}

			if (ResetWhitespaceLevels(paragraph) != 1)
			{
				return -4;
			}

			if (ReverseLevels(paragraph) != 1)
			{
				return -4;
			}

			return 1;
		}
		/// <summary>
		/// Applies one rule from the table to every isolating run sequence in turn. A single
		/// PathEventArgs is reused: for each sequence it receives the class array (JoinComponent),
		/// the length (RebuildResource) and the two boundary classes (LoadRegistry and
		/// EditContext). A result of 1 marks the paragraph as changed. A result of -1 stops the
		/// walk and makes ApplyRule return 0. Any other result moves on to the next sequence.
		/// </summary>
		private static int ApplyRule(StubAttribute paragraph, ConnectionAttribute rule)
		{
			PageStream container;
			PathEventArgs tempInfoData = new PathEventArgs();

			container = rules[(int)rule];

			// Cleared here so that PrintDrive reports only whether this rule changed something.
			paragraph.PrintDrive = 0;

			int compareResult = 1;

			for (StubOptions tmp = paragraph.CleanSolution; tmp != null; tmp = tmp.EditContext)
			{
				tempInfoData.JoinComponent = tmp.DisconnectGroup;
				tempInfoData.RebuildResource = tmp.SplitContext;
				tempInfoData.ReplaceAspect = tmp.ExitTextFile;
				tempInfoData.LoadRegistry = tmp.PrintDrive;

				tempInfoData.EditContext = tmp.CopyStream;

				compareResult = container.CheckNode(tempInfoData);

				if (compareResult == 1)
				{
					paragraph.PrintDrive = 1;
				}
				else if (compareResult == -1)
				{
					break;
				}
			}

			// Records the step just completed in paragraph.ExitTextFile. The label is chosen from
			// the rule argument and not from the result, so it is set even when the walk stopped
			// early.
			switch (rule)
			{
				case ConnectionAttribute.nameMap:
					paragraph.ExitTextFile = SymbolSerializer.parentManager;
					break;
				case ConnectionAttribute.currentHandler:
					paragraph.ExitTextFile = SymbolSerializer.addressList;
					break;
				case ConnectionAttribute.containerInstance:
					paragraph.ExitTextFile = SymbolSerializer.propStore;
					break;
				case ConnectionAttribute.pathMap:
					paragraph.ExitTextFile = SymbolSerializer.timerInstance;
					break;
				case ConnectionAttribute.handlerList:
					paragraph.ExitTextFile = SymbolSerializer.firstSyncObject;
					break;
				case ConnectionAttribute.timerList:
					paragraph.ExitTextFile = SymbolSerializer.nextData;
					break;
				case ConnectionAttribute.currentOutput:
					paragraph.ExitTextFile = SymbolSerializer.wrapperEnabled;
					break;
				case ConnectionAttribute.parentManager:
					paragraph.ExitTextFile = SymbolSerializer.activeFilter;
					break;
				case ConnectionAttribute.addressList:
					paragraph.ExitTextFile = SymbolSerializer.lockCollection;
					break;
				case ConnectionAttribute.propStore:
					paragraph.ExitTextFile = SymbolSerializer.namesCollection;
					break;
			}

			if (compareResult == -1)
			{
				return 0;
			}

			return 1;
		}
		/// <summary>
		/// Applies the seven weak-type rules in table order, and the order matters.
		/// ResolveEuropeanNumbers looks back for wrapperEnabled, which ResolveArabicLetters then
		/// rewrites to handlerList. The separator and terminator rules need timerList entries that
		/// ResolveEuropeanNumbersToLeft may later turn into containerInstance.
		/// ResolveRemainingSeparators turns only the leftovers into pathMap.
		/// </summary>
		private static int ResolveWeakTypes(StubAttribute paragraph)
		{
			if (ApplyRule(paragraph, ConnectionAttribute.nameMap) != 1)
			{
				return -4;
			}

			if (ApplyRule(paragraph, ConnectionAttribute.currentHandler) != 1)
			{
				return -4;
			}

			if (ApplyRule(paragraph, ConnectionAttribute.containerInstance) != 1)
			{
				return -4;
			}

			if (ApplyRule(paragraph, ConnectionAttribute.pathMap) != 1)
			{
				return -4;
			}

			if (ApplyRule(paragraph, ConnectionAttribute.handlerList) != 1)
			{
				return -4;
			}

			if (ApplyRule(paragraph, ConnectionAttribute.timerList) != 1)
			{
				return -4;
			}

			if (ApplyRule(paragraph, ConnectionAttribute.currentOutput) != 1)
			{
				return -4;
			}

			return 1;
		}

		/// <summary>
		/// Chooses the paragraph level from DisconnectGroup. currentHandler forces level 1.
		/// containerInstance makes the method scan for the first entry whose class decides the
		/// direction: containerInstance keeps the preset level, while handlerList or wrapperEnabled
		/// sets level 1. Any other value leaves BatchBuildComponent as it was set before the call.
		/// </summary>
		private static int DetermineParagraphLevel(StubAttribute paragraph)
		{
			if (paragraph.DisconnectGroup == ActivityAttribute.currentHandler)
			{
				paragraph.BatchBuildComponent = 1;
			}
			else if (paragraph.DisconnectGroup == ActivityAttribute.containerInstance)
			{
				DomainResolver directionality;
				int nextRunSeqIndex;

				int i = 0;

				while (i < paragraph.EditSelection.Length)
				{
					directionality = paragraph.EditSelection[i].SplitContext;

					if (directionality == DomainResolver.containerInstance)
					{
						break;
					}

					if (directionality == DomainResolver.handlerList || directionality == DomainResolver.wrapperEnabled)
					{
						paragraph.BatchBuildComponent = 1;
						break;
					}

					// An entry with PrintDrive set opens an isolate, and the scan jumps past its
					// matching closer so that characters inside the isolate do not decide the
					// paragraph level. If no closer is found, the rest of the paragraph is inside
					// the isolate and the scan stops.
					if (paragraph.EditSelection[i].PrintDrive)
					{
						if (!FindMatchingPdi(i, paragraph.EditSelection, out nextRunSeqIndex))
						{
							break;
						}

						i = nextRunSeqIndex + 1;
					}
					else
					{
						i++;
					}
				}
			}

			paragraph.PrintDrive = 1;
			paragraph.ExitTextFile = SymbolSerializer.containerInstance;

			return 1;
		}

		/// <summary>
		/// Same choice as DetermineParagraphLevel, but it does not skip isolated content, and it
		/// limits the scan to the first HideControl entries rather than the array length.
		/// </summary>
		private static int DetermineParagraphLevelIgnoringIsolates(StubAttribute paragraph)
		{
			if (paragraph.DisconnectGroup == ActivityAttribute.currentHandler)
			{
				paragraph.BatchBuildComponent = 1;
			}
			else if (paragraph.DisconnectGroup == ActivityAttribute.containerInstance)
			{
				DomainResolver directionality;

				SelectionCollection[] classes = paragraph.EditSelection;

				for (int i = 0, l = paragraph.HideControl; i < l; i++)
				{
					directionality = classes[i].SplitContext;

					if (directionality == DomainResolver.containerInstance)
					{
						break;
					}

					if (directionality == DomainResolver.handlerList || directionality == DomainResolver.wrapperEnabled)
					{
						paragraph.BatchBuildComponent = 1;
						break;
					}
				}
			}

			paragraph.PrintDrive = 1;
			paragraph.ExitTextFile = SymbolSerializer.containerInstance;

			return 1;
		}
		/// <summary>
		/// Finds the closer that matches the opener at index by counting nesting depth. For
		/// example, with an opener at 0, another opener at 2 and lastTimer entries at 3 and 4, the
		/// depth goes 1, 2, 1, 0, and 4 is returned. If the array ends first, pdiIndex stays -1 and
		/// the result is false.
		/// </summary>
		private static bool FindMatchingPdi(int index, SelectionCollection[] classes, out int pdiIndex)
		{
			pdiIndex = -1;

			var tag = 1;

			++index;

			for (; index < classes.Length; index++)
			{
				if (classes[index].SplitContext == DomainResolver.lastTimer)
				{
					--tag;

					if (tag == 0)
					{
						pdiIndex = index;

						return true;
					}
				}
				else if (classes[index].PrintDrive)
				{
					++tag;
				}
			}

			return false;
		}

		/// <summary>
		/// Scans backwards from index-1 down to start. It returns true once the namesCollection
		/// entries met so far are outnumbered by the four initiator classes, with the entry at
		/// index counted as the first namesCollection.
		/// </summary>
		private static bool HasMatchingInitiator(SelectionCollection[] classes, int index, int start)
		{
			DomainResolver directionality;
			int tag = 1;

			for (int i = index; i > start; )
			{
				i--;
				directionality = classes[i].SplitContext;

				if (directionality == DomainResolver.namesCollection)
				{
					tag++;
				}
				else
				{
					switch (directionality)
					{
						case DomainResolver.outputLength:
						case DomainResolver.lockList:
						case DomainResolver.outputEnabled:
						case DomainResolver.uriEnabled:
							{
								tag--;

								if (tag == 0)
								{
									return true;
								}

								break;
							}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Single-pass variant of the explicit-level stage that keeps the level and the last
		/// override in locals and saves them on the ImageContext before each push. Each initiator
		/// class raises the level through NextOddLevel or NextEvenLevel and is ignored when that
		/// returns -1. A namesCollection entry with a matching initiator restores the saved level
		/// and override.
		/// </summary>
		private static int ResolveEmbeddingLevels(StubAttribute paragraph)
		{
			paragraph.PrintDrive = 0;

			DomainResolver directionality;
			SelectionCollection matchingBracket;

			int dir;

			int level = paragraph.BatchBuildComponent;
			EmulatorDictionary lastStrongType = EmulatorDictionary.nameMap;

			StreamSet tempStreamSet;

			ImageContext directionalityAttributes = new ImageContext();

			for (int i = 0; i < paragraph.EditSelection.Length; i++)
			{
				matchingBracket = paragraph.EditSelection[i];
				directionality = matchingBracket.SplitContext;

				switch (directionality)
				{
					case DomainResolver.lockList:
						{
							if ((dir = NextOddLevel(paragraph, level)) == -1)
							{
								break;
							}

							tempStreamSet = directionalityAttributes.ShowDirectory(level, lastStrongType);

							directionalityAttributes.CheckNode(paragraph, tempStreamSet);

							level = dir;
							lastStrongType = EmulatorDictionary.nameMap;

							break;
						}
					case DomainResolver.outputLength:
						{
							if ((dir = NextEvenLevel(paragraph, level)) == -1)
							{
								break;
							}

							tempStreamSet = directionalityAttributes.ShowDirectory(level, lastStrongType);

							directionalityAttributes.CheckNode(paragraph, tempStreamSet);

							level = dir;
							lastStrongType = EmulatorDictionary.nameMap;

							break;
						}
					case DomainResolver.uriEnabled:
						{
							if ((dir = NextOddLevel(paragraph, level)) == -1)
							{
								break;
							}

							tempStreamSet = directionalityAttributes.ShowDirectory(level, lastStrongType);

							directionalityAttributes.CheckNode(paragraph, tempStreamSet);

							level = dir;
							lastStrongType = EmulatorDictionary.containerInstance;

							break;
						}
					case DomainResolver.outputEnabled:
						{
							if ((dir = NextEvenLevel(paragraph, level)) == -1)
							{
								break;
							}

							tempStreamSet = directionalityAttributes.ShowDirectory(level, lastStrongType);

							directionalityAttributes.CheckNode(paragraph, tempStreamSet);

							level = dir;
							lastStrongType = EmulatorDictionary.currentHandler;

							break;
						}
					case DomainResolver.namesCollection:
						{
							if (!HasMatchingInitiator(paragraph.EditSelection, i, 0))
							{
								break;
							}

							tempStreamSet = directionalityAttributes.JoinComponent();

							level = tempStreamSet.CleanSymbol;
							lastStrongType = tempStreamSet.CheckNode;

							break;
						}
					case DomainResolver.timerInstance:
						{
							matchingBracket.BatchBuildComponent = paragraph.BatchBuildComponent;
							paragraph.PrintDrive = 1;

							break;
						}
					case DomainResolver.lockCollection:
						{
							break;
						}
					// Ordinary characters take the current level. An active override replaces
					// their class and clears ExitTextFile, so any earlier number marking is
					// dropped.
					default:
						{
							matchingBracket.BatchBuildComponent = level;

							if (lastStrongType == EmulatorDictionary.containerInstance)
							{
								matchingBracket.SplitContext = DomainResolver.handlerList;
								matchingBracket.ExitTextFile = false;
							}
							else if (lastStrongType == EmulatorDictionary.currentHandler)
							{
								matchingBracket.SplitContext = DomainResolver.containerInstance;
								matchingBracket.ExitTextFile = false;
							}

							paragraph.PrintDrive = 1;

							break;
						}
				}
			}

			paragraph.ExitTextFile = SymbolSerializer.pathMap;

			return 1;
		}
		/// <summary>
		/// Assigns explicit levels with the ImageContext as a stack. RebuildResource supplies the
		/// current entry, CleanSymbol on a StreamSet holds the level and CheckNode holds the
		/// override value. The entry pushed first carries the paragraph level and no override
		/// (EmulatorDictionary.nameMap).
		/// </summary>
		private static int ResolveExplicitLevels(StubAttribute paragraph)
		{
			paragraph.PrintDrive = 0;

			DomainResolver directionality;
			int dir, overflowIsolates, overflowEmbeddings, validIsolates;
			StreamSet tempStreamSet;
			ImageContext directionalityAttributes = new ImageContext();

			tempStreamSet = directionalityAttributes.CleanSymbol(paragraph.BatchBuildComponent, EmulatorDictionary.nameMap, false);
			directionalityAttributes.CheckNode(paragraph, tempStreamSet);

			// The counters track pushes refused because the level limit was reached. While
			// overflowIsolates is non-zero, refused embeddings are not counted, so that later
			// closers pair with the right opener.
			overflowIsolates = 0;
			overflowEmbeddings = 0;
			validIsolates = 0;

			for (int i = 0; i < paragraph.EditSelection.Length; i++)
			{
				directionality = paragraph.EditSelection[i].SplitContext;

				switch (directionality)
				{
					case DomainResolver.lockList:
						{
							tempStreamSet = directionalityAttributes.RebuildResource();

							dir = NextOddLevel(paragraph, tempStreamSet.CleanSymbol);

							if (dir != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
							{
								tempStreamSet = directionalityAttributes.CleanSymbol(dir, EmulatorDictionary.nameMap, false);

								directionalityAttributes.CheckNode(paragraph, tempStreamSet);
							}
							else if (overflowIsolates == 0)
							{
								overflowEmbeddings++;
							}

							break;
						}
					case DomainResolver.outputLength:
						{
							tempStreamSet = directionalityAttributes.RebuildResource();

							dir = NextEvenLevel(paragraph, tempStreamSet.CleanSymbol);


							if (dir != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
							{
								tempStreamSet = directionalityAttributes.CleanSymbol(dir, EmulatorDictionary.nameMap, false);

								directionalityAttributes.CheckNode(paragraph, tempStreamSet);
							}
							else if (overflowIsolates == 0)
							{
								overflowEmbeddings++;
							}

							break;
						}
					case DomainResolver.uriEnabled:
						{
							tempStreamSet = directionalityAttributes.RebuildResource();

							dir = NextOddLevel(paragraph, tempStreamSet.CleanSymbol);

							if (dir != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
							{
								tempStreamSet = directionalityAttributes.CleanSymbol(dir, EmulatorDictionary.containerInstance, false);

								directionalityAttributes.CheckNode(paragraph, tempStreamSet);
							}
							else if (overflowIsolates == 0)
							{
								overflowEmbeddings++;
							}

							break;
						}
					case DomainResolver.outputEnabled:
						{
							tempStreamSet = directionalityAttributes.RebuildResource();

							dir = NextEvenLevel(paragraph, tempStreamSet.CleanSymbol);

							if (dir != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
							{
								tempStreamSet = directionalityAttributes.CleanSymbol(dir, EmulatorDictionary.currentHandler, false);

								directionalityAttributes.CheckNode(paragraph, tempStreamSet);
							}
							else if (overflowIsolates == 0)
							{
								overflowEmbeddings++;
							}

							break;
						}
					// The isolate opener itself takes the enclosing level and override before the
					// new level is pushed. Its push is flagged with true in CleanSymbol, which
					// lets the lastTimer case unwind the stack to it.
					case DomainResolver.filterCount:
						{
							tempStreamSet = directionalityAttributes.RebuildResource();
							paragraph.EditSelection[i].BatchBuildComponent = tempStreamSet.CleanSymbol;

							if (tempStreamSet.CheckNode != EmulatorDictionary.nameMap)
							{
								paragraph.EditSelection[i].SplitContext = (tempStreamSet.CheckNode == EmulatorDictionary.currentHandler ? DomainResolver.containerInstance : DomainResolver.handlerList);
							}

							paragraph.PrintDrive = 1;

							dir = NextOddLevel(paragraph, tempStreamSet.CleanSymbol);

							if (dir != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
							{
								validIsolates++;

								tempStreamSet = directionalityAttributes.CleanSymbol(dir, EmulatorDictionary.nameMap, true);

								directionalityAttributes.CheckNode(paragraph, tempStreamSet);
							}
							else
							{
								// Any refused isolate, and any isolate opened while overflow is
								// already pending, is counted so that its closer can be matched
								// without touching the stack.
								overflowIsolates++;
							}

							break;
						}
					case DomainResolver.parentSession:
						{
							tempStreamSet = directionalityAttributes.RebuildResource();
							paragraph.EditSelection[i].BatchBuildComponent = tempStreamSet.CleanSymbol;

							if (tempStreamSet.CheckNode != EmulatorDictionary.nameMap)
							{
								paragraph.EditSelection[i].SplitContext = (tempStreamSet.CheckNode == EmulatorDictionary.currentHandler ? DomainResolver.containerInstance : DomainResolver.handlerList);
							}

							paragraph.PrintDrive = 1;

							dir = NextEvenLevel(paragraph, tempStreamSet.CleanSymbol);

							if (dir != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
							{
								validIsolates++;

								tempStreamSet = directionalityAttributes.CleanSymbol(dir, EmulatorDictionary.nameMap, true);

								directionalityAttributes.CheckNode(paragraph, tempStreamSet);
							}
							else
							{
								overflowIsolates++;
							}

							break;
						}
					// The direction of this opener comes from its own content:
					// GetFirstStrongDirection looks between the opener and its closer, or to the
					// paragraph end if none matches. A result of 1 chooses the next odd level, and
					// anything else chooses the next even level.
					case DomainResolver.nextTimer:
						{
							int nextRunSeqIndex;

							if (FindMatchingPdi(i, paragraph.EditSelection, out nextRunSeqIndex))
							{
								dir = GetFirstStrongDirection(paragraph.EditSelection, i + 1, nextRunSeqIndex);
							}
							else
							{
								dir = GetFirstStrongDirection(paragraph.EditSelection, i + 1, paragraph.EditSelection.Length);
							}

							tempStreamSet = directionalityAttributes.RebuildResource();
							paragraph.EditSelection[i].BatchBuildComponent = tempStreamSet.CleanSymbol;

							if (tempStreamSet.CheckNode != EmulatorDictionary.nameMap)
							{
								paragraph.EditSelection[i].SplitContext = (tempStreamSet.CheckNode == EmulatorDictionary.currentHandler ? DomainResolver.containerInstance : DomainResolver.handlerList);
							}

							paragraph.PrintDrive = 1;

							if (dir == 1)
							{
								dir = NextOddLevel(paragraph, tempStreamSet.CleanSymbol);
							}
							else
							{
								dir = NextEvenLevel(paragraph, tempStreamSet.CleanSymbol);
							}

							if (dir != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
							{
								validIsolates++;

								tempStreamSet = directionalityAttributes.CleanSymbol(dir, EmulatorDictionary.nameMap, true);

								directionalityAttributes.CheckNode(paragraph, tempStreamSet);
							}
							else
							{
								overflowIsolates++;
							}

							break;
						}
					// A closer first cancels a pending overflowed isolate. Otherwise, if a valid
					// isolate is open, it clears embedding overflow, pops non-isolate entries
					// until the top is flagged as an isolate, pops that one as well and decrements
					// validIsolates. The closer then takes the level and override of the entry
					// that is left on top.
					case DomainResolver.lastTimer:
						{
							if (overflowIsolates > 0)
							{
								overflowIsolates--;
							}
							else if (validIsolates != 0)
							{
								overflowEmbeddings = 0;

								var skipCount = true;

								while (skipCount)
								{
									tempStreamSet = directionalityAttributes.RebuildResource();

									if (!tempStreamSet.JoinComponent)
									{
										tempStreamSet = directionalityAttributes.JoinComponent();
									}
									else
									{
										skipCount = false;
									}
								}

								tempStreamSet = directionalityAttributes.JoinComponent();
								validIsolates--;
							}

							tempStreamSet = directionalityAttributes.RebuildResource();

							paragraph.EditSelection[i].BatchBuildComponent = tempStreamSet.CleanSymbol;

							if (tempStreamSet.CheckNode != EmulatorDictionary.nameMap)
							{
								paragraph.EditSelection[i].SplitContext = (tempStreamSet.CheckNode == EmulatorDictionary.currentHandler ? DomainResolver.containerInstance : DomainResolver.handlerList);
							}

							paragraph.PrintDrive = 1;

							break;
						}
					// A namesCollection entry first cancels a counted embedding overflow.
					// Otherwise it pops the top entry, but only if that entry is not flagged as an
					// isolate and DisconnectActivity is at least 2, so it never pops past an
					// isolate boundary.
					case DomainResolver.namesCollection:
						{

							if (overflowIsolates <= 0)
							{
								if (overflowEmbeddings > 0)
								{
									overflowEmbeddings--;

								}
								else
								{
									tempStreamSet = directionalityAttributes.RebuildResource();

									if (!tempStreamSet.JoinComponent)
									{
										if (directionalityAttributes.DisconnectActivity >= 2)
										{
											tempStreamSet = directionalityAttributes.JoinComponent();
										}
									}
								}
							}

							break;
						}
					// Only code points 0x200C and 0x200D inherit the previous entry's level. Other
					// entries of this class keep their level here and are then removed by
					// RemoveExplicitCodes.
					case DomainResolver.lockCollection:
						{
							if (i > 0)
							{
								if (paragraph.EditSelection[i].JoinTextFile != 0x200C && paragraph.EditSelection[i].JoinTextFile != 0x200D)
								{
									break;
								}

								paragraph.EditSelection[i].BatchBuildComponent = paragraph.EditSelection[i - 1].BatchBuildComponent;
							}

							break;
						}
					case DomainResolver.timerInstance:
						{
							paragraph.EditSelection[i].BatchBuildComponent = paragraph.BatchBuildComponent;
							paragraph.PrintDrive = 1;

							break;
						}
					default:
						{
							tempStreamSet = directionalityAttributes.RebuildResource();
							paragraph.EditSelection[i].BatchBuildComponent = tempStreamSet.CleanSymbol;

							if (tempStreamSet.CheckNode == EmulatorDictionary.containerInstance)
							{
								paragraph.EditSelection[i].SplitContext = DomainResolver.handlerList;
								paragraph.EditSelection[i].ExitTextFile = false;
							}
							else if (tempStreamSet.CheckNode == EmulatorDictionary.currentHandler)
							{
								paragraph.EditSelection[i].SplitContext = DomainResolver.containerInstance;
								paragraph.EditSelection[i].ExitTextFile = false;
							}

							paragraph.PrintDrive = 1;

							break;
						}
				}
			}

			paragraph.ExitTextFile = SymbolSerializer.pathMap;

			return 1;
		}
		/// <summary>
		/// Marks explicit formatting entries as removed by setting their level to -1. This applies
		/// to the five embedding classes and to every lockCollection entry except 0x200C and
		/// 0x200D. A removed entry also gets EditSelection and ShowStub set to -1, and
		/// ReverseLevels moves these values around.
		/// </summary>
		private static int RemoveExplicitCodes(StubAttribute paragraph)
		{
			paragraph.PrintDrive = 0;
			DomainResolver directionality;

			for (int i = 0; i < paragraph.EditSelection.Length; i++)
			{
				directionality = paragraph.EditSelection[i].SplitContext;

				if (directionality == DomainResolver.lockCollection)
				{
					if (paragraph.EditSelection[i].JoinTextFile != 0x200C && paragraph.EditSelection[i].JoinTextFile != 0x200D)
					{
						paragraph.EditSelection[i].BatchBuildComponent = -1;
						paragraph.PrintDrive = 1;
					}
				}
				else
				{
					switch (directionality)
					{
						case DomainResolver.namesCollection:
						case DomainResolver.outputLength:
						case DomainResolver.outputEnabled:
						case DomainResolver.lockList:
						case DomainResolver.uriEnabled:
							{
								paragraph.EditSelection[i].BatchBuildComponent = -1;
								paragraph.PrintDrive = 1;

								break;
							}
					}
				}

				if (paragraph.EditSelection[i].BatchBuildComponent == -1)
				{
					paragraph.EditSelection[i].EditSelection = -1;
					paragraph.EditSelection[i].ShowStub = -1;
				}
			}

			paragraph.ExitTextFile = SymbolSerializer.handlerList;

			return 1;
		}

		/// <summary>
		/// Searches the open-bracket stack for this closer, probing depths 1 to 63 until
		/// openers.CheckNode returns 0. On a match it records the pair (opener position, closer
		/// position) and removes the opener through CleanSymbol. A closer with no match is ignored.
		/// </summary>
		private static int MatchClosingBracket(DriveLoader openers, QueueSet pairs, int codePoint, int position)
		{
			int i;
			ConnectionDesigner newInfo;
			Activity icInfo = null;

			for (i = 1; i <= 63; i++)
			{
				if (openers.CheckNode(ref icInfo, i) == 0)
				{
					return 0;
				}

				// A match needs an equal ShowDirectory value, except that 0x232A and 0x3009 are
				// also accepted as a pair in either order.
				if (icInfo.ShowDirectory != codePoint)
				{
					if (icInfo.ShowDirectory != 0x232A || codePoint != 0x3009)
					{
						if (icInfo.ShowDirectory != 0x3009 || codePoint != 0x232A)
						{
							continue;
						}
					}
				}

				newInfo = new ConnectionDesigner(icInfo.CleanSymbol, position);

				pairs.DisconnectActivity(newInfo);
				openers.CleanSymbol(i);

				return 1;
			}

			return 0;
		}

		/// <summary>
		/// Pairs brackets in one sequence: openers are pushed with their CopyStream value, and
		/// closers are matched against the stack. The method returns 0 when a push fails or when
		/// bidiPair.CleanSymbol reports true. Otherwise the collected pairs are processed through
		/// QueueSet's CheckNode, JoinComponent and ShowDirectory in that order.
		/// </summary>
		private static int ResolvePairedBrackets(PathEventArgs sequence)
		{
			DriveLoader bidiIC = new DriveLoader();
			QueueSet bidiPair = new QueueSet();

			SelectionCollection[] classSet = sequence.JoinComponent;

			// level starts at 0 and is incremented together with i, so it always equals the
			// entry's position within the sequence.
			for (int i = 0, l = sequence.RebuildResource - 1, level = 0; i <= l; i++, level++)
			{
				// Only entries of class pathMap whose DisconnectGroup is not containerInstance
				// take part. A DisconnectGroup of nameMap marks an opener, and any other value is
				// treated as a closer.
				if (classSet[i].DisconnectGroup != ToolboxProvider.containerInstance && classSet[i].SplitContext == DomainResolver.pathMap)
				{
					if (classSet[i].DisconnectGroup == ToolboxProvider.nameMap)
					{
						if (bidiIC.ShowDirectory(classSet[i].CopyStream, level) == 0)
						{
							return 0;
						}
					}
					else
					{
						MatchClosingBracket(bidiIC, bidiPair, classSet[i].JoinTextFile, level);
					}
				}
			}

			if (bidiPair.CleanSymbol)
			{
				return 0;
			}

			bidiPair.CheckNode();
			bidiPair.JoinComponent(sequence);
			bidiPair.ShowDirectory();

			return 1;
		}

		/// <summary>
		/// Resolves each neutral or isolate entry from the first non-neutral neighbour on each
		/// side. containerInstance on both sides, with the boundary classes used at the sequence
		/// ends, makes the entry containerInstance. handlerList or a number-flagged entry on both
		/// sides makes it handlerList. Entries already changed are seen by later look-backs.
		/// </summary>
		private static int ResolveNeutralsByContext(PathEventArgs sequence)
		{
			int result = 0;

			SelectionCollection[] pi = sequence.JoinComponent;

			int start = 0;

			for (int i = start, l = sequence.RebuildResource - 1; i <= l; i++)
			{
				if (IsNeutralOrIsolate(pi[i].SplitContext))
				{
					if (TestEmulator(pi, start, i, sequence.LoadRegistry))
					{
						if (IsFollowedByLeft(pi, l, i, sequence.EditContext))
						{
							pi[i].SplitContext = DomainResolver.containerInstance;
							result = 1;

							continue;
						}
					}

					if (FreeDisk(pi, start, i, sequence.LoadRegistry))
					{
						if (IsFollowedByRightOrNumber(pi, l, i, sequence.EditContext))
						{
							pi[i].SplitContext = DomainResolver.handlerList;
							result = 1;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gives every neutral or isolate entry still unresolved the class of its level's parity:
		/// level 2 becomes containerInstance and level 3 becomes handlerList. It returns 1 if any
		/// entry was changed.
		/// </summary>
		private static int ResolveNeutralsByLevel(PathEventArgs sequence)
		{
			var result = 0;

			SelectionCollection[] pi = sequence.JoinComponent;

			for (int i = 0, l = sequence.RebuildResource - 1; i <= l; i++)
			{
				if (IsNeutralOrIsolate(pi[i].SplitContext))
				{
					if ((pi[i].BatchBuildComponent & 0x01) == 0)
					{
						pi[i].SplitContext = DomainResolver.containerInstance;
					}
					else
					{
						pi[i].SplitContext = DomainResolver.handlerList;
					}

					result = 1;
				}
			}

			return result;
		}
		/// <summary>
		/// Placeholder for the last table entry; it always succeeds without changing anything.
		/// </summary>
		private static int ResolveNothing(PathEventArgs sequence)
		{
			return 1;
		}

		/// <summary>
		/// Raises levels from the resolved classes. On an odd level, containerInstance or a
		/// number-flagged entry (ExitTextFile) goes up 1, so level 1 becomes 2. On an even level,
		/// handlerList goes up 1 and a flagged entry goes up 2, so level 0 becomes 1 or 2. Removed
		/// entries are left alone.
		/// </summary>
		private static int ResolveImplicitLevels(StubAttribute paragraph)
		{
			paragraph.PrintDrive = 0;

			for (int i = 0, l = paragraph.EditSelection.Length; i < l; i++)
			{
				if (paragraph.EditSelection[i].BatchBuildComponent != -1)
				{
					if ((paragraph.EditSelection[i].BatchBuildComponent % 2) == 1)
					{
						if (paragraph.EditSelection[i].SplitContext == DomainResolver.containerInstance || paragraph.EditSelection[i].ExitTextFile)
						{
							paragraph.EditSelection[i].BatchBuildComponent += 1;
							paragraph.PrintDrive = 1;
						}
					}
					else if (paragraph.EditSelection[i].SplitContext == DomainResolver.handlerList)
					{
						paragraph.EditSelection[i].BatchBuildComponent += 1;
						paragraph.PrintDrive = 1;
					}
					else if (paragraph.EditSelection[i].ExitTextFile)
					{
						paragraph.EditSelection[i].BatchBuildComponent += 2;
						paragraph.PrintDrive = 1;
					}
				}
			}

			paragraph.ExitTextFile = SymbolSerializer.outputLength;

			return 1;
		}
		/// <summary>
		/// Builds each sequence's combined class array. SplitContext receives the total of its
		/// runs' lengths, and each run's Unregister..PrintDrive slice is then copied in run order.
		/// If a sequence totals 0, the method returns 0 at once and leaves the remaining sequences
		/// untouched.
		/// </summary>
		private static int CollectSequenceTypes(StubOptions sequences)
		{
			int level;

			StubOptions tmp;
			OutlineFactory tmp2;
			ViewStack tmp3;

			SelectionCollection[] ip;

			if (sequences == null)
			{
				return 1;
			}

			for (tmp = sequences; tmp != null; tmp = tmp.EditContext)
			{
				level = 0;

				for (tmp2 = tmp.DisableToolbox; tmp2 != null; tmp2 = tmp2.ShowDirectory)
				{
					level += tmp2.CleanSymbol.DisconnectGroup;
				}

				tmp.SplitContext = level;

				if (level == 0)
				{
					return 0;
				}

				ip = new SelectionCollection[level];

				tmp2 = tmp.DisableToolbox;

				for (int i = 0; tmp2 != null; tmp2 = tmp2.ShowDirectory)
				{
					tmp3 = tmp2.CleanSymbol;

					for (var j = tmp3.Unregister; j <= tmp3.PrintDrive; j++)
					{
						ip[i++] = tmp3.SplitContext[j];
					}
				}

				tmp.DisconnectGroup = ip;
			}

			return 1;
		}
		/// <summary>
		/// Splits the paragraph into level runs by calling FindLevelRunEnd repeatedly. Each run is
		/// numbered 1, 2, … by level and appended to the paragraph's run list. After the last
		/// segment, every run gets its own class array and its boundary classes.
		/// </summary>
		private static int BuildLevelRuns(StubAttribute paragraph)
		{
			int result;

			bool hackSkipLine = false;

			paragraph.PrintDrive = 0;

			ViewStack lip;

			int level = 1;

			int end,
				dir,
				limit;

			int j = 0;

			while (!hackSkipLine)
			{
				hackSkipLine = FindLevelRunEnd(paragraph.EditSelection, j, paragraph.EditSelection.Length - 1, out limit, out dir, out end);

				// A dir of -1 means every entry in the segment was removed. No run is created, but
				// the scan still moves past the segment.
				if (dir != -1)
				{
					if (hackSkipLine)
					{
						lip = CreateLevelRun(level, paragraph.EditSelection, j, paragraph.EditSelection.Length - 1, dir, end);
					}
					else
					{
						// limit is the first index of the next segment, so the current run ends
						// one before it. The final segment runs to the array end.
						lip = CreateLevelRun(level, paragraph.EditSelection, j, limit - 1, dir, end);
					}

					if (lip == null)
					{
						return 0;
					}

					AppendLevelRun(paragraph, lip);
				}

				if (!hackSkipLine)
				{
					j = limit;
					level++;
				}
			}

			result = CopyRunClasses(paragraph.ShowStub);

			if (result != 1)
			{
				return result;
			}

			AssignRunBoundaryTypes(paragraph);

			paragraph.PrintDrive = 1;
			paragraph.ExitTextFile = SymbolSerializer.timerList;

			return 1;
		}

		/// <summary>
		/// Groups level runs into isolating run sequences. Each run not yet assigned (HideControl
		/// of 0) starts a numbered sequence. If that run ends with an isolate opener
		/// (CopyStream.PrintDrive), the method chains the later unassigned runs at the same level
		/// whose first kept class is lastTimer. Chaining stops after a run that does not end with
		/// an opener.
		/// </summary>
		private static int BuildIsolatingRunSequences(StubAttribute paragraph)
		{
			paragraph.PrintDrive = 0;

			StubOptions ei;
			ViewStack tmp;

			int start;

			int isolateCounter = 0;

			for (ViewStack lip = paragraph.ShowStub; lip != null; lip = lip.JoinTextFile)
			{
				if (lip.HideControl == 0)
				{
					isolateCounter++;

					ei = new StubOptions(isolateCounter, lip);

					if (ei == null)
					{
						return 0;
					}

					AppendSequence(paragraph, ei);
					lip.HideControl = isolateCounter;

					if (lip.CopyStream.PrintDrive)
					{
						tmp = lip;
						start = lip.EditSelection;

						while (tmp.JoinTextFile != null)
						{
							tmp = tmp.JoinTextFile;

							if (tmp.HideControl == 0)
							{
								if (tmp.EditSelection == start)
								{
									// SaveNetwork skips removed entries, so a run whose leading
									// entries were removed still counts as starting with the
									// closer.
									if (SaveNetwork(tmp) == DomainResolver.lastTimer)
									{
										OutlineFactory matchingBracket = new OutlineFactory();

										if (matchingBracket == null)
										{
											return 0;
										}

										tmp.HideControl = isolateCounter;
										matchingBracket.CleanSymbol = tmp;
										AppendSequenceRun(ei, matchingBracket);

										if (!tmp.CopyStream.PrintDrive)
										{
											break;
										}
									}
								}
							}
						}
					}
				}
			}

			// Both calls need the complete sequence list, which is why they come after the
			// grouping loop.
			CollectSequenceTypes(paragraph.CleanSolution);
			AssignSequenceBoundaryTypes(paragraph);

			paragraph.PrintDrive = 1;
			paragraph.ExitTextFile = SymbolSerializer.currentOutput;

			return 1;
		}
		/// <summary>
		/// True for pathMap, nextData, firstSyncObject, timerInstance and the four isolate-control
		/// classes.
		/// </summary>
		private static bool IsNeutralOrIsolate(DomainResolver type)
		{
			switch (type)
			{
				case DomainResolver.pathMap:
				case DomainResolver.nextData:
				case DomainResolver.firstSyncObject:
				case DomainResolver.timerInstance:
					{
						return true;
					}
			}

			if (IsIsolateControl(type))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Looks at the nearest entry before index that is not removed. It is true only if that
		/// entry has the given type, and false at the sequence start or when only removed entries
		/// precede.
		/// </summary>
		private static bool PrecededBy(SelectionCollection[] classes, int start, int index, DomainResolver type)
		{
			if (index == start)
			{
				return false;
			}

			int i = index - 1;

			while (i >= start)
			{
				if (classes[i].SplitContext == type)
				{
					return true;
				}

				if (classes[i].BatchBuildComponent == -1)
				{
					i--;
				}
				else
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Mirror of PrecededBy: looks at the nearest entry after index that is not removed, up to
		/// end.
		/// </summary>
		private static bool FollowedBy(SelectionCollection[] classes, int end, int index, DomainResolver type)
		{
			if (index == end)
			{
				return false;
			}

			int i = index + 1;

			while (i <= end)
			{
				if (classes[i].SplitContext == type)
				{
					return true;
				}

				if (classes[i].BatchBuildComponent == -1)
				{
					i++;
				}
				else
				{
					return false;
				}
			}

			return false;
		}

		/// <summary>
		/// Gives each activeFilter entry the class of the previous kept entry, or the sequence's
		/// start class at the beginning. If that class is addressList or timerList, the entry is
		/// also flagged in ExitTextFile for the later rules.
		/// </summary>
		private static int ResolveCombiningMarks(PathEventArgs sequence)
		{
			DomainResolver prev;
			int result = 0;

			prev = sequence.LoadRegistry;

			SelectionCollection[] classSet = sequence.JoinComponent;

			for (int i = 0, l = sequence.RebuildResource; i < l; i++)
			{
				if (classSet[i].SplitContext == DomainResolver.activeFilter)
				{
					classSet[i].SplitContext = prev;

					if (prev == DomainResolver.addressList || prev == DomainResolver.timerList)
					{
						classSet[i].ExitTextFile = true;
					}

					result = 1;
				}
				else if (classSet[i].BatchBuildComponent != -1)
				{
					prev = classSet[i].SplitContext;
				}
			}

			return result;
		}

		/// <summary>
		/// Walks the sequence backwards. Each timerList entry looks left for the nearest
		/// containerInstance, handlerList or wrapperEnabled, falling back to the start class, and
		/// becomes addressList when the nearest is wrapperEnabled. This look-back does not skip
		/// removed entries.
		/// </summary>
		private static int ResolveEuropeanNumbers(PathEventArgs sequence)
		{
			DomainResolver directionality;
			int result = 0;

			SelectionCollection[] classSet = sequence.JoinComponent;

			for (int i = sequence.RebuildResource - 1; i >= 0; i--)
			{
				if (classSet[i].SplitContext == DomainResolver.timerList)
				{
					directionality = sequence.LoadRegistry;

					if (i > 0)
					{
						for (int j = i - 1; j >= 0; j--)
						{
							if (classSet[j].SplitContext == DomainResolver.containerInstance || classSet[j].SplitContext == DomainResolver.handlerList || classSet[j].SplitContext == DomainResolver.wrapperEnabled)
							{
								directionality = classSet[j].SplitContext;
								break;
							}
						}
					}

					if (directionality == DomainResolver.wrapperEnabled)
					{
						classSet[i].SplitContext = DomainResolver.addressList;
						result = 1;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Turns wrapperEnabled into handlerList. A lockCollection entry that is code point 8204 or
		/// 8205 (0x200C or 0x200D) copies the class of the entry before it. That entry was already
		/// processed in this pass, so its converted class is the one copied.
		/// </summary>
		private static int ResolveArabicLetters(PathEventArgs sequence)
		{
			var result = 0;
			SelectionCollection[] classSet = sequence.JoinComponent;

			for (int i = 0, l = sequence.RebuildResource - 1; i <= l; i++)
			{
				if (classSet[i].SplitContext == DomainResolver.wrapperEnabled)
				{
					classSet[i].SplitContext = DomainResolver.handlerList;
					result = 1;
				}
				else if (classSet[i].SplitContext == DomainResolver.lockCollection && i > 0)
				{
					if ((classSet[i].JoinTextFile != 8204) && (classSet[i].JoinTextFile != 8205))
					{
						continue;
					}

					classSet[i].SplitContext = classSet[i - 1].SplitContext;
					result = 1;
				}
			}

			return result;
		}

		/// <summary>
		/// A single currentOutput entry between two timerList neighbours becomes timerList. A
		/// propStore entry becomes timerList between two timerList neighbours, or addressList
		/// between two addressList neighbours. Both conversions set ExitTextFile. The neighbour
		/// checks skip removed entries.
		/// </summary>
		private static int ResolveSeparators(PathEventArgs sequence)
		{
			var result = 0;

			SelectionCollection[] ip = sequence.JoinComponent;

			int start = 0;

			for (int i = start, l = sequence.RebuildResource - 1; i <= l; i++)
			{
				if (ip[i].SplitContext == DomainResolver.currentOutput)
				{
					if (PrecededBy(ip, start, i, DomainResolver.timerList))
					{
						if (FollowedBy(ip, l, i, DomainResolver.timerList))
						{
							ip[i].SplitContext = DomainResolver.timerList;
							ip[i].ExitTextFile = true;

							result = 1;
						}
					}
				}
				else if (ip[i].SplitContext == DomainResolver.propStore)
				{
					if (PrecededBy(ip, start, i, DomainResolver.timerList))
					{
						if (FollowedBy(ip, l, i, DomainResolver.timerList))
						{
							ip[i].SplitContext = DomainResolver.timerList;
							ip[i].ExitTextFile = true;
							result = 1;

							continue;
						}
					}

					if (PrecededBy(ip, start, i, DomainResolver.addressList))
					{
						if (FollowedBy(ip, l, i, DomainResolver.addressList))
						{
							ip[i].SplitContext = DomainResolver.addressList;
							ip[i].ExitTextFile = true;

							result = 1;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Extends each timerList entry over the adjacent parentManager entries on both sides,
		/// skipping removed entries and stopping at any other kept entry. Converted entries are
		/// flagged in ExitTextFile.
		/// </summary>
		private static int ResolveTerminators(PathEventArgs sequence)
		{
			int result = 0;

			SelectionCollection[] ip = sequence.JoinComponent;

			int start = 0;
			int l = sequence.RebuildResource - 1;
			int i = 0;

			while (i <= l)
			{
				if (ip[i].SplitContext == DomainResolver.timerList)
				{
					int j;

					if (i > 0)
					{
						for (j = i - 1; j >= start; j--)
						{
							if (ip[j].SplitContext == DomainResolver.parentManager)
							{
								ip[j].SplitContext = DomainResolver.timerList;

								ip[j].ExitTextFile = true;
								result = 1;
							}
							else if (ip[j].BatchBuildComponent != -1)
							{
								break;
							}
						}
					}

					if (i < l)
					{
						for (j = i + 1; j <= l; j++)
						{
							if (ip[j].SplitContext == DomainResolver.parentManager)
							{
								ip[j].SplitContext = DomainResolver.timerList;

								ip[j].ExitTextFile = true;
								result = 1;
							}
							else if (ip[j].BatchBuildComponent != -1)
							{
								break;
							}
						}

						// Resumes at the entry that ended the forward scan, so the converted
						// terminators are not scanned again but that entry is still checked. For
						// example, with timerList at 0, parentManager at 1 and 2 and timerList at
						// 3, i jumps from 0 to 3.
						i = j;
					}
					else
					{
						i++;
					}
				}
				else
				{
					i++;
				}
			}

			return result;
		}

		/// <summary>
		/// Turns any currentOutput, propStore or parentManager entry that the earlier rules left
		/// unconverted into the neutral class pathMap.
		/// </summary>
		private static int ResolveRemainingSeparators(PathEventArgs sequence)
		{
			var result = 0;

			SelectionCollection[] ip = sequence.JoinComponent;

			for (int i = 0, l = sequence.RebuildResource - 1; i <= l; i++)
			{
				if (ip[i].SplitContext == DomainResolver.currentOutput ||
					ip[i].SplitContext == DomainResolver.propStore ||
					ip[i].SplitContext == DomainResolver.parentManager)
				{
					ip[i].SplitContext = DomainResolver.pathMap;
					result = 1;
				}
			}

			return result;
		}

		/// <summary>
		/// Walks backwards. Each timerList entry looks left for the nearest containerInstance or
		/// handlerList, using the start class when none exists. If the nearest is
		/// containerInstance, the entry becomes containerInstance and loses its ExitTextFile flag.
		/// </summary>
		private static int ResolveEuropeanNumbersToLeft(PathEventArgs sequence)
		{
			DomainResolver directionality;
			var result = 0;

			SelectionCollection[] classSet = sequence.JoinComponent;

			for (int i = sequence.RebuildResource - 1, level = 0; i >= level; i--)
			{
				if (classSet[i].SplitContext == DomainResolver.timerList)
				{
					directionality = DomainResolver.nameMap;

					if (i == level)
					{
						directionality = sequence.LoadRegistry;
					}
					else
					{
						for (int j = i - 1; j >= level; j--)
						{
							directionality = classSet[j].SplitContext;

							if (directionality == DomainResolver.containerInstance || directionality == DomainResolver.handlerList)
							{
								break;
							}

							// Reached at index 0 without a match. The start class is used even if
							// entry 0 itself is some other non-neutral class.
							if (j == level)
							{
								directionality = sequence.LoadRegistry;
								break;
							}
						}
					}

					if (directionality == DomainResolver.containerInstance)
					{
						classSet[i].SplitContext = DomainResolver.containerInstance;
						classSet[i].ExitTextFile = false;
						result = 1;
					}
				}
			}

			return result;
		}
		/// <summary>
		/// True if the nearest preceding entry that is neither removed nor neutral is
		/// containerInstance. When the scan reaches the sequence start, sos decides.
		/// </summary>
		internal static bool TestEmulator(SelectionCollection[] classes, int start, int index, DomainResolver sos)
		{
			if (index == start)
			{
				return sos == DomainResolver.containerInstance;
			}

			int i = index - 1;

			while (i >= start)
			{
				if (classes[i].SplitContext == DomainResolver.containerInstance)
				{
					return true;
				}

				if (classes[i].BatchBuildComponent == -1)
				{
					i--;
				}
				else if (IsNeutralOrIsolate(classes[i].SplitContext))
				{
					i--;
				}
				else
				{
					return false;
				}
			}

			return sos == DomainResolver.containerInstance;
		}

		/// <summary>
		/// Forward counterpart of TestEmulator: the first following entry that is neither removed
		/// nor neutral must be containerInstance, and eos decides at the end.
		/// </summary>
		private static bool IsFollowedByLeft(SelectionCollection[] classes, int end, int index, DomainResolver eos)
		{
			if (index == end)
			{
				return eos == DomainResolver.containerInstance;
			}

			int i = index + 1;

			while (i <= end)
			{
				if (classes[i].SplitContext == DomainResolver.containerInstance)
				{
					return true;
				}

				if (classes[i].BatchBuildComponent == -1)
				{
					i++;
				}
				else if (IsNeutralOrIsolate(classes[i].SplitContext))
				{
					i++;
				}
				else
				{
					return false;
				}
			}

			return eos == DomainResolver.containerInstance;
		}

		/// <summary>
		/// Same scan as TestEmulator, but it looks for handlerList and uses sos at the start.
		/// </summary>
		private static bool IsPrecededByRight(SelectionCollection[] classes, int start, int index, DomainResolver sos)
		{
			if (index == start)
			{
				return sos == DomainResolver.handlerList;
			}

			int i = index - 1;

			while (i >= start)
			{
				if (classes[i].SplitContext == DomainResolver.handlerList)
				{
					return true;
				}

				if (classes[i].BatchBuildComponent == -1)
				{
					i--;
				}
				else if (IsNeutralOrIsolate(classes[i].SplitContext))
				{
					i--;
				}
				else
				{
					return false;
				}
			}

			return sos == DomainResolver.handlerList;
		}

		/// <summary>
		/// Forward scan for handlerList that skips removed and neutral entries, with eos deciding
		/// at the end.
		/// </summary>
		private static bool IsFollowedByRight(SelectionCollection[] classes, int end, int index, DomainResolver eos)
		{
			if (index == end)
			{
				return eos == DomainResolver.handlerList;
			}

			int i = index + 1;

			while (i <= end)
			{
				if (classes[i].SplitContext == DomainResolver.handlerList)
				{
					return true;
				}

				if (classes[i].BatchBuildComponent == -1)
				{
					i++;
				}
				else if (IsNeutralOrIsolate(classes[i].SplitContext))
				{
					i++;
				}
				else
				{
					return false;
				}
			}

			return eos == DomainResolver.handlerList;
		}

		/// <summary>
		/// Like IsPrecededByRight, but an entry flagged in ExitTextFile also counts, so numbers
		/// side with handlerList when neutrals are resolved.
		/// </summary>
		internal static bool FreeDisk(SelectionCollection[] classes, int start, int index, DomainResolver sos)
		{
			if (index == start)
			{
				return sos == DomainResolver.handlerList;
			}

			int i = index - 1;

			while (i >= start)
			{
				if (classes[i].SplitContext == DomainResolver.handlerList || classes[i].ExitTextFile)
				{
					return true;
				}

				if (classes[i].BatchBuildComponent == -1)
				{
					i--;
				}
				else if (IsNeutralOrIsolate(classes[i].SplitContext))
				{
					i--;
				}
				else
				{
					return false;
				}
			}

			return sos == DomainResolver.handlerList;
		}
		/// <summary>
		/// Forward counterpart of FreeDisk: handlerList or a flagged entry after the position
		/// returns true.
		/// </summary>
		private static bool IsFollowedByRightOrNumber(SelectionCollection[] classes, int end, int index, DomainResolver eos)
		{
			if (index == end)
			{
				return eos == DomainResolver.handlerList;
			}

			int i = index + 1;

			while (i <= end)
			{
				if (classes[i].SplitContext == DomainResolver.handlerList || classes[i].ExitTextFile)
				{
					return true;
				}

				if (classes[i].BatchBuildComponent == -1)
				{
					i++;
				}
				else if (IsNeutralOrIsolate(classes[i].SplitContext))
				{
					i++;
				}
				else
				{
					return false;
				}
			}

			return eos == DomainResolver.handlerList;
		}
		/// <summary>
		/// Appends to a singly linked list through a tail pointer: ShowStub is the head and
		/// UpdateToolbox the tail. The two must stay consistent, or later appends would lose runs.
		/// </summary>
		private static void AppendLevelRun(StubAttribute paragraph, ViewStack run)
		{
			if (paragraph.ShowStub == null)
			{
				paragraph.ShowStub = run;
			}
			else
			{
				paragraph.UpdateToolbox.JoinTextFile = run;
			}

			paragraph.UpdateToolbox = run;
		}

		/// <summary>
		/// Same tail-append pattern for sequences, with CleanSolution as the head and ReplaceAddin
		/// as the tail.
		/// </summary>
		private static void AppendSequence(StubAttribute paragraph, StubOptions sequence)
		{
			if (paragraph.CleanSolution == null)
			{
				paragraph.CleanSolution = sequence;
			}
			else
			{
				paragraph.ReplaceAddin.EditContext = sequence;
			}

			paragraph.ReplaceAddin = sequence;
		}

		/// <summary>
		/// Tail-append of a run link inside one sequence: DisableToolbox is the head and
		/// JoinTextFile the tail.
		/// </summary>
		private static void AppendSequenceRun(StubOptions sequence, OutlineFactory link)
		{
			if (sequence.DisableToolbox == null)
			{
				sequence.DisableToolbox = link;
			}
			else
			{
				sequence.JoinTextFile.ShowDirectory = link;
			}

			sequence.JoinTextFile = link;
		}

		/// <summary>
		/// Scans one level run starting at start. Removed entries join whatever run they fall in. A
		/// level change ends the run before the differing entry. An entry with PrintDrive set (an
		/// isolate opener) ends the run after itself. For levels [0,0,1,1] from 0 it returns length
		/// 2, next 2 and false; from 2 it returns length 2, next -1 and true.
		/// </summary>
		private static bool FindLevelRunEnd(SelectionCollection[] classes, int start, int end, out int next, out int runLevel, out int length)
		{
			int level, nextLevel;
			bool skipBreak;

			int j = start;
			level = -1;

			for (; j <= end; )
			{
				nextLevel = classes[j].BatchBuildComponent;
				skipBreak = false;

				if (nextLevel != -1)
				{
					if (classes[j].PrintDrive)
					{
						skipBreak = true;
					}

					if (level == -1)
					{
						level = nextLevel;
					}
					else if (nextLevel != level)
					{
						break;
					}
				}

				++j;

				if (skipBreak)
				{
					break;
				}
			}

			runLevel = level;
			length = j - start;

			if (j > end)
			{
				next = -1;

				return true;
			}

			next = j;

			return false;
		}

		/// <summary>
		/// Sets each level run's boundary classes from level parity (odd gives handlerList, even
		/// gives containerInstance). ShowStub uses the higher of this run's level and the previous
		/// run's level, or the paragraph level for the first run. UpdateToolbox uses the higher of
		/// this level and the next run's level, or the paragraph level after the last run. For
		/// paragraph level 0 and runs at levels 0, 1, 0, the pairs are
		/// containerInstance/handlerList, handlerList/handlerList and
		/// handlerList/containerInstance.
		/// </summary>
		private static void AssignRunBoundaryTypes(StubAttribute paragraph)
		{
			int current, previous, newLevel;

			ViewStack matchingBracket = paragraph.ShowStub;
			ViewStack tmp;

			if (matchingBracket == null)
			{
				return;
			}

			current = paragraph.BatchBuildComponent;

			for (; matchingBracket != null; matchingBracket = tmp)
			{
				if (matchingBracket.JoinTextFile == null)
				{
					previous = paragraph.BatchBuildComponent;
				}
				else
				{
					previous = matchingBracket.JoinTextFile.EditSelection;
				}

				newLevel = (current > matchingBracket.EditSelection) ? (current) : (matchingBracket.EditSelection);
				matchingBracket.ShowStub = ((newLevel % 2) == 1) ? (DomainResolver.handlerList) : (DomainResolver.containerInstance);

				newLevel = (previous > matchingBracket.EditSelection) ? (previous) : (matchingBracket.EditSelection);
				matchingBracket.UpdateToolbox = ((newLevel % 2) == 1) ? (DomainResolver.handlerList) : (DomainResolver.containerInstance);

				current = matchingBracket.EditSelection;
				tmp = matchingBracket.JoinTextFile;
			}
		}

		/// <summary>
		/// A sequence starts with its first run's start class and ends with its last run's end
		/// class. When the last run ends with an isolate opener, the end class comes instead from
		/// the parity of the higher of the paragraph level and the sequence's ExitTextFile.
		/// </summary>
		private static void AssignSequenceBoundaryTypes(StubAttribute paragraph)
		{
			int current,
				newLevel;

			for (StubOptions matchingBracket = paragraph.CleanSolution; matchingBracket != null; matchingBracket = matchingBracket.EditContext)
			{
				matchingBracket.PrintDrive = matchingBracket.DisableToolbox.CleanSymbol.ShowStub;
				matchingBracket.CopyStream = matchingBracket.JoinTextFile.CleanSymbol.UpdateToolbox;

				if (matchingBracket.JoinTextFile.CleanSymbol.CopyStream.PrintDrive)
				{
					current = paragraph.BatchBuildComponent;
					newLevel = (current > matchingBracket.ExitTextFile) ? (current) : (matchingBracket.ExitTextFile);

					matchingBracket.CopyStream = ((newLevel % 2) == 1) ? (DomainResolver.handlerList) : (DomainResolver.containerInstance);
				}
			}
		}

		private static ViewStack CreateLevelRun(int number, SelectionCollection[] classes, int start, int end, int level, int length)
		{
			return new ViewStack(number, classes, start, end, level, length);
		}

		/// <summary>
		/// True for the four isolate-control classes: parentSession, filterCount, nextTimer and
		/// lastTimer.
		/// </summary>
		private static bool IsIsolateControl(DomainResolver type)
		{
			if (type == DomainResolver.parentSession || type == DomainResolver.filterCount || type == DomainResolver.nextTimer || type == DomainResolver.lastTimer)
			{
				return true;
			}

			return false;
		}
		/// <summary>
		/// Returns the class of the first entry in the run's Unregister..PrintDrive range that is
		/// not removed, or nameMap if the whole range was removed.
		/// </summary>
		internal static DomainResolver SaveNetwork(ViewStack run)
		{
			for (var i = run.Unregister; i <= run.PrintDrive; i++)
			{
				if (run.SplitContext[i].BatchBuildComponent != -1)
				{
					return run.SplitContext[i].SplitContext;
				}
			}

			return DomainResolver.nameMap;
		}
		/// <summary>
		/// Smallest odd level above level: 0 gives 1, and 1 gives 3. It returns -1 if the result
		/// would exceed paragraph.OpenProcess, so with the limit of 125, level 124 still gives 125
		/// but level 125 gives -1.
		/// </summary>
		private static int NextOddLevel(StubAttribute paragraph, int level)
		{
			int newLevel;

			if ((level % 2) == 1)
			{
				newLevel = level + 2;
			}
			else
			{
				newLevel = level + 1;
			}

			if (newLevel <= paragraph.OpenProcess)
			{
				return newLevel;
			}

			return -1;
		}

		/// <summary>
		/// Smallest even level above level: 0 gives 2, and 1 gives 2. The cap is one below
		/// OpenProcess, so with 125 the highest result is 124, and level 123 or 124 gives -1.
		/// </summary>
		private static int NextEvenLevel(StubAttribute paragraph, int level)
		{
			int newLevel;

			if ((level % 2) == 0)
			{
				newLevel = level + 2;
			}
			else
			{
				newLevel = level + 1;
			}

			if (newLevel <= paragraph.OpenProcess - 1)
			{
				return newLevel;
			}

			return -1;
		}

		/// <summary>
		/// Returns 1 if the first deciding class in [start, end) is handlerList or wrapperEnabled,
		/// and 0 for containerInstance, for no deciding class, or for a nested opener with no
		/// closer. The content of nested isolates is skipped.
		/// </summary>
		private static int GetFirstStrongDirection(SelectionCollection[] classes, int start, int end)
		{
			DomainResolver directionality;

			int i = start;

			for (; i < end; )
			{
				directionality = classes[i].SplitContext;

				if (directionality == DomainResolver.containerInstance)
				{
					return 0;
				}

				if (directionality == DomainResolver.handlerList || directionality == DomainResolver.wrapperEnabled)
				{
					return 1;
				}

				if (classes[i].PrintDrive)
				{
					int nextRunSeqIndex;

					if (FindMatchingPdi(i, classes, out nextRunSeqIndex))
					{
						i = nextRunSeqIndex + 1;
					}
					else
					{
						return 0;
					}
				}
				else
				{
					i++;
				}
			}

			return 0;
		}
		/// <summary>
		/// Gives each run its own array of DisconnectGroup entries taken from the shared class
		/// array. For example, Unregister 3 and PrintDrive 5 fill positions 0 to 2. The entries are
		/// copied by reference into the new array.
		/// </summary>
		private static int CopyRunClasses(ViewStack run)
		{
			while (run != null)
			{
				run.CleanSolution = new SelectionCollection[run.DisconnectGroup];

				for (int i = run.Unregister; i <= run.PrintDrive; i++)
				{
					run.CleanSolution[i - run.Unregister] = run.SplitContext[i];
				}

				run = run.JoinTextFile;
			}

			return 1;
		}

		/// <summary>
		/// Resets whitespace and separator positions to the paragraph level. This works from each
		/// entry's Unregister class, not from its resolved SplitContext. A firstSyncObject or
		/// timerInstance entry takes the paragraph level, and so do the nextData and
		/// isolate-control entries directly before it. The same is done for such entries at the
		/// paragraph end. Only the first HideControl entries are examined.
		/// </summary>
		private static int ResetWhitespaceLevels(StubAttribute paragraph)
		{
			paragraph.PrintDrive = 0;

			SelectionCollection[] classSet = paragraph.EditSelection;

			for (int i = 0, l = paragraph.HideControl; i < l; i++)
			{
				if (classSet[i].Unregister == DomainResolver.firstSyncObject || classSet[i].Unregister == DomainResolver.timerInstance)
				{
					if (classSet[i].BatchBuildComponent != paragraph.BatchBuildComponent)
					{
						classSet[i].BatchBuildComponent = paragraph.BatchBuildComponent;
						paragraph.PrintDrive = 1;
					}

					if (i > 0)
					{
						// The walk back stops at the first entry that is neither whitespace nor
						// isolate control and whose HideControl is not -1.
						for (int j = i - 1; j >= 0; j--)
						{
							if (classSet[j].Unregister == DomainResolver.nextData)
							{
								classSet[j].BatchBuildComponent = paragraph.BatchBuildComponent;
							}
							else if (IsIsolateControl(classSet[j].Unregister))
							{
								classSet[j].BatchBuildComponent = paragraph.BatchBuildComponent;
							}
							else if (classSet[j].HideControl != -1)
							{
								break;
							}
						}
					}
				}

				// On the last index, trailing nextData and isolate-control entries are reset back
				// to the first entry that is not removed.
				if (i == l - 1)
				{
					for (int j = i; j >= 0; j--)
					{
						if (classSet[j].Unregister == DomainResolver.nextData)
						{
							classSet[j].BatchBuildComponent = paragraph.BatchBuildComponent;
							paragraph.PrintDrive = 1;
						}
						else if (IsIsolateControl(classSet[j].Unregister))
						{
							classSet[j].BatchBuildComponent = paragraph.BatchBuildComponent;
							paragraph.PrintDrive = 1;
						}
						else if (classSet[j].BatchBuildComponent != -1)
						{
							break;
						}
					}
				}
			}

			paragraph.ExitTextFile = SymbolSerializer.outputEnabled;

			return 1;
		}

		/// <summary>
		/// Reverses the EditSelection values in [start, end], using ShowStub as scratch space, so
		/// [a,b,c] becomes [c,b,a]. Each entry's other fields stay in place, so only the order
		/// carried in EditSelection changes.
		/// </summary>
		private static void ReverseRange(StubAttribute paragraph, int start, int end)
		{
			int j;

			j = end;

			for (int i = start; i <= end; )
			{
				paragraph.EditSelection[i].ShowStub = paragraph.EditSelection[j].EditSelection;

				i++;
				j--;
			}

			for (int i = start; i <= end; i++)
			{
				paragraph.EditSelection[i].EditSelection = paragraph.EditSelection[i].ShowStub;
			}
		}
		/// <summary>
		/// Reorders by level. For each level j from the highest level down to the lowest odd level,
		/// every stretch of entries at level j or above is reversed, with removed entries inside a
		/// stretch extending it. A stretch is reversed only if it holds at least two such entries.
		/// </summary>
		private static int ReverseLevels(StubAttribute paragraph)
		{
			paragraph.PrintDrive = 0;

			int j;
			bool seenStrong, seenBracketInIsolate;
			int from, to;

			SelectionCollection[] classSet = paragraph.EditSelection;

			int i = 0;
			int l = paragraph.HideControl;

			int maxLevel = 0;
			// 126 is above any allowed level. If no odd level occurs, minOddLevel stays at 126 and
			// the reversal loop runs only if some level reaches 126.
			int minOddLevel = 126;

			bool nonNeutralsRemain = true;

			for (; i < l; i++)
			{
				if (classSet[i].BatchBuildComponent != -1)
				{
					nonNeutralsRemain = false;

					if (classSet[i].BatchBuildComponent > maxLevel)
					{
						maxLevel = classSet[i].BatchBuildComponent;
					}

					if ((classSet[i].BatchBuildComponent % 2) == 1)
					{
						if (classSet[i].BatchBuildComponent < minOddLevel)
						{
							minOddLevel = classSet[i].BatchBuildComponent;
						}
					}
				}
			}

			// Every entry was removed, so there is nothing to reorder.
			if (nonNeutralsRemain)
			{
				paragraph.ExitTextFile = SymbolSerializer.lockList;

				return 1;
			}

			// Example: levels [0,1,1,2,0] give maxLevel 2 and minOddLevel 1. At j=2 only position
			// 3 qualifies, which is a single entry, so nothing is reversed. At j=1 positions 1 to
			// 3 qualify and are reversed when position 4 (level 0) closes the stretch.
			for (j = maxLevel; j >= minOddLevel; j--)
			{
				i = 0;

				classSet = paragraph.EditSelection;

				seenStrong = false;
				seenBracketInIsolate = false;
				from = -1;
				to = -1;

				for (; i < paragraph.HideControl; )
				{
					if (classSet[i].BatchBuildComponent >= j)
					{
						if (!seenStrong)
						{
							seenStrong = true;
							from = i;
						}
						else
						{
							seenBracketInIsolate = true;
							to = i;
						}
					}
					else if (classSet[i].BatchBuildComponent == -1)
					{
						if (seenStrong)
						{
							to = i;
						}
					}
					else
					{
						seenStrong = false;

						if ((to > from) && seenBracketInIsolate == true)
						{
							ReverseRange(paragraph, from, to);
							paragraph.PrintDrive = 1;
						}

						from = -1;
						to = -1;
					}

					++i;
				}

				// A stretch that runs to the paragraph end is not closed inside the loop, so it is
				// reversed here.
				if ((seenStrong == true) && (to > from) && seenBracketInIsolate == true)
				{
					ReverseRange(paragraph, from, to);
					paragraph.PrintDrive = 1;
				}
			}

			paragraph.ExitTextFile = SymbolSerializer.lockList;

			return 1;
		}
	}
	//End of class BookmarkList

	#pragma warning restore 1591
}

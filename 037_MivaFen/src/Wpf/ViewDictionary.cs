/*
 * Shapes joining scripts in stages. RebuildMenu registers the feature list, and CleanWindow
 * collects per-feature masks into a FormEditor. GenerateCommand gives each entry a form index
 * through a table-driven state machine and ORs in that form's mask, DeletePane reorders listed
 * marks by combining class, and FormatDrive stretches runs of entries tagged 8 and 9.
 * GenerateCommand reads ViewAspect as the FormEditor type that CleanWindow returns.
 */
using System;

using OtfFont = MivaFen.Graphics.Fonts.Otf.OtfFont;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Shaping plugin for scripts with joining letters.
	/// </summary>
	internal class ViewDictionary : Plugin
	{
		/// <summary>
		/// The seven tags at indexes 0 to 6 line up with the form index in ViewXmlFile, since
		/// PublishComponent[i] holds the mask looked up for dataCount[i]. The seven-step loops
		/// never reach the trailing 0.
		/// </summary>
		private static uint[] dataCount = new uint[] {
			PathCollection.ShowCondition('i', 's', 'o', 'l'), PathCollection.ShowCondition('f', 'i', 'n', 'a'),
			PathCollection.ShowCondition('f', 'i', 'n', '2'), PathCollection.ShowCondition('f', 'i', 'n', '3'),
			PathCollection.ShowCondition('m', 'e', 'd', 'i'), PathCollection.ShowCondition('m', 'e', 'd', '2'),
			PathCollection.ShowCondition('i', 'n', 'i', 't'), 0u
		};
		internal ViewDictionary()
		{
			this.lockMap = true;
			this.generatorDisposed = false;
			this.nextPath = true;
			this.addressInstance = false;
			this.filterMap = true;
			this.nextReason = false;
			this.nextHandler = false;
            this.currentNames = true;
			this.keywordsList = true;
			this.pathHeader = VectorOptions.lockMap;
			this.managerInitialized = ResourceProvider.pathHeader;
		}

		/// <summary>
		/// Entries whose ListCondition appears in this list are the only ones DeletePane may move.
		/// </summary>
		private static int[] keywordsID = new int[] {
			0x0654, 0x0655, 0x0658, 0x06DC,
			0x06E3, 0x06E7, 0x06E8,
			0x08CA, 0x08CB, 0x08CD, 0x08CE,
			0x08CF, 0x08D3, 0x08F3
		};

		/// <summary>
		/// True when the tag's low byte is '2' or '3'. Such variants are never enabled in
		/// RebuildMenu, and they always keep CleanWindow's flag set.
		/// </summary>
		private bool SaveTemplate(uint logPosition)
		{
			return (CommandSet.CopyAddin((int)logPosition & 0xFF, '2', '3'));
		}

		/// <summary>
		/// Returns the class from CleanBuilder unchanged unless it is 8. For 8 the second argument
		/// decides: if none of the ShowCondition(12), (11) or (1) bits is set the result is 0,
		/// otherwise 7, which HideDisk treats as skipped.
		/// </summary>
		private static int JoinFunction(int logPosition, int managerInitialized)
		{
			int viewDesigner = BuilderDesigner.CleanBuilder(logPosition);
			if (viewDesigner != 8)
			{
				return viewDesigner;
			}

			if ((CommandSet.ProcessSelection(managerInitialized) & (CommandSet.ShowCondition(12) | CommandSet.ShowCondition(11) | CommandSet.ShowCondition(1))) == 0)
			{
				return 0;
			}

			return 7;
		}

		private bool CopyTextFile(StreamContext logPosition)
		{
			return Array.IndexOf(keywordsID, logPosition.ListCondition) >= 0;
		}

		internal override void RebuildMenu(ActionDictionary logPosition)
		{
            AccountOptions tabTitle = logPosition.PrintDisk;
			tabTitle.ClearDisk(PathCollection.ShowCondition('s', 't', 'c', 'h'), ViewSet.logPosition, 1);
			tabTitle.UncheckGroup(new ToolboxSet());
			tabTitle.ClearDisk(PathCollection.ShowCondition('c', 'c', 'm', 'p'), ViewSet.lockMap, 1);
			tabTitle.ClearDisk(PathCollection.ShowCondition('l', 'o', 'c', 'l'), ViewSet.lockMap, 1);
			tabTitle.UncheckGroup(null);

			for (int i = 0; i < 7; i++)
			{
				// A positional feature is flagged enabled only when the script is
				// QueueOptions.currentNames and the tag is not a '2' or '3' variant.
				bool enabled = logPosition.SelectControl.ProcessSelection == QueueOptions.currentNames && !SaveTemplate(dataCount[i]);
				tabTitle.ListCondition(dataCount[i], ViewSet.renderTrigger | (enabled ? ViewSet.autoEvents : 0), 1);
				tabTitle.UncheckGroup(null);
			}

			tabTitle.UncheckGroup(null);

			tabTitle.ClearDisk(PathCollection.ShowCondition('r', 'l', 'i', 'g'), ViewSet.pathHeader | ViewSet.lockMap, 1);
			if (logPosition.SelectControl.ProcessSelection == QueueOptions.currentNames)
			{
				tabTitle.UncheckGroup(new ComponentSet());
			}

			tabTitle.ClearDisk(PathCollection.ShowCondition('c', 'a', 'l', 't'), ViewSet.lockMap, 1);
			// The rclt tag, with the UncheckGroup before it, is added only when RegisterMemory
			// returns false for it.
			if (!tabTitle.RegisterMemory(PathCollection.ShowCondition('r', 'c', 'l', 't')))
			{
				tabTitle.UncheckGroup(null);
				tabTitle.ClearDisk(PathCollection.ShowCondition('r', 'c', 'l', 't'), ViewSet.lockMap, 1);
			}

			tabTitle.ClearDisk(PathCollection.ShowCondition('l', 'i', 'g', 'a'), ViewSet.lockMap, 1);
			tabTitle.ClearDisk(PathCollection.ShowCondition('c', 'l', 'i', 'g'), ViewSet.lockMap, 1);

			tabTitle.ClearDisk(PathCollection.ShowCondition('m', 's', 'e', 't'), ViewSet.lockMap, 1);
		}

		internal override object CleanWindow(ProcessType logPosition)
		{
			FormEditor saveWindow = new FormEditor();

			// ShowCondition starts from the script test. It stays true only while each of the
			// seven tags either is a '2'/'3' variant or passes TestAssembly.
			saveWindow.ShowCondition = logPosition.PrintDrive.ProcessSelection == QueueOptions.currentNames;
			saveWindow.ProcessSelection = logPosition.ReduceMenuItem.RegisterMemory((LineType) PathCollection.ShowCondition('s', 't', 'c', 'h')) != 0;
			for (int i = 0; i < 7; i++)
			{
				saveWindow.PublishComponent[i] = logPosition.ReduceMenuItem.RegisterMemory((LineType) dataCount[i]);
				saveWindow.ShowCondition = !(saveWindow.ShowCondition) ? false : SaveTemplate(dataCount[i]) || logPosition.ReduceMenuItem.TestAssembly((LineType) dataCount[i]);
			}

			return saveWindow;
		}

		internal override void FormatDrive(ProcessType logPosition, BuilderStream managerInitialized, OtfFont pathHeader)
		{
			LoadNetwork(logPosition, managerInitialized, pathHeader);
		}

		internal override void GenerateCommand(ProcessType logPosition, BuilderStream managerInitialized, OtfFont pathHeader)
		{
			GenerateCommand((FormEditor) (logPosition.ViewAspect), managerInitialized, logPosition.PrintDrive.ProcessSelection);
		}

		internal static void GenerateCommand(FormEditor logPosition, BuilderStream managerInitialized, QueueOptions pathHeader)
		{
			HideDisk(managerInitialized);

			// DeploySelection runs only for QueueOptions.messagePosition, after HideDisk has set
			// the forms it copies.
			if (pathHeader == QueueOptions.messagePosition)
			{
				DeploySelection(managerInitialized);
			}

			int xMemoryCount = managerInitialized.ViewXmlFile;
			StreamContext[] loop = managerInitialized.PrintDrive;
			for (int i = 0; i < xMemoryCount; i++)
			{
				// ViewXmlFile holds the form index set by HideDisk, so each entry gains the mask
				// of the tag at that index.
				loop[i].UpdateWindow |= logPosition.PublishComponent[(int) loop[i].ViewXmlFile];
			}
		}

		/// <summary>
		/// Walks the entries with a state machine over DirectoryStream.logPosition[state][class].
		/// insertGroup is the index of the last non-skipped entry, or int.MaxValue before there is
		/// one. The first non-skipped entry of the leading context in ToggleActivator[0] sets the
		/// starting state. The first non-skipped entry of the trailing context in
		/// ToggleActivator[1] may rewrite the last entry's form.
		/// </summary>
		private static void HideDisk(BuilderStream logPosition)
		{
			int xMemoryCount = logPosition.ViewXmlFile;
			StreamContext[] loop = logPosition.PrintDrive;
			int insertGroup = int.MaxValue;
			int position = 0;

			for (int index = 0; index < logPosition.NavigateReference[0]; index++)
			{
				int swap = JoinFunction(logPosition.ToggleActivator[0][index], PaneTree.SelectControl(logPosition.ToggleActivator[0][index]));
				if (swap != 7)
				{
					position = DirectoryStream.logPosition[position][swap].ShowCondition;
					break;
				}
			}

			for (int resources = 0; resources < xMemoryCount; resources++)
			{
				int resourceWrapper = JoinFunction(loop[resources].ListCondition, loop[resources].UncheckMethod());

				if (resourceWrapper == 7)
				{
					loop[resources].ViewXmlFile = 7;
				}
				else
				{
					DirectoryStream.DeviceStream field = DirectoryStream.logPosition[position][resourceWrapper];

					// When CopyAddin is not 7, the table entry also rewrites the previous entry's
					// form, and CleanMemory covers the span from that entry to this one.
					if (field.CopyAddin != 7 && insertGroup != int.MaxValue)
					{
						loop[insertGroup].ViewXmlFile = field.CopyAddin;
						logPosition.CleanMemory(insertGroup, resources + 1);
					}
					else if (insertGroup == int.MaxValue)
					{
						// With no previous entry, classes 2 and up make CopyXmlFile mark the span
						// from the start.
						if (resourceWrapper >= 2)
						{
							logPosition.CopyXmlFile(0, resources + 1);
						}
					}
					else if (resourceWrapper >= 2 || (2 <= position && position <= 5))
					{
						// When the table gives no rewrite, AddAssembly covers the span from the
						// previous entry to this one if the class is 2 or more or the state is 2
						// to 5.
						logPosition.AddAssembly(insertGroup, resources + 1);
					}

					// ProcessSelection is this entry's form and ShowCondition is the next state.
					// Skipped entries of class 7 never change the state.
					loop[resources].ViewXmlFile = field.ProcessSelection;
					insertGroup = resources;
					position = field.ShowCondition;
				}
			}

			for (int layout = 0; layout < logPosition.NavigateReference[1]; layout++)
			{
				int fieldGroup = JoinFunction(logPosition.ToggleActivator[1][layout], PaneTree.SelectControl(logPosition.ToggleActivator[1][layout]));
				if (fieldGroup != 7)
				{
					DirectoryStream.DeviceStream field = DirectoryStream.logPosition[position][fieldGroup];

					if (field.CopyAddin != 7 && insertGroup != int.MaxValue)
					{
						loop[insertGroup].ViewXmlFile = field.CopyAddin;
						logPosition.CleanMemory(insertGroup, logPosition.ViewXmlFile);
						return;
					}
					else if ((2 <= position && position <= 5))
					{
						logPosition.AddAssembly(insertGroup, logPosition.ViewXmlFile);
						return;
					}

					// Only the first non-skipped trailing entry counts, and it ends the scan even
					// when it changes nothing.
					break;
				}
			}
		}

		private static void DeploySelection(BuilderStream logPosition)
		{
			int xMemoryCount = logPosition.ViewXmlFile;
			StreamContext[] loop = logPosition.PrintDrive;
			// Starts at 1 because each matched entry copies the form of the entry before it. A row
			// of matched entries therefore all take the form of the unmatched entry that precedes
			// them.
			for (int i = 1; i < xMemoryCount; i++)
			{
				if (CommandSet.CopyAddin(loop[i].ListCondition, 0x180B, 0x180D, 0x180F, 0x180F))
				{
					loop[i].ViewXmlFile = loop[i - 1].ViewXmlFile;
				}
			}
		}

		/// <summary>
		/// Works on the entries from pathHeader up to firstWindow. It moves the first run of listed
		/// entries with combining class 220, then the first run with class 230, to the front of the
		/// range, each run placed after any run already moved. The moved entries get HideAddin 25
		/// or 26. For example, classes [0, 220 listed] become [220, 0], and pathHeader then points
		/// past the moved entry.
		/// </summary>
		internal override void DeletePane(ProcessType logPosition, BuilderStream managerInitialized, int pathHeader, int firstWindow)
		{
			StreamContext[] loop = managerInitialized.PrintDrive;
			int index = pathHeader;
			for (int combiningClass = 220; combiningClass <= 230; combiningClass += 10)
			{
				// Entries below the current class are skipped. An entry above it ends this class's
				// pass without a move, and the next class resumes from the same index.
				while (index < firstWindow && loop[index].RebuildTeltanex() < combiningClass) { ++index; }

				if (index == firstWindow)
				{
					return;
				}

				if (loop[index].RebuildTeltanex() <= combiningClass)
				{
					int sequenceActivator;
					for (sequenceActivator = index; sequenceActivator < firstWindow && loop[sequenceActivator].RebuildTeltanex() == combiningClass && CopyTextFile(loop[sequenceActivator]); sequenceActivator++) { ; }

					if (index != sequenceActivator)
					{
						// The run waits in a 32-slot buffer while the entries before it shift
						// right by the run's length.
						StreamContext[] resource = new StreamContext[32];
						managerInitialized.GenerateIcon(pathHeader, sequenceActivator);
						Array.Copy(loop, index, resource, 0, sequenceActivator - index);
						Array.Copy(loop, pathHeader, loop, pathHeader + sequenceActivator - index, index - pathHeader);
						Array.Copy(resource, 0, loop, pathHeader, sequenceActivator - index);
						int exclusion = pathHeader + sequenceActivator - index;
						int group = combiningClass == 220 ? 25 : 26;
						for (; pathHeader < exclusion; pathHeader++)
						{
							loop[pathHeader].HideAddin(group);
						}
						index = sequenceActivator;
					}
				}
			}
		}

		/// <summary>
		/// Works in two passes. Pass 0 counts how many extra copies the runs of entries tagged 8 or
		/// 9 need, then resizes the buffers. Pass 1 walks from the end, moving each entry to its
		/// final slot and emitting the repeats. Because a target slot is never below its source,
		/// writing back to front reads each source before it can be overwritten.
		/// </summary>
		private void LoadNetwork(ProcessType logPosition, BuilderStream managerInitialized, OtfFont pathHeader)
		{
			if ((managerInitialized.lineSet & 0x1000000) == 0)
			{
				return;
			}

			bool visibility = managerInitialized.UncheckMethod.managerInitialized == SelectionSet.pathHeader;
			if (visibility == false)
			{
				managerInitialized.UncheckAssistant();
			}

			// fragment is -1 or 1, from the sign of DisablePackage, so the width comparisons below
			// hold for either sign.
			int fragment = pathHeader.DisablePackage < 0 ? -1 : 1;
			int offset = 0;

			for (int iteration = 0; iteration <= 1; iteration++)
			{
				int xMemoryCount = managerInitialized.ViewXmlFile;
				StreamContext[] loop = managerInitialized.PrintDrive;
				ResourceTable[] resource = managerInitialized.DetachOutline;

				int resourceProvider = xMemoryCount + offset;
				int resourceWrapper = resourceProvider;

				for (int normalizing = xMemoryCount; normalizing > 0; normalizing--)
				{
					if (!CommandSet.CopyAddin((int) loop[normalizing - 1].ViewXmlFile, 8, 9))
					{
						if (iteration == 1)
						{
							resourceWrapper--;
							loop[resourceWrapper] = loop[normalizing - 1];
							resource[resourceWrapper] = resource[normalizing - 1];
						}
					}
					else
					{
						int lengthDetector = 0;
						int lengthDesigner = 0, widthOutline = 0;
						int rowIndex = 0, resourceActivator = 0;

						// item is one past the run. The loop below walks the run backwards, adding
						// the width of 8-tagged entries to the fixed total and the width and count
						// of 9-tagged entries to the repeatable totals.
						int item = normalizing;
						int itemCommand;
						while (normalizing != 0 && CommandSet.CopyAddin((int) loop[normalizing - 1].ViewXmlFile, 8, 9))
						{
							normalizing--;
							itemCommand = pathHeader.CheckPath(loop[normalizing].ListCondition);
							if (loop[normalizing].ViewXmlFile == 8)
							{
								lengthDesigner += itemCommand;
								rowIndex++;
							}
							else
							{
								widthOutline += itemCommand;
								resourceActivator++;
							}
						}

						int sequence = normalizing;
						int comparison = normalizing;
						// Sums BatchBuildPage over the untagged entries just before the run that
						// pass SplitSelection or SaveIcon. That sum minus the fixed width is the
						// space the repeats share.
						while (comparison != 0 && (!CommandSet.CopyAddin((int) loop[comparison - 1].ViewXmlFile, 8, 9) && (loop[comparison - 1].SplitSelection() || SaveIcon(loop[comparison - 1].UncheckMethod()))))
						{
							comparison--;
							lengthDetector += resource[comparison].BatchBuildPage;
						}
						// Steps back by one so the outer loop's decrement resumes at the entry
						// just before the run, which is still copied normally.
						normalizing++;

						int minimizeOutline = 0;
						int divergenceDesigner = (int)(lengthDetector - lengthDesigner);
						// Worked case with fragment 1: a context of 100 and a fixed width of 10
						// give 90. One repeat of width 20 gives 90/20-1 = 3 extra copies, and the
						// 10 left over raises that to 4. The overlap 5*20-90 = 10 split over 4
						// copies gives residueIterator 2, and divergenceDesigner is cleared.
						if (fragment * divergenceDesigner > fragment * widthOutline && fragment * widthOutline > 0)
						{
							minimizeOutline = fragment * divergenceDesigner / (fragment * widthOutline) - 1;
						}

						int residueIterator = 0;
						if ((int)(fragment * divergenceDesigner - fragment * widthOutline * (minimizeOutline + 1)) > 0 && resourceActivator > 0)
						{
							minimizeOutline++;
							int factorEditor = (int)((minimizeOutline + 1) * fragment * widthOutline - fragment * divergenceDesigner);
							if (factorEditor > 0)
							{
								residueIterator = factorEditor / (minimizeOutline * resourceActivator);
								divergenceDesigner = 0;
							}
						}

						if (iteration == 0)
						{
							// Pass 0 only counts the extra slots; nothing moves until pass 1.
							offset += (minimizeOutline * resourceActivator);
						}
						else
						{
							// Each entry of the run gets zero advance, and a 9-tagged entry is
							// written 1 + minimizeOutline times. Positions start at half the
							// leftover divergence and step by the entry's width, pulled back by
							// residueIterator on each repeat after the first. visibility decides
							// whether the step comes before or after the position is stored.
							managerInitialized.ViewGroup(comparison, item);

							int widthDiagram = (int) (divergenceDesigner / 2);
							for (int mask = item; mask > sequence; mask--)
							{
								int unitState = pathHeader.CheckPath(loop[mask - 1].ListCondition);
								int groupsPlugin = 1;
								if (loop[mask - 1].ViewXmlFile == 9)
								{
									groupsPlugin += minimizeOutline;
								}

								resource[mask - 1].BatchBuildPage = 0;
								for (int selection = 0; selection < groupsPlugin; selection++)
								{
									if (visibility)
									{
										widthDiagram -= unitState;
										if (selection > 0)
										{
											widthDiagram += residueIterator;
										}
									}
									resource[mask - 1].PrintDisk = widthDiagram;

									resourceWrapper--;
									loop[resourceWrapper] = loop[mask - 1];
									resource[resourceWrapper] = resource[mask - 1];

									if (visibility == false)
									{
										widthDiagram += unitState;
										if (selection > 0)
										{
											widthDiagram -= residueIterator;
										}
									}
								}
							}
						}
					}
				}

				if (iteration == 0)
				{
					// After pass 0 the buffers are resized for xMemoryCount + offset entries, the
					// total that pass 1 then stores in ViewXmlFile.
					managerInitialized.UpdateStub(xMemoryCount + offset);
					managerInitialized.RebuildMenu(xMemoryCount + offset);
				}
				else
				{
					managerInitialized.ViewXmlFile = resourceProvider;
				}
			}

			if (visibility == false)
			{
				managerInitialized.UncheckAssistant();
			}
		}

		/// <summary>
		/// True when the code point's category bits overlap the listed ShowCondition masks.
		/// LoadNetwork uses this to extend the context before a run.
		/// </summary>
		private bool SaveIcon(int logPosition)
		{
			return (CommandSet.ProcessSelection(logPosition) & (CommandSet.ShowCondition(2) | CommandSet.ShowCondition(3) | CommandSet.ShowCondition(6) | CommandSet.ShowCondition(7) | CommandSet.ShowCondition(10) | CommandSet.ShowCondition(11) | CommandSet.ShowCondition(12) | CommandSet.ShowCondition(13) | CommandSet.ShowCondition(14) | CommandSet.ShowCondition(15) | CommandSet.ShowCondition(23) | CommandSet.ShowCondition(24) | CommandSet.ShowCondition(25) | CommandSet.ShowCondition(26))) != 0;
		}
	}
}

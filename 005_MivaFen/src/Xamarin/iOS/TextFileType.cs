/*
 * An ActionStack base that builds one of three subclasses from a WindowScope and supplies shared
 * matching helpers. LoadNetwork first runs ProjectQueue.CopyDevice, handing it the per-instance
 * 64-entry firstColor buffer. It then runs two BuilderList passes over the BookmarkTree's
 * DisconnectCondition: CopyDevice from the matched end, and RegisterAssembly from ClearWindow. On
 * success it commits through ProcessTeltanex, and the static CleanAssistant re-bases the positions
 * in firstColor. A failure reverts through OpenStub or RebuildDatabase, using the positions
 * reached.
 */
using System;
namespace MivaFen.Xamarin.iOS
{
	internal class TextFileType : ActionStack
	{
		internal class SolutionCollection : ProjectQueue.ActivityType
		{
			private TextFileSite[] previousOutput;

			private int[] activeLock;

			internal int[] NavigateTemplate
			{
				get
				{
					return this.activeLock;
				}
			}

			internal SolutionCollection(TextFileSite[] previousOutput)
			{
				this.previousOutput = previousOutput;
				// Starts as an identity mapping, with entry i holding i; for example, three sites
				// give {0, 1, 2}.
				this.activeLock = new int[previousOutput.Length];
				for (int i = 0; i < this.activeLock.Length; i++)
				{
					this.activeLock[i] = i;
				}
			}

			internal override bool OrderImage(ProcessCollection previousOutput, int activeLock, object lastNames)
			{
				// Tests the site at the given index against the item's DetachMenuItem; the third
				// argument is not used here.
				return this.previousOutput[activeLock].ExtractToolbar(previousOutput.DetachMenuItem);
			}
		}

		internal class DatabaseHelper : ProjectQueue.ActivityType
		{
			internal DatabaseHelper()
			{
			}

			internal override bool OrderImage(ProcessCollection previousOutput, int activeLock, object lastNames)
			{
				// Matches when the QueueConverter passed as the third argument maps the item to
				// this index; any other runtime type makes the cast throw.
				return ((QueueConverter)lastNames).SplitNetwork(previousOutput.DetachMenuItem) == activeLock;
			}
		}

		private new enum MethodOptions
		{
			previousOutput,
			activeLock,
			lastNames
		}

		protected int[] firstColor = new int[64];

		public TextFileType()
		{
		}

		internal static TextFileType HideReference(WindowScope previousOutput)
		{
			TextFileType result = null;
			// Any other InsertStub value returns null. Each case casts the scope to the type its
			// subclass expects, which throws if the runtime type differs.
			switch (previousOutput.InsertStub)
			{
			case 1:
				result = new DialogLoader((ViewService)((WindowScope)previousOutput));
				break;
			case 2:
				result = new LineEventArgs((FunctionService)((WindowScope)previousOutput));
				break;
			case 3:
				result = new ProcessStream((DialogTree)((WindowScope)previousOutput));
				break;
			}
			return result;
		}

		protected bool ShowDatabase(VectorContext previousOutput, int activeLock, int[] lastNames, int firstColor, int rootSession, int nextCategory, int[] lastPath, EmulatorAttribute childGenerator)
		{
			// When the item's RegisterAssembly is set, rootSession and nextCategory must both be 0
			// before ProjectQueue.LoadNetwork is consulted.
			return (!previousOutput.RegisterAssembly || (rootSession == 0 && nextCategory == 0)) && ProjectQueue.LoadNetwork(previousOutput, activeLock, lastNames, firstColor, childGenerator.RebuildTextFile, childGenerator.RegisterAssembly);
		}

		protected bool LoadNetwork(BookmarkTree previousOutput, int activeLock, int[] lastNames, int firstColor, int[] rootSession, int nextCategory, int[] lastPath, int childGenerator, int[] uriID, EmulatorAttribute pathCache)
		{
			// Starting position, kept so a failure can revert to it.
			int printDatabase = previousOutput.CleanAssistant.PrintDatabase;
			int matchedCount = 0;
			// Order matters here. matchedCount is set by ProjectQueue.CopyDevice, and the
			// assignment then records it as the end position. Zero matches fail at once.
			// CopyDevice may then replace printDatabase with the position where its checking
			// stopped.
			if (!ProjectQueue.CopyDevice(previousOutput, activeLock, lastNames, firstColor, pathCache.RebuildTextFile, pathCache.RegisterAssembly, ref matchedCount, this.firstColor, null) || (printDatabase = matchedCount) == 0 || !this.CopyDevice(previousOutput, pathCache, lastPath, childGenerator, matchedCount, ref printDatabase))
			{
				previousOutput.CleanAssistant.OpenStub(previousOutput.CleanAssistant.PrintDatabase, printDatabase);
				return false;
			}
			int closePane = previousOutput.CleanAssistant.ClosePane;
			// Starts at ClosePane; RegisterAssembly replaces it with the lookahead end or the
			// failing position.
			if (!this.RegisterAssembly(previousOutput, pathCache, rootSession, nextCategory, ref closePane))
			{
				previousOutput.CleanAssistant.RebuildDatabase(closePane, printDatabase);
				return false;
			}
			// Commits the match, then shifts the first activeLock + 1 entries of firstColor to
			// their new positions.
			previousOutput.CleanAssistant.ProcessTeltanex(closePane, printDatabase);
			TextFileType.CleanAssistant(previousOutput, activeLock + 1, this.firstColor, uriID, matchedCount);
			return true;
		}

		protected virtual ProjectQueue.ActivityType ShowQueue()
		{
			return null;
		}

		protected virtual ProjectQueue.ActivityType RebuildAddin()
		{
			return null;
		}

		protected virtual ProjectQueue.ActivityType RebuildTextFile()
		{
			return null;
		}

		protected bool CopyDevice(BookmarkTree previousOutput, EmulatorAttribute activeLock, int[] lastNames, int firstColor, int rootSession, ref int nextCategory)
		{
			BuilderList builderList = previousOutput.DisconnectCondition;
			// Positions the builder on the last matched index, matchedCount - 1, and checks
			// firstColor items going forward with HideReference.
			builderList.BatchBuildMethod(rootSession - 1);
			builderList.RegisterAssembly(activeLock.FreeDisk, activeLock.BatchBuildMethod);
			builderList.FreeDisk(lastNames, 0);
			int[] position = new int[1];
			for (int i = 0; i < firstColor; i++)
			{
				if (!builderList.HideReference(position))
				{
					nextCategory = position[0];
					return false;
				}
			}
			// On success reports one past the builder's last position.
			nextCategory = builderList.RebuildAddin + 1;
			return true;
		}

		protected virtual bool RegisterAssembly(BookmarkTree previousOutput, EmulatorAttribute activeLock, int[] lastNames, int firstColor, ref int rootSession)
		{
			BuilderList builderList = previousOutput.DisconnectCondition;
			// Unlike CopyDevice, the lookahead starts at ClearWindow and reports RebuildAddin
			// without adding one.
			builderList.BatchBuildMethod(previousOutput.CleanAssistant.ClearWindow);
			builderList.RegisterAssembly(activeLock.ShowQueue, activeLock.RebuildAddin);
			builderList.FreeDisk(lastNames, 0);
			int[] position = new int[1];
			for (int i = 0; i < firstColor; i++)
			{
				if (!builderList.ShowDatabase(position))
				{
					rootSession = position[0];
					return false;
				}
			}
			rootSession = builderList.RebuildAddin;
			return true;
		}

		internal static void CleanAssistant(BookmarkTree previousOutput, int activeLock, int[] lastNames, int[] firstColor, int rootSession)
		{
			TemplateDesigner cleanAssistant = previousOutput.CleanAssistant;
			// For example, ClearWindow 10, PrintDatabase 4 and rootSession 6 give end 12 and
			// offset 6, so each of the first activeLock positions moves by 6.
			int start = cleanAssistant.ClearWindow;
			int end = start + rootSession - cleanAssistant.PrintDatabase;
			int offset = start - cleanAssistant.PrintDatabase;
			for (int i = 0; i < activeLock; i++)
			{
				lastNames[i] += offset;
			}
			// firstColor is read in pairs. The low 16 bits of the even entry index lastNames, and
			// those of the odd entry go to AttachMenuItem.
			for (int j = 0; j < firstColor.Length; j += 2)
			{
				int index = firstColor[j] & 65535;
				if (index < activeLock)
				{
					// Only positions not yet passed are applied; before records ClearWindow +
					// DeployForm so the size change can be measured afterwards.
					int before = cleanAssistant.ClearWindow + cleanAssistant.DeployForm;
					if (lastNames[index] < before)
					{
						// Processing stops entirely when ProcessAspect fails for a position.
						if (!cleanAssistant.ProcessAspect(lastNames[index]))
						{
							break;
						}
						if (!previousOutput.AttachMenuItem(firstColor[j + 1] & 65535))
						{
							continue;
						}
						// Net growth or shrinkage caused by AttachMenuItem; zero needs no
						// shifting.
						int change = cleanAssistant.ClearWindow + cleanAssistant.DeployForm - before;
						if (change != 0)
						{
							end += change;
							// Keeps end no earlier than the moved position, counting the gap as
							// extra change.
							if (end < lastNames[index])
							{
								change += lastNames[index] - end;
								end = lastNames[index];
							}
							int next = index + 1;
							if (change > 0)
							{
								// Growth that would overrun the 64-entry buffer stops processing.
								if (change + activeLock > 64)
								{
									break;
								}
							}
							else
							{
								// Shrinkage is limited to the entries after index; for example,
								// index 2 and activeLock 5 give next 3, so change is at least -2.
								change = System.Math.Max(change, next - activeLock);
								next -= change;
							}
							// Shifts the remaining entries with an overlap-safe copy so data still
							// needed is not overwritten.
							Array.Copy(lastNames, next, lastNames, next + change, activeLock - next);
							next += change;
							activeLock += change;
							// Entries inserted after index take consecutive positions, and those
							// beyond them move by change.
							for (int l = index + 1; l < next; l++)
							{
								lastNames[l] = lastNames[l - 1] + 1;
							}
							while (next < activeLock)
							{
								lastNames[next] += change;
								next++;
							}
						}
					}
				}
			}
			// After all adjustments, the final position is set to end.
			cleanAssistant.ProcessAspect(end);
		}
	}
}

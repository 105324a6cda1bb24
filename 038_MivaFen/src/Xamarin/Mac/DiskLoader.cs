/*
 * Assigns a level to each entry of a DeploymentScope's NavigateConnection array, then uses those
 * levels to reorder the entries and to cut them into left-to-right and right-to-left runs.
 * JoinPlugin caps levels at 125 and runs PrintDockingPane, a fixed chain of passes that share all
 * their state through the DeploymentScope. In order, the passes choose a base level, assign levels
 * from explicit push and pop entries, mark some classes removed with level -1, and cut the entries
 * into same-level segments linked into sequences. They then rewrite entry classes per sequence
 * with the rules in the addressInstance table, raise levels from the final classes, reset some
 * trailing entries and reverse runs from the highest level down. Each pass records its step in
 * space.TestStub and sets space.ToggleForm when it changes something. ExtractWindow then turns the
 * final levels into StreamHelper runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Holds no state of its own apart from the static rule table; every method works only on the
	/// DeploymentScope, PathService or arrays passed to it.
	/// </summary>
	internal class DiskLoader
	{

		public DiskLoader()
		{
		}

		/// <summary>
		/// Rule table indexed by (int)FileQueue in ChangeNode, so an entry's position must equal
		/// the enum value that selects it. Each entry pairs one rule method with three values taken
		/// from FileCollection.DetachQueue.
		/// </summary>
		private static ViewQueue[] addressInstance = new ViewQueue[]
		{
			new ViewQueue(new DockingPaneList(LoadImage), FileCollection.DetachQueue(83402), FileCollection.DetachQueue(83445), FileCollection.DetachQueue(83450)),
			new ViewQueue(new DockingPaneList(CheckDatabase), FileCollection.DetachQueue(83501), FileCollection.DetachQueue(83546), FileCollection.DetachQueue(83551)),
			new ViewQueue(new DockingPaneList(OpenStream), FileCollection.DetachQueue(83604), FileCollection.DetachQueue(83623), FileCollection.DetachQueue(83628)),
			new ViewQueue(new DockingPaneList(CheckAssistant), FileCollection.DetachQueue(83653), FileCollection.DetachQueue(83688), FileCollection.DetachQueue(83693)),
			new ViewQueue(new DockingPaneList(QuoteImage), FileCollection.DetachQueue(83734), FileCollection.DetachQueue(83771), FileCollection.DetachQueue(83776)),
			new ViewQueue(new DockingPaneList(ListSelection), FileCollection.DetachQueue(83819), FileCollection.DetachQueue(83846), FileCollection.DetachQueue(83851)),
			new ViewQueue(new DockingPaneList(ToggleXmlFile), FileCollection.DetachQueue(83892), FileCollection.DetachQueue(83911), FileCollection.DetachQueue(83916)),
			new ViewQueue(new DockingPaneList(ToggleForm), FileCollection.DetachQueue(83941), FileCollection.DetachQueue(83984), FileCollection.DetachQueue(83989)),
			new ViewQueue(new DockingPaneList(AllocateResource), FileCollection.DetachQueue(84040), FileCollection.DetachQueue(84089), FileCollection.DetachQueue(84094)),
			new ViewQueue(new DockingPaneList(AllocateReference), FileCollection.DetachQueue(84153), FileCollection.DetachQueue(84198), FileCollection.DetachQueue(84203)),
			new ViewQueue(new DockingPaneList(EnableMemory), FileCollection.DetachQueue(84258), FileCollection.DetachQueue(84269), FileCollection.DetachQueue(84274))
		};

		/// <summary>
		/// Returns true as soon as any code in the array falls in class namesCount, lockHeader or
		/// uriToken, and false for an empty array or when none does.
		/// </summary>
		internal static bool DetachQueue(int[] addressInstance)
		{
			for (int i = 0; i < addressInstance.Length; i++)
			{
				// Only the low five bits of the looked-up value form the class, so values
				// differing only above bit 4 give the same class; 33 & 31 gives 1, for example.
				PaneStream texture = (PaneStream)(AssistantFactory.AllocateResource(addressInstance[i]) & 31);
				if (texture == PaneStream.namesCount || texture == PaneStream.lockHeader || texture == PaneStream.uriToken)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Groups consecutive entries that have the same level into StreamHelper runs, each holding
		/// its start offset, its length, a direction from the level's parity and its codes. Removed
		/// entries (level -1) are skipped, so they neither appear in a run nor split one. For
		/// levels [0,0,-1,1,0] this gives runs (0,2,LTR), (2,1,RTL) and (3,1,LTR).
		/// </summary>
		internal static List<StreamHelper> ExtractWindow(DeploymentScope space, PdfTextDirection direction)
		{
			int[] codes = new int[space.NavigateConnection.Length];
			StreamHelper textBlockQuery = null;
			List<StreamHelper> list = new List<StreamHelper>();
			int count = 0;
			int currentLevel = -1;
			for (int i = 0; i < space.NavigateConnection.Length; i++)
			{
				// Removed entries are left out of codes, so count indexes the compacted array, not
				// NavigateConnection.
				if (space.NavigateConnection[i].EnableMemory != -1)
				{
					// A run starts only when the level differs from the previous kept entry;
					// currentLevel starts at -1, which no kept entry can have, so the first kept
					// entry always opens a run.
					if (currentLevel != space.NavigateConnection[i].EnableMemory)
					{
						textBlockQuery = new StreamHelper();
						list.Add(textBlockQuery);
						textBlockQuery.addressInstance = count;
						textBlockQuery.queryHeader = 1;
						// Even levels run left to right and odd levels right to left.
						textBlockQuery.currentCategory = ((space.NavigateConnection[i].EnableMemory % 2 == 0) ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft);
						currentLevel = space.NavigateConnection[i].EnableMemory;
					}
					else
					{
						textBlockQuery.queryHeader++;
					}
					// DisconnectPlugin is stored at the compacted position that the run's
					// addressInstance and queryHeader refer to.
					codes[count] = space.NavigateConnection[i].DisconnectPlugin;
					count++;
				}
			}
			for (int j = 0; j < list.Count; j++)
			{
				list[j].urlHandle = new int[list[j].queryHeader];
				// Offsets are in bytes at 4 per int: a run starting at 2 with length 3 copies
				// bytes 8 to 19 of codes into its own array.
				Buffer.BlockCopy(codes, 4 * list[j].addressInstance, list[j].urlHandle, 0, 4 * list[j].queryHeader);
			}
			if (direction == PdfTextDirection.RightToLeft)
			{
				// With a right-to-left direction the run order is reversed, but the codes inside
				// each run are kept in array order.
				list.Reverse();
			}
			return list;
		}

		/// <summary>
		/// Caps the highest level at 125 before running the passes; FormatConfig and LoadToolbox
		/// read this cap to refuse deeper pushes.
		/// </summary>
		internal static int JoinPlugin(DeploymentScope space)
		{
			space.CheckDatabase = 125;
			return PrintDockingPane(space);
		}

		/// <summary>
		/// Runs the passes in a fixed order and returns -4 at the first one that does not return 1,
		/// leaving the space as far as that pass got. The order matters: rule passes need the
		/// sequences that CloseResource and ProcessMenu build, and BatchBuildTemplate needs the
		/// classes the rule passes leave.
		/// </summary>
		internal static int PrintDockingPane(DeploymentScope space)
		{
			if (ConnectActivity(space) != 1)
			{
				return -4;
			}
			if (ListDatabase(space) != 1)
			{
				return -4;
			}
			if (PrintActivity(space) != 1)
			{
				return -4;
			}
			if (CloseResource(space) != 1)
			{
				return -4;
			}
			if (ProcessMenu(space) != 1)
			{
				return -4;
			}
			if (PrintServer(space) != 1)
			{
				return -4;
			}
			// These three rule passes run only after the seven in PrintServer have rewritten
			// classes across every sequence.
			if (ChangeNode(space, FileQueue.activeUrl) != 1)
			{
				return -4;
			}
			if (ChangeNode(space, FileQueue.namesCount) != 1)
			{
				return -4;
			}
			if (ChangeNode(space, FileQueue.nextWindow) != 1)
			{
				return -4;
			}
			// Levels are raised only from the final classes, so this must follow every rule pass.
			if (BatchBuildTemplate(space) != 1)
			{
				return -4;
			}
			if (DisconnectSymbol(space) != 1)
			{
				return -4;
			}
			// Runs last because it permutes the entries' NavigateConnection values by the final
			// levels.
			if (DeployActivity(space) != 1)
			{
				return -4;
			}
			return 1;
		}

		/// <summary>
		/// Runs one rule from the table over every sequence in the chain built by ProcessMenu,
		/// through a single PathService that is refilled for each sequence. space.ToggleForm ends
		/// as 1 if the rule reported 1 for any sequence.
		/// </summary>
		private static int ChangeNode(DeploymentScope space, FileQueue function)
		{
			ViewQueue viewQueue = addressInstance[(int)function];
			PathService fastShapeInfo = new PathService();
			// Cleared first so the flag reflects only this pass.
			space.ToggleForm = 0;
			int result = 1;
			// With an empty chain the loop does not run, result stays 1, and the method still
			// records its step and returns 1.
			for (AspectManager aspectManager = space.BuildConnection; aspectManager != null; aspectManager = aspectManager.BuildActivity)
			{
				// Copies the sequence's entries, their count, its two boundary classes and its
				// level into the PathService that the rule reads.
				fastShapeInfo.ChangeNode = aspectManager.AllocateReference;
				fastShapeInfo.PrintServer = aspectManager.ListDatabase;
				fastShapeInfo.ConnectActivity = aspectManager.TestStub;
				fastShapeInfo.ProcessLine = aspectManager.ToggleForm;
				fastShapeInfo.BuildActivity = aspectManager.AllocateResource;
				result = viewQueue.PrintDockingPane(fastShapeInfo);
				if (result == 1)
				{
					space.ToggleForm = 1;
				}
				else if (result == -1)
				{
					// A result of -1 stops the walk; the remaining sequences are not visited and
					// the method returns 0.
					break;
				}
			}
			// Records which rule ran last; the recorded value is set even when the walk stopped
			// early.
			switch (function)
			{
			case FileQueue.addressInstance:
				space.TestStub = TreeNodeToken.activeUrl;
				break;
			case FileQueue.queryHeader:
				space.TestStub = TreeNodeToken.namesCount;
				break;
			case FileQueue.currentCategory:
				space.TestStub = TreeNodeToken.nextWindow;
				break;
			case FileQueue.urlHandle:
				space.TestStub = TreeNodeToken.variableCount;
				break;
			case FileQueue.lockHeader:
				space.TestStub = TreeNodeToken.timerSet;
				break;
			case FileQueue.parentManager:
				space.TestStub = TreeNodeToken.queryList;
				break;
			case FileQueue.logHandle:
				space.TestStub = TreeNodeToken.uriToken;
				break;
			case FileQueue.activeUrl:
				space.TestStub = TreeNodeToken.pathPosition;
				break;
			case FileQueue.namesCount:
				space.TestStub = TreeNodeToken.variableCollection;
				break;
			case FileQueue.nextWindow:
				space.TestStub = TreeNodeToken.namesToken;
				break;
			}
			if (result != -1)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Runs the first seven table rules across all sequences in table order; each rule sees the
		/// classes left by the one before it.
		/// </summary>
		private static int PrintServer(DeploymentScope space)
		{
			if (ChangeNode(space, FileQueue.addressInstance) != 1)
			{
				return -4;
			}
			if (ChangeNode(space, FileQueue.queryHeader) != 1)
			{
				return -4;
			}
			if (ChangeNode(space, FileQueue.currentCategory) != 1)
			{
				return -4;
			}
			if (ChangeNode(space, FileQueue.urlHandle) != 1)
			{
				return -4;
			}
			if (ChangeNode(space, FileQueue.lockHeader) != 1)
			{
				return -4;
			}
			if (ChangeNode(space, FileQueue.parentManager) != 1)
			{
				return -4;
			}
			if (ChangeNode(space, FileQueue.logHandle) != 1)
			{
				return -4;
			}
			return 1;
		}

		/// <summary>
		/// Chooses the base level: Pane.queryHeader forces 1; Pane.currentCategory looks for the
		/// first entry of class currentCategory, lockHeader or uriToken and sets 1 only for the
		/// last two. Any other value, or no such entry, leaves space.EnableMemory as the caller set
		/// it. It always returns 1.
		/// </summary>
		private static int ConnectActivity(DeploymentScope space)
		{
			if (space.AllocateReference == Pane.queryHeader)
			{
				space.EnableMemory = 1;
			}
			else if (space.AllocateReference == Pane.currentCategory)
			{
				int i = 0;
				while (i < space.NavigateConnection.Length)
				{
					PaneStream texture = space.NavigateConnection[i].ListDatabase;
					// An entry of class currentCategory ends the search and keeps the existing
					// base level.
					if (texture == PaneStream.currentCategory)
					{
						break;
					}
					if (texture == PaneStream.lockHeader || texture == PaneStream.uriToken)
					{
						space.EnableMemory = 1;
						break;
					}
					// Entries flagged ToggleForm open a nested range; the search skips from there
					// to just past its matching closer, so classes inside the range are not seen.
					if (!space.NavigateConnection[i].ToggleForm)
					{
						i++;
					}
					else
					{
						int end;
						// With no matching closer, the rest of the array lies inside the range and
						// the search stops without changing the level.
						if (!BuildActivity(i, space.NavigateConnection, out end))
						{
							break;
						}
						i = end + 1;
					}
				}
			}
			space.ToggleForm = 1;
			space.TestStub = TreeNodeToken.currentCategory;
			return 1;
		}

		/// <summary>
		/// Chooses the base level the same way as ConnectActivity, but scans only the first
		/// space.BatchBuildTemplate entries and does not skip nested ranges.
		/// </summary>
		private static int ProcessLine(DeploymentScope space)
		{
			if (space.AllocateReference == Pane.queryHeader)
			{
				space.EnableMemory = 1;
			}
			else if (space.AllocateReference == Pane.currentCategory)
			{
				VectorConverter[] navigateConnection = space.NavigateConnection;
				int batchBuildTemplate = space.BatchBuildTemplate;
				for (int i = 0; i < batchBuildTemplate; i++)
				{
					PaneStream texture = navigateConnection[i].ListDatabase;
					if (texture == PaneStream.currentCategory)
					{
						break;
					}
					if (texture == PaneStream.lockHeader || texture == PaneStream.uriToken)
					{
						space.EnableMemory = 1;
						break;
					}
				}
			}
			space.ToggleForm = 1;
			space.TestStub = TreeNodeToken.currentCategory;
			return 1;
		}

		/// <summary>
		/// Finds the closer matching the opener at addressInstance by depth counting: later openers
		/// add one and currentQuery entries subtract one. For an opener at 2 with an opener at 3
		/// and closers at 5 and 7, depth goes 2, 1, 0, so it returns true with 7. Returns false
		/// with -1 when depth never reaches 0.
		/// </summary>
		private static bool BuildActivity(int addressInstance, VectorConverter[] queryHeader, out int currentCategory)
		{
			currentCategory = -1;
			int depth = 1;
			for (int i = addressInstance + 1; i < queryHeader.Length; i++)
			{
				if (queryHeader[i].ListDatabase == PaneStream.currentQuery)
				{
					depth--;
					if (depth == 0)
					{
						currentCategory = i;
						return true;
					}
				}
				else if (queryHeader[i].ToggleForm)
				{
					depth++;
				}
			}
			return false;
		}

		/// <summary>
		/// Walks backwards from just before queryHeader down to currentCategory and returns true
		/// when a push entry (managerCount, nodeToken, sessionPosition or windowLength) is left
		/// unmatched. Each namesToken met on the way cancels one earlier push. With pushes at 0 and
		/// 1, a namesToken at 2 and queryHeader 3, depth goes 2, 1, 0 and the result is true.
		/// </summary>
		private static bool DisconnectCommand(VectorConverter[] addressInstance, int queryHeader, int currentCategory)
		{
			int depth = 1;
			int i = queryHeader;
			while (i > currentCategory)
			{
				i--;
				PaneStream texture = addressInstance[i].ListDatabase;
				if (texture == PaneStream.namesToken)
				{
					depth++;
				}
				else
				{
					switch (texture)
					{
					case PaneStream.managerCount:
					case PaneStream.nodeToken:
					case PaneStream.sessionPosition:
					case PaneStream.windowLength:
						depth--;
						if (depth == 0)
						{
							return true;
						}
						break;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Assigns levels from push and pop entries with a stack of (level, override) pairs,
		/// without isolate handling. A push is ignored when the next level would pass the cap; a
		/// namesToken pops only when DisconnectCommand finds an earlier unmatched push. Every other
		/// entry takes the current level, and its class is replaced under an override.
		/// </summary>
		private static int DisconnectPlugin(DeploymentScope space)
		{
			space.ToggleForm = 0;
			int level = space.EnableMemory;
			// Starts with the base level and DirectoryLoader.addressInstance, which the default
			// case treats as no override.
			DirectoryLoader directoryLoader = DirectoryLoader.addressInstance;
			OutlineService stack = new OutlineService();
			for (int i = 0; i < space.NavigateConnection.Length; i++)
			{
				VectorConverter qualifiedEntry = space.NavigateConnection[i];
				BookmarkQueue nodeToken;
				int nextLevel;
				switch (qualifiedEntry.ListDatabase)
				{
				case PaneStream.nodeToken:
					// FormatConfig gives the next odd level; -1 means the cap is passed and the
					// push is ignored.
					nextLevel = FormatConfig(space, level);
					if (nextLevel == -1)
					{
						break;
					}
					// The level and override in force before the push are saved, so a matching pop
					// can restore them.
					nodeToken = stack.ExtractWindow(level, directoryLoader);
					stack.PrintDockingPane(space, nodeToken);
					level = nextLevel;
					directoryLoader = DirectoryLoader.addressInstance;
					break;
				case PaneStream.managerCount:
					nextLevel = LoadToolbox(space, level);
					if (nextLevel == -1)
					{
						break;
					}
					nodeToken = stack.ExtractWindow(level, directoryLoader);
					stack.PrintDockingPane(space, nodeToken);
					level = nextLevel;
					directoryLoader = DirectoryLoader.addressInstance;
					break;
				case PaneStream.windowLength:
					nextLevel = FormatConfig(space, level);
					if (nextLevel == -1)
					{
						break;
					}
					nodeToken = stack.ExtractWindow(level, directoryLoader);
					stack.PrintDockingPane(space, nodeToken);
					level = nextLevel;
					// Under windowLength, later entries are rewritten to lockHeader; under
					// sessionPosition (next case), to currentCategory.
					directoryLoader = DirectoryLoader.currentCategory;
					break;
				case PaneStream.sessionPosition:
					nextLevel = LoadToolbox(space, level);
					if (nextLevel == -1)
					{
						break;
					}
					nodeToken = stack.ExtractWindow(level, directoryLoader);
					stack.PrintDockingPane(space, nodeToken);
					level = nextLevel;
					directoryLoader = DirectoryLoader.queryHeader;
					break;
				case PaneStream.namesToken:
					// A pop with no matching earlier push leaves the stack as it is.
					if (!DisconnectCommand(space.NavigateConnection, i, 0))
					{
						break;
					}
					nodeToken = stack.ChangeNode();
					level = nodeToken.JoinPlugin;
					directoryLoader = nodeToken.PrintDockingPane;
					break;
				case PaneStream.variableCount:
					// variableCount entries take the base level, not the current one.
					qualifiedEntry.EnableMemory = space.EnableMemory;
					space.ToggleForm = 1;
					break;
				case PaneStream.variableCollection:
					break;
				default:
					// Entries of any class not listed above take the current level.
					qualifiedEntry.EnableMemory = level;
					if (directoryLoader == DirectoryLoader.currentCategory)
					{
						qualifiedEntry.ListDatabase = PaneStream.lockHeader;
						qualifiedEntry.TestStub = false;
					}
					else if (directoryLoader == DirectoryLoader.queryHeader)
					{
						qualifiedEntry.ListDatabase = PaneStream.currentCategory;
						qualifiedEntry.TestStub = false;
					}
					space.ToggleForm = 1;
					break;
				}
			}
			space.TestStub = TreeNodeToken.urlHandle;
			return 1;
		}

		/// <summary>
		/// Main level pass, with isolates and overflow counting. The stack starts with the base
		/// level; pushes add the next odd or even level, and isolate initiators take the outer
		/// level and push an entry flagged as isolate. currentQuery closes back to the last
		/// isolate, and namesToken pops one non-isolate entry. Pushes past the cap are counted
		/// instead, so their pops can cancel them. It always returns 1.
		/// </summary>
		private static int ListDatabase(DeploymentScope space)
		{
			space.ToggleForm = 0;
			OutlineService stack = new OutlineService();
			BookmarkQueue nodeToken = stack.JoinPlugin(space.EnableMemory, DirectoryLoader.addressInstance, false);
			stack.PrintDockingPane(space, nodeToken);
			// overflowIsolates counts isolate initiators refused at the cap; while it is non-zero,
			// push and pop entries change nothing. overflowEmbeddings counts refused pushes;
			// validIsolates counts isolates still on the stack.
			int overflowIsolates = 0;
			int overflowEmbeddings = 0;
			int validIsolates = 0;
			int nextLevel;
			for (int i = 0; i < space.NavigateConnection.Length; i++)
			{
				PaneStream texture = space.NavigateConnection[i].ListDatabase;
				switch (texture)
				{
				case PaneStream.nodeToken:
					nodeToken = stack.PrintServer();
					nextLevel = FormatConfig(space, nodeToken.JoinPlugin);
					// A push is accepted only when the level fits and nothing has overflowed; once
					// an overflow is counted, later pushes are counted as well, even ones that
					// would fit.
					if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
					{
						nodeToken = stack.JoinPlugin(nextLevel, DirectoryLoader.addressInstance, false);
						stack.PrintDockingPane(space, nodeToken);
					}
					else if (overflowIsolates == 0)
					{
						// Refused pushes are counted only outside an overflowed isolate, so the
						// later pops there do not consume them.
						overflowEmbeddings++;
					}
					break;
				case PaneStream.managerCount:
					nodeToken = stack.PrintServer();
					nextLevel = LoadToolbox(space, nodeToken.JoinPlugin);
					if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
					{
						nodeToken = stack.JoinPlugin(nextLevel, DirectoryLoader.addressInstance, false);
						stack.PrintDockingPane(space, nodeToken);
					}
					else if (overflowIsolates == 0)
					{
						overflowEmbeddings++;
					}
					break;
				case PaneStream.windowLength:
					nodeToken = stack.PrintServer();
					nextLevel = FormatConfig(space, nodeToken.JoinPlugin);
					if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
					{
						// This override makes default entries below it become lockHeader until it
						// is popped; sessionPosition's override makes them currentCategory.
						nodeToken = stack.JoinPlugin(nextLevel, DirectoryLoader.currentCategory, false);
						stack.PrintDockingPane(space, nodeToken);
					}
					else if (overflowIsolates == 0)
					{
						overflowEmbeddings++;
					}
					break;
				case PaneStream.sessionPosition:
					nodeToken = stack.PrintServer();
					nextLevel = LoadToolbox(space, nodeToken.JoinPlugin);
					if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
					{
						nodeToken = stack.JoinPlugin(nextLevel, DirectoryLoader.queryHeader, false);
						stack.PrintDockingPane(space, nodeToken);
					}
					else if (overflowIsolates == 0)
					{
						overflowEmbeddings++;
					}
					break;
				// Isolate initiators take the level of the current entry, not the new one.
				case PaneStream.idPosition:
					nodeToken = stack.PrintServer();
					space.NavigateConnection[i].EnableMemory = nodeToken.JoinPlugin;
					if (nodeToken.PrintDockingPane != DirectoryLoader.addressInstance)
					{
						// Under an override the initiator's own class is replaced too: the
						// override that the sessionPosition case uses gives currentCategory, and
						// any other override gives lockHeader.
						space.NavigateConnection[i].ListDatabase = ((nodeToken.PrintDockingPane == DirectoryLoader.queryHeader) ? PaneStream.currentCategory : PaneStream.lockHeader);
					}
					space.ToggleForm = 1;
					// idPosition opens an odd level and lockInitialized an even one.
					nextLevel = FormatConfig(space, nodeToken.JoinPlugin);
					if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
					{
						validIsolates++;
						nodeToken = stack.JoinPlugin(nextLevel, DirectoryLoader.addressInstance, true);
						stack.PrintDockingPane(space, nodeToken);
					}
					else
					{
						// A refused isolate is counted whatever the embedding count is.
						overflowIsolates++;
					}
					break;
				case PaneStream.lockInitialized:
					nodeToken = stack.PrintServer();
					space.NavigateConnection[i].EnableMemory = nodeToken.JoinPlugin;
					if (nodeToken.PrintDockingPane != DirectoryLoader.addressInstance)
					{
						space.NavigateConnection[i].ListDatabase = ((nodeToken.PrintDockingPane == DirectoryLoader.queryHeader) ? PaneStream.currentCategory : PaneStream.lockHeader);
					}
					space.ToggleForm = 1;
					nextLevel = LoadToolbox(space, nodeToken.JoinPlugin);
					if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
					{
						validIsolates++;
						nodeToken = stack.JoinPlugin(nextLevel, DirectoryLoader.addressInstance, true);
						stack.PrintDockingPane(space, nodeToken);
					}
					else
					{
						overflowIsolates++;
					}
					break;
				case PaneStream.currentPropStore:
				{
					int end;
					int strongType;
					// The class of currentPropStore is chosen by the first strong entry up to its
					// closer, or to the end when there is none: ShowAspect returning 1 selects an
					// odd level, anything else an even one.
					if (BuildActivity(i, space.NavigateConnection, out end))
					{
						strongType = ShowAspect(space.NavigateConnection, i + 1, end);
					}
					else
					{
						strongType = ShowAspect(space.NavigateConnection, i + 1, space.NavigateConnection.Length);
					}
					nodeToken = stack.PrintServer();
					space.NavigateConnection[i].EnableMemory = nodeToken.JoinPlugin;
					if (nodeToken.PrintDockingPane != DirectoryLoader.addressInstance)
					{
						space.NavigateConnection[i].ListDatabase = ((nodeToken.PrintDockingPane == DirectoryLoader.queryHeader) ? PaneStream.currentCategory : PaneStream.lockHeader);
					}
					space.ToggleForm = 1;
					if (strongType == 1)
					{
						nextLevel = FormatConfig(space, nodeToken.JoinPlugin);
					}
					else
					{
						nextLevel = LoadToolbox(space, nodeToken.JoinPlugin);
					}
					if (nextLevel != -1 && overflowIsolates == 0 && overflowEmbeddings == 0)
					{
						validIsolates++;
						nodeToken = stack.JoinPlugin(nextLevel, DirectoryLoader.addressInstance, true);
						stack.PrintDockingPane(space, nodeToken);
					}
					else
					{
						overflowIsolates++;
					}
					break;
				}
				case PaneStream.currentQuery:
					// A closer that matches a refused isolate only decrements the count.
					if (overflowIsolates > 0)
					{
						overflowIsolates--;
					}
					else if (validIsolates != 0)
					{
						// Closing an isolate cancels any pushes refused inside it.
						overflowEmbeddings = 0;
						bool searching = true;
						// Pops every non-isolate entry above the nearest isolate entry; the pop
						// after the loop then removes the isolate entry itself.
						while (searching)
						{
							nodeToken = stack.PrintServer();
							if (!nodeToken.ChangeNode)
							{
								nodeToken = stack.ChangeNode();
							}
							else
							{
								searching = false;
							}
						}
						nodeToken = stack.ChangeNode();
						validIsolates--;
					}
					// The closer takes the level of the entry left on top, which is the isolate's
					// outer level.
					nodeToken = stack.PrintServer();
					space.NavigateConnection[i].EnableMemory = nodeToken.JoinPlugin;
					if (nodeToken.PrintDockingPane != DirectoryLoader.addressInstance)
					{
						space.NavigateConnection[i].ListDatabase = ((nodeToken.PrintDockingPane == DirectoryLoader.queryHeader) ? PaneStream.currentCategory : PaneStream.lockHeader);
					}
					space.ToggleForm = 1;
					break;
				case PaneStream.namesToken:
					if (overflowIsolates <= 0)
					{
						if (overflowEmbeddings > 0)
						{
							overflowEmbeddings--;
						}
						else
						{
							nodeToken = stack.PrintServer();
							// A pop never removes an isolate entry and never the last remaining
							// entry, so the base entry survives unmatched pops.
							if (!nodeToken.ChangeNode && stack.DetachQueue >= 2)
							{
								nodeToken = stack.ChangeNode();
							}
						}
					}
					break;
				case PaneStream.variableCollection:
					// Only codes 8204 and 8205 copy the previous entry's level; other
					// variableCollection entries keep theirs, and PrintActivity later removes
					// them.
					if (i > 0 && (space.NavigateConnection[i].DisconnectPlugin == 8204 || space.NavigateConnection[i].DisconnectPlugin == 8205))
					{
						space.NavigateConnection[i].EnableMemory = space.NavigateConnection[i - 1].EnableMemory;
					}
					break;
				case PaneStream.variableCount:
					// variableCount entries take the base level, whatever the stack holds.
					space.NavigateConnection[i].EnableMemory = space.EnableMemory;
					space.ToggleForm = 1;
					break;
				// Ordinary entries take the top entry's level; an override rewrites their class
				// and clears TestStub.
				default:
					nodeToken = stack.PrintServer();
					space.NavigateConnection[i].EnableMemory = nodeToken.JoinPlugin;
					if (nodeToken.PrintDockingPane == DirectoryLoader.currentCategory)
					{
						space.NavigateConnection[i].ListDatabase = PaneStream.lockHeader;
						space.NavigateConnection[i].TestStub = false;
					}
					else if (nodeToken.PrintDockingPane == DirectoryLoader.queryHeader)
					{
						space.NavigateConnection[i].ListDatabase = PaneStream.currentCategory;
						space.NavigateConnection[i].TestStub = false;
					}
					space.ToggleForm = 1;
					break;
				}
			}
			space.TestStub = TreeNodeToken.urlHandle;
			return 1;
		}

		/// <summary>
		/// Marks entries as removed by setting their level to -1: all push and pop classes, and
		/// variableCollection entries other than codes 8204 and 8205. Every removed entry,
		/// including ones removed earlier, also gets -1 in NavigateConnection and CloseResource.
		/// </summary>
		private static int PrintActivity(DeploymentScope space)
		{
			space.ToggleForm = 0;
			for (int i = 0; i < space.NavigateConnection.Length; i++)
			{
				PaneStream texture = space.NavigateConnection[i].ListDatabase;
				if (texture != PaneStream.variableCollection)
				{
					if (texture == PaneStream.namesToken || texture == PaneStream.managerCount || texture == PaneStream.sessionPosition || texture == PaneStream.nodeToken || texture == PaneStream.windowLength)
					{
						space.NavigateConnection[i].EnableMemory = -1;
						space.ToggleForm = 1;
					}
				}
				else if (space.NavigateConnection[i].DisconnectPlugin != 8204 && space.NavigateConnection[i].DisconnectPlugin != 8205)
				{
					space.NavigateConnection[i].EnableMemory = -1;
					space.ToggleForm = 1;
				}
				if (space.NavigateConnection[i].EnableMemory == -1)
				{
					space.NavigateConnection[i].NavigateConnection = -1;
					space.NavigateConnection[i].CloseResource = -1;
				}
			}
			space.TestStub = TreeNodeToken.lockHeader;
			return 1;
		}

		/// <summary>
		/// Looks for the resolver's opener whose code equals the closing code queryHeader, trying
		/// positions 1 to 63. On a match it adds a DeviceSettings pair of the opener's JoinPlugin
		/// and the closer's index currentCategory, then passes the position to space.JoinPlugin. It
		/// returns 0 when the resolver reports no entry at a position or nothing matches.
		/// </summary>
		private static int TestStub(ConditionResolver space, ViewCollection addressInstance, int queryHeader, int currentCategory)
		{
			BitmapInvoker editingEffect = null;
			for (int i = 1; i <= 63; i++)
			{
				if (space.PrintDockingPane(ref editingEffect, i) == 0)
				{
					return 0;
				}
				// Codes 9002 and 12297 are treated as matching each other in both directions, as
				// well as each matching itself.
				if (editingEffect.ExtractWindow == queryHeader || (editingEffect.ExtractWindow == 9002 && queryHeader == 12297) || (editingEffect.ExtractWindow == 12297 && queryHeader == 9002))
				{
					DeviceSettings guardProtect = new DeviceSettings(editingEffect.JoinPlugin, currentCategory);
					addressInstance.DetachQueue(guardProtect);
					space.JoinPlugin(i);
					return 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Rule that pairs bracket entries within one sequence. Entries of class urlHandle whose
		/// AllocateReference is not BookmarkOptions.currentCategory are openers when it is
		/// BookmarkOptions.addressInstance, otherwise closers. Openers are stored in the resolver
		/// with their index; closers are matched through TestStub. Returns 1 only when the pairs
		/// are then processed.
		/// </summary>
		private static int ToggleForm(PathService addressInstance)
		{
			ConditionResolver resolver = new ConditionResolver();
			ViewCollection pairs = new ViewCollection();
			VectorConverter[] entries = addressInstance.ChangeNode;
			int last = addressInstance.PrintServer - 1;
			for (int i = 0; i <= last; i++)
			{
				if (entries[i].AllocateReference != BookmarkOptions.currentCategory && entries[i].ListDatabase == PaneStream.urlHandle)
				{
					if (entries[i].AllocateReference == BookmarkOptions.addressInstance)
					{
						// When the resolver refuses an opener the rule stops at once and no pair
						// found so far is processed.
						if (resolver.ExtractWindow(entries[i].AllocateResource, i) == 0)
						{
							return 0;
						}
					}
					else
					{
						// A closer that finds no opener is skipped, and the scan continues.
						TestStub(resolver, pairs, entries[i].DisconnectPlugin, i);
					}
				}
			}
			// When pairs.JoinPlugin is set, nothing is processed and the rule reports 0.
			if (pairs.JoinPlugin)
			{
				return 0;
			}
			// The three calls run in this order, and only the middle one receives the sequence.
			pairs.PrintDockingPane();
			pairs.ChangeNode(addressInstance);
			pairs.ExtractWindow();
			return 1;
		}

		/// <summary>
		/// Rule for entries that BuildConnection accepts. An entry becomes currentCategory when the
		/// nearest strong class on both sides is currentCategory, with the sequence's boundary
		/// classes standing in when a side has none. Otherwise it becomes lockHeader when both
		/// sides give lockHeader or an entry flagged TestStub. Entries matching neither are left
		/// for AllocateReference.
		/// </summary>
		private static int AllocateResource(PathService addressInstance)
		{
			int result = 0;
			VectorConverter[] entries = addressInstance.ChangeNode;
			int first = 0;
			int last = addressInstance.PrintServer - 1;
			for (int i = first; i <= last; i++)
			{
				if (BuildConnection(entries[i].ListDatabase))
				{
					// CopyToolbar receives last as its bound and i as the position, so it searches
					// forward to the end of the sequence.
					if (RegisterCondition(entries, first, i, addressInstance.ProcessLine) && CopyToolbar(entries, last, i, addressInstance.BuildActivity))
					{
						entries[i].ListDatabase = PaneStream.currentCategory;
						result = 1;
					}
					else if (RebuildIcon(entries, first, i, addressInstance.ProcessLine) && EnablePartition(entries, last, i, addressInstance.BuildActivity))
					{
						// This test runs only when the currentCategory test failed, so
						// currentCategory takes precedence when both could apply.
						entries[i].ListDatabase = PaneStream.lockHeader;
						result = 1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Rule that resolves every remaining entry accepted by BuildConnection from the parity of
		/// its own level: level 2 gives currentCategory and level 3 gives lockHeader.
		/// </summary>
		private static int AllocateReference(PathService addressInstance)
		{
			int result = 0;
			VectorConverter[] entries = addressInstance.ChangeNode;
			int first = 0;
			int last = addressInstance.PrintServer - 1;
			for (int i = first; i <= last; i++)
			{
				if (BuildConnection(entries[i].ListDatabase))
				{
					if (entries[i].EnableMemory % 2 == 0)
					{
						entries[i].ListDatabase = PaneStream.currentCategory;
					}
					else
					{
						entries[i].ListDatabase = PaneStream.lockHeader;
					}
					result = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Rule that changes nothing and reports 1.
		/// </summary>
		private static int EnableMemory(PathService addressInstance)
		{
			return 1;
		}

		/// <summary>
		/// Raises each kept entry's level from its final class. An odd level rises by 1 for
		/// currentCategory or TestStub; an even level rises by 1 for lockHeader, or else by 2 for
		/// TestStub. For example 1 gives 2, while 0 gives 1 for lockHeader and 2 for TestStub.
		/// Removed entries keep -1.
		/// </summary>
		private static int BatchBuildTemplate(DeploymentScope space)
		{
			space.ToggleForm = 0;
			for (int i = 0; i < space.NavigateConnection.Length; i++)
			{
				if (space.NavigateConnection[i].EnableMemory != -1)
				{
					if (space.NavigateConnection[i].EnableMemory % 2 == 1)
					{
						if (space.NavigateConnection[i].ListDatabase == PaneStream.currentCategory || space.NavigateConnection[i].TestStub)
						{
							space.NavigateConnection[i].EnableMemory++;
							space.ToggleForm = 1;
						}
					}
					else if (space.NavigateConnection[i].ListDatabase == PaneStream.lockHeader)
					{
						// On even levels lockHeader is checked before TestStub, so a lockHeader
						// entry with the flag rises by 1, not 2.
						space.NavigateConnection[i].EnableMemory++;
						space.ToggleForm = 1;
					}
					else if (space.NavigateConnection[i].TestStub)
					{
						space.NavigateConnection[i].EnableMemory += 2;
						space.ToggleForm = 1;
					}
				}
			}
			space.TestStub = TreeNodeToken.managerCount;
			return 1;
		}

		/// <summary>
		/// Flattens each sequence's chain of segments into one entry array stored in
		/// AllocateReference, with the total count in ListDatabase. It returns 0 at the first
		/// sequence whose count is 0, leaving that sequence and all later ones without an array.
		/// </summary>
		private static int NavigateConnection(AspectManager addressInstance)
		{
			if (addressInstance == null)
			{
				return 1;
			}
			for (AspectManager aspectManager = addressInstance; aspectManager != null; aspectManager = aspectManager.BuildActivity)
			{
				int count = 0;
				// The count is the sum of the segments' AllocateReference lengths; the copy below
				// must produce the same number of entries or the array is over- or under-filled.
				for (ToolboxInfo item = aspectManager.DisconnectCommand; item != null; item = item.ExtractWindow)
				{
					count += item.JoinPlugin.AllocateReference;
				}
				aspectManager.ListDatabase = count;
				if (count == 0)
				{
					return 0;
				}
				VectorConverter[] entries = new VectorConverter[count];
				ToolboxInfo toolboxInfo = aspectManager.DisconnectCommand;
				int index = 0;
				while (toolboxInfo != null)
				{
					ComponentSettings queryList = toolboxInfo.JoinPlugin;
					// Each segment contributes its inclusive range PrintActivity to ToggleForm of
					// the shared ListDatabase array, in chain order.
					for (int j = queryList.PrintActivity; j <= queryList.ToggleForm; j++)
					{
						entries[index] = queryList.ListDatabase[j];
						index++;
					}
					toolboxInfo = toolboxInfo.ExtractWindow;
				}
				aspectManager.AllocateReference = entries;
			}
			return 1;
		}

		/// <summary>
		/// Cuts the entries into consecutive segments with UpdateDisk, numbers them from 1 and
		/// appends them to space.CloseResource. A segment made only of removed entries is skipped,
		/// but its number is still used up. Each segment then gets a copy of its entries, and
		/// SortWindow sets its boundary classes.
		/// </summary>
		private static int CloseResource(DeploymentScope space)
		{
			space.ToggleForm = 0;
			int sequence = 1;
			bool finished = false;
			int start = 0;
			int next = 0;
			while (!finished)
			{
				int level;
				int length;
				// Each call consumes entries from start until the level changes or a flagged entry
				// is passed, and reports where the next segment begins.
				finished = UpdateDisk(space.NavigateConnection, start, space.NavigateConnection.Length - 1, out next, out level, out length);
				if (level != -1)
				{
					ComponentSettings queryList;
					// On the last segment next is -1, so the array's last index is used as the
					// segment's end instead of next - 1.
					if (finished)
					{
						queryList = DeleteXmlFile(sequence, space.NavigateConnection, start, space.NavigateConnection.Length - 1, level, length);
					}
					else
					{
						queryList = DeleteXmlFile(sequence, space.NavigateConnection, start, next - 1, level, length);
					}
					if (queryList == null)
					{
						return 0;
					}
					QuoteNode(space, queryList);
				}
				if (!finished)
				{
					// The next segment starts where UpdateDisk stopped, so no entry is skipped or
					// counted twice.
					start = next;
					sequence++;
				}
			}
			// A result other than 1 is returned at once, so SortWindow does not run and the step
			// is not recorded.
			int result = Allocate(space.CloseResource);
			if (result != 1)
			{
				return result;
			}
			SortWindow(space);
			space.ToggleForm = 1;
			space.TestStub = TreeNodeToken.parentManager;
			return 1;
		}

		/// <summary>
		/// Groups segments into sequences in a single pass over the segment list. Each unassigned
		/// segment starts a new numbered AspectManager. If it is flagged as ending with an opener,
		/// later unassigned segments at the same level that start with a closer are chained to it.
		/// NavigateConnection and ClearDisk then fill in each sequence's entries and boundary
		/// classes.
		/// </summary>
		private static int ProcessMenu(DeploymentScope space)
		{
			space.ToggleForm = 0;
			int count = 0;
			ComponentSettings guardProtect = space.CloseResource;
			while (guardProtect != null)
			{
				// Segments already chained to an earlier sequence are passed over here, so each
				// segment belongs to exactly one sequence.
				if (guardProtect.BatchBuildTemplate == 0)
				{
					count++;
					// The sequence number count is also written into the segment, which marks it
					// as taken.
					AspectManager aspectManager = new AspectManager(count, guardProtect);
					ViewMemory(space, aspectManager);
					guardProtect.BatchBuildTemplate = count;
					if (guardProtect.AllocateResource.ToggleForm)
					{
						ComponentSettings queryList = guardProtect;
						int level = guardProtect.NavigateConnection;
						while (queryList.DisconnectPlugin != null)
						{
							queryList = queryList.DisconnectPlugin;
							// A candidate must be unassigned, at the same level, and start
							// (ignoring removed entries) with currentQuery.
							if (queryList.BatchBuildTemplate == 0 && queryList.NavigateConnection == level && ResolveControl(queryList) == PaneStream.currentQuery)
							{
								ToolboxInfo extractWindow = new ToolboxInfo();
								queryList.BatchBuildTemplate = count;
								extractWindow.JoinPlugin = queryList;
								DisposeXmlFile(aspectManager, extractWindow);
								// The chain ends at the first attached segment that is not
								// flagged; a flagged one makes the search continue for its own
								// closer.
								if (!queryList.AllocateResource.ToggleForm)
								{
									break;
								}
							}
						}
					}
				}
				guardProtect = guardProtect.DisconnectPlugin;
			}
			NavigateConnection(space.BuildConnection);
			ClearDisk(space);
			space.ToggleForm = 1;
			space.TestStub = TreeNodeToken.logHandle;
			return 1;
		}

		/// <summary>
		/// Returns true for urlHandle, queryList, timerSet and variableCount, and for the four
		/// classes accepted by TestAssistant; the neutral rules treat these eight classes alike.
		/// </summary>
		private static bool BuildConnection(PaneStream addressInstance)
		{
			if (addressInstance != PaneStream.urlHandle && addressInstance != PaneStream.queryList && addressInstance != PaneStream.timerSet && addressInstance != PaneStream.variableCount)
			{
				return TestAssistant(addressInstance);
			}
			return true;
		}

		/// <summary>
		/// Searches backwards from just before currentCategory down to queryHeader for class
		/// urlHandle, skipping removed entries only. It is false at the first kept entry of another
		/// class, at the range start, or when currentCategory equals queryHeader.
		/// </summary>
		private static bool ReduceMenu(VectorConverter[] addressInstance, int queryHeader, int currentCategory, PaneStream urlHandle)
		{
			if (currentCategory == queryHeader)
			{
				return false;
			}
			for (int i = currentCategory - 1; i >= queryHeader; i--)
			{
				if (addressInstance[i].ListDatabase == urlHandle)
				{
					return true;
				}
				if (addressInstance[i].EnableMemory != -1)
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Forward mirror of ReduceMenu: queryHeader is the upper bound and the search runs from
		/// just after currentCategory up to it.
		/// </summary>
		private static bool ReplaceMenuItem(VectorConverter[] addressInstance, int queryHeader, int currentCategory, PaneStream urlHandle)
		{
			if (currentCategory == queryHeader)
			{
				return false;
			}
			for (int i = currentCategory + 1; i <= queryHeader; i++)
			{
				if (addressInstance[i].ListDatabase == urlHandle)
				{
					return true;
				}
				if (addressInstance[i].EnableMemory != -1)
				{
					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Rule giving each pathPosition entry the class of the previous kept entry, or the
		/// sequence's start class (ProcessLine) when none precedes it. The entry is flagged
		/// TestStub when that class is namesCount or parentManager.
		/// </summary>
		private static int LoadImage(PathService addressInstance)
		{
			int result = 0;
			PaneStream texture = addressInstance.ProcessLine;
			VectorConverter[] entries = addressInstance.ChangeNode;
			int count = addressInstance.PrintServer;
			for (int i = 0; i < count; i++)
			{
				if (entries[i].ListDatabase == PaneStream.pathPosition)
				{
					entries[i].ListDatabase = texture;
					// texture is not updated by a replaced entry, so a run of pathPosition entries
					// all take the same class from before the run.
					if (texture == PaneStream.namesCount || texture == PaneStream.parentManager)
					{
						entries[i].TestStub = true;
					}
					result = 1;
				}
				else if (entries[i].EnableMemory != -1)
				{
					// Removed entries do not change the class carried forward.
					texture = entries[i].ListDatabase;
				}
			}
			return result;
		}

		/// <summary>
		/// Rule turning parentManager into namesCount when the nearest earlier entry of class
		/// currentCategory, lockHeader or uriToken is uriToken. When there is none, the sequence's
		/// start class decides.
		/// </summary>
		private static int CheckDatabase(PathService addressInstance)
		{
			int result = 0;
			VectorConverter[] entries = addressInstance.ChangeNode;
			for (int i = addressInstance.PrintServer - 1; i >= 0; i--)
			{
				if (entries[i].ListDatabase == PaneStream.parentManager)
				{
					PaneStream texture = addressInstance.ProcessLine;
					// This backward search checks classes of removed entries as well.
					if (i > 0)
					{
						for (int j = i - 1; j >= 0; j--)
						{
							if (entries[j].ListDatabase == PaneStream.currentCategory || entries[j].ListDatabase == PaneStream.lockHeader || entries[j].ListDatabase == PaneStream.uriToken)
							{
								texture = entries[j].ListDatabase;
								break;
							}
						}
					}
					// Only uriToken causes a change; other nearest classes leave the entry as it
					// is.
					if (texture == PaneStream.uriToken)
					{
						entries[i].ListDatabase = PaneStream.namesCount;
						result = 1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Rule turning every uriToken into lockHeader and giving variableCollection entries with
		/// codes 8204 or 8205 the class of the entry before them.
		/// </summary>
		private static int OpenStream(PathService addressInstance)
		{
			int result = 0;
			VectorConverter[] entries = addressInstance.ChangeNode;
			int last = addressInstance.PrintServer - 1;
			for (int i = 0; i <= last; i++)
			{
				if (entries[i].ListDatabase == PaneStream.uriToken)
				{
					entries[i].ListDatabase = PaneStream.lockHeader;
					result = 1;
				}
				else if (entries[i].ListDatabase == PaneStream.variableCollection && i > 0 && (entries[i].DisconnectPlugin == 8204 || entries[i].DisconnectPlugin == 8205))
				{
					// The scan runs forward, so the copied class is the already rewritten one; an
					// entry after a uriToken gets lockHeader.
					entries[i].ListDatabase = entries[i - 1].ListDatabase;
					result = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Rule for single entries between two equal classes, ignoring removed entries in between:
		/// logHandle between two parentManager, or nextWindow between two parentManager or two
		/// namesCount, takes that class and is flagged TestStub.
		/// </summary>
		private static int CheckAssistant(PathService addressInstance)
		{
			int result = 0;
			VectorConverter[] entries = addressInstance.ChangeNode;
			int first = 0;
			int last = addressInstance.PrintServer - 1;
			for (int i = first; i <= last; i++)
			{
				if (entries[i].ListDatabase == PaneStream.logHandle)
				{
					if (ReduceMenu(entries, first, i, PaneStream.parentManager) && ReplaceMenuItem(entries, last, i, PaneStream.parentManager))
					{
						entries[i].ListDatabase = PaneStream.parentManager;
						entries[i].TestStub = true;
						result = 1;
					}
				}
				else if (entries[i].ListDatabase == PaneStream.nextWindow)
				{
					// For nextWindow the parentManager test is tried first, and namesCount only
					// when it fails.
					if (!ReduceMenu(entries, first, i, PaneStream.parentManager) || !ReplaceMenuItem(entries, last, i, PaneStream.parentManager))
					{
						if (ReduceMenu(entries, first, i, PaneStream.namesCount) && ReplaceMenuItem(entries, last, i, PaneStream.namesCount))
						{
							entries[i].ListDatabase = PaneStream.namesCount;
							entries[i].TestStub = true;
							result = 1;
						}
					}
					else
					{
						entries[i].ListDatabase = PaneStream.parentManager;
						entries[i].TestStub = true;
						result = 1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Rule that spreads parentManager over adjacent activeUrl entries on both sides, skipping
		/// removed entries and stopping at any other kept entry. Each changed entry is flagged
		/// TestStub.
		/// </summary>
		private static int QuoteImage(PathService addressInstance)
		{
			int result = 0;
			VectorConverter[] entries = addressInstance.ChangeNode;
			int first = 0;
			int last = addressInstance.PrintServer - 1;
			int i = 0;
			while (i <= last)
			{
				if (entries[i].ListDatabase == PaneStream.parentManager)
				{
					int j;
					if (i > 0)
					{
						for (j = i - 1; j >= first; j--)
						{
							if (entries[j].ListDatabase == PaneStream.activeUrl)
							{
								entries[j].ListDatabase = PaneStream.parentManager;
								entries[j].TestStub = true;
								result = 1;
							}
							else if (entries[j].EnableMemory != -1)
							{
								// Removed entries are passed over, so a run can continue across
								// them.
								break;
							}
						}
					}
					if (i < last)
					{
						for (j = i + 1; j <= last; j++)
						{
							if (entries[j].ListDatabase == PaneStream.activeUrl)
							{
								entries[j].ListDatabase = PaneStream.parentManager;
								entries[j].TestStub = true;
								result = 1;
							}
							else if (entries[j].EnableMemory != -1)
							{
								break;
							}
						}
						// The scan resumes at the entry that stopped the forward spread, which is
						// not re-examined as part of the run; this is last + 1 when the spread
						// reached the end.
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
		/// Rule folding logHandle, nextWindow and activeUrl into urlHandle, so the later neutral
		/// rules handle them alike.
		/// </summary>
		private static int ListSelection(PathService addressInstance)
		{
			int result = 0;
			VectorConverter[] entries = addressInstance.ChangeNode;
			int last = addressInstance.PrintServer - 1;
			for (int i = 0; i <= last; i++)
			{
				if (entries[i].ListDatabase == PaneStream.logHandle || entries[i].ListDatabase == PaneStream.nextWindow || entries[i].ListDatabase == PaneStream.activeUrl)
				{
					entries[i].ListDatabase = PaneStream.urlHandle;
					result = 1;
				}
			}
			return result;
		}

		/// <summary>
		/// Rule that, scanning from the end, turns parentManager into currentCategory when the
		/// nearest earlier currentCategory or lockHeader entry is currentCategory. When no earlier
		/// entry has either class, the sequence's start class decides; the change also clears
		/// TestStub.
		/// </summary>
		private static int ToggleXmlFile(PathService addressInstance)
		{
			int result = 0;
			VectorConverter[] entries = addressInstance.ChangeNode;
			int first = 0;
			for (int i = addressInstance.PrintServer - 1; i >= first; i--)
			{
				if (entries[i].ListDatabase == PaneStream.parentManager)
				{
					PaneStream texture = PaneStream.addressInstance;
					if (i == first)
					{
						texture = addressInstance.ProcessLine;
					}
					else
					{
						for (int j = i - 1; j >= first; j--)
						{
							texture = entries[j].ListDatabase;
							if (texture == PaneStream.currentCategory || texture == PaneStream.lockHeader)
							{
								break;
							}
							// Reaching the first entry without a match falls back to the start
							// class; a match at the first entry breaks before this test and is
							// kept.
							if (j == first)
							{
								texture = addressInstance.ProcessLine;
								break;
							}
						}
					}
					if (texture == PaneStream.currentCategory)
					{
						entries[i].ListDatabase = PaneStream.currentCategory;
						entries[i].TestStub = false;
						result = 1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Looks backwards from currentCategory to queryHeader for currentCategory, skipping
		/// removed entries and those accepted by BuildConnection. It is false at any other kept
		/// class; with nothing found, or at the boundary, it reports whether the fallback urlHandle
		/// is currentCategory.
		/// </summary>
		internal static bool RegisterCondition(VectorConverter[] addressInstance, int queryHeader, int currentCategory, PaneStream urlHandle)
		{
			if (currentCategory == queryHeader)
			{
				return urlHandle == PaneStream.currentCategory;
			}
			for (int i = currentCategory - 1; i >= queryHeader; i--)
			{
				if (addressInstance[i].ListDatabase == PaneStream.currentCategory)
				{
					return true;
				}
				// Kept entries of a class that BuildConnection accepts do not end the search.
				if (addressInstance[i].EnableMemory != -1 && !BuildConnection(addressInstance[i].ListDatabase))
				{
					return false;
				}
			}
			return urlHandle == PaneStream.currentCategory;
		}

		/// <summary>
		/// Forward mirror of RegisterCondition, with queryHeader as the upper bound and
		/// currentCategory the position.
		/// </summary>
		private static bool CopyToolbar(VectorConverter[] addressInstance, int queryHeader, int currentCategory, PaneStream urlHandle)
		{
			if (currentCategory == queryHeader)
			{
				return urlHandle == PaneStream.currentCategory;
			}
			for (int i = currentCategory + 1; i <= queryHeader; i++)
			{
				if (addressInstance[i].ListDatabase == PaneStream.currentCategory)
				{
					return true;
				}
				if (addressInstance[i].EnableMemory != -1 && !BuildConnection(addressInstance[i].ListDatabase))
				{
					return false;
				}
			}
			return urlHandle == PaneStream.currentCategory;
		}

		/// <summary>
		/// Backward search like RegisterCondition, but for lockHeader.
		/// </summary>
		private static bool OpenView(VectorConverter[] addressInstance, int queryHeader, int currentCategory, PaneStream urlHandle)
		{
			if (currentCategory == queryHeader)
			{
				return urlHandle == PaneStream.lockHeader;
			}
			for (int i = currentCategory - 1; i >= queryHeader; i--)
			{
				if (addressInstance[i].ListDatabase == PaneStream.lockHeader)
				{
					return true;
				}
				if (addressInstance[i].EnableMemory != -1 && !BuildConnection(addressInstance[i].ListDatabase))
				{
					return false;
				}
			}
			return urlHandle == PaneStream.lockHeader;
		}

		/// <summary>
		/// Forward search for lockHeader, with queryHeader as the upper bound.
		/// </summary>
		private static bool UnregisterXmlFile(VectorConverter[] addressInstance, int queryHeader, int currentCategory, PaneStream urlHandle)
		{
			if (currentCategory == queryHeader)
			{
				return urlHandle == PaneStream.lockHeader;
			}
			for (int i = currentCategory + 1; i <= queryHeader; i++)
			{
				if (addressInstance[i].ListDatabase == PaneStream.lockHeader)
				{
					return true;
				}
				if (addressInstance[i].EnableMemory != -1 && !BuildConnection(addressInstance[i].ListDatabase))
				{
					return false;
				}
			}
			return urlHandle == PaneStream.lockHeader;
		}

		/// <summary>
		/// Backward search like OpenView that also accepts any entry flagged TestStub as a match.
		/// </summary>
		internal static bool RebuildIcon(VectorConverter[] addressInstance, int queryHeader, int currentCategory, PaneStream urlHandle)
		{
			if (currentCategory == queryHeader)
			{
				return urlHandle == PaneStream.lockHeader;
			}
			for (int i = currentCategory - 1; i >= queryHeader; i--)
			{
				if (addressInstance[i].ListDatabase == PaneStream.lockHeader || addressInstance[i].TestStub)
				{
					return true;
				}
				if (addressInstance[i].EnableMemory != -1 && !BuildConnection(addressInstance[i].ListDatabase))
				{
					return false;
				}
			}
			return urlHandle == PaneStream.lockHeader;
		}

		/// <summary>
		/// Forward mirror of RebuildIcon, with queryHeader as the upper bound.
		/// </summary>
		private static bool EnablePartition(VectorConverter[] addressInstance, int queryHeader, int currentCategory, PaneStream urlHandle)
		{
			if (currentCategory == queryHeader)
			{
				return urlHandle == PaneStream.lockHeader;
			}
			for (int i = currentCategory + 1; i <= queryHeader; i++)
			{
				if (addressInstance[i].ListDatabase == PaneStream.lockHeader || addressInstance[i].TestStub)
				{
					return true;
				}
				if (addressInstance[i].EnableMemory != -1 && !BuildConnection(addressInstance[i].ListDatabase))
				{
					return false;
				}
			}
			return urlHandle == PaneStream.lockHeader;
		}

		/// <summary>
		/// Appends a segment to the list headed by space.CloseResource, with space.ProcessMenu
		/// tracking the tail.
		/// </summary>
		private static void QuoteNode(DeploymentScope space, ComponentSettings addressInstance)
		{
			if (space.CloseResource == null)
			{
				space.CloseResource = addressInstance;
			}
			else
			{
				space.ProcessMenu.DisconnectPlugin = addressInstance;
			}
			space.ProcessMenu = addressInstance;
		}

		/// <summary>
		/// Appends a sequence to the list headed by space.BuildConnection, with space.ReduceMenu
		/// tracking the tail.
		/// </summary>
		private static void ViewMemory(DeploymentScope space, AspectManager addressInstance)
		{
			if (space.BuildConnection == null)
			{
				space.BuildConnection = addressInstance;
			}
			else
			{
				space.ReduceMenu.BuildActivity = addressInstance;
			}
			space.ReduceMenu = addressInstance;
		}

		/// <summary>
		/// Appends a segment link to a sequence: DisconnectCommand is the first link and
		/// DisconnectPlugin the last, which ClearDisk relies on.
		/// </summary>
		private static void DisposeXmlFile(AspectManager space, ToolboxInfo addressInstance)
		{
			if (space.DisconnectCommand == null)
			{
				space.DisconnectCommand = addressInstance;
			}
			else
			{
				space.DisconnectPlugin.ExtractWindow = addressInstance;
			}
			space.DisconnectPlugin = addressInstance;
		}

		/// <summary>
		/// Scans from queryHeader towards currentCategory for one segment. It reports the first
		/// kept level (or -1 if all entries are removed), the number of entries consumed, and where
		/// the next segment starts. For levels [0,-1,0,1] from 0 it stops at 3 with level 0 and
		/// length 3, and returns false.
		/// </summary>
		private static bool UpdateDisk(VectorConverter[] addressInstance, int queryHeader, int currentCategory, out int urlHandle, out int lockHeader, out int parentManager)
		{
			int level = -1;
			int i = queryHeader;
			while (i <= currentCategory)
			{
				int current = addressInstance[i].EnableMemory;
				bool stop = false;
				if (current != -1)
				{
					// A kept entry flagged ToggleForm ends the segment after itself; removed
					// entries never end one.
					stop = addressInstance[i].ToggleForm;
					if (level == -1)
					{
						level = current;
					}
					else if (current != level)
					{
						// A level change stops before the entry, which then begins the next
						// segment.
						break;
					}
				}
				i++;
				if (stop)
				{
					break;
				}
			}
			lockHeader = level;
			// A return of true means the scan passed currentCategory, and urlHandle is then -1.
			parentManager = i - queryHeader;
			if (i > currentCategory)
			{
				urlHandle = -1;
				return true;
			}
			urlHandle = i;
			return false;
		}

		/// <summary>
		/// Sets each segment's start class from the higher of its level and the previous segment's
		/// level (the base level for the first). The end class comes from the higher of its level
		/// and the next segment's level (the base for the last). Odd gives lockHeader, even
		/// currentCategory: base 0, levels 1 then 2 give the first segment lockHeader and
		/// currentCategory.
		/// </summary>
		private static void SortWindow(DeploymentScope space)
		{
			ComponentSettings guardProtect = space.CloseResource;
			if (guardProtect == null)
			{
				return;
			}
			int previousLevel = space.EnableMemory;
			while (guardProtect != null)
			{
				int nodeToken;
				if (guardProtect.DisconnectPlugin == null)
				{
					nodeToken = space.EnableMemory;
				}
				else
				{
					nodeToken = guardProtect.DisconnectPlugin.NavigateConnection;
				}
				int higherLevel = (previousLevel > guardProtect.NavigateConnection) ? previousLevel : guardProtect.NavigateConnection;
				guardProtect.CloseResource = (higherLevel % 2 == 1) ? PaneStream.lockHeader : PaneStream.currentCategory;
				higherLevel = ((nodeToken > guardProtect.NavigateConnection) ? nodeToken : guardProtect.NavigateConnection);
				guardProtect.ProcessMenu = (higherLevel % 2 == 1) ? PaneStream.lockHeader : PaneStream.currentCategory;
				previousLevel = guardProtect.NavigateConnection;
				guardProtect = guardProtect.DisconnectPlugin;
			}
		}

		/// <summary>
		/// Gives each sequence the start class of its first segment and the end class of its last.
		/// </summary>
		private static void ClearDisk(DeploymentScope space)
		{
			for (AspectManager aspectManager = space.BuildConnection; aspectManager != null; aspectManager = aspectManager.BuildActivity)
			{
				aspectManager.ToggleForm = aspectManager.DisconnectCommand.JoinPlugin.CloseResource;
				aspectManager.AllocateResource = aspectManager.DisconnectPlugin.JoinPlugin.ProcessMenu;
				// When the last segment is flagged ToggleForm, the end class comes instead from
				// the higher of the base level and the sequence's level.
				if (aspectManager.DisconnectPlugin.JoinPlugin.AllocateResource.ToggleForm)
				{
					int paragraphLevel = space.EnableMemory;
					int nodeToken = (paragraphLevel > aspectManager.TestStub) ? paragraphLevel : aspectManager.TestStub;
					aspectManager.AllocateResource = (nodeToken % 2 == 1) ? PaneStream.lockHeader : PaneStream.currentCategory;
				}
			}
		}

		/// <summary>
		/// Builds a segment record from its number, the shared entry array, its inclusive index
		/// range, its level and its length.
		/// </summary>
		private static ComponentSettings DeleteXmlFile(int addressInstance, VectorConverter[] queryHeader, int currentCategory, int urlHandle, int lockHeader, int parentManager)
		{
			return new ComponentSettings(addressInstance, queryHeader, currentCategory, urlHandle, lockHeader, parentManager);
		}

		/// <summary>
		/// True only for lockInitialized, idPosition, currentPropStore and currentQuery.
		/// </summary>
		private static bool TestAssistant(PaneStream addressInstance)
		{
			return addressInstance == PaneStream.lockInitialized || addressInstance == PaneStream.idPosition || addressInstance == PaneStream.currentPropStore || addressInstance == PaneStream.currentQuery;
		}

		/// <summary>
		/// Returns the class of the segment's first kept entry, or PaneStream.addressInstance when
		/// every entry is removed.
		/// </summary>
		internal static PaneStream ResolveControl(ComponentSettings addressInstance)
		{
			for (int i = addressInstance.PrintActivity; i <= addressInstance.ToggleForm; i++)
			{
				if (addressInstance.ListDatabase[i].EnableMemory != -1)
				{
					return addressInstance.ListDatabase[i].ListDatabase;
				}
			}
			return PaneStream.addressInstance;
		}

		/// <summary>
		/// Next odd level above queryHeader: 1 gives 3, 2 gives 3. Returns -1 when it would exceed
		/// space.CheckDatabase, so with the cap at 125 a level of 125 gives -1.
		/// </summary>
		private static int FormatConfig(DeploymentScope space, int queryHeader)
		{
			int level;
			if (queryHeader % 2 == 1)
			{
				level = queryHeader + 2;
			}
			else
			{
				level = queryHeader + 1;
			}
			if (level <= space.CheckDatabase)
			{
				return level;
			}
			return -1;
		}

		/// <summary>
		/// Next even level above queryHeader: 2 gives 4, 3 gives 4. The limit is one below
		/// space.CheckDatabase, so with the cap at 125 the highest result is 124.
		/// </summary>
		private static int LoadToolbox(DeploymentScope space, int queryHeader)
		{
			int level;
			if (queryHeader % 2 == 0)
			{
				level = queryHeader + 2;
			}
			else
			{
				level = queryHeader + 1;
			}
			if (level <= space.CheckDatabase - 1)
			{
				return level;
			}
			return -1;
		}

		/// <summary>
		/// Returns 1 when the first strong entry in [queryHeader, currentCategory) is lockHeader or
		/// uriToken. It returns 0 for currentCategory, for none, or for a nested opener without a
		/// closer. Nested ranges are skipped whole.
		/// </summary>
		private static int ShowAspect(VectorConverter[] addressInstance, int queryHeader, int currentCategory)
		{
			int i = queryHeader;
			while (i < currentCategory)
			{
				PaneStream texture = addressInstance[i].ListDatabase;
				if (texture == PaneStream.currentCategory)
				{
					return 0;
				}
				if (texture == PaneStream.lockHeader || texture == PaneStream.uriToken)
				{
					return 1;
				}
				if (addressInstance[i].ToggleForm)
				{
					int end;
					if (BuildActivity(i, addressInstance, out end))
					{
						i = end + 1;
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
		/// Copies each segment's inclusive range of entries into its own BuildConnection array of
		/// length AllocateReference; that length must cover the range or the copy goes out of
		/// bounds.
		/// </summary>
		private static int Allocate(ComponentSettings addressInstance)
		{
			if (addressInstance == null)
			{
				return 1;
			}
			while (addressInstance != null)
			{
				addressInstance.BuildConnection = new VectorConverter[addressInstance.AllocateReference];
				int i = addressInstance.PrintActivity;
				while (i <= addressInstance.ToggleForm)
				{
					addressInstance.BuildConnection[i - addressInstance.PrintActivity] = addressInstance.ListDatabase[i];
					i++;
				}
				addressInstance = addressInstance.DisconnectPlugin;
			}
			return 1;
		}

		/// <summary>
		/// Resets levels of some entries to the base level, judged by their PrintActivity class. A
		/// timerSet or variableCount entry is reset along with the queryList or isolate-class
		/// entries just before it. At the last entry, the trailing queryList or isolate-class
		/// entries are reset too. Only changes to a level mark the pass as changed.
		/// </summary>
		private static int DisconnectSymbol(DeploymentScope addressInstance)
		{
			addressInstance.ToggleForm = 0;
			VectorConverter[] entries = addressInstance.NavigateConnection;
			int i = 0;
			int count = addressInstance.BatchBuildTemplate;
			while (i < count)
			{
				// The backward walk below runs whether or not this entry's level changed, and its
				// resets do not set space.ToggleForm.
				if (entries[i].PrintActivity == PaneStream.timerSet || entries[i].PrintActivity == PaneStream.variableCount)
				{
					if (entries[i].EnableMemory != addressInstance.EnableMemory)
					{
						entries[i].EnableMemory = addressInstance.EnableMemory;
						addressInstance.ToggleForm = 1;
					}
					if (i > 0)
					{
						int j = i - 1;
						while (j >= 0)
						{
							PaneStream printActivity = entries[j].PrintActivity;
							if (printActivity == PaneStream.queryList)
							{
								entries[j].EnableMemory = addressInstance.EnableMemory;
							}
							else if (TestAssistant(entries[j].PrintActivity))
							{
								entries[j].EnableMemory = addressInstance.EnableMemory;
							}
							else if (entries[j].BatchBuildTemplate != -1)
							{
								// The walk from a timerSet or variableCount entry stops at the
								// first other entry whose BatchBuildTemplate is not -1.
								break;
							}
							j--;
						}
					}
				}
				// The trailing walk starts at the last entry itself and stops at the first other
				// kept entry.
				if (i == count - 1)
				{
					int j = i;
					while (j >= 0)
					{
						PaneStream printActivity = entries[j].PrintActivity;
						if (printActivity == PaneStream.queryList)
						{
							entries[j].EnableMemory = addressInstance.EnableMemory;
							addressInstance.ToggleForm = 1;
						}
						else if (TestAssistant(entries[j].PrintActivity))
						{
							entries[j].EnableMemory = addressInstance.EnableMemory;
							addressInstance.ToggleForm = 1;
						}
						else if (entries[j].EnableMemory != -1)
						{
							break;
						}
						j--;
					}
				}
				i++;
			}
			addressInstance.TestStub = TreeNodeToken.sessionPosition;
			return 1;
		}

		/// <summary>
		/// Reverses the NavigateConnection values over the inclusive range, using CloseResource as
		/// scratch: values a, b, c at 3 to 5 become c, b, a. The entries themselves stay in place.
		/// </summary>
		private static void AttachTreeNode(DeploymentScope space, int queryHeader, int currentCategory)
		{
			int source = currentCategory;
			for (int i = queryHeader; i <= currentCategory; i++)
			{
				space.NavigateConnection[i].CloseResource = space.NavigateConnection[source].NavigateConnection;
				source--;
			}
			for (int i = queryHeader; i <= currentCategory; i++)
			{
				space.NavigateConnection[i].NavigateConnection = space.NavigateConnection[i].CloseResource;
			}
		}

		/// <summary>
		/// Reverses runs of values for each level from the highest down to the lowest odd level; a
		/// run is a maximal stretch of entries at or above that level. Removed entries extend a run
		/// they follow but never start one. Only runs with at least two kept entries are reversed.
		/// </summary>
		private static int DeployActivity(DeploymentScope space)
		{
			space.ToggleForm = 0;
			VectorConverter[] navigateConnection = space.NavigateConnection;
			int batchBuildTemplate = space.BatchBuildTemplate;
			int highestLevel = 0;
			// Starts above any level JoinPlugin allows, so if no odd level is present the loop
			// below runs only for levels of 126 or more.
			int lowestOddLevel = 126;
			bool empty = true;
			for (int i = 0; i < batchBuildTemplate; i++)
			{
				if (navigateConnection[i].EnableMemory != -1)
				{
					empty = false;
					if (navigateConnection[i].EnableMemory > highestLevel)
					{
						highestLevel = navigateConnection[i].EnableMemory;
					}
					if (navigateConnection[i].EnableMemory % 2 == 1 && navigateConnection[i].EnableMemory < lowestOddLevel)
					{
						lowestOddLevel = navigateConnection[i].EnableMemory;
					}
				}
			}
			// When every entry is removed, nothing is reordered but the step is still recorded.
			if (empty)
			{
				space.TestStub = TreeNodeToken.nodeToken;
				return 1;
			}
			for (int level = highestLevel; level >= lowestOddLevel; level--)
			{
				navigateConnection = space.NavigateConnection;
				bool inRun = false;
				bool hasMore = false;
				int runStart = -1;
				int runEnd = -1;
				for (int i = 0; i < space.BatchBuildTemplate; i++)
				{
					// hasMore becomes true at the second kept entry of a run; runEnd then follows
					// the last entry of the run.
					if (navigateConnection[i].EnableMemory >= level)
					{
						if (!inRun)
						{
							inRun = true;
							hasMore = false;
							runStart = i;
						}
						else
						{
							hasMore = true;
							runEnd = i;
						}
					}
					else if (navigateConnection[i].EnableMemory == -1)
					{
						// A removed entry after a run moves its end, so trailing removed entries
						// are reversed with it.
						if (inRun)
						{
							runEnd = i;
						}
					}
					else
					{
						inRun = false;
						// A lower kept entry closes the run; for levels [0,1,1,0] at level 1, the
						// run 1 to 2 is reversed here.
						if (runEnd > runStart && hasMore)
						{
							AttachTreeNode(space, runStart, runEnd);
							space.ToggleForm = 1;
						}
						runStart = -1;
						runEnd = -1;
					}
				}
				// A run reaching the end of the array is closed after the scan.
				if (inRun && runEnd > runStart && hasMore)
				{
					AttachTreeNode(space, runStart, runEnd);
					space.ToggleForm = 1;
				}
			}
			space.TestStub = TreeNodeToken.nodeToken;
			return 1;
		}
	}
}

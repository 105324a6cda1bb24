/*
 * Turns the entries held in a PaneInvoker's ClearResource dictionary into text, located items and
 * search hits. Most methods follow one path. They fetch the SolutionList, write the SaveMenu of
 * each WindowType into a parser (NodeFactory, MemoryList or ActivatorFactory, DirectoryProvider or
 * MenuItemFactory), rewind and parse, then pass coordinate entries through
 * OutlineSite.OrderPartition before wrapping the lists. The text methods (ReduceDialog,
 * JoinEmulator, HidePartition, CopyLine) build on the private EditSymbol overload. They join each
 * AddinResolver's HidePartition text, inserting separators chosen by comparing AddAssembly
 * coordinates of neighbours. The byte array field is state shared across calls: public entry
 * points that take MemoryEventArgs overwrite it, and DisposeMethod and ExitAssistant reuse
 * whatever an earlier call left.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
namespace MivaFen.Inspector
{
	public class MethodInvoker
	{
		/// <summary>
		/// Byte array handed to every parser constructor. Each MemoryEventArgs entry point replaces
		/// it with lastPropStore. DisposeMethod and ExitAssistant only allocate one when it is
		/// still null, so their result can depend on which method ran before them.
		/// </summary>
		private byte[] lineAvailable;
		/// <summary>
		/// Source object: its ClearResource is read with SelectionLoader keys, and it is also
		/// passed to the parsers and to OutlineSite conversions.
		/// </summary>
		private PaneInvoker managerInitialized;
		/// <summary>
		/// Multiplier for each resolver's SelectMenuItem when deciding whether two neighbouring
		/// resolvers are far enough apart to need a separator or a new group.
		/// </summary>
		private double activeMessage = PaneManagerContextEditor.AttachDrive(2632773);
		/// <summary>
		/// Created once per instance and exposed through AttachDrive. It is assigned as
		/// ExitAssistant on each settings object before parsing, so every parse sees this same
		/// instance.
		/// </summary>
		private VectorSettings childVariable;
		internal const double lastPropStore = 128.0;
		public VectorSettings AttachDrive
		{
			get
			{
				return childVariable;
			}
		}
		/// <summary>
		/// Only stores the PaneInvoker and creates the shared VectorSettings; all dictionary
		/// lookups happen lazily in the methods.
		/// </summary>
		public MethodInvoker(PaneInvoker lineAvailable)
		{
			managerInitialized = lineAvailable;
			childVariable = new VectorSettings();
		}
		/// <summary>
		/// Reads a two-level lookup, previousKeywords then firstMessage, and converts each entry
		/// named in PublishProcess with SolutionOptions.ViewVector. Output order follows
		/// PublishProcess. If either level is absent or not an AddinHelper, an empty ViewContext
		/// comes back instead of null.
		/// </summary>
		public ViewContext ToggleDatabase()
		{
			List<SolutionOptions> list = new List<SolutionOptions>();
			AddinHelper addinHelper = managerInitialized.ClearResource[SelectionLoader.previousKeywords] as AddinHelper;
			if (addinHelper != null)
			{
				AddinHelper addinHelper2 = addinHelper[SelectionLoader.firstMessage] as AddinHelper;
				if (addinHelper2 != null)
				{
					string[] publishProcess = addinHelper2.PublishProcess;
					for (int i = 0; i < publishProcess.Length; i++)
					{
						string index = publishProcess[i];
						SolutionOptions item = SolutionOptions.ViewVector(addinHelper2[index]);
						list.Add(item);
					}
				}
			}
			return new ViewContext(list);
		}
		public PaneProvider EditConfig(bool lineAvailable)
		{
			// Supplies the second flag from a SaveLine value; the three-argument overload then
			// supplies fresh settings.
			return EditConfig(lineAvailable, PaneManagerContextEditor.SaveLine(2631713) != 0);
		}
		public PaneProvider EditConfig(bool lineAvailable, bool managerInitialized)
		{
			return EditConfig(lineAvailable, managerInitialized, new MemoryEventArgs());
		}
		public PaneProvider EditConfig(bool lineAvailable, bool managerInitialized, MemoryEventArgs activeMessage)
		{
			// Settings are required; the empty-settings default comes only through the shorter
			// overloads.
			if (activeMessage == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(651479));
			}
			// Stored in the field so NodeFactory below is built with the caller's array.
			this.lineAvailable = activeMessage.lastPropStore;
			// Starts as an empty provider, so a missing or mistyped SolutionList yields an empty
			// result rather than null.
			PaneProvider result = new PaneProvider(new List<AssemblyConverter>());
			SolutionList solutionList = this.managerInitialized.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			if (solutionList != null)
			{
				NodeFactory nodeFactory = new NodeFactory(this.managerInitialized, PaneManagerContextEditor.SaveLine(2631717), this.lineAvailable);
				// The settings object receives the resource dictionary, the shared VectorSettings
				// and both flags. It is then attached to the factory as SaveMenu.
				activeMessage.EditConfig.EditConfig = this.managerInitialized.ClearResource;
				activeMessage.EditConfig.ExitAssistant = childVariable;
				activeMessage.EditConfig.ReduceDialog = lineAvailable;
				activeMessage.EditConfig.JoinEmulator = managerInitialized;
				activeMessage.EditConfig.EditSymbol = activeMessage.AttachDrive;
				nodeFactory.SaveMenu = activeMessage.EditConfig;
				DirectoryContext directoryContext = new DirectoryContext();
				// Only WindowType entries are written. Each one's SaveMenu goes into the same
				// stream followed by one separator byte, so three windows give three segments each
				// ending in that byte.
				for (int i = 0; i < solutionList.OpenQueue; i++)
				{
					WindowType windowType = solutionList[i] as WindowType;
					if (windowType != null)
					{
						windowType.SaveMenu.WriteTo(directoryContext);
						directoryContext.WriteByte((byte)PaneManagerContextEditor.SaveLine(2631725));
					}
				}
				// Writing leaves the position at the end; rewinding lets AllocateBookmark read
				// from the first segment.
				directoryContext.Position = 0L;
				nodeFactory.AllocateBookmark(directoryContext, PaneManagerContextEditor.SaveLine(2631737) != 0, PaneManagerContextEditor.SaveLine(2631741) != 0);
				// Converts coordinates in place before the list is wrapped, so the returned
				// provider already holds converted values.
				RemoveProcess(nodeFactory.LoadDrive);
				result = new PaneProvider(nodeFactory.LoadDrive);
			}
			return result;
		}
		/// <summary>
		/// Walks a list of items and dispatches on each item's OpenQueue code. For four codes it
		/// replaces every coordinate entry with OutlineSite.OrderPartition(entry, source). Items
		/// with any other code are left unchanged. The list is modified in place.
		/// </summary>
		private void RemoveProcess(IList<AssemblyConverter> lineAvailable)
		{
			for (int i = 0; i < lineAvailable.Count; i++)
			{
				if ((int)lineAvailable[i].OpenQueue == PaneManagerContextEditor.SaveLine(2631749))
				{
					ControlDesigner controlDesigner = lineAvailable[i] as ControlDesigner;
					for (int j = 0; j < controlDesigner.ViewVector.SelectProcess.Length; j++)
					{
						controlDesigner.ViewVector.SelectProcess[j] = OutlineSite.OrderPartition(controlDesigner.ViewVector.SelectProcess[j], managerInitialized);
					}
				}
				else if ((int)lineAvailable[i].OpenQueue == PaneManagerContextEditor.SaveLine(2631761))
				{
					OptionsToken optionsToken = lineAvailable[i] as OptionsToken;
					for (int k = 0; k < optionsToken.DetachRegistry.Length; k++)
					{
						optionsToken.DetachRegistry[k] = OutlineSite.OrderPartition(optionsToken.DetachRegistry[k], managerInitialized);
					}
					// Recurses into the child list so nested items receive the same conversion as
					// top-level ones.
					RemoveProcess(optionsToken.CloneMenuItem);
				}
				else if ((int)lineAvailable[i].OpenQueue == PaneManagerContextEditor.SaveLine(2631773))
				{
					ClientInfo clientInfo = lineAvailable[i] as ClientInfo;
					AddinResolver saveDevice = clientInfo.SaveDevice;
					for (int l = 0; l < saveDevice.OrderComponent.Count; l++)
					{
						ProjectFactory projectFactory = saveDevice.OrderComponent[l];
						for (int m = 0; m < projectFactory.ExitAssistant.Length; m++)
						{
							projectFactory.ExitAssistant[m] = OutlineSite.OrderPartition(projectFactory.ExitAssistant[m], managerInitialized);
						}
					}
					// Once components are converted, four AddAssembly slots are filled from the
					// first and last component's ExitAssistant entries. This is skipped when there
					// are no components, which would otherwise index an empty list.
					if (saveDevice.OrderComponent.Count > 0)
					{
						saveDevice.AddAssembly[PaneManagerContextEditor.SaveLine(2631797)] = saveDevice.OrderComponent[0].ExitAssistant[PaneManagerContextEditor.SaveLine(2631805)];
						saveDevice.AddAssembly[PaneManagerContextEditor.SaveLine(2631809)] = saveDevice.OrderComponent[saveDevice.OrderComponent.Count - 1].ExitAssistant[PaneManagerContextEditor.SaveLine(2631817)];
						saveDevice.AddAssembly[PaneManagerContextEditor.SaveLine(2631821)] = saveDevice.OrderComponent[saveDevice.OrderComponent.Count - 1].ExitAssistant[PaneManagerContextEditor.SaveLine(2631829)];
						saveDevice.AddAssembly[PaneManagerContextEditor.SaveLine(2631833)] = saveDevice.OrderComponent[0].ExitAssistant[PaneManagerContextEditor.SaveLine(2631841)];
					}
				}
				else if ((int)lineAvailable[i].OpenQueue == PaneManagerContextEditor.SaveLine(2631845))
				{
					DialogLayout dialogLayout = lineAvailable[i] as DialogLayout;
					for (int n = 0; n < dialogLayout.LoadReference.Count; n++)
					{
						if (dialogLayout.LoadReference[n].RebuildAddin != null)
						{
							for (int num = 0; num < dialogLayout.LoadReference[n].RebuildAddin.Length; num++)
							{
								dialogLayout.LoadReference[n].RebuildAddin[num] = OutlineSite.OrderPartition(dialogLayout.LoadReference[n].RebuildAddin[num], managerInitialized);
							}
						}
						// For elements whose SaveLine matches the code, two entries are rebuilt as
						// a minimum corner and a maximum corner. For example, entries (5,2) and
						// (3,8) become (3,2) and (5,8), whatever order the originals had.
						if ((int)dialogLayout.LoadReference[n].SaveLine == PaneManagerContextEditor.SaveLine(2631861))
						{
							ActionList actionList = new ActionList(Math.Min(dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631865)].SaveLine, dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631869)].SaveLine), Math.Min(dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631873)].RebuildAddin, dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631877)].RebuildAddin));
							ActionList actionList2 = new ActionList(Math.Max(dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631881)].SaveLine, dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631885)].SaveLine), Math.Max(dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631889)].RebuildAddin, dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631893)].RebuildAddin));
							dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631897)] = actionList;
							dialogLayout.LoadReference[n].RebuildAddin[PaneManagerContextEditor.SaveLine(2631901)] = actionList2;
						}
					}
				}
			}
		}
		/// <summary>
		/// Takes no MemoryEventArgs, so it reuses the array left by an earlier call or allocates a
		/// new one. Each window's SaveMenu is fed straight to DirectoryProvider, not through a
		/// shared stream. UncheckDirectory runs after all windows are fed, and then every
		/// SelectProcess entry of ListXmlFile is converted.
		/// </summary>
		public StubToken DisposeMethod(bool lineAvailable)
		{
			if (this.lineAvailable == null)
			{
				this.lineAvailable = new byte[PaneManagerContextEditor.SaveLine(2631913)];
			}
			StubToken result = new StubToken(new List<StubDictionary>());
			SolutionList solutionList = managerInitialized.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			if (solutionList != null)
			{
				DirectoryProvider directoryProvider = new DirectoryProvider(managerInitialized, this.lineAvailable);
				directoryProvider.AttachSelection = lineAvailable;
				directoryProvider.SaveMenu = managerInitialized.ClearResource;
				for (int i = 0; i < solutionList.OpenQueue; i++)
				{
					WindowType windowType = solutionList[i] as WindowType;
					if (windowType != null)
					{
						directoryProvider.AllocateBookmark(windowType.SaveMenu, PaneManagerContextEditor.SaveLine(2631921) != 0, PaneManagerContextEditor.SaveLine(2631925) != 0);
					}
				}
				// Must follow the feeding loop; ListXmlFile is read only after this call.
				directoryProvider.UncheckDirectory();
				for (int j = 0; j < directoryProvider.ListXmlFile.Count; j++)
				{
					for (int k = 0; k < directoryProvider.ListXmlFile[j].SelectProcess.Length; k++)
					{
						directoryProvider.ListXmlFile[j].SelectProcess[k] = OutlineSite.OrderPartition(directoryProvider.ListXmlFile[j].SelectProcess[k], managerInitialized);
					}
				}
				result = new StubToken(directoryProvider.ListXmlFile);
			}
			return result;
		}
		/// <summary>
		/// Like DisposeMethod, but passes the string to MenuItemFactory. It returns null, not an
		/// empty object, when there is no SolutionList or the produced stream is empty.
		/// </summary>
		public StoreStack ExitAssistant(string lineAvailable)
		{
			if (this.lineAvailable == null)
			{
				this.lineAvailable = new byte[PaneManagerContextEditor.SaveLine(2631949)];
			}
			StoreStack result = null;
			SolutionList solutionList = managerInitialized.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			if (solutionList != null)
			{
				MenuItemFactory menuItemFactory = new MenuItemFactory(managerInitialized, this.lineAvailable);
				menuItemFactory.ChangeMemory = lineAvailable;
				menuItemFactory.SaveMenu = managerInitialized.ClearResource;
				for (int i = 0; i < solutionList.OpenQueue; i++)
				{
					WindowType windowType = solutionList[i] as WindowType;
					if (windowType != null)
					{
						menuItemFactory.AllocateBookmark(windowType.SaveMenu, PaneManagerContextEditor.SaveLine(2631957) != 0, PaneManagerContextEditor.SaveLine(2631961) != 0);
					}
				}
				menuItemFactory.UncheckDirectory();
				if (menuItemFactory.RegisterMenuItem.Length > 0)
				{
					// Rewinds the produced stream so StubService.DisposeMethod reads it from the
					// start.
					menuItemFactory.RegisterMenuItem.Position = 0L;
					WindowType windowType2 = new WindowType();
					windowType2.RemoveImage = StubService.DisposeMethod(menuItemFactory.RegisterMenuItem);
					windowType2[SelectionLoader.queryHandle] = (OptionsConverter)SelectionLoader.activeOutput;
					// Builds a new dictionary: the new window under pathPosition, the factory's
					// AttachStream under previousKeywords, and three entries copied unchanged from
					// the source dictionary.
					AddinHelper addinHelper = new AddinHelper();
					addinHelper[SelectionLoader.pathPosition] = (OptionsConverter)windowType2;
					addinHelper[SelectionLoader.previousKeywords] = (OptionsConverter)menuItemFactory.AttachStream;
					addinHelper[SelectionLoader.timer] = managerInitialized.ClearResource[SelectionLoader.timer];
					addinHelper[SelectionLoader.urlCollection] = managerInitialized.ClearResource[SelectionLoader.urlCollection];
					addinHelper[SelectionLoader.cancelPosition] = managerInitialized.ClearResource[SelectionLoader.cancelPosition];
					result = new StoreStack(addinHelper);
				}
			}
			return result;
		}
		public ProjectQueue EditSymbol()
		{
			// Defaults to fresh settings; the overload below rejects null.
			return EditSymbol(new MemoryEventArgs());
		}
		public ProjectQueue EditSymbol(MemoryEventArgs lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(651479));
			}
			// Updates the shared array before either branch builds a parser.
			this.lineAvailable = lineAvailable.lastPropStore;
			ProjectQueue result = null;
			// With RemoveProcess set, a full parse through ActivatorFactory yields resolvers with
			// components. Otherwise only strings come from AttachNetwork, each wrapped in a
			// resolver whose AddAssembly and CopyMethod are null, so later code must not read
			// coordinates from them.
			if (lineAvailable.AttachDrive.RemoveProcess)
			{
				result = EditSymbol(new ActivatorFactory(this.lineAvailable), lineAvailable);
			}
			else
			{
				List<string> list = AttachNetwork(lineAvailable);
				List<AddinResolver> list2 = new List<AddinResolver>();
				for (int i = 0; i < list.Count; i++)
				{
					AddinResolver item = new AddinResolver(null);
					item.AddAssembly = null;
					item.CopyMethod = null;
					item.HidePartition = list[i];
					list2.Add(item);
				}
				result = new ProjectQueue(list2);
			}
			return result;
		}
		/// <summary>
		/// Core parse used by every text method. It prepares the settings, joins all window streams
		/// with separator bytes and parses them. It then optionally drops empty resolvers, converts
		/// each component's coordinate pairs using the source's ResourceTree values, and calls
		/// ResolveNetwork on each resolver.
		/// </summary>
		private ProjectQueue EditSymbol(MemoryList lineAvailable, MemoryEventArgs managerInitialized)
		{
			ProjectQueue result = new ProjectQueue(new List<AddinResolver>());
			SolutionList solutionList = this.managerInitialized.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			if (solutionList != null)
			{
				// When both the nested EditSymbol object and its AttachDrive are set,
				// ToggleDatabase is derived with OutlineSite.RebuildAddin against the source.
				if (managerInitialized.ReplaceComponent.EditSymbol != null && managerInitialized.ReplaceComponent.EditSymbol.AttachDrive != null)
				{
					managerInitialized.ReplaceComponent.EditSymbol.ToggleDatabase = OutlineSite.RebuildAddin(managerInitialized.ReplaceComponent.EditSymbol.AttachDrive, this.managerInitialized);
				}
				lineAvailable.SaveToolbox(this.managerInitialized);
				managerInitialized.ReplaceComponent.EditConfig = this.managerInitialized.ClearResource;
				managerInitialized.ReplaceComponent.ExitAssistant = childVariable;
				lineAvailable.SaveMenu = managerInitialized.ReplaceComponent;
				DirectoryContext directoryContext = new DirectoryContext();
				for (int i = 0; i < solutionList.OpenQueue; i++)
				{
					WindowType windowType = solutionList[i] as WindowType;
					if (windowType != null)
					{
						TeltanexManager headerAssembly = windowType.SaveMenu;
						// Unlike the other window loops, a null SaveMenu is skipped here instead
						// of being written.
						if (headerAssembly != null)
						{
							headerAssembly.WriteTo(directoryContext);
							directoryContext.WriteByte((byte)PaneManagerContextEditor.SaveLine(2631993));
						}
					}
				}
				directoryContext.Position = 0L;
				lineAvailable.AllocateBookmark(directoryContext, PaneManagerContextEditor.SaveLine(2632005) != 0, PaneManagerContextEditor.SaveLine(2632009) != 0);
				// Under the same condition, resolvers with no components are removed. The loop
				// runs backwards so RemoveAt never shifts an index not yet visited.
				if (managerInitialized.ReplaceComponent.EditSymbol != null && managerInitialized.ReplaceComponent.EditSymbol.AttachDrive != null)
				{
					for (int j = lineAvailable.RemoveIcon.Count - 1; j >= 0; j--)
					{
						if (lineAvailable.RemoveIcon[j].OrderComponent.Count == 0)
						{
							lineAvailable.RemoveIcon.RemoveAt(j);
						}
					}
				}
				result = new ProjectQueue(lineAvailable.RemoveIcon);
				// Falls back to UnregisterWindow when SaveStub is null. The four values and
				// CleanComponent are read once and reused for every conversion.
				ResourceTree resourceTree = this.managerInitialized.SaveStub;
				if (resourceTree == null)
				{
					resourceTree = this.managerInitialized.UnregisterWindow;
				}
				int cleanComponent = this.managerInitialized.CleanComponent;
				double saveLine = resourceTree.SaveLine;
				double rebuildAddin = resourceTree.RebuildAddin;
				double attachDrive = resourceTree.AttachDrive;
				double toggleDatabase = resourceTree.ToggleDatabase;
				for (int l = 0; l < result.Count; l++)
				{
					AddinResolver addinResolver = result[l];
					for (int m = 0; m < addinResolver.OrderComponent.Count; m++)
					{
						ProjectFactory projectFactory = addinResolver.OrderComponent[m];
						// ExitAssistant and EditSymbol are converted pairwise with one index, so
						// EditSymbol must be at least as long as ExitAssistant.
						for (int n = 0; n < projectFactory.ExitAssistant.Length; n++)
						{
							OutlineSite.OrderPartition(projectFactory.ExitAssistant[n], saveLine, rebuildAddin, attachDrive, toggleDatabase, cleanComponent);
							OutlineSite.OrderPartition(projectFactory.EditSymbol[n], saveLine, rebuildAddin, attachDrive, toggleDatabase, cleanComponent);
						}
					}
					// Runs after all of this resolver's components are converted, so it sees the
					// converted values.
					addinResolver.ResolveNetwork();
				}
			}
			return result;
		}
		/// <summary>
		/// Lighter parse: the same stream building as the core EditSymbol, but with a plain
		/// MemoryList, no filtering or conversion, and only the ChangeDeployment strings returned.
		/// It returns an empty list when no SolutionList exists.
		/// </summary>
		private List<string> AttachNetwork(MemoryEventArgs lineAvailable)
		{
			List<string> list = new List<string>();
			SolutionList solutionList = managerInitialized.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			if (solutionList != null)
			{
				MemoryList memoryList = new MemoryList(this.lineAvailable);
				memoryList.SaveToolbox(managerInitialized);
				lineAvailable.ReplaceComponent.EditConfig = managerInitialized.ClearResource;
				lineAvailable.ReplaceComponent.ExitAssistant = childVariable;
				memoryList.SaveMenu = lineAvailable.ReplaceComponent;
				DirectoryContext directoryContext = new DirectoryContext();
				for (int i = 0; i < solutionList.OpenQueue; i++)
				{
					WindowType windowType = solutionList[i] as WindowType;
					if (windowType != null)
					{
						windowType.SaveMenu.WriteTo(directoryContext);
						directoryContext.WriteByte((byte)PaneManagerContextEditor.SaveLine(2632065));
					}
				}
				directoryContext.Position = 0L;
				memoryList.AllocateBookmark(directoryContext, PaneManagerContextEditor.SaveLine(2632077) != 0, PaneManagerContextEditor.SaveLine(2632081) != 0);
				list.AddRange(memoryList.ChangeDeployment);
			}
			return list;
		}
		public string ReduceDialog()
		{
			return ReduceDialog(new MemoryEventArgs());
		}
		public string ReduceDialog(MemoryEventArgs lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(651479));
			}
			this.lineAvailable = lineAvailable.lastPropStore;
			StringBuilder stringBuilder = new StringBuilder();
			// Joins resolver texts in order. A separator goes before each text after the first:
			// the first kind when both AddAssembly gaps exceed SelectMenuItem times the multiplier
			// (for example 10 × 2 = 20). The second kind goes in when the SaveLine gap exceeds
			// BuildBitmap and the text is empty or its indexed character differs from the given
			// code.
			if (lineAvailable.AttachDrive.RemoveProcess)
			{
				ProjectQueue projectQueue = EditSymbol(new MemoryList(this.lineAvailable), lineAvailable);
				for (int i = 0; i < projectQueue.Count; i++)
				{
					if (i > 0)
					{
						if (Math.Abs(projectQueue[i - 1].AddAssembly[PaneManagerContextEditor.SaveLine(2632097)].RebuildAddin - projectQueue[i].AddAssembly[PaneManagerContextEditor.SaveLine(2632101)].RebuildAddin) > projectQueue[i].SelectMenuItem * this.activeMessage && Math.Abs(projectQueue[i - 1].AddAssembly[PaneManagerContextEditor.SaveLine(2632109)].RebuildAddin - projectQueue[i].AddAssembly[PaneManagerContextEditor.SaveLine(2632113)].RebuildAddin) > projectQueue[i].SelectMenuItem * this.activeMessage)
						{
							stringBuilder.Append(IconConverterContextEditor.NavigateXmlFile(19640));
						}
						else if (Math.Abs(projectQueue[i].AddAssembly[PaneManagerContextEditor.SaveLine(2632121)].SaveLine - projectQueue[i - 1].AddAssembly[PaneManagerContextEditor.SaveLine(2632129)].SaveLine) > projectQueue[i].BuildBitmap() && (projectQueue[i].HidePartition.Length == 0 || projectQueue[i].HidePartition[PaneManagerContextEditor.SaveLine(2632133)] != PaneManagerContextEditor.SaveLine(2632137)))
						{
							stringBuilder.Append(IconConverterContextEditor.NavigateXmlFile(1317));
						}
					}
					// Each text is appended after any separator, so the first resolver never gets
					// a leading one.
					stringBuilder.Append(projectQueue[i].HidePartition);
				}
			}
			else
			{
				// Without a full parse, every string is followed by the separator, including the
				// last.
				List<string> list = AttachNetwork(lineAvailable);
				for (int j = 0; j < list.Count; j++)
				{
					stringBuilder.Append(list[j] + IconConverterContextEditor.NavigateXmlFile(19640));
				}
			}
			return stringBuilder.ToString();
		}
		public DeviceToken JoinEmulator()
		{
			return JoinEmulator(new MemoryEventArgs());
		}
		/// <summary>
		/// Groups consecutive resolvers into SymbolInvoker objects. A new group starts when both
		/// gaps exceed SelectMenuItem times the multiplier, the same test ReduceDialog uses.
		/// Resolvers A, B, C with a break only before C give groups [A,B] and [C].
		/// </summary>
		public DeviceToken JoinEmulator(MemoryEventArgs lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(651479));
			}
			this.lineAvailable = lineAvailable.lastPropStore;
			// The caller's RemoveProcess flag is saved, forced for the parse, and restored before
			// returning.
			bool retainEncoding = lineAvailable.AttachDrive.RemoveProcess;
			lineAvailable.AttachDrive.RemoveProcess = PaneManagerContextEditor.SaveLine(2632161) != 0;
			List<SymbolInvoker> list = new List<SymbolInvoker>();
			List<AddinResolver> list2 = new List<AddinResolver>();
			ProjectQueue projectQueue = EditSymbol(new MemoryList(this.lineAvailable), lineAvailable);
			for (int i = 0; i < projectQueue.Count; i++)
			{
				if (i > 0 && (Math.Abs(projectQueue[i - 1].AddAssembly[PaneManagerContextEditor.SaveLine(2632177)].RebuildAddin - projectQueue[i].AddAssembly[PaneManagerContextEditor.SaveLine(2632181)].RebuildAddin) > projectQueue[i].SelectMenuItem * this.activeMessage && Math.Abs(projectQueue[i - 1].AddAssembly[PaneManagerContextEditor.SaveLine(2632189)].RebuildAddin - projectQueue[i].AddAssembly[PaneManagerContextEditor.SaveLine(2632193)].RebuildAddin) > projectQueue[i].SelectMenuItem * this.activeMessage))
				{
					SymbolInvoker symbolInvoker = new SymbolInvoker();
					symbolInvoker.AttachDrive = new ProjectQueue(list2);
					symbolInvoker.RemoveProcess();
					list.Add(symbolInvoker);
					list2 = new List<AddinResolver>();
				}
				list2.Add(projectQueue[i]);
			}
			// Flushes the last open group; an empty parse leaves nothing to flush and yields an
			// empty DeviceToken.
			if (list2.Count > 0)
			{
				SymbolInvoker symbolInvoker2 = new SymbolInvoker();
				symbolInvoker2.AttachDrive = new ProjectQueue(list2);
				symbolInvoker2.RemoveProcess();
				list.Add(symbolInvoker2);
			}
			lineAvailable.AttachDrive.RemoveProcess = retainEncoding;
			return new DeviceToken(list);
		}
		public LineResolver CopyLine()
		{
			return CopyLine(new MemoryEventArgs());
		}
		/// <summary>
		/// Runs HidePartition with a fixed pattern and options while the NetworkScope is
		/// temporarily set to null, then restores it. Each hit becomes a RegistryType. If a
		/// NetworkScope is set, hits are then filtered by how many of their ActionLists satisfy its
		/// ExitAssistant test.
		/// </summary>
		public LineResolver CopyLine(MemoryEventArgs lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(651479));
			}
			this.lineAvailable = lineAvailable.lastPropStore;
			bool retainEncoding = lineAvailable.AttachDrive.RemoveProcess;
			lineAvailable.AttachDrive.RemoveProcess = PaneManagerContextEditor.SaveLine(2632209) != 0;
			NetworkScope attachDrive = lineAvailable.AttachDrive.AttachDrive;
			lineAvailable.AttachDrive.AttachDrive = null;
			EditorInfo editorInfo = HidePartition(IconConverterContextEditor.NavigateXmlFile(651494), (FormToken)PaneManagerContextEditor.SaveLine(2632213), lineAvailable);
			lineAvailable.AttachDrive.AttachDrive = attachDrive;
			List<RegistryType> list = new List<RegistryType>();
			for (int i = 0; i < editorInfo.Count; i++)
			{
				RegistryType registryType = new RegistryType(editorInfo[i].ToggleDatabase);
				registryType.AttachDrive = editorInfo[i].DisposeMethod;
				list.Add(registryType);
			}
			if (lineAvailable.AttachDrive != null && lineAvailable.AttachDrive.AttachDrive != null)
			{
				attachDrive = lineAvailable.AttachDrive.AttachDrive;
				int num = 0;
				// Iterates backwards so RemoveAt leaves unvisited indexes intact.
				for (int j = list.Count - 1; j >= 0; j--)
				{
					num = 0;
					ActionList[] toggleDatabase = list[j].ToggleDatabase;
					for (int k = 0; k < toggleDatabase.Length; k++)
					{
						// With EditConfig set, counting stops at the first passing ActionList,
						// since one is enough to keep the entry.
						if (attachDrive.ExitAssistant(toggleDatabase[k]))
						{
							num++;
							if (lineAvailable.AttachDrive.EditConfig)
							{
								break;
							}
						}
					}
					// An entry is kept when EditConfig is set and at least one list passed, or
					// when the count equals the SaveLine value; otherwise it is removed.
					if (!(num > 0 && lineAvailable.AttachDrive.EditConfig) && num != PaneManagerContextEditor.SaveLine(2632257))
					{
						list.RemoveAt(j);
					}
				}
			}
			lineAvailable.AttachDrive.RemoveProcess = retainEncoding;
			return new LineResolver(list);
		}
		/// <summary>
		/// ActionCollection writes into the AssemblyFactory, and only its EditBuilder is returned.
		/// </summary>
		public TextFileConverter ReplaceTextFile()
		{
			AssemblyFactory assemblyFactory = new AssemblyFactory();
			ActionCollection actionCollection = new ActionCollection(managerInitialized);
			actionCollection.NavigateXmlFile(assemblyFactory);
			return assemblyFactory.EditBuilder;
		}
		public EditorInfo HidePartition(string lineAvailable)
		{
			// Supplies default search options from a SaveLine value.
			return HidePartition(lineAvailable, (FormToken)PaneManagerContextEditor.SaveLine(2632281));
		}
		public EditorInfo HidePartition(string lineAvailable, FormToken managerInitialized)
		{
			return HidePartition(lineAvailable, managerInitialized, new MemoryEventArgs());
		}
		/// <summary>
		/// Searches the joined resolver text for the pattern and maps each hit back to resolvers
		/// and components. Optional context resolvers are collected before and after each hit,
		/// sized by the ToggleDatabase counts in the settings. An empty or null pattern throws
		/// before any parsing.
		/// </summary>
		public EditorInfo HidePartition(string lineAvailable, FormToken managerInitialized, MemoryEventArgs activeMessage)
		{
			if (activeMessage == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(651479));
			}
			if (lineAvailable == null || lineAvailable.Length == 0)
			{
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(651519));
			}
			this.lineAvailable = activeMessage.lastPropStore;
			List<MethodSite> list = new List<MethodSite>();
			StringBuilder stringBuilder = new StringBuilder();
			bool retainEncoding = activeMessage.AttachDrive.RemoveProcess;
			// RemoveProcess is forced only for this parse and restored right after, before the
			// hits are processed.
			activeMessage.AttachDrive.RemoveProcess = PaneManagerContextEditor.SaveLine(2632293) != 0;
			ProjectQueue projectQueue = EditSymbol(activeMessage);
			activeMessage.AttachDrive.RemoveProcess = retainEncoding;
			// Slot k holds the start offset of resolver k's text in the joined string. It has one
			// extra slot for the end.
			int[] array = new int[projectQueue.Count + 1];
			int num = 0;
			bool lastLineIsAuto = PaneManagerContextEditor.SaveLine(2632305) != 0;
			for (num = 0; num < projectQueue.Count; num++)
			{
				if (num > 0)
				{
					// The separator choice depends on the previous resolver's LoadReference and on
					// one option bit, so offsets include any separators inserted.
					lastLineIsAuto = SelectMenuItem(stringBuilder, projectQueue[num], projectQueue[num - 1], ((int)managerInitialized & PaneManagerContextEditor.SaveLine(2632321)) != 0, lastLineIsAuto);
				}
				array[num] = stringBuilder.Length;
				stringBuilder.Append(projectQueue[num].HidePartition);
				lastLineIsAuto = projectQueue[num].LoadReference;
			}
			// The lookup loop below stops when a hit index is below a slot, so this final SaveLine
			// value must exceed every hit index.
			array[num] = PaneManagerContextEditor.SaveLine(2632333);
			string text = stringBuilder.ToString();
			List<string> list2 = new List<string>();
			List<int> list3 = new List<int>();
			// Fills the two lists in parallel: matched text and its index in the joined string.
			DetachStore(text, lineAvailable, managerInitialized, list2, list3);
			int num2 = 0;
			string text2 = "";
			for (int i = 0; i < list2.Count; i++)
			{
				num2 = list3[i];
				lineAvailable = list2[i];
				text2 = lineAvailable.ToLower();
				num = 0;
				// Finds the first offset above the hit. For offsets [0,12,30,end] and a hit at 15,
				// num reaches 2, giving resolver 1 and an offset of 3 within it.
				while (num2 >= array[num])
				{
					num++;
				}
				int num3 = num - 1;
				int num4 = num2 - array[num3];
				int num5 = 0;
				// When the text length differs from the component count, component texts are
				// summed until the total reaches the in-text offset. Components "ab","cd","e" with
				// offset 4 give index 2. Otherwise the offset is used directly as the component
				// index.
				if (projectQueue[num3].OrderComponent.Count != projectQueue[num3].HidePartition.Length && num4 > 0)
				{
					StringBuilder stringBuilder2 = new StringBuilder();
					StoreInvoker orderComponent = projectQueue[num3].OrderComponent;
					for (num5 = 0; num5 < orderComponent.Count; num5++)
					{
						if (num4 <= stringBuilder2.Length)
						{
							break;
						}
						stringBuilder2.Append(orderComponent[num5].DisposeMethod);
					}
				}
				else
				{
					num5 = num4;
				}
				int num6 = num5;
				string text3 = null;
				ProjectQueue projectQueue2 = null;
				// Context before the hit, taken from earlier components and resolvers, only when a
				// positive before-count is set.
				if (activeMessage.ToggleDatabase != null && activeMessage.ToggleDatabase.SaveLine > 0)
				{
					projectQueue2 = PublishReference(projectQueue, num3, num6, activeMessage.ToggleDatabase.SaveLine);
					if (projectQueue2 != null)
					{
						lastLineIsAuto = PaneManagerContextEditor.SaveLine(2632393) != 0;
						StringBuilder stringBuilder3 = new StringBuilder();
						for (num = 0; num < projectQueue2.Count; num++)
						{
							if (num > 0)
							{
								lastLineIsAuto = SelectMenuItem(stringBuilder3, projectQueue2[num], projectQueue2[num - 1], ((int)managerInitialized & PaneManagerContextEditor.SaveLine(2632409)) != 0, lastLineIsAuto);
							}
							stringBuilder3.Append(projectQueue2[num].HidePartition);
							lastLineIsAuto = projectQueue2[num].LoadReference;
						}
						text3 = stringBuilder3.ToString();
					}
				}
				int num7 = 0;
				List<AddinResolver> list4 = new List<AddinResolver>();
				// Matches components in order against the lower-cased hit text, starting each
				// search after the previous find. Crossing the end of a resolver stores its slice
				// and continues at component 0 of the next resolver.
				while (num7 < lineAvailable.Length && num5 < projectQueue[num3].OrderComponent.Count)
				{
					string text4 = projectQueue[num3].OrderComponent[num5].DisposeMethod.ToLower();
					// Under this option bit, each component's text is normalized and stripped with
					// the same regex used on the searched text, so both sides are compared in the
					// same form.
					if (((int)managerInitialized & PaneManagerContextEditor.SaveLine(2632425)) == PaneManagerContextEditor.SaveLine(2632429))
					{
						text4 = text4.Normalize((NormalizationForm)PaneManagerContextEditor.SaveLine(2632433));
						Regex regex = new Regex(IconConverterContextEditor.NavigateXmlFile(651576), (RegexOptions)PaneManagerContextEditor.SaveLine(2632437));
						text4 = regex.Replace(text4, "");
					}
					int num8 = text2.IndexOf(text4, num7, (StringComparison)PaneManagerContextEditor.SaveLine(2632441));
					// A missing component text is shortened one character at a time until found or
					// down to the SaveLine minimum length.
					while (num8 == -1 && text4.Length > PaneManagerContextEditor.SaveLine(2632461))
					{
						text4 = text4.Substring(0, text4.Length - 1);
						num8 = text2.IndexOf(text4, num7, (StringComparison)PaneManagerContextEditor.SaveLine(2632453));
					}
					// A component that cannot be found at all resets both indexes, so no partial
					// slice is taken from this resolver.
					if (num8 == -1)
					{
						num6 = 0;
						num5 = 0;
						break;
					}
					num7 = num8 + text4.Length;
					num5++;
					if (num5 >= projectQueue[num3].OrderComponent.Count)
					{
						AddinResolver addinResolver = projectQueue[num3].DetachRegistry(num6, num5 - num6);
						list4.Add(addinResolver);
						num3++;
						num6 = 0;
						num5 = 0;
					}
				}
				// Stores the slice of the last resolver reached, when at least one component in it
				// matched.
				if (num6 != num5)
				{
					AddinResolver addinResolver2 = projectQueue[num3].DetachRegistry(num6, num5 - num6);
					list4.Add(addinResolver2);
				}
				// When nothing matched, the whole resolver at the current index is used so every
				// hit carries at least one resolver.
				if (list4.Count == 0)
				{
					list4.Add(projectQueue[num3]);
				}
				string text5 = null;
				ProjectQueue projectQueue3 = null;
				// Context after the hit starts from the position where matching stopped.
				if (activeMessage.ToggleDatabase != null && activeMessage.ToggleDatabase.RebuildAddin > 0)
				{
					projectQueue3 = ProcessMenu(projectQueue, num3, num5, activeMessage.ToggleDatabase.RebuildAddin);
					if (projectQueue3 != null)
					{
						lastLineIsAuto = PaneManagerContextEditor.SaveLine(2632521) != 0;
						StringBuilder stringBuilder4 = new StringBuilder();
						for (num = 0; num < projectQueue3.Count; num++)
						{
							if (num > 0)
							{
								lastLineIsAuto = SelectMenuItem(stringBuilder4, projectQueue3[num], projectQueue3[num - 1], ((int)managerInitialized & PaneManagerContextEditor.SaveLine(2632537)) != 0, lastLineIsAuto);
							}
							stringBuilder4.Append(projectQueue3[num].HidePartition);
							lastLineIsAuto = projectQueue3[num].LoadReference;
						}
						text5 = stringBuilder4.ToString();
					}
				}
				// Each result holds the matched text, the optional before and after texts, and the
				// three corresponding resolver queues.
				MethodSite item = new MethodSite(lineAvailable, text3, text5)
				{
					DisposeMethod = new ProjectQueue(list4),
					ExitAssistant = projectQueue2,
					EditSymbol = projectQueue3
				};
				list.Add(item);
			}
			return new EditorInfo(list);
		}
		/// <summary>
		/// Fills two parallel lists with each hit's text and index. In regex mode it takes every
		/// match's Value and Index. Otherwise it runs a plain search, optionally lower-casing both
		/// sides and normalizing with removal of the regex's matches.
		/// </summary>
		private void DetachStore(string lineAvailable, string managerInitialized, FormToken activeMessage, List<string> lastPropStore, List<int> childVariable)
		{
			if (((int)activeMessage & PaneManagerContextEditor.SaveLine(2632553)) == PaneManagerContextEditor.SaveLine(2632557))
			{
				Regex regex = new Regex(managerInitialized, (RegexOptions)PaneManagerContextEditor.SaveLine(2632561));
				MatchCollection matchCollection = regex.Matches(lineAvailable);
				for (int i = 0; i < matchCollection.Count; i++)
				{
					lastPropStore.Add(matchCollection[i].Value);
					childVariable.Add(matchCollection[i].Index);
				}
			}
			else
			{
				if (((int)activeMessage & PaneManagerContextEditor.SaveLine(2632573)) == PaneManagerContextEditor.SaveLine(2632577))
				{
					lineAvailable = lineAvailable.ToLower();
					managerInitialized = managerInitialized.ToLower();
				}
				if (((int)activeMessage & PaneManagerContextEditor.SaveLine(2632581)) == PaneManagerContextEditor.SaveLine(2632585))
				{
					lineAvailable = lineAvailable.Normalize((NormalizationForm)PaneManagerContextEditor.SaveLine(2632589));
					Regex regex2 = new Regex(IconConverterContextEditor.NavigateXmlFile(651576), (RegexOptions)PaneManagerContextEditor.SaveLine(2632593));
					lineAvailable = regex2.Replace(lineAvailable, "");
				}
				int num = lineAvailable.IndexOf(managerInitialized);
				bool flag = PaneManagerContextEditor.SaveLine(2632597) != 0;
				while (num != -1)
				{
					flag = PaneManagerContextEditor.SaveLine(2632601) != 0;
					// Whole-word option: the characters just before and after the hit must not be
					// letters or digits, and the start or end of the text counts as a boundary.
					// "cat" in "concat." is rejected because "n" precedes it.
					if (((int)activeMessage & PaneManagerContextEditor.SaveLine(2632605)) == PaneManagerContextEditor.SaveLine(2632609))
					{
						if (num > 0)
						{
							flag = (flag && !char.IsLetterOrDigit(lineAvailable[num - 1]));
						}
						if (num + managerInitialized.Length < lineAvailable.Length)
						{
							flag = (flag && !char.IsLetterOrDigit(lineAvailable[num + managerInitialized.Length]));
						}
					}
					if (flag)
					{
						// In plain mode the recorded text is the (possibly lower-cased) pattern
						// itself, not the substring of the text.
						lastPropStore.Add(managerInitialized);
						childVariable.Add(num);
					}
					// Resumes after the whole hit, so hits never overlap: "aa" in "aaaa" is found
					// at 0 and 2 only.
					num = lineAvailable.IndexOf(managerInitialized, num + managerInitialized.Length);
				}
			}
		}
		/// <summary>
		/// Collects up to lastPropStore components ending just before component activeMessage of
		/// resolver managerInitialized. It walks backwards across resolvers and inserts slices at
		/// the front so order is kept. It returns null at the very first position. Example: wanting
		/// 5 at resolver 2, component 3, it takes slice (0,3) of resolver 2, then slice (8,2) from
		/// a 10-component resolver 1.
		/// </summary>
		private ProjectQueue PublishReference(ProjectQueue lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			ProjectQueue result = null;
			if (managerInitialized > 0 || activeMessage > 0)
			{
				List<AddinResolver> list = new List<AddinResolver>();
				while (lastPropStore > 0 && managerInitialized >= 0)
				{
					AddinResolver addinResolver = lineAvailable[managerInitialized];
					int num = Math.Min(lastPropStore, activeMessage);
					list.Insert(0, addinResolver.DetachRegistry(activeMessage - num, num));
					lastPropStore -= num;
					managerInitialized--;
					// Once the index passes the first resolver, the loop ends even if fewer
					// components than requested were found.
					if (managerInitialized >= 0)
					{
						activeMessage = lineAvailable[managerInitialized].OrderComponent.Count;
					}
				}
				result = new ProjectQueue(list);
			}
			return result;
		}
		/// <summary>
		/// Forward counterpart to PublishReference. A start at or past the end of a resolver moves
		/// to component 0 of the next. Short-circuit evaluation keeps an index past the list from
		/// being dereferenced. It returns null when no resolver remains. Example: wanting 4 at
		/// component 6 of an 8-component resolver gives slice (6,2), then slice (0,2) of the next.
		/// </summary>
		private ProjectQueue ProcessMenu(ProjectQueue lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			ProjectQueue result = null;
			if (managerInitialized >= lineAvailable.Count || activeMessage >= lineAvailable[managerInitialized].OrderComponent.Count)
			{
				activeMessage = 0;
				managerInitialized++;
			}
			if (managerInitialized < lineAvailable.Count)
			{
				List<AddinResolver> list = new List<AddinResolver>();
				while (lastPropStore > 0 && managerInitialized < lineAvailable.Count)
				{
					AddinResolver addinResolver = lineAvailable[managerInitialized];
					int num = Math.Min(lastPropStore, lineAvailable[managerInitialized].OrderComponent.Count - activeMessage);
					list.Add(addinResolver.DetachRegistry(activeMessage, num));
					lastPropStore -= num;
					activeMessage = 0;
					managerInitialized++;
				}
				result = new ProjectQueue(list);
			}
			return result;
		}
		/// <summary>
		/// Appends a separator between the previous resolver (third argument) and the current one
		/// (second argument) and returns the possibly updated flag. Callers overwrite that flag
		/// with the current resolver's LoadReference after appending its text, so each call
		/// receives the previous resolver's LoadReference.
		/// </summary>
		private bool SelectMenuItem(StringBuilder lineAvailable, AddinResolver managerInitialized, AddinResolver activeMessage, bool lastPropStore, bool childVariable)
		{
			if (Math.Abs(activeMessage.AddAssembly[PaneManagerContextEditor.SaveLine(2632721)].RebuildAddin - managerInitialized.AddAssembly[PaneManagerContextEditor.SaveLine(2632725)].RebuildAddin) > managerInitialized.SelectMenuItem * this.activeMessage && Math.Abs(activeMessage.AddAssembly[PaneManagerContextEditor.SaveLine(2632729)].RebuildAddin - managerInitialized.AddAssembly[PaneManagerContextEditor.SaveLine(2632733)].RebuildAddin) > managerInitialized.SelectMenuItem * this.activeMessage)
			{
				// For a large gap in both directions, the separator is added when the option bit
				// is set or the incoming flag is false.
				if (lastPropStore || !childVariable)
				{
					lineAvailable.Append(IconConverterContextEditor.NavigateXmlFile(1317));
					childVariable = PaneManagerContextEditor.SaveLine(2632749) != 0;
				}
			}
			else if (Math.Abs(managerInitialized.AddAssembly[PaneManagerContextEditor.SaveLine(2632753)].SaveLine - activeMessage.AddAssembly[PaneManagerContextEditor.SaveLine(2632757)].SaveLine) > managerInitialized.BuildBitmap() && ((managerInitialized.HidePartition.Length != 0 && managerInitialized.ViewVector) || !childVariable))
			{
				lineAvailable.Append(IconConverterContextEditor.NavigateXmlFile(1317));
				childVariable = PaneManagerContextEditor.SaveLine(2632769) != 0;
			}
			return childVariable;
		}
	}
}

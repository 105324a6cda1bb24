/*
 * Wraps a shared key/value store (BatchBuildQueue) in two typed classes whose properties read and
 * write entries under SelectionLoader keys. ProjectSite keeps three typed fields (logAvailable,
 * uriLength, reasonToken) and writes each one's backing object into the store, so the fields and
 * the store describe the same data. TextFileProvider keeps its state only in the store: an escaped
 * text line, a list of color components and a numeric CleanSolution. When that state changes, it
 * rebuilds an appearance window, stores it under lastWindow and wraps it in managerHandle.
 * TextFileProvider also writes its state as XML attributes, and ResolveXmlFile reads them back
 * through the same property setters.
 */
namespace MivaFen.Inspector
{
	using global::System;

	/// <summary>
	/// Exposes the store entries at managerCollection, versionCache and outputCount as typed
	/// objects, and recomputes CleanPackage or managerHandle through SortRegistry when EnablePage
	/// changes.
	/// </summary>
	public class ProjectSite : SymbolStack
	{
		/// <summary>
		/// Backs EditDevice, DisableServer and BuildMemory; wherever this class creates it, its
		/// RebuildAddin is written under versionCache so the store sees the same object.
		/// </summary>
		private TreeNodeContext logAvailable;
		/// <summary>
		/// Backs ShowBitmap, NavigateNetwork and CloneDialog; the ShowBitmap setter only replaces
		/// this field and leaves the managerCollection store entry unchanged.
		/// </summary>
		private MethodContext uriLength;
		/// <summary>
		/// Backs EnablePage; its ClearResource is kept in the store under parentKeywords inside the
		/// AddinHelper held at outputCount.
		/// </summary>
		private DeviceConverter reasonToken;

		#region  Constructors 

		/// <summary>
		/// Starts a new object: writes the marker under messageID, then creates empty MethodContext
		/// and TreeNodeContext objects and registers their RebuildAddin, so every field and store
		/// entry exists from the start.
		/// </summary>
		public ProjectSite()
		{
			reasonToken = null;
			BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.rootPropStore;
			sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2650943);
			uriLength = new MethodContext();
			BatchBuildQueue[SelectionLoader.managerCollection] = uriLength.RebuildAddin;
			logAvailable = new TreeNodeContext();
			BatchBuildQueue[SelectionLoader.versionCache] = logAvailable.RebuildAddin;
		}

		/// <summary>
		/// Rebuilds the typed fields from an existing store; each entry is read with 'as', so a
		/// missing or wrongly typed entry gives null and takes the fallback branch instead of
		/// throwing.
		/// </summary>
		internal ProjectSite(AddinHelper lineAvailable) : base(lineAvailable, PaneManagerContextEditor.SaveLine(2650947) != 0)
		{
			sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2650951);
			AddinHelper managerInitialized = BatchBuildQueue[SelectionLoader.versionCache] as AddinHelper;
			if (managerInitialized != null)
			{
				logAvailable = new TreeNodeContext(managerInitialized);
			}
			else
			{
				logAvailable = new TreeNodeContext();
				BatchBuildQueue[SelectionLoader.versionCache] = logAvailable.RebuildAddin;
			}

			AddinHelper addinInitialized = BatchBuildQueue[SelectionLoader.managerCollection] as AddinHelper;
			if (addinInitialized != null)
			{
				uriLength = new MethodContext(addinInitialized);
			}

			// reasonToken is rebuilt only when both layers exist: the AddinHelper at outputCount
			// and a WindowType under its parentKeywords key.
			AddinHelper reasonAvailable = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
			if (reasonAvailable != null)
			{
				WindowType queueInitialized = reasonAvailable[SelectionLoader.parentKeywords] as WindowType;
				if (queueInitialized != null)
				{
					reasonToken = new DeviceConverter(queueInitialized);
				}
			}

			// reasonPosition is only touched here when the base state already holds a
			// managerHandle; otherwise it keeps whatever the base constructor left.
			if (managerHandle != null)
			{
				reasonPosition = PaneManagerContextEditor.SaveLine(2650955) != 0;
			}
		}

		#endregion

		#region  ReadOnlyProperties 

		public TreeNodeContext EditDevice
		{
			get
			{
				return logAvailable;
			}
			internal set
			{
				logAvailable = value;
				BatchBuildQueue[SelectionLoader.versionCache] = logAvailable == null ? null : logAvailable.RebuildAddin;
			}
		}

		public MethodContext ShowBitmap
		{
			get
			{
				return uriLength;
			}
			internal set
			{
				uriLength = value;
			}
		}
		#endregion

		#region  ReadWriteProperties 

		public byte[] NavigateNetwork
		{
			get
			{
				byte[] NavigateNetwork = null;
				// Walks uriLength, its AttachDrive list, the list entry and that entry's nested
				// RebuildAddin, checking each link for null, and returns null as soon as any link
				// is missing.
				if (uriLength != null && uriLength.AttachDrive != null && uriLength.AttachDrive.Count > PaneManagerContextEditor.SaveLine(2650811) && uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650815)].NavigateXmlFile.AttachDrive != null && uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650815)].NavigateXmlFile.AttachDrive.RebuildAddin != null)
				{
					NavigateNetwork = uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650823)].NavigateXmlFile.AttachDrive.RebuildAddin.SaveLine;
				}

				return NavigateNetwork;
			}
			set
			{
				// Rejects null before anything is created, so a failed set leaves the object
				// unchanged.
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(664315), IconConverterContextEditor.NavigateXmlFile(664340));
				}

				// Creates the MethodContext on first use and registers it under managerCollection,
				// matching what the default constructor does.
				if (uriLength == null)
				{
					uriLength = new MethodContext();
					BatchBuildQueue[SelectionLoader.managerCollection] = uriLength.RebuildAddin;
				}

				StreamAttribute NavigateXmlFile = new StreamAttribute(IconConverterContextEditor.NavigateXmlFile(664407), value);

				// A missing or empty list is replaced by a new TextFileSettings holding the one
				// attribute; otherwise the entry at the fixed index is overwritten with an equal
				// new StreamAttribute.
				if (uriLength.AttachDrive == null || uriLength.AttachDrive.Count == PaneManagerContextEditor.SaveLine(2650827))
				{
					uriLength.AttachDrive = new TextFileSettings();
					uriLength.AttachDrive.Add(NavigateXmlFile);
				}
				else
				{
					uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650835)] = new StreamAttribute(IconConverterContextEditor.NavigateXmlFile(664407), value);
				}

				// Each set appends another LineDictionary, but the next lines reach it through a
				// fixed index; the ServerResolver found there gets ToggleDatabase pointing at the
				// attribute just stored.
				uriLength.ReplaceComponent.Add(new LineDictionary());
				uriLength.ReplaceComponent[PaneManagerContextEditor.SaveLine(2650839)].ReplaceComponent.Add(new ServerResolver());
				uriLength.ReplaceComponent[PaneManagerContextEditor.SaveLine(2650843)].ReplaceComponent[PaneManagerContextEditor.SaveLine(2650847)].ToggleDatabase = uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650851)];
			}
		}

		public string CloneDialog
		{
			get
			{
				string CloneDialog = string.Empty;
				// Returns string.Empty rather than null when any link in the uriLength chain is
				// missing.
				if (uriLength != null && uriLength.AttachDrive != null && uriLength.AttachDrive.Count > PaneManagerContextEditor.SaveLine(2650855) && uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650859)].NavigateXmlFile != null && uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650863)].NavigateXmlFile.AttachDrive != null)
				{
					CloneDialog = uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650871)].NavigateXmlFile.RebuildAddin;
				}

				return CloneDialog;
			}
			set
			{
				// string.IsNullOrEmpty rejects both null and "", and both are reported as
				// ArgumentNullException.
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(664426), IconConverterContextEditor.NavigateXmlFile(664445));
				}

				// Only the file name is kept: "dir/report.bin" becomes "report.bin". The same name
				// is written to the nested RebuildAddin and to the entry's own SaveLine.
				uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650875)].NavigateXmlFile.RebuildAddin = System.IO.Path.GetFileName(value);
				uriLength.AttachDrive[PaneManagerContextEditor.SaveLine(2650879)].SaveLine = System.IO.Path.GetFileName(value);
			}
		}

		public BitmapSite DisableServer
		{
			get
			{
				// The value cast from the lookup is the fallback, returned whenever logAvailable
				// or its ReplaceComponent is missing.
				BitmapSite DisableServer = (BitmapSite)PaneManagerContextEditor.SaveLine(2650883);

				if (logAvailable != null && logAvailable.ReplaceComponent != null)
				{
					DisableServer = logAvailable.ReplaceComponent.RebuildAddin;
				}

				return DisableServer;
			}
			set
			{
				// Creates and registers the TreeNodeContext on demand, so setting this property on
				// an object loaded without one still works.
				if (logAvailable == null)
				{
					logAvailable = new TreeNodeContext();
					BatchBuildQueue[SelectionLoader.versionCache] = logAvailable.RebuildAddin;
				}

				logAvailable.ReplaceComponent.RebuildAddin = value;
			}
		}

		public ImageHelper BuildMemory
		{
			get
			{
				ImageHelper BuildMemory = (ImageHelper)PaneManagerContextEditor.SaveLine(2650891);
				if (logAvailable != null)
				{
					// Reads through logAvailable.AttachDrive, so the getter depends on
					// TreeNodeContext always supplying AttachDrive.
					BuildMemory = logAvailable.AttachDrive.SaveLine;
				}

				return BuildMemory;
			}
			set
			{
				if (logAvailable == null)
				{
					logAvailable = new TreeNodeContext();
					BatchBuildQueue[SelectionLoader.versionCache] = logAvailable.RebuildAddin;
				}

				logAvailable.AttachDrive.SaveLine = value;
			}
		}

		public DeviceConverter EnablePage
		{
			get
			{
				return reasonToken;
			}
			set
			{
				// The reference comparison becomes 1 or 0 and is compared with a looked-up value;
				// only when that comparison holds does the body update the store and recompute.
				if ((ReferenceEquals(reasonToken, value) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2650895))
				{
					reasonToken = value;
					if (reasonToken != null)
					{
						// For a non-null value, gets or creates the AddinHelper at outputCount,
						// then stores the converter's ClearResource under parentKeywords.
						AddinHelper reasonAvailable = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
						if (reasonAvailable == null)
						{
							reasonAvailable = new AddinHelper();
							BatchBuildQueue[SelectionLoader.outputCount] = reasonAvailable;
						}

						reasonAvailable[SelectionLoader.parentKeywords] = reasonToken.ClearResource;
					}
					else
					{
						// For null, clears the parentKeywords entry. The whole outputCount
						// container is also dropped from the store when its PublishBookmark equals
						// the looked-up value.
						AddinHelper reasonAvailable = BatchBuildQueue[SelectionLoader.outputCount] as AddinHelper;
						if (reasonAvailable != null)
						{
							reasonAvailable[SelectionLoader.parentKeywords] = null;
							if (reasonAvailable.PublishBookmark == PaneManagerContextEditor.SaveLine(2650899))
							{
								BatchBuildQueue[SelectionLoader.outputCount] = null;
							}
						}
					}

					// The store is updated before SortRegistry runs, so the recomputation sees the
					// new converter.
					reasonPosition = PaneManagerContextEditor.SaveLine(2650903) != 0;

					SortRegistry(PaneManagerContextEditor.SaveLine(2650907) != 0);
				}
			}
		}

		#endregion

		/// <summary>
		/// With reasonPosition set, builds a ContextSettings whose origin comes from
		/// UnregisterTreeNode, else from SearchControl, else from defaults, then formats
		/// reasonToken into it. Without reasonToken, CleanPackage is cleared. With reasonPosition
		/// unset, the result of SelectTreeNode goes into managerHandle instead.
		/// </summary>
		internal override void SortRegistry(bool lineAvailable)
		{
			if (reasonPosition)
			{
				if (reasonToken != null)
				{
					double minx = PaneManagerContextEditor.AttachDrive(2650911);
					double miny = PaneManagerContextEditor.AttachDrive(2650919);
					if (UnregisterTreeNode != null)
					{
						minx = UnregisterTreeNode.RemoveProcess;
						miny = UnregisterTreeNode.DisposeMethod;
					}
					else
					{
						if (SearchControl != null)
						{
							minx = SearchControl.ToggleDatabase;
							miny = SearchControl.EditConfig;
						}
					}

					ContextSettings newSettings = new ContextSettings(minx, miny);
					newSettings.FindPartition.FormatTeltanex(reasonToken, PaneManagerContextEditor.AttachDrive(2650927), PaneManagerContextEditor.AttachDrive(2650935), newSettings.QuoteComponent, newSettings.ChangeDomain);
					CleanPackage = newSettings;
				}
				else
				{
					CleanPackage = null;
				}
			}
			else
			{
				// This local shadows the CleanPackage property, so in this branch the property is
				// left alone and only managerHandle's cancelEnabled entry changes.
				SolutionList CleanPackage = SelectTreeNode();
				managerHandle.ClearResource[SelectionLoader.cancelEnabled] = CleanPackage;
			}
		}
	}

	/// <summary>
	/// Keeps text, color components and a numeric CleanSolution in the store, and turns them into
	/// an appearance window kept under lastWindow.
	/// </summary>
	public class TextFileProvider : ToolbarTree
	{
		#region  Constructors 

		/// <summary>
		/// Seeds a new object with markers under messageID and variableList, and with default
		/// number lists under activePropStore and valuesSet; FindRegistry later rebuilds its color
		/// from the valuesSet list.
		/// </summary>
		public TextFileProvider()
		{
			BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.dataInstance;
			BatchBuildQueue[SelectionLoader.variableList] = SelectionLoader.pathID;
			double[] activeValues = new double[PaneManagerContextEditor.SaveLine(2651503)];
			activeValues[PaneManagerContextEditor.SaveLine(2651507)] = PaneManagerContextEditor.AttachDrive(2651511);
			activeValues[PaneManagerContextEditor.SaveLine(2651519)] = PaneManagerContextEditor.AttachDrive(2651523);
			BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(activeValues);
			double[] colorValues = new double[PaneManagerContextEditor.SaveLine(2651531)];
			colorValues[PaneManagerContextEditor.SaveLine(2651535)] = PaneManagerContextEditor.AttachDrive(2651539);
			BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(colorValues);
			sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2651547);
		}

		/// <summary>
		/// Loads from an existing store; only the sessionDisposed value is set here, and every
		/// other property is read on demand from the store.
		/// </summary>
		internal TextFileProvider(AddinHelper lineAvailable) : base(lineAvailable)
		{
			sessionDisposed = (StoreContext)PaneManagerContextEditor.SaveLine(2651551);
		}

		#endregion

		#region  ReadOnlyProperties 

		public string ConnectLine
		{
			get
			{
				// Fetches the stored text by key, passing the prefix string as well, drops a
				// leading run of characters with Substring and unescapes the rest; Substring
				// throws ArgumentOutOfRangeException if the text is shorter than the start index.
				string connectLine = BatchBuildQueue.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30570), IconConverterContextEditor.NavigateXmlFile(1671)).Substring(PaneManagerContextEditor.SaveLine(2650959));
				return VectorAttribute.ToggleDatabase(connectLine);
			}
			set
			{
				// Stored prefixed and escaped, the form the getter strips and unescapes.
				BatchBuildQueue[IconConverterContextEditor.NavigateXmlFile(30570)] = new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + VectorAttribute.AttachDrive(value));
			}
		}

		public override double CleanSolution
		{
			get
			{
				return base.CleanSolution;
			}
			set
			{
				// Acts only when the value-equality test matches the looked-up value. Even then,
				// the appearance is rebuilt only when FunctionStream.SelectMenuItem accepts the
				// current ConnectLine.
				if ((CleanSolution == value ? 1 : 0) == PaneManagerContextEditor.SaveLine(2650971))
				{
					base.CleanSolution = value;
					if (FunctionStream.SelectMenuItem(ConnectLine))
					{
						SortRegistry(PaneManagerContextEditor.SaveLine(2650975) != 0);
					}
				}
			}
		}


		public MenuType FindRegistry
		{
			get
			{
				MenuType FindRegistry = null;
				// Rebuilds a new color object from the stored list on every call, so two reads
				// give different instances; a missing list or an unmatched component count gives
				// null.
				SolutionList colorList = BatchBuildQueue[SelectionLoader.valuesSet] as SolutionList;

				if (colorList != null)
				{
					double[] components = colorList.SavePage();
					int componentCount = components.Length;

					int switchCount = componentCount;
					// The component count, offset by a looked-up value, picks the type: case 0
					// reads one component, case 2 reads three and case 3 reads four.
					switch (switchCount - PaneManagerContextEditor.SaveLine(2650979))
					{
						case 0:
							FindRegistry = new ReferenceFactory(components[PaneManagerContextEditor.SaveLine(2650983)]);
							break;
						case 2:
							// Each component is scaled, shifted and cast to byte, and the cast
							// truncates toward zero, e.g. 127.9 becomes 127.
							FindRegistry = new PackageSerializer((byte)(PaneManagerContextEditor.AttachDrive(2650987) * components[PaneManagerContextEditor.SaveLine(2650995)] + PaneManagerContextEditor.AttachDrive(2650999)), (byte)(PaneManagerContextEditor.AttachDrive(2651007) * components[PaneManagerContextEditor.SaveLine(2651015)] + PaneManagerContextEditor.AttachDrive(2651019)), (byte)(PaneManagerContextEditor.AttachDrive(2651027) * components[PaneManagerContextEditor.SaveLine(2651035)] + PaneManagerContextEditor.AttachDrive(2651039)));
							break;
						case 3:
							FindRegistry = new SolutionDictionary(components[PaneManagerContextEditor.SaveLine(2651047)], components[PaneManagerContextEditor.SaveLine(2651051)], components[PaneManagerContextEditor.SaveLine(2651055)], components[PaneManagerContextEditor.SaveLine(2651059)]);
							break;
					}
				}

				return FindRegistry;
			}
			set
			{
				if (value != null)
				{
					// Certain color-space kinds are rejected with ArgumentOutOfRangeException
					// before the store is touched.
					if ((int)value.EditBuilder.ResolveNetwork == PaneManagerContextEditor.SaveLine(2651063) || (int)value.EditBuilder.ResolveNetwork == PaneManagerContextEditor.SaveLine(2651067) || ((int)value.EditBuilder.ResolveNetwork == PaneManagerContextEditor.SaveLine(2651071) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2651075))
					{
						throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(99539), IconConverterContextEditor.NavigateXmlFile(664583));
					}

					// Only the numeric components are stored, as a new SolutionList; the getter
					// later rebuilds the object from their count. Setting null removes the entry,
					// and SortRegistry runs in both cases.
					double[] clientQueue = value.FreeView;
					BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(clientQueue);
				}
				else
				{
					BatchBuildQueue[SelectionLoader.valuesSet] = null;
				}

				SortRegistry(PaneManagerContextEditor.SaveLine(2651083) != 0);
			}
		}

		#endregion

		#region  InternalProperties 

		/// <summary>
		/// Changing the bounding object rebuilds the appearance under the same ConnectLine check as
		/// CleanSolution, because the window size comes from its bounds.
		/// </summary>
		internal override ResourceTree UnregisterTreeNode
		{
			get
			{
				return base.UnregisterTreeNode;
			}
			set
			{
				base.UnregisterTreeNode = value;
				if (FunctionStream.SelectMenuItem(ConnectLine))
				{
					SortRegistry(PaneManagerContextEditor.SaveLine(2651087) != 0);
				}
			}
		}


		#endregion

		#region  InternalMethods 

		/// <summary>
		/// Builds a full appearance window: lays out the upper-cased text with a TeltanexConverter,
		/// adds a resource block for font and color, optionally adds a state entry for
		/// CleanSolution, then emits drawing commands into the window's stream when a color exists.
		/// </summary>
		private void PrintSelection(bool lineAvailable)
		{
			if (rootWindow)
			{
				return;
			}

			reasonPosition = PaneManagerContextEditor.SaveLine(2651091) != 0;
			// A null ConnectLine falls back to a stored string before ToUpper, which uses the
			// current culture.
			string tmpline = (ConnectLine ?? IconConverterContextEditor.NavigateXmlFile(1317)).ToUpper();
			TeltanexConverter eventHandle = new TeltanexConverter((ConfigDesigner)PaneManagerContextEditor.SaveLine(2651095), PaneManagerContextEditor.AttachDrive(2651099));
			DeviceConverter newEditor = new DeviceConverter(eventHandle.DetachVector(tmpline), eventHandle.SaveEmulator);
			ResourceService resourceProvider = new ResourceService();
			resourceProvider.RebuildAddin = eventHandle;
			resourceProvider.AttachDrive = new FormFactory(FindRegistry);
			OptionsLoader layoutServices = new OptionsLoader();
			// The editor's size is divided by looked-up factors to give the layout's two scale
			// values.
			layoutServices.ReduceDialog = newEditor.QuoteComponent / PaneManagerContextEditor.AttachDrive(2651107);
			layoutServices.CopyLine = newEditor.ChangeDomain / PaneManagerContextEditor.AttachDrive(2651115);
			layoutServices.EditSymbol = (QueueEditor)PaneManagerContextEditor.SaveLine(2651123);

			layoutServices.AttachNetwork = (ActivityContext)PaneManagerContextEditor.SaveLine(2651127);

			newEditor.FindPartition.FreeView(tmpline, resourceProvider, layoutServices);
			newEditor.FindPartition.RemoveProcess();
			WindowType newWindow = new WindowType();
			newWindow[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;
			newWindow[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
			newWindow[SelectionLoader.nameInstance] = new Component(PaneManagerContextEditor.AttachDrive(2651131));
			AddinHelper serviceContainer = new AddinHelper();
			serviceContainer[IconConverterContextEditor.NavigateXmlFile(664648)] = newEditor.ClearResource;
			SolutionList serviceQueue = new SolutionList();
			serviceQueue.ExtractOutline(SelectionLoader.filterInstance);
			AddinHelper newSyncObject = new AddinHelper();
			newSyncObject[SelectionLoader.previousVariable] = serviceQueue;
			newSyncObject[SelectionLoader.valuesCollection] = serviceContainer;
			string referenceMessage = string.Empty;


			// When CleanSolution lies in the half-open range between the two looked-up bounds, a
			// state dictionary carrying CleanSolution on two entries is attached and
			// referenceMessage names it for BookmarkLoader.
			if (CleanSolution < PaneManagerContextEditor.AttachDrive(2651139) && CleanSolution >= PaneManagerContextEditor.AttachDrive(2651147))
			{
				AspectStack trackerValue = new AspectStack();
				trackerValue[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;
				trackerValue[SelectionLoader.logInitialized] = new Component(CleanSolution);
				trackerValue[SelectionLoader.outputDisposed] = new Component(CleanSolution);
				AddinHelper descriptors = new AddinHelper();
				descriptors[IconConverterContextEditor.NavigateXmlFile(654975)] = trackerValue;
				newSyncObject[SelectionLoader.namesDisposed] = descriptors;
				referenceMessage = IconConverterContextEditor.NavigateXmlFile(654992);
			}

			newWindow[SelectionLoader.previousKeywords] = newSyncObject;
			newWindow.RemoveImage = new DirectoryContext();
			BookmarkLoader.NavigateXmlFile(newWindow.RemoveImage, referenceMessage);
			// Width and height are absolute differences of corner coordinates, so reversed corners
			// still give positive sizes: corners 100 and 40 give 60 either way.
			double[] bounds = UnregisterTreeNode.AttachNetwork();
			double[] resourceBounds = new double[PaneManagerContextEditor.SaveLine(2651163)];
			resourceBounds[PaneManagerContextEditor.SaveLine(2651167)] = Math.Abs(bounds[PaneManagerContextEditor.SaveLine(2651171)] - bounds[PaneManagerContextEditor.SaveLine(2651175)]);
			resourceBounds[PaneManagerContextEditor.SaveLine(2651179)] = Math.Abs(bounds[PaneManagerContextEditor.SaveLine(2651183)] - bounds[PaneManagerContextEditor.SaveLine(2651187)]);

			// For four FindPartition values the two sizes are swapped before they are stored.
			if (FindPartition == PaneManagerContextEditor.SaveLine(2651191) || FindPartition == PaneManagerContextEditor.SaveLine(2651195) || FindPartition == PaneManagerContextEditor.SaveLine(2651199) || FindPartition == PaneManagerContextEditor.SaveLine(2651203))
			{
				double temp = resourceBounds[PaneManagerContextEditor.SaveLine(2651211)];
				resourceBounds[PaneManagerContextEditor.SaveLine(2651215)] = resourceBounds[PaneManagerContextEditor.SaveLine(2651219)];
				resourceBounds[PaneManagerContextEditor.SaveLine(2651223)] = temp;
			}

			newWindow[SelectionLoader.namesCache] = new SolutionList(resourceBounds);
			// SelectionLayout.SaveLine maps the sizes and FindPartition to the bounds stored under
			// cancelEnabled.
			double[] viewportBounds = SelectionLayout.SaveLine(resourceBounds, FindPartition);
			newWindow[SelectionLoader.cancelEnabled] = new SolutionList(viewportBounds);
			// Drawing commands are emitted only with a color; each FindRegistry read builds a new
			// color object from the store.
			if (FindRegistry != null)
			{
				int serverQueue = FindRegistry.PublishReference(idAvailable, PaneManagerContextEditor.SaveLine(2651227));
				SelectionLayout.SaveAspect(newWindow.RemoveImage, FindRegistry.EditBuilder.SaveAspect);
				SelectionLayout.ExitToolbar(newWindow.RemoveImage, FindRegistry.EditBuilder, idAvailable, PaneManagerContextEditor.SaveLine(2651231), serverQueue);
				SelectionLayout.OrderComponent(newWindow.RemoveImage, FindRegistry.EditBuilder.SaveAspect);
				SelectionLayout.FreeView(newWindow.RemoveImage, FindRegistry.EditBuilder, idAvailable, PaneManagerContextEditor.SaveLine(2651235), serverQueue);
				SelectionLayout.CopyLine(newWindow.RemoveImage, PaneManagerContextEditor.AttachDrive(2651239));
				SelectionLayout.SaveDevice(newWindow.RemoveImage, PaneManagerContextEditor.AttachDrive(2651247), PaneManagerContextEditor.AttachDrive(2651255), resourceBounds[PaneManagerContextEditor.SaveLine(2651263)] - PaneManagerContextEditor.AttachDrive(2651267), resourceBounds[PaneManagerContextEditor.SaveLine(2651275)] - PaneManagerContextEditor.AttachDrive(2651279), PaneManagerContextEditor.AttachDrive(2651287), PaneManagerContextEditor.AttachDrive(2651295), PaneManagerContextEditor.AttachDrive(2651303));
				SelectionLayout.ShowConnection(newWindow.RemoveImage);
				SelectionLayout.ProcessMenu(newWindow.RemoveImage, PaneManagerContextEditor.AttachDrive(2651311), PaneManagerContextEditor.AttachDrive(2651319), PaneManagerContextEditor.AttachDrive(2651327), PaneManagerContextEditor.AttachDrive(2651335), PaneManagerContextEditor.AttachDrive(2651343), PaneManagerContextEditor.AttachDrive(2651351));
				SelectionLayout.ExtractTemplate(newWindow.RemoveImage, IconConverterContextEditor.NavigateXmlFile(664648), PaneManagerContextEditor.AttachDrive(2651359), PaneManagerContextEditor.AttachDrive(2651367), newEditor.QuoteComponent, newEditor.ChangeDomain, PaneManagerContextEditor.AttachDrive(2651375), (resourceBounds[PaneManagerContextEditor.SaveLine(2651383)] - PaneManagerContextEditor.AttachDrive(2651387)) / newEditor.QuoteComponent, resourceBounds[PaneManagerContextEditor.SaveLine(2651395)] / newEditor.ChangeDomain, PaneManagerContextEditor.SaveLine(2651399), PaneManagerContextEditor.SaveLine(2651403), PaneManagerContextEditor.SaveLine(2651407) != 0);
				// The stream is replaced by what StubService.DisposeMethod returns, after all
				// commands are written.
				newWindow.RemoveImage = StubService.DisposeMethod(newWindow.RemoveImage);
				newWindow[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
			}

			// The window is stored under lastWindow inside a new AddinHelper, and managerHandle is
			// rebuilt around the same window so both refer to one object.
			AddinHelper trustedSpace = new AddinHelper();
			trustedSpace[SelectionLoader.parentSyncObject] = newWindow;
			BatchBuildQueue[SelectionLoader.lastWindow] = trustedSpace;
			managerHandle = new ContextSettings(newWindow);
		}

		/// <summary>
		/// Lighter rebuild: builds a DeviceConverter from the parsed text settings, the color and
		/// CleanSolution, or a default-size converter without color, then stores its sized window
		/// the same way PrintSelection does.
		/// </summary>
		internal override void SortRegistry(bool lineAvailable)
		{
			if (rootWindow)
			{
				return;
			}

			reasonPosition = PaneManagerContextEditor.SaveLine(2651411) != 0;
			string tmpline = ConnectLine;
			tmpline = tmpline ?? IconConverterContextEditor.NavigateXmlFile(1317);
			string settings = FunctionStream.PublishReference(tmpline);

			DeviceConverter newEditor;

			if (FindRegistry != null)
			{
				newEditor = SymbolCollection.RebuildAddin(settings, FindRegistry.ProcessMenu(), CleanSolution);
			}
			else
			{
				newEditor = new DeviceConverter(PaneManagerContextEditor.AttachDrive(2651415), PaneManagerContextEditor.AttachDrive(2651423));
			}

			double[] resourceBounds = UnregisterTreeNode.AttachNetwork();
			double[] bounds = new double[PaneManagerContextEditor.SaveLine(2651431)];
			bounds[PaneManagerContextEditor.SaveLine(2651435)] = newEditor.QuoteComponent;
			bounds[PaneManagerContextEditor.SaveLine(2651439)] = newEditor.ChangeDomain;
			// Uses the same four-value swap rule as PrintSelection, applied to the editor's sizes.
			if (FindPartition == PaneManagerContextEditor.SaveLine(2651443) || FindPartition == PaneManagerContextEditor.SaveLine(2651447) || FindPartition == PaneManagerContextEditor.SaveLine(2651451) || FindPartition == PaneManagerContextEditor.SaveLine(2651455))
			{
				double temp = bounds[PaneManagerContextEditor.SaveLine(2651463)];
				bounds[PaneManagerContextEditor.SaveLine(2651467)] = bounds[PaneManagerContextEditor.SaveLine(2651471)];
				bounds[PaneManagerContextEditor.SaveLine(2651475)] = temp;
			}

			// Both the size list and the mapped bounds are written into the editor's own
			// PublishBookmark, which is then wrapped under lastWindow.
			newEditor.PublishBookmark[SelectionLoader.namesCache] = new SolutionList(bounds);
			double[] cameraBounds = SelectionLayout.SaveLine(bounds, FindPartition);
			newEditor.PublishBookmark[SelectionLoader.cancelEnabled] = new SolutionList(cameraBounds);
			AddinHelper snapshotClip = new AddinHelper();
			snapshotClip[SelectionLoader.parentSyncObject] = newEditor.PublishBookmark;
			BatchBuildQueue[SelectionLoader.lastWindow] = snapshotClip;
			managerHandle = new ContextSettings(newEditor.ClearResource as WindowType);
		}

		#endregion

		/// <summary>
		/// Opens this type's XML element and returns a looked-up flag to the caller.
		/// </summary>
		protected override bool CleanAssistant(System.Xml.XmlWriter lineAvailable)
		{
			lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(654707));
			return PaneManagerContextEditor.SaveLine(2651479) != 0;
		}

		/// <summary>
		/// Writes the base attributes first, then the color only when one exists, then the text
		/// line and FindPartition; ResolveXmlFile reads back these three attribute names.
		/// </summary>
		protected override void SelectMenu(System.Xml.XmlWriter lineAvailable)
		{
			base.SelectMenu(lineAvailable);
			if (FindRegistry != null)
			{
				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655048), FindRegistry.ProcessMenu().IncreaseDrive());
			}

			lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(655388), ConnectLine);
			lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(663174), FindPartition.ToString());
		}

		protected override void DetachForm(System.Xml.XmlWriter lineAvailable, int managerInitialized)
		{
			base.DetachForm(lineAvailable, managerInitialized);
		}

		/// <summary>
		/// Reads attributes in the same order SelectMenu writes them. The FindRegistry setter
		/// always calls SortRegistry, so that rebuild runs before ConnectLine and FindPartition are
		/// restored.
		/// </summary>
		internal override void ResolveXmlFile(global::MivaFen.Core.Xml.XmlNode lineAvailable, global::MivaFen.Core.Xml.XmlNameCache managerInitialized)
		{
			base.ResolveXmlFile(lineAvailable, managerInitialized);
			string aspect;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655048)), out aspect))
			{
				FindRegistry = PackageSerializer.QuoteStore(aspect);
			}

			string connectLine;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(655388)), out connectLine))
			{
				ConnectLine = connectLine;
			}

			string findPartition;
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(663174)), out findPartition))
			{
				int valuesClient;
				// Parses with InvariantCulture, so the stored number does not depend on the
				// reader's locale.
				bool queueAvailable = int.TryParse(findPartition, (System.Globalization.NumberStyles)PaneManagerContextEditor.SaveLine(2651483), System.Globalization.CultureInfo.InvariantCulture, out valuesClient);

				FindPartition = valuesClient;
			}

			// Each child with the matching name is Base64-decoded (invalid text throws
			// FormatException) into a new ContextSettings sized from UnregisterTreeNode; each
			// match overwrites CleanPackage, so the last one wins.
			for (int index = PaneManagerContextEditor.SaveLine(2651487); index < lineAvailable.ChildNodes.Count; index += PaneManagerContextEditor.SaveLine(2651499))
			{
				if (lineAvailable.ChildNodes[index].Name.Value == IconConverterContextEditor.NavigateXmlFile(664669))
				{
					byte[] props = System.Convert.FromBase64String(lineAvailable.ChildNodes[index].Content);
					// The stream position is reset before writing, so the decoded bytes land at
					// the start rather than after existing content.
					ContextSettings newRoot = new ContextSettings(UnregisterTreeNode.RemoveProcess, UnregisterTreeNode.DisposeMethod);
					((newRoot.ClearResource as WindowType)).RemoveImage.Position = PaneManagerContextEditor.SaveLine(2651491);
					((newRoot.ClearResource as WindowType)).RemoveImage.Write(props, PaneManagerContextEditor.SaveLine(2651495), props.Length);
					CleanPackage = newRoot;
				}
			}
		}
	}
}

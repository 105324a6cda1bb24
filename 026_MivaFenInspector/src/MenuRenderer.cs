/*
 * Keeps a description of a geometric element in an inherited keyed store, activeMessage, and
 * attaches a NetworkSet helper that reads that store. Each constructor either fills a fresh
 * WindowType store or takes an existing one. Filling one means setting a type tag, a number list
 * built from two input values, and a nested AddinHelper that holds a SolutionList of four
 * DriveLoader entries. Several properties keep a wrapper object in a field and copy that wrapper's
 * own store into a matching slot of activeMessage. Other properties compute values from the stored
 * numbers. DeviceHelper wraps one store entry, and RebuildAddin chooses its subclass by a tag
 * string.
 */
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Wraps an inherited AddinHelper store, activeMessage. Every constructor creates clearQueue
	/// only after the store is in place, because the NetworkSet reads it through ReduceDialog.
	/// </summary>
	public class DeviceConverter : TextFileStack
	{
		/// <summary>
		/// Builds a new store from two numbers, which go in as entries 0 and 1 of the namesCache
		/// list.
		/// </summary>
		public DeviceConverter(double lineAvailable, double managerInitialized) : base(new WindowType())
		{
			activeMessage[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;

			activeMessage[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;

			SolutionList activityDone = new SolutionList(new double[] { lineAvailable, managerInitialized });

			activeMessage[SelectionLoader.namesCache] = activityDone;

			SolutionList castZoomFactor = new SolutionList();

			castZoomFactor.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(96368)));

			castZoomFactor.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(22952)));

			castZoomFactor.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(31757)));

			castZoomFactor.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(31772)));

			AddinHelper equalProperty = new AddinHelper();

			equalProperty[SelectionLoader.previousVariable] = castZoomFactor;

			activeMessage[SelectionLoader.previousKeywords] = equalProperty;

			clearQueue = new NetworkSet(this);

			// The next line dereferences ReduceDialog, so this relies on activeMessage being a
			// WindowType.
			clearQueue.ReduceDialog = activeMessage as WindowType;

			clearQueue.ReduceDialog.RemoveImage = new DirectoryContext();

			// Runs only after RemoveImage is assigned. It is given the two input numbers together
			// with other fixed values.
			SelectionLayout.JoinEmulator(clearQueue.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1392798), PaneManagerContextEditor.AttachDrive(1392806), lineAvailable, managerInitialized, PaneManagerContextEditor.SaveLine(1392814));
		}

		/// <summary>
		/// Wraps a store that already exists and is hidden from editor completion. It does not set
		/// namesCache or the nested list, so those must already be in the supplied store. It does
		/// not assign RemoveImage either, so later calls use the ReduceDialog's existing context.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DeviceConverter(WindowType lineAvailable) : base(lineAvailable)
		{
			activeMessage[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;

			activeMessage.FreeActivator = true;

			clearQueue = new NetworkSet(this);

			clearQueue.ReduceDialog = activeMessage as WindowType;

			// A previously stored wrapper entry is turned back into a DeviceHelper or subclass
			// through RebuildAddin. When the entry is absent or not an AddinHelper, EditStream
			// stays null.
			AddinHelper updatedTracker = activeMessage[SelectionLoader.previousWrapper] as AddinHelper;

			if (updatedTracker != null)
			{
				reasonPosition = DeviceHelper.RebuildAddin(updatedTracker);
			}

		}

		/// <summary>
		/// Uses the same setup as the two-number constructor, taking the numbers from the token's
		/// DisableAssistant and AddAssembly. It then makes one ExitToolbar call chosen by the
		/// token's SelectMenuItem.
		/// </summary>
		internal DeviceConverter(PluginToken lineAvailable) : base(new WindowType())
		{
			activeMessage[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;

			activeMessage[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;

			double lineAvailablePosition = lineAvailable.DisableAssistant;

			double managerInitializedPosition = lineAvailable.AddAssembly;

			SolutionList activityDone = new SolutionList(new double[] { lineAvailablePosition, managerInitializedPosition });

			activeMessage[SelectionLoader.namesCache] = activityDone;

			SolutionList castZoomFactor = new SolutionList();

			castZoomFactor.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(96368)));

			castZoomFactor.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(22952)));

			castZoomFactor.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(31757)));

			castZoomFactor.ExtractOutline(new DriveLoader(IconConverterContextEditor.NavigateXmlFile(31772)));

			AddinHelper equalProperty = new AddinHelper();

			equalProperty[SelectionLoader.previousVariable] = castZoomFactor;

			activeMessage[SelectionLoader.previousKeywords] = equalProperty;

			clearQueue = new NetworkSet(this);

			clearQueue.ReduceDialog = activeMessage as WindowType;

			clearQueue.ReduceDialog.RemoveImage = new DirectoryContext();

			SelectionLayout.JoinEmulator(clearQueue.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1392834), PaneManagerContextEditor.AttachDrive(1392842), lineAvailablePosition, managerInitializedPosition, PaneManagerContextEditor.SaveLine(1392850));

			// The original value is kept so it can drive the switch below and be put back after
			// the call.
			AssistantTable borderColumn = lineAvailable.SelectMenuItem;

			// SelectMenuItem is overwritten while ExitToolbar runs with this token.
			lineAvailable.SelectMenuItem = (AssistantTable)PaneManagerContextEditor.SaveLine(1392854);

			// The original value is read as an integer offset from a base value. Offsets 0 to 7
			// pick a case, and any other offset, negative ones included, goes to default. For
			// example, base plus 2 selects case 2, which passes both positions twice.
			switch ((int)borderColumn - PaneManagerContextEditor.SaveLine(1392858))
			{
				case 0:

					clearQueue.ExitToolbar(lineAvailable, PaneManagerContextEditor.AttachDrive(1392862), PaneManagerContextEditor.AttachDrive(1392870), lineAvailablePosition, managerInitializedPosition);

					break;

				case 1:

					clearQueue.ExitToolbar(lineAvailable, PaneManagerContextEditor.AttachDrive(1392878), PaneManagerContextEditor.AttachDrive(1392886), lineAvailablePosition, managerInitializedPosition, PaneManagerContextEditor.AttachDrive(1392894), (ContextStream)PaneManagerContextEditor.SaveLine(1392902));

					break;

				case 2:

					clearQueue.ExitToolbar(lineAvailable, lineAvailablePosition, managerInitializedPosition, lineAvailablePosition, managerInitializedPosition, PaneManagerContextEditor.AttachDrive(1392906));

					break;

				case 3:

					clearQueue.ExitToolbar(lineAvailable, PaneManagerContextEditor.AttachDrive(1392914), PaneManagerContextEditor.AttachDrive(1392922), lineAvailablePosition, managerInitializedPosition, PaneManagerContextEditor.AttachDrive(1392930), (ContextStream)PaneManagerContextEditor.SaveLine(1392938));

					break;

				case 4:

					clearQueue.ExitToolbar(lineAvailable, lineAvailablePosition, PaneManagerContextEditor.AttachDrive(1392942), lineAvailablePosition, managerInitializedPosition, PaneManagerContextEditor.AttachDrive(1392950), (ContextStream)PaneManagerContextEditor.SaveLine(1392958));

					break;

				case 5:

					clearQueue.ExitToolbar(lineAvailable, lineAvailablePosition, PaneManagerContextEditor.AttachDrive(1392962), managerInitializedPosition, lineAvailablePosition, PaneManagerContextEditor.AttachDrive(1392970));

					break;

				case 6:

					clearQueue.ExitToolbar(lineAvailable, PaneManagerContextEditor.AttachDrive(1392978), managerInitializedPosition, lineAvailablePosition, managerInitializedPosition, PaneManagerContextEditor.AttachDrive(1392986), (ContextStream)PaneManagerContextEditor.SaveLine(1392994));

					break;

				case 7:

					clearQueue.ExitToolbar(lineAvailable, PaneManagerContextEditor.AttachDrive(1392998), managerInitializedPosition, managerInitializedPosition, lineAvailablePosition, PaneManagerContextEditor.AttachDrive(1393006));

					break;

				default:

					clearQueue.ExitToolbar(lineAvailable, PaneManagerContextEditor.AttachDrive(1393014), PaneManagerContextEditor.AttachDrive(1393022), lineAvailablePosition, managerInitializedPosition);

					break;

			}

			// Restores the caller's SelectMenuItem, so the token looks unchanged once construction
			// finishes.
			lineAvailable.SelectMenuItem = borderColumn;

		}

		/// <summary>
		/// Makes two ProcessMenu calls on the RemoveImage context. Only the first one passes a
		/// computed value, ChangeDomain, which is entry 3 minus entry 1 of the namesCache list.
		/// </summary>
		internal override void DetachRegistry()
		{
			SelectionLayout.ProcessMenu(clearQueue.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1392614), PaneManagerContextEditor.AttachDrive(1392622), PaneManagerContextEditor.AttachDrive(1392630), PaneManagerContextEditor.AttachDrive(1392638), PaneManagerContextEditor.AttachDrive(1392646), ChangeDomain);

			SelectionLayout.ProcessMenu(clearQueue.ReduceDialog.RemoveImage, PaneManagerContextEditor.AttachDrive(1392654), PaneManagerContextEditor.AttachDrive(1392662), PaneManagerContextEditor.AttachDrive(1392670), PaneManagerContextEditor.AttachDrive(1392678), PaneManagerContextEditor.AttachDrive(1392686), PaneManagerContextEditor.AttachDrive(1392694));
		}

		/// <summary>
		/// Sends namesCache entries 0 to 3 to JoinEmulator in order. If that slot is missing or is
		/// not a SolutionList, the as cast yields null and the next line throws a
		/// NullReferenceException.
		/// </summary>
		internal override void ResolveNetwork()
		{
			SolutionList activityDone = activeMessage[SelectionLoader.namesCache] as SolutionList;

			double lineHorizontal = activityDone.BatchBuildNetwork(0);

			double lineHeader = activityDone.BatchBuildNetwork(1);

			double panelAddin = activityDone.BatchBuildNetwork(2);

			double paneEvents = activityDone.BatchBuildNetwork(3);

			SelectionLayout.JoinEmulator(clearQueue.ReduceDialog.RemoveImage, lineHorizontal, lineHeader, panelAddin, paneEvents, PaneManagerContextEditor.SaveLine(1392718));
		}

		/// <summary>
		/// Searches the childTimer table, nested under previousKeywords, for a key equal to the
		/// given name. It returns a TeltanexSettings only when that entry is an AspectStack whose
		/// categoryHandle tag matches one particular string. A missing table, a missing key or a
		/// different tag all give null.
		/// </summary>
		internal override GroupAttribute ViewVector(string lineAvailable)
		{
			TeltanexSettings datasetVertical = null;

			AddinHelper previousTarget = ClearResource[SelectionLoader.previousKeywords] as AddinHelper;

			if (previousTarget != null)
			{
				AddinHelper packageGroups = previousTarget[SelectionLoader.childTimer] as AddinHelper;

				if (packageGroups != null)
				{
					foreach (string tokenDataset in packageGroups.PublishProcess)
					{
						if (tokenDataset == lineAvailable)
						{
							AspectStack actionsColumn = packageGroups[tokenDataset] as AspectStack;

							if (actionsColumn != null)
							{
								// The empty default means an untagged entry compares as "" and so
								// does not match.
								string whiteThumb = actionsColumn.CleanPackage(SelectionLoader.categoryHandle, "");

								if (whiteThumb == IconConverterContextEditor.NavigateXmlFile(14339))
								{
									datasetVertical = new TeltanexSettings(actionsColumn);

									datasetVertical.AttachDrive = (AspectScope)PaneManagerContextEditor.SaveLine(1392726);
								}
							}
						}
					}
				}
			}

			return datasetVertical;
		}

		/// <summary>
		/// Returns the live store itself rather than a copy, so changes made through it affect this
		/// object.
		/// </summary>
		public AddinHelper PublishBookmark
		{
			get
			{
				return activeMessage;
			}
		}

		/// <summary>
		/// Computes entry 2 minus entry 0 of the namesCache list. For example, entries 10, 20, 35
		/// and 50 give 35 - 10 = 25.
		/// </summary>
		public virtual double QuoteComponent
		{
			get
			{
				SolutionList activityDone = activeMessage[SelectionLoader.namesCache] as SolutionList;

				double lineOrientation = activityDone.BatchBuildNetwork(0);

				double lineHeader = activityDone.BatchBuildNetwork(2);

				return lineHeader - lineOrientation;
			}
		}

		/// <summary>
		/// Computes entry 3 minus entry 1 of the same list. With the values above it gives 50 - 20
		/// = 30.
		/// </summary>
		public virtual double ChangeDomain
		{
			get
			{
				SolutionList activityDone = activeMessage[SelectionLoader.namesCache] as SolutionList;

				double lineOrientation = activityDone.BatchBuildNetwork(1);

				double lineHeader = activityDone.BatchBuildNetwork(3);

				return lineHeader - lineOrientation;
			}
		}

		public NetworkSet FindPartition
		{
			get
			{
				return clearQueue;
			}
		}

		/// <summary>
		/// The getter returns the field only. The setter also copies the wrapper's HidePartition
		/// into cancelHandle, or clears that slot when given null.
		/// </summary>
		public RegistryInvoker DisableToolbar
		{
			get
			{
				return firstPath;
			}

			set
			{
				firstPath = value;

				if (firstPath != null)
				{
					activeMessage[SelectionLoader.cancelHandle] = firstPath.HidePartition;
				}
				else
				{
					activeMessage[SelectionLoader.cancelHandle] = null;
				}
			}
		}

		/// <summary>
		/// Works like DisableToolbar, but copies into the outputList slot.
		/// </summary>
		public OutlineSet ShowServer
		{
			get
			{
				return lineHeader;
			}

			set
			{
				lineHeader = value;

				if (lineHeader != null)
				{
					activeMessage[SelectionLoader.outputList] = lineHeader.NavigateXmlFile;
				}
				else
				{
					activeMessage[SelectionLoader.outputList] = null;
				}
			}
		}

		/// <summary>
		/// The previousWrapper slot written here is the one the store-wrapping constructor reads
		/// back through RebuildAddin.
		/// </summary>
		public DeviceHelper EditStream
		{
			get
			{
				return reasonPosition;
			}

			set
			{
				reasonPosition = value;

				if (reasonPosition != null)
				{
					activeMessage[SelectionLoader.previousWrapper] = reasonPosition.SaveLine;
				}
				else
				{
					activeMessage[SelectionLoader.previousWrapper] = null;
				}
			}
		}

		/// <summary>
		/// Each read builds a new ActionEventArgs from the cancelEnabled list, and only when its
		/// OpenQueue equals one particular value. Changes to the returned object are not written
		/// back unless it is assigned again.
		/// </summary>
		public ActionEventArgs RebuildConnection
		{
			get
			{
				ActionEventArgs reportsInternet = null;

				SolutionList paneOperation = activeMessage[SelectionLoader.cancelEnabled] as SolutionList;

				if (paneOperation != null && paneOperation.OpenQueue == PaneManagerContextEditor.SaveLine(1392750))
				{
					reportsInternet = new ActionEventArgs(paneOperation.SavePage());
				}

				return reportsInternet;
			}
			set
			{
				if (value != null)
				{
					// Stores the six values in this exact order.
					activeMessage[SelectionLoader.cancelEnabled] = new SolutionList(new double[] { value.ToggleDatabase, value.EditConfig, value.RemoveProcess, value.DisposeMethod, value.ExitAssistant, value.EditSymbol });
				}
				else
				{
					activeMessage[SelectionLoader.cancelEnabled] = null;
				}
			}
		}

		public StreamService AttachSelection
		{
			get
			{
				return nameCount;
			}
			set
			{
				nameCount = value;
			}
		}

		/// <summary>
		/// Created in every constructor and never reassigned after that.
		/// </summary>
		private NetworkSet clearQueue;

		private RegistryInvoker firstPath;

		private OutlineSet lineHeader;

		private DeviceHelper reasonPosition;

		private StreamService nameCount;
	}

	/// <summary>
	/// Holds one AddinHelper store, either newly created or passed in.
	/// </summary>
	public class DeviceHelper
	{
		protected AddinHelper lineAvailable;

		/// <summary>
		/// Creates a new AspectStack tagged with the previousWrapper key under categoryHandle.
		/// </summary>
		internal DeviceHelper()
		{
			lineAvailable = new AspectStack();

			lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.previousWrapper;
		}

		internal DeviceHelper(AddinHelper lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		internal AddinHelper SaveLine
		{
			get
			{
				return lineAvailable;
			}
		}

		/// <summary>
		/// Reads the userDataPosition tag, which defaults to "" when absent. A match with one
		/// particular string gives a TextFileService, and anything else gives a plain DeviceHelper
		/// over the same store.
		/// </summary>
		internal static DeviceHelper RebuildAddin(AddinHelper lineAvailable)
		{
			DeviceHelper messagesSize = null;

			string usefulClip = lineAvailable.CleanPackage(SelectionLoader.userDataPosition, "");

			if (usefulClip == IconConverterContextEditor.NavigateXmlFile(25315))
			{
				messagesSize = new TextFileService(lineAvailable);
			}
			else
			{
				messagesSize = new DeviceHelper(lineAvailable);
			}

			return messagesSize;
		}
	}
}

/*
 * Base type that keeps all of its state in one ImageCollection keyed by SolutionEventArgs entries.
 * Constructors either build that collection from a bitmap via PathSite.BuildDomain or, for
 * subclasses, start from a nearly empty one. Property setters keep a backing field and mirror the
 * linked object's value into the collection, clearing the entry on null. FindBuilder picks a
 * subclass by probing a stream with each subclass's static check in turn. DeployProject rewrites
 * the collection's ChangePartition stream and records a token in a QueueOptions entry.
 */
using System;
using System.Drawing;
using System.IO;

namespace MivaFen.Inspector
{
	public class FormInvoker
	{
		#region Fields

		/// <summary>
		/// The collection that every property reads and writes; PrintNetwork hands out this same
		/// object.
		/// </summary>
		private ImageCollection currentNode;

		/// <summary>
		/// The kind value that RemoveEmulator and ClearDomain use to choose between UncheckEmulator
		/// and IncreaseDatabase.
		/// </summary>
		private SymbolOptions addressSet;

		/// <summary>
		/// Protected so subclasses can assign it directly; doing so skips the SearchConnection
		/// setter's update of previousManager.
		/// </summary>
		protected ImageAttribute queryHeader;

		private QueueLayout addressMap;

		private ContextTree timer;

		private ViewList managerInstance;

		private DatabaseList previousContainer;

		/// <summary>
		/// Unlike the other linked objects, this one is only stored and never mirrored into the
		/// collection.
		/// </summary>
		private AspectContext generatorCache;

		#endregion Fields

		/// <summary>
		/// Used implicitly by subclass constructors such as FileEditor's, which then replace
		/// PrintNetwork; only the pathID entry is preset.
		/// </summary>
		internal FormInvoker ()
		{
			currentNode = new ImageCollection ();
			currentNode [SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
			addressSet = (SymbolOptions)PaneScopeAspectDesigner.HideSolution (1391933);
		}

		/// <summary>
		/// Creates a <see cref="FormInvoker" /> instance from the specified file name.
		/// </summary>
		public FormInvoker (string firstContainer) : this (firstContainer, PaneScopeAspectDesigner.HideSolution (1391937))
		{
		} // End Constructor FormInvoker

		/// <summary>
		/// The bitmap is disposed right after conversion, so the collection is built while the
		/// bitmap is still open.
		/// </summary>
		public FormInvoker (string firstContainer, int activeAddress)
		{
			Bitmap managerAttribute = new Bitmap (firstContainer);
			currentNode = PathSite.BuildDomain (managerAttribute, activeAddress);
			managerAttribute.Dispose ();
			addressSet = (SymbolOptions)PaneScopeAspectDesigner.HideSolution (1391941);
		}

		/// <summary>
		/// Creates a <see cref="FormInvoker" /> instance from a <see cref="Stream" />.
		/// </summary>
		public FormInvoker (Stream firstContainer) : this (firstContainer, PaneScopeAspectDesigner.HideSolution (1391945))
		{
		} // End Constructor FormInvoker

		/// <summary>
		/// Same as the path constructor, except that the image is decoded from the stream's current
		/// position.
		/// </summary>
		public FormInvoker (Stream firstContainer, int activeAddress)
		{
			Bitmap managerAttribute = new Bitmap (firstContainer);
			currentNode = PathSite.BuildDomain (managerAttribute, activeAddress);
			managerAttribute.Dispose ();
			addressSet = (SymbolOptions)PaneScopeAspectDesigner.HideSolution (1391949);
		}

		/// <summary>
		/// Creates a <see cref="FormInvoker" /> instance from a <see cref="Bitmap" />.
		/// </summary>
		public FormInvoker (Bitmap firstContainer) : this (firstContainer, PaneScopeAspectDesigner.HideSolution (1391953))
		{
		} // End Constructor FormInvoker

		/// <summary>
		/// The caller's bitmap is neither disposed nor stored.
		/// </summary>
		public FormInvoker (Bitmap firstContainer, int activeAddress)
		{
			currentNode = PathSite.BuildDomain (firstContainer, activeAddress);
			addressSet = (SymbolOptions)PaneScopeAspectDesigner.HideSolution (1391957);
		} // End Constructor FormInvoker

		/// <summary>
		/// Returns the live collection, not a copy; mutations through it change this instance.
		/// </summary>
		internal ImageCollection PrintNetwork
		{
			get { return currentNode; }
			set { currentNode = value; }
		} // End Property PrintNetwork

		public SymbolOptions CopyConfig
		{
			get { return addressSet; }
			internal set { addressSet = value; }
		} // End Property CopyConfig

		/// <summary>
		/// The unsigned subtraction is a one-comparison range test: with bounds low and span, kind
		/// passes only when low &lt;= kind &lt;= low + span. Say low is 5 and span is 2: kind 4
		/// wraps to 0xFFFFFFFF and fails, while kind 6 gives 1 and passes. Unmatched kinds fall
		/// back to UncheckEmulator.
		/// </summary>
		public int RemoveEmulator
		{
			get
			{
				int kind = (int)addressSet;
				if ((uint)(kind - PaneScopeAspectDesigner.HideSolution (1391837)) <= (uint)PaneScopeAspectDesigner.HideSolution (1391841))
					return UncheckEmulator;
				if ((uint)(kind - PaneScopeAspectDesigner.HideSolution (1391845)) <= (uint)PaneScopeAspectDesigner.HideSolution (1391849))
					return IncreaseDatabase;
				return UncheckEmulator;
			}
		} // End Property RemoveEmulator

		/// <summary>
		/// Uses the same range tests as RemoveEmulator but returns the other property in each
		/// branch, and defaults to IncreaseDatabase.
		/// </summary>
		public int ClearDomain
		{
			get
			{
				int kind = (int)addressSet;
				if ((uint)(kind - PaneScopeAspectDesigner.HideSolution (1391853)) <= (uint)PaneScopeAspectDesigner.HideSolution (1391857))
					return IncreaseDatabase;
				if ((uint)(kind - PaneScopeAspectDesigner.HideSolution (1391861)) <= (uint)PaneScopeAspectDesigner.HideSolution (1391865))
					return UncheckEmulator;
				return IncreaseDatabase;
			}
		} // End Property ClearDomain

		/// <summary>
		/// The same collection object, exposed under its QueueType base type.
		/// </summary>
		public QueueType Allocate
		{
			get { return currentNode; }
		} // End Property Allocate

		/// <summary>
		/// In the base class the setters do nothing; only overrides such as FileEditor's store a
		/// value.
		/// </summary>
		public virtual int UncheckEmulator
		{
			get { return currentNode.DeleteXmlFile (ImageOptionsAspectDesigner.BuildDomain (31241), PaneScopeAspectDesigner.HideSolution (1391869)); }
			set { }
		} // End Property UncheckEmulator

		public virtual int IncreaseDatabase
		{
			get { return currentNode.DeleteXmlFile (ImageOptionsAspectDesigner.BuildDomain (31254), PaneScopeAspectDesigner.HideSolution (1391873)); }
			set { }
		} // End Property IncreaseDatabase

		/// <summary>
		/// Reads by a string name with a default, but writes under the activeQuery key.
		/// </summary>
		public bool NavigateDevice
		{
			get { return currentNode.ProcessImage (ImageOptionsAspectDesigner.BuildDomain (25438), PaneScopeAspectDesigner.HideSolution (1391877) != 0); }
			set { currentNode [SolutionEventArgs.activeQuery] = new OptionsInvoker (value); }
		}

		/// <summary>
		/// Setting null removes the previousManager entry, so the field and the collection stay in
		/// step.
		/// </summary>
		public ImageAttribute SearchConnection
		{
			get { return queryHeader; }
			set
			{
				queryHeader = value;
				if (queryHeader != null)
					PrintNetwork [SolutionEventArgs.previousManager] = queryHeader.QuoteView;
				else
					PrintNetwork [SolutionEventArgs.previousManager] = null;
			}
		} // End Property SearchConnection

		/// <summary>
		/// The setter decides from a fixed list of values whether to throw; values that pass are
		/// stored as a ConnectionLayout double under addressAvailable.
		/// </summary>
		public int FreeCommand
		{
			get { return PrintNetwork.DeleteXmlFile (ImageOptionsAspectDesigner.BuildDomain (95672), PaneScopeAspectDesigner.HideSolution (1391881)); }
			set
			{
				if (value == PaneScopeAspectDesigner.HideSolution (1391885) || value == PaneScopeAspectDesigner.HideSolution (1391889) || value == PaneScopeAspectDesigner.HideSolution (1391893) || value == PaneScopeAspectDesigner.HideSolution (1391897)
					? PaneScopeAspectDesigner.HideSolution (1391909) != 0
					: (value == PaneScopeAspectDesigner.HideSolution (1391901) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution (1391905)) {
					throw new ArgumentOutOfRangeException (ImageOptionsAspectDesigner.BuildDomain (95707), ImageOptionsAspectDesigner.BuildDomain (95740));
				}
				PrintNetwork [SolutionEventArgs.addressAvailable] = new ConnectionLayout ((double)value);
			} // End Set
		} // End Property FreeCommand

		/// <summary>
		/// Both target entries are cleared first, so replacing the layout or setting null never
		/// leaves a stale payload. A TreeNodeLoader payload goes under currentHandler unchanged.
		/// Any other layout's ImageCollection payload has currentId and previousManager reset and
		/// goes under categoryAvailable. Because a FileSerializer can share another invoker's
		/// collection, that reset also changes the other invoker.
		/// </summary>
		public QueueLayout AllocatePane
		{
			get { return addressMap; }
			set
			{
				currentNode [SolutionEventArgs.categoryAvailable] = null;
				currentNode [SolutionEventArgs.currentHandler] = null;
				addressMap = value;
				if (addressMap != null) {
					var collectionConfig = addressMap.OrderPackage ();
					if (collectionConfig != null) {
						// Tested before the general case because TreeNodeLoader derives from
						// FileSerializer and would otherwise take the other branch.
						TreeNodeLoader timerId = addressMap as TreeNodeLoader;
						if (timerId != null) {
							currentNode [SolutionEventArgs.currentHandler] = collectionConfig;
						}
						else {
							ImageCollection activeAccess = collectionConfig as ImageCollection;
							if (activeAccess != null) {
								activeAccess [SolutionEventArgs.currentId] = new OptionsInvoker (PaneScopeAspectDesigner.HideSolution (1391913) != 0);
								activeAccess [SolutionEventArgs.previousManager] = null;
							}
							currentNode [SolutionEventArgs.categoryAvailable] = collectionConfig;
						}
					}
				}
			} // End Set
		} // End Property AllocatePane

		/// <summary>
		/// Keeps the field and the lastLog entry in step, clearing the entry on null.
		/// </summary>
		public ContextTree SortActivator
		{
			get { return timer; }
			set
			{
				timer = value;
				if (timer == null) {
					currentNode [SolutionEventArgs.lastLog] = null;
				}
				else {
					currentNode [SolutionEventArgs.lastLog] = timer.BuildDomain;
				}
			}
		} // End Property SortActivator

		/// <summary>
		/// Same mirroring pattern, using the parentUrl entry.
		/// </summary>
		public ViewList ChangeNetwork
		{
			get { return managerInstance; }
			set
			{
				managerInstance = value;
				if (managerInstance != null) {
					currentNode [SolutionEventArgs.parentUrl] = managerInstance.BuildFile;
				}
				else {
					currentNode [SolutionEventArgs.parentUrl] = null;
				}
			}
		} // End Property ChangeNetwork

		/// <summary>
		/// Same mirroring pattern, using the dataLength entry.
		/// </summary>
		public DatabaseList DisconnectXmlFile
		{
			get { return previousContainer; }
			set
			{
				previousContainer = value;
				if (previousContainer != null) {
					currentNode [SolutionEventArgs.dataLength] = previousContainer.BuildDomain;
				}
				else {
					currentNode [SolutionEventArgs.dataLength] = null;
				}
			}
		} // End Property DisconnectXmlFile

		public AspectContext InsertProject
		{
			get { return generatorCache; }
			set { generatorCache = value; }
		} // End Property InsertProject

		/// <summary>
		/// Creates a <see cref="FormInvoker" /> instance,
		/// automatically determining which sub-class to instantiate based on the information
		/// in a <see cref="Stream" />.
		/// </summary>
		public static FormInvoker FindBuilder (Stream firstContainer)
		{
			FormInvoker managerInstance = null;
			if (IconHelper.EnablePage (firstContainer)) {
				managerInstance = new IconHelper (firstContainer, PaneScopeAspectDesigner.HideSolution (1391917));
			}
			else if (SolutionList.GenerateResource (firstContainer)) {
				managerInstance = new SolutionList (firstContainer);
			}
			else if (DirectoryAttribute.PublishServer (firstContainer)) {
				managerInstance = new DirectoryAttribute (firstContainer);
			}
			else if (DeploymentStack.SearchAction (firstContainer)) {
				managerInstance = new DeploymentStack (firstContainer);
			}
			else if (PackageScope.SortDisk (firstContainer)) {
				managerInstance = new PackageScope (firstContainer);
			}
			else if (FileEditor.BuildFile (firstContainer)) {
				managerInstance = new FileEditor (firstContainer);
			}
			return managerInstance;
		} // End Function FindBuilder

		/// <summary>
		/// Creates a <see cref="FormInvoker" /> instance,
		/// automatically determining which sub-class to instantiate based on
		/// the file name specified.
		/// </summary>
		public static FormInvoker FindBuilder (string firstContainer)
		{
			// The stream is closed when this returns, so the chosen constructor must finish
			// reading before then.
			using (Stream bezierManager = File.OpenRead (firstContainer)) {
				return FindBuilder (bezierManager);
			}
		} // End Function FindBuilder

		/// <summary>
		/// Only two token values change ChangePartition; any other value leaves it as is and passes
		/// a null token to DeleteProject.
		/// </summary>
		public virtual void DeployProject (VectorToken firstContainer)
		{
			ImageList servicesToken = null;
			// Rewound first so either transformation reads the partition from its start.
			currentNode.ChangePartition.Position = PaneScopeAspectDesigner.HideSolution (1391921);
			if (firstContainer == VectorToken.ChkCollection) {
				servicesToken = SolutionEventArgs.currentMessage;
				currentNode.ChangePartition = ToolbarLayout.ReplaceConnection (currentNode.ChangePartition);
			}
			else if ((int)firstContainer == PaneScopeAspectDesigner.HideSolution (1391925)) {
				servicesToken = SolutionEventArgs.cancelList;
				ProjectSite colorManager = new ProjectSite (new QueueType ());
				DeploymentOptions container = new DeploymentOptions ();
				colorManager.UncheckEmulator (currentNode.ChangePartition, container);
				currentNode.ChangePartition = container;
			}
			// An existing ImageList in this entry is copied into a new QueueOptions that replaces
			// it, so later calls find a QueueOptions directly.
			QueueOptions collectionHeader = currentNode [SolutionEventArgs.uriAvailable] as QueueOptions;
			if (collectionHeader == null) {
				collectionHeader = new QueueOptions ();
				ImageList activeAccess = currentNode [SolutionEventArgs.uriAvailable] as ImageList;
				if (activeAccess != null) {
					collectionHeader.DisposeOutline (activeAccess);
				}
				currentNode [SolutionEventArgs.uriAvailable] = collectionHeader;
			}
			collectionHeader.DeleteProject (PaneScopeAspectDesigner.HideSolution (1391929), servicesToken);
		} // End Procedure DeployProject
	}
} // Namespace MivaFen.Inspector

/*
 * Models a stack object whose persistent state lives in one key/value dictionary (lineHeader),
 * with most properties reading and writing entries of it on demand rather than in fields. Two
 * factories build the right subclass: CloneMemory dispatches on the dictionary's type entry, and
 * ClearQueue dispatches on an XML element name and then calls CopyMenu, ResolveXmlFile and
 * IncreaseCommand in that order. ExtractBitmap is the matching XML writer. The ten boolean
 * properties share one integer bit mask stored under uriCache. The eight LineLayout properties are
 * mirrored into a sub-dictionary under currentKeywords. The bounding box is cached in nextVariable
 * and converted to and from the stored position through the container held in keywordsLength.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Xml;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Provides base class to define PDF stack structures.	
	/// </summary>
	public partial class SymbolStack
	{
		/// <summary>
		/// Allocated by both constructors with a length taken from SaveLine; no member of this
		/// class reads it afterwards.
		/// </summary>
		protected Double[] idAvailable;
		/// <summary>
		/// Flag switched by CopyMenu and IncreaseCommand, which ClearQueue calls before and after
		/// reading XML attributes.
		/// </summary>
		protected Boolean rootWindow;
		/// <summary>
		/// Type token returned by ChangeDevice; both constructors set it to
		/// StoreContext.lineAvailable.
		/// </summary>
		protected StoreContext sessionDisposed;
		/// <summary>
		/// New per instance. Only the protected constructor writes its string form into the
		/// dictionary, under firstName, so a stack wrapped from an existing dictionary keeps that
		/// dictionary's name.
		/// </summary>
		private Guid firstPath;
		/// <summary>
		/// Backing dictionary for nearly all state. Properties read it on every access, so
		/// replacing it through BatchBuildQueue changes what every getter returns.
		/// </summary>
		protected AddinHelper lineHeader;
		/// <summary>
		/// Exposed by RemoveIcon; set from a SaveLine constant by both constructors and again
		/// whenever a non-null manager is attached.
		/// </summary>
		protected Boolean reasonPosition;
		/// <summary>
		/// Cached LineLayout values. Each one is mirrored into the currentKeywords sub-dictionary
		/// under its own key by its property setter, and reloaded from there by QuoteToolbox.
		/// </summary>
		private LineLayout nameCount;
		private LineLayout currentCategory;
		private LineLayout currentSyncObject;
		private LineLayout pathCount;
		private LineLayout windowSet;
		private LineLayout captionCache;
		private LineLayout lastUrl;
		private LineLayout childContainer;
		/// <summary>
		/// Container this stack is attached to. It supplies the coordinate conversion for the box,
		/// the default level, the content array used when flattening, and the collection the stack
		/// is removed from.
		/// </summary>
		protected PaneInvoker keywordsLength;
		/// <summary>
		/// Child tree linked in both directions: the setter stores its dictionary under categoryID
		/// and calls its SelectTextFile with this stack.
		/// </summary>
		private AspectTree generatorSet;
		/// <summary>
		/// Cached bounding box. The SearchControl getter recomputes it whenever a container is
		/// attached, and ResolveXmlFile clears it after reading a new position.
		/// </summary>
		protected NetworkScope nextVariable;
		protected ContextSettings managerHandle;

		/// <summary>
		/// Initializes new instance of SymbolStack class.
		/// </summary>
		protected SymbolStack()
		{
			// The protected constructor builds a new dictionary with default entries: flags,
			// creation time, a name taken from the Guid, a default position and a default box.
			this.idAvailable = new double[PaneManagerContextEditor.SaveLine(2642895)];
			this.firstPath = Guid.NewGuid();
			this.lineHeader = new AspectStack();
			this.lineHeader[SelectionLoader.categoryHandle] = SelectionLoader.firstVersion;
			// The permission mask starts as a Component holding the SaveLine default;
			// CloseDockingPane and ChangePath read and update its AddMethod value.
			this.lineHeader[SelectionLoader.uriCache] = new Component(PaneManagerContextEditor.AttachDrive(2642899));
			this.lineHeader[SelectionLoader.logInstance] = new BuilderResolver(AssistantEditor.ExitAssistant(DateTime.Now));
			this.lineHeader[SelectionLoader.firstName] = new BuilderResolver(this.firstPath.ToString(IconConverterContextEditor.NavigateXmlFile(35070)));
			// Default position array. Only the two indexed slots are set explicitly, and any other
			// slots keep the double default of zero.
			double[] positionValues = new double[PaneManagerContextEditor.SaveLine(2642907)];
			positionValues[PaneManagerContextEditor.SaveLine(2642911)] = PaneManagerContextEditor.AttachDrive(2642915);
			positionValues[PaneManagerContextEditor.SaveLine(2642923)] = PaneManagerContextEditor.AttachDrive(2642927);
			this.lineHeader[SelectionLoader.activePropStore] = new SolutionList(positionValues);
			this.nextVariable = new NetworkScope(PaneManagerContextEditor.AttachDrive(2642935), PaneManagerContextEditor.AttachDrive(2642943), PaneManagerContextEditor.AttachDrive(2642951), PaneManagerContextEditor.AttachDrive(2642959));
			this.sessionDisposed = StoreContext.lineAvailable;
			// Goes through the CheckLine setter, which writes reasonAvailable only when the new
			// time differs from the value parsed from the dictionary.
			this.CheckLine = DateTime.Now;
			this.reasonPosition = PaneManagerContextEditor.SaveLine(2642971) != 0;
		}

		/// <summary>
		/// Initializes new instance of SymbolStack class.
		/// </summary>
		internal SymbolStack(AddinHelper lineAvailable, Boolean managerInitialized)
		{
			this.firstPath = Guid.NewGuid();
			// Wraps the given dictionary by reference, so later writes through this stack change
			// the caller's dictionary as well.
			this.lineHeader = lineAvailable;
			this.sessionDisposed = StoreContext.lineAvailable;
			this.idAvailable = new double[PaneManagerContextEditor.SaveLine(2642979)];
			this.reasonPosition = PaneManagerContextEditor.SaveLine(2642983) != 0;

			// Rebuilds managerHandle from the lastWindow entry only when the caller asks for it;
			// CloneMemory's fallback branch passes a SaveLine constant here.
			if (managerInitialized)
			{
				this.PublishProcess();
			}

			// Always run so the LineLayout fields reflect any entries already present in the
			// wrapped dictionary.
			this.QuoteToolbox();
		}

		/// <summary>
		/// Gets token that represents type of the stack.		
		/// </summary>
		public StoreContext ChangeDevice
		{
			get
			{
				return sessionDisposed;
			}
		}

		/// <summary>
		/// Gets unique ID of the stack.
		/// </summary>
		public Guid ViewStub
		{
			get
			{
				return firstPath;
			}
		}

		/// <summary>
		/// Gets dictionary that represents the contents of the stack.
		/// </summary>
		internal AddinHelper BatchBuildQueue
		{
			get
			{
				return this.lineHeader;
			}

			set
			{
				this.lineHeader = value;
			}
		}

		public Boolean RemoveIcon
		{
			get
			{
				return reasonPosition;
			}
		}

		/// <summary>
		/// Gets dictionary that represents the contents of the stack.
		/// </summary>
		public AddinHelper ChangeDeployment
		{
			get
			{
				return this.lineHeader;
			}
		}

		public LineLayout SaveResource
		{
			get
			{
				return nameCount;
			}

			set
			{
				nameCount = value;
				// Setting null removes the key from the currentKeywords sub-dictionary through
				// EnableProject; a non-null value creates the sub-dictionary when it is missing.
				this.EnableProject(IconConverterContextEditor.NavigateXmlFile(49154), nameCount);
			}
		}

		public LineLayout SaveToolbox
		{
			get
			{
				return currentCategory;
			}

			set
			{
				currentCategory = value;
				this.EnableProject(IconConverterContextEditor.NavigateXmlFile(505517), currentCategory);
			}
		}

		public LineLayout CopyResource
		{
			get
			{
				return currentSyncObject;
			}

			set
			{
				currentSyncObject = value;
				this.EnableProject(IconConverterContextEditor.NavigateXmlFile(30344), currentSyncObject);
			}
		}

		public LineLayout InsertReference
		{
			get
			{
				return pathCount;
			}

			set
			{
				pathCount = value;
				this.EnableProject(IconConverterContextEditor.NavigateXmlFile(30316), pathCount);
				// The namePosition entry is cleared because QuoteToolbox lets it override
				// pathCount. Leaving it would bring the old value back on the next load.
				this.lineHeader[SelectionLoader.namePosition] = null;
			}
		}

		public LineLayout SaveActivity
		{
			get
			{
				return windowSet;
			}

			set
			{
				windowSet = value;
				this.EnableProject(IconConverterContextEditor.NavigateXmlFile(503127), windowSet);
			}
		}

		public LineLayout DisablePlugin
		{
			get
			{
				return captionCache;
			}

			set
			{
				captionCache = value;
				this.EnableProject(IconConverterContextEditor.NavigateXmlFile(503041), captionCache);
			}
		}

		public LineLayout LoadDrive
		{
			get
			{
				return lastUrl;
			}

			set
			{
				lastUrl = value;
				this.EnableProject(IconConverterContextEditor.NavigateXmlFile(503447), lastUrl);
			}
		}

		public LineLayout BuildProcess
		{
			get
			{
				return childContainer;
			}

			set
			{
				childContainer = value;
				this.EnableProject(IconConverterContextEditor.NavigateXmlFile(503099), childContainer);
			}
		}

		public PaneInvoker FormatPartition
		{
			get
			{
				return keywordsLength;
			}

			// Assigning null only detaches the container; the stored position, level and cached
			// box stay as they are.
			internal set
			{
				keywordsLength = value;

				if (keywordsLength != null)
				{
					if (nextVariable != null)
					{
						// Converts the cached box into the container's coordinates and stores it
						// as the position, so position and box stay consistent after re-parenting.
						this.UnregisterTreeNode = OutlineSite.RebuildAddin(nextVariable, keywordsLength);
					}

					// The container's level is adopted only as a default: this stack's level must
					// be zero, the container's must be non-zero, and the dictionary must not
					// already hold the checked key.
					if (this.FindPartition == 0 && keywordsLength.CleanComponent != 0 && this.lineHeader[IconConverterContextEditor.NavigateXmlFile(2455)] == null)
					{
						this.FindPartition = keywordsLength.CleanComponent;
					}

					// Hook for subclasses; the base implementation does nothing.
					this.SaveMemory(keywordsLength);
				}
			}
		}

		public AspectTree UncheckCondition
		{
			get
			{
				return generatorSet;
			}

			set
			{
				// The previous child is detached before the replacement is linked, so a tree is
				// never left pointing at two stacks through this property.
				if (generatorSet != null)
				{
					generatorSet.DetachActivator();
				}

				generatorSet = value;

				if (generatorSet == null)
				{
					// Null removes the child's dictionary from this stack's dictionary; otherwise
					// the child's dictionary is stored by reference under categoryID.
					this.BatchBuildQueue[SelectionLoader.categoryID] = null;
				}
				else
				{
					this.BatchBuildQueue[SelectionLoader.categoryID] = generatorSet.BatchBuildQueue;
					generatorSet.SelectTextFile(this);
				}
			}
		}

		/// <summary>
		/// Gets level of the stack.
		/// </summary>
		public virtual Int32 FindPartition
		{
			get
			{
				// Reads the stored integer with a SaveLine default. A value below the SaveLine
				// threshold is shifted by adding a SaveLine offset before it is returned.
				Int32 value = this.lineHeader.AttachConnection(IconConverterContextEditor.NavigateXmlFile(96377), PaneManagerContextEditor.SaveLine(2642207));

				if (value < PaneManagerContextEditor.SaveLine(2642211))
				{
					value = PaneManagerContextEditor.SaveLine(2642215) + value;
				}

				return value;
			}

			set
			{
				// Only zero and three SaveLine-defined levels are accepted; any other value throws
				// before anything is stored.
				if (value != 0 && value != PaneManagerContextEditor.SaveLine(2642219) && value != PaneManagerContextEditor.SaveLine(2642223) && value != PaneManagerContextEditor.SaveLine(2642227))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14947));
				}

				// Stored as a numeric Component and pushed to the attached manager, so both sides
				// report the same level.
				this.lineHeader[SelectionLoader.cancelPosition] = new Component((Double)value);

				if (this.managerHandle != null)
				{
					this.managerHandle.CleanComponent = value;
				}
			}
		}

		public String IncreaseWindow
		{
			get
			{
				// Returns an empty string when the name entry is absent.
				return this.lineHeader.CleanPackage(SelectionLoader.firstName, string.Empty);
			}

			set
			{
				if (value != null)
				{
					// Null removes the entry rather than storing an empty string object.
					this.lineHeader[SelectionLoader.firstName] = new BuilderResolver(value);
				}
				else
				{
					this.lineHeader[SelectionLoader.firstName] = null;
				}
			}
		}

		public virtual String AttachConnection
		{
			get
			{
				return this.lineHeader.CleanPackage(IconConverterContextEditor.NavigateXmlFile(496287), string.Empty);
			}

			set
			{
				// Compares against the current getter result, so assigning an equal string does
				// not create a new dictionary object.
				if (value != this.AttachConnection)
				{
					this.lineHeader[SelectionLoader.pathPosition] = new BuilderResolver(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the creation date of the stack.
		/// </summary>
		public DateTime CheckLine
		{
			get
			{
				// The stored date string is parsed on every read by AssistantEditor.EditSymbol;
				// nothing is cached.
				String date = this.lineHeader.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1790), string.Empty);
				return AssistantEditor.EditSymbol(date);
			}

			set
			{
				if (value != this.CheckLine)
				{
					// Written only on change, in the string form produced by
					// AssistantEditor.ExitAssistant, which EditSymbol parses back.
					this.lineHeader[SelectionLoader.reasonAvailable] = new BuilderResolver(AssistantEditor.ExitAssistant(value));
				}
			}
		}

		/// <summary>
		/// Gets or sets the last modification date of the stack.
		/// </summary>
		public DateTime RemoveDockingPane
		{
			get
			{
				String date = this.lineHeader.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30002), string.Empty);
				return AssistantEditor.EditSymbol(date);
			}

			set
			{
				if (value != this.RemoveDockingPane)
				{
					this.lineHeader[SelectionLoader.queryPosition] = new BuilderResolver(AssistantEditor.ExitAssistant(value));
				}
			}
		}

		public Boolean NavigateConfig
		{
			get
			{
				// Each of the ten boolean properties from here down reads its mask through
				// CloseDockingPane and writes it through ChangePath, all sharing the single
				// integer stored under uriCache.
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642239));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642243), value);
			}
		}

		public Boolean UnregisterActivity
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642247));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642251), value);
			}
		}

		public Boolean Rebuild
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642255));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642259), value);
			}
		}

		public Boolean ProcessBookmark
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642263));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642267), value);
			}
		}

		public Boolean AllocateConfig
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642271));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642275), value);
			}
		}

		public Boolean ClearPlugin
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642279));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642283), value);
			}
		}

		public Boolean ViewSelection
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642287));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642291), value);
			}
		}

		public Boolean BuildDockingPane
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642295));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642299), value);
			}
		}

		public Boolean EditMenuItem
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642303));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642307), value);
			}
		}

		public Boolean CopyRegistry
		{
			get
			{
				return this.CloseDockingPane(PaneManagerContextEditor.SaveLine(2642311));
			}

			set
			{
				this.ChangePath(PaneManagerContextEditor.SaveLine(2642315), value);
			}
		}

		/// <summary>
		/// Gets or sets position of the stack.
		/// </summary>
		internal virtual ResourceTree UnregisterTreeNode
		{
			get
			{
				// A new ResourceTree is built on every read, from the stored position array when
				// one exists and from its default constructor otherwise.
				ResourceTree result = null;

				SolutionList position = this.lineHeader[SelectionLoader.activePropStore] as SolutionList;

				if (position != null)
				{
					result = new ResourceTree(position);
				}
				else
				{
					result = new ResourceTree();
				}

				return result;
			}

			set
			{
				if (value == null)
				{
					// A null position is rejected; the box and level paths depend on a position
					// always being present.
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(654004), IconConverterContextEditor.NavigateXmlFile(654029));
				}

				// Normalises the corners in place on the caller's object. For example llx 300, lly
				// 50, urx 100, ury 20 becomes llx 100, urx 300, lly 20, ury 50, so the lower
				// values always come first in each axis.
				if (value.SaveLine > value.AttachDrive)
				{
					Double temp = value.SaveLine;
					value.SaveLine = value.AttachDrive;
					value.AttachDrive = temp;
				}

				if (value.RebuildAddin > value.ToggleDatabase)
				{
					Double temp = value.RebuildAddin;
					value.RebuildAddin = value.ToggleDatabase;
					value.ToggleDatabase = temp;
				}

				this.lineHeader[SelectionLoader.activePropStore] = value.NavigateXmlFile;
			}
		}

		/// <summary>
		/// Gets or sets the bounding box of the stack.
		/// </summary>
		public virtual NetworkScope SearchControl
		{
			get
			{
				// While attached, the box is recomputed from the stored position on every read and
				// overwrites the cache. While detached, the cached value is returned, which is
				// null after ResolveXmlFile has read a new position.
				if (this.keywordsLength != null)
				{
					this.nextVariable = OutlineSite.SaveLine(this.UnregisterTreeNode, this.FormatPartition);
				}

				return this.nextVariable;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(21631), IconConverterContextEditor.NavigateXmlFile(654029));
				}

				// The box is cached first; when a container is attached it is also converted into
				// a stored position, and the position setter normalises the corners.
				this.nextVariable = value;

				if (this.keywordsLength != null)
				{
					this.UnregisterTreeNode = OutlineSite.RebuildAddin(value, keywordsLength);
				}
			}
		}

		/// <summary>
		/// Gets or sets associated stack manager.
		/// </summary>
		public virtual ContextSettings CleanPackage
		{
			get
			{
				return this.managerHandle;
			}

			set
			{
				// Acts only when the manager reference changes, so assigning the same manager
				// twice does not rebuild the lastWindow entry.
				if (this.managerHandle != value)
				{
					this.managerHandle = value;

					if (this.managerHandle != null)
					{
						// A new sub-dictionary under lastWindow holds the manager's ClearResource
						// under parentSyncObject; PublishProcess reads this same path back.
						AddinHelper documentInfo = new AddinHelper();
						documentInfo[SelectionLoader.parentSyncObject] = this.managerHandle.ClearResource;
						this.lineHeader[SelectionLoader.lastWindow] = documentInfo;

						this.reasonPosition = PaneManagerContextEditor.SaveLine(2642323) != 0;
					}
					else
					{
						this.lineHeader[SelectionLoader.lastWindow] = null;
					}
				}
			}
		}

		/// <summary>
		/// Draws the annotation into its page's content and removes it from the page.
		/// </summary>
		public void UncheckDirectory()
		{
			this.UncheckDirectory(null);
		}

		/// <summary>
		/// Draws the appearance into a new content stream added to the page's content array (the
		/// page's Contents must be an array), tagged with the structure element when one is given,
		/// and then removes the annotation from the page.
		/// </summary>
		public virtual void UncheckDirectory(StreamService lineAvailable)
		{
			// Requires an attached container whose dictionary holds a SolutionList under
			// valuesHandle; that array receives the new content stream at the end.
			SolutionList contents = this.keywordsLength.PublishBookmark[SelectionLoader.valuesHandle] as SolutionList;
			WindowType pageContent = new WindowType();
			pageContent.RemoveImage = new DirectoryContext();

			if (lineAvailable != null)
			{
				// NavigateAssembly and CheckAddin bracket the drawing so that only the appearance
				// written by UpdateWindow is enclosed with the structure element.
				this.keywordsLength.FindPartition.NavigateAssembly(lineAvailable);
			}

			this.UpdateWindow(pageContent.RemoveImage, false, false);

			if (lineAvailable != null)
			{
				this.keywordsLength.FindPartition.CheckAddin();
			}

			// The stack leaves the container's CloseSolution collection before the drawn content
			// is handed to the content array.
			bool removed = this.keywordsLength.CloseSolution.Remove(this);
			contents.ExtractOutline(pageContent);
		}

		/// <summary>
		/// Resets the resource of the stack.
		/// </summary>
		public void AttachReference(Boolean lineAvailable)
		{
			// Resets when no manager dictionary is stored, or unconditionally when the flag is
			// true.
			if (this.lineHeader[SelectionLoader.lastWindow] as AddinHelper == null || lineAvailable)
			{
				this.SortRegistry(PaneManagerContextEditor.SaveLine(2642363) != 0);
			}
		}

		public void CopyMenu()
		{
			// Called by ClearQueue before ResolveXmlFile; IncreaseCommand sets the flag again
			// afterwards and then also calls SortRegistry.
			this.rootWindow = PaneManagerContextEditor.SaveLine(2642367) != 0;
		}

		public void IncreaseCommand()
		{
			this.rootWindow = PaneManagerContextEditor.SaveLine(2642371) != 0;
			this.SortRegistry(PaneManagerContextEditor.SaveLine(2642375) != 0);
		}

		/// <summary>
		/// Creates new instance of PDF stack.
		/// </summary>
		internal static SymbolStack CloneMemory(AddinHelper lineAvailable)
		{
			SymbolStack result = null;

			// The type entry decides the subclass. Each subclass receives the same dictionary
			// object, so no state is copied.
			String type = lineAvailable.CleanPackage(SelectionLoader.messageID, string.Empty);

			if (type == IconConverterContextEditor.NavigateXmlFile(22952))
			{
				result = new GroupProvider(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23116))
			{
				result = new TextFileProvider(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(501015))
			{
				result = new WindowSerializer(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23019))
			{
				result = new MethodCollection(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23004))
			{
				// For this type the subclass depends on a nested dictionary under captionID. A
				// missing nested dictionary leaves captionID empty and selects BuilderStack.
				string captionID = string.Empty;
				AddinHelper metaVariable = lineAvailable[SelectionLoader.captionID] as AddinHelper;

				if (metaVariable != null)
				{
					captionID = metaVariable.CleanPackage(SelectionLoader.userDataPosition, string.Empty);
				}

				if (captionID == IconConverterContextEditor.NavigateXmlFile(14654))
				{
					result = new IconCollection(lineAvailable);
				}
				else
				{
					result = new BuilderStack(lineAvailable);
				}
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23129))
			{
				result = new ConfigProvider(lineAvailable);
				(result as ConfigProvider).ClearFunction();
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(22993))
			{
				result = new EditorList(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(22963))
			{
				result = new PathLoader(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23034))
			{
				// Four different type strings all produce StubType built from the same dictionary;
				// unlike ClearQueue, no DeleteTemplate is set here.
				result = new StubType(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23055))
			{
				result = new StubType(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23095))
			{
				result = new StubType(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23076))
			{
				result = new StubType(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(22974))
			{
				result = new ActivatorSite(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(97530))
			{
				result = new FileSet(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(29770))
			{
				result = new OutlineScope(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(503637))
			{
				result = new ProjectSite(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(503134))
			{
				string captionID = string.Empty;
				AddinHelper metaVariable = lineAvailable[SelectionLoader.captionID] as AddinHelper;

				if (metaVariable != null)
				{
					captionID = metaVariable.CleanPackage(SelectionLoader.userDataPosition, string.Empty);
				}

				if (captionID == IconConverterContextEditor.NavigateXmlFile(14654))
				{
					result = new AddinInvoker(lineAvailable);
				}
				else
				{
					result = new DriveTree(lineAvailable);
				}
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(503151))
			{
				result = new OutlineLoader(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(498619))
			{
				result = new PackageLayout(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(497604))
			{
				result = new SolutionSettings(lineAvailable);
			}
			else if (type == IconConverterContextEditor.NavigateXmlFile(23138))
			{
				result = new AspectTree(lineAvailable);
			}
			else
			{
				// Any unrecognised type falls back to the base class, with the manager-rebuild
				// flag taken from a SaveLine constant.
				result = new SymbolStack(lineAvailable, PaneManagerContextEditor.SaveLine(2642379) != 0);
			}

			return result;
		}

		/// <summary>
		/// Virtual method. Implemented in derived classes.
		/// </summary>
		protected virtual void SaveMemory(PaneInvoker lineAvailable)
		{
		}

		/// <summary>
		/// Sets a value of the PDF direct objects.
		/// </summary>
		/// <param name="lineAvailable">An PDF direct object.</param>
		internal virtual void AttachSymbol(MenuType lineAvailable)
		{
			// Null clears the valuesSet entry. Either path ends with SortRegistry, so subclasses
			// can rebuild after a change.
			if (lineAvailable != null)
			{
				// The object's ResolveNetwork must equal one of three SaveLine values; any other
				// value throws and leaves the stored entry unchanged.
				if ((Int32)lineAvailable.EditBuilder.ResolveNetwork != PaneManagerContextEditor.SaveLine(2642383) && (Int32)lineAvailable.EditBuilder.ResolveNetwork != PaneManagerContextEditor.SaveLine(2642387) && (Int32)lineAvailable.EditBuilder.ResolveNetwork != PaneManagerContextEditor.SaveLine(2642391))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(184326), IconConverterContextEditor.NavigateXmlFile(184349));
				}

				this.BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(lineAvailable.FreeView);
			}
			else
			{
				this.BatchBuildQueue[SelectionLoader.valuesSet] = null;
			}

			this.SortRegistry(PaneManagerContextEditor.SaveLine(2642403) != 0);
		}

		/// <summary>
		/// Gets a PDF direct object.
		/// </summary>
		/// <returns>An PDF direct object.</returns>
		internal virtual MenuType CleanOptions()
		{
			MenuType result = null;

			// Reverses AttachSymbol. The case is chosen by the stored array's length minus a
			// SaveLine offset, and any length not listed returns null.
			if (this.BatchBuildQueue[SelectionLoader.valuesSet] is SolutionList injectProperty)
			{
				Double[] values = injectProperty.SavePage();

				switch (values.Length - PaneManagerContextEditor.SaveLine(2642407))
				{
					case 0:
						result = new ReferenceFactory(values[PaneManagerContextEditor.SaveLine(2642411)]);
						break;
					case 2:
						// Three stored values are each scaled and offset by AttachDrive constants,
						// then truncated by the Byte cast to build the PackageSerializer.
						result = new PackageSerializer((Byte)(PaneManagerContextEditor.AttachDrive(2642415) * values[PaneManagerContextEditor.SaveLine(2642423)] + PaneManagerContextEditor.AttachDrive(2642427)), (Byte)(PaneManagerContextEditor.AttachDrive(2642435) * values[PaneManagerContextEditor.SaveLine(2642443)] + PaneManagerContextEditor.AttachDrive(2642447)), (Byte)(PaneManagerContextEditor.AttachDrive(2642455) * values[PaneManagerContextEditor.SaveLine(2642463)] + PaneManagerContextEditor.AttachDrive(2642467)));
						break;
					case 3:
						result = new SolutionDictionary(values[PaneManagerContextEditor.SaveLine(2642475)], values[PaneManagerContextEditor.SaveLine(2642479)], values[PaneManagerContextEditor.SaveLine(2642483)], values[PaneManagerContextEditor.SaveLine(2642487)]);
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Gets a dictionary that represents the contents of a PDF stack.
		/// </summary>
		internal virtual WindowType SaveComponent()
		{
			// Delegates to PluginList.ExitAssistant with this stack, its dictionary and a SaveLine
			// flag.
			return PluginList.ExitAssistant(this, this.lineHeader, PaneManagerContextEditor.SaveLine(2642491) != 0);
		}

		/// <summary>
		/// Virtual method. Implemented in derived classes.
		/// </summary>
		internal virtual void SortRegistry(Boolean lineAvailable)
		{
		}

		/// <summary>
		/// Virtual method. 
		/// </summary>
		internal virtual void PublishProcess()
		{
			// Rebuilds the manager only when the lastWindow dictionary holds a WindowType under
			// parentSyncObject that has a namesCache entry; any other shape leaves managerHandle
			// unchanged.
			if (this.lineHeader[SelectionLoader.lastWindow] is AddinHelper stackDictionary)
			{
				if (stackDictionary[SelectionLoader.parentSyncObject] is WindowType srmDict && srmDict[SelectionLoader.namesCache] != null)
				{
					managerHandle = new ContextSettings(srmDict);
					srmDict.FreeActivator = PaneManagerContextEditor.SaveLine(2642499) != 0;
				}
			}
		}

		/// <summary>
		/// Virtual method. Implemented in derived classes.
		/// </summary>
		internal virtual void QuoteToolbox()
		{
			// Each of the eight keys is loaded through AddDockingPane, which writes its field only
			// when the key holds a dictionary, so missing keys keep the previous value.
			if (this.lineHeader[SelectionLoader.currentKeywords] is AddinHelper pieceInfo)
			{
				this.AddDockingPane(pieceInfo, IconConverterContextEditor.NavigateXmlFile(49154), ref this.nameCount);
				this.AddDockingPane(pieceInfo, IconConverterContextEditor.NavigateXmlFile(505517), ref this.currentCategory);
				this.AddDockingPane(pieceInfo, IconConverterContextEditor.NavigateXmlFile(30344), ref this.currentSyncObject);
				this.AddDockingPane(pieceInfo, IconConverterContextEditor.NavigateXmlFile(30316), ref this.pathCount);
				this.AddDockingPane(pieceInfo, IconConverterContextEditor.NavigateXmlFile(503127), ref this.windowSet);
				this.AddDockingPane(pieceInfo, IconConverterContextEditor.NavigateXmlFile(503041), ref this.captionCache);
				this.AddDockingPane(pieceInfo, IconConverterContextEditor.NavigateXmlFile(503447), ref this.lastUrl);
				this.AddDockingPane(pieceInfo, IconConverterContextEditor.NavigateXmlFile(503099), ref this.childContainer);
			}

			// Runs last, so a namePosition entry takes precedence over the pathCount value loaded
			// from currentKeywords.
			if (this.lineHeader[SelectionLoader.namePosition] is AddinHelper registryTree)
			{
				this.pathCount = LineLayout.AttachNetwork(registryTree);
			}
		}

		protected void AddDockingPane(AddinHelper lineAvailable, String managerInitialized, ref LineLayout activeMessage)
		{
			// The ref parameter is assigned only on a hit, so a non-dictionary or absent entry
			// leaves the caller's field untouched.
			AddinHelper anQueue = lineAvailable[managerInitialized] as AddinHelper;

			if (anQueue != null)
			{
				activeMessage = LineLayout.AttachNetwork(anQueue);
			}
		}

		internal void EnableProject(String lineAvailable, LineLayout managerInitialized)
		{
			if (managerInitialized != null)
			{
				// The currentKeywords sub-dictionary is created lazily on the first non-null value
				// and stored back into the stack dictionary.
				if (this.lineHeader[SelectionLoader.currentKeywords] is AddinHelper next)
				{
					next[lineAvailable] = managerInitialized.ExitAssistant;
				}
				else
				{
					next = new AddinHelper();
					next[lineAvailable] = managerInitialized.ExitAssistant;
					this.lineHeader[SelectionLoader.currentKeywords] = next;
				}
			}
			else
			{
				if (this.lineHeader[SelectionLoader.currentKeywords] is AddinHelper next)
				{
					// Removing a value can empty the sub-dictionary. When its PublishBookmark
					// value matches the SaveLine constant, the whole currentKeywords entry is
					// dropped as well.
					next[lineAvailable] = null;

					if (next.PublishBookmark == PaneManagerContextEditor.SaveLine(2642503))
					{
						this.lineHeader[SelectionLoader.currentKeywords] = null;
					}
				}
			}
		}

		internal void UpdateWindow(Stream lineAvailable, Boolean managerInitialized, Boolean activeMessage)
		{
			// Draws the stack's appearance into the given stream through PluginList.AttachNetwork;
			// UncheckDirectory passes false for both flags.
			PluginList.AttachNetwork(this, this.lineHeader, lineAvailable, managerInitialized, activeMessage);
		}

		internal void FindServer(Int32 lineAvailable)
		{
			if (this.lineHeader[SelectionLoader.lastWindow] is AddinHelper stackDictionary)
			{
				// Visits every key of the manager dictionary and passes each sub-dictionary value
				// to LoadQueue with the same integer; entries of any other type are skipped.
				String[] keys = stackDictionary.PublishProcess;

				for (Int32 i = 0; i < keys.Length; i = i + 1)
				{
					DriveLoader key = SelectionLoader.CheckClient(keys[i]);

					if (stackDictionary[key] is AddinHelper subStackDict)
					{
						this.LoadQueue(subStackDict, lineAvailable);
					}
				}
			}
		}

		internal SolutionList SelectTreeNode()
		{
			// Default array used for any level not matched by the branches below.
			Double[] defaultValues = new Double[PaneManagerContextEditor.SaveLine(2642515)];
			defaultValues[PaneManagerContextEditor.SaveLine(2642519)] = PaneManagerContextEditor.AttachDrive(2642523);
			defaultValues[PaneManagerContextEditor.SaveLine(2642531)] = PaneManagerContextEditor.AttachDrive(2642535);
			SolutionList result = new SolutionList(defaultValues);

			Int32 level = FindPartition;

			// Each branch matches two level values. The first stores the position's RemoveProcess,
			// the third its DisposeMethod, and the second both.
			if (level == PaneManagerContextEditor.SaveLine(2642547) || level == PaneManagerContextEditor.SaveLine(2642559))
			{
				Double[] values = new Double[PaneManagerContextEditor.SaveLine(2642571)];
				values[PaneManagerContextEditor.SaveLine(2642575)] = PaneManagerContextEditor.AttachDrive(2642579);
				values[PaneManagerContextEditor.SaveLine(2642587)] = PaneManagerContextEditor.AttachDrive(2642591);
				values[PaneManagerContextEditor.SaveLine(2642599)] = this.UnregisterTreeNode.RemoveProcess;
				result = new SolutionList(values);
			}
			else if (level == PaneManagerContextEditor.SaveLine(2642551) || level == PaneManagerContextEditor.SaveLine(2642563))
			{
				Double[] values = new Double[PaneManagerContextEditor.SaveLine(2642603)];
				values[PaneManagerContextEditor.SaveLine(2642607)] = PaneManagerContextEditor.AttachDrive(2642611);
				values[PaneManagerContextEditor.SaveLine(2642619)] = PaneManagerContextEditor.AttachDrive(2642623);
				values[PaneManagerContextEditor.SaveLine(2642631)] = this.UnregisterTreeNode.RemoveProcess;
				values[PaneManagerContextEditor.SaveLine(2642635)] = this.UnregisterTreeNode.DisposeMethod;
				result = new SolutionList(values);
			}
			else if (level == PaneManagerContextEditor.SaveLine(2642555) || level == PaneManagerContextEditor.SaveLine(2642567))
			{
				Double[] values = new Double[PaneManagerContextEditor.SaveLine(2642639)];
				values[PaneManagerContextEditor.SaveLine(2642643)] = PaneManagerContextEditor.AttachDrive(2642647);
				values[PaneManagerContextEditor.SaveLine(2642655)] = PaneManagerContextEditor.AttachDrive(2642659);
				values[PaneManagerContextEditor.SaveLine(2642667)] = this.UnregisterTreeNode.DisposeMethod;
				result = new SolutionList(values);
			}

			return result;
		}

		private void LoadQueue(AddinHelper lineAvailable, Int32 managerInitialized)
		{
			// One protection map is shared by every ReplaceComponent call made for this
			// sub-dictionary, so state recorded for one page tree is visible to the later calls.
			Dictionary<AddinHelper, AddinHelper> protection = new Dictionary<AddinHelper, AddinHelper>();
			String type = lineAvailable.CleanPackage(SelectionLoader.messageID, string.Empty);

			// A sub-dictionary of this type is processed through its own previousKeywords tree.
			// Any other type is treated as a container, and each child dictionary that has a
			// previousKeywords tree is processed.
			if (type == IconConverterContextEditor.NavigateXmlFile(21684))
			{
				if (lineAvailable[SelectionLoader.previousKeywords] is AddinHelper pageTreeNode)
				{
					OutlineSite.ReplaceComponent(pageTreeNode, protection, managerInitialized);
				}
			}
			else
			{
				String[] keys = lineAvailable.PublishProcess;
				DriveLoader key = null;

				for (Int32 i = 0; i < keys.Length; i = i + 1)
				{
					key = SelectionLoader.CheckClient(keys[i]);

					if (lineAvailable[key] is AddinHelper subStackDict && subStackDict[SelectionLoader.previousKeywords] is AddinHelper pageTreeNode)
					{
						OutlineSite.ReplaceComponent(pageTreeNode, protection, managerInitialized);
					}
				}
			}
		}

		private Boolean CloseDockingPane(Int32 lineAvailable)
		{
			// A SaveLine default applies when no mask has been stored yet.
			Int32 permFlag = PaneManagerContextEditor.SaveLine(2642679);

			if (this.lineHeader[SelectionLoader.uriCache] is Component permissionFlag)
			{
				permFlag = (Int32)permissionFlag.AddMethod;
			}

			// True only when every bit of the tested mask is set. For example, stored 1010 tested
			// with 0010 is true, and tested with 0110 is false.
			return ((permFlag & lineAvailable) == lineAvailable);
		}

		internal void ChangePath(Int32 lineAvailable, Boolean managerInitialized)
		{
			if (!(this.lineHeader[SelectionLoader.uriCache] is Component permissionFlag))
			{
				// The mask Component is created on first write so that ChangePath always has a
				// value to update.
				permissionFlag = new Component();
				this.lineHeader[SelectionLoader.uriCache] = permissionFlag;
			}

			Int32 permFlag = (Int32)permissionFlag.AddMethod;

			if (managerInitialized)
			{
				// Sets or clears only the given bits. For example, stored 110 with bits 010
				// cleared becomes 100, and the other flags are untouched.
				permFlag = permFlag | lineAvailable;
			}
			else
			{
				permFlag = permFlag & ~lineAvailable;
			}

			permissionFlag.AddMethod = permFlag;
		}

		internal void ExtractBitmap(XmlWriter lineAvailable, Int32 managerInitialized)
		{
			// The base CleanAssistant returns a SaveLine-derived flag; subclasses can override it
			// to skip output. Nothing is written when it returns false.
			if (this.CleanAssistant(lineAvailable))
			{
				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(15819), managerInitialized.ToString());

				// Attributes are written before DetachForm adds child elements, because XmlWriter
				// accepts attributes only before an element's content.
				this.SelectMenu(lineAvailable);

				this.DetachForm(lineAvailable, managerInitialized);

				// Closes the element that attributes were written to; the writer must already be
				// inside that element when ExtractBitmap is called.
				this.UnregisterContext(lineAvailable);
			}
		}

		protected virtual Boolean CleanAssistant(XmlWriter lineAvailable)
		{
			return PaneManagerContextEditor.SaveLine(2642683) != 0;
		}

		protected virtual void SelectMenu(XmlWriter lineAvailable)
		{
			String settings = String.Empty;

			// Builds one attribute by concatenating a token for each set flag. ResolveXmlFile
			// reads the flags back by substring matching.
			if (this.NavigateConfig)
			{
				settings = IconConverterContextEditor.NavigateXmlFile(654110);
			}

			if (this.UnregisterActivity)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654131);
			}

			if (this.Rebuild)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654146);
			}

			if (this.ProcessBookmark)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654159);
			}

			if (this.AllocateConfig)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654174);
			}

			if (this.ClearPlugin)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654193);
			}

			if (this.ViewSelection)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654208);
			}

			if (this.BuildDockingPane)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654227);
			}

			if (this.CopyRegistry)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654242);
			}

			if (this.EditMenuItem)
			{
				settings = settings + IconConverterContextEditor.NavigateXmlFile(654273);
			}

			// The protection attribute is written only when at least one flag is set.
			if (settings != String.Empty)
			{
				lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(654300), settings);
			}

			lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(49862), this.IncreaseWindow);

			ResourceTree position = this.UnregisterTreeNode;

			// The four position values are written in the order llx, lly, urx, ury with invariant
			// culture, matching the split-and-parse order in ResolveXmlFile.
			lineAvailable.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(104132), String.Format(CultureInfo.InvariantCulture, IconConverterContextEditor.NavigateXmlFile(654311),
				position.SaveLine,
				position.RebuildAddin,
				position.AttachDrive,
				position.ToggleDatabase));

			// Dates equal to DateTime.MinValue are omitted from the output.
			if (this.RemoveDockingPane != DateTime.MinValue)
			{
				lineAvailable.WriteAttributeString(
					IconConverterContextEditor.NavigateXmlFile(654420),
					AssistantEditor.ExitAssistant(this.RemoveDockingPane));
			}

			if (this.CheckLine != DateTime.MinValue)
			{
				lineAvailable.WriteAttributeString(
					IconConverterContextEditor.NavigateXmlFile(654429),
					AssistantEditor.ExitAssistant(this.CheckLine));
			}
		}

		protected virtual void DetachForm(XmlWriter lineAvailable, Int32 managerInitialized)
		{
			lineAvailable.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(654454));
			// The AttachConnection text is written as a child element, and then the linked tree,
			// if any, writes its own element inside this one.
			lineAvailable.WriteString(this.AttachConnection);
			lineAvailable.WriteEndElement();

			if (this.UncheckCondition != null)
			{
				this.UncheckCondition.ExtractBitmap(lineAvailable, managerInitialized);
			}
		}

		protected void UnregisterContext(XmlWriter lineAvailable)
		{
			lineAvailable.WriteEndElement();
		}

		internal virtual void ResolveXmlFile(XmlNode lineAvailable, XmlNameCache managerInitialized)
		{
			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(15819)), out String attribute))
			{
				Int32 permFlag = PaneManagerContextEditor.SaveLine(2642707);

				// An unparsable value is ignored and leaves containerInitialized unchanged.
				if (Int32.TryParse(attribute, out permFlag))
				{
					this.BatchBuildQueue[SelectionLoader.containerInitialized] = new Component((Double)permFlag);
				}
			}

			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(654420)), out String length))
			{
				this.RemoveDockingPane = AssistantEditor.EditSymbol(length);
			}

			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(654300)), out String protections))
			{
				// When the attribute is present, every flag is assigned, so flags whose token is
				// missing are cleared rather than kept.
				this.NavigateConfig = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654471));

				this.UnregisterActivity = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654490));

				this.Rebuild = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654503));

				this.ProcessBookmark = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654514));

				this.AllocateConfig = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654527));

				this.ClearPlugin = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654544));

				this.ViewSelection = protections.Contains(IconConverterContextEditor.NavigateXmlFile(48871));

				this.BuildDockingPane = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654557));

				this.CopyRegistry = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654570));

				this.EditMenuItem = protections.Contains(IconConverterContextEditor.NavigateXmlFile(654599));
			}

			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(49862)), out String layOutID))
			{
				this.IncreaseWindow = layOutID;
			}

			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(104132)), out String positionValues))
			{
				// The split character and options come from SaveLine constants. The position is
				// read only when the piece count exceeds the SaveLine threshold.
				String[] valuesArray = positionValues.Split(new Char[] { (Char)PaneManagerContextEditor.SaveLine(2642719) }, (StringSplitOptions)PaneManagerContextEditor.SaveLine(2642723));

				if (valuesArray.Length > PaneManagerContextEditor.SaveLine(2642727))
				{
					ResourceTree position = UnregisterTreeNode;
					// A failed Double.TryParse yields zero for that coordinate rather than
					// throwing.
					Double.TryParse(valuesArray[PaneManagerContextEditor.SaveLine(2642731)], (NumberStyles)PaneManagerContextEditor.SaveLine(2642735), CultureInfo.InvariantCulture, out Double llx);
					position.SaveLine = llx;
					Double.TryParse(valuesArray[PaneManagerContextEditor.SaveLine(2642739)], (NumberStyles)PaneManagerContextEditor.SaveLine(2642743), CultureInfo.InvariantCulture, out Double lly);
					position.RebuildAddin = lly;
					Double.TryParse(valuesArray[PaneManagerContextEditor.SaveLine(2642747)], (NumberStyles)PaneManagerContextEditor.SaveLine(2642751), CultureInfo.InvariantCulture, out Double urx);
					position.AttachDrive = urx;
					Double.TryParse(valuesArray[PaneManagerContextEditor.SaveLine(2642755)], (NumberStyles)PaneManagerContextEditor.SaveLine(2642759), CultureInfo.InvariantCulture, out Double ury);
					position.ToggleDatabase = ury;

					// Clearing the cached box makes SearchControl recompute it from the new
					// position when a container is attached.
					this.nextVariable = null;
				}
			}

			if (lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(654429)), out String changeDate))
			{
				this.CheckLine = AssistantEditor.EditSymbol(changeDate);
			}

			if (lineAvailable.SelectSingleNode(new String[] { IconConverterContextEditor.NavigateXmlFile(654454) }) is XmlNode valueElement)
			{
				this.AttachConnection = valueElement.Content;
			}

			if (lineAvailable.SelectSingleNode(new String[] { IconConverterContextEditor.NavigateXmlFile(654624) }) is XmlNode resourceTreeElem)
			{
				// Assigning through UncheckCondition detaches any previous tree and links the new
				// one before its XML is read into it.
				this.UncheckCondition = new AspectTree();
				this.UncheckCondition.ResolveXmlFile(resourceTreeElem, managerInitialized);
			}
		}

		internal static SymbolStack ClearQueue(XmlNode lineAvailable, XmlNameCache managerInitialized)
		{
			SymbolStack result = null;

			// The element name selects the subclass, and for two names an attribute decides
			// between two classes. Unknown names return null, and none of the three loading calls
			// run.
			String lineDescription = lineAvailable.Name.Value;

			if (lineDescription == IconConverterContextEditor.NavigateXmlFile(92593))
			{
				result = new GroupProvider();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654635))
			{
				result = new ActivatorSite();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(104169))
			{
				result = new EditorList();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(34306))
			{
				lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(533535)), out String lineAttributes);
				if (lineAttributes == IconConverterContextEditor.NavigateXmlFile(654787))
				{
					result = new IconCollection();
				}
				else
				{
					result = new BuilderStack();
				}
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(104141))
			{
				result = new MethodCollection();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(104195))
			{
				lineAvailable.Attributes.TryGetValue(managerInitialized.GetName(IconConverterContextEditor.NavigateXmlFile(533535)), out String lineAttributes);
				if (lineAttributes == IconConverterContextEditor.NavigateXmlFile(654787))
				{
					result = new AddinInvoker();
				}
				else
				{
					result = new DriveTree();
				}
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(104178))
			{
				result = new OutlineLoader();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654652))
			{
				// Four element names all map to StubType and differ only in the DeleteTemplate
				// value set here.
				result = new StubType
				{
					DeleteTemplate = (WindowService)PaneManagerContextEditor.SaveLine(2642879)
				};
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(104695))
			{
				result = new StubType
				{
					DeleteTemplate = (WindowService)PaneManagerContextEditor.SaveLine(2642883)
				};
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654671))
			{
				result = new StubType
				{
					DeleteTemplate = (WindowService)PaneManagerContextEditor.SaveLine(2642887)
				};
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654688))
			{
				result = new StubType
				{
					DeleteTemplate = (WindowService)PaneManagerContextEditor.SaveLine(2642891)
				};
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654707))
			{
				result = new TextFileProvider();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654718))
			{
				result = new ConfigProvider();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654624))
			{
				result = new AspectTree();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654725))
			{
				result = new WindowSerializer();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654754))
			{
				result = new OutlineScope();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654765))
			{
				result = new PathLoader();
			}
			else if (lineDescription == IconConverterContextEditor.NavigateXmlFile(654774))
			{
				result = new SolutionSettings();
			}

			if (result != null)
			{
				// CopyMenu, ResolveXmlFile and IncreaseCommand run in this order, so
				// IncreaseCommand's SortRegistry sees the fully loaded attributes.
				result.CopyMenu();
				result.ResolveXmlFile(lineAvailable, managerInitialized);
				result.IncreaseCommand();
			}

			return result;
		}
	}
}

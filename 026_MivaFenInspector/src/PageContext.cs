/*
 * PageContext builds a sequence of WindowType entries in a SolutionList kept under
 * SelectionLoader.pathPosition, and each entry carries a TemplateDesigner that is finished and
 * replaced as the work moves on. ExtractOutline has to run first, because EditConfig and
 * TestOutline read back the list it stores. DockingPaneStack holds a MenuType together with
 * numeric and array settings, and RegistryAttribute reverses its rule on which MenuType values are
 * accepted, as BuilderFactory does over FormFactory. ResourceTree keeps four numbers in a
 * SolutionList, exposes them as two ActionList pairs and as two differences, and can combine two
 * trees. OpenQueue writes a tree's four numbers to a stream for the current designer.
 */
using System;
using System.Globalization;
using System.IO;

namespace MivaFen.Inspector
{
	public class PageContext : NetworkSet
	{
		/// <summary>
		/// This flag is exposed as ExtractTemplate and is overwritten by RemoveProcess and
		/// ExtractOutline.
		/// </summary>
		private bool activeManager;

		/// <summary>
		/// The two flags become the second and third arguments of the TemplateDesigner placed on
		/// the inherited childVariable. The first argument and the ExtractTemplate flag come from
		/// PaneManagerContextEditor.
		/// </summary>
		internal PageContext(PaneInvoker lineAvailable, bool managerInitialized, bool activeMessage)
		: base(lineAvailable)
		{
			childVariable.RemoveImage = new TemplateDesigner(PaneManagerContextEditor.SaveLine(1398662) != 0, managerInitialized, activeMessage);
			this.activeManager = PaneManagerContextEditor.SaveLine(1398666) != 0;
		}

		internal bool ExtractTemplate
		{
			get { return activeManager; }
		}

		/// <summary>
		/// This method acts only when childVariable holds a TemplateDesigner, and otherwise nothing
		/// is written. The tree's four numbers, in the order SaveLine, RebuildAddin, AttachDrive
		/// and ToggleDatabase, are serialized by SelectionLayout.JoinEmulator together with the
		/// invoker's CleanComponent, then handed to the designer.
		/// </summary>
		internal void OpenQueue(ResourceTree lineAvailable)
		{
			TemplateDesigner designer = childVariable.RemoveImage as TemplateDesigner;
			if (designer != null)
			{
				// lastPropStore must be a PaneInvoker at this point, because the as cast gives
				// null for any other type and reading CleanComponent from null throws.
				int code = (lastPropStore as PaneInvoker).CleanComponent;
				// The capacity taken from PaneManagerContextEditor is only a starting size, and
				// the stream grows if more data is written to it.
				MemoryStream stream = new MemoryStream(PaneManagerContextEditor.SaveLine(1398546));
				SelectionLayout.JoinEmulator(stream, lineAvailable.SaveLine, lineAvailable.RebuildAddin, lineAvailable.AttachDrive, lineAvailable.ToggleDatabase, code);
				// GetBuffer returns the stream's whole backing array, which can be longer than the
				// data written, so stream.Length is passed with it to mark where the data ends.
				designer.SaveDevice(stream.GetBuffer(), PaneManagerContextEditor.SaveLine(1398550), (int)stream.Length);
			}
		}

		/// <summary>
		/// This override resets the invoker's state and starts a fresh WindowType in the
		/// SolutionList that ExtractOutline stored under pathPosition. If that entry is not a
		/// SolutionList, list is null and DeployNode throws.
		/// </summary>
		internal override void EditConfig()
		{
			PaneInvoker invoker = lastPropStore as PaneInvoker;
			invoker.AttachBitmap = PaneManagerContextEditor.SaveLine(1398554) != 0;
			invoker.ShowProject((AssemblyInfo)PaneManagerContextEditor.SaveLine(1398558));
			invoker.FindPartition = null;
			SolutionList list = lastPropStore.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			list.DeployNode();
			// The old ReduceDialog is dropped from the field. The new entry gets its own
			// TemplateDesigner and mask flag before the list takes it through ExtractOutline.
			ReduceDialog = new WindowType();
			ReduceDialog.RemoveImage = new TemplateDesigner(PaneManagerContextEditor.SaveLine(1398562) != 0, PaneManagerContextEditor.SaveLine(1398566) != 0, PaneManagerContextEditor.SaveLine(1398570) != 0);
			ReduceDialog.HasMask = PaneManagerContextEditor.SaveLine(1398574) != 0;
			list.ExtractOutline(ReduceDialog);
		}

		/// <summary>
		/// This method closes the current entry and opens the next one. It finishes the designer
		/// with ExtractStub, stores activeOutput under queryHandle, replaces the entry's image with
		/// AttachCommand's result and adds the entry to the list. A new WindowType then takes its
		/// place and is inserted at the returned index plus an offset from
		/// PaneManagerContextEditor.
		/// </summary>
		public void TestOutline()
		{
			TemplateDesigner designer = ReduceDialog.RemoveImage as TemplateDesigner;
			designer.ExtractStub();
			ReduceDialog[SelectionLoader.queryHandle] = (OptionsConverter)SelectionLoader.activeOutput;
			// From here on, the closed entry's RemoveImage returns AttachCommand's result instead
			// of the designer, so later code must not expect a TemplateDesigner on it.
			ReduceDialog.RemoveImage = designer.AttachCommand();
			SolutionList list = lastPropStore.ClearResource[SelectionLoader.pathPosition] as SolutionList;
			// The index AttachBitmap returns is the anchor for inserting the next entry below, so
			// the new entry's position depends on this call.
			int index = list.AttachBitmap(ReduceDialog);
			ReduceDialog = new WindowType();
			// SelectIcon is read from the finished designer, so that setting carries over into the
			// next entry's designer.
			ReduceDialog.RemoveImage = new TemplateDesigner(PaneManagerContextEditor.SaveLine(1398578) != 0, designer.SelectIcon, PaneManagerContextEditor.SaveLine(1398582) != 0);
			ReduceDialog.HasMask = PaneManagerContextEditor.SaveLine(1398586) != 0;
			list.AddAspect(index + PaneManagerContextEditor.SaveLine(1398590), ReduceDialog);
		}

		/// <summary>
		/// This applies the same finishing steps as TestOutline, but the result is stored on
		/// childVariable instead of ReduceDialog, and nothing is added to the list. When
		/// ReduceDialog's image is not a TemplateDesigner, that part is skipped, while
		/// ExtractTemplate is still set.
		/// </summary>
		public override void RemoveProcess()
		{
			TemplateDesigner designer = ReduceDialog.RemoveImage as TemplateDesigner;
			if (designer != null)
			{
				designer.ExtractStub();
				childVariable[SelectionLoader.queryHandle] = (OptionsConverter)SelectionLoader.activeOutput;
				childVariable.RemoveImage = designer.AttachCommand();
			}
			activeManager = PaneManagerContextEditor.SaveLine(1398594) != 0;
		}

		/// <summary>
		/// This method starts everything over. It empties the messageCollection stack and pushes
		/// one DatabaseProvider with starting values. It puts a new SolutionList under pathPosition
		/// in place of any earlier one and an AddinHelper under previousKeywords. ReduceDialog
		/// becomes a new WindowType, which the list takes as its first entry.
		/// </summary>
		public void ExtractOutline()
		{
			messageCollection.Clear();
			DatabaseProvider provider = new DatabaseProvider();
			provider.PublishBookmark = PaneManagerContextEditor.AttachDrive(1398598);
			provider.PublishProcess = new double[PaneManagerContextEditor.SaveLine(1398606)];
			provider.AddMethod = (FunctionSettings)PaneManagerContextEditor.SaveLine(1398610);
			provider.SaveEmulator = (DomainCollection)PaneManagerContextEditor.SaveLine(1398614);
			activeMessage = PaneManagerContextEditor.SaveLine(1398618);
			messageCollection.Push(provider);
			ReduceDialog = new WindowType();
			ReduceDialog.RemoveImage = new TemplateDesigner(PaneManagerContextEditor.SaveLine(1398622) != 0, PaneManagerContextEditor.SaveLine(1398626) != 0, PaneManagerContextEditor.SaveLine(1398630) != 0);
			ReduceDialog.HasMask = PaneManagerContextEditor.SaveLine(1398634) != 0;
			SolutionList list = new SolutionList();
			// EditConfig and TestOutline read the list back from this key, so this store has to
			// happen before either of them is called.
			lastPropStore.ClearResource[SelectionLoader.pathPosition] = (OptionsConverter)list;
			list.ExtractOutline(ReduceDialog);
			lastPropStore.ClearResource[SelectionLoader.previousKeywords] = (OptionsConverter)new AddinHelper();
			activeManager = PaneManagerContextEditor.SaveLine(1398638) != 0;
		}

		/// <summary>
		/// If the invoker has no PublishProcess, the method throws InvalidOperationException before
		/// anything changes. The name from NavigateAssembly is computed before any settings are
		/// added, and at the end it is passed with the current designer to SelectionLayout.AddStub.
		/// </summary>
		public void ExitImage(GroupAttribute lineAvailable)
		{
			PaneInvoker invoker = lastPropStore as PaneInvoker;
			if (invoker.PublishProcess == null)
				throw new InvalidOperationException(IconConverterContextEditor.NavigateXmlFile(99391));
			string name = lastPropStore.NavigateAssembly(lineAvailable);
			// A TeltanexSettings is added on its own; anything else is cast to AssemblyCollection,
			// so a value of any other type throws NullReferenceException in the loop.
			TeltanexSettings settings = lineAvailable as TeltanexSettings;
			if (settings != null)
			{
				invoker.PublishProcess.DeployNode.EditConfig.Add(settings);
			}
			else
			{
				AssemblyCollection collection = lineAvailable as AssemblyCollection;
				for (int i = PaneManagerContextEditor.SaveLine(1398642); i < collection.ExitAssistant.Count; i += PaneManagerContextEditor.SaveLine(1398646))
				{
					// Entries that are not TeltanexSettings are added as null, because the "as"
					// cast yields null.
					invoker.PublishProcess.DeployNode.EditConfig.Add(collection.ExitAssistant[i] as TeltanexSettings);
				}
			}
			// The argument is added to CleanOptions only when IndexOf returns the number from
			// PaneManagerContextEditor. CleanOptions.RebuildAddin is set to one looked-up flag for
			// the Add and to another one right after it.
			if (invoker.CleanOptions.IndexOf(lineAvailable) == PaneManagerContextEditor.SaveLine(1398650))
			{
				invoker.CleanOptions.RebuildAddin = PaneManagerContextEditor.SaveLine(1398654) != 0;
				invoker.CleanOptions.Add(lineAvailable);
				invoker.CleanOptions.RebuildAddin = PaneManagerContextEditor.SaveLine(1398658) != 0;
			}
			SelectionLayout.AddStub(ReduceDialog.RemoveImage, name);
		}

		/// <summary>
		/// The current entry's image is handed to SelectionLayout.DetachClient whatever its type
		/// is.
		/// </summary>
		public void AddAspect()
		{
			SelectionLayout.DetachClient(ReduceDialog.RemoveImage);
		}
	}

	/// <summary>
	/// BuilderFactory holds two MenuType values with opposite rules. SaveLine accepts only a
	/// non-null ToolboxLoader, while RebuildAddin accepts any value that is not a ToolboxLoader,
	/// including null.
	/// </summary>
	public class BuilderFactory : FormFactory
	{
		private MenuType managerInitialized;

		public BuilderFactory(ToolboxLoader lineAvailable)
		: base((MenuType)lineAvailable)
		{
		}

		public override MenuType SaveLine
		{
			get { return lineAvailable; }
			set
			{
				// Null is checked first, so it raises ArgumentNullException rather than the
				// ArgumentException used for a wrong type.
				if (value == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(99539), IconConverterContextEditor.NavigateXmlFile(99550));
				ToolboxLoader loader = value as ToolboxLoader;
				if (loader == null)
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(99609));
				lineAvailable = value;
			}
		}

		public MenuType RebuildAddin
		{
			get { return managerInitialized; }
			set
			{
				if (value is ToolboxLoader)
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(99718));
				managerInitialized = value;
			}
		}
	}

	/// <summary>
	/// RegistryAttribute reverses the rule of DockingPaneStack: EditConfig must be a non-null
	/// ToolboxLoader, and the separate RemoveProcess accepts any MenuType that is not one. The base
	/// constructor assigns through the virtual EditConfig, so this override already applies during
	/// construction, and a null loader throws there.
	/// </summary>
	public class RegistryAttribute : DockingPaneStack
	{
		private MenuType lineAvailable;

		public RegistryAttribute(ToolboxLoader lineAvailable, double managerInitialized)
		: base(lineAvailable, managerInitialized)
		{
		}

		/// <summary>
		/// The base copy constructor writes the field directly and does not run this class's
		/// EditConfig setter.
		/// </summary>
		public RegistryAttribute(RegistryAttribute lineAvailable)
		: base(lineAvailable)
		{
		}

		public override MenuType EditConfig
		{
			get { return managerInitialized; }
			set
			{
				if (value == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(99539), IconConverterContextEditor.NavigateXmlFile(99550));
				ToolboxLoader loader = value as ToolboxLoader;
				if (loader == null)
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(99866));
				managerInitialized = value;
			}
		}

		public MenuType RemoveProcess
		{
			get { return lineAvailable; }
			set
			{
				if (value is ToolboxLoader)
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(99718));
				lineAvailable = value;
			}
		}
	}

	/// <summary>
	/// In this base class, EditConfig accepts any MenuType except a ToolboxLoader, and null is
	/// allowed.
	/// </summary>
	public class DockingPaneStack
	{
		protected MenuType managerInitialized;

		private double activeMessage;

		private DomainCollection lastPropStore;

		private FunctionSettings childVariable;

		private double messageCollection;

		private double[] activeManager;

		/// <summary>
		/// Every value is assigned through its property, so the EditConfig check runs, using a
		/// subclass override if there is one. Setting ReduceDialog to null last also triggers that
		/// setter's reset of AttachNetwork.
		/// </summary>
		public DockingPaneStack(MenuType lineAvailable, double managerInitialized)
		{
			this.EditConfig = lineAvailable;
			this.DisposeMethod = managerInitialized;
			this.ExitAssistant = (DomainCollection)PaneManagerContextEditor.SaveLine(1398678);
			this.EditSymbol = (FunctionSettings)PaneManagerContextEditor.SaveLine(1398682);
			this.AttachNetwork = PaneManagerContextEditor.AttachDrive(1398686);
			this.ReduceDialog = null;
		}

		/// <summary>
		/// A new PackageSerializer and a number from PaneManagerContextEditor are passed to the
		/// main constructor, so the same setter checks apply to them.
		/// </summary>
		public DockingPaneStack()
		: this(new PackageSerializer(), PaneManagerContextEditor.AttachDrive(1398694))
		{
		}

		/// <summary>
		/// A RegistryAttribute is refused here unless the new object is one too, so its rule for
		/// EditConfig cannot be bypassed by copying. The value from EditConfig is copied through DetachStore and the array is
		/// cloned, so the copy shares neither with the source.
		/// </summary>
		public DockingPaneStack(DockingPaneStack lineAvailable)
		{
			if (lineAvailable == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100076));
			if (lineAvailable is RegistryAttribute && !(this is RegistryAttribute))
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(100083));
			// When the source's EditConfig is null, the field is left null and DetachStore is not
			// called.
			if (lineAvailable.EditConfig != null)
				this.managerInitialized = lineAvailable.EditConfig.DetachStore();
			this.activeMessage = lineAvailable.DisposeMethod;
			this.lastPropStore = lineAvailable.ExitAssistant;
			this.childVariable = lineAvailable.EditSymbol;
			if (lineAvailable.ReduceDialog != null)
				this.activeManager = (double[])lineAvailable.ReduceDialog.Clone();
			this.messageCollection = lineAvailable.AttachNetwork;
		}

		public virtual MenuType EditConfig
		{
			get { return managerInitialized; }
			set
			{
				ToolboxLoader loader = value as ToolboxLoader;
				if (loader != null)
				throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(99971));
				this.managerInitialized = value;
			}
		}

		public double DisposeMethod
		{
			get { return activeMessage; }
			set
			{
				activeMessage = value;
			}
		}

		public DomainCollection ExitAssistant
		{
			get { return lastPropStore; }
			set
			{
				lastPropStore = value;
			}
		}

		public FunctionSettings EditSymbol
		{
			get { return childVariable; }
			set
			{
				childVariable = value;
			}
		}

		public double AttachNetwork
		{
			get { return messageCollection; }
			set
			{
				messageCollection = value;
			}
		}

		/// <summary>
		/// The array is stored as given, not copied. Setting it to null also resets AttachNetwork
		/// to a value from PaneManagerContextEditor, while a non-null array leaves AttachNetwork
		/// unchanged.
		/// </summary>
		public double[] ReduceDialog
		{
			get { return activeManager; }
			set
			{
				this.activeManager = value;
				if (activeManager == null)
					this.messageCollection = PaneManagerContextEditor.AttachDrive(1398670);
			}
		}
	}

	public partial class ResourceTree
	{
		/// <summary>
		/// The four numbers are kept as Components in this list. The properties below read them
		/// back with BatchBuildNetwork at positions taken from PaneManagerContextEditor.
		/// </summary>
		private SolutionList lineAvailable;

		public ResourceTree()
		{
			// The list starts over a new array whose size comes from PaneManagerContextEditor, so
			// every number in it is zero at first.
			lineAvailable = new SolutionList(new double[PaneManagerContextEditor.SaveLine(1398930)]);
		}

		/// <summary>
		/// Both pairs go through their property setters, which throw ArgumentNullException when a
		/// pair is null.
		/// </summary>
		public ResourceTree(ActionList lineAvailable, ActionList managerInitialized)
		: this()
		{
			this.ReplaceComponent = lineAvailable;
			this.EditConfig = managerInitialized;
		}

		/// <summary>
		/// The source's pairs are read as new ActionList values and written into this tree's own
		/// fresh list, so the two trees do not share storage.
		/// </summary>
		public ResourceTree(ResourceTree lineAvailable)
		: this()
		{
			if (lineAvailable == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(98183));
			ReplaceComponent = lineAvailable.ReplaceComponent;
			EditConfig = lineAvailable.EditConfig;
		}

		/// <summary>
		/// The given list becomes this tree's storage after it may have been reordered in place.
		/// Values from SavePage are compared at looked-up positions, and where the first value is
		/// larger, two entries are exchanged through a temporary. The caller's list is therefore
		/// changed and then shared with this tree.
		/// </summary>
		internal ResourceTree(SolutionList lineAvailable)
		{
			double[] values = lineAvailable.SavePage();
			if (values[PaneManagerContextEditor.SaveLine(1398954)] > values[PaneManagerContextEditor.SaveLine(1398958)])
			{
				OptionsConverter first = lineAvailable[PaneManagerContextEditor.SaveLine(1398962)];
				lineAvailable[PaneManagerContextEditor.SaveLine(1398966)] = lineAvailable[PaneManagerContextEditor.SaveLine(1398970)];
				lineAvailable[PaneManagerContextEditor.SaveLine(1398974)] = first;
			}
			if (values[PaneManagerContextEditor.SaveLine(1398978)] > values[PaneManagerContextEditor.SaveLine(1398982)])
			{
				OptionsConverter second = lineAvailable[PaneManagerContextEditor.SaveLine(1398986)];
				lineAvailable[PaneManagerContextEditor.SaveLine(1398990)] = lineAvailable[PaneManagerContextEditor.SaveLine(1398994)];
				lineAvailable[PaneManagerContextEditor.SaveLine(1398998)] = second;
			}
			this.lineAvailable = lineAvailable;
		}

		/// <summary>
		/// The four numbers in the list's order (see SaveLine, RebuildAddin, AttachDrive, ToggleDatabase).
		/// </summary>
		internal ResourceTree(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		: this(new double[] { lineAvailable, managerInitialized, activeMessage, lastPropStore })
		{
		}

		/// <summary>
		/// The same ordering is done on a plain array. The caller's array is changed in place
		/// before it is wrapped in a new SolutionList.
		/// </summary>
		internal ResourceTree(double[] lineAvailable)
		{
			if (lineAvailable[PaneManagerContextEditor.SaveLine(1399002)] > lineAvailable[PaneManagerContextEditor.SaveLine(1399006)])
			{
				double first = lineAvailable[PaneManagerContextEditor.SaveLine(1399010)];
				lineAvailable[PaneManagerContextEditor.SaveLine(1399014)] = lineAvailable[PaneManagerContextEditor.SaveLine(1399018)];
				lineAvailable[PaneManagerContextEditor.SaveLine(1399022)] = first;
			}
			if (lineAvailable[PaneManagerContextEditor.SaveLine(1399026)] > lineAvailable[PaneManagerContextEditor.SaveLine(1399030)])
			{
				double second = lineAvailable[PaneManagerContextEditor.SaveLine(1399034)];
				lineAvailable[PaneManagerContextEditor.SaveLine(1399038)] = lineAvailable[PaneManagerContextEditor.SaveLine(1399042)];
				lineAvailable[PaneManagerContextEditor.SaveLine(1399046)] = second;
			}
			this.lineAvailable = new SolutionList(lineAvailable);
		}

		internal SolutionList NavigateXmlFile
		{
			get { return lineAvailable; }
			set { lineAvailable = value; }
		}

		/// <summary>
		/// Each getter reads the current value from the list. Each internal setter stores a new
		/// Component at the matching position.
		/// </summary>
		public double SaveLine
		{
			get { return lineAvailable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1398746)); }
			internal set { lineAvailable[PaneManagerContextEditor.SaveLine(1398750)] = new Component(value); }
		}

		public double RebuildAddin
		{
			get { return lineAvailable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1398754)); }
			internal set { lineAvailable[PaneManagerContextEditor.SaveLine(1398758)] = new Component(value); }
		}

		/// <summary>
		/// The getter returns a new ActionList on every call, so changing the returned object does
		/// not change the tree. To change the tree, assign a pair back through the setter.
		/// </summary>
		public ActionList ReplaceComponent
		{
			get { return new ActionList(lineAvailable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1398762)), lineAvailable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1398766))); }
			set
			{
				if (value == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100313));
				lineAvailable[PaneManagerContextEditor.SaveLine(1398770)] = new Component(value.SaveLine);
				lineAvailable[PaneManagerContextEditor.SaveLine(1398774)] = new Component(value.RebuildAddin);
			}
		}

		public double AttachDrive
		{
			get { return lineAvailable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1398778)); }
			internal set { lineAvailable[PaneManagerContextEditor.SaveLine(1398782)] = new Component(value); }
		}

		public double ToggleDatabase
		{
			get { return lineAvailable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1398786)); }
			internal set { lineAvailable[PaneManagerContextEditor.SaveLine(1398790)] = new Component(value); }
		}

		public ActionList EditConfig
		{
			get { return new ActionList(lineAvailable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1398794)), lineAvailable.BatchBuildNetwork(PaneManagerContextEditor.SaveLine(1398798))); }
			set
			{
				if (value == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100318));
				lineAvailable[PaneManagerContextEditor.SaveLine(1398802)] = new Component(value.SaveLine);
				lineAvailable[PaneManagerContextEditor.SaveLine(1398806)] = new Component(value.RebuildAddin);
			}
		}

		/// <summary>
		/// This is AttachDrive minus SaveLine. Setting it keeps SaveLine and moves only
		/// AttachDrive: with SaveLine 2 and a value of 3, AttachDrive becomes 5. A value below the
		/// bound from PaneManagerContextEditor throws ArgumentOutOfRangeException.
		/// </summary>
		public double RemoveProcess
		{
			get { return AttachDrive - SaveLine; }
			internal set
			{
				if (value < PaneManagerContextEditor.AttachDrive(1398810))
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(100323));
				AttachDrive = SaveLine + value;
			}
		}

		/// <summary>
		/// This works the same way for the second pair: it is ToggleDatabase minus RebuildAddin,
		/// and setting it moves only ToggleDatabase.
		/// </summary>
		public double DisposeMethod
		{
			get { return ToggleDatabase - RebuildAddin; }
			internal set
			{
				if (value < PaneManagerContextEditor.AttachDrive(1398818))
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(100386));
				ToggleDatabase = RebuildAddin + value;
			}
		}

		/// <summary>
		/// The four numbers and the two differences are formatted with the invariant culture, so
		/// the decimal separator does not depend on the current culture.
		/// </summary>
		public override string ToString()
		{
			object[] args = new object[PaneManagerContextEditor.SaveLine(1398826)];
			args[PaneManagerContextEditor.SaveLine(1398830)] = SaveLine;
			args[PaneManagerContextEditor.SaveLine(1398834)] = RebuildAddin;
			args[PaneManagerContextEditor.SaveLine(1398838)] = AttachDrive;
			args[PaneManagerContextEditor.SaveLine(1398842)] = ToggleDatabase;
			args[PaneManagerContextEditor.SaveLine(1398846)] = RemoveProcess;
			args[PaneManagerContextEditor.SaveLine(1398850)] = DisposeMethod;
			return String.Format(CultureInfo.InvariantCulture,
								IconConverterContextEditor.NavigateXmlFile(100451),
								args);
		}

		/// <summary>
		/// A null pair is rejected, and otherwise the pair's SaveLine and RebuildAddin are tested
		/// as the two coordinates.
		/// </summary>
		public bool ExitAssistant(ActionList lineAvailable)
		{
			if (lineAvailable == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100237));
			return ExitAssistant(lineAvailable.SaveLine, lineAvailable.RebuildAddin);
		}

		/// <summary>
		/// When the first value lies between SaveLine and AttachDrive and the second is at least
		/// RebuildAddin, the result is whether a 0/1 flag equals a number from
		/// PaneManagerContextEditor. The flag is 1 when the second value is above ToggleDatabase.
		/// Example: with RebuildAddin 0 and ToggleDatabase 10, a second value of 12 gives 1 and a
		/// value of 6 gives 0. Outside those ranges, a looked-up flag is returned.
		/// </summary>
		public bool ExitAssistant(double lineAvailable, double managerInitialized)
		{
			if (lineAvailable >= SaveLine && lineAvailable <= AttachDrive && managerInitialized >= RebuildAddin)
				return (!(managerInitialized <= ToggleDatabase) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1398854);
			return PaneManagerContextEditor.SaveLine(1398858) != 0;
		}

		/// <summary>
		/// For each pair, the larger of the two lower numbers and the smaller of the two upper
		/// numbers are kept. Example: SaveLine 1 and 3 with AttachDrive 5 and 8 give 3 and 5. With
		/// 1..2 against 4..6, the lower value 4 exceeds the upper value 2, so both collapse to one
		/// value from PaneManagerContextEditor.
		/// </summary>
		public static ResourceTree EditSymbol(ResourceTree lineAvailable, ResourceTree managerInitialized)
		{
			double minLine = Math.Max(lineAvailable.SaveLine, managerInitialized.SaveLine);
			double minCharacter = Math.Max(lineAvailable.RebuildAddin, managerInitialized.RebuildAddin);
			double maxLine = Math.Min(lineAvailable.AttachDrive, managerInitialized.AttachDrive);
			double maxCharacter = Math.Min(lineAvailable.ToggleDatabase, managerInitialized.ToggleDatabase);

			if (maxLine < minLine)
				minLine = maxLine = PaneManagerContextEditor.AttachDrive(1398862);
			if (maxCharacter < minCharacter)
				minCharacter = maxCharacter = PaneManagerContextEditor.AttachDrive(1398870);

			// The result is built through the four-number constructor, which can still reorder the
			// values.
			return new ResourceTree(minLine, minCharacter, maxLine, maxCharacter);
		}

		internal double[] AttachNetwork()
		{
			return lineAvailable.SavePage();
		}

		/// <summary>
		/// When the list is null, a looked-up flag is returned. If the first three numbers equal
		/// given values, the result is whether the fourth one does too, and otherwise another
		/// looked-up flag is returned.
		/// </summary>
		internal bool ReduceDialog
		{
			get
			{
				if (lineAvailable == null)
					return PaneManagerContextEditor.SaveLine(1398914) != 0;
				if (SaveLine == PaneManagerContextEditor.AttachDrive(1398878) && RebuildAddin == PaneManagerContextEditor.AttachDrive(1398886) && AttachDrive == PaneManagerContextEditor.AttachDrive(1398894))
					return ToggleDatabase == PaneManagerContextEditor.AttachDrive(1398902);
				return PaneManagerContextEditor.SaveLine(1398910) != 0;
			}
		}

		/// <summary>
		/// The tree is packed as two pairs, (SaveLine, RebuildAddin) and (AttachDrive,
		/// ToggleDatabase), in an array sized by PaneManagerContextEditor. Combining them with the
		/// given pairs is left to SelectionLayout.AttachDrive.
		/// </summary>
		internal ActionList[] JoinEmulator(ActionList[] lineAvailable)
		{
			ActionList[] ranges = new ActionList[PaneManagerContextEditor.SaveLine(1398918)];
			ranges[PaneManagerContextEditor.SaveLine(1398922)] = new ActionList(SaveLine, RebuildAddin);
			ranges[PaneManagerContextEditor.SaveLine(1398926)] = new ActionList(AttachDrive, ToggleDatabase);
			return SelectionLayout.AttachDrive(ranges, lineAvailable);
		}
	}
}

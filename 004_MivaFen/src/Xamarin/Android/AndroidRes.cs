/*
 * Holds several data shapes and one forwarding wrapper. ConditionOptions keeps parallel per-slot
 * int arrays sized at construction, and AttachDatabase keeps a running total over a prefix of one
 * of them. IconInvoker maps a small set of kind codes to sizes of 8, 16 or 32. TextFileLayout is a
 * holder for a byte buffer and some integers. DeploymentTable wraps another ToolboxSerializer and
 * passes almost every call on to it, leaving three members for subclasses to supply.
 */
namespace MivaFen.Xamarin.Android {
	/// <summary>
	/// Per-slot state: every array has one entry per slot, and the slot count is fixed when the
	/// object is built.
	/// </summary>
	internal class ConditionOptions {
		internal int versionCache;
		internal int rootContainer;
		internal int containerCache;
		internal int[] cancelEnabled;
		internal int outputList;
		internal int[] activeCancel;
		internal int[] optionsMap;
		internal int[] reasonHeader;
		internal int[][] pathEnabled;
		internal int lastName;
		internal int parentValues;
		/// <summary>
		/// The last argument sets only the length of the arrays and is not stored. The first four
		/// arguments go into fields whose names differ from the parameter names, as the next lines
		/// show.
		/// </summary>
		internal ConditionOptions(int versionCache, int rootContainer, int containerCache, int cancelEnabled, int outputList)
		{
			lastName = versionCache;
			parentValues = rootContainer;
			this.containerCache = containerCache;
			// The fourth argument lands in rootContainer, not in cancelEnabled.
			this.rootContainer = cancelEnabled;
			// New int arrays start at 0, and the rows of pathEnabled start as null, so callers
			// must allocate each row before using it.
			optionsMap = new int[outputList];
			this.cancelEnabled = new int[outputList];
			activeCancel = new int[outputList];
			pathEnabled = new int[outputList][];
			reasonHeader = new int[outputList];
			// Unlike the other arrays, every reasonHeader entry starts at -1, so it cannot be
			// mistaken for a real zero-based value.
			for (int i = outputList - 1; i >= 0; i--)
			{
				reasonHeader[i] = -1;
			}
		}
		/// <summary>
		/// Sets one slot of activeCancel and then recomputes versionCache as the sum of slots 0
		/// through that index, inclusive.
		/// </summary>
		internal virtual void AttachDatabase(int versionCache, int rootContainer)
		{
			// The index must lie between 0 and the slot count minus 1, or the array access throws
			// IndexOutOfRangeException.
			activeCancel[versionCache] = rootContainer;
			this.versionCache = 0;
			// Slots after the index are left out of the sum. For example, with activeCancel
			// {2,3,5}, the call AttachDatabase(1, 4) gives {2,4,5} and versionCache = 2 + 4 = 6,
			// and the 5 is not counted.
			for (int i = 0; i <= versionCache; i++)
			{
				this.versionCache += activeCancel[i];
			}
		}
	}
	/// <summary>
	/// Base for items that expose a tree-node number and a settable object. The constants are the
	/// only codes that AttachAspect accepts.
	/// </summary>
	internal abstract class IconInvoker {
		internal const int versionCache = 0;
		internal const int rootContainer = 4;
		internal const int containerCache = 3;
		internal const int cancelEnabled = 1;
		internal int outputList;
		internal int activeCancel;
		internal int optionsMap;
		internal bool reasonHeader;
		internal int pathEnabled;
		internal int lastName;
		internal int parentValues;
		protected IconInvoker()
		{
		}
		internal abstract int OpenTreeNode {
			get;
		}
		internal abstract object OpenReference {
			get;
			set;
		}
		/// <summary>
		/// Converts a kind code into a size by a fixed table. For example, AttachAspect(3) returns
		/// 32.
		/// </summary>
		internal static int AttachAspect(int versionCache)
		{
			switch (versionCache)
			{
				case 0:
					return 8;
				case 1:
					return 16;
				// Codes 3 and 4 share the 32 result.
				case 3:
				case 4:
					return 32;
				// Code 2 and every other value outside 0, 1, 3 and 4 throw ArgumentException
				// instead of returning a default.
				default:
					throw new System.ArgumentException();
				}
		}
	}
	/// <summary>
	/// Holds a byte buffer together with integer positions and flags, with no behaviour of its own.
	/// </summary>
	internal class TextFileLayout {
		internal byte[] versionCache;
		internal int rootContainer;
		internal int containerCache;
		internal int cancelEnabled;
		internal int outputList;
		internal int activeCancel;
		internal int optionsMap;
		internal int reasonHeader;
		internal int pathEnabled;
		internal bool lastName;
		internal int[] parentValues;
		internal int nextOptions;
		internal int nextManager;
		internal int messageCount;
		internal TextFileLayout()
		{
		}
		/// <summary>
		/// The three ints fill rootContainer, containerCache and cancelEnabled in that order. The
		/// other fields keep their defaults.
		/// </summary>
		internal TextFileLayout(int versionCache, int rootContainer, int containerCache, byte[] cancelEnabled)
		{
			this.rootContainer = versionCache;
			this.containerCache = rootContainer;
			this.cancelEnabled = containerCache;
			// The caller's array is stored itself, not a copy, so later writes by either side are
			// seen by both.
			this.versionCache = cancelEnabled;
		}
	}
	/// <summary>
	/// Wrapper for another ToolboxSerializer. Each interface member goes to a virtual member, and
	/// by default that member calls the wrapped instance. A subclass can change one operation by
	/// overriding it.
	/// </summary>
	internal abstract class DeploymentTable : ToolboxSerializer {
		/// <summary>
		/// The wrapped instance that receives every forwarded call. The constructor does not check
		/// it for null, so a null value fails on the first forwarded call.
		/// </summary>
		internal ToolboxSerializer nextManager;
		/// <summary>
		/// Set to PublishAction after CopyEditor or EnableServer.
		/// </summary>
		internal int messageCount;
		protected internal DeploymentTable(ToolboxSerializer versionCache)
		{
			nextManager = versionCache;
		}
		/// <summary>
		/// The explicit interface members call the virtual members, so an override in a subclass
		/// takes effect whether callers go through the interface or through the class.
		/// </summary>
		int ToolboxSerializer.ClearBookmark {
			get {
				return ClearBookmark;
			}
		}
		int ToolboxSerializer.SplitProject {
			get {
				return SplitProject;
			}
		}
		int ToolboxSerializer.DisableStream {
			get {
				return DisableStream;
			}
		}
		int ToolboxSerializer.PrintDevice {
			get {
				return PrintDevice;
			}
		}
		int ToolboxSerializer.InsertOutline {
			get {
				return InsertOutline;
			}
		}
		int ToolboxSerializer.EnableFile {
			get {
				return EnableFile;
			}
		}
		int ToolboxSerializer.RemoveCommand {
			get {
				return RemoveCommand;
			}
		}
		int ToolboxSerializer.PublishAction {
			get {
				return PublishAction;
			}
		}
		int ToolboxSerializer.EditTemplate {
			get {
				return EditTemplate;
			}
		}
		int ToolboxSerializer.DeployEditor {
			get {
				return DeployEditor;
			}
		}
		int ToolboxSerializer.CleanEmulator {
			get {
				return CleanEmulator;
			}
		}
		int ToolboxSerializer.CleanProject {
			get {
				return CleanProject;
			}
		}
		int ToolboxSerializer.CloseTemplate(int versionCache)
		{
			return CloseTemplate(versionCache);
		}
		int ToolboxSerializer.ClearOptions(int versionCache)
		{
			return ClearOptions(versionCache);
		}
		int ToolboxSerializer.SaveDisk(int versionCache, int rootContainer)
		{
			return SaveDisk(versionCache, rootContainer);
		}
		int ToolboxSerializer.ClosePage(int versionCache, int rootContainer)
		{
			return ClosePage(versionCache, rootContainer);
		}
		int ToolboxSerializer.PublishPane(int versionCache)
		{
			return PublishPane(versionCache);
		}
		int ToolboxSerializer.SaveWindow(int versionCache)
		{
			return SaveWindow(versionCache);
		}
		int ToolboxSerializer.ToggleLine(int versionCache)
		{
			return ToggleLine(versionCache);
		}
		void ToolboxSerializer.CopyEditor(int versionCache, int rootContainer)
		{
			CopyEditor(versionCache, rootContainer);
		}
		void ToolboxSerializer.EnableServer()
		{
			EnableServer();
		}
		TextFileService ToolboxSerializer.BuildDrive(TextFileService versionCache)
		{
			return BuildDrive(versionCache);
		}
		int ToolboxSerializer.DisposeFunction(int versionCache)
		{
			return DisposeFunction(versionCache);
		}
		int ToolboxSerializer.ReducePlugin(int versionCache)
		{
			return ReducePlugin(versionCache);
		}
		TextFileService ToolboxSerializer.ListCommand(TextFileService versionCache)
		{
			return ListCommand(versionCache);
		}
		int ToolboxSerializer.ListCommand()
		{
			return ListCommand();
		}
		int ToolboxSerializer.UncheckCondition(int versionCache)
		{
			return UncheckCondition(versionCache);
		}
		IconInvoker ToolboxSerializer.OrderAddin(IconInvoker versionCache, int rootContainer)
		{
			return OrderAddin(versionCache, rootContainer);
		}
		IconInvoker ToolboxSerializer.AddDomain(IconInvoker versionCache, int rootContainer)
		{
			return AddDomain(versionCache, rootContainer);
		}
		/// <summary>
		/// The default getters simply read the same property from the wrapped instance.
		/// </summary>
		internal virtual int ClearBookmark {
			get {
				return nextManager.ClearBookmark;
			}
		}
		internal virtual int SplitProject {
			get {
				return nextManager.SplitProject;
			}
		}
		internal virtual int DisableStream {
			get {
				return nextManager.DisableStream;
			}
		}
		internal virtual int PrintDevice {
			get {
				return nextManager.PrintDevice;
			}
		}
		internal virtual int InsertOutline {
			get {
				return nextManager.InsertOutline;
			}
		}
		internal virtual int EnableFile {
			get {
				return nextManager.EnableFile;
			}
		}
		internal virtual int RemoveCommand {
			get {
				return nextManager.RemoveCommand;
			}
		}
		internal virtual int PublishAction {
			get {
				return nextManager.PublishAction;
			}
		}
		internal virtual int EditTemplate {
			get {
				return nextManager.EditTemplate;
			}
		}
		internal virtual int DeployEditor {
			get {
				return nextManager.DeployEditor;
			}
		}
		internal virtual int CleanEmulator {
			get {
				return nextManager.CleanEmulator;
			}
		}
		internal virtual int CleanProject {
			get {
				return nextManager.CleanProject;
			}
		}
		internal virtual int CloseTemplate(int versionCache)
		{
			return nextManager.CloseTemplate(versionCache);
		}
		internal virtual int ClearOptions(int versionCache)
		{
			return nextManager.ClearOptions(versionCache);
		}
		internal virtual int SaveDisk(int versionCache, int rootContainer)
		{
			return nextManager.SaveDisk(versionCache, rootContainer);
		}
		internal virtual int ClosePage(int versionCache, int rootContainer)
		{
			return nextManager.ClosePage(versionCache, rootContainer);
		}
		internal virtual int PublishPane(int versionCache)
		{
			return nextManager.PublishPane(versionCache);
		}
		internal virtual int SaveWindow(int versionCache)
		{
			return nextManager.SaveWindow(versionCache);
		}
		internal virtual int ToggleLine(int versionCache)
		{
			return nextManager.ToggleLine(versionCache);
		}
		/// <summary>
		/// The call is forwarded first and messageCount is read afterwards, so messageCount
		/// reflects any change the wrapped call made to PublishAction.
		/// </summary>
		internal virtual void CopyEditor(int versionCache, int rootContainer)
		{
			nextManager.CopyEditor(versionCache, rootContainer);
			// Reading through the virtual property means an overriding subclass supplies the value
			// stored here.
			messageCount = PublishAction;
		}
		/// <summary>
		/// Follows the same forward-then-record order as CopyEditor.
		/// </summary>
		internal virtual void EnableServer()
		{
			nextManager.EnableServer();
			messageCount = PublishAction;
		}
		internal virtual TextFileService BuildDrive(TextFileService versionCache)
		{
			return nextManager.BuildDrive(versionCache);
		}
		internal virtual int DisposeFunction(int versionCache)
		{
			return nextManager.DisposeFunction(versionCache);
		}
		internal virtual int ReducePlugin(int versionCache)
		{
			return nextManager.ReducePlugin(versionCache);
		}
		internal virtual TextFileService ListCommand(TextFileService versionCache)
		{
			return nextManager.ListCommand(versionCache);
		}
		internal virtual int ListCommand()
		{
			return nextManager.ListCommand();
		}
		/// <summary>
		/// These three are not forwarded, so each concrete subclass must supply them itself.
		/// </summary>
		internal abstract int UncheckCondition(int versionCache);
		internal abstract IconInvoker OrderAddin(IconInvoker versionCache, int rootContainer);
		internal abstract IconInvoker AddDomain(IconInvoker versionCache, int rootContainer);
	}
}

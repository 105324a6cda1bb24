/*
 * Wraps native graphics objects, reached through ToolboxStream, in managed classes, and resolves
 * an embedded assembly at load time. Each handle class creates its native object in its
 * constructor and throws OutOfMemoryException when the returned pointer is zero. It releases that
 * object at most once, through a guarded method that Dispose or the finalizer calls. Its other
 * methods pass the stored pointer and their arguments to a ToolboxStream entry point.
 * ConnectionService declares virtual operations with empty bodies, which ReferenceTable overrides
 * to act on its own handle. EditorLayout carries four doubles that reach native code either as a
 * struct or packed into one 32-bit value.
 */
using System;
using System.Security;
using System.Reflection;



using System.Runtime.InteropServices;

using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Holds three version-style string constants; only the two internal ones can be read from
    /// other types.
    /// </summary>
    internal class EditorEditor
    {
        private const string rootUserData = "14.0.3";
        internal const string nodeCount = "14.0.3.0";
        internal const string lastCaption = "14.0.3";
    }
    /// <summary>
    /// Owns one native object built from an EditorLayout's four doubles. Other wrappers, such as
    /// ReferenceTable.ReduceServer, read its pointer directly.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class DiskDictionary : IDisposable
    {
        /// <summary>
        /// Native pointer, non-zero once the constructor returns. Releasing the object does not
        /// reset it, so the instance must not be used after Dispose.
        /// </summary>
        internal IntPtr rootUserData;
        /// <summary>
        /// Set once the native object has been released, so a second Dispose, or the finalizer
        /// after a Dispose, does nothing.
        /// </summary>
        private bool nodeCount;
        /// <summary>
        /// Passes the layout's ActionList struct by value, so later changes to the EditorLayout do
        /// not reach this native object.
        /// </summary>
        internal DiskDictionary(EditorLayout rootUserData)
        {
            this.rootUserData = ToolboxStream.DisposeOptions(rootUserData.rootUserData);
            if (this.rootUserData == IntPtr.Zero)
            {
                // The message text comes from OutlineCollection.SelectPage by numeric index; every
                // wrapper here uses the same pattern with its own index.
                throw new OutOfMemoryException(OutlineCollection.SelectPage(1));
            }
        }
        /// <summary>
        /// Shared release path. The bool argument is never read, so release works the same whether
        /// Dispose or the finalizer calls it. The flag is set even when the pointer is zero.
        /// </summary>
        protected virtual void BuildDockingPane(bool rootUserData)
        {
            if (nodeCount)
            {
                return;
            }
            if (this.rootUserData != IntPtr.Zero)
            {
                ToolboxStream.ExtractCondition(this.rootUserData);
            }
            nodeCount = true;
        }
        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization after
        /// releasing.
        /// </summary>
        ~DiskDictionary()
        {
            BuildDockingPane(false);
        }
        public void Dispose()
        {
            BuildDockingPane(true);
            // Must come after the release so a finalizer still runs if the release throws.
            GC.SuppressFinalize(this);
        }
        internal void OrderTeltanex(double rootUserData, double nodeCount, double lastCaption, double lastFilter)
        {
            ToolboxStream.ProcessPath(this.rootUserData, rootUserData, nodeCount, lastCaption, lastFilter);
        }
        /// <summary>
        /// Reads the IconInfo's pointer directly, so that IconInfo must still be undisposed when
        /// this is called.
        /// </summary>
        internal void DisableMemory(IconInfo rootUserData)
        {
            ToolboxStream.ViewSelection(this.rootUserData, rootUserData.rootUserData);
        }
    }
    /// <summary>
    /// Registers AppDomain-wide handlers before loading an assembly whose name is built from this
    /// one. The AssemblyResolve handler can therefore answer that load from an embedded resource.
    /// The loaded assembly is then kept to answer resource requests.
    /// </summary>
    internal class VectorManager
    {
        private static readonly Assembly rootUserData;
        static VectorManager()
        {
            // Both handlers must be attached before the Assembly.Load below, or that load could
            // not be satisfied by BuildDockingPane.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(DisableMemory);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(BuildDockingPane);
            var executingAssembly = Assembly.GetExecutingAssembly();
            // For a full name "Foo, Culture=neutral" this yields "Foo&". The same value is the
            // assembly name requested and the manifest resource name read.
            var assembyFullName = OrderTeltanex(executingAssembly);
            rootUserData = Assembly.Load(assembyFullName);
        }
        /// <summary>
        /// Has an empty body; calling it forces the static constructor to run, which attaches the
        /// resolvers and loads the embedded assembly.
        /// </summary>
        internal static void SelectPage()
        {
        }
        /// <summary>
        /// AssemblyResolve handler. It answers only names that begin with this assembly's simple
        /// name plus '&amp;'. It loads that assembly from the same-named manifest resource, after
        /// converting the resource through BookmarkLayout.SplitAspect. For any other name it
        /// returns null, so other handlers or normal lookup decide.
        /// </summary>
        private static Assembly BuildDockingPane(object rootUserData, ResolveEventArgs nodeCount)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var assemblyFullName = OrderTeltanex(executingAssembly);
            // The match is a prefix test, so a requested full name that carries version or culture
            // after the '&' name still matches.
            if (nodeCount.Name.StartsWith(assemblyFullName))
            {
                // The resource is looked up under the bare "Name&" string, not the requested full
                // name.
                var assembyStream = executingAssembly.GetManifestResourceStream(assemblyFullName);
                var data = BookmarkLayout.SplitAspect(97L, assembyStream);
                return Assembly.Load(data);
            }
            return null;
        }
        /// <summary>
        /// Cuts the full assembly name at its first comma and appends '&amp;'. A name with no comma
        /// is kept whole before the '&amp;' is added.
        /// </summary>
        private static string OrderTeltanex(System.Reflection.Assembly rootUserData)
        {
            var name = rootUserData.FullName;
            var commaIndex = name.IndexOf(',');
            if (commaIndex >= 0)
            {
                name = name.Substring(0, commaIndex);
            }
            return name + '&';
        }
        /// <summary>
        /// ResourceResolve handler. It returns the embedded assembly only when that assembly has a
        /// manifest resource whose name matches the request exactly. Otherwise it returns null.
        /// </summary>
        private static Assembly DisableMemory(object rootUserData, ResolveEventArgs nodeCount)
        {
            // While the static constructor is still running, the field is not yet assigned, and
            // resource requests then get null.
            if (VectorManager.rootUserData != null)
            {
                var manifestResourceNames = VectorManager.rootUserData.GetManifestResourceNames();
                foreach (string name in manifestResourceNames)
                {
                    if (name == nodeCount.Name)
                    {
                        return VectorManager.rootUserData;
                    }
                }
                return null;
            }
            // Reached only when the field is null, so this returns null as well.
            return VectorManager.rootUserData;
        }
    }
    /// <summary>
    /// Holds four doubles in a packed struct that is handed to native calls by value, or converted
    /// to one 32-bit value by SelectPage.
    /// </summary>
    internal class EditorLayout
    {
        internal ActionList rootUserData;
        internal EditorLayout(double rootUserData, double nodeCount, double lastCaption, double lastFilter)
        {
            this.rootUserData = new ActionList();
            this.rootUserData.rootUserData = rootUserData;
            this.rootUserData.nodeCount = nodeCount;
            this.rootUserData.lastCaption = lastCaption;
            this.rootUserData.lastFilter = lastFilter;
        }
        /// <summary>
        /// Scales each component by 255 and rounds to nearest by adding 0.5 before truncating. The
        /// first field fills the top byte. Example: (1.0, 0.5, 0.0, 1.0) gives 255, 128, 0, 255,
        /// which is 0xFF8000FF. No clamping is done, so callers keep every component within 0..1.
        /// </summary>
        internal uint SelectPage()
        {
            return ((uint)(rootUserData.rootUserData * 255.0 + 0.5) << 24)
                   + ((uint)(rootUserData.nodeCount * 255.0 + 0.5) << 16)
                   + ((uint)(rootUserData.lastCaption * 255.0 + 0.5) << 8)
                   + (uint)(rootUserData.lastFilter * 255.0 + 0.5);
        }
        /// <summary>
        /// Sequential layout with Pack = 1 fixes the four doubles in declaration order, back to
        /// back, when marshaled to ToolboxStream.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ActionList
        {
            internal double rootUserData;
            internal double nodeCount;
            internal double lastCaption;
            internal double lastFilter;
        }
    }
    /// <summary>
    /// Base for ReferenceTable. Every virtual does nothing here, except that the two matrix getters
    /// return a default PdfMatrix and NavigateConnection clears its last two outputs. Calls on a
    /// plain ConnectionService therefore have no effect.
    /// </summary>
    internal class ConnectionService
    {
        internal object rootUserData;
        internal ConnectionService()
        {
        }
        public virtual void Dispose()
        {
        }
        internal virtual void OrderTeltanex(double rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache)
        {
        }
        internal virtual void DisableMemory(double rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache)
        {
        }
        internal virtual void CleanServer(double rootUserData, double nodeCount, double lastCaption, double lastFilter)
        {
        }
        internal virtual void HideStub(int rootUserData)
        {
        }
        internal virtual void IncreasePage(int rootUserData)
        {
        }
        internal virtual void IncreasePackage(int rootUserData)
        {
        }
        internal virtual void SplitAspect(double rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache)
        {
        }
        /// <summary>
        /// Returns a default-constructed matrix; ReferenceTable instead fills one from native code,
        /// starting at identity.
        /// </summary>
        internal virtual PdfMatrix SaveOutline()
        {
            return new PdfMatrix();
        }
        internal virtual PdfMatrix UncheckBookmark()
        {
            return new PdfMatrix();
        }
        internal virtual void JoinDialog(MenuItemStack rootUserData, Aspect nodeCount)
        {
        }
        internal virtual void ReduceServer(DiskDictionary rootUserData, Aspect nodeCount, int lastCaption, int lastFilter)
        {
        }
        internal virtual void AddSolution(IconInfo rootUserData, double nodeCount)
        {
        }
        internal virtual void DisposeMemory(Aspect rootUserData, MenuItemStack nodeCount, byte lastCaption, byte lastFilter)
        {
        }
        internal virtual void ExitServer(int rootUserData, int nodeCount, int lastCaption, int lastFilter)
        {
        }
        internal virtual void RemovePlugin(ResourceEventArgs rootUserData)
        {
        }
        /// <summary>
        /// The first two ref values are left unchanged; only the last two are zeroed.
        /// </summary>
        internal virtual void NavigateConnection(ref int rootUserData, ref int nodeCount, ref int lastCaption, ref int lastFilter)
        {
            lastCaption = 0;
            lastFilter = 0;
        }
        internal virtual void OrderContext(ResourceEventArgs rootUserData, int nodeCount, int lastCaption)
        {
        }
        internal virtual void DisconnectClient(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
        }
        internal virtual void DisconnectClient(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
        }
        internal virtual void ReplaceBitmap(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
        }
        internal virtual void ReplaceBitmap(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
        }
        internal virtual void LoadConnection(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
        }
        internal virtual void AddImage(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
        }
        internal virtual void AddImage(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
        }
        internal virtual void GenerateFunction(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, byte[] previousManager, uint outputCache, double windowAvailable)
        {
        }
        internal virtual void GenerateFunction(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, byte[] previousManager, uint outputCache, double windowAvailable)
        {
        }
        internal virtual void EnablePartition(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, byte[] previousManager, double outputCache)
        {
        }
        internal virtual void EnablePartition(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, byte[] previousManager, double outputCache)
        {
        }
        internal virtual void ExitVector(double rootUserData, double nodeCount, double lastCaption, double lastFilter, EditorLayout previousManager, EditorLayout outputCache, bool windowAvailable)
        {
        }
        internal virtual void ProcessAspect(ResourceEventArgs rootUserData, double nodeCount)
        {
        }
    }
    /// <summary>
    /// Overrides every ConnectionService operation to act on a native object created from a
    /// ResourceEventArgs handle. Each call forwards this handle and its arguments to one
    /// ToolboxStream function.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class ReferenceTable : ConnectionService, IDisposable
    {
        /// <summary>
        /// Native pointer for this instance, kept in a field named like the ResourceEventArgs
        /// handle. Inside overrides, a parameter of the same name hides it, so those overrides
        /// write this.nodeCount.
        /// </summary>
        internal IntPtr nodeCount;
        /// <summary>
        /// Release flag; once true, further ClearControl calls return without calling native code.
        /// </summary>
        private bool lastCaption;
        internal ReferenceTable(ResourceEventArgs rootUserData)
        {
            // Reads the ResourceEventArgs pointer directly, so the argument must not be null or
            // disposed.
            nodeCount = ToolboxStream.ClearPackage(rootUserData.nodeCount);
            if (nodeCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineCollection.SelectPage(125));
            }
        }
        /// <summary>
        /// Same guarded release pattern as the other wrappers. The bool parameter is unused, and
        /// the flag is set even for a zero pointer.
        /// </summary>
        protected virtual void ClearControl(bool rootUserData)
        {
            if (lastCaption)
            {
                return;
            }
            if (nodeCount != IntPtr.Zero)
            {
                ToolboxStream.CopyToolbar(nodeCount);
            }
            lastCaption = true;
        }
        ~ReferenceTable()
        {
            ClearControl(false);
        }
        public override void Dispose()
        {
            ClearControl(true);
            GC.SuppressFinalize(this);
        }
        internal override void OrderTeltanex(double rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache)
        {
            ToolboxStream.RebuildBuilder(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
        }
        internal override void DisableMemory(double rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache)
        {
            ToolboxStream.DisposePackage(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
        }
        internal override void CleanServer(double rootUserData, double nodeCount, double lastCaption, double lastFilter)
        {
            ToolboxStream.CopyView(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter);
        }
        /// <summary>
        /// HideStub is the only override that checks a native return value; any non-zero status
        /// becomes an InvalidOperationException.
        /// </summary>
        internal override void HideStub(int rootUserData)
        {
            if (ToolboxStream.CopyPane(nodeCount, rootUserData) != 0)
            {
                throw new InvalidOperationException(OutlineCollection.SelectPage(64));
            }
        }
        internal override void IncreasePage(int rootUserData)
        {
            ToolboxStream.ViewServer(nodeCount, rootUserData);
        }
        internal override void IncreasePackage(int rootUserData)
        {
            ToolboxStream.ShowLine(nodeCount, rootUserData);
        }
        internal override void SplitAspect(double rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache)
        {
            ToolboxStream.JoinWindow(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
        }
        /// <summary>
        /// Starts from the identity coefficients a=1, b=0, c=0, d=1, e=0, f=0 and lets native code
        /// overwrite them by reference. If the call leaves them untouched, the result is the
        /// identity matrix.
        /// </summary>
        internal override PdfMatrix SaveOutline()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;
            ToolboxStream.JoinPlugin(nodeCount, ref a, ref b, ref c, ref d, ref e, ref f);
            return new PdfMatrix(a, b, c, d, e, f);
        }
        /// <summary>
        /// Same identity-seeded pattern as SaveOutline, filled by a different native function.
        /// </summary>
        internal override PdfMatrix UncheckBookmark()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;
            ToolboxStream.ChangeMethod(nodeCount, ref a, ref b, ref c, ref d, ref e, ref f);
            return new PdfMatrix(a, b, c, d, e, f);
        }
        /// <summary>
        /// Both arguments are dereferenced for their pointers, so neither may be null.
        /// </summary>
        internal override void JoinDialog(MenuItemStack rootUserData, Aspect nodeCount)
        {
            ToolboxStream.BuildBitmap(this.nodeCount, rootUserData.rootUserData, nodeCount.rootUserData);
        }
        internal override void ReduceServer(DiskDictionary rootUserData, Aspect nodeCount, int lastCaption, int lastFilter)
        {
            ToolboxStream.UpdateVector(this.nodeCount, rootUserData.rootUserData, nodeCount.rootUserData, lastCaption, lastFilter);
        }
        internal override void AddSolution(IconInfo rootUserData, double nodeCount)
        {
            ToolboxStream.AllocatePackage(this.nodeCount, rootUserData.rootUserData, nodeCount);
        }
        /// <summary>
        /// A null MenuItemStack is allowed and becomes a zero pointer. The Aspect argument is
        /// dereferenced without a check.
        /// </summary>
        internal override void DisposeMemory(Aspect rootUserData, MenuItemStack nodeCount, byte lastCaption, byte lastFilter)
        {
            var selection = nodeCount != null ? nodeCount.rootUserData : IntPtr.Zero;
            ToolboxStream.CleanDisk(this.nodeCount, rootUserData.rootUserData, selection, lastCaption, lastFilter);
        }
        /// <summary>
        /// Converts position and size to two corners before the native call. Example: (10, 20, 30,
        /// 40) is passed as 10, 20, 40, 60.
        /// </summary>
        internal override void ExitServer(int rootUserData, int nodeCount, int lastCaption, int lastFilter)
        {
            ToolboxStream.DisableGroup(this.nodeCount, rootUserData, nodeCount, rootUserData + lastCaption, nodeCount + lastFilter);
        }
        /// <summary>
        /// A null argument is allowed and passed as a zero pointer.
        /// </summary>
        internal override void RemovePlugin(ResourceEventArgs rootUserData)
        {
            if (rootUserData != null)
            {
                ToolboxStream.GenerateDevice(nodeCount, rootUserData.nodeCount);
            }
            else
            {
                ToolboxStream.GenerateDevice(nodeCount, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Native code reports two corners. The first corner is written back in place, and the
        /// second is turned into width and height. Example: corners (10, 20) and (110, 70) give
        /// rootUserData=10, nodeCount=20, lastCaption=100, lastFilter=50. This is the reverse of
        /// the conversion in ExitServer.
        /// </summary>
        internal override void NavigateConnection(ref int rootUserData, ref int nodeCount, ref int lastCaption, ref int lastFilter)
        {
            int sourceCaption = 0;
            int sourceFilter = 0;
            ToolboxStream.DeployAddin(this.nodeCount, ref rootUserData, ref nodeCount, ref sourceCaption, ref sourceFilter);
            // Must use the already-updated first corner from the native call; subtracting the
            // caller's original values would give a wrong size.
            lastCaption = sourceCaption - rootUserData;
            lastFilter = sourceFilter - nodeCount;
        }
        internal override void OrderContext(ResourceEventArgs rootUserData, int nodeCount, int lastCaption)
        {
            ToolboxStream.UncheckPlugin(this.nodeCount, rootUserData.nodeCount, nodeCount, lastCaption);
        }
        /// <summary>
        /// Each byte[] and IntPtr overload pair takes the same extra parameters but forwards to a
        /// different native function, so the source buffer type selects the entry point.
        /// </summary>
        internal override void DisconnectClient(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
            ToolboxStream.UncheckServer(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
        }
        internal override void DisconnectClient(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
            ToolboxStream.DisposeSolution(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
        }
        internal override void ReplaceBitmap(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
            ToolboxStream.CloseDeployment(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
        }
        internal override void ReplaceBitmap(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
            ToolboxStream.FormatMenu(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
        }
        internal override void LoadConnection(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
            ToolboxStream.SaveDirectory(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
        }
        internal override void AddImage(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
            ToolboxStream.ShowOptions(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
        }
        internal override void AddImage(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, double previousManager)
        {
            ToolboxStream.ChangeLine(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
        }
        internal override void GenerateFunction(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, byte[] previousManager, uint outputCache, double windowAvailable)
        {
            ToolboxStream.ExtractAddin(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable);
        }
        internal override void GenerateFunction(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, byte[] previousManager, uint outputCache, double windowAvailable)
        {
            ToolboxStream.DisableAspect(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable);
        }
        internal override void EnablePartition(byte[] rootUserData, uint nodeCount, uint lastCaption, int lastFilter, byte[] previousManager, double outputCache)
        {
            ToolboxStream.AddNetwork(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
        }
        internal override void EnablePartition(IntPtr rootUserData, uint nodeCount, uint lastCaption, int lastFilter, byte[] previousManager, double outputCache)
        {
            ToolboxStream.AddCondition(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
        }
        /// <summary>
        /// Packs both layouts to 32-bit values with EditorLayout.SelectPage and passes the flag as
        /// 1 or 0. Null layouts throw before native code runs.
        /// </summary>
        internal override void ExitVector(double rootUserData, double nodeCount, double lastCaption, double lastFilter, EditorLayout previousManager, EditorLayout outputCache, bool windowAvailable)
        {
            ToolboxStream.JoinMenu(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter, previousManager.SelectPage(), outputCache.SelectPage(), windowAvailable ? 1 : 0);
        }
        internal override void ProcessAspect(ResourceEventArgs rootUserData, double nodeCount)
        {
            ToolboxStream.AttachEditor(this.nodeCount, rootUserData.nodeCount, nodeCount);
        }
    }
    /// <summary>
    /// Owns a native object created from two ints. Other wrappers read its pointer, for example in
    /// ReferenceTable.JoinDialog and MenuItemStack-related calls.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class Aspect : IDisposable
    {
        internal IntPtr rootUserData;
        private bool nodeCount;
        internal Aspect(int rootUserData, int nodeCount)
        {
            this.rootUserData = ToolboxStream.ListEmulator(rootUserData, nodeCount);
            if (this.rootUserData == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineCollection.SelectPage(194));
            }
        }
        /// <summary>
        /// Guarded release, same pattern as DiskDictionary: runs native release once and ignores
        /// its bool argument.
        /// </summary>
        protected virtual void BuildDockingPane(bool rootUserData)
        {
            if (nodeCount)
            {
                return;
            }
            if (this.rootUserData != IntPtr.Zero)
            {
                ToolboxStream.FindLine(this.rootUserData);
            }
            nodeCount = true;
        }
        ~Aspect()
        {
            BuildDockingPane(false);
        }
        public void Dispose()
        {
            BuildDockingPane(true);
            GC.SuppressFinalize(this);
        }
        internal void OrderTeltanex(double rootUserData, double nodeCount)
        {
            ToolboxStream.SortRegistry(this.rootUserData, rootUserData, nodeCount);
        }
        internal void DisableMemory(double rootUserData, double nodeCount)
        {
            ToolboxStream.PublishMenuItem(this.rootUserData, rootUserData, nodeCount);
        }
        internal void CleanServer(double rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache)
        {
            ToolboxStream.OpenQueue(this.rootUserData, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache);
        }
        internal void HideStub()
        {
            ToolboxStream.ChangeSolution(rootUserData);
        }
        /// <summary>
        /// Passes each array with its own length. Both arrays are dereferenced, so null for either
        /// throws NullReferenceException before the native call.
        /// </summary>
        internal void IncreasePage(byte[] rootUserData, double[] nodeCount)
        {
            ToolboxStream.IncreaseRegistry(this.rootUserData, rootUserData, rootUserData.Length, nodeCount, nodeCount.Length);
        }
    }
    /// <summary>
    /// Owns a native object built from a ResourceEventArgs pointer, twelve doubles and an int.
    /// Apart from release, it is used only by having its pointer read by other wrappers.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class IconInfo : IDisposable
    {
        internal IntPtr rootUserData;
        private bool nodeCount;
        internal IconInfo(ResourceEventArgs rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache, double windowAvailable, double firstManager, double fontEnabled, double lockHeader, double lastLock, double categoryAvailable, double propStoreID, int lockSet)
        {
            // The ResourceEventArgs pointer is read here, so that argument must be non-null and
            // still undisposed.
            this.rootUserData = ToolboxStream.LoadPane(rootUserData.nodeCount, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable, firstManager, fontEnabled, lockHeader, lastLock, categoryAvailable, propStoreID, lockSet);
            if (this.rootUserData == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineCollection.SelectPage(255));
            }
        }
        /// <summary>
        /// Guarded release; the second and later calls return at once.
        /// </summary>
        protected virtual void BuildDockingPane(bool rootUserData)
        {
            if (nodeCount)
            {
                return;
            }
            if (this.rootUserData != IntPtr.Zero)
            {
                ToolboxStream.SplitDrive(this.rootUserData);
            }
            nodeCount = true;
        }
        ~IconInfo()
        {
            BuildDockingPane(false);
        }
        public void Dispose()
        {
            BuildDockingPane(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Owns a native object created from an EditorLayout struct and one double, and forwards
    /// further calls with that pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class MenuItemStack : IDisposable
    {
        internal IntPtr rootUserData;
        private bool nodeCount;
        internal MenuItemStack(EditorLayout rootUserData, double nodeCount)
        {
            // The layout is copied by value into the call, so the EditorLayout can change
            // afterwards without affecting this object.
            this.rootUserData = ToolboxStream.ExitCommand(rootUserData.rootUserData, nodeCount);
            if (this.rootUserData == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineCollection.SelectPage(322));
            }
        }
        /// <summary>
        /// Guarded release, identical in shape to the other wrappers.
        /// </summary>
        protected virtual void BuildDockingPane(bool rootUserData)
        {
            if (nodeCount)
            {
                return;
            }
            if (this.rootUserData != IntPtr.Zero)
            {
                ToolboxStream.UpdateBookmark(this.rootUserData);
            }
            nodeCount = true;
        }
        ~MenuItemStack()
        {
            BuildDockingPane(false);
        }
        public void Dispose()
        {
            BuildDockingPane(true);
            GC.SuppressFinalize(this);
        }
        internal void OrderTeltanex(double rootUserData, double nodeCount, double lastCaption, double lastFilter)
        {
            ToolboxStream.SaveAssembly(this.rootUserData, rootUserData, nodeCount, lastCaption, lastFilter);
        }
        internal void DisableMemory(double rootUserData, double nodeCount, double lastCaption, double lastFilter, double previousManager, double outputCache, double[] windowAvailable, int firstManager, int fontEnabled, double lockHeader)
        {
            // A null array is allowed and passed with a count of 0; otherwise the array's length
            // goes alongside it.
            int fontLayoutCount = windowAvailable != null ? windowAvailable.Length : 0;
            ToolboxStream.EnableProcess(this.rootUserData, rootUserData, nodeCount, lastCaption, lastFilter, previousManager, outputCache, windowAvailable, fontLayoutCount, firstManager, fontEnabled, lockHeader);
        }
        /// <summary>
        /// Reads the IconInfo pointer directly, so the IconInfo must not be null or disposed.
        /// </summary>
        internal void CleanServer(IconInfo rootUserData)
        {
            ToolboxStream.PrintPane(this.rootUserData, rootUserData.rootUserData);
        }
    }
    /// <summary>
    /// Owns a native object described by two corners, and also stores the region's width and height
    /// for later calls. The constructors choose between two native creation paths by a flag, or
    /// derive a new object from an existing instance.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal class ResourceEventArgs : IDisposable
    {
        /// <summary>
        /// Set to 4 or 1 by the creation flag. In the code shown it is read only when copied into
        /// an instance derived from this one.
        /// </summary>
        private int rootUserData;
        internal IntPtr nodeCount;
        /// <summary>
        /// Width derived from the corners; with corners (0, 0) and (640, 480) this is 640.
        /// </summary>
        internal int lastCaption;
        /// <summary>
        /// Height derived from the corners; with the same example this is 480.
        /// </summary>
        internal int lastFilter;
        /// <summary>
        /// Release flag; once true, CleanServer does nothing.
        /// </summary>
        private bool previousManager;
        /// <summary>
        /// Defaults the creation flag to true, selecting the FormatVector path.
        /// </summary>
        internal ResourceEventArgs(int rootUserData, int nodeCount, int lastCaption, int lastFilter)
            : this(rootUserData, nodeCount, lastCaption, lastFilter, true)
        {
        }
        internal ResourceEventArgs(int rootUserData, int nodeCount, int lastCaption, int lastFilter, bool previousManager)
        {
            // Size is computed from the caller's corners before the native call, whichever branch
            // runs.
            this.lastCaption = lastCaption - rootUserData;
            this.lastFilter = lastFilter - nodeCount;
            if (previousManager)
            {
                this.rootUserData = 4;
                this.nodeCount = ToolboxStream.FormatVector(rootUserData, nodeCount, lastCaption, lastFilter);
            }
            else
            {
                this.rootUserData = 1;
                this.nodeCount = ToolboxStream.UnregisterTextFile(rootUserData, nodeCount, lastCaption, lastFilter);
            }
            if (this.nodeCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineCollection.SelectPage(381));
            }
        }
        /// <summary>
        /// Creates from an existing pointer plus corners. With the flag true, the pointer is passed
        /// to ViewEmulator. With the flag false, only the four ints go to UnregisterTextFile.
        /// </summary>
        internal ResourceEventArgs(IntPtr rootUserData, int nodeCount, int lastCaption, int lastFilter, int previousManager, bool outputCache)
        {
            // Here the corners are the second to fifth parameters, so width is fourth minus second
            // and height is fifth minus third.
            this.lastCaption = lastFilter - nodeCount;
            this.lastFilter = previousManager - lastCaption;
            if (outputCache)
            {
                this.rootUserData = 4;
                this.nodeCount = ToolboxStream.ViewEmulator(rootUserData, nodeCount, lastCaption, lastFilter, previousManager);
            }
            else
            {
                this.rootUserData = 1;
                this.nodeCount = ToolboxStream.UnregisterTextFile(nodeCount, lastCaption, lastFilter, previousManager);
            }
            if (this.nodeCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineCollection.SelectPage(381));
            }
        }
        /// <summary>
        /// Derives a new native object from another instance's pointer and keeps that instance's
        /// mode value. The source must not be null or disposed.
        /// </summary>
        internal ResourceEventArgs(ResourceEventArgs rootUserData, int nodeCount, int lastCaption, int lastFilter, int previousManager)
        {
            this.rootUserData = rootUserData.rootUserData;
            this.lastCaption = lastFilter - nodeCount;
            this.lastFilter = previousManager - lastCaption;
            this.nodeCount = ToolboxStream.JoinTeltanex(rootUserData.nodeCount, nodeCount, lastCaption, lastFilter, previousManager);
            if (this.nodeCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(OutlineCollection.SelectPage(381));
            }
        }
        /// <summary>
        /// Guarded release; the bool argument is unused, and the flag is set even when the pointer
        /// is zero.
        /// </summary>
        protected virtual void CleanServer(bool rootUserData)
        {
            if (previousManager)
            {
                return;
            }
            if (nodeCount != IntPtr.Zero)
            {
                ToolboxStream.EditTemplate(nodeCount);
            }
            previousManager = true;
        }
        ~ResourceEventArgs()
        {
            CleanServer(false);
        }
        public void Dispose()
        {
            CleanServer(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Sends the caller's two ints with the stored width and height. This is the same native
        /// call as IncreasePage, but with the size taken from construction.
        /// </summary>
        internal void HideStub(int rootUserData, int nodeCount)
        {
            ToolboxStream.ChangeRegistry(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter);
        }
        /// <summary>
        /// Lets the caller supply all four values instead of the stored width and height.
        /// </summary>
        internal void IncreasePage(int rootUserData, int nodeCount, int lastCaption, int lastFilter)
        {
            ToolboxStream.ChangeRegistry(this.nodeCount, rootUserData, nodeCount, lastCaption, lastFilter);
        }
        internal void IncreasePackage(byte[] rootUserData)
        {
            ToolboxStream.EnableFile(nodeCount, rootUserData);
        }
        internal void SplitAspect(byte[] rootUserData)
        {
            ToolboxStream.ViewPath(nodeCount, rootUserData);
        }
    }
}

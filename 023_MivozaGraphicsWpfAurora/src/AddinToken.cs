/*
 * Binds a native drawing library to managed code. A lazily produced handle is used to resolve one
 * Cdecl delegate per native entry into static fields, and each internal static method passes its
 * arguments unchanged to one of those delegates. The delegate shapes in the nested ConditionToken
 * class carry graphics, surface, pen, brush, path and pattern handles as IntPtr, along with
 * matrices, colors, rectangles and image buffers. Every entry is resolved by the static field
 * initializers, so the first access to any member of AddinToken produces the handle and resolves
 * every delegate before the call goes on. The wrappers add no checking, conversion or error
 * handling of their own.
 */
using System;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Image;
using MivaFen.Graphics.Patterns;
using SeldaZo;
using System.Runtime.InteropServices;
using System.Windows;
using MivaFen.Actions;
using MivaFen.Interactive.Forms;
using MivaFen.Contents;
using MivaFen.Annotations;
using MivaFen.Serialization;


namespace Mivoza.Graphics.Wpf.Aurora
{
    #region addin_token class

    /// <summary>
    /// Addin token class.
    /// </summary>
    class AddinToken
    {
        #region callback members      
      
        const string uriInitialized = "Mivoza.Graphics.Aurora";

        // libary is loaded when needed
        static readonly Lazy<IntPtr> generatorDisposed = new Lazy<IntPtr>(() =>
        {
            // The argument to MethodInfo.RegisterTemplate<AddinToken> is the string returned by
            // MenuItemType.RegisterTemplate, and the resulting IntPtr is the handle that
            // ResolveContext hands to MethodInfo.DisposeMemory for every delegate below. Lazy<T>
            // built from a factory alone runs this lambda once, even when several threads read
            // Value together, and caches the result. If the factory throws, the same exception is
            // thrown again on later reads.
            return MethodInfo.RegisterTemplate<AddinToken>(MenuItemType.RegisterTemplate(3882));
        });
      
        /// <summary>
        /// Static field initializers run in textual order, so generatorDisposed above is already
        /// constructed when this first ResolveContext call reads its Value. Moving the Lazy field
        /// below any of these fields would make that read see null. Each field holds one resolved
        /// entry typed by a ConditionToken delegate; this one takes a surface handle, returns an
        /// IntPtr and is reached through OrderDrive.
        /// </summary>
        static ConditionToken.SelectionInfo childVersion = ResolveContext<ConditionToken.SelectionInfo>(MenuItemType.RegisterTemplate(1589));

        /// <summary>
        /// IconConverter, DockingPaneStream (next field) and ProcessEventArgs (currentNames) share
        /// one shape: a graphics handle plus six doubles named m11 to ty, passed by value.
        /// UnregisterClient, InsertTextFile and FindPlugin forward to them.
        /// </summary>
        static ConditionToken.IconConverter previousCaption = ResolveContext<ConditionToken.IconConverter>(MenuItemType.RegisterTemplate(1622));

        static ConditionToken.DockingPaneStream activeSession = ResolveContext<ConditionToken.DockingPaneStream>(MenuItemType.RegisterTemplate(1679));

        static ConditionToken.StoreStack variableID = ResolveContext<ConditionToken.StoreStack>(MenuItemType.RegisterTemplate(1738));

        static ConditionToken.WindowResolver addressToken = ResolveContext<ConditionToken.WindowResolver>(MenuItemType.RegisterTemplate(1773));
       
        /// <summary>
        /// BitmapSite is the only delegate here that returns an int; PrintImage hands that value
        /// back unchanged.
        /// </summary>
        static ConditionToken.BitmapSite fontPosition = ResolveContext<ConditionToken.BitmapSite>(MenuItemType.RegisterTemplate(1804));

        static ConditionToken.LineInfo categoryHandle = ResolveContext<ConditionToken.LineInfo>(MenuItemType.RegisterTemplate(1859));     
     
        static ConditionToken.AssistantTree sessionInitialized = ResolveContext<ConditionToken.AssistantTree>(MenuItemType.RegisterTemplate(1920));
      
        static ConditionToken.ProcessEventArgs currentNames = ResolveContext<ConditionToken.ProcessEventArgs>(MenuItemType.RegisterTemplate(1965));
       
        /// <summary>
        /// lastColor and idCollection use delegates with the same six names, but passed by ref, so
        /// the native entry can write the values back. DeploySolution and DisconnectStream return
        /// them through their own ref parameters.
        /// </summary>
        static ConditionToken.ConditionStack lastColor = ResolveContext<ConditionToken.ConditionStack>(MenuItemType.RegisterTemplate(2004));
        
        static ConditionToken.CommandDictionary idCollection = ResolveContext<ConditionToken.CommandDictionary>(MenuItemType.RegisterTemplate(2061));
        
        static ConditionToken.DialogSet userDataID = ResolveContext<ConditionToken.DialogSet>(MenuItemType.RegisterTemplate(2100));
     
        static ConditionToken.WindowLayout wrapperCollection = ResolveContext<ConditionToken.WindowLayout>(MenuItemType.RegisterTemplate(2141));
        
        static ConditionToken.DriveResolver log = ResolveContext<ConditionToken.DriveResolver>(MenuItemType.RegisterTemplate(2178));

        /// <summary>
        /// ContextTable takes fillMode and isTextPath as bytes, while WindowLayout
        /// (wrapperCollection) takes fillMode and fullCover as ints.
        /// </summary>
        static ConditionToken.ContextTable nodeCount = ResolveContext<ConditionToken.ContextTable>(MenuItemType.RegisterTemplate(2237));
      
        static ConditionToken.FormQueue reasonCount = ResolveContext<ConditionToken.FormQueue>(MenuItemType.RegisterTemplate(2280));

        static ConditionToken.FunctionTree nameAvailable = ResolveContext<ConditionToken.FunctionTree>(MenuItemType.RegisterTemplate(2333));

        static ConditionToken.AssemblyContext sessionEnabled = ResolveContext<ConditionToken.AssemblyContext>(MenuItemType.RegisterTemplate(2376));
        
        static ConditionToken.ConditionEventArgs lineToken = ResolveContext<ConditionToken.ConditionEventArgs>(MenuItemType.RegisterTemplate(2423));
     
        /// <summary>
        /// generator and nodeHandle are built from the same RegisterTemplate argument under two
        /// delegate types. QueueContext marshals the image as a managed byte[] marked [In], and
        /// PackageManager takes it as a raw IntPtr supplied by the caller. The same pairing repeats
        /// for the arguments 2511, 2556, 2603, 2666, 2725, 2772 and 2849, with the byte[] form
        /// declared first and the IntPtr form second each time.
        /// </summary>
        static ConditionToken.QueueContext generator = ResolveContext<ConditionToken.QueueContext>(MenuItemType.RegisterTemplate(2466));
      
        static ConditionToken.PackageManager nodeHandle = ResolveContext<ConditionToken.PackageManager>(MenuItemType.RegisterTemplate(2466));
    
        static ConditionToken.VectorInfo nextColor = ResolveContext<ConditionToken.VectorInfo>(MenuItemType.RegisterTemplate(2511));
       
        static ConditionToken.TeltanexOptions uriLength = ResolveContext<ConditionToken.TeltanexOptions>(MenuItemType.RegisterTemplate(2511));

        static ConditionToken.ActionList colorMap = ResolveContext<ConditionToken.ActionList>(MenuItemType.RegisterTemplate(2556));
       
        static ConditionToken.StreamScope nodeHeader = ResolveContext<ConditionToken.StreamScope>(MenuItemType.RegisterTemplate(2556));
     
        static ConditionToken.TextFileType categoryInstance = ResolveContext<ConditionToken.TextFileType>(MenuItemType.RegisterTemplate(2603));
       
        static ConditionToken.PageEditor managerPosition = ResolveContext<ConditionToken.PageEditor>(MenuItemType.RegisterTemplate(2603));
      
        static ConditionToken.LineTable firstVersion = ResolveContext<ConditionToken.LineTable>(MenuItemType.RegisterTemplate(2666));

        static ConditionToken.FileToken childLog = ResolveContext<ConditionToken.FileToken>(MenuItemType.RegisterTemplate(2666));
       
        static ConditionToken.DeviceConverter lastId = ResolveContext<ConditionToken.DeviceConverter>(MenuItemType.RegisterTemplate(2725));
      
        static ConditionToken.TeltanexSerializer nextLock = ResolveContext<ConditionToken.TeltanexSerializer>(MenuItemType.RegisterTemplate(2725));
      
        /// <summary>
        /// lastReason and wrapperHeader add a palette byte[] and a UInt32 bits value to the image
        /// shape. lastLock and lineDisposed, further down, carry a palette but no bits value.
        /// </summary>
        static ConditionToken.PathLayout lastReason = ResolveContext<ConditionToken.PathLayout>(MenuItemType.RegisterTemplate(2772));
      
        static ConditionToken.PluginAttribute wrapperHeader = ResolveContext<ConditionToken.PluginAttribute>(MenuItemType.RegisterTemplate(2772));

        static ConditionToken.FileDictionary lastLock = ResolveContext<ConditionToken.FileDictionary>(MenuItemType.RegisterTemplate(2849));
       
        static ConditionToken.AssistantType lineDisposed = ResolveContext<ConditionToken.AssistantType>(MenuItemType.RegisterTemplate(2849));
       
        /// <summary>
        /// ActivityTable takes two points, two UInt32 colors and an Int32 extend value; ExitAction
        /// forwards to it.
        /// </summary>
        static ConditionToken.ActivityTable nextUrl = ResolveContext<ConditionToken.ActivityTable>(MenuItemType.RegisterTemplate(2922));
      
        static ConditionToken.QueueDictionary captionEnabled = ResolveContext<ConditionToken.QueueDictionary>(MenuItemType.RegisterTemplate(2979));
      
        static ConditionToken.NetworkDictionary userData = ResolveContext<ConditionToken.NetworkDictionary>(MenuItemType.RegisterTemplate(3024));
     
        static ConditionToken.PaneDesigner cancelCount = ResolveContext<ConditionToken.PaneDesigner>(MenuItemType.RegisterTemplate(3051));

        /// <summary>
        /// MenuItem and StubService (containerPosition) take alpha first, as a, r, g, b, while
        /// WindowResolver (addressToken) takes r, g, b, a. Callers of PrintPane, DetachBookmark and
        /// HideReference must order the components to match. For example, HideReference(g, 1, 0, 0,
        /// 0.5) passes r = 1 and a = 0.5, and PrintPane(b, 0.5, 1, 0, 0) passes the same a and r.
        /// </summary>
        static ConditionToken.MenuItem idHeader = ResolveContext<ConditionToken.MenuItem>(MenuItemType.RegisterTemplate(3080));

        static ConditionToken.DiskLoader windowCollection = ResolveContext<ConditionToken.DiskLoader>(MenuItemType.RegisterTemplate(3111));
       
        /// <summary>
        /// PathManager takes an operator count and an operand count and returns an IntPtr.
        /// SymbolScope (captionSet) takes a path, then byte operators and double operands, each
        /// followed by its count.
        /// </summary>
        static ConditionToken.PathManager queryDisposed = ResolveContext<ConditionToken.PathManager>(MenuItemType.RegisterTemplate(3146));
      
        static ConditionToken.SolutionLayout syncObject = ResolveContext<ConditionToken.SolutionLayout>(MenuItemType.RegisterTemplate(3171));
       
        static ConditionToken.PathAttribute versionList = ResolveContext<ConditionToken.PathAttribute>(MenuItemType.RegisterTemplate(3198));
      
        static ConditionToken.PartitionDictionary rootCategory = ResolveContext<ConditionToken.PartitionDictionary>(MenuItemType.RegisterTemplate(3223));
       
        static ConditionToken.NetworkStack nameDisposed = ResolveContext<ConditionToken.NetworkStack>(MenuItemType.RegisterTemplate(3248));
       
        static ConditionToken.DomainResolver generatorList = ResolveContext<ConditionToken.DomainResolver>(MenuItemType.RegisterTemplate(3275));
      
        static ConditionToken.SymbolScope captionSet = ResolveContext<ConditionToken.SymbolScope>(MenuItemType.RegisterTemplate(3312));
      
        /// <summary>
        /// ContextLayout is the widest entry: a pattern bitmap, x and y steps, four bounding-box
        /// values, six matrix values and an ARGB fill, fourteen arguments in all. It is reached
        /// through BuildSolution.
        /// </summary>
        static ConditionToken.ContextLayout managerLength = ResolveContext<ConditionToken.ContextLayout>(MenuItemType.RegisterTemplate(3339));
       
        static ConditionToken.QueueInfo currentColor = ResolveContext<ConditionToken.QueueInfo>(MenuItemType.RegisterTemplate(3370));
      
        static ConditionToken.CommandAttribute variableInitialized = ResolveContext<ConditionToken.CommandAttribute>(MenuItemType.RegisterTemplate(3403));
      
        static ConditionToken.NetworkConverter optionsID = ResolveContext<ConditionToken.NetworkConverter>(MenuItemType.RegisterTemplate(3426));
      
        static ConditionToken.StubService containerPosition = ResolveContext<ConditionToken.StubService>(MenuItemType.RegisterTemplate(3451));
       
        /// <summary>
        /// PaneResolver sets up a pen from four color doubles, a width, a dash offset, a dash array
        /// with a separate count, line cap, line join and miter limit.
        /// </summary>
        static ConditionToken.PaneResolver lastKeywords = ResolveContext<ConditionToken.PaneResolver>(MenuItemType.RegisterTemplate(3478));
     
        static ConditionToken.AssemblyStream versionPosition = ResolveContext<ConditionToken.AssemblyStream>(MenuItemType.RegisterTemplate(3515));
       
        /// <summary>
        /// cancelDisposed and childNames take only four Int32 coordinates and return an IntPtr.
        /// parentId and addressEnabled take a surface handle before the same four coordinates.
        /// </summary>
        static ConditionToken.DockingPaneSerializer cancelDisposed = ResolveContext<ConditionToken.DockingPaneSerializer>(MenuItemType.RegisterTemplate(3546));
      
        static ConditionToken.DirectoryContext parentId = ResolveContext<ConditionToken.DirectoryContext>(MenuItemType.RegisterTemplate(3585));
      
        static ConditionToken.ControlStack childNames = ResolveContext<ConditionToken.ControlStack>(MenuItemType.RegisterTemplate(3646));
       
        static ConditionToken.ComponentLayout addressEnabled = ResolveContext<ConditionToken.ComponentLayout>(MenuItemType.RegisterTemplate(3685));
      
        static ConditionToken.VectorStack dataAvailable = ResolveContext<ConditionToken.VectorStack>(MenuItemType.RegisterTemplate(3738));
       
        static ConditionToken.DeploymentManager lastAddress = ResolveContext<ConditionToken.DeploymentManager>(MenuItemType.RegisterTemplate(3771));

        /// <summary>
        /// lastVersion marks its destination buffer [In, Out], so the native writes are returned to
        /// the caller. containerHandle's BitmapLoader marks its buffer [In] only.
        /// </summary>
        static ConditionToken.ServerService lastVersion = ResolveContext<ConditionToken.ServerService>(MenuItemType.RegisterTemplate(3808));

        static ConditionToken.BitmapLoader containerHandle = ResolveContext<ConditionToken.BitmapLoader>(MenuItemType.RegisterTemplate(3845));     
		#endregion callback members

        #region input methods

        /// <summary>
        /// Produces the delegate of type T for entry name a by passing the handle and a to
        /// MethodInfo.DisposeMemory&lt;T&gt;. Reading generatorDisposed.Value here is what first
        /// runs the Lazy factory. Because every delegate field calls this method while static
        /// fields are initialized, the handle is produced on first access to AddinToken, not on the
        /// first call to a particular wrapper. An exception thrown here surfaces as a
        /// TypeInitializationException, and every later use of AddinToken throws it again.
        /// </summary>
        static private T ResolveContext<T>(string a) where T : Delegate
        {
            return MethodInfo.DisposeMemory<T>(generatorDisposed.Value, a);
        }

        /// <summary>
        /// Passes a surface handle to SelectionInfo and returns its IntPtr result unchanged. No
        /// null or zero check is made, so IntPtr.Zero reaches the native side as is.
        /// </summary>
        internal static IntPtr OrderDrive(IntPtr uriInitialized)
        {
            return childVersion(uriInitialized);
        }     

        /// <summary>
        /// The six doubles map to the delegate's m11, m12, m21, m22, tx and ty, in that order. The
        /// parameter named previousCaption hides the static delegate field of the same name, so the
        /// call is qualified with AddinToken. Written unqualified, it would try to invoke a double
        /// and fail to compile.
        /// </summary>
        internal static void UnregisterClient(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession, double variableID, double addressToken)
        {
            AddinToken.previousCaption(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken);
        }

        /// <summary>
        /// Same matrix shape as UnregisterClient. Here the parameter activeSession hides the field
        /// of that name, which is why the call is qualified with AddinToken.
        /// </summary>
        internal static void InsertTextFile(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession, double variableID, double addressToken)
        {
            AddinToken.activeSession(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken);
        }

        /// <summary>
        /// Only the graphics handle is passed to StoreStack; no other value goes with it.
        /// </summary>
        internal static void ProcessWindow(IntPtr uriInitialized)
        {
            variableID(uriInitialized);
        }

        /// <summary>
        /// The four doubles follow WindowResolver's r, g, b, a order, so the last argument, not the
        /// first, is alpha.
        /// </summary>
        internal static void HideReference(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession)
        {
            addressToken(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }      

        /// <summary>
        /// Returns the int from BitmapSite for the given graphics handle and id without
        /// interpreting it.
        /// </summary>
        internal static int PrintImage(IntPtr uriInitialized, Int32 generatorDisposed)
        {
            return fontPosition(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// Takes the same graphics-and-id pair as PrintImage, but goes to LineInfo, which returns
        /// nothing.
        /// </summary>
        internal static void BatchBuildCommand(IntPtr uriInitialized, int generatorDisposed)
        {
            categoryHandle(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// The int becomes AssistantTree's blendMode. No range check is made, so any Int32 value is
        /// passed on.
        /// </summary>
        internal static void ViewBookmark(IntPtr uriInitialized, int generatorDisposed)
        {
            sessionInitialized(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// Third by-value matrix wrapper, bound to ProcessEventArgs; the doubles again map to m11
        /// through ty in order.
        /// </summary>
        internal static void FindPlugin(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession, double variableID, double addressToken)
        {
            currentNames(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken);
        }

        /// <summary>
        /// All six doubles are passed by ref into ConditionStack. The values the caller holds on
        /// entry are available to the native entry, and whatever it stores in m11 through ty is in
        /// the caller's variables after return.
        /// </summary>
        internal static void DeploySolution(IntPtr uriInitialized, ref double generatorDisposed, ref double childVersion, ref double previousCaption, ref double activeSession, ref double variableID, ref double addressToken)
        {
            lastColor(uriInitialized, ref generatorDisposed, ref childVersion, ref previousCaption, ref activeSession, ref variableID, ref addressToken);
        }

        /// <summary>
        /// Same by-ref matrix shape as DeploySolution, but bound to CommandDictionary, which is
        /// resolved as a separate entry.
        /// </summary>
        internal static void DisconnectStream(IntPtr uriInitialized, ref double generatorDisposed, ref double childVersion, ref double previousCaption, ref double activeSession, ref double variableID, ref double addressToken)
        {
            idCollection(uriInitialized, ref generatorDisposed, ref childVersion, ref previousCaption, ref activeSession, ref variableID, ref addressToken);
        }

        /// <summary>
        /// DialogSet takes graphics, pen, path, while SaveDomain's ContextTable takes path before
        /// pen. Both are IntPtr, so swapping them still compiles.
        /// </summary>
        internal static void GenerateTextFile(IntPtr uriInitialized, IntPtr generatorDisposed, IntPtr childVersion)
        {
            userDataID(uriInitialized, generatorDisposed, childVersion);
        }

        /// <summary>
        /// Maps to WindowLayout as graphics, brush, path, then fillMode and fullCover.
        /// </summary>
        internal static void OpenContext(IntPtr uriInitialized, IntPtr generatorDisposed, IntPtr childVersion, int previousCaption, int activeSession)
        {
            wrapperCollection(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// Forwards a pattern handle and an alpha double to DriveResolver, after the graphics
        /// handle.
        /// </summary>
        internal static void FindDevice(IntPtr uriInitialized, IntPtr generatorDisposed, double childVersion)
        {
            log(uriInitialized, generatorDisposed, childVersion);
        }

        /// <summary>
        /// fillMode and isTextPath are bytes in ContextTable, so a caller holding int values must
        /// narrow them before calling.
        /// </summary>
        internal static void SaveDomain(IntPtr uriInitialized, IntPtr generatorDisposed, IntPtr childVersion, byte previousCaption, byte activeSession)
        {
            nodeCount(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// The four Int32 values are passed to FormQueue as x1, y1, x2, y2, in that order.
        /// </summary>
        internal static void BuildStream(IntPtr uriInitialized, Int32 generatorDisposed, Int32 childVersion, Int32 previousCaption, Int32 activeSession)
        {
            reasonCount(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// The second handle becomes FunctionTree's softMask.
        /// </summary>
        internal static void CleanFile(IntPtr uriInitialized, IntPtr generatorDisposed)
        {
            nameAvailable(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// The four ints are passed by ref, so AssemblyContext can fill x1, y1, x2, y2 and the
        /// caller reads them after the call. Their initial values are passed in as well.
        /// </summary>
        internal static void SaveForm(IntPtr uriInitialized, ref Int32 generatorDisposed, ref Int32 childVersion, ref Int32 previousCaption, ref Int32 activeSession)
        {
            sessionEnabled(uriInitialized, ref generatorDisposed, ref childVersion, ref previousCaption, ref activeSession);
        }

        /// <summary>
        /// ConditionEventArgs receives a graphics handle, a surface handle and an Int32 x, y
        /// position.
        /// </summary>
        internal static void TestDatabase(IntPtr uriInitialized, IntPtr generatorDisposed, Int32 childVersion, Int32 previousCaption)
        {
            lineToken(uriInitialized, generatorDisposed, childVersion, previousCaption);
        }
        
        /// <summary>
        /// The byte[] image is marked [In], so it is marshalled toward the native entry only. Width
        /// and height are UInt32 and stride is a signed Int32, and none of the three is compared
        /// with the array length here.
        /// </summary>
        internal static void BuildStub(IntPtr uriInitialized, [In]byte[] generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            generator(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// Same arguments as BuildStub, but the image is an IntPtr, bound to the PackageManager
        /// half of that pair.
        /// </summary>
        internal static void ShowSolution(IntPtr uriInitialized, IntPtr generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            nodeHandle(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// byte[] half of the VectorInfo and TeltanexOptions pair; the arguments keep BuildStub's
        /// order.
        /// </summary>
        internal static void SelectWindow(IntPtr uriInitialized, [In]byte[] generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            nextColor(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }
        
        /// <summary>
        /// IntPtr half of the same pair, forwarded to TeltanexOptions.
        /// </summary>
        internal static void DisableGroup(IntPtr uriInitialized, IntPtr generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            uriLength(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// byte[] image form bound to ActionList, paired with JoinWindow.
        /// </summary>
        internal static void PrintBitmap(IntPtr uriInitialized, [In]byte[] generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            colorMap(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// IntPtr image form bound to StreamScope.
        /// </summary>
        internal static void JoinWindow(IntPtr uriInitialized, IntPtr generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            nodeHeader(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// byte[] image form bound to TextFileType, paired with SortFunction.
        /// </summary>
        internal static void OrderComponent(IntPtr uriInitialized, [In]byte[] generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            categoryInstance(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// IntPtr image form bound to PageEditor.
        /// </summary>
        internal static void SortFunction(IntPtr uriInitialized, IntPtr generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            managerPosition(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// byte[] image form bound to LineTable, paired with AllocateMenuItem.
        /// </summary>
        internal static void DisconnectBuilder(IntPtr uriInitialized, [In]byte[] generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            firstVersion(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// IntPtr image form bound to FileToken.
        /// </summary>
        internal static void AllocateMenuItem(IntPtr uriInitialized, IntPtr generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            childLog(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// byte[] image form bound to DeviceConverter, paired with OrderRegistry.
        /// </summary>
        internal static void LoadAssistant(IntPtr uriInitialized, [In]byte[] generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            lastId(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// IntPtr image form bound to TeltanexSerializer.
        /// </summary>
        internal static void OrderRegistry(IntPtr uriInitialized, IntPtr generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, double variableID)
        {
            nextLock(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID);
        }

        /// <summary>
        /// Passes image bytes, width, height and stride, then a palette byte[], a UInt32 bits value
        /// and alpha to PathLayout. Both arrays are [In].
        /// </summary>
        internal static void DeployLine(IntPtr uriInitialized, [In]byte[] generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, [In]byte[] variableID, UInt32 addressToken, double fontPosition)
        {
            lastReason(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken, fontPosition);
        }

        /// <summary>
        /// Same as DeployLine, except the image is an IntPtr; the palette is still a managed
        /// byte[].
        /// </summary>
        internal static void GenerateAssembly(IntPtr uriInitialized, IntPtr generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, [In]byte[] variableID, UInt32 addressToken, double fontPosition)
        {
            wrapperHeader(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken, fontPosition);
        }

        /// <summary>
        /// Like DeployLine, but FileDictionary has no bits argument, so the palette is followed
        /// directly by alpha.
        /// </summary>
        internal static void ExtractStore(IntPtr uriInitialized, [In]byte[] generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, [In]byte[] variableID, double addressToken)
        {
            lastLock(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken);
        }

        /// <summary>
        /// IntPtr image form of ExtractStore, with the palette still a byte[].
        /// </summary>
        internal static void RegisterStream(IntPtr uriInitialized, IntPtr generatorDisposed, UInt32 childVersion, UInt32 previousCaption, Int32 activeSession, [In]byte[] variableID, double addressToken)
        {
            lineDisposed(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken);
        }

        /// <summary>
        /// The four doubles are ActivityTable's x1, y1, x2, y2; the two UInt32 values are
        /// startColor and endColor; the final Int32 is extend.
        /// </summary>
        internal static void ExitAction(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession, UInt32 variableID, UInt32 addressToken, Int32 fontPosition)
        {
            nextUrl(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken, fontPosition);
        }

        /// <summary>
        /// Forwards a graphics handle, a surface handle and an alpha to QueueDictionary.
        /// </summary>
        internal static void RegisterMethod(IntPtr uriInitialized, IntPtr generatorDisposed, double childVersion)
        {
            captionEnabled(uriInitialized, generatorDisposed, childVersion);
        }

        /// <summary>
        /// Passes the DomainSet.RegistryConverter value as NetworkDictionary's color and returns
        /// the IntPtr that the native entry produces. Nothing here keeps track of that handle.
        /// </summary>
        internal static IntPtr GenerateReference(DomainSet.RegistryConverter uriInitialized)
        {
            return userData(uriInitialized);
        }

        /// <summary>
        /// Passes a brush handle alone to PaneDesigner.
        /// </summary>
        internal static void UncheckTreeNode( IntPtr uriInitialized)
        {
            cancelCount(uriInitialized);
        }

        /// <summary>
        /// Sets a brush color through MenuItem with alpha first. For example, (brush, 1, 0, 0, 1)
        /// gives a = 1 and b = 1.
        /// </summary>
        internal static void PrintPane(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession)
        {
            idHeader(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// DiskLoader takes a brush and a pattern; ChangeResource passes a pen and a pattern to
        /// AssemblyStream in the same way.
        /// </summary>
        internal static void ToggleSolution(IntPtr uriInitialized, IntPtr generatorDisposed)
        {
            windowCollection(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// Returns PathManager's IntPtr for the given operator and operand counts. Neither count is
        /// validated here.
        /// </summary>
        internal static IntPtr ResolveXmlFile(Int32 uriInitialized, Int32 generatorDisposed)
        {
            return queryDisposed(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// Passes a path handle alone to SolutionLayout.
        /// </summary>
        internal static void DeleteDrive(IntPtr uriInitialized)
        {
            syncObject(uriInitialized);
        }

        /// <summary>
        /// PathAttribute takes a path and one x, y point.
        /// </summary>
        internal static void ListTeltanex(IntPtr uriInitialized, double generatorDisposed, double childVersion)
        {
            versionList(uriInitialized, generatorDisposed, childVersion);
        }

        /// <summary>
        /// Same path, x, y shape as ListTeltanex, but resolved as a separate entry,
        /// PartitionDictionary.
        /// </summary>
        internal static void JoinOptions(IntPtr uriInitialized, double generatorDisposed, double childVersion)
        {
            rootCategory(uriInitialized, generatorDisposed, childVersion);
        }

        /// <summary>
        /// NetworkStack takes a path and three points, so the six doubles pair up as (x1, y1), (x2,
        /// y2), (x3, y3).
        /// </summary>
        internal static void RegisterProcess(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession, double variableID, double addressToken)
        {
            nameDisposed(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken);
        }

        /// <summary>
        /// Passes a path handle alone to DomainResolver.
        /// </summary>
        internal static void EnableTreeNode(IntPtr uriInitialized)
        {
            generatorList(uriInitialized);
        }

        /// <summary>
        /// Both arrays are [In, Out], so whatever SymbolScope writes into them is visible to the
        /// caller afterward. childVersion and activeSession are passed as the operator and operand
        /// counts, and the wrapper does not compare them with the array lengths.
        /// </summary>
        internal static void FreeNetwork(IntPtr uriInitialized, [In, Out]byte[] generatorDisposed, Int32 childVersion, [In, Out]double[] previousCaption, Int32 activeSession)
        {
            captionSet(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// Fourteen arguments map positionally onto ContextLayout: uriInitialized is patternBitmap,
        /// generatorDisposed and childVersion are xStep and yStep, previousCaption through
        /// addressToken are bboxLlx, bboxLly, bboxUrx, bboxUry, fontPosition through idCollection
        /// are m11, m12, m21, m22, tx, ty, and userDataID is argbFill. The parameter names here do
        /// not hide managerLength, so the call needs no qualification.
        /// </summary>
        internal static IntPtr BuildSolution(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession, double variableID, double addressToken, double fontPosition, double categoryHandle, double sessionInitialized, double currentNames, double lastColor, double idCollection, Int32 userDataID)
        {
            return managerLength(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken, fontPosition, categoryHandle, sessionInitialized, currentNames, lastColor, idCollection, userDataID);
        }

        /// <summary>
        /// Passes a pattern handle alone to QueueInfo.
        /// </summary>
        internal static void AllocateDirectory(IntPtr uriInitialized)
        {
            currentColor(uriInitialized);
        }

        /// <summary>
        /// Passes a DomainSet.RegistryConverter color and a width to CommandAttribute and returns
        /// its IntPtr.
        /// </summary>
        internal static IntPtr ProcessDisk(DomainSet.RegistryConverter uriInitialized, double generatorDisposed)
        {
            return variableInitialized(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// Passes a pen handle alone to NetworkConverter.
        /// </summary>
        internal static void FormatTeltanex(IntPtr uriInitialized)
        {
            optionsID(uriInitialized);
        }

        /// <summary>
        /// Sets a pen color through StubService in a, r, g, b order, the same order as PrintPane
        /// uses for a brush.
        /// </summary>
        internal static void DetachBookmark(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession)
        {
            containerPosition(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// Arguments map onto PaneResolver as pen, a, r, g, b, width (variableID), dashOffset
        /// (addressToken), dashPattern (fontPosition), dashPatternCount (categoryHandle), lineCap,
        /// lineJoin and miterLimit. The dash count is passed separately from the array, as given.
        /// </summary>
        internal static void ConnectClient(IntPtr uriInitialized, double generatorDisposed, double childVersion, double previousCaption, double activeSession, double variableID, double addressToken, double[] fontPosition, Int32 categoryHandle, Int32 sessionInitialized, Int32 currentNames, double lastColor)
        {
            lastKeywords(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession, variableID, addressToken, fontPosition, categoryHandle, sessionInitialized, currentNames, lastColor);
        }

        /// <summary>
        /// AssemblyStream takes a pen and then a pattern handle.
        /// </summary>
        internal static void ChangeResource(IntPtr uriInitialized, IntPtr generatorDisposed)
        {
            versionPosition(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// Returns DockingPaneSerializer's IntPtr for four Int32 coordinates; no surface handle is
        /// involved.
        /// </summary>
        internal static IntPtr ViewActivator(Int32 uriInitialized, Int32 generatorDisposed, Int32 childVersion, Int32 previousCaption)
        {
            return cancelDisposed(uriInitialized, generatorDisposed, childVersion, previousCaption);
        }

        /// <summary>
        /// DirectoryContext takes a surface before the four coordinates and returns an IntPtr.
        /// </summary>
        internal static IntPtr DisconnectTreeNode(IntPtr uriInitialized, Int32 generatorDisposed, Int32 childVersion, Int32 previousCaption, Int32 activeSession)
        {
            return parentId(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// Same four-coordinate shape as ViewActivator, bound to ControlStack.
        /// </summary>
        internal static IntPtr AttachPartition(Int32 uriInitialized, Int32 generatorDisposed, Int32 childVersion, Int32 previousCaption)
        {
            return childNames(uriInitialized, generatorDisposed, childVersion, previousCaption);
        }

        /// <summary>
        /// Same surface-plus-coordinates shape as DisconnectTreeNode, bound to ComponentLayout.
        /// </summary>
        internal static IntPtr EnableView(IntPtr uriInitialized, Int32 generatorDisposed, Int32 childVersion, Int32 previousCaption, Int32 activeSession)
        {
            return addressEnabled(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// Passes a surface handle alone to VectorStack.
        /// </summary>
        internal static void RemoveEditor(IntPtr uriInitialized)
        {
            dataAvailable(uriInitialized);
        }

        /// <summary>
        /// DeploymentManager takes the same arguments as DisconnectTreeNode but returns nothing.
        /// </summary>
        internal static void OrderVector(IntPtr uriInitialized, Int32 generatorDisposed, Int32 childVersion, Int32 previousCaption, Int32 activeSession)
        {
            lastAddress(uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
        }

        /// <summary>
        /// The buffer is [In, Out], so ServerService's writes are returned to the caller's array.
        /// </summary>
        internal static void ClearTeltanex(IntPtr uriInitialized, [In, Out]byte[] generatorDisposed)
        {
            lastVersion(uriInitialized, generatorDisposed);
        }

        /// <summary>
        /// BitmapLoader's buffer is marked [In] only, unlike ClearTeltanex's [In, Out].
        /// </summary>
        internal static void ClearMenu(IntPtr uriInitialized, [In]byte[] generatorDisposed)
        {
            containerHandle(uriInitialized, generatorDisposed);
        }
        #endregion  input methods

        #region libary method signatures

        /// <summary>
        /// Declares the native signatures. Each delegate carries UnmanagedFunctionPointer with
        /// Cdecl, so calls use the C calling convention, in which the caller removes the arguments
        /// from the stack. Parameter types and attributes decide marshalling: IntPtr values pass as
        /// pointer-sized values, and ref and [In, Out] parameters bring results back.
        /// </summary>
        class ConditionToken
        {
            /// <summary>
            /// Image shape with a managed byte[]: pixel data, UInt32 width and height, a signed
            /// Int32 stride and an alpha double.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActionList(IntPtr graphics, [In] byte[] imageData, UInt32 width, UInt32 height, Int32 stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityTable(IntPtr graphics, double x1, double y1, double x2, double y2, UInt32 startColor, UInt32 endColor, Int32 extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblyContext(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblyStream(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssistantTree(IntPtr graphics, Int32 blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssistantType(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BitmapLoader(IntPtr surface, [In] byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int BitmapSite(IntPtr graphics, Int32 id);

            /// <summary>
            /// Takes a DomainSet.RegistryConverter color and a width and returns an IntPtr.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr CommandAttribute(DomainSet.RegistryConverter color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void CommandDictionary(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ComponentLayout(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionEventArgs(IntPtr graphics, IntPtr surface, Int32 x, Int32 y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionStack(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            /// <summary>
            /// The bounding box is given as lower-left and upper-right values, followed by a
            /// six-value matrix and a trailing Int32 fill.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ContextLayout(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly,
                                                        double bboxUrx, double bboxUry, double matrixM11, double matrixM12,
                                                        double matrixM21, double matrixM22, double matrixTx, double matrixTy, Int32 argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ContextTable(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ControlStack(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentManager(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeviceConverter(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DialogSet(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DirectoryContext(IntPtr surface, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DiskLoader(IntPtr brush, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DockingPaneSerializer(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneStream(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DomainResolver(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DriveResolver(IntPtr graphics, IntPtr pattern, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FileToken(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormQueue(IntPtr graphics, Int32 x1, Int32 y1, Int32 x2, Int32 y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FunctionTree(IntPtr graphics, IntPtr softMask);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void IconConverter(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineInfo(IntPtr graphics, Int32 id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineTable(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuItem(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NetworkConverter(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr NetworkDictionary(DomainSet.RegistryConverter color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void NetworkStack(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PackageManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageEditor(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneDesigner(IntPtr brush);

            /// <summary>
            /// dashPattern is a plain double[] with its length passed separately in
            /// dashPatternCount.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]            
            internal delegate void PaneResolver(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, Int32 dashPatternCount, Int32 lineCap, Int32 lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PartitionDictionary(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathAttribute(IntPtr path, double x, double y);

            /// <summary>
            /// Adds a palette byte[] and a UInt32 bits value between the stride and the alpha.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathLayout(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            /// <summary>
            /// Takes only the two counts and returns an IntPtr.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr PathManager(Int32 operatorCount, Int32 operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexOptions(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TeltanexSerializer(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PluginAttribute(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProcessEventArgs(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueContext(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueDictionary(IntPtr graphics, IntPtr surface, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void QueueInfo(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr SelectionInfo(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerService(IntPtr surface, [In,Out]byte[] dest);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void SolutionLayout(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreStack(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamScope(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StubService(IntPtr pen, double a, double r, double g, double b);

            /// <summary>
            /// Both arrays are [In, Out], each followed by its own count.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]            
            internal delegate void SymbolScope(IntPtr path, [In,Out]byte[] operators, Int32 operatorCount, [In,Out]double[] operands, Int32 operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TextFileType(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorInfo(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void VectorStack(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowLayout(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            /// <summary>
            /// Color order is r, g, b, a, unlike MenuItem and StubService, which take a first.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void WindowResolver(IntPtr graphics, double r, double g, double b, double a); 
        }

        #endregion libary method signatures
    }

    #endregion addin_token class
}

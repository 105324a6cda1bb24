namespace Mivoza.Graphics.Wpf.Aurora
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// MemoryList
    /// </summary>
    internal class MemoryList
    {
        /// <summary>
        /// LogPosition
        /// </summary>
        private const string logPosition = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// ManagerInitialized
        /// </summary>
        private static readonly Lazy<IntPtr> managerInitialized;

        /// <summary>
        /// PathHeader
        /// </summary>
        private static TeltanexHelper.ToolbarToken pathHeader;

        /// <summary>
        /// FirstWindow
        /// </summary>
        private static TeltanexHelper.PaneConverter firstWindow;

        /// <summary>
        /// LockMap
        /// </summary>
        private static TeltanexHelper.ImageSettings lockMap;

        /// <summary>
        /// GeneratorDisposed
        /// </summary>
        private static TeltanexHelper.DatabaseDictionary generatorDisposed;

        /// <summary>
        /// NextPath
        /// </summary>
        private static TeltanexHelper.DatabaseStack nextPath;

        /// <summary>
        /// AddressInstance
        /// </summary>
        private static TeltanexHelper.Assembly addressInstance;

        /// <summary>
        /// FilterMap
        /// </summary>
        private static TeltanexHelper.FunctionSettings filterMap;

        /// <summary>
        /// NextReason
        /// </summary>
        private static TeltanexHelper.EmulatorScope nextReason;

        /// <summary>
        /// NextHandler
        /// </summary>
        private static TeltanexHelper.TreeNodeDesigner nextHandler;

        /// <summary>
        /// KeywordsList
        /// </summary>
        private static TeltanexHelper.StoreConverter keywordsList;

        /// <summary>
        /// CurrentNames
        /// </summary>
        private static TeltanexHelper.ServerTable currentNames;

        /// <summary>
        /// ValuesDisposed
        /// </summary>
        private static TeltanexHelper.TemplateHelper valuesDisposed;

        /// <summary>
        /// Caption
        /// </summary>
        private static TeltanexHelper.ProjectEditor caption;

        /// <summary>
        /// PathHandle
        /// </summary>
        private static TeltanexHelper.PaneDesigner pathHandle;

        /// <summary>
        /// LineSet
        /// </summary>
        private static TeltanexHelper.ProjectLoader lineSet;

        /// <summary>
        /// UriHeader
        /// </summary>
        private static TeltanexHelper.PageFactory uriHeader;

        /// <summary>
        /// MessageEnabled
        /// </summary>
        private static TeltanexHelper.AspectHelper messageEnabled;

        /// <summary>
        /// HandlerPosition
        /// </summary>
        private static TeltanexHelper.DeploymentTable handlerPosition;

        /// <summary>
        /// SyncObjectList
        /// </summary>
        private static TeltanexHelper.Connection syncObjectList;

        /// <summary>
        /// FirstId
        /// </summary>
        private static TeltanexHelper.FunctionStack firstId;

        /// <summary>
        /// NameMap
        /// </summary>
        private static TeltanexHelper.FormService nameMap;

        /// <summary>
        /// CurrentNode
        /// </summary>
        private static TeltanexHelper.LineContext currentNode;

        /// <summary>
        /// VersionEnabled
        /// </summary>
        private static TeltanexHelper.ComponentStack versionEnabled;

        /// <summary>
        /// VariableSet
        /// </summary>
        private static TeltanexHelper.StreamStream variableSet;

        /// <summary>
        /// ActiveCaption
        /// </summary>
        private static TeltanexHelper.PageQueue activeCaption;

        /// <summary>
        /// VariableCache
        /// </summary>
        private static TeltanexHelper.AddinDictionary variableCache;

        /// <summary>
        /// NamesLength
        /// </summary>
        private static TeltanexHelper.LineManager namesLength;

        /// <summary>
        /// QueryEnabled
        /// </summary>
        private static TeltanexHelper.AspectLayout queryEnabled;

        /// <summary>
        /// OutputHandle
        /// </summary>
        private static TeltanexHelper.AddinQueue outputHandle;

        /// <summary>
        /// NextLog
        /// </summary>
        private static TeltanexHelper.AspectScope nextLog;

        /// <summary>
        /// ReasonToken
        /// </summary>
        private static TeltanexHelper.AssistantInfo reasonToken;

        /// <summary>
        /// TimerHandle
        /// </summary>
        private static TeltanexHelper.PathEventArgs timerHandle;

        /// <summary>
        /// FirstVersion
        /// </summary>
        private static TeltanexHelper.AspectEditor firstVersion;

        /// <summary>
        /// NameEnabled
        /// </summary>
        private static TeltanexHelper.ReferenceInfo nameEnabled;

        /// <summary>
        /// MessagePosition
        /// </summary>
        private static TeltanexHelper.GroupManager messagePosition;

        /// <summary>
        /// LineCollection
        /// </summary>
        private static TeltanexHelper.ConditionEventArgs lineCollection;

        /// <summary>
        /// PropStoreAvailable
        /// </summary>
        private static TeltanexHelper.ComponentCollection propStoreAvailable;

        /// <summary>
        /// FontHandle
        /// </summary>
        private static TeltanexHelper.LineOptions fontHandle;

        /// <summary>
        /// NextVariable
        /// </summary>
        private static TeltanexHelper.EmulatorInfo nextVariable;

        /// <summary>
        /// RootManager
        /// </summary>
        private static TeltanexHelper.BuilderCollection rootManager;

        /// <summary>
        /// VersionList
        /// </summary>
        private static TeltanexHelper.ServerEditor versionList;

        /// <summary>
        /// NamesPosition
        /// </summary>
        private static TeltanexHelper.MethodStack namesPosition;

        /// <summary>
        /// NextColor
        /// </summary>
        private static TeltanexHelper.AssemblySerializer nextColor;

        /// <summary>
        /// ChildNames
        /// </summary>
        private static TeltanexHelper.ControlSet childNames;

        /// <summary>
        /// NextKeywords
        /// </summary>
        private static TeltanexHelper.AspectInvoker nextKeywords;

        /// <summary>
        /// SyncObjectHandle
        /// </summary>
        private static TeltanexHelper.ActivityFactory syncObjectHandle;

        /// <summary>
        /// ContainerID
        /// </summary>
        private static TeltanexHelper.AspectTable containerID;

        /// <summary>
        /// WrapperInitialized
        /// </summary>
        private static TeltanexHelper.DockingPaneContext wrapperInitialized;

        /// <summary>
        /// DataLength
        /// </summary>
        private static TeltanexHelper.DeploymentSet dataLength;

        /// <summary>
        /// DataAvailable
        /// </summary>
        private static TeltanexHelper.AddinInvoker dataAvailable;

        /// <summary>
        /// ParentContainer
        /// </summary>
        private static TeltanexHelper.ViewFactory parentContainer;

        /// <summary>
        /// ParentQuery
        /// </summary>
        private static TeltanexHelper.ClientLoader parentQuery;

        /// <summary>
        /// RootQuery
        /// </summary>
        private static TeltanexHelper.ControlEventArgs rootQuery;

        /// <summary>
        /// Url
        /// </summary>
        private static TeltanexHelper.RegistryConverter url;

        /// <summary>
        /// ParentWrapper
        /// </summary>
        private static TeltanexHelper.ToolbarAttribute parentWrapper;

        /// <summary>
        /// DataCount
        /// </summary>
        private static TeltanexHelper.TextFileFactory dataCount;

        /// <summary>
        /// KeywordsID
        /// </summary>
        private static TeltanexHelper.SymbolConverter keywordsID;

        /// <summary>
        /// UserDataSet
        /// </summary>
        private static TeltanexHelper.DomainStream userDataSet;

        /// <summary>
        /// TimerAvailable
        /// </summary>
        private static TeltanexHelper.XmlFileScope timerAvailable;

        /// <summary>
        /// TimerCount
        /// </summary>
        private static TeltanexHelper.PageSettings timerCount;

        /// <summary>
        /// KeywordsCollection
        /// </summary>
        private static TeltanexHelper.MenuItemTree keywordsCollection;

        /// <summary>
        /// LineAvailable
        /// </summary>
        private static TeltanexHelper.DockingPaneSettings lineAvailable;

        /// <summary>
        /// NodeLength
        /// </summary>
        private static TeltanexHelper.FormOptions nodeLength;

        /// <summary>
        /// Initializes static members of the <see cref="MemoryList"/> class.
        /// </summary>
        static MemoryList()
        {
            // The native library handle is resolved lazily, on the first FindDeployment call
            // below. Every later lookup reuses the same handle, so the library is loaded only once
            // per AppDomain.
            managerInitialized = new Lazy<IntPtr>(() => PaneEventArgs.SearchEditor<MemoryList>(TeltanexInvoker.SearchEditor(3882)));
            // Every entry point is bound here, during type initialization. If any lookup throws,
            // the type fails with a TypeInitializationException, and every later use of MemoryList
            // throws too. Binding happens before any drawing call, so a missing export shows up on
            // first use of the class, not partway through a page.
            pathHeader = FindDeployment<TeltanexHelper.ToolbarToken>(TeltanexInvoker.SearchEditor(1589));
            firstWindow = FindDeployment<TeltanexHelper.PaneConverter>(TeltanexInvoker.SearchEditor(1622));
            lockMap = FindDeployment<TeltanexHelper.ImageSettings>(TeltanexInvoker.SearchEditor(1679));
            generatorDisposed = FindDeployment<TeltanexHelper.DatabaseDictionary>(TeltanexInvoker.SearchEditor(1738));
            nextPath = FindDeployment<TeltanexHelper.DatabaseStack>(TeltanexInvoker.SearchEditor(1773));
            addressInstance = FindDeployment<TeltanexHelper.Assembly>(TeltanexInvoker.SearchEditor(1804));
            filterMap = FindDeployment<TeltanexHelper.FunctionSettings>(TeltanexInvoker.SearchEditor(1859));
            nextReason = FindDeployment<TeltanexHelper.EmulatorScope>(TeltanexInvoker.SearchEditor(1920));
            nextHandler = FindDeployment<TeltanexHelper.TreeNodeDesigner>(TeltanexInvoker.SearchEditor(1965));
            keywordsList = FindDeployment<TeltanexHelper.StoreConverter>(TeltanexInvoker.SearchEditor(2004));
            currentNames = FindDeployment<TeltanexHelper.ServerTable>(TeltanexInvoker.SearchEditor(2061));
            valuesDisposed = FindDeployment<TeltanexHelper.TemplateHelper>(TeltanexInvoker.SearchEditor(2100));
            caption = FindDeployment<TeltanexHelper.ProjectEditor>(TeltanexInvoker.SearchEditor(2141));
            pathHandle = FindDeployment<TeltanexHelper.PaneDesigner>(TeltanexInvoker.SearchEditor(2178));
            lineSet = FindDeployment<TeltanexHelper.ProjectLoader>(TeltanexInvoker.SearchEditor(2237));
            uriHeader = FindDeployment<TeltanexHelper.PageFactory>(TeltanexInvoker.SearchEditor(2280));
            messageEnabled = FindDeployment<TeltanexHelper.AspectHelper>(TeltanexInvoker.SearchEditor(2333));
            handlerPosition = FindDeployment<TeltanexHelper.DeploymentTable>(TeltanexInvoker.SearchEditor(2376));
            syncObjectList = FindDeployment<TeltanexHelper.Connection>(TeltanexInvoker.SearchEditor(2423));
            firstId = FindDeployment<TeltanexHelper.FunctionStack>(TeltanexInvoker.SearchEditor(2466));
            // This lookup uses the same name as the one above. The export is bound twice: once
            // taking a managed byte array and once taking a raw pointer. Callers pick the overload
            // that matches how their pixel data is held. The pairs that follow, which share a
            // name, work the same way.
            nameMap = FindDeployment<TeltanexHelper.FormService>(TeltanexInvoker.SearchEditor(2466));
            currentNode = FindDeployment<TeltanexHelper.LineContext>(TeltanexInvoker.SearchEditor(2511));
            // This pair shares one export: the byte[] form for managed buffers and the IntPtr form
            // for native memory.
            versionEnabled = FindDeployment<TeltanexHelper.ComponentStack>(TeltanexInvoker.SearchEditor(2511));
            variableSet = FindDeployment<TeltanexHelper.StreamStream>(TeltanexInvoker.SearchEditor(2556));
            // This pair shares one export, split into byte[] and IntPtr forms.
            activeCaption = FindDeployment<TeltanexHelper.PageQueue>(TeltanexInvoker.SearchEditor(2556));
            variableCache = FindDeployment<TeltanexHelper.AddinDictionary>(TeltanexInvoker.SearchEditor(2603));
            // This pair shares one export, split into byte[] and IntPtr forms.
            namesLength = FindDeployment<TeltanexHelper.LineManager>(TeltanexInvoker.SearchEditor(2603));
            queryEnabled = FindDeployment<TeltanexHelper.AspectLayout>(TeltanexInvoker.SearchEditor(2666));
            // This pair shares one export, split into byte[] and IntPtr forms.
            outputHandle = FindDeployment<TeltanexHelper.AddinQueue>(TeltanexInvoker.SearchEditor(2666));
            nextLog = FindDeployment<TeltanexHelper.AspectScope>(TeltanexInvoker.SearchEditor(2725));
            // This pair shares one export, split into byte[] and IntPtr forms.
            reasonToken = FindDeployment<TeltanexHelper.AssistantInfo>(TeltanexInvoker.SearchEditor(2725));
            timerHandle = FindDeployment<TeltanexHelper.PathEventArgs>(TeltanexInvoker.SearchEditor(2772));
            // This pair shares one export and also takes a palette. Only the image data argument
            // switches between byte[] and IntPtr.
            firstVersion = FindDeployment<TeltanexHelper.AspectEditor>(TeltanexInvoker.SearchEditor(2772));
            nameEnabled = FindDeployment<TeltanexHelper.ReferenceInfo>(TeltanexInvoker.SearchEditor(2849));
            // This pair shares one export with a palette argument. Only the image data argument
            // switches between byte[] and IntPtr.
            messagePosition = FindDeployment<TeltanexHelper.GroupManager>(TeltanexInvoker.SearchEditor(2849));
            lineCollection = FindDeployment<TeltanexHelper.ConditionEventArgs>(TeltanexInvoker.SearchEditor(2922));
            propStoreAvailable = FindDeployment<TeltanexHelper.ComponentCollection>(TeltanexInvoker.SearchEditor(2979));
            fontHandle = FindDeployment<TeltanexHelper.LineOptions>(TeltanexInvoker.SearchEditor(3024));
            nextVariable = FindDeployment<TeltanexHelper.EmulatorInfo>(TeltanexInvoker.SearchEditor(3051));
            rootManager = FindDeployment<TeltanexHelper.BuilderCollection>(TeltanexInvoker.SearchEditor(3080));
            versionList = FindDeployment<TeltanexHelper.ServerEditor>(TeltanexInvoker.SearchEditor(3111));
            namesPosition = FindDeployment<TeltanexHelper.MethodStack>(TeltanexInvoker.SearchEditor(3146));
            nextColor = FindDeployment<TeltanexHelper.AssemblySerializer>(TeltanexInvoker.SearchEditor(3171));
            childNames = FindDeployment<TeltanexHelper.ControlSet>(TeltanexInvoker.SearchEditor(3198));
            nextKeywords = FindDeployment<TeltanexHelper.AspectInvoker>(TeltanexInvoker.SearchEditor(3223));
            syncObjectHandle = FindDeployment<TeltanexHelper.ActivityFactory>(TeltanexInvoker.SearchEditor(3248));
            containerID = FindDeployment<TeltanexHelper.AspectTable>(TeltanexInvoker.SearchEditor(3275));
            wrapperInitialized = FindDeployment<TeltanexHelper.DockingPaneContext>(TeltanexInvoker.SearchEditor(3312));
            dataLength = FindDeployment<TeltanexHelper.DeploymentSet>(TeltanexInvoker.SearchEditor(3339));
            dataAvailable = FindDeployment<TeltanexHelper.AddinInvoker>(TeltanexInvoker.SearchEditor(3370));
            parentContainer = FindDeployment<TeltanexHelper.ViewFactory>(TeltanexInvoker.SearchEditor(3403));
            parentQuery = FindDeployment<TeltanexHelper.ClientLoader>(TeltanexInvoker.SearchEditor(3426));
            rootQuery = FindDeployment<TeltanexHelper.ControlEventArgs>(TeltanexInvoker.SearchEditor(3451));
            url = FindDeployment<TeltanexHelper.RegistryConverter>(TeltanexInvoker.SearchEditor(3478));
            parentWrapper = FindDeployment<TeltanexHelper.ToolbarAttribute>(TeltanexInvoker.SearchEditor(3515));
            dataCount = FindDeployment<TeltanexHelper.TextFileFactory>(TeltanexInvoker.SearchEditor(3546));
            keywordsID = FindDeployment<TeltanexHelper.SymbolConverter>(TeltanexInvoker.SearchEditor(3585));
            userDataSet = FindDeployment<TeltanexHelper.DomainStream>(TeltanexInvoker.SearchEditor(3646));
            timerAvailable = FindDeployment<TeltanexHelper.XmlFileScope>(TeltanexInvoker.SearchEditor(3685));
            timerCount = FindDeployment<TeltanexHelper.PageSettings>(TeltanexInvoker.SearchEditor(3738));
            keywordsCollection = FindDeployment<TeltanexHelper.MenuItemTree>(TeltanexInvoker.SearchEditor(3771));
            lineAvailable = FindDeployment<TeltanexHelper.DockingPaneSettings>(TeltanexInvoker.SearchEditor(3808));
            nodeLength = FindDeployment<TeltanexHelper.FormOptions>(TeltanexInvoker.SearchEditor(3845));
        }

        /// <summary>
        /// FindDeployment
        /// </summary>
        /// <typeparam name="TDelegate">TDelegate</typeparam>
        /// <param name="name">Name</param>
        private static TDelegate FindDeployment<TDelegate>(string name)
            where TDelegate : Delegate
        {
            // Reading managerInitialized.Value here forces the library to load during the first
            // binding in the static constructor. The constructor therefore must not bind anything
            // before that Lazy field is assigned. All delegates are declared Cdecl, so they must
            // match the native calling convention exactly, or the stack is corrupted on return.
            return PaneEventArgs.CopyAddin<TDelegate>(managerInitialized.Value, name);
        }

        /// <summary>
        /// TeltanexHelper
        /// </summary>
        private class TeltanexHelper
        {
            /// <summary>
            /// ToolbarToken
            /// </summary>
            /// <param name="surface">Surface</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ToolbarToken(IntPtr surface);

            /// <summary>
            /// PaneConverter
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="m11">M11</param>
            /// <param name="m12">M12</param>
            /// <param name="m21">M21</param>
            /// <param name="m22">M22</param>
            /// <param name="tx">Tx</param>
            /// <param name="ty">Ty</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneConverter(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// ImageSettings
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="m11">M11</param>
            /// <param name="m12">M12</param>
            /// <param name="m21">M21</param>
            /// <param name="m22">M22</param>
            /// <param name="tx">Tx</param>
            /// <param name="ty">Ty</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ImageSettings(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// DatabaseDictionary
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DatabaseDictionary(IntPtr graphics);

            /// <summary>
            /// DatabaseStack
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="r">R</param>
            /// <param name="g">G</param>
            /// <param name="b">B</param>
            /// <param name="a">A</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DatabaseStack(IntPtr graphics, double r, double g, double b, double a);

            /// <summary>
            /// Assembly
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="id">Id</param>
            /// <returns>Int32</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate int Assembly(IntPtr graphics, int id);

            /// <summary>
            /// FunctionSettings
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="id">Id</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FunctionSettings(IntPtr graphics, int id);

            /// <summary>
            /// EmulatorScope
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="blendMode">BlendMode</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorScope(IntPtr graphics, int blendMode);

            /// <summary>
            /// TreeNodeDesigner
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="m11">M11</param>
            /// <param name="m12">M12</param>
            /// <param name="m21">M21</param>
            /// <param name="m22">M22</param>
            /// <param name="tx">Tx</param>
            /// <param name="ty">Ty</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TreeNodeDesigner(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// StoreConverter
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="m11">M11</param>
            /// <param name="m12">M12</param>
            /// <param name="m21">M21</param>
            /// <param name="m22">M22</param>
            /// <param name="tx">Tx</param>
            /// <param name="ty">Ty</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StoreConverter(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            /// <summary>
            /// ServerTable
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="m11">M11</param>
            /// <param name="m12">M12</param>
            /// <param name="m21">M21</param>
            /// <param name="m22">M22</param>
            /// <param name="tx">Tx</param>
            /// <param name="ty">Ty</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerTable(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            /// <summary>
            /// TemplateHelper
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="pen">Pen</param>
            /// <param name="path">Path</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void TemplateHelper(IntPtr graphics, IntPtr pen, IntPtr path);

            /// <summary>
            /// ProjectEditor
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="brush">Brush</param>
            /// <param name="path">Path</param>
            /// <param name="fillMode">FillMode</param>
            /// <param name="fullCover">FullCover</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectEditor(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            /// <summary>
            /// PaneDesigner
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="pattern">Pattern</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PaneDesigner(IntPtr graphics, IntPtr pattern, double alpha);

            /// <summary>
            /// ProjectLoader
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="path">Path</param>
            /// <param name="pen">Pen</param>
            /// <param name="fillMode">FillMode</param>
            /// <param name="isTextPath">IsTextPath</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ProjectLoader(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            /// <summary>
            /// PageFactory
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageFactory(IntPtr graphics, int x1, int y1, int x2, int y2);

            /// <summary>
            /// AspectHelper
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="softMask">SoftMask</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectHelper(IntPtr graphics, IntPtr softMask);

            /// <summary>
            /// DeploymentTable
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DeploymentTable(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            /// <summary>
            /// Connection
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="surface">Surface</param>
            /// <param name="x">X</param>
            /// <param name="y">Y</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void Connection(IntPtr graphics, IntPtr surface, int x, int y);

            /// <summary>
            /// FunctionStack
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FunctionStack(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// FormService
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// LineContext
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineContext(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// ComponentStack
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentStack(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// StreamStream
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void StreamStream(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// PageQueue
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageQueue(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// AddinDictionary
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinDictionary(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// LineManager
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void LineManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// AspectLayout
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectLayout(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// AddinQueue
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinQueue(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// AspectScope
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectScope(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// AssistantInfo
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssistantInfo(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// PathEventArgs
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="palette">Palette</param>
            /// <param name="bits">Bits</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PathEventArgs(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            /// <summary>
            /// AspectEditor
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="palette">Palette</param>
            /// <param name="bits">Bits</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectEditor(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            /// <summary>
            /// ReferenceInfo
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="palette">Palette</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ReferenceInfo(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            /// <summary>
            /// GroupManager
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="imageData">ImageData</param>
            /// <param name="width">Width</param>
            /// <param name="height">Height</param>
            /// <param name="stride">Stride</param>
            /// <param name="palette">Palette</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void GroupManager(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            /// <summary>
            /// ConditionEventArgs
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <param name="startColor">StartColor</param>
            /// <param name="endColor">EndColor</param>
            /// <param name="extend">Extend</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ConditionEventArgs(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            /// <summary>
            /// ComponentCollection
            /// </summary>
            /// <param name="graphics">Graphics</param>
            /// <param name="surface">Surface</param>
            /// <param name="alpha">Alpha</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ComponentCollection(IntPtr graphics, IntPtr surface, double alpha);

            /// <summary>
            /// LineOptions
            /// </summary>
            /// <param name="color">Color</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr LineOptions(DirectoryTable.ServerLayout color);

            /// <summary>
            /// EmulatorInfo
            /// </summary>
            /// <param name="brush">Brush</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void EmulatorInfo(IntPtr brush);

            /// <summary>
            /// BuilderCollection
            /// </summary>
            /// <param name="brush">Brush</param>
            /// <param name="a">A</param>
            /// <param name="r">R</param>
            /// <param name="g">G</param>
            /// <param name="b">B</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void BuilderCollection(IntPtr brush, double a, double r, double g, double b);

            /// <summary>
            /// ServerEditor
            /// </summary>
            /// <param name="brush">Brush</param>
            /// <param name="pattern">Pattern</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ServerEditor(IntPtr brush, IntPtr pattern);

            /// <summary>
            /// MethodStack
            /// </summary>
            /// <param name="operatorCount">OperatorCount</param>
            /// <param name="operandCount">OperandCount</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr MethodStack(int operatorCount, int operandCount);

            /// <summary>
            /// AssemblySerializer
            /// </summary>
            /// <param name="path">Path</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AssemblySerializer(IntPtr path);

            /// <summary>
            /// ControlSet
            /// </summary>
            /// <param name="path">Path</param>
            /// <param name="x">X</param>
            /// <param name="y">Y</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ControlSet(IntPtr path, double x, double y);

            /// <summary>
            /// AspectInvoker
            /// </summary>
            /// <param name="path">Path</param>
            /// <param name="x">X</param>
            /// <param name="y">Y</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectInvoker(IntPtr path, double x, double y);

            /// <summary>
            /// ActivityFactory
            /// </summary>
            /// <param name="path">Path</param>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <param name="x3">X3</param>
            /// <param name="y3">Y3</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ActivityFactory(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            /// <summary>
            /// AspectTable
            /// </summary>
            /// <param name="path">Path</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AspectTable(IntPtr path);

            /// <summary>
            /// DockingPaneContext
            /// </summary>
            /// <param name="path">Path</param>
            /// <param name="operators">Operators</param>
            /// <param name="operatorCount">OperatorCount</param>
            /// <param name="operands">Operands</param>
            /// <param name="operandCount">OperandCount</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneContext(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            /// <summary>
            /// DeploymentSet
            /// </summary>
            /// <param name="patternBitmap">PatternBitmap</param>
            /// <param name="xStep">XStep</param>
            /// <param name="yStep">YStep</param>
            /// <param name="bboxLlx">BboxLlx</param>
            /// <param name="bboxLly">BboxLly</param>
            /// <param name="bboxUrx">BboxUrx</param>
            /// <param name="bboxUry">BboxUry</param>
            /// <param name="matrixM11">MatrixM11</param>
            /// <param name="matrixM12">MatrixM12</param>
            /// <param name="matrixM21">MatrixM21</param>
            /// <param name="matrixM22">MatrixM22</param>
            /// <param name="matrixTx">MatrixTx</param>
            /// <param name="matrixTy">MatrixTy</param>
            /// <param name="argbFill">ArgbFill</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DeploymentSet(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            /// <summary>
            /// AddinInvoker
            /// </summary>
            /// <param name="pattern">Pattern</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void AddinInvoker(IntPtr pattern);

            /// <summary>
            /// ViewFactory
            /// </summary>
            /// <param name="color">Color</param>
            /// <param name="width">Width</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr ViewFactory(DirectoryTable.ServerLayout color, double width);

            /// <summary>
            /// ClientLoader
            /// </summary>
            /// <param name="pen">Pen</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ClientLoader(IntPtr pen);

            /// <summary>
            /// ControlEventArgs
            /// </summary>
            /// <param name="pen">Pen</param>
            /// <param name="a">A</param>
            /// <param name="r">R</param>
            /// <param name="g">G</param>
            /// <param name="b">B</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ControlEventArgs(IntPtr pen, double a, double r, double g, double b);

            /// <summary>
            /// RegistryConverter
            /// </summary>
            /// <param name="pen">Pen</param>
            /// <param name="a">A</param>
            /// <param name="r">R</param>
            /// <param name="g">G</param>
            /// <param name="b">B</param>
            /// <param name="width">Width</param>
            /// <param name="dashOffset">DashOffset</param>
            /// <param name="dashPattern">DashPattern</param>
            /// <param name="dashPatternCount">DashPatternCount</param>
            /// <param name="lineCap">LineCap</param>
            /// <param name="lineJoin">LineJoin</param>
            /// <param name="miterLimit">MiterLimit</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void RegistryConverter(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            /// <summary>
            /// ToolbarAttribute
            /// </summary>
            /// <param name="pen">Pen</param>
            /// <param name="pattern">Pattern</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void ToolbarAttribute(IntPtr pen, IntPtr pattern);

            /// <summary>
            /// TextFileFactory
            /// </summary>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr TextFileFactory(int x1, int y1, int x2, int y2);

            /// <summary>
            /// SymbolConverter
            /// </summary>
            /// <param name="surface">Surface</param>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr SymbolConverter(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// DomainStream
            /// </summary>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr DomainStream(int x1, int y1, int x2, int y2);

            /// <summary>
            /// XmlFileScope
            /// </summary>
            /// <param name="surface">Surface</param>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <returns>IntPtr</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate IntPtr XmlFileScope(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// PageSettings
            /// </summary>
            /// <param name="surface">Surface</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void PageSettings(IntPtr surface);

            /// <summary>
            /// MenuItemTree
            /// </summary>
            /// <param name="surface">Surface</param>
            /// <param name="x1">X1</param>
            /// <param name="y1">Y1</param>
            /// <param name="x2">X2</param>
            /// <param name="y2">Y2</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void MenuItemTree(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// DockingPaneSettings
            /// </summary>
            /// <param name="surface">Surface</param>
            /// <param name="dest">Dest</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void DockingPaneSettings(IntPtr surface, [In, Out] byte[] dest);

            /// <summary>
            /// FormOptions
            /// </summary>
            /// <param name="surface">Surface</param>
            /// <param name="dest">Dest</param>
            /// <returns>Void</returns>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
            internal delegate void FormOptions(IntPtr surface, [In] byte[] dest);
        }

        /// <summary>
        /// DeletePane
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr DeletePane(IntPtr logPosition)
        {
            // Returns a native pointer created from the surface. The caller owns it, and it must
            // be released through the matching native call.
            return pathHeader(logPosition);
        }

        /// <summary>
        /// GenerateCommand
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <returns>Void</returns>
        internal static void GenerateCommand(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, double generatorDisposed, double nextPath)
        {
            // Passes six affine matrix values in the order m11, m12, m21, m22, tx, ty. For
            // example, (1, 0, 0, 1, 10, 20) is a pure translation by 10 and 20. Swapping m12 and
            // m21 gives the transposed transform.
            MemoryList.firstWindow(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath);
        }

        /// <summary>
        /// UnregisterXmlFile
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <returns>Void</returns>
        internal static void UnregisterXmlFile(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, double generatorDisposed, double nextPath)
        {
            // This takes the same six-value matrix layout as the call above, but goes to a
            // separate native entry point, so the two must not be interchanged.
            MemoryList.lockMap(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath);
        }

        /// <summary>
        /// ClonePane
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>Void</returns>
        internal static void ClonePane(IntPtr logPosition)
        {
            generatorDisposed(logPosition);
        }

        /// <summary>
        /// GenerateIcon
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void GenerateIcon(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap)
        {
            // The color channels are passed in the order r, g, b, a. Brush and pen colors further
            // down use a, r, g, b, so the argument order differs between these calls.
            nextPath(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// DisconnectAspect
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>Int32</returns>
        internal static int DisconnectAspect(IntPtr logPosition, int managerInitialized)
        {
            // Returns the native int result unchanged; no error translation is done here.
            return addressInstance(logPosition, managerInitialized);
        }

        /// <summary>
        /// ReduceStore
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>Void</returns>
        internal static void ReduceStore(IntPtr logPosition, int managerInitialized)
        {
            filterMap(logPosition, managerInitialized);
        }

        /// <summary>
        /// ViewGroup
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>Void</returns>
        internal static void ViewGroup(IntPtr logPosition, int managerInitialized)
        {
            nextReason(logPosition, managerInitialized);
        }

        /// <summary>
        /// ClearConnection
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <returns>Void</returns>
        internal static void ClearConnection(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, double generatorDisposed, double nextPath)
        {
            // Same six-value matrix order as the other transform calls: m11, m12, m21, m22, tx,
            // ty.
            nextHandler(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath);
        }

        /// <summary>
        /// CleanMemory
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <returns>Void</returns>
        internal static void CleanMemory(IntPtr logPosition, ref double managerInitialized, ref double pathHeader, ref double firstWindow, ref double lockMap, ref double generatorDisposed, ref double nextPath)
        {
            // The native side writes all six matrix values back through the ref arguments.
            // Whatever the caller initialized them to is overwritten.
            keywordsList(logPosition, ref managerInitialized, ref pathHeader, ref firstWindow, ref lockMap, ref generatorDisposed, ref nextPath);
        }

        /// <summary>
        /// AddAssembly
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <returns>Void</returns>
        internal static void AddAssembly(IntPtr logPosition, ref double managerInitialized, ref double pathHeader, ref double firstWindow, ref double lockMap, ref double generatorDisposed, ref double nextPath)
        {
            // Reads six matrix values back through ref arguments, in the same order as the
            // setters.
            currentNames(logPosition, ref managerInitialized, ref pathHeader, ref firstWindow, ref lockMap, ref generatorDisposed, ref nextPath);
        }

        /// <summary>
        /// CopyXmlFile
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <returns>Void</returns>
        internal static void CopyXmlFile(IntPtr logPosition, IntPtr managerInitialized, IntPtr pathHeader)
        {
            valuesDisposed(logPosition, managerInitialized, pathHeader);
        }

        /// <summary>
        /// FormatGroup
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void FormatGroup(IntPtr logPosition, IntPtr managerInitialized, IntPtr pathHeader, int firstWindow, int lockMap)
        {
            // The fill mode and full-cover flag are passed as ints. The same idea in the
            // pen-and-path call below uses bytes, so the widths must stay as declared to match the
            // native signature.
            caption(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// DisableLine
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <returns>Void</returns>
        internal static void DisableLine(IntPtr logPosition, IntPtr managerInitialized, double pathHeader)
        {
            pathHandle(logPosition, managerInitialized, pathHeader);
        }

        /// <summary>
        /// SelectComponent
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void SelectComponent(IntPtr logPosition, IntPtr managerInitialized, IntPtr pathHeader, byte firstWindow, byte lockMap)
        {
            // The fill mode and text-path flag are single bytes here. Widening them to int would
            // misalign the native arguments.
            lineSet(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// EnableActivator
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void EnableActivator(IntPtr logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            // The rectangle is given in integer coordinates as two corners, x1, y1, x2, y2.
            uriHeader(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// UncheckAssistant
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>Void</returns>
        internal static void UncheckAssistant(IntPtr logPosition, IntPtr managerInitialized)
        {
            messageEnabled(logPosition, managerInitialized);
        }

        /// <summary>
        /// SelectQueue
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void SelectQueue(IntPtr logPosition, ref int managerInitialized, ref int pathHeader, ref int firstWindow, ref int lockMap)
        {
            // Four integer corners are written back through ref, in the same x1, y1, x2, y2 order
            // used when setting them.
            handlerPosition(logPosition, ref managerInitialized, ref pathHeader, ref firstWindow, ref lockMap);
        }

        /// <summary>
        /// ListMenu
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <returns>Void</returns>
        internal static void ListMenu(IntPtr logPosition, IntPtr managerInitialized, int pathHeader, int firstWindow)
        {
            syncObjectList(logPosition, managerInitialized, pathHeader, firstWindow);
        }

        /// <summary>
        /// QuoteProject
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void QuoteProject(IntPtr logPosition, [In] byte[] managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            // The managed pixel array is marshalled in only, so native writes do not come back.
            // Width and height are unsigned, and stride is a signed byte count per row. For
            // example, a 100-pixel-wide, 4-byte-per-pixel row gives a stride of at least 400.
            firstId(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// JoinStream
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void JoinStream(IntPtr logPosition, IntPtr managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            // The raw-pointer form: the caller must keep the memory valid for the whole call.
            // Stride and sizes follow the same rules as the byte[] form.
            nameMap(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// RegisterDrive
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void RegisterDrive(IntPtr logPosition, [In] byte[] managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            currentNode(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// PrintToolbox
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void PrintToolbox(IntPtr logPosition, IntPtr managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            versionEnabled(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// SortGroup
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void SortGroup(IntPtr logPosition, [In] byte[] managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            variableSet(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// ReplacePath
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void ReplacePath(IntPtr logPosition, IntPtr managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            activeCaption(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// DetachOptions
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void DetachOptions(IntPtr logPosition, [In] byte[] managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            variableCache(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// JoinNode
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void JoinNode(IntPtr logPosition, IntPtr managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            namesLength(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// DisconnectDrive
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void DisconnectDrive(IntPtr logPosition, [In] byte[] managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            queryEnabled(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// FindStream
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void FindStream(IntPtr logPosition, IntPtr managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            outputHandle(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// ClonePartition
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void ClonePartition(IntPtr logPosition, [In] byte[] managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            nextLog(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// BatchBuild
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <returns>Void</returns>
        internal static void BatchBuild(IntPtr logPosition, IntPtr managerInitialized, uint pathHeader, uint firstWindow, int lockMap, double generatorDisposed)
        {
            reasonToken(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed);
        }

        /// <summary>
        /// ExtractDisk
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <param name="addressInstance">AddressInstance</param>
        /// <returns>Void</returns>
        internal static void ExtractDisk(IntPtr logPosition, [In] byte[] managerInitialized, uint pathHeader, uint firstWindow, int lockMap, [In] byte[] generatorDisposed, uint nextPath, double addressInstance)
        {
            // Indexed image data: the palette array and a bits-per-pixel count travel with the
            // pixels. The palette is marshalled in only.
            timerHandle(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath, addressInstance);
        }

        /// <summary>
        /// DetachReference
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <param name="addressInstance">AddressInstance</param>
        /// <returns>Void</returns>
        internal static void DetachReference(IntPtr logPosition, IntPtr managerInitialized, uint pathHeader, uint firstWindow, int lockMap, [In] byte[] generatorDisposed, uint nextPath, double addressInstance)
        {
            // Pixel data comes in as a raw pointer, while the palette is still a managed array
            // marshalled in only.
            firstVersion(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath, addressInstance);
        }

        /// <summary>
        /// SaveTemplate
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <returns>Void</returns>
        internal static void SaveTemplate(IntPtr logPosition, [In] byte[] managerInitialized, uint pathHeader, uint firstWindow, int lockMap, [In] byte[] generatorDisposed, double nextPath)
        {
            nameEnabled(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath);
        }

        /// <summary>
        /// JoinFunction
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <returns>Void</returns>
        internal static void JoinFunction(IntPtr logPosition, IntPtr managerInitialized, uint pathHeader, uint firstWindow, int lockMap, [In] byte[] generatorDisposed, double nextPath)
        {
            messagePosition(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath);
        }

        /// <summary>
        /// CopyTextFile
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <param name="addressInstance">AddressInstance</param>
        /// <returns>Void</returns>
        internal static void CopyTextFile(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, uint generatorDisposed, uint nextPath, int addressInstance)
        {
            // The gradient is described by two end points. Start and end colors are packed as
            // 32-bit unsigned values, and extend is passed as an int.
            lineCollection(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath, addressInstance);
        }

        /// <summary>
        /// HideDisk
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <returns>Void</returns>
        internal static void HideDisk(IntPtr logPosition, IntPtr managerInitialized, double pathHeader)
        {
            propStoreAvailable(logPosition, managerInitialized, pathHeader);
        }

        /// <summary>
        /// DeploySelection
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr DeploySelection(DirectoryTable.ServerLayout logPosition)
        {
            // Returns a native brush handle created from the color struct. Ownership passes to the
            // caller.
            return fontHandle(logPosition);
        }

        /// <summary>
        /// LoadNetwork
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>Void</returns>
        internal static void LoadNetwork(IntPtr logPosition)
        {
            nextVariable(logPosition);
        }

        /// <summary>
        /// SaveIcon
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void SaveIcon(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap)
        {
            // The channel order here is a, r, g, b, which differs from the r, g, b, a order of the
            // graphics color call above.
            rootManager(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// ReduceServer
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>Void</returns>
        internal static void ReduceServer(IntPtr logPosition, IntPtr managerInitialized)
        {
            versionList(logPosition, managerInitialized);
        }

        /// <summary>
        /// ViewMenu
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr ViewMenu(int logPosition, int managerInitialized)
        {
            // Allocates a path sized by operator and operand counts. The returned pointer is owned
            // by the caller.
            return namesPosition(logPosition, managerInitialized);
        }

        /// <summary>
        /// DisconnectAssistant
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>Void</returns>
        internal static void DisconnectAssistant(IntPtr logPosition)
        {
            nextColor(logPosition);
        }

        /// <summary>
        /// UpdateConnection
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <returns>Void</returns>
        internal static void UpdateConnection(IntPtr logPosition, double managerInitialized, double pathHeader)
        {
            childNames(logPosition, managerInitialized, pathHeader);
        }

        /// <summary>
        /// GenerateXmlFile
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <returns>Void</returns>
        internal static void GenerateXmlFile(IntPtr logPosition, double managerInitialized, double pathHeader)
        {
            nextKeywords(logPosition, managerInitialized, pathHeader);
        }

        /// <summary>
        /// ClearMemory
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <returns>Void</returns>
        internal static void ClearMemory(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, double generatorDisposed, double nextPath)
        {
            // The six values form three points, (x1, y1), (x2, y2), (x3, y3), added to the path in
            // that order.
            syncObjectHandle(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath);
        }

        /// <summary>
        /// EditDrive
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>Void</returns>
        internal static void EditDrive(IntPtr logPosition)
        {
            containerID(logPosition);
        }

        /// <summary>
        /// LoadServer
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void LoadServer(IntPtr logPosition, [In, Out] byte[] managerInitialized, int pathHeader, [In, Out] double[] firstWindow, int lockMap)
        {
            // Both arrays are marshalled in and out, so native changes are copied back. Each count
            // must not exceed its array's length, because native code trusts the count.
            wrapperInitialized(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// DisposeActivator
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <param name="addressInstance">AddressInstance</param>
        /// <param name="filterMap">FilterMap</param>
        /// <param name="nextReason">NextReason</param>
        /// <param name="nextHandler">NextHandler</param>
        /// <param name="keywordsList">KeywordsList</param>
        /// <param name="currentNames">CurrentNames</param>
        /// <param name="valuesDisposed">ValuesDisposed</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr DisposeActivator(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, double generatorDisposed, double nextPath, double addressInstance, double filterMap, double nextReason, double nextHandler, double keywordsList, double currentNames, int valuesDisposed)
        {
            // Takes a pattern bitmap, its x and y steps, a bounding box given as lower-left and
            // upper-right corners, a six-value matrix, and a packed ARGB fill. It returns a new
            // native pattern handle.
            return dataLength(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath, addressInstance, filterMap, nextReason, nextHandler, keywordsList, currentNames, valuesDisposed);
        }

        /// <summary>
        /// RemoveAssistant
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>Void</returns>
        internal static void RemoveAssistant(IntPtr logPosition)
        {
            dataAvailable(logPosition);
        }

        /// <summary>
        /// PublishDrive
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr PublishDrive(DirectoryTable.ServerLayout logPosition, double managerInitialized)
        {
            // Returns a new native pen handle built from the color and the width.
            return parentContainer(logPosition, managerInitialized);
        }

        /// <summary>
        /// RebuildPackage
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>Void</returns>
        internal static void RebuildPackage(IntPtr logPosition)
        {
            parentQuery(logPosition);
        }

        /// <summary>
        /// DisconnectActivity
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void DisconnectActivity(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap)
        {
            // The pen color is passed in a, r, g, b order.
            rootQuery(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// DisconnectNode
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <param name="generatorDisposed">GeneratorDisposed</param>
        /// <param name="nextPath">NextPath</param>
        /// <param name="addressInstance">AddressInstance</param>
        /// <param name="filterMap">FilterMap</param>
        /// <param name="nextReason">NextReason</param>
        /// <param name="nextHandler">NextHandler</param>
        /// <param name="keywordsList">KeywordsList</param>
        /// <returns>Void</returns>
        internal static void DisconnectNode(IntPtr logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, double generatorDisposed, double nextPath, double[] addressInstance, int filterMap, int nextReason, int nextHandler, double keywordsList)
        {
            // The dash pattern count is passed separately from the array and must not exceed its
            // length. The cap, join and miter limit follow it, in that order.
            url(logPosition, managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath, addressInstance, filterMap, nextReason, nextHandler, keywordsList);
        }

        /// <summary>
        /// FindLine
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>Void</returns>
        internal static void FindLine(IntPtr logPosition, IntPtr managerInitialized)
        {
            parentWrapper(logPosition, managerInitialized);
        }

        /// <summary>
        /// DisconnectSolution
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr DisconnectSolution(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            // Creates a surface from integer bounds, x1, y1, x2, y2, and returns its native
            // handle.
            return dataCount(logPosition, managerInitialized, pathHeader, firstWindow);
        }

        /// <summary>
        /// DetachStore
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr DetachStore(IntPtr logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            // Creates a surface tied to an existing one, within the given integer bounds.
            return keywordsID(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// ViewForm
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr ViewForm(int logPosition, int managerInitialized, int pathHeader, int firstWindow)
        {
            return userDataSet(logPosition, managerInitialized, pathHeader, firstWindow);
        }

        /// <summary>
        /// ViewDatabase
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>IntPtr</returns>
        internal static IntPtr ViewDatabase(IntPtr logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            return timerAvailable(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// UnregisterIcon
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <returns>Void</returns>
        internal static void UnregisterIcon(IntPtr logPosition)
        {
            timerCount(logPosition);
        }

        /// <summary>
        /// ListQueue
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <param name="pathHeader">PathHeader</param>
        /// <param name="firstWindow">FirstWindow</param>
        /// <param name="lockMap">LockMap</param>
        /// <returns>Void</returns>
        internal static void ListQueue(IntPtr logPosition, int managerInitialized, int pathHeader, int firstWindow, int lockMap)
        {
            keywordsCollection(logPosition, managerInitialized, pathHeader, firstWindow, lockMap);
        }

        /// <summary>
        /// AttachStream
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>Void</returns>
        internal static void AttachStream(IntPtr logPosition, [In, Out] byte[] managerInitialized)
        {
            // The destination array is marshalled in and out, so the native side fills it. It must
            // be large enough for the whole surface, since no size is passed.
            lineAvailable(logPosition, managerInitialized);
        }

        /// <summary>
        /// DeployMenuItem
        /// </summary>
        /// <param name="logPosition">LogPosition</param>
        /// <param name="managerInitialized">ManagerInitialized</param>
        /// <returns>Void</returns>
        internal static void DeployMenuItem(IntPtr logPosition, [In] byte[] managerInitialized)
        {
            // The array is marshalled in only, so anything written by the native side is not
            // copied back. No size is passed, so its length must match what the surface expects.
            nodeLength(logPosition, managerInitialized);
        }
    }
}

/*
 * Binds native drawing entry points to managed delegates and exposes each one through a thin
 * internal static wrapper. A native handle is obtained once through a Lazy<IntPtr>. Each delegate
 * field is then filled by ResolveQueue, which passes that handle and a name produced from a number
 * to ImageSerializer.ResolveView. The wrappers forward their arguments unchanged to the matching
 * field, so argument order and meaning come from the delegate types in the nested
 * ComponentDesigner class. Because the fields are plain static initializers, they are all resolved
 * together when the type initializes, and this needs the handle field declared above them.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Every member of this class is static. Callers go through the internal wrappers, since the
    /// delegate fields and ResolveQueue are private.
    /// </summary>
    class ReferenceSettings
    {
        /// <summary>
        /// A string constant of the class. Every wrapper declares a parameter with this same name,
        /// and ResolveQueue declares a type parameter with it. Inside those members, windowToken
        /// therefore means the parameter, not this text.
        /// </summary>
        const string windowToken = "Mivoza.Graphics.Aurora";

        /// <summary>
        /// Native handle shared by every lookup in ResolveQueue. In its default thread-safe mode,
        /// Lazy runs the factory at most once and caches the result, including a thrown exception.
        /// It must stay declared above the delegate fields, because static initializers run in text
        /// order. A field placed after them would still be null when their ResolveQueue calls read
        /// childAddress.Value, and the type initializer would fail.
        /// </summary>
        static readonly Lazy<IntPtr> childAddress = new Lazy<IntPtr>(() => ImageSerializer.DisposePane<ReferenceSettings>(FunctionQueue.DisposePane(3882)));

        /// <summary>
        /// Passes a surface handle to the AspectSite entry and returns the IntPtr the entry
        /// produces. An IntPtr.Zero result is handed back as is.
        /// </summary>
        internal static IntPtr RemoveAspect(IntPtr windowToken)
        {
            // No parameter here is named nodeList, so the bare name binds to the static delegate
            // field. Most other wrappers qualify the call with ReferenceSettings. because their
            // parameters reuse the field names.
            return nodeList(windowToken);
        }

        /// <summary>
        /// Forwards six affine-matrix components to the ContextType entry in the order m11, m12,
        /// m21, m22, tx, ty, as the delegate names them. With that layout the identity is (1, 0, 0,
        /// 1, 0, 0), and a shift by (10, 20) is (1, 0, 0, 1, 10, 20).
        /// </summary>
        internal static void CloseGroup(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable, double lockHeader, double pathCount)
        {
            // The qualification is required here. The double parameter lockCollection hides the
            // delegate field of that name, so an unqualified call would try to invoke a double and
            // would not compile.
            ReferenceSettings.lockCollection(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount);
        }

        /// <summary>
        /// Has the same six-value matrix shape as CloseGroup but goes to the SolutionTree field.
        /// That field is resolved from a different lookup number.
        /// </summary>
        internal static void FreeStub(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable, double lockHeader, double pathCount)
        {
            ReferenceSettings.versionAvailable(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount);
        }

        /// <summary>
        /// Hands only the graphics handle to the DriveSerializer entry. The delegate returns void,
        /// so nothing comes back to the caller.
        /// </summary>
        internal static void BatchBuildTreeNode(IntPtr windowToken)
        {
            ReferenceSettings.lockHeader(windowToken);
        }

        /// <summary>
        /// Colour order matters here: the TreeNodeStream entry takes r, g, b, a, so childAddress is
        /// red and versionAvailable is alpha. JoinImage, SaveProject and ConnectPackage put alpha
        /// first. Copying arguments between these wrappers without reordering moves each channel
        /// into the wrong slot.
        /// </summary>
        internal static void ResolveResource(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable)
        {
            ReferenceSettings.pathCount(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// Returns the int that the XmlFileDictionary entry produces for the graphics handle and
        /// id, unchanged.
        /// </summary>
        internal static int CloneNode(IntPtr windowToken, int childAddress)
        {
            return ReferenceSettings.categoryHandle(windowToken, childAddress);
        }

        /// <summary>
        /// Sends the same (graphics, id) shape as CloneNode to the ContextStream entry, but its
        /// delegate returns void.
        /// </summary>
        internal static void ChangeEditor(IntPtr windowToken, int childAddress)
        {
            ReferenceSettings.userDataDisposed(windowToken, childAddress);
        }

        /// <summary>
        /// childAddress is the blendMode int of the XmlFileManager delegate. The accepted values
        /// are set by the native entry; nothing here checks them.
        /// </summary>
        internal static void GenerateCommand(IntPtr windowToken, int childAddress)
        {
            ReferenceSettings.messageLength(windowToken, childAddress);
        }

        /// <summary>
        /// A third matrix-shaped entry, MenuItemConverter, taking the same m11, m12, m21, m22, tx,
        /// ty order as CloseGroup.
        /// </summary>
        internal static void SortAddin(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable, double lockHeader, double pathCount)
        {
            ReferenceSettings.categoryInstance(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount);
        }

        /// <summary>
        /// Reads six values back. The ref doubles go by reference to the ImageSite entry, so values
        /// it writes in m11 to ty order land in the caller's variables after return. Callers must
        /// pass assignable variables, and whatever those variables hold beforehand is also visible
        /// to the native side.
        /// </summary>
        internal static void DetachDeployment(IntPtr windowToken, ref double childAddress, ref double nodeList, ref double lockCollection, ref double versionAvailable, ref double lockHeader, ref double pathCount)
        {
            ReferenceSettings.handlerAvailable(windowToken, ref childAddress, ref nodeList, ref lockCollection, ref versionAvailable, ref lockHeader, ref pathCount);
        }

        /// <summary>
        /// Same by-reference matrix shape as DetachDeployment, but bound to the separately resolved
        /// MenuItemDesigner field.
        /// </summary>
        internal static void SaveXmlFile(IntPtr windowToken, ref double childAddress, ref double nodeList, ref double lockCollection, ref double versionAvailable, ref double lockHeader, ref double pathCount)
        {
            ReferenceSettings.idHandle(windowToken, ref childAddress, ref nodeList, ref lockCollection, ref versionAvailable, ref lockHeader, ref pathCount);
        }

        /// <summary>
        /// Argument order for the FileSerializer entry is graphics, pen, path. ToggleCondition's
        /// ComponentSet entry takes path before pen, so the two handles are easy to swap by
        /// mistake.
        /// </summary>
        internal static void EnableControl(IntPtr windowToken, IntPtr childAddress, IntPtr nodeList)
        {
            ReferenceSettings.containerHandle(windowToken, childAddress, nodeList);
        }

        /// <summary>
        /// Passes graphics, brush and path handles, then fillMode and fullCover as ints, to
        /// ProcessConverter. ToggleCondition sends its comparable flags as single bytes instead.
        /// </summary>
        internal static void UpdateProcess(IntPtr windowToken, IntPtr childAddress, IntPtr nodeList, int lockCollection, int versionAvailable)
        {
            ReferenceSettings.generatorSet(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// The ToolboxLayout entry takes a pattern handle and an alpha double after the graphics
        /// handle.
        /// </summary>
        internal static void RemoveCondition(IntPtr windowToken, IntPtr childAddress, double nodeList)
        {
            ReferenceSettings.dataCache(windowToken, childAddress, nodeList);
        }

        /// <summary>
        /// The two byte parameters become the fillMode and isTextPath arguments of ComponentSet,
        /// each marshaled as one byte. A value above 255 cannot reach it, because the caller must
        /// already convert to byte.
        /// </summary>
        internal static void ToggleCondition(IntPtr windowToken, IntPtr childAddress, IntPtr nodeList, byte lockCollection, byte versionAvailable)
        {
            ReferenceSettings.propStoreMap(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// The four ints are the x1, y1, x2, y2 corners of the ActivityType delegate, in that
        /// order.
        /// </summary>
        internal static void SplitPlugin(IntPtr windowToken, int childAddress, int nodeList, int lockCollection, int versionAvailable)
        {
            ReferenceSettings.outputMap(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// Passes the graphics handle and a softMask handle to ConditionSet.
        /// </summary>
        internal static void BatchBuildDialog(IntPtr windowToken, IntPtr childAddress)
        {
            ReferenceSettings.variableLength(windowToken, childAddress);
        }

        /// <summary>
        /// Four ints travel by reference to TextFileConverter in x1, y1, x2, y2 order, so the entry
        /// can write them back. For example, variables holding 0, 0, 0, 0 before the call hold
        /// whatever the entry stored once it returns.
        /// </summary>
        internal static void Uncheck(IntPtr windowToken, ref int childAddress, ref int nodeList, ref int lockCollection, ref int versionAvailable)
        {
            ReferenceSettings.activeCaption(windowToken, ref childAddress, ref nodeList, ref lockCollection, ref versionAvailable);
        }

        /// <summary>
        /// Passes the graphics handle, a second surface handle and an integer x, y pair to
        /// ReferenceScope.
        /// </summary>
        internal static void UncheckReference(IntPtr windowToken, IntPtr childAddress, int nodeList, int lockCollection)
        {
            ReferenceSettings.logID(windowToken, childAddress, nodeList, lockCollection);
        }

        /// <summary>
        /// First of six image pairs. Each pair shares one lookup number (2466 here, also used by
        /// EditAssistant) and differs only in whether imageData is a managed byte[] or an IntPtr.
        /// stride is the byte length of one row. For example, at four bytes per pixel, width 100
        /// needs a stride of at least 400, and height 50 needs an array of at least 20000 bytes.
        /// </summary>
        internal static void FreeDirectory(IntPtr windowToken, [In] byte[] childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.userDataCount(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// IntPtr counterpart of FreeDirectory, resolved from the same number 2466. The caller owns
        /// the memory behind childAddress and must keep it valid, and pinned if managed, until the
        /// call returns.
        /// </summary>
        internal static void EditAssistant(IntPtr windowToken, IntPtr childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.manager(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// byte[] member of the pair resolved from number 2511, using the same imageData, width,
        /// height, stride, alpha layout.
        /// </summary>
        internal static void OpenToolbox(IntPtr windowToken, [In] byte[] childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.versionMap(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// IntPtr member of the 2511 pair. The buffer pointer is used as given, with no length
        /// attached, so width, height and stride alone describe its extent.
        /// </summary>
        internal static void AllocateStore(IntPtr windowToken, IntPtr childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.outputHandle(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// byte[] member of the pair resolved from number 2556.
        /// </summary>
        internal static void CloseForm(IntPtr windowToken, [In] byte[] childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.messageAvailable(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// IntPtr member of the 2556 pair, with the same caller-owned buffer rule as EditAssistant.
        /// </summary>
        internal static void ViewToolbox(IntPtr windowToken, IntPtr childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.lineEnabled(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// byte[] member of the pair resolved from number 2603.
        /// </summary>
        internal static void ClearServer(IntPtr windowToken, [In] byte[] childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.userDataID(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// IntPtr member of the 2603 pair.
        /// </summary>
        internal static void IncreaseAspect(IntPtr windowToken, IntPtr childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.rootAddress(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// byte[] member of the pair resolved from number 2666.
        /// </summary>
        internal static void EditActivity(IntPtr windowToken, [In] byte[] childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.currentLog(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// IntPtr member of the 2666 pair.
        /// </summary>
        internal static void RegisterContext(IntPtr windowToken, IntPtr childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.parentData(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// byte[] member of the pair resolved from number 2725.
        /// </summary>
        internal static void HideDockingPane(IntPtr windowToken, [In] byte[] childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.wrapperToken(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// IntPtr member of the 2725 pair.
        /// </summary>
        internal static void FormatMenuItem(IntPtr windowToken, IntPtr childAddress, uint nodeList, uint lockCollection, int versionAvailable, double lockHeader)
        {
            ReferenceSettings.activeWrapper(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader);
        }

        /// <summary>
        /// Adds a palette array and a uint bits value before alpha. PartitionSerializer and
        /// ClearConnection's StoreSettings share number 2772 and differ only in how imageData
        /// travels. The palette is a byte[] in both.
        /// </summary>
        internal static void UpdateBuilder(IntPtr windowToken, [In] byte[] childAddress, uint nodeList, uint lockCollection, int versionAvailable, [In] byte[] lockHeader, uint pathCount, double categoryHandle)
        {
            ReferenceSettings.versionPosition(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount, categoryHandle);
        }

        /// <summary>
        /// IntPtr-image member of the 2772 pair. Only imageData is a raw pointer; lockHeader, the
        /// palette, is still a managed byte[].
        /// </summary>
        internal static void ClearConnection(IntPtr windowToken, IntPtr childAddress, uint nodeList, uint lockCollection, int versionAvailable, [In] byte[] lockHeader, uint pathCount, double categoryHandle)
        {
            ReferenceSettings.timerEnabled(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount, categoryHandle);
        }

        /// <summary>
        /// Palette variant without a bits argument. The Aspect entry and UnregisterQueue's
        /// NodeQueue share number 2849, one taking byte[] image data and the other an IntPtr.
        /// </summary>
        internal static void ChangeDeployment(IntPtr windowToken, [In] byte[] childAddress, uint nodeList, uint lockCollection, int versionAvailable, [In] byte[] lockHeader, double pathCount)
        {
            ReferenceSettings.category(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount);
        }

        /// <summary>
        /// IntPtr-image member of the 2849 pair, with the palette still passed as a byte[].
        /// </summary>
        internal static void UnregisterQueue(IntPtr windowToken, IntPtr childAddress, uint nodeList, uint lockCollection, int versionAvailable, [In] byte[] lockHeader, double pathCount)
        {
            ReferenceSettings.wrapperDisposed(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount);
        }

        /// <summary>
        /// ConfigOptions takes two points as doubles (x1, y1 then x2, y2), then startColor and
        /// endColor as packed uints, then an int extend. Unlike the brush and pen setters, the
        /// colours are not split into per-channel doubles.
        /// </summary>
        internal static void UnregisterComponent(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable, uint lockHeader, uint pathCount, int categoryHandle)
        {
            ReferenceSettings.reasonCollection(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount, categoryHandle);
        }

        /// <summary>
        /// Passes graphics, a surface handle and an alpha double to EditorSet.
        /// </summary>
        internal static void ResolveDevice(IntPtr windowToken, IntPtr childAddress, double nodeList)
        {
            ReferenceSettings.lineInitialized(windowToken, childAddress, nodeList);
        }

        /// <summary>
        /// Passes a DomainSettings.FileLayout value, named color by the DialogManager delegate, and
        /// returns the IntPtr the entry yields.
        /// </summary>
        internal static IntPtr ChangeClient(DomainSettings.FileLayout windowToken)
        {
            return ReferenceSettings.addressCache(windowToken);
        }

        /// <summary>
        /// The ConnectionSet entry takes a brush handle and nothing else.
        /// </summary>
        internal static void SelectBitmap(IntPtr windowToken)
        {
            ReferenceSettings.dataToken(windowToken);
        }

        /// <summary>
        /// SolutionTable takes alpha first: childAddress is a, then nodeList, lockCollection and
        /// versionAvailable are r, g, b. Alpha sits at the opposite end compared with
        /// ResolveResource.
        /// </summary>
        internal static void JoinImage(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable)
        {
            ReferenceSettings.firstFont(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// The call is unqualified because no parameter is named nameAvailable, so it binds to the
        /// SelectionScope field. The brush handle comes first, then the pattern handle.
        /// </summary>
        internal static void ToggleEmulator(IntPtr windowToken, IntPtr childAddress)
        {
            nameAvailable(windowToken, childAddress);
        }

        /// <summary>
        /// Takes no handle. DeploymentHelper receives operatorCount and operandCount as the two
        /// ints and returns an IntPtr.
        /// </summary>
        internal static IntPtr SplitAspect(int windowToken, int childAddress)
        {
            return ReferenceSettings.nameEnabled(windowToken, childAddress);
        }

        /// <summary>
        /// Passes only a path handle to the NodeList entry.
        /// </summary>
        internal static void ConnectEmulator(IntPtr windowToken)
        {
            ReferenceSettings.parentHandler(windowToken);
        }

        /// <summary>
        /// DomainProvider takes a path handle and one x, y point as doubles.
        /// </summary>
        internal static void DisconnectTextFile(IntPtr windowToken, double childAddress, double nodeList)
        {
            ReferenceSettings.windowMap(windowToken, childAddress, nodeList);
        }

        /// <summary>
        /// Same path, x, y shape as DisconnectTextFile, but bound to the separately resolved
        /// ViewSite field.
        /// </summary>
        internal static void SplitFunction(IntPtr windowToken, double childAddress, double nodeList)
        {
            ReferenceSettings.managerMap(windowToken, childAddress, nodeList);
        }

        /// <summary>
        /// The six doubles are three x, y pairs for StreamScope: (x1, y1), (x2, y2), (x3, y3).
        /// </summary>
        internal static void CloseMenu(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable, double lockHeader, double pathCount)
        {
            ReferenceSettings.containerInitialized(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount);
        }

        /// <summary>
        /// Passes only a path handle to DomainEventArgs.
        /// </summary>
        internal static void DisconnectPackage(IntPtr windowToken)
        {
            ReferenceSettings.syncObjectCollection(windowToken);
        }

        /// <summary>
        /// nodeList is operatorCount for the byte array and versionAvailable is operandCount for
        /// the double array. The counts travel separately, so callers must keep each within its
        /// array's length; nothing here compares them. Both arrays are [In, Out], so native writes
        /// are carried back into them.
        /// </summary>
        internal static void UncheckDialog(IntPtr windowToken, [In, Out] byte[] childAddress, int nodeList, [In, Out] double[] lockCollection, int versionAvailable)
        {
            ReferenceSettings.managerAvailable(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// Maps to SolutionScope in position. childAddress and nodeList are xStep and yStep.
        /// lockCollection to pathCount are the bounding box llx, lly, urx, ury. categoryHandle to
        /// idHandle are the matrix m11, m12, m21, m22, tx, ty. containerHandle is the int argbFill.
        /// The result is the IntPtr the entry returns.
        /// </summary>
        internal static IntPtr RegisterTeltanex(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable, double lockHeader, double pathCount, double categoryHandle, double userDataDisposed, double messageLength, double categoryInstance, double handlerAvailable, double idHandle, int containerHandle)
        {
            return ReferenceSettings.valuesList(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount, categoryHandle, userDataDisposed, messageLength, categoryInstance, handlerAvailable, idHandle, containerHandle);
        }

        /// <summary>
        /// Passes only a pattern handle to ProcessCollection.
        /// </summary>
        internal static void FindToolbar(IntPtr windowToken)
        {
            ReferenceSettings.wrapperSet(windowToken);
        }

        /// <summary>
        /// DiskConverter takes a DomainSettings.FileLayout value named color plus a width double,
        /// and returns an IntPtr.
        /// </summary>
        internal static IntPtr ResolveRegistry(DomainSettings.FileLayout windowToken, double childAddress)
        {
            return ReferenceSettings.fontAvailable(windowToken, childAddress);
        }

        /// <summary>
        /// Passes only a pen handle to VectorProvider.
        /// </summary>
        internal static void JoinPath(IntPtr windowToken)
        {
            ReferenceSettings.generatorCollection(windowToken);
        }

        /// <summary>
        /// ServerService takes the pen, then a, r, g, b with alpha first, as in JoinImage.
        /// </summary>
        internal static void SaveProject(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable)
        {
            ReferenceSettings.wrapperInstance(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// Maps to NodeInvoker in position. childAddress to versionAvailable are a, r, g, b.
        /// lockHeader is width and pathCount is dashOffset. categoryHandle is the dash array and
        /// userDataDisposed its count. messageLength is lineCap, categoryInstance is lineJoin, and
        /// handlerAvailable is miterLimit. The dash count must not exceed the array length.
        /// </summary>
        internal static void ConnectPackage(IntPtr windowToken, double childAddress, double nodeList, double lockCollection, double versionAvailable, double lockHeader, double pathCount, double[] categoryHandle, int userDataDisposed, int messageLength, int categoryInstance, double handlerAvailable)
        {
            ReferenceSettings.queryCollection(windowToken, childAddress, nodeList, lockCollection, versionAvailable, lockHeader, pathCount, categoryHandle, userDataDisposed, messageLength, categoryInstance, handlerAvailable);
        }

        /// <summary>
        /// SymbolConverter takes a pen handle then a pattern handle.
        /// </summary>
        internal static void Change(IntPtr windowToken, IntPtr childAddress)
        {
            ReferenceSettings.nodeLength(windowToken, childAddress);
        }

        /// <summary>
        /// ControlInvoker takes four ints, x1, y1, x2, y2, with no surface handle, and returns an
        /// IntPtr.
        /// </summary>
        internal static IntPtr ListReference(int windowToken, int childAddress, int nodeList, int lockCollection)
        {
            return ReferenceSettings.previousVariable(windowToken, childAddress, nodeList, lockCollection);
        }

        /// <summary>
        /// AssemblyService takes a surface handle before the four ints and returns an IntPtr.
        /// </summary>
        internal static IntPtr UnregisterDialog(IntPtr windowToken, int childAddress, int nodeList, int lockCollection, int versionAvailable)
        {
            return ReferenceSettings.handlerMap(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// Same four-int shape as ListReference, bound to DriveDesigner under number 3646.
        /// </summary>
        internal static IntPtr JoinGroup(int windowToken, int childAddress, int nodeList, int lockCollection)
        {
            return ReferenceSettings.captionToken(windowToken, childAddress, nodeList, lockCollection);
        }

        /// <summary>
        /// Same surface-plus-four-ints shape as UnregisterDialog, bound to DialogDesigner under
        /// number 3685.
        /// </summary>
        internal static IntPtr GenerateAction(IntPtr windowToken, int childAddress, int nodeList, int lockCollection, int versionAvailable)
        {
            return ReferenceSettings.lastTimer(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// Passes only a surface handle to MethodFactory.
        /// </summary>
        internal static void UncheckPartition(IntPtr windowToken)
        {
            ReferenceSettings.logToken(windowToken);
        }

        /// <summary>
        /// ActionTree takes the surface and x1, y1, x2, y2 but returns nothing, unlike the
        /// IntPtr-returning rectangle entries above.
        /// </summary>
        internal static void ToggleFile(IntPtr windowToken, int childAddress, int nodeList, int lockCollection, int versionAvailable)
        {
            ReferenceSettings.variableToken(windowToken, childAddress, nodeList, lockCollection, versionAvailable);
        }

        /// <summary>
        /// The dest array is [In, Out], so bytes the RegistryProvider entry writes come back in the
        /// caller's array. The caller sizes the array; no length goes with it.
        /// </summary>
        internal static void FormatAddin(IntPtr windowToken, [In, Out] byte[] childAddress)
        {
            ReferenceSettings.uriCache(windowToken, childAddress);
        }

        /// <summary>
        /// The Editor entry's dest array is marked [In] only, unlike FormatAddin's [In, Out]. No
        /// length is passed, so the array must already be as large as the entry expects.
        /// </summary>
        internal static void EnableMemory(IntPtr windowToken, [In] byte[] childAddress)
        {
            ReferenceSettings.colorToken(windowToken, childAddress);
        }
        /// <summary>
        /// Each delegate field calls ResolveQueue with the name FunctionQueue.DisposePane returns
        /// for its number, and the generic argument fixes the delegate type. The class has no
        /// static constructor, so the runtime may run these initializers at any time before the
        /// first static field access. An exception in any of them becomes a
        /// TypeInitializationException that leaves every wrapper unusable.
        /// </summary>
        static ComponentDesigner.AspectSite nodeList = ResolveQueue<ComponentDesigner.AspectSite>(FunctionQueue.DisposePane(1589));

        static ComponentDesigner.ContextType lockCollection = ResolveQueue<ComponentDesigner.ContextType>(FunctionQueue.DisposePane(1622));

        static ComponentDesigner.SolutionTree versionAvailable = ResolveQueue<ComponentDesigner.SolutionTree>(FunctionQueue.DisposePane(1679));

        static ComponentDesigner.DriveSerializer lockHeader = ResolveQueue<ComponentDesigner.DriveSerializer>(FunctionQueue.DisposePane(1738));

        static ComponentDesigner.TreeNodeStream pathCount = ResolveQueue<ComponentDesigner.TreeNodeStream>(FunctionQueue.DisposePane(1773));

        static ComponentDesigner.XmlFileDictionary categoryHandle = ResolveQueue<ComponentDesigner.XmlFileDictionary>(FunctionQueue.DisposePane(1804));

        static ComponentDesigner.ContextStream userDataDisposed = ResolveQueue<ComponentDesigner.ContextStream>(FunctionQueue.DisposePane(1859));

        static ComponentDesigner.XmlFileManager messageLength = ResolveQueue<ComponentDesigner.XmlFileManager>(FunctionQueue.DisposePane(1920));

        static ComponentDesigner.MenuItemConverter categoryInstance = ResolveQueue<ComponentDesigner.MenuItemConverter>(FunctionQueue.DisposePane(1965));

        static ComponentDesigner.ImageSite handlerAvailable = ResolveQueue<ComponentDesigner.ImageSite>(FunctionQueue.DisposePane(2004));

        static ComponentDesigner.MenuItemDesigner idHandle = ResolveQueue<ComponentDesigner.MenuItemDesigner>(FunctionQueue.DisposePane(2061));

        static ComponentDesigner.FileSerializer containerHandle = ResolveQueue<ComponentDesigner.FileSerializer>(FunctionQueue.DisposePane(2100));

        static ComponentDesigner.ProcessConverter generatorSet = ResolveQueue<ComponentDesigner.ProcessConverter>(FunctionQueue.DisposePane(2141));

        static ComponentDesigner.ToolboxLayout dataCache = ResolveQueue<ComponentDesigner.ToolboxLayout>(FunctionQueue.DisposePane(2178));

        static ComponentDesigner.ComponentSet propStoreMap = ResolveQueue<ComponentDesigner.ComponentSet>(FunctionQueue.DisposePane(2237));

        static ComponentDesigner.ActivityType outputMap = ResolveQueue<ComponentDesigner.ActivityType>(FunctionQueue.DisposePane(2280));

        static ComponentDesigner.ConditionSet variableLength = ResolveQueue<ComponentDesigner.ConditionSet>(FunctionQueue.DisposePane(2333));

        static ComponentDesigner.TextFileConverter activeCaption = ResolveQueue<ComponentDesigner.TextFileConverter>(FunctionQueue.DisposePane(2376));

        static ComponentDesigner.ReferenceScope logID = ResolveQueue<ComponentDesigner.ReferenceScope>(FunctionQueue.DisposePane(2423));

        static ComponentDesigner.DeviceToken userDataCount = ResolveQueue<ComponentDesigner.DeviceToken>(FunctionQueue.DisposePane(2466));

        /// <summary>
        /// Reuses number 2466 from userDataCount above, so two delegate types are resolved from one
        /// name: one with byte[] image data, one with IntPtr.
        /// </summary>
        static ComponentDesigner.MemoryType manager = ResolveQueue<ComponentDesigner.MemoryType>(FunctionQueue.DisposePane(2466));

        static ComponentDesigner.ResourceToken versionMap = ResolveQueue<ComponentDesigner.ResourceToken>(FunctionQueue.DisposePane(2511));

        /// <summary>
        /// Reuses number 2511 from versionMap, giving the IntPtr image form of that entry.
        /// </summary>
        static ComponentDesigner.QueueTree outputHandle = ResolveQueue<ComponentDesigner.QueueTree>(FunctionQueue.DisposePane(2511));

        static ComponentDesigner.FormSettings messageAvailable = ResolveQueue<ComponentDesigner.FormSettings>(FunctionQueue.DisposePane(2556));

        /// <summary>
        /// Reuses number 2556 from messageAvailable, giving the IntPtr form.
        /// </summary>
        static ComponentDesigner.ProcessEventArgs lineEnabled = ResolveQueue<ComponentDesigner.ProcessEventArgs>(FunctionQueue.DisposePane(2556));

        static ComponentDesigner.WindowLoader userDataID = ResolveQueue<ComponentDesigner.WindowLoader>(FunctionQueue.DisposePane(2603));

        /// <summary>
        /// Reuses number 2603 from userDataID, giving the IntPtr form.
        /// </summary>
        static ComponentDesigner.TemplateService rootAddress = ResolveQueue<ComponentDesigner.TemplateService>(FunctionQueue.DisposePane(2603));

        static ComponentDesigner.AspectOptions currentLog = ResolveQueue<ComponentDesigner.AspectOptions>(FunctionQueue.DisposePane(2666));

        /// <summary>
        /// Reuses number 2666 from currentLog, giving the IntPtr form.
        /// </summary>
        static ComponentDesigner.ToolboxTable parentData = ResolveQueue<ComponentDesigner.ToolboxTable>(FunctionQueue.DisposePane(2666));

        static ComponentDesigner.DriveStream wrapperToken = ResolveQueue<ComponentDesigner.DriveStream>(FunctionQueue.DisposePane(2725));

        /// <summary>
        /// Reuses number 2725 from wrapperToken, giving the IntPtr form.
        /// </summary>
        static ComponentDesigner.MethodType activeWrapper = ResolveQueue<ComponentDesigner.MethodType>(FunctionQueue.DisposePane(2725));

        static ComponentDesigner.PartitionSerializer versionPosition = ResolveQueue<ComponentDesigner.PartitionSerializer>(FunctionQueue.DisposePane(2772));

        /// <summary>
        /// Reuses number 2772 from versionPosition; the palette stays a byte[] while the image is
        /// an IntPtr.
        /// </summary>
        static ComponentDesigner.StoreSettings timerEnabled = ResolveQueue<ComponentDesigner.StoreSettings>(FunctionQueue.DisposePane(2772));

        static ComponentDesigner.Aspect category = ResolveQueue<ComponentDesigner.Aspect>(FunctionQueue.DisposePane(2849));

        /// <summary>
        /// Reuses number 2849 from category, giving the IntPtr image form.
        /// </summary>
        static ComponentDesigner.NodeQueue wrapperDisposed = ResolveQueue<ComponentDesigner.NodeQueue>(FunctionQueue.DisposePane(2849));

        static ComponentDesigner.ConfigOptions reasonCollection = ResolveQueue<ComponentDesigner.ConfigOptions>(FunctionQueue.DisposePane(2922));

        static ComponentDesigner.EditorSet lineInitialized = ResolveQueue<ComponentDesigner.EditorSet>(FunctionQueue.DisposePane(2979));

        static ComponentDesigner.DialogManager addressCache = ResolveQueue<ComponentDesigner.DialogManager>(FunctionQueue.DisposePane(3024));

        static ComponentDesigner.ConnectionSet dataToken = ResolveQueue<ComponentDesigner.ConnectionSet>(FunctionQueue.DisposePane(3051));

        static ComponentDesigner.SolutionTable firstFont = ResolveQueue<ComponentDesigner.SolutionTable>(FunctionQueue.DisposePane(3080));

        static ComponentDesigner.SelectionScope nameAvailable = ResolveQueue<ComponentDesigner.SelectionScope>(FunctionQueue.DisposePane(3111));

        static ComponentDesigner.DeploymentHelper nameEnabled = ResolveQueue<ComponentDesigner.DeploymentHelper>(FunctionQueue.DisposePane(3146));

        static ComponentDesigner.NodeList parentHandler = ResolveQueue<ComponentDesigner.NodeList>(FunctionQueue.DisposePane(3171));

        static ComponentDesigner.DomainProvider windowMap = ResolveQueue<ComponentDesigner.DomainProvider>(FunctionQueue.DisposePane(3198));

        static ComponentDesigner.ViewSite managerMap = ResolveQueue<ComponentDesigner.ViewSite>(FunctionQueue.DisposePane(3223));

        static ComponentDesigner.StreamScope containerInitialized = ResolveQueue<ComponentDesigner.StreamScope>(FunctionQueue.DisposePane(3248));

        static ComponentDesigner.DomainEventArgs syncObjectCollection = ResolveQueue<ComponentDesigner.DomainEventArgs>(FunctionQueue.DisposePane(3275));

        static ComponentDesigner.Connection managerAvailable = ResolveQueue<ComponentDesigner.Connection>(FunctionQueue.DisposePane(3312));

        static ComponentDesigner.SolutionScope valuesList = ResolveQueue<ComponentDesigner.SolutionScope>(FunctionQueue.DisposePane(3339));

        static ComponentDesigner.ProcessCollection wrapperSet = ResolveQueue<ComponentDesigner.ProcessCollection>(FunctionQueue.DisposePane(3370));

        static ComponentDesigner.DiskConverter fontAvailable = ResolveQueue<ComponentDesigner.DiskConverter>(FunctionQueue.DisposePane(3403));

        static ComponentDesigner.VectorProvider generatorCollection = ResolveQueue<ComponentDesigner.VectorProvider>(FunctionQueue.DisposePane(3426));

        static ComponentDesigner.ServerService wrapperInstance = ResolveQueue<ComponentDesigner.ServerService>(FunctionQueue.DisposePane(3451));

        static ComponentDesigner.NodeInvoker queryCollection = ResolveQueue<ComponentDesigner.NodeInvoker>(FunctionQueue.DisposePane(3478));

        static ComponentDesigner.SymbolConverter nodeLength = ResolveQueue<ComponentDesigner.SymbolConverter>(FunctionQueue.DisposePane(3515));

        static ComponentDesigner.ControlInvoker previousVariable = ResolveQueue<ComponentDesigner.ControlInvoker>(FunctionQueue.DisposePane(3546));

        static ComponentDesigner.AssemblyService handlerMap = ResolveQueue<ComponentDesigner.AssemblyService>(FunctionQueue.DisposePane(3585));

        static ComponentDesigner.DriveDesigner captionToken = ResolveQueue<ComponentDesigner.DriveDesigner>(FunctionQueue.DisposePane(3646));

        static ComponentDesigner.DialogDesigner lastTimer = ResolveQueue<ComponentDesigner.DialogDesigner>(FunctionQueue.DisposePane(3685));

        static ComponentDesigner.MethodFactory logToken = ResolveQueue<ComponentDesigner.MethodFactory>(FunctionQueue.DisposePane(3738));

        static ComponentDesigner.ActionTree variableToken = ResolveQueue<ComponentDesigner.ActionTree>(FunctionQueue.DisposePane(3771));

        static ComponentDesigner.RegistryProvider uriCache = ResolveQueue<ComponentDesigner.RegistryProvider>(FunctionQueue.DisposePane(3808));

        static ComponentDesigner.Editor colorToken = ResolveQueue<ComponentDesigner.Editor>(FunctionQueue.DisposePane(3845));
        /// <summary>
        /// Resolves one entry by passing the shared native handle and the name to
        /// ImageSerializer.ResolveView, and returns its result typed as the requested delegate. The
        /// Delegate constraint lets only delegate types compile here. The type parameter is named
        /// windowToken and hides the class constant of that name inside this method.
        /// </summary>
        static windowToken ResolveQueue<windowToken>(string name) where windowToken : Delegate
        {
            // Reading childAddress.Value runs the Lazy factory on the first lookup and reuses its
            // cached handle on every later one.
            return ImageSerializer.ResolveView<windowToken>(childAddress.Value, name);
        }

        /// <summary>
        /// Delegate signatures for the native entries. Their parameter names are the only place the
        /// arguments are described, since the wrapper parameters reuse one fixed list of names
        /// whatever the meaning. UnmanagedFunctionPointer with Cdecl tells the marshaler that the
        /// caller cleans the stack. On 32-bit x86 a mismatch with the native convention corrupts
        /// the stack.
        /// </summary>
        static class ComponentDesigner
        {
            /// <summary>
            /// Takes a surface handle and returns a handle; AspectSite has no graphics argument.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr AspectSite(IntPtr surface);

            /// <summary>
            /// The six doubles follow the affine layout m11, m12, m21, m22, tx, ty. SolutionTree
            /// and MenuItemConverter repeat this exact list.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ContextType(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void SolutionTree(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void DriveSerializer(IntPtr graphics);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void TreeNodeStream(IntPtr graphics, double r, double g, double b, double a);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate int XmlFileDictionary(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ContextStream(IntPtr graphics, int id);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void XmlFileManager(IntPtr graphics, int blendMode);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void MenuItemConverter(IntPtr graphics, double m11, double m12, double m21, double m22, double tx, double ty);

            /// <summary>
            /// Each ref double is marshaled as a pointer to the caller's variable, so the entry can
            /// both read and overwrite all six values.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ImageSite(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void MenuItemDesigner(IntPtr graphics, ref double m11, ref double m12, ref double m21, ref double m22, ref double tx, ref double ty);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void FileSerializer(IntPtr graphics, IntPtr pen, IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ProcessConverter(IntPtr graphics, IntPtr brush, IntPtr path, int fillMode, int fullCover);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ToolboxLayout(IntPtr graphics, IntPtr pattern, double alpha);

            /// <summary>
            /// byte fillMode and isTextPath are one-byte arguments, not ints. A signature change to
            /// int would misalign what the native side reads.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ComponentSet(IntPtr graphics, IntPtr path, IntPtr pen, byte fillMode, byte isTextPath);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ActivityType(IntPtr graphics, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ConditionSet(IntPtr graphics, IntPtr softMask);

            /// <summary>
            /// The four ref ints are passed as pointers, as with ImageSite, so the entry can update
            /// the rectangle in place.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void TextFileConverter(IntPtr graphics, ref int x1, ref int y1, ref int x2, ref int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ReferenceScope(IntPtr graphics, IntPtr surface, int x, int y);

            /// <summary>
            /// width and height are uint but stride is int. [In] marks the imageData array as
            /// input-only for the marshaler.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void DeviceToken(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void MemoryType(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ResourceToken(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void QueueTree(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void FormSettings(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ProcessEventArgs(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void WindowLoader(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void TemplateService(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void AspectOptions(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ToolboxTable(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void DriveStream(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void MethodType(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, double alpha);

            /// <summary>
            /// Adds a palette byte array and a uint bits count to the image layout, both placed
            /// before alpha.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void PartitionSerializer(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void Aspect(IntPtr graphics, [In] byte[] imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void NodeQueue(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, double alpha);

            /// <summary>
            /// The gradient endpoints are doubles while startColor and endColor are packed uint
            /// values, and extend is an int.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ConfigOptions(IntPtr graphics, double x1, double y1, double x2, double y2, uint startColor, uint endColor, int extend);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void StoreSettings(IntPtr graphics, IntPtr imageData, uint width, uint height, int stride, [In] byte[] palette, uint bits, double alpha);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void EditorSet(IntPtr graphics, IntPtr surface, double alpha);

            /// <summary>
            /// Takes a DomainSettings.FileLayout by value as its only argument and returns an
            /// IntPtr.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr DialogManager(DomainSettings.FileLayout color);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ConnectionSet(IntPtr brush);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void SolutionTable(IntPtr brush, double a, double r, double g, double b);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void SelectionScope(IntPtr brush, IntPtr pattern);

            /// <summary>
            /// Takes two counts and returns an IntPtr, with no handle argument.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr DeploymentHelper(int operatorCount, int operandCount);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void NodeList(IntPtr path);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void DomainProvider(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ViewSite(IntPtr path, double x, double y);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void StreamScope(IntPtr path, double x1, double y1, double x2, double y2, double x3, double y3);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void DomainEventArgs(IntPtr path);

            /// <summary>
            /// Parallel operator bytes and operand doubles, each followed by its own count. The
            /// [In, Out] attributes let native writes come back.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void Connection(IntPtr path, [In, Out] byte[] operators, int operatorCount, [In, Out] double[] operands, int operandCount);

            /// <summary>
            /// Fourteen arguments: the pattern bitmap, x and y steps, a four-value bounding box,
            /// six matrix values and an int argbFill.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr SolutionScope(IntPtr patternBitmap, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ProcessCollection(IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr DiskConverter(DomainSettings.FileLayout color, double width);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void VectorProvider(IntPtr pen);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ServerService(IntPtr pen, double a, double r, double g, double b);

            /// <summary>
            /// dashPattern carries no direction attribute; arrays default to in-only marshaling,
            /// and dashPatternCount gives the count the entry reads.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void NodeInvoker(IntPtr pen, double a, double r, double g, double b, double width, double dashOffset, double[] dashPattern, int dashPatternCount, int lineCap, int lineJoin, double miterLimit);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void SymbolConverter(IntPtr pen, IntPtr pattern);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr ControlInvoker(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr AssemblyService(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr DriveDesigner(int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate IntPtr DialogDesigner(IntPtr surface, int x1, int y1, int x2, int y2);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void MethodFactory(IntPtr surface);

            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void ActionTree(IntPtr surface, int x1, int y1, int x2, int y2);

            /// <summary>
            /// dest is [In, Out], so what the entry writes is carried back into the managed array.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void RegistryProvider(IntPtr surface, [In, Out] byte[] dest);

            /// <summary>
            /// Same shape as RegistryProvider, but dest is marked [In] only.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.Cdecl)]

            internal delegate void Editor(IntPtr surface, [In] byte[] dest);
        }
    }
}

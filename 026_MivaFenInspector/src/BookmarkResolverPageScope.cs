/*
 * Checks at run time that the executing assembly is strong-name signed and unchanged, and throws
 * an Exception if it is not. GenerateAssistant picks the route. On runtimes that reach a version
 * read from the shared table, and when the Mono check does not pass, the nested class first
 * compares a stored key token with the assembly's own. It then asks the native runtime, through
 * COM interfaces obtained from mscoree.dll, to verify the signature of the file on disk. Otherwise
 * the key string goes to TestBookmark. Each number that steers the check comes from
 * AssemblyTypePageScope at a fixed offset.
 */
using System;
using System.Text;

namespace MivaFen.Inspector
{
    internal partial class BookmarkResolverPageScope
    {
        /// <summary>
        /// Binding to the mscoree.dll export that verifies a strong-name signature by file path.
        /// Its arguments are the path, a force-verification flag and a flag written back by the
        /// call.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = global::System.Runtime.InteropServices.CharSet.Unicode)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        internal static extern bool FormatPackage(
            string reasonMap,
            [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool childGenerator,
            [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
                ref bool propStoreAvailable);
        /// <summary>
        /// Holds the COM route: the GUIDs it passes to the runtime and the interfaces it gets back,
        /// whose declared members must stay in vtable order.
        /// </summary>
        private class ToolboxTablePageScope
        {
            /// <summary>
            /// CLRCreateInstance takes a class id, an interface id and a slot for the created
            /// object's pointer, and returns an HRESULT where 0 means success.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            static extern int RebuildPackage(ref Guid reasonMap, ref Guid childGenerator, ref IntPtr propStoreAvailable);

            static Guid reasonMap;
            static Guid childGenerator;
            static Guid propStoreAvailable;
            static Guid previousId;
            static Guid outputMap;

#pragma warning disable 0219  
            /// <summary>
            /// Builds the GUIDs once. childGenerator, propStoreAvailable and previousId hold the
            /// same values as the Guid attributes on MenuStreamPageScope, AspectScopePageScope and
            /// StreamSerializerPageScope, so each can be used to request that interface.
            /// </summary>
            static ToolboxTablePageScope()
            {
                reasonMap = new Guid(unchecked(0x2a1c256cU), (ushort)0xfd92, (ushort)0x4cc2, (byte)0x90, (byte)0x10, (byte)0xb5, (byte)0x89, (byte)0x24, (byte)0x2c, (byte)0x36, (byte)0xc1);
                childGenerator = new Guid(unchecked(0x9FD93CCFU), (ushort)0x3280, (ushort)0x4391, (byte)0xB3, (byte)0xA9,
                                          (byte)0x96, (byte)0xE1, (byte)0xCD, (byte)0xE7, (byte)0x7C, (byte)0x8D);
                propStoreAvailable = new Guid(unchecked((int)0xBD39D1D2), unchecked((short)0xba2f), unchecked((short)0x486a), unchecked((byte)0x89), unchecked((byte)0xb0),
                                              unchecked((byte)0xb4), unchecked((byte)0xb0), unchecked((byte)0xcb), unchecked((byte)0x46), unchecked((byte)0x68), unchecked((byte)0x91));
                previousId = new Guid(unchecked((int)0xD332DB9E), unchecked((short)0xB9B3), unchecked((short)0x4125), unchecked((byte)0x82), unchecked((byte)0x07),
                                              unchecked((byte)0xA1), unchecked((byte)0x48), unchecked((byte)0x84), unchecked((byte)0xF5), unchecked((byte)0x32), unchecked((byte)0x16));
                outputMap = new Guid(unchecked((int)0x4FD2A832), unchecked((short)0x86C8), unchecked((short)0x4d59), unchecked((byte)0xAC), unchecked((byte)0x2E),
                                              unchecked((byte)0x84), unchecked((byte)0x87), unchecked((byte)0xFE), unchecked((byte)0xE3), unchecked((byte)0x9D), unchecked((byte)0x66));
            }
#pragma warning restore 0219
            /// <summary>
            /// Signals failure by throwing an Exception whose message names the assembly and
            /// appends the message of any caught error; returning normally means the check passed.
            /// status starts from a byte read from the table, so when no step sets it, the outcome
            /// depends on that stored value.
            /// </summary>
            internal static void DisposeView(string reasonMap)
            {
                bool status = (byte)AssemblyTypePageScope.ToggleSolution(2740058) != 0;
                Exception error = null;
                try
                {
                    // The token comparison runs only for a non-null string longer than a stored
                    // length; a shorter string skips it.
                    if (null != reasonMap)
                    {
                        if (reasonMap.Length > AssemblyTypePageScope.ToggleSolution(2740062))
                        {
                            byte[] keyToken = Convert.FromBase64String(reasonMap);
                            if (keyToken != null)
                            {
                                // Bytes are compared from a stored start index with a stored step.
                                // A mismatch throws, as does indexing past a shorter current
                                // token. Either exception is caught below and kept in error, with
                                // status left at its start value and the file check skipped.
                                byte[] currentToken = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                                for (int i = AssemblyTypePageScope.ToggleSolution(2740066); i < keyToken.Length; i += AssemblyTypePageScope.ToggleSolution(2740070))
                                    if (keyToken[i] != currentToken[i])
                                        throw new Exception("Public Key mistmatch");
                            }
                        }
                    }

                    // Assembly.Location is empty for an assembly loaded from bytes. In that case
                    // there is no file to verify, and status is taken from the table instead.
                    string assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    if (null == assemblyLocation || assemblyLocation.Length == 0)
                        status = (byte)AssemblyTypePageScope.ToggleSolution(2740074) != 0;
                    else
                    {
                        // A false result is raised as an exception so its message is kept. The
                        // catch stores it in error, and the check below throws again with the full
                        // message.
                        status = PublishAddin(assemblyLocation);
                        if (!status)
                            throw new Exception("Verification via API failed.");
                    }
                }
                catch (Exception puE)
                {
                    error = puE;
                }

                if (!status)
                {
                    // The base message always names the assembly, and error's message is appended
                    // only when an exception was caught.
                    string msg = string.Concat("Strong name validation for the assembly '",
                        System.Reflection.Assembly.GetExecutingAssembly().GetName().Name,
                        "'  failed. Assembly not strong-named or is tampered. ");
                    if (error != null)
                        msg += error.Message;
                    throw new Exception(msg);
                }
            }

            /// <summary>
            /// Walks a COM chain: an entry object from CLRCreateInstance, then the object for the
            /// running runtime version, then the verifying interface, which is called on the file
            /// path. Any non-zero HRESULT or null pointer along the way ends in false. The managed
            /// wrappers are released in finally in the reverse order of creation, whether the
            /// method returns or throws.
            /// </summary>
            private static bool PublishAddin(String reasonMap)
            {
                StreamSerializerPageScope publicKey = null;
                AspectScopePageScope publicKeyEntry = null;
                MenuStreamPageScope aspectToken = null;

                try
                {
                    IntPtr publicKeyPtr = IntPtr.Zero;
                    // outputMap is passed as the class id and previousId as the interface id,
                    // which is why the result is cast to StreamSerializerPageScope.
                    int num = RebuildPackage(ref outputMap, ref previousId, ref publicKeyPtr);
                    if (0 == num)
                    {
                        if (IntPtr.Zero == publicKeyPtr)
                            return false;

                        // The wrapper holds its own reference, so the raw pointer from the call is
                        // released right away; the same pattern repeats for each later pointer.
                        publicKey = global::System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(publicKeyPtr) as StreamSerializerPageScope;
                        global::System.Runtime.InteropServices.Marshal.Release(publicKeyPtr);

                        // Builds the version text the call expects by dropping the last part of
                        // Environment.Version, so 4.0.30319.42000 becomes v4.0.30319.
                        string version = Environment.Version.ToString();
                        version = "v" + version.Substring(0, version.LastIndexOf('.'));

                        IntPtr publicKeyEntryPtr = IntPtr.Zero;
                        // Requests the object for that version under propStoreAvailable, the
                        // AspectScopePageScope id.
                        num = publicKey.FormatPackage(version, ref propStoreAvailable, out publicKeyEntryPtr);

                        if (0 == num)
                        {
                            if (IntPtr.Zero == publicKeyEntryPtr)
                                return false;

                            publicKeyEntry = global::System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(publicKeyEntryPtr) as AspectScopePageScope;
                            global::System.Runtime.InteropServices.Marshal.Release(publicKeyEntryPtr);

                            IntPtr tokenPtr = IntPtr.Zero;
                            // Asks for an object using the class id in reasonMap and the
                            // MenuStreamPageScope interface id in childGenerator.
                            num = publicKeyEntry.DisposeView(ref ToolboxTablePageScope.reasonMap, ref childGenerator, ref tokenPtr);
                            if (0 == num)
                            {
                                if (IntPtr.Zero == tokenPtr)
                                    return false;

                                aspectToken = global::System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(tokenPtr) as MenuStreamPageScope;
                                global::System.Runtime.InteropServices.Marshal.Release(tokenPtr);

                                // HideDrive is given the file path and 0, and writes its result
                                // flag into b. The check passes only when the call returns 0 and b
                                // is non-zero.
                                byte b = 0;
                                num = aspectToken.HideDrive(reasonMap, 0, ref b);
                                return 0 == num && b != 0;
                            }
                        }
                    }
                }
                finally
                {
                    // ReleaseComObject drops the wrapper's reference; the returned count is not
                    // used.
                    if (null != aspectToken)
                    {
                        int refCount = global::System.Runtime.InteropServices.Marshal.ReleaseComObject(aspectToken);
                        aspectToken = null;
                    }

                    if (null != publicKeyEntry)
                    {
                        int refCount = global::System.Runtime.InteropServices.Marshal.ReleaseComObject(publicKeyEntry);
                        publicKeyEntry = null;
                    }

                    if (null != publicKey)
                    {
                        int refCount = global::System.Runtime.InteropServices.Marshal.ReleaseComObject(publicKey);
                        publicKey = null;
                    }
                }
                // Reached when CLRCreateInstance or the version request returns a non-zero
                // HRESULT.
                return false;
            }

            private class DeploymentDictionaryPageScope
            {
            }

            #region Importations

            /// <summary>
            /// These are IUnknown-based interfaces, and PreserveSig keeps each HRESULT as the int
            /// return. The parameterless entries only reserve vtable slots: the runtime calls by
            /// slot position, so no entry may be moved or removed. DisposeView is the seventh
            /// declared slot.
            /// </summary>
            [global::System.Runtime.InteropServices.ComImport()]
            [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            [global::System.Runtime.InteropServices.Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            interface AspectScopePageScope
            {
                [global::System.Runtime.InteropServices.PreserveSig]
                int FormatPackage();
                [global::System.Runtime.InteropServices.PreserveSig]
                int PrintDrive();
                [global::System.Runtime.InteropServices.PreserveSig]
                int ToggleSolution();
                [global::System.Runtime.InteropServices.PreserveSig]
                int OpenResource();
                [global::System.Runtime.InteropServices.PreserveSig]
                int DeploySelection();
                [global::System.Runtime.InteropServices.PreserveSig]
                int OrderVector();
                [global::System.Runtime.InteropServices.PreserveSig]
                int DisposeView(ref Guid reasonMap, ref Guid childGenerator, ref IntPtr propStoreAvailable);
                [global::System.Runtime.InteropServices.PreserveSig]
                int PublishAddin();
                [global::System.Runtime.InteropServices.PreserveSig]
                int RebuildPackage();
                [global::System.Runtime.InteropServices.PreserveSig]
                int UnregisterIcon();
                [global::System.Runtime.InteropServices.PreserveSig]
                int ReduceStub();
                [global::System.Runtime.InteropServices.PreserveSig]
                int InsertSolution();
            }

            /// <summary>
            /// HideDrive, the only member called here, is the twenty-first declared slot; every
            /// entry before it must stay in place.
            /// </summary>
            [global::System.Runtime.InteropServices.ComImport()]
            [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            [global::System.Runtime.InteropServices.Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            interface MenuStreamPageScope
            {
                [global::System.Runtime.InteropServices.PreserveSig]
                int FormatPackage();

                [global::System.Runtime.InteropServices.PreserveSig]
                int PrintDrive();

                [global::System.Runtime.InteropServices.PreserveSig]
                int ToggleSolution();

                [global::System.Runtime.InteropServices.PreserveSig]
                int OpenResource();

                [global::System.Runtime.InteropServices.PreserveSig]
                int DeploySelection();

                [global::System.Runtime.InteropServices.PreserveSig]
                int OrderVector();

                [global::System.Runtime.InteropServices.PreserveSig]
                int DisposeView();

                [global::System.Runtime.InteropServices.PreserveSig]
                int PublishAddin();

                [global::System.Runtime.InteropServices.PreserveSig]
                int RebuildPackage();

                [global::System.Runtime.InteropServices.PreserveSig]
                int UnregisterIcon();

                [global::System.Runtime.InteropServices.PreserveSig]
                int ReduceStub();

                [global::System.Runtime.InteropServices.PreserveSig]
                int InsertSolution();

                [global::System.Runtime.InteropServices.PreserveSig]
                int CleanConfig();

                [global::System.Runtime.InteropServices.PreserveSig]
                int EditPage();

                [global::System.Runtime.InteropServices.PreserveSig]
                int ClearAssistant();

                [global::System.Runtime.InteropServices.PreserveSig]
                int ConnectLine();

                [global::System.Runtime.InteropServices.PreserveSig]
                int SortEmulator();

                [global::System.Runtime.InteropServices.PreserveSig]
                int AllocateProject();

                [global::System.Runtime.InteropServices.PreserveSig]
                int DeployBuilder();

                [global::System.Runtime.InteropServices.PreserveSig]
                int OrderMenuItem();

                [global::System.Runtime.InteropServices.PreserveSig]
                int HideDrive(string reasonMap, byte childGenerator, ref byte propStoreAvailable);

                [global::System.Runtime.InteropServices.PreserveSig]
                int CleanTextFile();

                [global::System.Runtime.InteropServices.PreserveSig]
                int SplitBookmark();

                [global::System.Runtime.InteropServices.PreserveSig]
                int BuildAspect();

                [global::System.Runtime.InteropServices.PreserveSig]
                int ShowMenu();
            }

            /// <summary>
            /// Only the first slot, FormatPackage, is called, to get the object for one runtime
            /// version by its version text.
            /// </summary>
            [global::System.Runtime.InteropServices.ComImport()]
            [global::System.Runtime.InteropServices.Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
            interface StreamSerializerPageScope
            {

                [global::System.Runtime.InteropServices.PreserveSig]
                int FormatPackage(string reasonMap, ref Guid childGenerator, out IntPtr propStoreAvailable);

                [global::System.Runtime.InteropServices.PreserveSig]
                int PrintDrive(string reasonMap, StringBuilder childGenerator, ref uint propStoreAvailable);

                [global::System.Runtime.InteropServices.PreserveSig]
                int ToggleSolution();

                [global::System.Runtime.InteropServices.PreserveSig]
                int OpenResource();

                [global::System.Runtime.InteropServices.PreserveSig]
                int DeploySelection();

                [global::System.Runtime.InteropServices.PreserveSig]
                int OrderVector();

                [global::System.Runtime.InteropServices.PreserveSig]
                int DisposeView();
            }
            #endregion
        }

        private void PrintDrive() { }

        private void ToggleSolution() { }

        private void OpenResource() { }

        private void DeploySelection() { }

        private void OrderVector() { }

        private void DisposeView() { }

        private void PublishAddin() { }

        private void RebuildPackage() { }

        private void UnregisterIcon() { }

        private void ReduceStub() { }

        private void InsertSolution() { }

        private void CleanConfig() { }

        private void EditPage() { }

        private void ClearAssistant() { }

        private void ConnectLine() { }

        private void SortEmulator() { }

        private void AllocateProject() { }

        private void DeployBuilder() { }

        private void OrderMenuItem() { }

        private void HideDrive() { }

        private void CleanTextFile() { }

        private void SplitBookmark() { }

        private void BuildAspect() { }

        private void ShowMenu() { }

        private void BatchBuildOptions() { }

        private void ToggleXmlFile() { }

        private void TestResource() { }

        private void CheckImage() { }

        /// <summary>
        /// Type.GetType("Mono.Runtime") returns null on other runtimes, which gives 1, or 0 on
        /// Mono. The result is true when that number equals the int stored at a fixed table offset.
        /// </summary>
        static private bool ReduceEditor()
        {
            return (null == Type.GetType("Mono.Runtime") ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(2739990);
        }

        #region Public Key
        /// <summary>
        /// The COM check runs only when the runtime's major version reaches a stored minimum and
        /// ReduceEditor is false. In every other case the same key string goes to TestBookmark.
        /// </summary>
        internal static void GenerateAssistant()
        {
            // Base64 text of the expected public key token, decoded and compared byte by byte in
            // ToolboxTablePageScope.DisposeView.
            string PublicKey = "X3WT6LDTEJw=";
            if (Environment.Version.Major >= AssemblyTypePageScope.ToggleSolution(2739994)) if (!ReduceEditor())
                {
                    ToolboxTablePageScope.DisposeView(PublicKey);
                    return;
                }

            TestBookmark(PublicKey);
        }
        #endregion
    }
}

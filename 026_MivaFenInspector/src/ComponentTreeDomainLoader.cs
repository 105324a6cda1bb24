/*
 * Checks at startup that the running assembly is strong-named and its signature is intact, and
 * throws when it is not. ListNetwork is the entry point: it compares the runtime's major version
 * with a table value and, together with the Mono check in UpdateView, chooses either the nested
 * SelectionLayoutDomainLoader.DetachDirectory path or EnableLine with the same token.
 * DetachDirectory compares the expected public key token byte by byte and then verifies the file's
 * signature through the CLR hosting COM chain in VerifyViaApi. Every numeric constant, including
 * the COM GUIDs, is read at run time from the ConfigSetDomainLoader table.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace MivaFen.Inspector
{
    internal partial class ComponentTreeDomainLoader
    {
        /// <summary>
        /// Binds the mscoree export directly; U1 marshaling passes each bool as a single byte,
        /// matching the BOOLEAN parameters of that export.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool LoadDirectory(string filePath, [MarshalAs(UnmanagedType.U1)] bool forceVerification, [MarshalAs(UnmanagedType.U1)] ref bool wasVerified);

        /// <summary>
        /// Turns the Mono check into 1 when the Mono.Runtime type is absent or 0 when it is
        /// present, and returns whether that equals the table value at offset 2744866.
        /// </summary>
        private static bool UpdateView() => (Type.GetType("Mono.Runtime") == null ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(2744866);

        internal static void ListNetwork()
        {
            // Base64 text of the expected public key token bytes, decoded and compared byte by
            // byte in DetachDirectory.
            string publicKeyToken = "X3WT6LDTEJw=";
            // The COM verification path runs, and returns, only when the major version reaches the
            // table threshold and UpdateView is false; every other case goes to EnableLine.
            if (Environment.Version.Major >= ConfigSetDomainLoader.ReplaceFile(2744870))
                if (!UpdateView())
                {
                    SelectionLayoutDomainLoader.DetachDirectory(publicKeyToken);
                    return;
                }
            EnableLine(publicKeyToken);
        }

        private class SelectionLayoutDomainLoader
        {
            /// <summary>
            /// The five GUIDs are filled by the static constructor and passed by ref to the COM
            /// calls in VerifyViaApi; the class name and interface IDs must pair up for each call
            /// to succeed.
            /// </summary>
            private static Guid strongNameClassId;
            private static Guid strongNameInterfaceId;
            private static Guid metaHostClassId;
            private static Guid metaHostInterfaceId;
            private static Guid runtimeInfoInterfaceId;

            /// <summary>
            /// Returns an HRESULT where 0 means success; the requested interface pointer comes back
            /// through instance.
            /// </summary>
            [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance")]
            private static extern int CreateClrInstance(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);

            /// <summary>
            /// Returns normally only when verified ends up true; otherwise it throws one exception
            /// whose message includes any error caught along the way. verified starts from a table
            /// value and is overwritten only in the location branch below.
            /// </summary>
            internal static void DetachDirectory(string publicKeyToken)
            {
                bool verified;
                Exception error;
                verified = (byte)ConfigSetDomainLoader.ReplaceFile(2744934) != 0;
                error = null;

                try
                {
                    byte[] expected, actual;
                    int i;

                    // The token comparison runs only when the token is longer than the table
                    // threshold; a null token skips it.
                    if (publicKeyToken != null && publicKeyToken.Length > ConfigSetDomainLoader.ReplaceFile(2744938))
                    {
                        expected = Convert.FromBase64String(publicKeyToken);
                        if (expected != null)
                        {
                            actual = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                            // Walks the expected bytes from a table start index with a table step,
                            // throwing on the first difference. actual is indexed with the same i,
                            // so an actual token that is shorter or missing ends in an exception,
                            // which the catch below records.
                            for (i = ConfigSetDomainLoader.ReplaceFile(2744942); i < expected.Length; i += ConfigSetDomainLoader.ReplaceFile(2744946))
                                if (expected[i] != actual[i])
                                    throw new Exception("Public Key mistmatch");
                        }
                    }

                    string location;
                    // Location is empty when the assembly was loaded from a byte array, so there
                    // is no file to verify; verified is then set from a table value instead.
                    location = Assembly.GetExecutingAssembly().Location;
                    if (location == null || location.Length == 0)
                        verified = (byte)ConfigSetDomainLoader.ReplaceFile(2744950) != 0;
                    else
                    {
                        // A false result becomes an exception so its message is carried into the
                        // final error text.
                        verified = VerifyViaApi(location);
                        if (!verified)
                            throw new Exception("Verification via API failed.");
                    }
                }
                catch (Exception ex)
                {
                    // Recording the exception rather than rethrowing lets the check below decide
                    // on verified alone and append ex.Message when one was caught.
                    error = ex;
                }

                if (!verified)
                {
                    string message;
                    // Example: an assembly named Foo whose API check fails ends with the message
                    // "Strong name validation for the assembly 'Foo'  failed. Assembly not
                    // strong-named or is tampered. Verification via API failed."
                    message = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (error != null)
                        message += error.Message;

                    throw new Exception(message);
                }
            }

            /// <summary>
            /// Walks the hosting chain from the metahost to the runtime info for the current
            /// version to the strong-name interface, calling the verification only at the innermost
            /// level. A failed HRESULT or null pointer at any step falls through to the table
            /// fallback after finally, and exceptions propagate to DetachDirectory's catch.
            /// </summary>
            private static bool VerifyViaApi(string filePath)
            {
                IClrMetaHost metaHost;
                IClrRuntimeInfo runtimeInfo;
                IClrStrongName strongName;

                metaHost = null;
                runtimeInfo = null;
                strongName = null;

                try
                {
                    int result;

                    IntPtr pointer;
                    pointer = IntPtr.Zero;
                    result = CreateClrInstance(ref metaHostClassId, ref metaHostInterfaceId, ref pointer);
                    if (result == 0 && pointer != IntPtr.Zero)
                    {
                        // GetObjectForIUnknown takes its own reference for the wrapper, so the raw
                        // pointer is released at once; the wrapper itself is released in finally.
                        metaHost = Marshal.GetObjectForIUnknown(pointer) as IClrMetaHost;
                        Marshal.Release(pointer);

                        string version;
                        version = Environment.Version.ToString();
                        // Builds a "v"-prefixed version string using LastIndexOf of a table
                        // character as the Substring length. If that character is absent,
                        // LastIndexOf returns -1 and Substring throws, which ends this method with
                        // an exception.
                        version = "v" + version.Substring(ConfigSetDomainLoader.ReplaceFile(2744954), version.LastIndexOf((char)ConfigSetDomainLoader.ReplaceFile(2744958)));
                        pointer = IntPtr.Zero;
                        result = metaHost.GetRuntime(version, ref runtimeInfoInterfaceId, out pointer);
                        if (result == 0 && pointer != IntPtr.Zero)
                        {
                            runtimeInfo = Marshal.GetObjectForIUnknown(pointer) as IClrRuntimeInfo;
                            Marshal.Release(pointer);
                            pointer = IntPtr.Zero;
                            result = runtimeInfo.GetInterface(ref strongNameClassId, ref strongNameInterfaceId, ref pointer);
                            if (result == 0 && pointer != IntPtr.Zero)
                            {
                                strongName = Marshal.GetObjectForIUnknown(pointer) as IClrStrongName;
                                Marshal.Release(pointer);
                                // Starts from a table value and is overwritten by the call; the
                                // byte-typed arguments match the method's BOOLEAN parameters.
                                byte wasVerified = (byte)ConfigSetDomainLoader.ReplaceFile(2744962);
                                result = strongName.StrongNameSignatureVerificationEx(filePath, (byte)ConfigSetDomainLoader.ReplaceFile(2744966)
                                            , ref wasVerified);
                                // A nonzero HRESULT yields one table-derived boolean; on success
                                // the result compares whether wasVerified equals one table value
                                // against another.
                                return result != 0 ? ConfigSetDomainLoader.ReplaceFile(2744978) != 0
                                    : (wasVerified == ConfigSetDomainLoader.ReplaceFile(2744970) ? 1 : 0) == ConfigSetDomainLoader.ReplaceFile(2744974);
                            }
                        }
                    }
                }
                finally
                {
                    // Releases the wrappers in reverse order of acquisition, each only if it was
                    // obtained, so an early exit or exception leaves none held.
                    if (strongName != null)
                    {
                        Marshal.ReleaseComObject(strongName);
                        strongName = null;
                    }

                    if (runtimeInfo != null)
                    {
                        Marshal.ReleaseComObject(runtimeInfo);
                        runtimeInfo = null;
                    }

                    if (metaHost != null)
                    {
                        Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }

                // Reached when any step of the chain fails without throwing.
                return ConfigSetDomainLoader.ReplaceFile(2744982) != 0;
            }

            /// <summary>
            /// Each GUID is assembled from eleven table reads in the Guid(uint, ushort, ushort,
            /// eight bytes) layout. The first read triggers ConfigSetDomainLoader's static
            /// constructor, which loads the table.
            /// </summary>
            static SelectionLayoutDomainLoader()
            {
                strongNameClassId = new Guid((uint)ConfigSetDomainLoader.ReplaceFile(2744986),
                    (ushort)ConfigSetDomainLoader.ReplaceFile(2744990), (ushort)ConfigSetDomainLoader.ReplaceFile(2744994),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2744998), (byte)ConfigSetDomainLoader.ReplaceFile(2745002),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745006), (byte)ConfigSetDomainLoader.ReplaceFile(2745010),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745014), (byte)ConfigSetDomainLoader.ReplaceFile(2745018),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745022), (byte)ConfigSetDomainLoader.ReplaceFile(2745026));

                strongNameInterfaceId = new Guid((uint)ConfigSetDomainLoader.ReplaceFile(2745030),
                    (ushort)ConfigSetDomainLoader.ReplaceFile(2745034), (ushort)ConfigSetDomainLoader.ReplaceFile(2745038),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745042), (byte)ConfigSetDomainLoader.ReplaceFile(2745046),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745050), (byte)ConfigSetDomainLoader.ReplaceFile(2745054),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745058), (byte)ConfigSetDomainLoader.ReplaceFile(2745062),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745066), (byte)ConfigSetDomainLoader.ReplaceFile(2745070));

                metaHostClassId = new Guid((uint)ConfigSetDomainLoader.ReplaceFile(2745074),
                    (ushort)ConfigSetDomainLoader.ReplaceFile(2745078), (ushort)ConfigSetDomainLoader.ReplaceFile(2745082),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745086), (byte)ConfigSetDomainLoader.ReplaceFile(2745090),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745094), (byte)ConfigSetDomainLoader.ReplaceFile(2745098),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745102), (byte)ConfigSetDomainLoader.ReplaceFile(2745106),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745110), (byte)ConfigSetDomainLoader.ReplaceFile(2745114));

                metaHostInterfaceId = new Guid((uint)ConfigSetDomainLoader.ReplaceFile(2745118),
                    (ushort)ConfigSetDomainLoader.ReplaceFile(2745122), (ushort)ConfigSetDomainLoader.ReplaceFile(2745126),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745130), (byte)ConfigSetDomainLoader.ReplaceFile(2745134),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745138), (byte)ConfigSetDomainLoader.ReplaceFile(2745142),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745146), (byte)ConfigSetDomainLoader.ReplaceFile(2745150),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745154), (byte)ConfigSetDomainLoader.ReplaceFile(2745158));

                runtimeInfoInterfaceId = new Guid((uint)ConfigSetDomainLoader.ReplaceFile(2745162),
                    (ushort)ConfigSetDomainLoader.ReplaceFile(2745166), (ushort)ConfigSetDomainLoader.ReplaceFile(2745170),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745174), (byte)ConfigSetDomainLoader.ReplaceFile(2745178),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745182), (byte)ConfigSetDomainLoader.ReplaceFile(2745186),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745190), (byte)ConfigSetDomainLoader.ReplaceFile(2745194),
                    (byte)ConfigSetDomainLoader.ReplaceFile(2745198), (byte)ConfigSetDomainLoader.ReplaceFile(2745202));
            }

            /// <summary>
            /// Vtable order must match the native interface, so the Reserved members only hold the
            /// slots of methods not called here. Removing or reordering any of them moves the
            /// called methods onto the wrong slot.
            /// </summary>
            [ComImport]
            [Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IClrMetaHost
            {
                /// <summary>
                /// PreserveSig returns the HRESULT as an int instead of turning a failure into an
                /// exception, which is why callers test for 0.
                /// </summary>
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetRuntime(string version, ref Guid interfaceId, out IntPtr runtime);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetVersionFromFile(string filePath, StringBuilder buffer, ref uint bufferLength);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved1();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved2();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved3();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved4();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved5();
            }

            /// <summary>
            /// GetInterface must stay in the seventh slot, after six placeholders.
            /// </summary>
            [ComImport]
            [Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IClrRuntimeInfo
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved1();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved2();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved3();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved4();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved5();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved6();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int GetInterface(ref Guid classId, ref Guid interfaceId, ref IntPtr instance);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved7();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved8();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved9();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved10();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved11();

            }

            /// <summary>
            /// StrongNameSignatureVerificationEx must stay in the twenty-first slot, after twenty
            /// placeholders; the four placeholders after it need not be present for that call.
            /// </summary>
            [ComImport]
            [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            private interface IClrStrongName
            {
                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved1();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved2();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved3();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved4();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved5();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved6();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved7();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved8();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved9();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved10();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved11();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved12();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved13();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved14();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved15();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved16();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved17();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved18();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved19();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved20();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int StrongNameSignatureVerificationEx(string filePath,
                                  byte forceVerification, ref byte wasVerified);

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved21();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved22();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved23();

                [MethodImpl(MethodImplOptions.PreserveSig)]
                int Reserved24();
            }
        }
    }
}

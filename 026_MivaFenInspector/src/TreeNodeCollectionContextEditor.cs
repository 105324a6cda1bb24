/*
 * Checks the running assembly: it compares the assembly's public-key token with an expected token
 * held as base64 and asks the runtime to verify the file's strong-name signature, throwing an
 * Exception when either check fails. FreeView is the entry point and picks one of two routes by
 * runtime version and a Mono check. ClrStrongNameVerifier goes through the CLR hosting interfaces
 * (CLRCreateInstance, then a meta host, runtime info and strong-name object), while RemoveGroup
 * calls the StrongNameSignatureVerificationEx export directly. Many branch values come from
 * PaneManagerContextEditor.SaveLine, so several tests depend on that method.
 */
namespace MivaFen.Inspector
{
    using System;
    using System.Text;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    internal partial class TreeNodeCollectionContextEditor
    {
        /// <summary>
        /// Both bool values cross as one-byte values, matching the export's BOOLEAN parameters and
        /// return, and wasVerified is written back through the reference.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.U1)]
        static internal extern bool OrderPartition(string filePath, [MarshalAs(UnmanagedType.U1)] bool forceVerification, [MarshalAs(UnmanagedType.U1)] ref bool wasVerified);

        /// <summary>
        /// Turns the absence of the Mono.Runtime type into 1 and its presence into 0, then compares
        /// that with a SaveLine value; FreeView takes the hosting-interface route only when this
        /// returns false.
        /// </summary>
        private static bool IsRunningOnMono()
        {
            return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == PaneManagerContextEditor.SaveLine(2979478);
        }

        internal static void FreeView()
        {
            // Kept in base64 and decoded separately by each route before the byte comparison.
            string publicKeyToken = "X3WT6LDTEJw=";

            // The nested ifs have no else, so a major version below the SaveLine threshold or a
            // true Mono check both fall through to RemoveGroup.
            if (Environment.Version.Major >= PaneManagerContextEditor.SaveLine(2979482))
                if (!IsRunningOnMono())
                {
                    // Verify throws when it rejects the assembly, so this return is reached only
                    // on acceptance, and the legacy route is then skipped.
                    ClrStrongNameVerifier.Verify(publicKeyToken);
                    return;
                }

            RemoveGroup(publicKeyToken);
        }

        /// <summary>
        /// The legacy path: compares the public-key token, then has the runtime's strong-name export
        /// (OrderPartition) verify the assembly file.
        /// </summary>
        private static void RemoveGroup(string publicKeyToken)
        {
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            byte[] expected = Convert.FromBase64String(publicKeyToken);
            byte[] actual = name.GetPublicKeyToken();
            bool wasVerified = false;
            // The checks short-circuit in order: a null or too-short token throws before the
            // native verifier runs, and a false result from OrderPartition throws the same
            // message.
            if (actual == null || actual.Length < expected.Length || !OrderPartition(Assembly.GetExecutingAssembly().Location, true, ref wasVerified))
                throw new Exception("Strong name validation for the assembly '" + name.Name + "'  failed. Assembly not strong-named or is tampered. ");
            // Only the first expected.Length bytes are compared, so a longer actual token passes
            // when its prefix matches; for the usual eight-byte tokens this is a full comparison.
            for (int i = 0; i < expected.Length; i++)
                if (expected[i] != actual[i])
                    throw new Exception("Public Key mistmatch");
        }

        /// <summary>
        /// Runs the hosting-interface route; its GUIDs are built once in the static constructor and
        /// shared by every call.
        /// </summary>
        private class ClrStrongNameVerifier
        {
            static Guid strongNameClsid;
            static Guid strongNameIid;
            static Guid metaHostClsid;
            static Guid metaHostIid;
            static Guid runtimeInfoIid;

            /// <summary>
            /// Each Guid is assembled from one uint, two ushort and eight byte parts cast from
            /// SaveLine results, so a value wider than its target keeps only its low bits. The
            /// constructor runs before the class is first used, and if it throws, every later use
            /// of the class raises TypeInitializationException.
            /// </summary>
            static ClrStrongNameVerifier()
            {
                strongNameClsid = new Guid((uint)PaneManagerContextEditor.SaveLine(2979598),
                    (ushort)PaneManagerContextEditor.SaveLine(2979602), (ushort)PaneManagerContextEditor.SaveLine(2979606),
                    (byte)PaneManagerContextEditor.SaveLine(2979610), (byte)PaneManagerContextEditor.SaveLine(2979614),
                    (byte)PaneManagerContextEditor.SaveLine(2979618), (byte)PaneManagerContextEditor.SaveLine(2979622),
                    (byte)PaneManagerContextEditor.SaveLine(2979626), (byte)PaneManagerContextEditor.SaveLine(2979630),
                    (byte)PaneManagerContextEditor.SaveLine(2979634), (byte)PaneManagerContextEditor.SaveLine(2979638));

                strongNameIid = new Guid((uint)PaneManagerContextEditor.SaveLine(2979642),
                    (ushort)PaneManagerContextEditor.SaveLine(2979646), (ushort)PaneManagerContextEditor.SaveLine(2979650),
                    (byte)PaneManagerContextEditor.SaveLine(2979654), (byte)PaneManagerContextEditor.SaveLine(2979658),
                    (byte)PaneManagerContextEditor.SaveLine(2979662), (byte)PaneManagerContextEditor.SaveLine(2979666),
                    (byte)PaneManagerContextEditor.SaveLine(2979670), (byte)PaneManagerContextEditor.SaveLine(2979674),
                    (byte)PaneManagerContextEditor.SaveLine(2979678), (byte)PaneManagerContextEditor.SaveLine(2979682));

                metaHostClsid = new Guid((uint)PaneManagerContextEditor.SaveLine(2979686),
                    (ushort)PaneManagerContextEditor.SaveLine(2979690), (ushort)PaneManagerContextEditor.SaveLine(2979694),
                    (byte)PaneManagerContextEditor.SaveLine(2979698), (byte)PaneManagerContextEditor.SaveLine(2979702),
                    (byte)PaneManagerContextEditor.SaveLine(2979706), (byte)PaneManagerContextEditor.SaveLine(2979710),
                    (byte)PaneManagerContextEditor.SaveLine(2979714), (byte)PaneManagerContextEditor.SaveLine(2979718),
                    (byte)PaneManagerContextEditor.SaveLine(2979722), (byte)PaneManagerContextEditor.SaveLine(2979726));

                metaHostIid = new Guid((uint)PaneManagerContextEditor.SaveLine(2979730),
                    (ushort)PaneManagerContextEditor.SaveLine(2979734), (ushort)PaneManagerContextEditor.SaveLine(2979738),
                    (byte)PaneManagerContextEditor.SaveLine(2979742), (byte)PaneManagerContextEditor.SaveLine(2979746),
                    (byte)PaneManagerContextEditor.SaveLine(2979750), (byte)PaneManagerContextEditor.SaveLine(2979754),
                    (byte)PaneManagerContextEditor.SaveLine(2979758), (byte)PaneManagerContextEditor.SaveLine(2979762),
                    (byte)PaneManagerContextEditor.SaveLine(2979766), (byte)PaneManagerContextEditor.SaveLine(2979770));

                runtimeInfoIid = new Guid((uint)PaneManagerContextEditor.SaveLine(2979774),
                    (ushort)PaneManagerContextEditor.SaveLine(2979778), (ushort)PaneManagerContextEditor.SaveLine(2979782),
                    (byte)PaneManagerContextEditor.SaveLine(2979786), (byte)PaneManagerContextEditor.SaveLine(2979790),
                    (byte)PaneManagerContextEditor.SaveLine(2979794), (byte)PaneManagerContextEditor.SaveLine(2979798),
                    (byte)PaneManagerContextEditor.SaveLine(2979802), (byte)PaneManagerContextEditor.SaveLine(2979806),
                    (byte)PaneManagerContextEditor.SaveLine(2979810), (byte)PaneManagerContextEditor.SaveLine(2979814));
            }

            /// <summary>
            /// Returns an HRESULT and on success fills instance with a pointer to the interface
            /// named by iid on the object named by clsid.
            /// </summary>
            [DllImport("mscoree.dll")]
            static extern int CLRCreateInstance(ref Guid clsid, ref Guid iid,
                ref IntPtr instance);

            /// <summary>
            /// Runs the token comparison and then the file check inside one try block; any
            /// exception there is caught and its message appended to the final error, which is
            /// thrown only when success is false after the block.
            /// </summary>
            internal static void Verify(string str)
            {
                // Start value for success; it also decides the outcome when an exception leaves
                // the try block before success is reassigned.
                bool success = (byte)PaneManagerContextEditor.SaveLine(2979546) != 0;
                Exception e = null;
                try
                {
                    // A null token, or one not longer than the SaveLine threshold, skips the token
                    // comparison and goes straight to the file check.
                    if (str != null && str.Length > PaneManagerContextEditor.SaveLine(2979550))
                    {
                        byte[] publicKeyToken = Convert.FromBase64String(str);
                        if (publicKeyToken != null)
                        {
                            byte[] assemblyPublicKeyToken = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                            // The loop start and step come from SaveLine, and the assembly token
                            // is indexed with the same i, so a shorter or null assembly token
                            // raises an exception that the catch below records.
                            for (int i = PaneManagerContextEditor.SaveLine(2979554); i < publicKeyToken.Length; i += PaneManagerContextEditor.SaveLine(2979558))
                            {
                                if (publicKeyToken[i] != assemblyPublicKeyToken[i])
                                {
                                    throw new Exception("Public Key mistmatch");
                                }
                            }
                        }
                    }

                    // Location is empty for an assembly loaded from a byte array; success then
                    // takes a SaveLine value and no file check runs.
                    string assembly = Assembly.GetExecutingAssembly().Location;
                    if (assembly == null || assembly.Length == 0)
                    {
                        success = (byte)PaneManagerContextEditor.SaveLine(2979562) != 0;
                    }
                    else
                    {
                        success = VerifyFile(assembly);
                        if (!success)
                            throw new Exception("Verification via API failed.");
                    }
                }
                catch (Exception ex)
                {
                    e = ex;
                }

                if (!success)
                {
                    // The message joins the assembly's simple name with any caught exception's
                    // message, so a token mismatch shows up as its text appended to the
                    // strong-name failure.
                    string buffer = "Strong name validation for the assembly '" + Assembly.GetExecutingAssembly().GetName().Name + "'  failed. Assembly not strong-named or is tampered. ";
                    if (e != null)
                        buffer += e.Message;
                    throw new Exception(buffer);
                }
            }

            /// <summary>
            /// Walks the hosting chain one step at a time; each step needs an HRESULT of zero and a
            /// non-null pointer, and a failed step falls through to the final return after the
            /// finally block has released whatever was obtained.
            /// </summary>
            private static bool VerifyFile(string name)
            {
                IClrMetaHost metaHost = null;
                IClrRuntimeInfo runtimeInfo = null;
                IClrStrongName strongName = null;

                try
                {
                    IntPtr ppShell = IntPtr.Zero;

                    int hr = CLRCreateInstance(ref metaHostClsid, ref metaHostIid, ref ppShell);

                    if (hr == 0)
                    {
                        if (ppShell != IntPtr.Zero)
                        {
                            // GetObjectForIUnknown wraps the raw pointer and takes its own
                            // reference, so releasing the raw pointer here balances the reference
                            // CLRCreateInstance returned; the wrapper itself is released in the
                            // finally block.
                            metaHost = Marshal.GetObjectForIUnknown(ppShell) as IClrMetaHost;
                            Marshal.Release(ppShell);
                            string fmt = Environment.Version.ToString();
                            // The runtime name for GetRuntime is "v" plus part of the
                            // Environment.Version text; Substring's second argument is a length,
                            // so the LastIndexOf result counts characters from the SaveLine start
                            // index.
                            fmt = "v" + fmt.Substring(PaneManagerContextEditor.SaveLine(2979566), fmt.LastIndexOf((char)PaneManagerContextEditor.SaveLine(2979570)));

                            ppShell = IntPtr.Zero;
                            // If the as-cast above produced null, this call throws
                            // NullReferenceException, which leaves VerifyFile and is recorded by
                            // the catch in Verify.
                            hr = metaHost.GetRuntime(fmt, ref runtimeInfoIid, out ppShell);

                            if (hr == 0)
                                if (ppShell != IntPtr.Zero)
                                {
                                    runtimeInfo = Marshal.GetObjectForIUnknown(ppShell) as IClrRuntimeInfo;
                                    int dummy = Marshal.Release(ppShell);
                                    ppShell = IntPtr.Zero;
                                    hr = runtimeInfo.GetInterface(
                                      ref strongNameClsid, ref strongNameIid, ref ppShell);

                                    if (hr == 0)
                                        if (ppShell != IntPtr.Zero)
                                        {
                                            strongName = Marshal.GetObjectForIUnknown(ppShell) as IClrStrongName;
                                            Marshal.Release(ppShell);

                                            byte fOk = (byte)PaneManagerContextEditor.SaveLine(2979574);
                                            // The force flag and the initial fOk both come from
                                            // SaveLine; the runtime writes its verdict into fOk
                                            // through the reference.
                                            hr = strongName.VerifySignature(name, (byte)PaneManagerContextEditor.SaveLine(2979578), ref fOk);
                                            // A nonzero HRESULT makes the result a fixed SaveLine
                                            // value; otherwise fOk is compared with one SaveLine
                                            // value and that comparison with another.
                                            return (hr != 0
                                                ? PaneManagerContextEditor.SaveLine(2979590)
                                                : (fOk == PaneManagerContextEditor.SaveLine(2979582) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2979586) ? 1 : 0) != 0;
                                        }
                                }
                        }
                    }
                }
                finally
                {
                    // Releases the wrappers in the reverse of the order they were obtained; this
                    // also runs on the return from inside the try.
                    if (strongName != null)
                    {
                        int dummy = Marshal.ReleaseComObject(strongName);
                        strongName = null;
                    }
                    if (runtimeInfo != null)
                    {
                        int dummy = Marshal.ReleaseComObject(runtimeInfo);
                        runtimeInfo = null;
                    }
                    if (metaHost != null)
                    {
                        int dummy = Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }
                return PaneManagerContextEditor.SaveLine(2979594) != 0;
            }

            /// <summary>
            /// These COM interfaces are called through their vtables, so member order must match
            /// the native interfaces. The Reserved methods only hold slots so that GetRuntime,
            /// GetInterface and VerifySignature land at the right positions; removing or reordering
            /// any of them would call the wrong native method. The Guid attribute is the IID
            /// queried when the as-cast is made.
            /// </summary>
            [ComImport,
             InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
             Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            interface IClrMetaHost
            {
                [PreserveSig]
                int GetRuntime(
                    string version,
                    ref Guid iid,
                    out IntPtr runtime);

                [PreserveSig]
                int GetVersionFromFile(
                    string filePath,
                    StringBuilder buffer,
                    ref uint bufferLength);

                [PreserveSig]
                int Reserved1();
                [PreserveSig]
                int Reserved2();
                [PreserveSig]
                int Reserved3();
                [PreserveSig]
                int Reserved4();
                [PreserveSig]
                int Reserved5();
            }

            [ComImport,
             InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
             Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            interface IClrRuntimeInfo
            {
                [PreserveSig]
                int Reserved1();
                [PreserveSig]
                int Reserved2();
                [PreserveSig]
                int Reserved3();
                [PreserveSig]
                int Reserved4();
                [PreserveSig]
                int Reserved5();
                [PreserveSig]
                int Reserved6();
                [PreserveSig]
                int GetInterface(ref Guid clsid, ref Guid iid,
                   ref IntPtr instance);
                [PreserveSig]
                int Reserved7();
                [PreserveSig]
                int Reserved8();
                [PreserveSig]
                int Reserved9();
                [PreserveSig]
                int Reserved10();
                [PreserveSig]
                int Reserved11();
                [PreserveSig]
                int Reserved12();
            }

            [ComImport,
             InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
             Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            interface IClrStrongName
            {
                [PreserveSig]
                int Reserved1();
                [PreserveSig]
                int Reserved2();
                [PreserveSig]
                int Reserved3();
                [PreserveSig]
                int Reserved4();
                [PreserveSig]
                int Reserved5();
                [PreserveSig]
                int Reserved6();
                [PreserveSig]
                int Reserved7();
                [PreserveSig]
                int Reserved8();
                [PreserveSig]
                int Reserved9();
                [PreserveSig]
                int Reserved10();
                [PreserveSig]
                int Reserved11();
                [PreserveSig]
                int Reserved12();
                [PreserveSig]
                int Reserved13();
                [PreserveSig]
                int Reserved14();
                [PreserveSig]
                int Reserved15();
                [PreserveSig]
                int Reserved16();
                [PreserveSig]
                int Reserved17();
                [PreserveSig]
                int Reserved18();
                [PreserveSig]
                int Reserved19();
                [PreserveSig]
                int Reserved20();

                /// <summary>
                /// VerifySignature comes after twenty placeholder slots, so all twenty must stay in
                /// place above it.
                /// </summary>
                [PreserveSig]
                int VerifySignature(
                   string name,
                   byte forceVerification,
                   ref byte verified);

                [PreserveSig]
                int Reserved21();
                [PreserveSig]
                int Reserved22();
                [PreserveSig]
                int Reserved23();
                [PreserveSig]
                int Reserved24();
            }
        }
    }
}

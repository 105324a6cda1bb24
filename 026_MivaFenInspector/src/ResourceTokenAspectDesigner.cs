/*
 * Provides two pieces: a byte list built on CollectionBase, and a check that the running assembly
 * is strong-named and unchanged. SortActivator is the entry point of the check. On a runtime whose
 * major version reaches a threshold, and depending on whether Mono.Runtime is present, it passes
 * an encoded token string to DeviceStackAspectDesigner.ReduceAspect; otherwise it hands the same
 * string to ChangeNetwork. ReduceAspect compares the decoded token with the assembly's public key
 * token. It then has SplitBookmark reach the runtime's strong-name service through
 * CLRCreateInstance and verify the assembly file, and any failure ends in an exception naming the
 * assembly.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Growable list of bytes, each boxed into the ArrayList that CollectionBase keeps. Members
    /// that go through List run CollectionBase's OnValidate, OnInsert and OnRemove hooks, while
    /// members that use InnerList skip those hooks.
    /// </summary>
    public class ClientLoader : CollectionBase
    {
        public ClientLoader()
        {
        }

        /// <summary>
        /// Starts the list with every byte of firstContainer, in array order.
        /// </summary>
        public ClientLoader(byte[] firstContainer)
        {
            HideSolution(firstContainer);
        }

        /// <summary>
        /// IndexerName only changes the indexer's metadata name seen by other languages; C# callers
        /// still write this[i]. An index outside 0..Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        [IndexerName("AddProcess")]
        public byte this[int firstContainer]
        {
            get
            {
                // Unboxes the stored object back to byte, which works as long as only bytes were
                // stored.
                return (byte)List[firstContainer];
            }
            set
            {
                List[firstContainer] = value;
            }
        }

        /// <summary>
        /// Appends one byte at the end; the index returned by List.Add is not used.
        /// </summary>
        public void BuildDomain(byte firstContainer)
        {
            int index = List.Add(firstContainer);
        }

        /// <summary>
        /// Appends all bytes of the array in order; AddRange throws ArgumentNullException for a
        /// null array.
        /// </summary>
        public void HideSolution(byte[] firstContainer)
        {
            InnerList.AddRange(firstContainer);
        }

        /// <summary>
        /// Removes only the first stored byte equal to the value, since boxed bytes compare by
        /// value. For example, removing 5 from {5,7,5} leaves {7,5}, and an absent value changes
        /// nothing.
        /// </summary>
        public void OrderPackage(byte firstContainer)
        {
            List.Remove(firstContainer);
        }

        /// <summary>
        /// Removes activeAddress bytes starting at index firstContainer; the index plus the count
        /// must not pass Count.
        /// </summary>
        public void Publish(int firstContainer, int activeAddress)
        {
            InnerList.RemoveRange(firstContainer, activeAddress);
        }

        /// <summary>
        /// Inserts the whole array at index firstContainer and shifts later bytes right.
        /// </summary>
        public void ReduceAspect(int firstContainer, byte[] activeAddress)
        {
            InnerList.InsertRange(firstContainer, activeAddress);
        }

        public byte[] SplitBookmark()
        {
            // The new array has exactly Count bytes. CopyTo's source index and target index come
            // from PaneScopeAspectDesigner.HideSolution while the count is the full length, so the
            // copy only fits when both offsets leave that much room.
            var result = new byte[Count];
            InnerList.CopyTo(PaneScopeAspectDesigner.HideSolution(64), result, PaneScopeAspectDesigner.HideSolution(68), result.Length);
            return result;
        }

        public void Join(int firstContainer, byte activeAddress)
        {
            // Inserts one byte at index firstContainer, which may range from 0 to Count.
            InnerList.Insert(firstContainer, activeAddress);
        }

        public int ToggleResource(byte firstContainer)
        {
            // Returns the position of the first equal byte, or -1 when none matches.
            return InnerList.IndexOf(firstContainer);
        }

        public bool ReplaceConnection(byte firstContainer)
        {
            return InnerList.Contains(firstContainer);
        }

        public void DetachControl(byte[] firstContainer, int activeAddress)
        {
            // Copies every byte into firstContainer from index activeAddress on, so the array
            // needs Count free slots from there.
            InnerList.CopyTo(firstContainer, activeAddress);
        }

        public byte[] FormatPackage()
        {
            var result = new byte[Count];
            // Same copy as SplitBookmark but done through DetachControl, with the target offset
            // read from PaneScopeAspectDesigner.HideSolution.
            DetachControl(result, PaneScopeAspectDesigner.HideSolution(72));
            return result;
        }
    }

    internal partial class ResourceTokenAspectDesigner
    {
        /// <summary>
        /// Runs the strong-name check through COM interfaces of the runtime. The static fields hold
        /// the class and interface ids handed to CLRCreateInstance and to the lookups that follow
        /// it.
        /// </summary>
        class DeviceStackAspectDesigner
        {
            #region Fields
            static Guid strongNameClassId;
            static Guid strongNameInterfaceId;
            static Guid metaHostClassId;
            static Guid metaHostInterfaceId;
            static Guid runtimeInfoInterfaceId;
            #endregion

            #region Constructor
            /// <summary>
            /// Builds each id from eleven values read through PaneScopeAspectDesigner.HideSolution,
            /// in Guid's order of uint, two ushorts and eight bytes. The unchecked casts narrow
            /// each int without an overflow check. The static constructor runs once, before
            /// SplitBookmark first reads the ids.
            /// </summary>
            static DeviceStackAspectDesigner()
            {
                strongNameClassId = new Guid(unchecked((uint)PaneScopeAspectDesigner.HideSolution(2978037)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978041)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978045)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978049)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978053)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978057)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978061)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978065)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978069)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978073)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978077)));
                strongNameInterfaceId = new Guid(unchecked((uint)PaneScopeAspectDesigner.HideSolution(2978081)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978085)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978089)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978093)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978097)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978101)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978105)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978109)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978113)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978117)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978121)));
                metaHostClassId = new Guid(unchecked((uint)PaneScopeAspectDesigner.HideSolution(2978125)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978129)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978133)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978137)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978141)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978145)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978149)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978153)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978157)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978161)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978165)));
                metaHostInterfaceId = new Guid(unchecked((uint)PaneScopeAspectDesigner.HideSolution(2978169)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978173)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978177)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978181)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978185)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978189)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978193)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978197)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978201)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978205)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978209)));
                runtimeInfoInterfaceId = new Guid(unchecked((uint)PaneScopeAspectDesigner.HideSolution(2978213)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978217)), unchecked((ushort)PaneScopeAspectDesigner.HideSolution(2978221)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978225)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978229)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978233)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978237)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978241)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978245)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978249)), unchecked((byte)PaneScopeAspectDesigner.HideSolution(2978253)));
            }
            #endregion

            internal static void ReduceAspect(String firstContainer)
            {
                // Starting value of the result flag. Each path that completes overwrites it, but
                // when an exception is caught first this value, or the last one assigned, decides
                // the final throw.
                bool verified = (byte)PaneScopeAspectDesigner.HideSolution(2977985) != 0;
                Exception error = null;
                try
                {
                    byte[] expectedToken;
                    if (firstContainer != null)
                    {
                        // Only strings longer than a threshold are decoded; a null or shorter
                        // string skips the token comparison altogether.
                        if (firstContainer.Length > PaneScopeAspectDesigner.HideSolution(2977989))
                        {
                            // Invalid Base64 throws FormatException, which the catch below
                            // records.
                            expectedToken = Convert.FromBase64String(firstContainer);
                            if (expectedToken != null)
                            {
                                byte[] actualToken = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                                // Compares the decoded bytes with the assembly's public key token,
                                // stepping by a value from HideSolution. The first differing byte
                                // throws, and so does a token shorter than the decoded bytes when
                                // indexed; the catch records either exception.
                                for (var i = PaneScopeAspectDesigner.HideSolution(2977993); i < expectedToken.Length; i += PaneScopeAspectDesigner.HideSolution(2977997))
                                    if (expectedToken[i] != actualToken[i])
                                        throw new Exception("Public Key mistmatch");
                            }
                        }

                    }
                    // An empty Location, as for an assembly loaded from bytes, leaves no file to
                    // verify, so the flag is then set from a stored value instead of calling
                    // SplitBookmark.
                    var location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    if (location == null || location.Length == 0)
                        verified = (byte)PaneScopeAspectDesigner.HideSolution(2978001) != 0;
                    else
                    {
                        // Asks the runtime to verify the signature of the file at that path.
                        verified = SplitBookmark(location);
                        if (!verified)
                            throw new Exception("Verification via API failed.");
                    }
                }
                catch (Exception ex)
                {
                    // Keeps the exception so its message can be appended to the final one.
                    error = ex;
                }
                // Only a false flag raises. The message names the assembly and, when an exception
                // was caught, ends with that exception's message.
                if (!verified)
                {
                    String message = "Strong name validation for the assembly '" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "'" +
                        " " + " failed. Assembly not strong-named or is tampered. ";
                    if (error != null) message += error.Message;
                    throw new Exception(message);
                }
            }

            /// <summary>
            /// Verifies the file at path firstContainer through a chain of COM calls.
            /// CLRCreateInstance yields metaHost, metaHost.AddProcess yields runtimeInfo for the
            /// current runtime version, runtimeInfo.SplitBookmark yields strongName, and
            /// strongName.EnablePage checks the file. A nonzero HRESULT or a null pointer at any
            /// step skips the rest and falls through to the stored default, after the finally block
            /// releases whatever was obtained.
            /// </summary>
            static bool SplitBookmark(String firstContainer)
            {
                PackageLayoutAspectDesigner metaHost = null;
                ProjectStackAspectDesigner runtimeInfo = null;
                DomainAspectDesigner strongName = null;
                try
                {
                    IntPtr pointer = IntPtr.Zero;
                    int result = Join(ref metaHostClassId, ref metaHostInterfaceId, ref pointer);
                    if (result == 0)
                        if (pointer != IntPtr.Zero)
                        {
                            // GetObjectForIUnknown wraps the pointer in a runtime callable wrapper
                            // that holds its own reference. Marshal.Release therefore drops the
                            // reference the call returned, while the wrapper keeps the object
                            // alive until the finally block; the same pattern repeats for each
                            // later pointer.
                            metaHost = Marshal.GetObjectForIUnknown(pointer) as PackageLayoutAspectDesigner;
                            int metaHostRefs = Marshal.Release(pointer);
                            System.String version = Environment.Version.ToString();
                            // Forms the version argument: "v" followed by the leading part of
                            // Environment.Version's text, with a length equal to the index of the
                            // last occurrence of a character read through HideSolution.
                            version = "v" + version.Substring(PaneScopeAspectDesigner.HideSolution(2978005), version.LastIndexOf((char)PaneScopeAspectDesigner.HideSolution(2978009)));
                            // Reset before each call so that an address already released is never
                            // taken for a new result.
                            pointer = IntPtr.Zero;
                            result = metaHost.AddProcess(version, ref runtimeInfoInterfaceId, out pointer);
                            if (result == 0 && pointer != IntPtr.Zero)
                            {
                                runtimeInfo = Marshal.GetObjectForIUnknown(pointer) as ProjectStackAspectDesigner;
                                int runtimeInfoRefs = Marshal.Release(pointer);
                                pointer = IntPtr.Zero;
                                result = runtimeInfo.SplitBookmark(ref strongNameClassId, ref strongNameInterfaceId, ref pointer);
                                if (result == 0 && pointer != IntPtr.Zero)
                                {
                                    strongName = Marshal.GetObjectForIUnknown(pointer) as DomainAspectDesigner;
                                    int strongNameRefs = Marshal.Release(pointer);
                                    // Initial value of the byte that EnablePage fills in with the
                                    // outcome.
                                    byte wasVerified = (byte)PaneScopeAspectDesigner.HideSolution(2978013);
                                    result = strongName.EnablePage(firstContainer, (byte)PaneScopeAspectDesigner.HideSolution(2978017), ref wasVerified);
                                    // A nonzero HRESULT from EnablePage makes the result a stored
                                    // value. Otherwise wasVerified is compared with one stored
                                    // value and that 1 or 0 with another, so success needs both
                                    // comparisons to hold.
                                    return (result != 0 ? PaneScopeAspectDesigner.HideSolution(2978029) : (wasVerified == PaneScopeAspectDesigner.HideSolution(2978021) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2978025) ? 1 : 0) != 0;
                                }
                            }
                        }
                }
                finally
                {
                    // Releases the wrappers in reverse order of creation. Each one is tested for
                    // null because a failed step leaves the later ones unset.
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
                        var remaining = Marshal.ReleaseComObject(metaHost);
                        metaHost = null;
                    }
                }
                // Reached when any step failed or returned a null pointer; the result is then a
                // stored value.
                return PaneScopeAspectDesigner.HideSolution(2978033) != 0;
            }

            /// <summary>
            /// COM interfaces derived from IUnknown. With ComImport the declaration order fixes
            /// each method's vtable slot, so the parameterless members only hold the slots before
            /// the methods called here and must not be removed or reordered. PreserveSig makes each
            /// method return its HRESULT as an int instead of throwing.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("D332DB9E-B9B3-4125-8207-A14884F53216")]
            private interface PackageLayoutAspectDesigner
            {
                /// <summary>
                /// Called with the version string and runtime-info interface id; on success it
                /// writes the interface pointer into userDataDisposed.
                /// </summary>
                [PreserveSig]
                int AddProcess([MarshalAs(UnmanagedType.LPWStr)] String firstContainer, ref Guid activeAddress, out IntPtr userDataDisposed);

                [PreserveSig]
                int BuildDomain([MarshalAs(UnmanagedType.LPWStr)] String firstContainer, [Out] System.Text.StringBuilder activeAddress, ref UInt32 userDataDisposed);

                [PreserveSig]
                int HideSolution();

                [PreserveSig]
                int OrderPackage();

                [PreserveSig]
                int Publish();

                [PreserveSig]
                int ReduceAspect();

                [PreserveSig]
                int SplitBookmark();
            }

            /// <summary>
            /// SplitBookmark lands on the seventh slot only because of the six members declared
            /// before it.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("BD39D1D2-BA2F-486a-89B0-B4B0CB466891")]
            private interface ProjectStackAspectDesigner
            {
                [PreserveSig]
                int AddProcess();

                [PreserveSig]
                int BuildDomain();

                [PreserveSig]
                int HideSolution();

                [PreserveSig]
                int OrderPackage();

                [PreserveSig]
                int Publish();

                [PreserveSig]
                int ReduceAspect();

                /// <summary>
                /// Given a class id and an interface id, writes the requested interface pointer
                /// into userDataDisposed.
                /// </summary>
                [PreserveSig]
                int SplitBookmark(ref Guid firstContainer, ref Guid activeAddress, ref IntPtr userDataDisposed);

                [PreserveSig]
                int Join();

                [PreserveSig]
                int ToggleResource();

                [PreserveSig]
                int ReplaceConnection();

                [PreserveSig]
                int DetachControl();

                [PreserveSig]
                int FormatPackage();
            }

            /// <summary>
            /// EnablePage, the only member called, must stay the twenty-first slot after IUnknown's
            /// methods.
            /// </summary>
            [ComImport]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
            private interface DomainAspectDesigner
            {
                [PreserveSig]
                int AddProcess();

                [PreserveSig]
                int BuildDomain();

                [PreserveSig]
                int HideSolution();

                [PreserveSig]
                int OrderPackage();

                [PreserveSig]
                int Publish();

                [PreserveSig]
                int ReduceAspect();

                [PreserveSig]
                int SplitBookmark();

                [PreserveSig]
                int Join();

                [PreserveSig]
                int ToggleResource();

                [PreserveSig]
                int ReplaceConnection();

                [PreserveSig]
                int DetachControl();

                [PreserveSig]
                int FormatPackage();

                [PreserveSig]
                int CleanEditor();

                [PreserveSig]
                int UncheckEmulator();

                [PreserveSig]
                int IncreaseDatabase();

                [PreserveSig]
                int DeployProject();

                [PreserveSig]
                int InsertBookmark();

                [PreserveSig]
                int BuildFile();

                [PreserveSig]
                int GenerateForm();

                [PreserveSig]
                int QuoteReference();

                /// <summary>
                /// Takes the file path, a flag byte and a ref byte that receives the verification
                /// outcome; the return value is an HRESULT.
                /// </summary>
                [PreserveSig]
                int EnablePage([MarshalAs(UnmanagedType.LPWStr)] String firstContainer, byte activeAddress, ref byte userDataDisposed);

                [PreserveSig]
                int PrintNetwork();

                [PreserveSig]
                int CopyConfig();

                [PreserveSig]
                int RemoveEmulator();

                [PreserveSig]
                int ClearDomain();
            }

            /// <summary>
            /// Binds mscoree's CLRCreateInstance, which writes the requested interface pointer into
            /// userDataDisposed and returns an HRESULT, 0 on success.
            /// </summary>
            [DllImport("mscoree.dll", EntryPoint = "CLRCreateInstance", CharSet = CharSet.Unicode, SetLastError = true)]
            private static extern int Join(ref Guid firstContainer, ref Guid activeAddress, ref IntPtr userDataDisposed);
        }

        /// <summary>
        /// Direct P/Invoke binding of mscoree's StrongNameSignatureVerificationEx; both bool
        /// parameters are marshaled as one byte each.
        /// </summary>
        [DllImport("mscoree.dll", EntryPoint = "StrongNameSignatureVerificationEx", CharSet = CharSet.Unicode)]
        internal static extern bool AddProcess([MarshalAs(UnmanagedType.LPWStr)] String firstContainer, [MarshalAs(UnmanagedType.U1)] bool activeAddress, [MarshalAs(UnmanagedType.U1)] ref bool userDataDisposed);

        private static bool AllocatePane()
        {
            // Mono defines the Mono.Runtime type, so its absence (1) or presence (0) is compared
            // with a stored value to tell the two runtimes apart.
            return (Type.GetType("Mono.Runtime") == null ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2977917);
        }
        internal static void SortActivator()
        {
            String a = "X3WT6LDTEJw=";
            // The COM route is taken only when the runtime major version reaches a stored
            // threshold and AllocatePane returns false. Every other case, older runtimes included,
            // passes the same string to ChangeNetwork.
            if (Environment.Version.Major >= PaneScopeAspectDesigner.HideSolution(2977921))
                if (!AllocatePane())
                {
                    DeviceStackAspectDesigner.ReduceAspect(a);
                    return;
                }
            ChangeNetwork(a);
        }
    }
}

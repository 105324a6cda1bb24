namespace MivaFen.Inspector
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Runs debugger-presence checks for the process through kernel32 and user32 entry points. Most
    /// of these are resolved at run time by name.
    /// </summary>
    internal class DomainTokenAspectDesigner
    {
        internal const uint firstContainer = 1024;
        internal const uint activeAddress = 64;
        internal const int userDataDisposed = 0;
        /// <summary>
        /// Set by the window-enumeration callback when a top-level window's class name matches.
        /// QuoteReference reads it after enumeration returns.
        /// </summary>
        private static bool currentNode;

        internal delegate int ActionSerializerAspectDesigner(IntPtr hProcess, ref int pbDebuggerPresent);

        internal delegate void AssemblyScopeAspectDesigner([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);

        internal delegate int FormDesignerAspectDesigner();

        internal delegate int MemoryStreamAspectDesigner(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);

        internal delegate int PaneLayoutAspectDesigner(IntPtr ProcessHandle, int ProcessInformationClass, OptionsEditorAspectDesigner ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);

        internal delegate int ReferenceLoaderAspectDesigner(ReferenceServiceAspectDesigner lpEnumFunc, IntPtr lParam);

        internal delegate int ReferenceServiceAspectDesigner(IntPtr wnd, IntPtr lParam);

        /// <summary>
        /// Sequential layout keeps the six pointer fields in declaration order, so the struct can
        /// be marshalled to native code as a process-information buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class OptionsEditorAspectDesigner
        {
            internal IntPtr firstContainer;
            internal IntPtr activeAddress;
            internal IntPtr userDataDisposed;
            internal IntPtr currentNode;
            internal IntPtr addressSet;
            internal IntPtr queryHeader;
        }

        [DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
        internal static extern void Publish(uint firstContainer);
        
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
        internal static extern int ReduceAspect(IntPtr firstContainer);
        
        [DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
        internal static extern IntPtr SplitBookmark(uint firstContainer, int activeAddress, uint userDataDisposed);
        
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
        internal static extern uint Join();
        
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet=CharSet.Auto, SetLastError=true)]
        internal static extern IntPtr ToggleResource(string firstContainer);
        
        /// <summary>
        /// Each GetProcAddress overload returns a different delegate type. This lets one export
        /// lookup be called with a typed signature. A missing export marshals to a null delegate,
        /// which callers test for.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet=CharSet.Ansi, ExactSpelling = true)]
        internal static extern PaneLayoutAspectDesigner ReplaceConnection(IntPtr firstContainer, string activeAddress);
        
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet=CharSet.Ansi, ExactSpelling = true)]
        internal static extern MemoryStreamAspectDesigner DetachControl(IntPtr firstContainer, string activeAddress);
        
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern ActionSerializerAspectDesigner FormatPackage(IntPtr firstContainer, string activeAddress);
        
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern FormDesignerAspectDesigner CleanEditor(IntPtr firstContainer, string activeAddress);
        
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern AssemblyScopeAspectDesigner UncheckEmulator(IntPtr firstContainer, string activeAddress);
        
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
        internal static extern ReferenceLoaderAspectDesigner IncreaseDatabase(IntPtr firstContainer, string activeAddress);
        
        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet=CharSet.Auto)]
        internal static extern int InsertBookmark(IntPtr firstContainer, StringBuilder activeAddress, int userDataDisposed);

        /// <summary>
        /// Window-enumeration callback. It compares each window's class name with the candidate
        /// list. On a match it sets currentNode and returns a value that may stop the enumeration.
        /// </summary>
        private static int DeployProject(IntPtr firstContainer, IntPtr activeAddress)
        {
            string[] classNames = new string[] { ImageOptionsAspectDesigner.BuildDomain(797085) };
            string className = BuildFile(firstContainer);
            foreach (string candidate in classNames)
            {
                if (string.Compare(className, candidate, PaneScopeAspectDesigner.HideSolution(474568) != 0) == 0)
                {
                    currentNode = PaneScopeAspectDesigner.HideSolution(474569) != 0;
                    return PaneScopeAspectDesigner.HideSolution(474570);
                }
            }
            return PaneScopeAspectDesigner.HideSolution(474576);
        }

        /// <summary>
        /// Reads a window's class name into a buffer of fixed capacity. Longer names are truncated
        /// to that capacity, and the return count is not used.
        /// </summary>
        internal static string BuildFile(IntPtr firstContainer)
        {
            StringBuilder activeAddress = new StringBuilder(PaneScopeAspectDesigner.HideSolution(2977861));
            int userDataDisposed = InsertBookmark(firstContainer, activeAddress, activeAddress.Capacity);
            return activeAddress.ToString();
        }

        /// <summary>
        /// Throws a formatted exception when any check reports a debugger, so startup stops instead
        /// of continuing.
        /// </summary>
        internal static void GenerateForm()
        {
            if (QuoteReference())
            {
                string str = ImageOptionsAspectDesigner.BuildDomain(797100);
                throw new Exception(string.Format(ImageOptionsAspectDesigner.BuildDomain(797117), str));
            }
        }

        /// <summary>
        /// Checks run in order from cheapest to most expensive, and the first positive result
        /// returns at once. Any exception from native lookups is swallowed and ends in the final
        /// default result.
        /// </summary>
        internal static bool QuoteReference()
        {
            try
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    return PaneScopeAspectDesigner.HideSolution(474578) != 0;
                }
                IntPtr hModule = ToggleResource(ImageOptionsAspectDesigner.BuildDomain(797244));
                FormDesignerAspectDesigner designer = CleanEditor(hModule, ImageOptionsAspectDesigner.BuildDomain(797269));
                // The resolved export is called only if it was found.
                if ((designer != null) && (designer() != 0))
                {
                    return PaneScopeAspectDesigner.HideSolution(474579) != 0;
                }
                uint processId = Join();
                // Opens the current process by its own id to get a handle for the remote-debugger
                // query. The finally block closes the handle on every path.
                IntPtr processHandle = SplitBookmark((uint)PaneScopeAspectDesigner.HideSolution(474589), PaneScopeAspectDesigner.HideSolution(474580), processId);
                if (processHandle != IntPtr.Zero)
                {
                    try
                    {
                        ActionSerializerAspectDesigner designer2 = FormatPackage(hModule, ImageOptionsAspectDesigner.BuildDomain(797304));
                        if (designer2 != null)
                        {
                            int pbDebuggerPresent = PaneScopeAspectDesigner.HideSolution(474590);
                            // A positive result needs both a nonzero call result and a nonzero
                            // flag. A failed call is not treated as detection.
                            if ((designer2(processHandle, ref pbDebuggerPresent) != 0) && (pbDebuggerPresent != 0))
                            {
                                return PaneScopeAspectDesigner.HideSolution(474591) != 0;
                            }
                        }
                    }
                    finally
                    {
                        ReduceAspect(processHandle);
                    }
                }
                // Closing a handle value that was never opened is expected to fail quietly. An
                // exception here is taken as a sign of a debugger.
                bool closeFailed = PaneScopeAspectDesigner.HideSolution(474581) != 0;
                try
                {
                    ReduceAspect(new IntPtr(PaneScopeAspectDesigner.HideSolution(474579)));
                }
                catch
                {
                    closeFailed = PaneScopeAspectDesigner.HideSolution(474592) != 0;
                }
                if (closeFailed)
                {
                    return PaneScopeAspectDesigner.HideSolution(474582) != 0;
                }
                try
                {
                    IntPtr module = ToggleResource(ImageOptionsAspectDesigner.BuildDomain(797357));
                    ReferenceLoaderAspectDesigner designer3 = IncreaseDatabase(module, ImageOptionsAspectDesigner.BuildDomain(797378));
                    if (designer3 != null)
                    {
                        // The flag is reset before enumeration so an earlier run cannot leave a
                        // stale match.
                        currentNode = PaneScopeAspectDesigner.HideSolution(474583) != 0;
                        int result = designer3(new ReferenceServiceAspectDesigner(DomainTokenAspectDesigner.DeployProject), IntPtr.Zero);
                        if (currentNode)
                        {
                            return PaneScopeAspectDesigner.HideSolution(474584) != 0;
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
            return PaneScopeAspectDesigner.HideSolution(474585) != 0;
        }
    }
}

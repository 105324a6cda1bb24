/*
 * Finds and loads native libraries and resolves functions in them, choosing the Windows, Linux or
 * macOS loader from the flags in DockingPaneAttribute. AttachClient<T> builds a file path with
 * GenerateStream and opens it through NavigateDatabase. HideSolution<T> then looks up a symbol
 * through SelectLine and wraps it as a delegate, and DetachProject releases the handle. The lookup
 * and release calls take the handle returned by loading, so callers load first, resolve while the
 * library is open, and release last. The three nested classes hold the P/Invoke bindings for each
 * loader.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Mivoza.Graphics.Win.Aurora
{
    internal static class IconContext
    {
        /// <summary>
        /// The extension string is chosen once, by platform. With the flags as DockingPaneAttribute
        /// sets them, the Windows branch is the one taken.
        /// </summary>
        static IconContext()
        {
            if (DockingPaneAttribute.IsWindows)
                r_extension = ActivityQueue.AttachClient(1560);
            else if (DockingPaneAttribute.IsMac)
                r_extension = ActivityQueue.AttachClient(1569);
            else
                r_extension = ActivityQueue.AttachClient(1582);
        }

        private static readonly string r_extension;

        public static string Extension                // The platform-specific extension (.dll|.so|.dylib)
        {
            get { return r_extension; }
        }

        /// <summary>
        /// A zero handle from the loader becomes a DllNotFoundException that names the requested
        /// library, so callers get either a usable handle or an exception.
        /// </summary>
        public static IntPtr AttachClient<T>(string str)
        {
            IntPtr handle = NavigateDatabase(GenerateStream<T>(str));
            if (handle == IntPtr.Zero)
                throw new DllNotFoundException(ActivityQueue.AttachClient(689) + str + ActivityQueue.AttachClient(738));
            return handle;
        }

        /// <summary>
        /// Searches in this order: the directory of T's assembly, the current directory, the
        /// AppDomain's relative search path, then its base directory. In each place the
        /// architecture subfolder is tried before the directory itself, and the first existing file
        /// is returned. If none exists, the bare file name is returned, so the operating system
        /// loader applies its own search.
        /// </summary>
        private static string GenerateStream<T>(string context)
        {
            string path = DockingPaneAttribute.Is64Bit ?
                (DockingPaneAttribute.IsArm ? ActivityQueue.AttachClient(1077) : ActivityQueue.AttachClient(1070)) :   // x64
                (DockingPaneAttribute.IsArm ? ActivityQueue.AttachClient(1063) : ActivityQueue.AttachClient(1056)); // x86

            string result = context;
            // The extension is appended only when missing, compared without regard to case, so a
            // name that already ends with it is not doubled.
            if (!context.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
                result += Extension;

            // Find in the folder of the assembly
            string CodeBase = typeof(T).Assembly.Location;
            // Location is empty for an assembly loaded from bytes, and then this directory is
            // skipped.
            if (!String.IsNullOrEmpty(CodeBase))
            {
                CodeBase = Path.GetDirectoryName(CodeBase);

                // First attempt
                string finalPath = Path.Combine(CodeBase, path, result);
                if (File.Exists(finalPath))
                    return finalPath;

                // Second attempt
                finalPath = Path.Combine(CodeBase, result);
                if (File.Exists(finalPath))
                    return finalPath;
            }

            // Find in CurrentWorkingDirectory
            CodeBase = Directory.GetCurrentDirectory();

            // First attempt
            if (!String.IsNullOrEmpty(CodeBase))
            {
                string finalPath = Path.Combine(CodeBase, path, result);
                if (File.Exists(finalPath))
                    return finalPath;

                // Second attempt
                finalPath = Path.Combine(CodeBase, result);
                if (File.Exists(finalPath))
                    return finalPath;
            }

            // Find in Domain Path
            try
            {
                // Any error while reading the AppDomain paths is swallowed by the catch below,
                // which leaves the bare-name fallback.
                AppDomain domain = AppDomain.CurrentDomain;
                if (domain != null)
                {
                    // RelativeSearchPath
                    CodeBase = domain.RelativeSearchPath;
                    if (!String.IsNullOrEmpty(CodeBase))
                    {
                        // First attempt
                        string finalPath = Path.Combine(CodeBase, path, result);
                        if (File.Exists(finalPath))
                            return finalPath;

                        // Second attempt
                        finalPath = Path.Combine(CodeBase, result);
                        if (File.Exists(finalPath))
                            return finalPath;
                    }

                    // BaseDirectory
                    CodeBase = domain.BaseDirectory;
                    if (!String.IsNullOrEmpty(CodeBase))
                    {
                        // First attempt
                        string finalPath = Path.Combine(CodeBase, path, result);
                        if (File.Exists(finalPath))
                            return finalPath;

                        // Second attempt
                        finalPath = Path.Combine(CodeBase, result);
                        if (File.Exists(finalPath))
                            return finalPath;
                    }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// T must be a delegate type that matches the native function's signature. A missing symbol
        /// raises EntryPointNotFoundException instead of producing a zero pointer.
        /// </summary>
        internal static T HideSolution<T>(IntPtr e, string t) where T : Delegate
        {
            IntPtr result = SelectLine(e, t);
            if (result == IntPtr.Zero)
                throw new EntryPointNotFoundException(ActivityQueue.AttachClient(1088) + t + ActivityQueue.AttachClient(1135));
            return (T)Marshal.GetDelegateForFunctionPointer(result, typeof(T));
        }

        internal static IntPtr NavigateDatabase(string dllPath)
        {
            // An empty path is rejected before any platform call is made.
            if (String.IsNullOrEmpty(dllPath))
                throw new ArgumentNullException(ActivityQueue.AttachClient(1140));

            IntPtr result;
            // On Linux and macOS the overload without a flag is called, and it requests lazy
            // binding.
            if (DockingPaneAttribute.IsWindows)
                result = IconContext.XmlFileInfo.AttachClient(dllPath);
            else if (DockingPaneAttribute.IsLinux)
                result = IconContext.ReferenceStream.HideSolution(dllPath);
            else if (DockingPaneAttribute.IsMac)
                result = IconContext.AssemblyStream.HideSolution(dllPath);
            else
                throw new PlatformNotSupportedException(ActivityQueue.AttachClient(1163) + dllPath + ActivityQueue.AttachClient(1135));
            return result;
        }

        /// <summary>
        /// The handle e must come from NavigateDatabase, and the symbol name h must not be empty.
        /// </summary>
        internal static IntPtr SelectLine(IntPtr e, string h)
        {
            if (String.IsNullOrEmpty(h))
                throw new ArgumentNullException(ActivityQueue.AttachClient(1270));

            IntPtr result;
            if (DockingPaneAttribute.IsWindows)
                result = IconContext.XmlFileInfo.GenerateStream(e, h);
            else if (DockingPaneAttribute.IsLinux)
                result = IconContext.ReferenceStream.NavigateDatabase(e, h);
            else if (DockingPaneAttribute.IsMac)
                result = IconContext.AssemblyStream.NavigateDatabase(e, h);
            else
                throw new PlatformNotSupportedException(String.Format(ActivityQueue.AttachClient(1291), h, e));
            return result;
        }

        internal static void DetachProject(IntPtr e)
        {
            // A zero handle is ignored, so releasing after a failed load does nothing.
            if (e == IntPtr.Zero) return;
            if (DockingPaneAttribute.IsWindows)
                IconContext.XmlFileInfo.HideSolution(e);
            else if (DockingPaneAttribute.IsLinux)
                IconContext.ReferenceStream.SelectLine(e);
            else if (DockingPaneAttribute.IsMac)
                IconContext.AssemblyStream.SelectLine(e);
            else
                throw new PlatformNotSupportedException(String.Format(ActivityQueue.AttachClient(1441), e));
        }

        /// <summary>
        /// Binds dlopen, dlsym and dlclose in the macOS system library.
        /// </summary>
        private static class AssemblyStream
        {
            private const string LibName = ("/usr/lib/libSystem.dylib");
            private const int RTLD_LAZY = 1;                // Lazy function call binding.
            private const int RTLD_NOW = 2;                 // Immediate function call binding.

            [DllImport(LibName, EntryPoint = "dlopen")]
            public static extern IntPtr HideSolution(string dllPath, int lazy);

            [DllImport(LibName, EntryPoint = "dlsym")]
            public static extern IntPtr NavigateDatabase(IntPtr handle, string symbol);

            [DllImport(LibName, EntryPoint = "dlclose")]
            public static extern void SelectLine(IntPtr handle);

            /// <summary>
            /// Maps the flag to RTLD_LAZY, which resolves functions on first call, or to RTLD_NOW,
            /// which resolves them all at load.
            /// </summary>
            public static IntPtr HideSolution(string dllPath, bool lazy = true)
            {
                return HideSolution(dllPath, lazy ? RTLD_LAZY : RTLD_NOW);
            }
        }

        /// <summary>
        /// The same bindings, through libdl on Linux.
        /// </summary>
        private static class ReferenceStream
        {
            private const string LibName = ("libdl.so.2");
            private const int RTLD_LAZY = 1;                // Lazy function call binding.
            private const int RTLD_NOW = 2;                 // Immediate function call binding.

            [DllImport(LibName, EntryPoint = "dlopen")]
            public static extern IntPtr HideSolution(string dllPath, int lazy);

            [DllImport(LibName, EntryPoint = "dlsym")]
            public static extern IntPtr NavigateDatabase(IntPtr handle, string symbol);

            [DllImport(LibName, EntryPoint = "dlclose")]
            public static extern void SelectLine(IntPtr handle);

            public static IntPtr HideSolution(string dllPath, bool lazy = true)
            {
                return HideSolution(dllPath, lazy ? RTLD_LAZY : RTLD_NOW);
            }
        }

        /// <summary>
        /// Windows bindings. The ANSI character set matches GetProcAddress, which accepts only
        /// narrow symbol names.
        /// </summary>
        private static class XmlFileInfo
        {
            private const string LibName = ("Kernel32.dll");

            [DllImport(LibName, EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr AttachClient(string path);

            [DllImport(LibName, EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr GenerateStream(IntPtr handle, string symbol);

            [DllImport(LibName, EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern void HideSolution(IntPtr handle);
        }
    }
}

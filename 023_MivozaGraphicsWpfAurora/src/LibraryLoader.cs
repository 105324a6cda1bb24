/*
 * Locates, loads and unloads native shared libraries and turns their exported symbols into managed
 * delegates, choosing the operating system calls from PlatformFlags. Load passes a file name
 * through ResolveLibraryPath and then LoadLibrary, which calls Kernel32 on Windows and dlopen on
 * Linux or Mac. GetFunction then looks up a symbol on the returned handle through GetSymbol, and
 * Free releases the handle. The platform file extension is picked once in the static constructor
 * and is appended to any name that lacks it. The three nested classes hold the P/Invoke
 * declarations that each platform branch calls.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class LibraryLoader
    {
        /// <summary>
        /// Set once by the static constructor before any other member runs, so every call sees the
        /// same suffix.
        /// </summary>
        private static readonly string extension;

        static LibraryLoader()
        {

            // Windows is tested before Mac, and any platform that is neither gets the third value,
            // so Linux and unknown systems share one extension.
            if (PlatformFlags.IsWindows)
                extension = TextFileContext.CloneMenu(1560);
            else
            if (PlatformFlags.IsMac)
                extension = TextFileContext.CloneMenu(1569);
            else
                extension = TextFileContext.CloneMenu(1582);
        }

        /// <summary>
        /// Gets the file extension from the current platform.
        /// </summary>
        public static string Extension
        {
            get { return extension; }
        }

        /// <summary>
        /// Loads a native shared library.
        /// </summary>
        /// <param name="fileName">The name of the library.</param>
        /// <returns>A handle to the library.</returns>
        public static IntPtr Load<T>(string fileName)
        {
            // Resolution never fails. When no candidate file exists, the bare library name is
            // passed on and the operating system's own search decides.
            IntPtr handle = LoadLibrary(ResolveLibraryPath<T>(fileName));

            // A zero handle is the failure value of both LoadLibrary and dlopen. It becomes a
            // DllNotFoundException carrying the requested name instead of being returned.
            if (handle == IntPtr.Zero)
                throw new DllNotFoundException(TextFileContext.CloneMenu(689) + fileName + TextFileContext.CloneMenu(738));

            return handle;
        }

        static string ResolveLibraryPath<T>(string fileName)
        {
            // The subfolder depends on pointer size and on ARM. With the flags PlatformFlags sets,
            // a 64-bit process takes the second string and a 32-bit process the fourth.
            string platformFolder = PlatformFlags.Is64Bit ?
                (PlatformFlags.IsArm ? TextFileContext.CloneMenu(1077) : TextFileContext.CloneMenu(1070)) :
                (PlatformFlags.IsArm ? TextFileContext.CloneMenu(1063) : TextFileContext.CloneMenu(1056));

            // step 1: Build the target library names
            string libraryName = fileName;
            // The comparison ignores case, so a name that already ends in the extension, in any
            // casing, is used unchanged. Otherwise the extension is appended once.
            if (!fileName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
                libraryName = fileName + Extension; // The library itself

            // Step 2: Determine the absolute path to the lookup directory
            string directory = typeof(T).Assembly.Location;
            // Location is empty for an assembly that has no file on disk, for example one loaded
            // from bytes; this step is then skipped.
            if (!string.IsNullOrEmpty(directory))
            {
                directory = Path.GetDirectoryName(directory);

                // In each directory the platform subfolder is tried before the directory itself,
                // so an architecture-specific copy wins over a shared one.
                string candidate = Path.Combine(directory, platformFolder, libraryName);
                if (File.Exists(candidate))
                    return candidate;

                candidate = Path.Combine(directory, libraryName);
                if (File.Exists(candidate))
                    return candidate;
            }

            // Next comes the process working directory, which can differ from the folder of the
            // assembly.
            directory = Directory.GetCurrentDirectory();
            if (!string.IsNullOrEmpty(directory))
            {
                string currentCandidate = Path.Combine(directory, platformFolder, libraryName);
                if (File.Exists(currentCandidate))
                    return currentCandidate;

                currentCandidate = Path.Combine(directory, libraryName);
                if (File.Exists(currentCandidate))
                    return currentCandidate;
            }

            // Any exception from the AppDomain lookups is swallowed. It only ends the search, and
            // the bare name is returned below.
            try
            {
                AppDomain domain = AppDomain.CurrentDomain;
                if (domain != null)
                {
                    // RelativeSearchPath may be null or empty, and then only BaseDirectory is
                    // tried.
                    directory = domain.RelativeSearchPath;
                    if (!string.IsNullOrEmpty(directory))
                    {
                        string searchCandidate = Path.Combine(directory, platformFolder, libraryName);
                        if (File.Exists(searchCandidate))
                            return searchCandidate;

                        searchCandidate = Path.Combine(directory, libraryName);
                        if (File.Exists(searchCandidate))
                            return searchCandidate;
                    }

                    string baseDirectory = domain.BaseDirectory;

                    if (!string.IsNullOrEmpty(baseDirectory))
                    {
                        string baseCandidate = Path.Combine(baseDirectory, platformFolder, libraryName);
                        if (File.Exists(baseCandidate))
                            return baseCandidate;

                        baseCandidate = Path.Combine(baseDirectory, libraryName);
                        if (File.Exists(baseCandidate))
                            return baseCandidate;
                    }
                }
            }
            catch { }

            // If nothing matched, the name with its extension is returned, leaving the search to
            // the platform loader.
            return libraryName;
        }

        internal static T GetFunction<T>(IntPtr handle, string symbol)
                where T : Delegate
        {
            // GetSymbol throws on an empty symbol name and on an unsupported platform, but returns
            // zero for a missing export.
            IntPtr address = GetSymbol(handle, symbol);

            // Zero means the export was not found, so it is reported with the symbol name rather
            // than turned into a delegate.
            if (address == IntPtr.Zero)
                throw new EntryPointNotFoundException(TextFileContext.CloneMenu(1088) + symbol + TextFileContext.CloneMenu(1135));
            // The delegate type T decides how arguments are marshalled. Its signature has to match
            // the native function, because the address alone carries no type.
            return
                Marshal.GetDelegateForFunctionPointer(address, typeof(T)) as T;
        }

        internal static IntPtr LoadLibrary(string fileName)
        {
            // Null or empty names are rejected before any native call is made.
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(TextFileContext.CloneMenu(1140));

            IntPtr handle;
            // Linux and Mac both open in lazy mode, so symbols are bound on first use rather than
            // at load time.
            if (PlatformFlags.IsWindows)
                handle = LibraryLoader.WindowsNative.LoadLibrary(fileName);
            else
            if (PlatformFlags.IsLinux)
                handle = LibraryLoader.LinuxNative.Open(fileName, true);
            else
            if (PlatformFlags.IsMac)
                handle = LibraryLoader.MacNative.Open(fileName, true);
            else
                throw new PlatformNotSupportedException(TextFileContext.CloneMenu(1163) + fileName + TextFileContext.CloneMenu(1135));

            // A zero handle is returned as it is. Only Load turns it into an exception.
            return handle;
        }

        internal static IntPtr GetSymbol(IntPtr handle, string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
                throw new ArgumentNullException(TextFileContext.CloneMenu(1270));

            IntPtr address;
            if (PlatformFlags.IsWindows)
                address = LibraryLoader.WindowsNative.GetProcAddress(handle, symbol);
            else
                if (PlatformFlags.IsLinux)
                    address = LibraryLoader.LinuxNative.Symbol(handle, symbol);
                else
                    if (PlatformFlags.IsMac)
                        address = LibraryLoader.MacNative.Symbol(handle, symbol);
                    else
                        throw new PlatformNotSupportedException(string.Format(TextFileContext.CloneMenu(1291), symbol, handle));
            return address;
        }

        internal static void Free(IntPtr handle)
        {
            // Zero is a no-op, so freeing the result of a failed load does nothing.
            if (handle == IntPtr.Zero) return;

            if (PlatformFlags.IsWindows)
                LibraryLoader.WindowsNative.FreeLibrary(handle);
            else
            if (PlatformFlags.IsLinux)
                LibraryLoader.LinuxNative.Close(handle);
            else
            if (PlatformFlags.IsMac)
                LibraryLoader.MacNative.Close(handle);
            else
                throw new PlatformNotSupportedException(string.Format(TextFileContext.CloneMenu(1441), handle));
        }

        /// <summary>Native API wrappers for Mac</summary>
        private static class MacNative
        {
            /// <summary>
            /// On macOS the dlopen family is exported from libSystem.
            /// </summary>
            const string LibraryName = "/usr/lib/libSystem.dylib"; // Dynamic support
            /// <summary>
            /// These are the standard dlopen mode values: 1 is RTLD_LAZY and 2 is RTLD_NOW.
            /// </summary>
            const int LazyMode = 1;
            const int NowMode = 2;

            [DllImport(LibraryName, EntryPoint = "dlopen")] public static extern IntPtr Open(string fileName, int mode);
            [DllImport(LibraryName, EntryPoint = "dlsym")] public static extern IntPtr Symbol(IntPtr handle, string symbol);
            [DllImport(LibraryName, EntryPoint = "dlclose")] public static extern void Close(IntPtr handle);

            /// <summary>
            /// The bool overload maps true to lazy binding and false to immediate binding.
            /// </summary>
            public static IntPtr Open(string fileName, bool lazy = true)
            {
                return Open(fileName, lazy ? LazyMode : NowMode);
            }
        }

        /// <summary>Native API wrappers for Linux</summary>
        private static class LinuxNative
        {
            /// <summary>
            /// The versioned name binds to the glibc dynamic-loading library.
            /// </summary>
            const string LibraryName = "libdl.so.2"; // Dynamic support
            const int LazyMode = 1;
            const int NowMode = 2;

            [DllImport(LibraryName, EntryPoint = "dlopen")] public static extern IntPtr Open(string fileName, int mode);
            [DllImport(LibraryName, EntryPoint = "dlsym")] public static extern IntPtr Symbol(IntPtr handle, string symbol);
            [DllImport(LibraryName, EntryPoint = "dlclose")] public static extern void Close(IntPtr handle);

            public static IntPtr Open(string fileName, bool lazy = true)
            {
                return Open(fileName, lazy ? LazyMode : NowMode);
            }
        }

        /// <summary>Native API wrappers for Windows</summary>
        private static class WindowsNative
        {
            const string LibraryName = "Kernel32.dll";

            /// <summary>
            /// CharSet.Ansi passes names as single-byte strings. SetLastError keeps the Win32 error
            /// available to Marshal.GetLastWin32Error after a failure.
            /// </summary>
            [DllImport(LibraryName, SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "LoadLibrary")] public static extern IntPtr LoadLibrary(string fileName);
            [DllImport(LibraryName, SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "GetProcAddress")] public static extern IntPtr GetProcAddress(IntPtr handle, string symbol);
            [DllImport(LibraryName, SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "FreeLibrary")] public static extern void FreeLibrary(IntPtr handle);
        }
    }
}

/*
 * Loads native libraries and resolves their exported functions on Windows, Linux and macOS,
 * sending each operation to kernel32 or to dlopen, dlsym and dlclose according to the SymbolSet
 * platform flags. The public LoadLibrary first has EnsureSuffix turn a bare name into a path by
 * appending the platform extension and probing deployment folders. It then passes that path to
 * LoadLibraryCore and throws if no handle comes back. The handle is later given to GetSymbol or
 * GetProcDelegate to bind functions, and to FreeLibrary to release it. The only shared state is
 * the extension string fixed once by the static constructor.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;


namespace Mivoza.Graphics.Win.Aurora
{
    internal static class PaneContext
    {
        /// <summary>
        /// Written only by the static constructor, so every call in the process sees the same
        /// value.
        /// </summary>
        private static readonly string s_extension;

        /// <summary>
        /// Windows is tested before macOS, and any platform that is neither falls through to the
        /// last value, which is therefore the one Linux gets; platforms other than these three
        /// still get a value here but fail later in LoadLibraryCore.
        /// </summary>
        static PaneContext()
        {
            if (SymbolSet.IsWindows)
            {
                s_extension = QueueStack.ListMethod(1560);
            }
            else if (SymbolSet.IsMac)
            {
                s_extension = QueueStack.ListMethod(1569);
            }
            else
            {
                s_extension = QueueStack.ListMethod(1582);
            }
        }

        public static string Extension
        {
            get { return s_extension; }
        }

        /// <summary>
        /// Loads a library and returns its handle, or throws an exception if the library cannot be loaded.
        /// </summary>
        /// <param name="libraryName">The library name.</param>
        /// <returns>The loaded library handle.</returns>
        /// <exception cref="DllNotFoundException">if the library cannot be loaded.</exception>
        public static IntPtr LoadLibrary<TAssemblyToken>(string libraryName)
        {
            // If no probed file exists, EnsureSuffix returns the name with the extension, which
            // leaves the search to the operating system loader.
            IntPtr handle = LoadLibraryCore(EnsureSuffix<TAssemblyToken>(libraryName));

            if (handle == IntPtr.Zero)
            {
                // The message uses the name the caller passed, not the path that was actually
                // tried.
                throw new DllNotFoundException(QueueStack.ListMethod(689) + libraryName + QueueStack.ListMethod(738));
            }

            return handle;
        }

        private static string EnsureSuffix<TAssemblyToken>(string libraryName)
        {
            // Names a per-architecture subfolder that is probed before the plain folder at each
            // location; 64-bit versus 32-bit is tested first, then ARM versus other, giving four
            // possible values.
            string platformSuffix =
                SymbolSet.Is64Bit
                    ? SymbolSet.IsArm ? QueueStack.ListMethod(1077) : QueueStack.ListMethod(1070)
                    : SymbolSet.IsArm ? QueueStack.ListMethod(1063) : QueueStack.ListMethod(1056);
            string result = libraryName;

            // Append extension if required
            if (!libraryName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
            {
                // The check ignores case, so a name that already ends in the extension in any
                // letter case is left unchanged; otherwise the extension is appended once.
                result += Extension;
            }

            // Search deployment locations, before deferring to system.

            // First probe parent assembly directory.
            string updatedLibName;
            // Assembly.Location can be empty, for example for an assembly loaded from a byte
            // array, so the emptiness test guards the probe of the folder holding the assembly
            // that defines TAssemblyToken.
            string loadedAssemblyDirectory = typeof(TAssemblyToken).Assembly.Location;
            if (!String.IsNullOrEmpty(loadedAssemblyDirectory))
            {
                loadedAssemblyDirectory = Path.GetDirectoryName(loadedAssemblyDirectory);

                // At each location the architecture subfolder comes before the folder itself: with
                // folder D the order is D/suffix/name, then D/name, and the first file that exists
                // is returned as a full path.
                updatedLibName = Path.Combine(loadedAssemblyDirectory, platformSuffix, result);
                if (File.Exists(updatedLibName))
                {
                    return updatedLibName;
                }

                updatedLibName = Path.Combine(loadedAssemblyDirectory, result);
                if (File.Exists(updatedLibName))
                {
                    return updatedLibName;
                }
            }

            // Failing that, probe current directory (using updated path names).
            string currentDirectory = Directory.GetCurrentDirectory();
            if (!String.IsNullOrEmpty(currentDirectory))
            {
                updatedLibName = Path.Combine(currentDirectory, platformSuffix, result);
                if (File.Exists(updatedLibName))
                {
                    return updatedLibName;
                }

                updatedLibName = Path.Combine(currentDirectory, result);
                if (File.Exists(updatedLibName))
                {
                    return updatedLibName;
                }
            }

            // Failing that, probe application base directory (using updated path names).
            try
            {
                // Any exception raised while reading AppDomain paths is swallowed by the empty
                // catch below, so a failure here only skips these locations rather than aborting
                // the load.
                AppDomain loadedDomain = AppDomain.CurrentDomain;
                if (loadedDomain != null)
                {
                    // First probe the RelativePath for the current AppDomain
                    string binFolder = loadedDomain.RelativeSearchPath;
                    // When RelativeSearchPath is null or empty, only BaseDirectory is probed.
                    if (!String.IsNullOrEmpty(binFolder))
                    {
                        updatedLibName = Path.Combine(binFolder, platformSuffix, result);
                        if (File.Exists(updatedLibName))
                        {
                            return updatedLibName;
                        }

                        updatedLibName = Path.Combine(binFolder, result);
                        if (File.Exists(updatedLibName))
                        {
                            return updatedLibName;
                        }
                    }

                    // Next probe the BaseDirectory for the current AppDomain
                    binFolder = loadedDomain.BaseDirectory;
                    if (!String.IsNullOrEmpty(binFolder))
                    {
                        updatedLibName = Path.Combine(binFolder, platformSuffix, result);
                        if (File.Exists(updatedLibName))
                        {
                            return updatedLibName;
                        }

                        updatedLibName = Path.Combine(binFolder, result);
                        if (File.Exists(updatedLibName))
                        {
                            return updatedLibName;
                        }
                    }
                }
            }
            catch
            {
            }

            // Failing that, default to standard resolver behavior, which will check
            // System32 if this is a Windows library, and otherwise check for a name- or path-qualified name.
            return result;
        }

        /// <summary>
        /// The delegate type must match the native signature, since nothing here checks it.
        /// </summary>
        internal static TFunctionDelegate GetProcDelegate<TFunctionDelegate>(IntPtr handle, string functionName)
            where TFunctionDelegate : Delegate
        {
            IntPtr symbol = GetSymbol(handle, functionName);
            if (symbol == IntPtr.Zero)
            {
                // A zero symbol becomes EntryPointNotFoundException here, whereas GetSymbol itself
                // returns the zero to its caller.
                throw new EntryPointNotFoundException(QueueStack.ListMethod(1088) + functionName + QueueStack.ListMethod(1135));
            }

            // GetDelegateForFunctionPointer returns Delegate, so the result is cast through object
            // to fit the generic type parameter.
            return (TFunctionDelegate)(object)Marshal.GetDelegateForFunctionPointer(symbol, typeof(TFunctionDelegate));
        }

        internal static IntPtr LoadLibraryCore(string libraryName)
        {
            // Null and empty names both raise ArgumentNullException before any native call.
            if (String.IsNullOrEmpty(libraryName))
            {
                throw new ArgumentNullException(QueueStack.ListMethod(1140));
            }

            IntPtr handle;

            // Each native loader reports failure as a zero handle rather than an exception;
            // LoadLibrary above turns that zero into DllNotFoundException.
            if (SymbolSet.IsWindows)
            {
                handle = WindowsNative.LoadLibrary(libraryName);
            }
            else if (SymbolSet.IsLinux)
            {
                // Linux and macOS load with lazyBinding set to true, which passes mode 1 to
                // dlopen.
                handle = LinuxNative.LoadLibrary(libraryName, true);
            }
            else if (SymbolSet.IsMac)
            {
                handle = MacNative.LoadLibrary(libraryName, true);
            }
            else
            {
                throw new PlatformNotSupportedException(QueueStack.ListMethod(1163) + libraryName + QueueStack.ListMethod(1135));
            }
            return handle;
        }

        internal static IntPtr GetSymbol(IntPtr handle, string symbolName)
        {
            // Only the name is validated; the handle is passed through unchecked.
            if (String.IsNullOrEmpty(symbolName))
            {
                throw new ArgumentNullException(QueueStack.ListMethod(1270));
            }

            IntPtr symbol;

            if (SymbolSet.IsWindows)
            {
                symbol = WindowsNative.GetProcAddress(handle, symbolName);
            }
            else if (SymbolSet.IsLinux)
            {
                symbol = LinuxNative.GetSymbol(handle, symbolName);
            }
            else if (SymbolSet.IsMac)
            {
                symbol = MacNative.GetSymbol(handle, symbolName);
            }
            else
            {
                throw new PlatformNotSupportedException(string.Format(QueueStack.ListMethod(1291), symbolName, handle));
            }
            return symbol;
        }

        internal static void FreeLibrary(IntPtr handle)
        {
            // A zero handle, such as one from a failed load, returns without touching the
            // platform, so release can be called on an unset handle.
            if (handle == IntPtr.Zero)
            {
                return;
            }

            if (SymbolSet.IsWindows)
            {
                WindowsNative.FreeLibrary(handle);
            }
            else if (SymbolSet.IsLinux)
            {
                LinuxNative.FreeLibrary(handle);
            }
            else if (SymbolSet.IsMac)
            {
                MacNative.FreeLibrary(handle);
            }
            else
            {
                // Unlike the zero-handle case, a non-zero handle on an unknown platform throws.
                throw new PlatformNotSupportedException(string.Format(QueueStack.ListMethod(1441), handle));
            }
        }

        private static class MacNative
        {
            /// <summary>
            /// dlopen, dlsym and dlclose are bound from this path on macOS, while the Linux class
            /// binds the same entry points from libDl.
            /// </summary>
            private const string libSystem = "/usr/lib/libSystem.dylib";

            private const int LazyBinding = 1;
            private const int ImmediateBinding = 2;

            [DllImport(libSystem, EntryPoint = "dlopen")]
            public static extern IntPtr LoadLibrary(string filename, int flags);

            [DllImport(libSystem, EntryPoint = "dlsym", CharSet = CharSet.Ansi)]
            public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

            [DllImport(libSystem, EntryPoint = "dlclose")]
            public static extern void FreeLibrary(IntPtr handle);

            /// <summary>
            /// Maps the bool to the integer mode passed to dlopen: true gives 1, false gives 2.
            /// </summary>
            public static IntPtr LoadLibrary(string filename, bool lazyBinding = true)
            {
                return LoadLibrary(filename, lazyBinding ? LazyBinding : ImmediateBinding);
            }
        }

        private static class LinuxNative
        {
            private const string libDl = "libdl.so.2";

            private const int LazyBinding = 1;
            private const int ImmediateBinding = 2;

            [DllImport(libDl, EntryPoint = "dlopen")]
            public static extern IntPtr LoadLibrary(string filename, int flags);

            [DllImport(libDl, EntryPoint = "dlsym", CharSet = CharSet.Ansi)]
            public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

            [DllImport(libDl, EntryPoint = "dlclose")]
            public static extern void FreeLibrary(IntPtr handle);

            public static IntPtr LoadLibrary(string filename, bool lazyBinding = true)
            {
                // Same mapping as the macOS wrapper: true gives mode 1, false gives 2.
                return LoadLibrary(filename, lazyBinding ? LazyBinding : ImmediateBinding);
            }
        }

        private static class WindowsNative
        {
            private const string kernel32 = "Kernel32.dll";

            /// <summary>
            /// SetLastError lets a caller read the Win32 error after a zero result through
            /// Marshal.GetLastWin32Error; nothing in this class reads it.
            /// </summary>
            [DllImport(kernel32, SetLastError = true, CharSet = CharSet.Ansi)]
            public static extern IntPtr LoadLibrary(string filename);

            [DllImport(kernel32, SetLastError = true, CharSet = CharSet.Ansi)]
            public static extern IntPtr GetProcAddress(IntPtr handle, string symbol);

            [DllImport(kernel32, SetLastError = true, CharSet = CharSet.Ansi)]
            public static extern void FreeLibrary(IntPtr handle);
        }
    }
}

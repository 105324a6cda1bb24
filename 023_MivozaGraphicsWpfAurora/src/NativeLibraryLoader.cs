/*
 * Loads native shared libraries, resolves their exported functions as managed delegates, and
 * releases them again, picking Win32 or dlopen-family calls from the flags in RuntimePlatform.
 * Load<T> builds a candidate path with FindLibraryPath<T>, which appends the platform extension
 * fixed once in the static constructor and probes several directories, then opens it through
 * LoadLibrary. GetFunction<T> looks up a symbol on that handle through GetSymbol and wraps the
 * address in a delegate. The caller owns each handle and releases it with Free once no delegate
 * taken from it is still in use.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class NativeLibraryLoader
    {
        #region Win32

        /// <summary>
        /// Kernel32 imports with ANSI string marshalling; SetLastError lets a caller read the Win32
        /// error through Marshal.GetLastWin32Error after a failed call.
        /// </summary>
        private static class WindowsNative
        {
            private const string kernel32 = "Kernel32.dll";

            [DllImport(kernel32, EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr LoadLibrary(string path);

            [DllImport(kernel32, EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr GetProcAddress(IntPtr library, string name);

            [DllImport(kernel32, EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern void FreeLibrary(IntPtr library);
        }

        #endregion

        #region Unix

        /// <summary>
        /// The dlopen, dlsym and dlclose imports for macOS, bound to libSystem by absolute path.
        /// </summary>
        private static class MacNative
        {
            private const string libSystem = "/usr/lib/libSystem.dylib";

            [DllImport(libSystem, EntryPoint = "dlopen")]
            public static extern IntPtr Open(string path, int mode);

            [DllImport(libSystem, EntryPoint = "dlsym")]
            public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

            [DllImport(libSystem, EntryPoint = "dlclose")]
            public static extern void Close(IntPtr handle);

            /// <summary>
            /// RTLD_LAZY defers symbol binding until first use, while RTLD_NOW binds everything at
            /// open time, so an unresolved symbol makes the open fail.
            /// </summary>
            const int RTLD_LAZY = 0x001;
            const int RTLD_NOW = 0x002;

            /// <summary>
            /// Maps the flag to a dlopen mode, with lazy binding by default.
            /// </summary>
            public static IntPtr Open(string path, bool lazy = true)
            {
                return Open(path, lazy ? RTLD_LAZY : RTLD_NOW);
            }

        }

        /// <summary>
        /// The same dlopen family as MacNative, imported from libdl.so.2 for Linux.
        /// </summary>
        private static class LinuxNative
        {
            private const string libdl = "libdl.so.2";

            [DllImport(libdl, EntryPoint = "dlopen")]
            public static extern IntPtr Open(string path, int mode);

            [DllImport(libdl, EntryPoint = "dlsym")]
            public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

            [DllImport(libdl, EntryPoint = "dlclose")]
            public static extern void Close(IntPtr handle);

            const int RTLD_LAZY = 0x001;
            const int RTLD_NOW = 0x002;

            public static IntPtr Open(string path, bool lazy = true)
            {
                return Open(path, lazy ? RTLD_LAZY : RTLD_NOW);
            }
        }

        #endregion


        /// <summary>
        /// Chosen once from the platform flags: Windows is checked before Mac, and any other
        /// platform gets the third value.
        /// </summary>
        private static readonly string Base;

        static NativeLibraryLoader()
        {
            if (RuntimePlatform.IsWindows)
            {
                Base = IteratorImage.Extension;
            }
            else if (RuntimePlatform.IsMac)
            {
                Base = KeyFramesTrack.Extension;
            }
            else
            {
                Base = Applied.Extension;
            }
        }

        /// <summary>
        /// FindLibraryPath appends this to any file name that does not already end with it.
        /// </summary>
        public static string Extension => Base;

        /// <summary>
        /// Returns a non-zero handle or throws DllNotFoundException. The message names the path the
        /// caller asked for, not the resolved one.
        /// </summary>
        public static IntPtr Load<T>(string path)
        {
            var handle = LoadLibrary(FindLibraryPath<T>(path));
            if (handle == IntPtr.Zero)
            {
                throw new DllNotFoundException(TypeProvider.DamaFactory + path + ConditionMode.ClosedAction);
            }
            return handle;
        }


        /// <summary>
        /// Probes four roots in order: the directory of T's assembly, the current working
        /// directory, the AppDomain relative search path and the AppDomain base directory. In each
        /// root it tries an architecture subfolder first and then the root itself, and the first
        /// file that exists wins.
        /// </summary>
        private static string FindLibraryPath<T>(string fileName)
        {
            string libraryName;
            // The subfolder depends on two flags, giving four cases: 64-bit ARM, other 64-bit,
            // 32-bit ARM and other 32-bit.
            libraryName = RuntimePlatform.Is64Bit ?
                RuntimePlatform.IsArm ? ActionInvoker.StringAssertionBinary64Bit : ActionInvoker.StringAssertionEventCall :
                RuntimePlatform.IsArm ? ActionInvoker.StringAssertionEventReceiver : ActionInvoker.ActionInvokerTest;

            var name = fileName;
            // A name that already ends in the extension, in any letter case, is kept as it is, so
            // the extension is never doubled.
            if (!fileName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
            {
                name += Extension;
            }

            // Location can be empty, for example for an assembly loaded from a byte array, and
            // then this root is skipped.
            var location = typeof(T).Assembly.Location;
            if (!string.IsNullOrEmpty(location))
            {
                location = Path.GetDirectoryName(location);

                var path = Path.Combine(location, libraryName, name);
                if (File.Exists(path))
                {
                    return path;
                }
                else
                {
                    path = Path.Combine(location, name);
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
            }

            location = Directory.GetCurrentDirectory();
            if (!string.IsNullOrEmpty(location))
            {
                var path = Path.Combine(location, libraryName, name);
                if (File.Exists(path))
                {
                    return path;
                }
                else
                {
                    path = Path.Combine(location, name);
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
            }

            // Any exception raised while reading AppDomain paths is swallowed, so probing falls
            // through to the bare-name return.
            try
            {
                var domain = AppDomain.CurrentDomain;
                if (domain != null)
                {
                    location = domain.RelativeSearchPath;
                    if (!string.IsNullOrEmpty(location))
                    {
                        var path = Path.Combine(location, libraryName, name);
                        if (File.Exists(path))
                        {
                            return path;
                        }
                        else
                        {
                            path = Path.Combine(location, name);
                            if (File.Exists(path))
                            {
                                return path;
                            }
                        }
                    }
                    location = domain.BaseDirectory;
                    if (!string.IsNullOrEmpty(location))
                    {
                        var path = Path.Combine(location, libraryName, name);
                        if (File.Exists(path))
                        {
                            return path;
                        }
                        else
                        {
                            path = Path.Combine(location, name);
                            if (File.Exists(path))
                            {
                                return path;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // If no file was found, the name with its extension but no directory is returned, and
            // the operating system loader applies its own search rules.
            return name;
        }

        /// <summary>
        /// Throws EntryPointNotFoundException when the symbol is absent. The delegate calls into
        /// native code, so it is only usable while the library stays loaded.
        /// </summary>
        internal static T GetFunction<T>(IntPtr handle, string name)
            where T : Delegate
        {
            var ptr = GetSymbol(handle, name);
            if (ptr == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(TypeProvider.SeriesFormatters + name + ConditionMode.ClosedAction);
            }
            return (T)(object)Marshal.GetDelegateForFunctionPointer(ptr, typeof(T));
        }


        /// <summary>
        /// Null and empty names both raise ArgumentNullException. A failed load returns IntPtr.Zero
        /// rather than throwing, and Load turns that zero into an exception. The Unix branches use
        /// lazy binding.
        /// </summary>
        internal static IntPtr LoadLibrary(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(TypeProvider.PessoaWeb);
            }

            IntPtr handle;
            if (RuntimePlatform.IsWindows)
            {
                handle = WindowsNative.LoadLibrary(fileName);
            }
            else if (RuntimePlatform.IsLinux)
            {
                handle = LinuxNative.Open(fileName, true);
            }
            else if (RuntimePlatform.IsMac)
            {
                handle = MacNative.Open(fileName, true);
            }
            else
            {
                throw new PlatformNotSupportedException($"{TypeProvider.unitType}{fileName}{ConditionMode.ClosedAction}");
            }

            return handle;
        }


        /// <summary>
        /// Returns IntPtr.Zero when the symbol is missing. GetFunction is the caller that turns
        /// this into an exception.
        /// </summary>
        internal static IntPtr GetSymbol(IntPtr handle, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(TypeProvider.PrincipalZip);
            }

            IntPtr ptr;
            if (RuntimePlatform.IsWindows)
            {
                ptr = WindowsNative.GetProcAddress(handle, name);
            }
            else if (RuntimePlatform.IsLinux)
            {
                ptr = LinuxNative.GetSymbol(handle, name);
            }
            else if (RuntimePlatform.IsMac)
            {
                ptr = MacNative.GetSymbol(handle, name);
            }
            else
            {
                throw new PlatformNotSupportedException(string.Format(TypeProvider.StylesheetMatcher, name, handle));
            }

            return ptr;
        }


        /// <summary>
        /// A zero handle returns at once, so a handle from a failed load can be passed here safely.
        /// On an unsupported platform this throws, with the handle shown in hex.
        /// </summary>
        internal static void Free(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return;
            }

            if (RuntimePlatform.IsWindows)
            {
                WindowsNative.FreeLibrary(handle);
            }
            else if (RuntimePlatform.IsLinux)
            {
                LinuxNative.Close(handle);
            }
            else if (RuntimePlatform.IsMac)
            {
                MacNative.Close(handle);
            }
            else
            {
                throw new PlatformNotSupportedException($"Library handle 0x{handle:x} could not be freed: operating system not supported.");
            }
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Locates and loads native helper libraries for the running platform and processor, and
    /// resolves their exported functions.
    /// </summary>
    internal static class BitmapSite
    {
        private static readonly string extension;

        static BitmapSite()
        {
            if (ContextLayout.IsWindows)
            {
                extension = TeltanexConverter.ShowStub(1560);
            }
            else if (ContextLayout.IsMac)
            {
                extension = TeltanexConverter.ShowStub(1569);
            }
            else
            {
                extension = TeltanexConverter.ShowStub(1582);
            }
        }

        public static string Extension
        {
            get { return extension; }
        }

        /// <summary>
        /// Throws DllNotFoundException instead of returning a zero handle.
        /// </summary>
        public static IntPtr ShowStub<T>(string libraryName)
        {
            IntPtr ptr = FindVector(ResolvePath<T>(libraryName));
            if (ptr == IntPtr.Zero)
            {
                throw new System.DllNotFoundException(TeltanexConverter.ShowStub(689) +
                                                      libraryName +
                                                      TeltanexConverter.ShowStub(738));
            }
            return ptr;
        }

        private static string ResolvePath<T>(string libraryName)
        {
            // Picks a subfolder by bitness and processor (ARM or not), so one deployment can ship
            // several native builds side by side.
            string subFolder = ContextLayout.Is64Bit ?
                ContextLayout.IsArm ? TeltanexConverter.ShowStub(1077) : TeltanexConverter.ShowStub(1070) :
                ContextLayout.IsArm ? TeltanexConverter.ShowStub(1063) : TeltanexConverter.ShowStub(1056);

            string fileName = libraryName;

            // The platform extension is appended only when it is missing, so the name may be
            // passed with or without it, in any case.
            if (!libraryName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
            {
                fileName += Extension;
            }

            // Search order: the folder of the assembly containing T, then the current directory,
            // then the AppDomain's relative search path, then its base directory. Each is tried
            // with the architecture subfolder first, then without it.
            string directory = typeof(T).Assembly.Location;
            // Location is empty for assemblies loaded from bytes, so that step is skipped.
            if (!String.IsNullOrEmpty(directory))
            {
                directory = System.IO.Path.GetDirectoryName(directory);
                string candidate = System.IO.Path.Combine(directory, subFolder, fileName);
                if (System.IO.File.Exists(candidate))
                {
                    return candidate;
                }

                candidate = System.IO.Path.Combine(directory, fileName);
                if (System.IO.File.Exists(candidate))
                {
                    return candidate;
                }
            }

            directory = System.IO.Directory.GetCurrentDirectory();
            if (!String.IsNullOrEmpty(directory))
            {
                string candidate = System.IO.Path.Combine(directory, subFolder, fileName);
                if (System.IO.File.Exists(candidate))
                {
                    return candidate;
                }

                candidate = System.IO.Path.Combine(directory, fileName);
                if (System.IO.File.Exists(candidate))
                {
                    return candidate;
                }
            }

            // AppDomain access may throw in restricted hosts. Failures fall through to the bare
            // name.
            try
            {
                AppDomain domain = AppDomain.CurrentDomain;
                if (domain != null)
                {
                    directory = domain.RelativeSearchPath;
                    if (!String.IsNullOrEmpty(directory))
                    {
                        string candidate = System.IO.Path.Combine(directory, subFolder, fileName);
                        if (System.IO.File.Exists(candidate))
                        {
                            return candidate;
                        }

                        candidate = System.IO.Path.Combine(directory, fileName);
                        if (System.IO.File.Exists(candidate))
                        {
                            return candidate;
                        }
                    }

                    directory = domain.BaseDirectory;
                    if (!String.IsNullOrEmpty(directory))
                    {
                        string candidate = System.IO.Path.Combine(directory, subFolder, fileName);
                        if (System.IO.File.Exists(candidate))
                        {
                            return candidate;
                        }

                        candidate = System.IO.Path.Combine(directory, fileName);
                        if (System.IO.File.Exists(candidate))
                        {
                            return candidate;
                        }
                    }
                }
            }
            catch
            {
            }

            // No candidate was found, so the bare file name is returned and the OS loader's own
            // search path decides.
            return fileName;
        }

        /// <summary>
        /// Throws EntryPointNotFoundException when the symbol is missing, so callers never get a
        /// delegate wrapping a null pointer.
        /// </summary>
        internal static T SortImage<T>(IntPtr library, string methodName) where T : Delegate
        {
            IntPtr function = OpenAssistant(library, methodName);
            if (function == IntPtr.Zero)
            {
                throw new System.EntryPointNotFoundException(TeltanexConverter.ShowStub(1088) + methodName + TeltanexConverter.ShowStub(1135));
            }
            return (T)(object)Marshal.GetDelegateForFunctionPointer(function, typeof(T));
        }

        internal static IntPtr FindVector(string libraryPath)
        {
            if (String.IsNullOrEmpty(libraryPath))
            {
                throw new System.ArgumentNullException(TeltanexConverter.ShowStub(1140));
            }

            if (ContextLayout.IsWindows)
            {
                return WindowsNative.LoadLibrary(libraryPath);
            }
            else if (ContextLayout.IsLinux)
            {
                // Opens with lazy binding, so unresolved symbols surface at first call rather than
                // at load.
                return LinuxNative.Open(libraryPath, true);
            }
            else if (ContextLayout.IsMac)
            {
                return MacNative.Open(libraryPath, true);
            }
            else
            {
                throw new System.PlatformNotSupportedException(TeltanexConverter.ShowStub(1163) +
                                                               libraryPath +
                                                               TeltanexConverter.ShowStub(1135));
            }
        }

        internal static IntPtr OpenAssistant(IntPtr library, string methodName)
        {
            if (String.IsNullOrEmpty(methodName))
            {
                throw new System.ArgumentNullException(TeltanexConverter.ShowStub(1270));
            }

            if (ContextLayout.IsWindows)
            {
                return WindowsNative.GetProcAddress(library, methodName);
            }
            else if (ContextLayout.IsLinux)
            {
                return LinuxNative.GetSymbol(library, methodName);
            }
            else if (ContextLayout.IsMac)
            {
                return MacNative.GetSymbol(library, methodName);
            }
            else
            {
                throw new System.PlatformNotSupportedException(String.Format(TeltanexConverter.ShowStub(1291), methodName, library));
            }
        }

        /// <summary>
        /// A zero handle is ignored, so releasing a library that failed to load is harmless.
        /// </summary>
        internal static void RegisterSymbol(IntPtr library)
        {
            if (library == IntPtr.Zero)
            {
                return;
            }

            if (ContextLayout.IsWindows)
            {
                WindowsNative.FreeLibrary(library);
            }
            else if (ContextLayout.IsLinux)
            {
                LinuxNative.Close(library);
            }
            else if (ContextLayout.IsMac)
            {
                MacNative.Close(library);
            }
            else
            {
                throw new System.PlatformNotSupportedException(String.Format(TeltanexConverter.ShowStub(1441), library));
            }
        }
        private static class MacNative
        {
            private const string LibraryName = "/usr/lib/libSystem.dylib";
            private const int RtldLazy = 0x0001;
            private const int RtldNow = 0x0002;

            [DllImport(LibraryName, EntryPoint = "dlopen")]
            public static extern IntPtr Open(string fileName, int flags);

            [DllImport(LibraryName, EntryPoint = "dlsym")]
            public static extern IntPtr GetSymbol(IntPtr library, string symbolName);

            [DllImport(LibraryName, EntryPoint = "dlclose")]
            public static extern void Close(IntPtr library);

            public static IntPtr Open(string fileName, bool lazy = true)
            {
                return Open(fileName, lazy ? RtldLazy : RtldNow);
            }
        }

        private static class LinuxNative
        {
            private const string LibraryName = "libdl.so.2";
            private const int RtldLazy = 0x0001;
            private const int RtldNow = 0x0002;

            [DllImport(LibraryName, EntryPoint = "dlopen")]
            public static extern IntPtr Open(string fileName, int flags);

            [DllImport(LibraryName, EntryPoint = "dlsym")]
            public static extern IntPtr GetSymbol(IntPtr library, string symbolName);

            [DllImport(LibraryName, EntryPoint = "dlclose")]
            public static extern void Close(IntPtr library);

            public static IntPtr Open(string fileName, bool lazy = true)
            {
                return Open(fileName, lazy ? RtldLazy : RtldNow);
            }
        }

        private static class WindowsNative
        {
            private const string LibraryName = "Kernel32.dll";

            [DllImport(LibraryName, EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr LoadLibrary(string fileName);

            [DllImport(LibraryName, EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr GetProcAddress(IntPtr library, string procName);

            [DllImport(LibraryName, EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern void FreeLibrary(IntPtr library);
        }
    }
}

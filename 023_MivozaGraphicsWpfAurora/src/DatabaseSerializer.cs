using System;
using System.IO;
using System.Runtime.InteropServices;


namespace Mivoza.Graphics.Wpf.Aurora
{
    internal static class DatabaseSerializer
    {
        private static class WindowsType
        {
            private const string KernelLibrary = "Kernel32.dll";

            [DllImport(KernelLibrary, EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr LoadLibrary(string fileName);

            [DllImport(KernelLibrary, EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern IntPtr GetProcAddress(IntPtr module, string procName);

            [DllImport(KernelLibrary, EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
            public static extern void FreeLibrary(IntPtr module);
        }


        private static readonly string extension;

        static DatabaseSerializer()
        {
            if (ActivatorDictionary.IsWindows)
            {
                extension = CommandLayout.SearchPackage(1560);
                return;
            }
            if (ActivatorDictionary.IsMac)
            {
                extension = CommandLayout.SearchPackage(1569);
                return;
            }
            extension = CommandLayout.SearchPackage(1582);
        }

        public static string Extension
        {
            get
            {
                return extension;
            }
        }

        public static IntPtr SearchPackage<T>(string libraryName)
        {
            IntPtr libraryHandle = ShowSymbol(FindLibraryPath<T>(libraryName));
            if (libraryHandle == IntPtr.Zero)
            {
                throw new DllNotFoundException(CommandLayout.SearchPackage(689) + libraryName + CommandLayout.SearchPackage(738));
            }

            return libraryHandle;
        }

        private static string FindLibraryPath<T>(string libraryName)
        {
            var dirTemplate = (ActivatorDictionary.Is64Bit ? (ActivatorDictionary.IsArm ? CommandLayout.SearchPackage(1077) : CommandLayout.SearchPackage(1070)) : (ActivatorDictionary.IsArm ? CommandLayout.SearchPackage(1063) : CommandLayout.SearchPackage(1056)));

            string fileName = libraryName;
            if (!libraryName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
            {
                fileName += Extension;
            }

            string location = typeof(T).Assembly.Location;
            if (!string.IsNullOrEmpty(location))
            {
                location = Path.GetDirectoryName(location);
                string path = Path.Combine(location, dirTemplate, fileName);
                if (File.Exists(path))
                {
                    return path;
                }

                path = Path.Combine(location, fileName);
                if (File.Exists(path))
                {
                    return path;
                }
            }

            location = Directory.GetCurrentDirectory();
            if (!string.IsNullOrEmpty(location))
            {
                var path = Path.Combine(location, dirTemplate, fileName);
                if (File.Exists(path))
                {
                    return path;
                }

                path = Path.Combine(location, fileName);
                if (File.Exists(path))
                {
                    return path;
                }
            }

#if (!Silverlight) && (!PocketPC) && (!WindowsPhone)
            try
            {

                var domain = AppDomain.CurrentDomain;
                if (domain != null)
                {
                    location = domain.RelativeSearchPath;
                    if (!string.IsNullOrEmpty(location))
                    {
                        var path = Path.Combine(location, dirTemplate, fileName);
                        if (File.Exists(path))
                        {
                            return path;
                        }

                        path = Path.Combine(location, fileName);
                        if (File.Exists(path))
                        {
                            return path;
                        }
                    }

                    location = domain.BaseDirectory;
                    if (!string.IsNullOrEmpty(location))
                    {
                        var path = Path.Combine(location, dirTemplate, fileName);
                        if (File.Exists(path))
                        {
                            return path;
                        }

                        path = Path.Combine(location, fileName);
                        if (File.Exists(path))
                        {
                            return path;
                        }
                    }
                }
            }
            catch
            {
            }
#endif

            return fileName;
        }

        internal static T OpenPackage<T>(IntPtr ptModule, string ptProc) where T : Delegate
        {
            IntPtr hrPtProc = CleanResource(ptModule, ptProc);
            if (hrPtProc == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(CommandLayout.SearchPackage(1088) + ptProc + CommandLayout.SearchPackage(1135));
            }

            return (T)Marshal.GetDelegateForFunctionPointer(hrPtProc, typeof(T));
        }

        internal static IntPtr ShowSymbol(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(CommandLayout.SearchPackage(1140));
            }
            IntPtr lib;
            if (ActivatorDictionary.IsWindows)
            {
                lib = DatabaseSerializer.WindowsType.LoadLibrary(fileName);
            }
            else if (ActivatorDictionary.IsLinux)
            {
                lib = LinuxType.DlOpen(fileName, true);
            }
            else
            {
                if (!ActivatorDictionary.IsMac)
                {
                    throw new PlatformNotSupportedException(CommandLayout.SearchPackage(1163) + fileName + CommandLayout.SearchPackage(1135));
                }
                lib = MacType.DlOpen(fileName, true);
            }
            return lib;
        }

        internal static IntPtr CleanResource(IntPtr lib, string procName)
        {
            if (string.IsNullOrEmpty(procName))
            {
                throw new ArgumentNullException(CommandLayout.SearchPackage(1270));
            }
            IntPtr proc;
            if (ActivatorDictionary.IsWindows)
            {
                proc = DatabaseSerializer.WindowsType.GetProcAddress(lib, procName);
            }
            else if (ActivatorDictionary.IsLinux)
            {
                proc = LinuxType.DlSym(lib, procName);
            }
            else
            {
                if (!ActivatorDictionary.IsMac)
                {
                    throw new PlatformNotSupportedException(string.Format(CommandLayout.SearchPackage(1291), procName, lib));
                }
                proc = MacType.DlSym(lib, procName);
            }
            return proc;
        }

        internal static void FreeConnection(IntPtr lib)
        {
            if (lib == IntPtr.Zero)
            {
                return;
            }
            if (ActivatorDictionary.IsWindows)
            {
                DatabaseSerializer.WindowsType.FreeLibrary(lib);
                return;
            }
            if (ActivatorDictionary.IsLinux)
            {
                LinuxType.DlClose(lib);
                return;
            }
            if (ActivatorDictionary.IsMac)
            {
                MacType.DlClose(lib);
                return;
            }
            throw new PlatformNotSupportedException(string.Format(CommandLayout.SearchPackage(1441), lib));
        }

        private static class MacType
        {
            private const string LibraryName = "/usr/lib/libSystem.dylib";
            private const int RtldLazy = 1;
            private const int RtldNow = 2;

            [DllImport(LibraryName, EntryPoint = "dlopen")]
            public static extern IntPtr DlOpen(string fileName, int flags);

            [DllImport(LibraryName, EntryPoint = "dlsym")]
            public static extern IntPtr DlSym(IntPtr handle, string symbol);

            [DllImport(LibraryName, EntryPoint = "dlclose")]
            public static extern void DlClose(IntPtr handle);

            public static IntPtr DlOpen(string path, bool lazy = true)
            {
                var fileName = path;
                var flags = (lazy ? 1 : 2); // RTLD_LAZY or RTLD_NOW
                return DlOpen(fileName, flags);
            }
        }

        private static class LinuxType
        {
            private const string LibraryName = "libdl.so.2";
            private const int RtldLazy = 1;
            private const int RtldNow = 2;

            [DllImport(LibraryName, EntryPoint = "dlopen")]
            public static extern IntPtr DlOpen(string fileName, int flags);

            [DllImport(LibraryName, EntryPoint = "dlsym")]
            public static extern IntPtr DlSym(IntPtr handle, string symbol);

            [DllImport(LibraryName, EntryPoint = "dlclose")]
            public static extern void DlClose(IntPtr handle);

            public static IntPtr DlOpen(string path, bool lazy = true)
            {
                var fileName = path;
                var flags = (lazy ? 1 : 2); // RTLD_LAZY or RTLD_NOW
                return DlOpen(fileName, flags);
            }
        }
    }
}

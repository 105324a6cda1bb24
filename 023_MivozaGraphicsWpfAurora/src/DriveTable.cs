/*
 * Finds a native library on disk, loads it and binds its exported functions to delegates, using
 * Kernel32 calls on Windows and dlopen-family calls on Linux and Mac. The static constructor picks
 * the platform's file extension once. ResolveXmlFile<T> builds the file name, searches a fixed
 * list of folders and loads the first match. EnableDrive then turns a named export into a
 * delegate, and FindXmlFile releases the handle. Delegates taken from a handle point into that
 * library, so they are only valid until FindXmlFile is called on it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Wpf.Aurora;

internal static class DriveTable
{
    /// <summary>
    /// Set once by the static constructor; the last branch covers every platform that is neither
    /// Windows nor Mac.
    /// </summary>
    private static readonly string extension;

    static DriveTable()
    {
        if (ConnectionOptions.IsWindows)
        {
            extension = ConditionInfo.ResolveXmlFile(1560);
        }
        else if (ConnectionOptions.IsMac)
        {
            extension = ConditionInfo.ResolveXmlFile(1569);
        }
        else
        {
            extension = ConditionInfo.ResolveXmlFile(1582);
        }
    }

    public static string Extension => extension;

    /// <summary>
    /// T is used only to find the assembly whose folder is searched first. A zero handle from the
    /// load becomes a DllNotFoundException naming the library, while an empty path or an
    /// unsupported platform throws earlier, inside NavigateTextFile.
    /// </summary>
    public static IntPtr ResolveXmlFile<T>(string libraryName)
    {
        IntPtr handle = NavigateTextFile(FindLibraryPath<T>(libraryName));
        if (handle == IntPtr.Zero)
            throw new DllNotFoundException(ConditionInfo.ResolveXmlFile(689) + libraryName + ConditionInfo.ResolveXmlFile(738));
        return handle;
    }

    /// <summary>
    /// Tries four base folders in order: the folder of T's assembly, the current directory, the
    /// AppDomain relative search path and the AppDomain base directory. In each, it checks the
    /// architecture subfolder before the folder itself, and the first existing file wins.
    /// </summary>
    private static string FindLibraryPath<T>(string libraryName)
    {
        // Four cases: 64-bit Arm, other 64-bit, 32-bit Arm and other 32-bit, each with its own
        // subfolder name.
        string archFolder = ConnectionOptions.Is64Bit
            ? ConnectionOptions.IsArm
                ? ConditionInfo.ResolveXmlFile(1077)
                : ConditionInfo.ResolveXmlFile(1070)
            : ConnectionOptions.IsArm
                ? ConditionInfo.ResolveXmlFile(1063)
                : ConditionInfo.ResolveXmlFile(1056);
        string fileName = libraryName;
        // The extension is added only when missing (ignoring case), so a name that already carries
        // it is not given it twice.
        if (!libraryName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
        {
            fileName += Extension;
        }

        // Location can be empty, for example for an assembly loaded from bytes; that case skips
        // straight to the current directory.
        string directory = typeof(T).Assembly.Location;
        if (!string.IsNullOrEmpty(directory))
        {
            directory = Path.GetDirectoryName(directory);
            
            string candidate = Path.Combine(directory, archFolder, fileName);
            if (File.Exists(candidate))
            {
                return candidate;
            }
            
            candidate = Path.Combine(directory, fileName);
            if (File.Exists(candidate))
            {
                return candidate;
            }
        }
        
        directory = Directory.GetCurrentDirectory();
        if (!string.IsNullOrEmpty(directory))
        {
            string candidate = Path.Combine(directory, archFolder, fileName);
            if (File.Exists(candidate))
            {
                return candidate;
            }
            
            candidate = Path.Combine(directory, fileName);
            if (File.Exists(candidate))
            {
                return candidate;
            }
        }
        
        // Errors while reading AppDomain paths are swallowed, so a failure here just moves on to
        // the bare-name fallback.
        try
        {
            AppDomain domain = AppDomain.CurrentDomain;
            if (domain != null)
            {
                directory = domain.RelativeSearchPath;
                if (!string.IsNullOrEmpty(directory))
                {
                    string candidate = Path.Combine(directory, archFolder, fileName);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }

                    candidate = Path.Combine(directory, fileName);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }
                }

                directory = domain.BaseDirectory;
                if (!string.IsNullOrEmpty(directory))
                {
                    string candidate = Path.Combine(directory, archFolder, fileName);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }

                    candidate = Path.Combine(directory, fileName);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
        }
        catch
        {
        }
        
        // When no candidate exists, only the file name is returned, leaving the search to the
        // operating system's own loader.
        return fileName;
    }

    /// <summary>
    /// T must match the native function's signature, because the pointer is wrapped as T as it
    /// stands. A missing export throws EntryPointNotFoundException instead of returning null.
    /// </summary>
    internal static T EnableDrive<T>(IntPtr libraryHandle, string functionName)
        where T : Delegate
    {
        IntPtr address = UnregisterDrive(libraryHandle, functionName);
        if (address == IntPtr.Zero)
            throw new EntryPointNotFoundException(ConditionInfo.ResolveXmlFile(1088) + functionName +
                                                  ConditionInfo.ResolveXmlFile(1135));
        return (T)Marshal.GetDelegateForFunctionPointer(address, typeof(T));
    }

    /// <summary>
    /// Loads with lazy binding on Linux and Mac. A failed load returns a zero handle instead of
    /// throwing, so the caller has to check it.
    /// </summary>
    internal static IntPtr NavigateTextFile(string libraryPath)
    {
        if (string.IsNullOrEmpty(libraryPath))
            throw new ArgumentNullException(ConditionInfo.ResolveXmlFile(1140));
        IntPtr handle;
        if (ConnectionOptions.IsWindows)
            handle = WindowsNative.LoadLibrary(libraryPath);
        else if (ConnectionOptions.IsLinux)
            handle = LinuxNative.Open(libraryPath, true);
        else if (ConnectionOptions.IsMac)
            handle = MacNative.Open(libraryPath, true);
        else
            throw new PlatformNotSupportedException(ConditionInfo.ResolveXmlFile(1163) + libraryPath +
                                                    ConditionInfo.ResolveXmlFile(1135));
        return handle;
    }

    /// <summary>
    /// A missing symbol gives a zero address here; only EnableDrive turns that into an exception.
    /// </summary>
    internal static IntPtr UnregisterDrive(IntPtr libraryHandle, string functionName)
    {
        if (string.IsNullOrEmpty(functionName))
            throw new ArgumentNullException(ConditionInfo.ResolveXmlFile(1270));
        IntPtr address;
        if (ConnectionOptions.IsWindows)
            address = WindowsNative.GetProcAddress(libraryHandle, functionName);
        else if (ConnectionOptions.IsLinux)
            address = LinuxNative.GetSymbol(libraryHandle, functionName);
        else if (ConnectionOptions.IsMac)
            address = MacNative.GetSymbol(libraryHandle, functionName);
        else
            throw new PlatformNotSupportedException(string.Format(ConditionInfo.ResolveXmlFile(1291), functionName, libraryHandle));
        return address;
    }

    /// <summary>
    /// A zero handle returns at once, so a handle from a failed load can be passed without harm to
    /// the call. A nonzero handle is released again every time this is called.
    /// </summary>
    internal static void FindXmlFile(IntPtr libraryHandle)
    {
        if (libraryHandle == IntPtr.Zero)
            return;
        if (ConnectionOptions.IsWindows)
            WindowsNative.FreeLibrary(libraryHandle);
        else if (ConnectionOptions.IsLinux)
            LinuxNative.Close(libraryHandle);
        else if (ConnectionOptions.IsMac)
            MacNative.Close(libraryHandle);
        else
            throw new PlatformNotSupportedException(string.Format(ConditionInfo.ResolveXmlFile(1441), libraryHandle));
    }

    /// <summary>
    /// Binds dlopen, dlsym and dlclose from the system library on Mac.
    /// </summary>
    private static class MacNative
    {
        private const string LibraryName = "/usr/lib/libSystem.dylib";

        private const int RtldLazy = 1;

        private const int RtldNow = 2;

        [DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlopen")]
        public static extern IntPtr Open(string fileName, int mode);

        [DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlsym")]
        public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

        [DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlclose")]
        public static extern void Close(IntPtr handle);

        /// <summary>
        /// Maps the bool onto the dlopen mode: 1 for lazy binding, 2 to bind every symbol at load
        /// time.
        /// </summary>
        public static IntPtr Open(string fileName, bool lazy = true)
        {
            int mode = lazy ? RtldLazy : RtldNow;
            return Open(fileName, mode);
        }
    }

    private static class LinuxNative
    {
        private const string LibraryName = "libdl.so.2";

        private const int RtldLazy = 1;

        private const int RtldNow = 2;

        [DllImport("libdl.so.2", EntryPoint = "dlopen")]
        public static extern IntPtr Open(string fileName, int mode);

        [DllImport("libdl.so.2", EntryPoint = "dlsym")]
        public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

        [DllImport("libdl.so.2", EntryPoint = "dlclose")]
        public static extern void Close(IntPtr handle);

        /// <summary>
        /// Uses the same literals as RtldLazy and RtldNow, so the mode values match the Mac
        /// version.
        /// </summary>
        public static IntPtr Open(string fileName, bool lazy = true)
        {
            int mode = lazy ? 1 : 2;
            return Open(fileName, mode);
        }
    }

    /// <summary>
    /// Windows counterparts, with strings passed as ANSI; LoadLibrary takes no lazy or immediate
    /// mode.
    /// </summary>
    private static class WindowsNative
    {
        private const string LibraryName = "Kernel32.dll";

        [DllImport("Kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string fileName);

        [DllImport("Kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr handle, string procName);

        [DllImport("Kernel32.dll", EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern void FreeLibrary(IntPtr handle);
    }
}

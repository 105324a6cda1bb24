#if !MIVOZA_UWP
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora
{
  /// <summary>
  /// Provides helper methods for working with native libraries.
  /// </summary>
  internal static class NetworkDesigner
  {
    /// <summary>
    /// Stores native library extension.
    /// </summary>
    private static readonly string extension;

    /// <summary>
    /// Static constructor of the <see cref="T:NetworkDesigner" /> class.
    /// </summary>
    static NetworkDesigner()
    {
      if (OutlineInfo.IsWindows)
      {
        extension = CommanselneNoer.OpenBookmark(1560);
      }
      else if (OutlineInfo.IsMac)
      {
        extension = CommanselneNoer.OpenBookmark(1569);
      }
      else
      {
        extension = CommanselneNoer.OpenBookmark(1582);
      }
    }

    /// <summary>Gets native library extension.</summary>
    /// <value>String that represents native library extension.</value>
    /// <remarks>The value of the property depends on the current platform on which the application is running.</remarks>
    public static string Extension
    {
      get
      {
        return extension;
      }
    }

    /// <summary>
    /// Loads specified library and returns handle for that library.
    /// </summary>
    /// <typeparam name="T">Type that belongs to the library.</typeparam>
    /// <param name="libraryName">The name for unmanaged library.</param>
    /// <returns>A pointer to module instance, or NULL.</returns>
    public static IntPtr OpenBookmark<T>(string libraryName)
    {
      IntPtr libraryHandle = ViewMethod(FindLibraryPath<T>(libraryName));
      if (libraryHandle == IntPtr.Zero)
      {
        throw new System.DllNotFoundException(CommanselneNoer.OpenBookmark(689) + libraryName + CommanselneNoer.OpenBookmark(738));
      }
      return libraryHandle;
    }

    private static string FindLibraryPath<T>(string libraryName)
    {
      string platformFolder = OutlineInfo.Is64Bit ? (OutlineInfo.IsArm ? CommanselneNoer.OpenBookmark(1077) : CommanselneNoer.OpenBookmark(1070)) : (OutlineInfo.IsArm ? CommanselneNoer.OpenBookmark(1063) : CommanselneNoer.OpenBookmark(1056));
      string fileName = libraryName;
      if (!libraryName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
      {
        fileName += Extension;
      }

      string directory = typeof(T).Assembly.Location;
      if (!string.IsNullOrEmpty(directory))
      {
        directory = Path.GetDirectoryName(directory);
        string candidate = Path.Combine(directory, platformFolder, fileName);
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
        string candidate = Path.Combine(directory, platformFolder, fileName);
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

      try
      {
        var domain = AppDomain.CurrentDomain;
        if (domain != null)
        {
          directory = domain.RelativeSearchPath;
          if (!string.IsNullOrEmpty(directory))
          {
            string candidate = Path.Combine(directory, platformFolder, fileName);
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
            string candidate = Path.Combine(directory, platformFolder, fileName);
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
      return fileName;
    }

    /// <summary>
    /// Retrieves the address of an exported function or variable from the specified module.
    /// </summary>
    /// <typeparam name="TFunction">Function delegate type.</typeparam>
    /// <param name="libraryHandle">The module handle.</param>
    /// <param name="functionName">The function or variable name.</param>
    /// <returns>If the function succeeds, the return value is the address of the exported function or variable. If the function fails, the return value is NULL.</returns>
    internal static TFunction OrderOptions<TFunction>(IntPtr libraryHandle, string functionName) where TFunction : System.Delegate
    {
      IntPtr functionAddress = JoinTemplate(libraryHandle, functionName);
      if (functionAddress == IntPtr.Zero)
      {
        throw new System.EntryPointNotFoundException(CommanselneNoer.OpenBookmark(1088) + functionName + CommanselneNoer.OpenBookmark(1135));
      }
      return (TFunction)(object)Marshal.GetDelegateForFunctionPointer(functionAddress, typeof(TFunction));
    }

    internal static IntPtr ViewMethod(string libraryPath)
    {
      if (string.IsNullOrEmpty(libraryPath))
      {
        throw new System.ArgumentNullException(CommanselneNoer.OpenBookmark(1140));
      }

      IntPtr libraryHandle;

      if (OutlineInfo.IsWindows)
      {
        libraryHandle = NetworkDesigner.WindowsLibrary.LoadLibrary(libraryPath);
      }
      else if (OutlineInfo.IsLinux)
      {
        libraryHandle = NetworkDesigner.LinuxLibrary.Open(libraryPath, true);
      }
      else if (OutlineInfo.IsMac)
      {
        libraryHandle = NetworkDesigner.MacLibrary.Open(libraryPath, true);
      }
      else
      {
        throw new System.PlatformNotSupportedException(CommanselneNoer.OpenBookmark(1163) + libraryPath + CommanselneNoer.OpenBookmark(1135));
      }
      return libraryHandle;
    }

    internal static IntPtr JoinTemplate(IntPtr libraryHandle, string functionName)
    {
      if (string.IsNullOrEmpty(functionName))
      {
        throw new ArgumentNullException(CommanselneNoer.OpenBookmark(1270));
      }

      IntPtr functionAddress;

      if (OutlineInfo.IsWindows)
      {
        functionAddress = NetworkDesigner.WindowsLibrary.GetProcAddress(libraryHandle, functionName);
      }
      else if (OutlineInfo.IsLinux)
      {
        functionAddress = NetworkDesigner.LinuxLibrary.GetSymbol(libraryHandle, functionName);
      }
      else if (OutlineInfo.IsMac)
      {
        functionAddress = NetworkDesigner.MacLibrary.GetSymbol(libraryHandle, functionName);
      }
      else
      {
        throw new System.PlatformNotSupportedException(string.Format(CommanselneNoer.OpenBookmark(1291), functionName, libraryHandle));
      }
      return functionAddress;
    }

    internal static void RegisterImage(IntPtr libraryHandle)
    {
      if (libraryHandle == IntPtr.Zero)
      {
        return;
      }

      if (OutlineInfo.IsWindows)
      {
        NetworkDesigner.WindowsLibrary.FreeLibrary(libraryHandle);
        return;
      }

      if (OutlineInfo.IsLinux)
      {
        NetworkDesigner.LinuxLibrary.Close(libraryHandle);
        return;
      }

      if (OutlineInfo.IsMac)
      {
        NetworkDesigner.MacLibrary.Close(libraryHandle);
        return;
      }

      throw new System.PlatformNotSupportedException(string.Format(CommanselneNoer.OpenBookmark(1441), libraryHandle));
    }

    private static class MacLibrary
    {
      const string LibraryName = "/usr/lib/libSystem.dylib";

      const int RtldLazy = 1; // RTLD_LAZY
      const int RtldNow = 2; // RTLD_NOW

      [DllImport(LibraryName, EntryPoint = "dlopen")]
      public static extern IntPtr Open(string fileName, int flags);

      [DllImport(LibraryName, EntryPoint = "dlsym")]
      public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

      [DllImport(LibraryName, EntryPoint = "dlclose")]
      public static extern void Close(IntPtr handle);

      public static IntPtr Open(string fileName, bool lazy = true)
      {
        return Open(fileName, lazy ? RtldLazy : RtldNow);
      }
    }

    private static class LinuxLibrary
    {
      const string LibraryName = "libdl.so.2";

      const int RtldLazy = 1; // RTLD_LAZY
      const int RtldNow = 2; // RTLD_NOW

      [DllImport(LibraryName, EntryPoint = "dlopen")]
      public static extern IntPtr Open(string fileName, int flags);

      [DllImport(LibraryName, EntryPoint = "dlsym")]
      public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

      [DllImport(LibraryName, EntryPoint = "dlclose")]
      public static extern void Close(IntPtr handle);

      public static IntPtr Open(string fileName, bool lazy = true)
      {
        return Open(fileName, lazy ? RtldLazy : RtldNow);
      }
    }

    private static class WindowsLibrary
    {
      private const string LibraryName = "Kernel32.dll";

      [DllImport(LibraryName, EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
      public static extern IntPtr LoadLibrary(string fileName);

      [DllImport(LibraryName, EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
      public static extern IntPtr GetProcAddress(IntPtr module, string procName);

      [DllImport(LibraryName, EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
      public static extern void FreeLibrary(IntPtr module);
    }
  }
}
#endif

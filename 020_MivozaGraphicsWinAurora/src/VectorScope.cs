/*
 * Finds and loads native shared libraries and turns their exported symbols into managed delegates.
 * It dispatches to LoadLibrary, GetProcAddress and FreeLibrary on Windows, and to dlopen, dlsym
 * and dlclose on Linux and macOS, choosing by PartitionAttribute flags. Callers get a handle from
 * OrderCondition<T>, resolve functions with SplitRegistry against that handle, and release it with
 * DetachProcess. The library file extension is picked once per process in the static constructor,
 * and path searching appends it to bare names.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Mivoza.Graphics.Win.Aurora;

internal static class VectorScope
{
	private static class MacNative
	{
		private const string LibraryName = "/usr/lib/libSystem.dylib";

		private const int RtldLazy = 1;

		private const int RtldNow = 2;

		[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlopen")]
		public static extern nint Open(string fileName, int mode);

		[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlsym")]
		public static extern nint Symbol(nint handle, string symbolName);

		[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlclose")]
		public static extern void Close(nint handle);

		/// <summary>
		/// The mode values are the dlopen RTLD_LAZY and RTLD_NOW flags. Callers that pass no
		/// argument, such as SearchAspect, get lazy binding, so symbols are resolved on first use.
		/// </summary>
		public static nint Open(string fileName, bool lazy = true)
		{
			return Open(fileName, lazy ? 1 : 2);
		}
	}

	private static class LinuxNative
	{
		private const string LibraryName = "libdl.so.2";

		private const int RtldLazy = 1;

		private const int RtldNow = 2;

		[DllImport("libdl.so.2", EntryPoint = "dlopen")]
		public static extern nint Open(string fileName, int mode);

		[DllImport("libdl.so.2", EntryPoint = "dlsym")]
		public static extern nint Symbol(nint handle, string symbolName);

		[DllImport("libdl.so.2", EntryPoint = "dlclose")]
		public static extern void Close(nint handle);

		/// <summary>
		/// Same lazy-by-default mapping as the macOS variant, bound through libdl.
		/// </summary>
		public static nint Open(string fileName, bool lazy = true)
		{
			return Open(fileName, lazy ? 1 : 2);
		}
	}

	private static class WindowsNative
	{
		private const string LibraryName = "Kernel32.dll";

		/// <summary>
		/// SetLastError lets a zero result be followed by Marshal.GetLastWin32Error to read the
		/// failure code.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern nint LoadLibrary(string fileName);

		[DllImport("Kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern nint GetProcAddress(nint handle, string symbolName);

		[DllImport("Kernel32.dll", EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
		public static extern void FreeLibrary(nint handle);
	}

	private static readonly string libraryExtension;

	public static string Extension => libraryExtension;

	/// <summary>
	/// Windows, macOS and everything else each get their own extension string. Anything that is
	/// neither Windows nor macOS takes the last branch.
	/// </summary>
	static VectorScope()
	{
		if (PartitionAttribute.IsWindows)
		{
			libraryExtension = DomainAttribute.OrderCondition(1560);
		}
		else if (PartitionAttribute.IsMac)
		{
			libraryExtension = DomainAttribute.OrderCondition(1569);
		}
		else
		{
			libraryExtension = DomainAttribute.OrderCondition(1582);
		}
	}

	/// <summary>
	/// The type argument only picks which assembly's folder is searched first. A zero handle
	/// becomes DllNotFoundException naming the requested library.
	/// </summary>
	public static nint OrderCondition<T>(string libraryName)
	{
		nint handle = SearchAspect(FindLibraryPath<T>(libraryName));
		if (handle == System.IntPtr.Zero)
		{
			throw new DllNotFoundException(DomainAttribute.OrderCondition(689) + libraryName + DomainAttribute.OrderCondition(738));
		}
		return handle;
	}

	private static string FindLibraryPath<T>(string libraryName)
	{
		// The subfolder depends on two flags, 64-bit and ARM, giving four possible folders.
		string platformFolder = ((!PartitionAttribute.Is64Bit) ? (PartitionAttribute.IsArm ? DomainAttribute.OrderCondition(1063) : DomainAttribute.OrderCondition(1056)) : (PartitionAttribute.IsArm ? DomainAttribute.OrderCondition(1077) : DomainAttribute.OrderCondition(1070)));
		string fileName = libraryName;
		// The extension is appended only when missing, compared case-insensitively, so both "name"
		// and "name" plus the extension resolve to the same file.
		if (!libraryName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
		{
			fileName += Extension;
		}
		// Search order is the folder of T's assembly, then the current directory, then the
		// AppDomain's relative search path, then its base directory. Each place tries the platform
		// subfolder before the folder itself. The first file that exists wins.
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
			AppDomain currentDomain = AppDomain.CurrentDomain;
			if (currentDomain != null)
			{
				directory = currentDomain.RelativeSearchPath;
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
				directory = currentDomain.BaseDirectory;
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
		// If no candidate exists, the bare file name is returned, so the operating system loader
		// applies its own search rules.
		return fileName;
	}

	/// <summary>
	/// T must be a non-generic delegate type whose signature matches the native export.
	/// Marshal.GetDelegateForFunctionPointer rejects generic delegates.
	/// </summary>
	internal static T SplitRegistry<T>(nint handle, string symbolName) where T : Delegate
	{
		nint address = HideSymbol(handle, symbolName);
		if (address == System.IntPtr.Zero)
		{
			throw new EntryPointNotFoundException(DomainAttribute.OrderCondition(1088) + symbolName + DomainAttribute.OrderCondition(1135));
		}
		return (T)(object)Marshal.GetDelegateForFunctionPointer(address, typeof(T));
	}

	/// <summary>
	/// A zero return means loading failed. No exception is raised here, which is why
	/// OrderCondition&lt;T&gt; checks the result.
	/// </summary>
	internal static nint SearchAspect(string libraryPath)
	{
		if (string.IsNullOrEmpty(libraryPath))
		{
			throw new ArgumentNullException(DomainAttribute.OrderCondition(1140));
		}
		nint result;
		if (PartitionAttribute.IsWindows)
		{
			result = WindowsNative.LoadLibrary(libraryPath);
		}
		else if (PartitionAttribute.IsLinux)
		{
			result = LinuxNative.Open(libraryPath);
		}
		else
		{
			if (!PartitionAttribute.IsMac)
			{
				throw new PlatformNotSupportedException(DomainAttribute.OrderCondition(1163) + libraryPath + DomainAttribute.OrderCondition(1135));
			}
			result = MacNative.Open(libraryPath);
		}
		return result;
	}

	/// <summary>
	/// Returns zero when the symbol is absent. SplitRegistry turns that into
	/// EntryPointNotFoundException.
	/// </summary>
	internal static nint HideSymbol(nint handle, string symbolName)
	{
		if (string.IsNullOrEmpty(symbolName))
		{
			throw new ArgumentNullException(DomainAttribute.OrderCondition(1270));
		}
		nint result;
		if (PartitionAttribute.IsWindows)
		{
			result = WindowsNative.GetProcAddress(handle, symbolName);
		}
		else if (PartitionAttribute.IsLinux)
		{
			result = LinuxNative.Symbol(handle, symbolName);
		}
		else
		{
			if (!PartitionAttribute.IsMac)
			{
				throw new PlatformNotSupportedException(string.Format(DomainAttribute.OrderCondition(1291), symbolName, handle));
			}
			result = MacNative.Symbol(handle, symbolName);
		}
		return result;
	}

	/// <summary>
	/// A zero handle is ignored, so releasing a handle that never loaded is allowed.
	/// </summary>
	internal static void DetachProcess(nint handle)
	{
		if (!(handle == System.IntPtr.Zero))
		{
			if (PartitionAttribute.IsWindows)
			{
				WindowsNative.FreeLibrary(handle);
			}
			else if (PartitionAttribute.IsLinux)
			{
				LinuxNative.Close(handle);
			}
			else
			{
				if (!PartitionAttribute.IsMac)
				{
					throw new PlatformNotSupportedException(string.Format(DomainAttribute.OrderCondition(1441), handle));
				}
				MacNative.Close(handle);
			}
		}
	}
}

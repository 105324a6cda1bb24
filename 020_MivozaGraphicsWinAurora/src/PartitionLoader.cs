/*
 * Loads native libraries at runtime and binds their exported functions to delegates, choosing the
 * loader API from the flags in DirectoryAttribute. UpdateGroup<T> resolves a name to a file path
 * through ResolveLibraryPath, loads it, and throws DllNotFoundException on a zero handle.
 * CheckStub looks up a symbol in that handle and wraps it as a delegate, and JoinSelection
 * releases the handle. A handle must stay loaded while delegates obtained from it are in use. The
 * nested classes wrap the Windows kernel loader and the dlopen family of functions.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Mivoza.Graphics.Win.Aurora
{

	internal static class PartitionLoader
	{
		/// <summary>
		/// Chosen once by the static constructor according to the platform flags;
		/// ResolveLibraryPath appends it to names that lack it.
		/// </summary>
		private static readonly string extension;

		static PartitionLoader()
		{

		    if (DirectoryAttribute.IsWindows)
		    {
				extension = XmlFileToken.UpdateGroup(1560);
		    }
		    else if (DirectoryAttribute.IsMac)
		    {
				extension = XmlFileToken.UpdateGroup(1569);
		    }
		    else
		    {
				extension = XmlFileToken.UpdateGroup(1582);
		    }
		}

		public static string Extension
		{
			get
			{
				return extension;
			}
		}

		/// <summary>
		/// T only selects the assembly whose folder is searched first; a zero handle from the
		/// loader becomes an exception here rather than being returned.
		/// </summary>
		public static IntPtr UpdateGroup<T>(string libraryName)
		{
			IntPtr d = UnregisterDirectory(ResolveLibraryPath<T>(libraryName));
			if (d == IntPtr.Zero)
			{
                throw new DllNotFoundException(XmlFileToken.UpdateGroup(689) + libraryName + XmlFileToken.UpdateGroup(738));
			}
			return d;
		}

		/// <summary>
		/// Search order is the folder of T's assembly, the current directory, the AppDomain
		/// RelativeSearchPath, then BaseDirectory. Each location tries the architecture subfolder
		/// before its root, and the first existing file wins.
		/// </summary>
		private static string ResolveLibraryPath<T>(string libraryName)
		{
			// Picks one of four subfolder names from the 64-bit and ARM flags.
			string prepare = DirectoryAttribute.Is64Bit ? (DirectoryAttribute.IsArm ? XmlFileToken.UpdateGroup(1077) : XmlFileToken.UpdateGroup(1070)) : (DirectoryAttribute.IsArm ? XmlFileToken.UpdateGroup(1063) : XmlFileToken.UpdateGroup(1056));
			string programName = libraryName;
			// The case-insensitive suffix check keeps the extension from being doubled: "foo"
			// becomes "foo" plus Extension, while a name already ending in it is kept unchanged.
			if (!(libraryName.EndsWith(Extension, StringComparison.OrdinalIgnoreCase)))
			{
				programName = (programName + Extension);
			}
			// Location is an empty string for assemblies loaded from bytes, so that case skips
			// straight to the current directory.
			string dir = typeof(T).Assembly.Location;
			if (!(String.IsNullOrEmpty(dir)))
			{
				dir = Path.GetDirectoryName(dir);
				string path = Path.Combine(dir, prepare, programName);
				if (File.Exists(path))
				{
					return path;
				}
				path = Path.Combine(dir, programName);
				if (File.Exists(path))
				{
					return path;
				}
			}
			dir = Directory.GetCurrentDirectory();
			if (!(String.IsNullOrEmpty(dir)))
			{
				string path = Path.Combine(dir, prepare, programName);
				if (File.Exists(path))
				{
					return path;
				}
				path = Path.Combine(dir, programName);
				if (File.Exists(path))
				{
					return path;
				}
			}
			// Any exception while reading AppDomain paths is swallowed, so the search falls
			// through to the bare name.
			try
			{
				AppDomain current = AppDomain.CurrentDomain;
				if ((current != null))
				{
					dir = current.RelativeSearchPath;
					if (!(String.IsNullOrEmpty(dir)))
					{
						string path = Path.Combine(dir, prepare, programName);
						if (File.Exists(path))
						{
							return path;
						}
						path = Path.Combine(dir, programName);
						if (File.Exists(path))
						{
							return path;
						}
					}
					dir = current.BaseDirectory;
					if (!(String.IsNullOrEmpty(dir)))
					{
						string path = Path.Combine(dir, prepare, programName);
						if (File.Exists(path))
						{
							return path;
						}
						path = Path.Combine(dir, programName);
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
			// No file was found, so the unqualified name is returned and the operating system
			// loader searches its own paths.
			return programName;
		}

		internal static TDelegate CheckStub<TDelegate>(IntPtr library, string functionName) where TDelegate : System.Delegate
		{
			IntPtr b = TogglePage(library, functionName);
			if (b == IntPtr.Zero)
			{
				throw new EntryPointNotFoundException(XmlFileToken.UpdateGroup(1088) + functionName + XmlFileToken.UpdateGroup(1135));
			}
			// GetDelegateForFunctionPointer returns Delegate, so the result is cast through object
			// to reach the generic TDelegate.
			return ((TDelegate)(object)(Marshal.GetDelegateForFunctionPointer(b, typeof(TDelegate))));
		}

		/// <summary>
		/// Rejects a null or empty name before loading; a failed load returns IntPtr.Zero rather
		/// than throwing, which UpdateGroup checks.
		/// </summary>
		internal static IntPtr UnregisterDirectory(string fileName)
		{
			if (String.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException(XmlFileToken.UpdateGroup(1140));
			}
			IntPtr a;
		    if (DirectoryAttribute.IsWindows)
		    {
				a = WindowsKey.LoadLibrary(fileName);
		    }
		    else if (DirectoryAttribute.IsLinux)
		    {
				a = UnixKey.Open(fileName, true);
		    }
		    else if (DirectoryAttribute.IsMac)
		    {
				a = MacKey.Open(fileName, true);
		    }
		    else
		    {
				throw new PlatformNotSupportedException(XmlFileToken.UpdateGroup(1163) + fileName + XmlFileToken.UpdateGroup(1135));
		    }
		    return a;
		}

		/// <summary>
		/// Returns IntPtr.Zero for a missing symbol without throwing; CheckStub turns that into
		/// EntryPointNotFoundException.
		/// </summary>
		internal static IntPtr TogglePage(IntPtr library, string functionName)
		{
			if (String.IsNullOrEmpty(functionName))
			{
				throw new ArgumentNullException(XmlFileToken.UpdateGroup(1270));
			}
			IntPtr a;
		    if (DirectoryAttribute.IsWindows)
		    {
				a = WindowsKey.GetProcAddress(library, functionName);
		    }
		    else if (DirectoryAttribute.IsLinux)
		    {
				a = UnixKey.GetSymbol(library, functionName);
		    }
		    else if (DirectoryAttribute.IsMac)
		    {
				a = MacKey.GetSymbol(library, functionName);
		    }
		    else
		    {
				throw new PlatformNotSupportedException(string.Format(XmlFileToken.UpdateGroup(1291), functionName, library));
		    }
		    return a;
		}

		/// <summary>
		/// A zero handle returns at once, so this can be called with a handle from a load that
		/// failed.
		/// </summary>
		internal static void JoinSelection(IntPtr handle)
		{
			if (handle == IntPtr.Zero)
			{
				return;
			}
		    if (DirectoryAttribute.IsWindows)
		    {
				WindowsKey.FreeLibrary(handle);
		    }
		    else if (DirectoryAttribute.IsLinux)
		    {
				UnixKey.Close(handle);
		    }
		    else if (DirectoryAttribute.IsMac)
		    {
				MacKey.Close(handle);
		    }
		    else
		    {
				throw new PlatformNotSupportedException(string.Format(XmlFileToken.UpdateGroup(1441), handle));
		    }
		}

		/// <summary>
		/// MacKey and UnixKey bind the same dlopen, dlsym and dlclose entry points from different
		/// system libraries.
		/// </summary>
		private static class MacKey
		{
			private const string LibraryName = "/usr/lib/libSystem.dylib";

			private const int RtldLazy = 1;

			private const int RtldNow = 2;

			[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlopen")]
			public static extern IntPtr Open(string fileName, int flags);

			[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlsym")]
			public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

			[DllImport("/usr/lib/libSystem.dylib", EntryPoint = "dlclose")]
			public static extern void Close(IntPtr handle);

			/// <summary>
			/// Maps lazy to RtldLazy (1) and false to RtldNow (2) before calling the native dlopen
			/// overload.
			/// </summary>
			public static IntPtr Open(string fileName, bool lazy = true)
			{
				return Open(fileName, lazy ? RtldLazy : RtldNow);
			}

		}

		private static class UnixKey
		{
			private const string LibraryName = "libdl.so.2";

			private const int RtldLazy = 1;

			private const int RtldNow = 2;

			[DllImport("libdl.so.2", EntryPoint = "dlopen")]
			public static extern IntPtr Open(string fileName, int flags);

			[DllImport("libdl.so.2", EntryPoint = "dlsym")]
			public static extern IntPtr GetSymbol(IntPtr handle, string symbol);

			[DllImport("libdl.so.2", EntryPoint = "dlclose")]
			public static extern void Close(IntPtr handle);

			public static IntPtr Open(string fileName, bool lazy = true)
			{
				return Open(fileName, lazy ? RtldLazy : RtldNow);
			}

		}


		private static class WindowsKey
		{
			private const string LibraryName = "Kernel32.dll";

			/// <summary>
			/// Marshals names as ANSI, which GetProcAddress requires. SetLastError lets
			/// Marshal.GetLastWin32Error report why a call failed.
			/// </summary>
			[DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "LoadLibrary")]
			public static extern IntPtr LoadLibrary(string fileName);

			[DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "GetProcAddress")]
			public static extern IntPtr GetProcAddress(IntPtr module, string procName);

			[DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi, EntryPoint = "FreeLibrary")]
			public static extern void FreeLibrary(IntPtr module);

		}
	}
}

/*
 * Turns stored binary streams and path data into forms other code consumes, and loads native
 * libraries by platform. ToolbarCollection flattens a range of a GraphicPath into PDF-style
 * operator bytes and a flat coordinate array for a PackageTree. BookmarkAttribute reads a
 * four-byte header whose fourth byte, inverted, flags DES encryption and Deflate compression. It
 * then decrypts and/or inflates into two static MemoryStreams shared by all calls, which is why a
 * locked entry point exists. EditorOptions searches several folders for a library file, opens it
 * with LoadLibrary or dlopen, and binds its exports to delegates, choosing each branch from the
 * fixed flags in BitmapInfo.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using MivaFen.Rendering.Core;
namespace Mivoza.Graphics.Win.Aurora
{
	internal class ToolbarCollection
	{
		public ToolbarCollection()
		{
		}

		/// <summary>
		/// Copies the operator range starting at OperatorsStart into one byte per operator and
		/// reads coordinates from PointsStart onward: two doubles for MoveTo and LineTo, six for
		/// CurveTo, four for CurveToV and CurveToY, none for ClosePath. Both arrays then go to
		/// pdfPath.FreeTextFile. Example: MoveTo, LineTo, ClosePath gives three operator bytes and
		/// four doubles. The point range must hold at least as many doubles as the operators
		/// consume, or indexing throws.
		/// </summary>
		static internal void FreeTreeNode(GraphicPath path, PackageTree pdfPath)
		{
			// Both arrays are sized from the path counts, so an operator outside the switch
			// consumes nothing and leaves a zero byte and unused zero doubles at the tail.
			byte[] operators = new byte[path.OperatorsCount];
			int opCount = 0;
			double[] points = new double[path.PointsCount];
			int pointCount = 0;
			int pointsStart = path.PointsStart;
			int opsStart = path.OperatorsStart;
			// opsStart walks the operator range while pointsStart advances separately; the two
			// cursors stay in step only because each case reads exactly its operator's coordinate
			// count.
			while (opsStart < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[opsStart])
				{
					case GraphicPathOperator.MoveTo:
						operators[opCount++] = 109; // PdfPathOp.MoveTo;
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						break;
					case GraphicPathOperator.LineTo:
						operators[opCount++] = 108; // PdfPathOp.LineTo;
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						break;
					case GraphicPathOperator.CurveTo:
						operators[opCount++] = 99; // PdfPathOp.CurveTo;
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						break;
					case GraphicPathOperator.CurveToV:
						operators[opCount++] = 118; // PdfPathOp.CurveToV;
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						break;
					case GraphicPathOperator.CurveToY:
						operators[opCount++] = 121; // PdfPathOp.CurveToY;
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						points[pointCount++] = path.Points[pointsStart++];
						break;
					case GraphicPathOperator.ClosePath:
						operators[opCount++] = 104; // PdfPathOp.ClosePath;
						break;
				}
				opsStart++;
			}
			pdfPath.FreeTextFile(operators, points);
		}
	}

	/// <summary>
	/// Decodes a stream with a small header into plain bytes, reusing static buffers across calls.
	/// </summary>
	internal class BookmarkAttribute
	{
		#region Static data members
		static readonly Object syncRoot = new Object();
		static readonly int decryptCapacity = int.MaxValue;
		static readonly int inflateCapacity = int.MinValue;
		static readonly MemoryStream decryptBuffer = new MemoryStream(0);
		static readonly MemoryStream inflateBuffer = new MemoryStream(0);
		#endregion

		#region Static methods
		/// <summary>
		/// Reads the PublicKeyToken field of the assembly's full name and returns its 8 bytes in
		/// text order. It returns null when the field is absent, reads "null", or anything throws.
		/// Example: text 0123456789abcdef parses to one Int64, and BitConverter yields its bytes
		/// low first on a little-endian machine. Array.Reverse then restores 01 23 45 67 89 AB CD
		/// EF.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				int startIndex = fullName.IndexOf("PublicKeyToken=");
				if (startIndex < 0)
					startIndex = fullName.IndexOf("publickeytoken=");
				if (startIndex < 0)
					return null;

				// Skips the 15 characters of "PublicKeyToken=" to reach the first hex digit.
				startIndex += 15;

				if (fullName[startIndex] == 'n' || fullName[startIndex] == 'N')
					return null;

				string strPublicKeyToken = fullName.Substring(startIndex, 16);
				long publicKey = Int64.Parse(strPublicKeyToken, System.Globalization.NumberStyles.HexNumber);
				byte[] publicKeyToken = BitConverter.GetBytes(publicKey);
				Array.Reverse(publicKeyToken);
				return publicKeyToken;
			}
			catch
			{ }
			return null;
		}

		/// <summary>
		/// Serialises decoding on syncRoot, since concurrent calls would clear and write the same
		/// static buffers.
		/// </summary>
		internal static byte[] CheckLine(Stream stream)
		{
			byte[] ret;
			lock (syncRoot)
			{
				ret = ChangeFile(97, stream);
			}
			return ret;
		}

		/// <summary>
		/// If the locked path raises HostProtectionException, the stream is decoded again without
		/// taking the lock.
		/// </summary>
		internal static byte[] PublishAspect(long magic, Stream stream)
		{
			try
			{
				return CheckLine(stream);
			}
			catch (System.Security.HostProtectionException)
			{
				return ChangeFile(97, stream);
			}
		}

		/// <summary>
		/// Returns the decoded payload of a stream positioned at its header. The bytes come from
		/// inflateBuffer when compressed, from decryptBuffer when only encrypted, and otherwise
		/// from the raw bytes left after the header. The returned array is a copy, but the next
		/// call overwrites the shared buffers.
		/// </summary>
		internal static byte[] ChangeFile(long token, Stream stream)
		{
			Stream cs = stream;
			MemoryStream cryptedData = null;
			int version;

			// Consumes the first three header bytes, which are not examined.
			for (version = 1; version < 4; version++)
				stream.ReadByte();
			// The fourth byte is stored inverted. Example: 0xF5 becomes 0xFF0A, which sets both
			// the 2 bit (encrypted) and the 8 bit (compressed). At end of stream ReadByte gives
			// -1, which casts to 0xFFFF and inverts to 0, so neither step runs.
			ushort flags = (ushort)stream.ReadByte();
			flags = (ushort)~flags;

			// After the header, an encrypted stream holds an 8-byte IV, an 8-byte key, then
			// ciphertext to the end, decrypted with DES in its default CBC mode.
			bool encrypted = (flags & 2) != 0;
			if (encrypted)
			{
				DES des = new DESCryptoServiceProvider();
				// Read the initial value for CBC initialization
				byte[] iv = new byte[8];
				stream.Read(iv, 0, 8);
				des.IV = iv;

				byte[] key = new byte[8];
				int keyLen = stream.Read(key, 0, 8);
				bool emptyKey = true;
				foreach (byte val in key)
				{
					if (val != 0)
					{
						emptyKey = false;
						break;
					}
				}
				// A key of all zero bytes is replaced by the executing assembly's public key
				// token.
				if (emptyKey)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}

				des.Key = key;
				if (decryptBuffer == null)
				{
					if (decryptCapacity == Int32.MaxValue)
						decryptBuffer.Capacity = (int)stream.Length;
					else
						decryptBuffer.Capacity = decryptCapacity;
				}
				// Rewinding and truncating clears the previous call's output without reallocating.
				decryptBuffer.Position = 0;
				decryptBuffer.SetLength(0);
				ICryptoTransform xform = des.CreateDecryptor();

				int inputBlockSize = xform.InputBlockSize;
				int outputBlockSize = xform.OutputBlockSize;
				byte[] block = new byte[outputBlockSize];
				byte[] chunk = new byte[inputBlockSize];
				int pos = (int)stream.Position;
				int count;
				// Full blocks are transformed only while more than one block remains, so the last
				// block, which carries the padding, goes through TransformFinalBlock. Example:
				// with length 44 and ciphertext starting at 20, blocks at 20 and 28 are
				// transformed, then the 8 bytes at 36 are finalised.
				while (pos + inputBlockSize < stream.Length)
				{
					count = stream.Read(chunk, 0, inputBlockSize);

					int blockSize = xform.TransformBlock(chunk, 0, inputBlockSize, block, 0);
					decryptBuffer.Write(block, 0, blockSize);
					pos += inputBlockSize;
				}

				count = stream.Read(chunk, 0, (int)(stream.Length - pos));

				byte[] final = xform.TransformFinalBlock(chunk, 0, (int)(stream.Length - pos));
				decryptBuffer.Write(final, 0, final.Length);

				// Later steps read the decrypted buffer from its start, so decompression sees
				// plaintext.
				cs = decryptBuffer;
				cs.Position = 0;
				cryptedData = decryptBuffer;
			}

			// Compressed data is read from cs: the decrypted buffer when encryption was set,
			// otherwise the original stream at its current position.
			bool compressed = (flags & 8) != 0;

			if (compressed)
			{
				if (inflateBuffer == null)
				{
					if (inflateCapacity == Int32.MinValue)
						inflateBuffer.Capacity = (int)cs.Length * 2;
					else
						inflateBuffer.Capacity = inflateCapacity;
				}
				inflateBuffer.Position = 0;
				inflateBuffer.SetLength(0);
				DeflateStream decro = new DeflateStream(cs, CompressionMode.Decompress);
				int bufsize = 1000;
				byte[] buffer = new byte[bufsize];
				int read;
				// Reads in 1000-byte chunks and stops at the first read that returns fewer than
				// 1000 bytes.
				do
				{
					read = decro.Read(buffer, 0, bufsize);
					if (read > 0)
						inflateBuffer.Write(buffer, 0, read);
				}
				while (read >= bufsize);

				cryptedData = inflateBuffer;
			}

			if (cryptedData != null)
				return cryptedData.ToArray();
			else
			{
				// With neither flag set, the rest of the source stream after the header is
				// returned unchanged.
				byte[] data = new byte[stream.Length - stream.Position];
				stream.Read(data, 0, data.Length);
				return data;
			}
		}
		#endregion
	}

	/// <summary>
	/// Locates, loads and unloads native libraries and binds their exports, dispatching on the
	/// platform flags in BitmapInfo.
	/// </summary>
	internal static class EditorOptions
	{
		#region Static readonly members

		static readonly string extensionName;

		#endregion


		#region Static constructor

		/// <summary>
		/// Picks the library file extension once per process; with BitmapInfo as defined, the
		/// Windows branch is taken.
		/// </summary>
		static EditorOptions()
		{
			if (BitmapInfo.IsWindows)
				extensionName = TreeNodeTable.CloseCondition(1560);
			else if (BitmapInfo.IsMac)
				extensionName = TreeNodeTable.CloseCondition(1569);
			else
				extensionName = TreeNodeTable.CloseCondition(1582);
		}
		#endregion

		#region Static properties

		public static string Extension
		{
			get { return extensionName; }
		}
		#endregion

		#region Static methods


		/// <summary>
		/// Resolves asFile to a path and loads it, turning a zero handle into DllNotFoundException
		/// so callers never receive an unloaded handle. TEventHandler only selects whose assembly
		/// folder is searched first.
		/// </summary>
		public static IntPtr CloseCondition<TEventHandler>(string asFile)
		{
			IntPtr editorProcessCall = JoinImage(FindLibraryPath<TEventHandler>(asFile));
			if (editorProcessCall == IntPtr.Zero)
				throw new DllNotFoundException(TreeNodeTable.CloseCondition(689) + asFile + TreeNodeTable.CloseCondition(738));

			return editorProcessCall;
		}

		/// <summary>
		/// Returns the first existing file among, in order, the folder of TEventHandler's assembly,
		/// the current directory, the domain's RelativeSearchPath and its BaseDirectory. In each
		/// folder the architecture subfolder is checked before the folder itself. If none exists,
		/// the bare name with extension is returned, so the platform loader applies its own search.
		/// </summary>
		private static string FindLibraryPath<TEventHandler>(string filename)
		{
			// The subfolder name depends on pointer width and ARM, giving four possible names.
			string serializePath = BitmapInfo.Is64Bit ? (BitmapInfo.IsArm ? TreeNodeTable.CloseCondition(1077) : TreeNodeTable.CloseCondition(1070)) : (BitmapInfo.IsArm ? TreeNodeTable.CloseCondition(1063) : TreeNodeTable.CloseCondition(1056));

			// LIBRARYNAME+Extension
			string modfilename = filename;
			// Appends the extension only when missing, compared ignoring case, so a name already
			// ending in it is not doubled.
			if (!filename.EndsWith(Extension, StringComparison.OrdinalIgnoreCase))
				modfilename += Extension;

			/* FIRST: check local folder + serializer path + name */
			string defaultURL = typeof(TEventHandler).Assembly.Location;
			if (!string.IsNullOrEmpty(defaultURL))
			{
				defaultURL = Path.GetDirectoryName(defaultURL);

				string finalPath = Path.Combine(defaultURL, serializePath, modfilename);
				if (File.Exists(finalPath)) return finalPath;

				finalPath = Path.Combine(defaultURL, modfilename);
				if (File.Exists(finalPath)) return finalPath;
			}

			/* SECOND: check working directory + serializer path + name */
			defaultURL = Directory.GetCurrentDirectory();
			if (!string.IsNullOrEmpty(defaultURL))
			{
				string finalPath = Path.Combine(defaultURL, serializePath, modfilename);
				if (File.Exists(finalPath)) return finalPath;

				finalPath = Path.Combine(defaultURL, modfilename);
				if (File.Exists(finalPath)) return finalPath;
			}

			/* THIRD: check application domain paths + serializer path + name */
			try
			{
				// Errors from the AppDomain lookups are swallowed, and the search falls through to
				// the bare name.
				AppDomain domain = AppDomain.CurrentDomain;
				if (domain != null)
				{
					defaultURL = domain.RelativeSearchPath;
					if (!string.IsNullOrEmpty(defaultURL))
					{
						string finalPath = Path.Combine(defaultURL, serializePath, modfilename);
						if (File.Exists(finalPath)) return finalPath;

						finalPath = Path.Combine(defaultURL, modfilename);
						if (File.Exists(finalPath)) return finalPath;
					}

					defaultURL = domain.BaseDirectory;
					if (!string.IsNullOrEmpty(defaultURL))
					{
						string finalPath = Path.Combine(defaultURL, serializePath, modfilename);
						if (File.Exists(finalPath)) return finalPath;

						finalPath = Path.Combine(defaultURL, modfilename);
						if (File.Exists(finalPath)) return finalPath;
					}
				}
			}
			catch { }

			return modfilename;
		}

		/// <summary>
		/// Looks up functionName in an open library and wraps the address as a TDelegate. A missing
		/// symbol raises EntryPointNotFoundException instead of yielding a null delegate. TDelegate
		/// must match the native signature, since the marshaller does not check it.
		/// </summary>
		internal static TDelegate NavigateView<TDelegate>(IntPtr libraryHandle, string functionName)
			where TDelegate : Delegate
		{
			// get a pointer to the function
			IntPtr procAddress = FormatStream(libraryHandle, functionName);
			if (procAddress == IntPtr.Zero)
				throw new EntryPointNotFoundException(TreeNodeTable.CloseCondition(1088) + functionName + TreeNodeTable.CloseCondition(1135));

			// and load it into a delegate of the right type
			return Marshal.GetDelegateForFunctionPointer(procAddress, typeof(TDelegate)) as TDelegate;
		}

		/// <summary>
		/// Opens the library with LoadLibrary on Windows and lazy dlopen on Linux and Mac. A failed
		/// load returns IntPtr.Zero rather than throwing, which CloseCondition checks.
		/// </summary>
		internal static IntPtr JoinImage(string filename)
		{
			if (string.IsNullOrEmpty(filename))
				throw new ArgumentNullException(TreeNodeTable.CloseCondition(1140));

			IntPtr liHandle;
			if (BitmapInfo.IsWindows)
				liHandle = WindowsNative.LoadLibrary(filename);
			else if (BitmapInfo.IsLinux)
				liHandle = LinuxNative.Open(filename, true);
			else if (BitmapInfo.IsMac)
				liHandle = MacNative.Open(filename, true);
			else
				throw new PlatformNotSupportedException(TreeNodeTable.CloseCondition(1163) + filename + TreeNodeTable.CloseCondition(1135));

			return liHandle;
		}

		/// <summary>
		/// Uses the same platform dispatch for symbol lookup; an unknown symbol yields IntPtr.Zero.
		/// </summary>
		internal static IntPtr FormatStream(IntPtr libraryHnd, string functionName)
		{
			if (string.IsNullOrEmpty(functionName))
				throw new ArgumentNullException(TreeNodeTable.CloseCondition(1270));

			IntPtr funcPointer;
			if (BitmapInfo.IsWindows)
				funcPointer = WindowsNative.GetProcAddress(libraryHnd, functionName);
			else if (BitmapInfo.IsLinux)
				funcPointer = LinuxNative.Symbol(libraryHnd, functionName);
			else if (BitmapInfo.IsMac)
				funcPointer = MacNative.Symbol(libraryHnd, functionName);
			else
				throw new PlatformNotSupportedException(string.Format(TreeNodeTable.CloseCondition(1291), functionName, libraryHnd));

			return funcPointer;
		}

		/// <summary>
		/// Releases a handle from JoinImage; a zero handle is ignored, so a failed load can be
		/// passed in unchecked.
		/// </summary>
		internal static void InsertStream(IntPtr libraryHnd)
		{
			if (libraryHnd == IntPtr.Zero)
				return;

			if (BitmapInfo.IsWindows)
				WindowsNative.FreeLibrary(libraryHnd);
			else if (BitmapInfo.IsLinux)
				LinuxNative.Close(libraryHnd);
			else if (BitmapInfo.IsMac)
				MacNative.Close(libraryHnd);
			else
				throw new PlatformNotSupportedException(string.Format(TreeNodeTable.CloseCondition(1441), libraryHnd));
		}
		#endregion


		#region Nested Native functions (Windows, Linux, Mac) - DON'T TOUCH! (Mono, .NET compatible)

		/// <summary>
		/// Binds dlopen, dlsym and dlclose from libSystem; the bool overload maps lazy to RTLD_LAZY
		/// and otherwise to RTLD_NOW.
		/// </summary>
		private static class MacNative
		{
			private const string lib = "/usr/lib/libSystem.dylib";
			private const int RTLD_LAZY = 1;
			private const int RTLD_NOW = 2;

			[DllImport(lib, EntryPoint = "dlopen")]
			public static extern IntPtr Open(string filename, int flags);

			[DllImport(lib, EntryPoint = "dlsym")]
			public static extern IntPtr Symbol(IntPtr handle, string symbol);

			[DllImport(lib, EntryPoint = "dlclose")]
			public static extern void Close(IntPtr handle);

			public static IntPtr Open(string filename, bool lazy = true)
			{
				return Open(filename, lazy ? RTLD_LAZY : RTLD_NOW);
			}
		}
		/// <summary>
		/// The same binding as the Mac class, loaded through libdl.so.2.
		/// </summary>
		private static class LinuxNative
		{
			private const string lib = "libdl.so.2";
			private const int RTLD_LAZY = 1;
			private const int RTLD_NOW = 2;

			[DllImport(lib, EntryPoint = "dlopen")]
			public static extern IntPtr Open(string filename, int flags);

			[DllImport(lib, EntryPoint = "dlsym")]
			public static extern IntPtr Symbol(IntPtr handle, string symbol);

			[DllImport(lib, EntryPoint = "dlclose")]
			public static extern void Close(IntPtr handle);

			public static IntPtr Open(string filename, bool lazy = true)
			{
				return Open(filename, lazy ? RTLD_LAZY : RTLD_NOW);
			}
		}
		/// <summary>
		/// Ansi marshalling matches GetProcAddress, which accepts only narrow names.
		/// </summary>
		private static class WindowsNative
		{
			private const string lib = "Kernel32.dll";

			[DllImport(lib, EntryPoint = "LoadLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
			public static extern IntPtr LoadLibrary(string filename);

			[DllImport(lib, EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
			public static extern IntPtr GetProcAddress(IntPtr hnd, string name);

			[DllImport(lib, EntryPoint = "FreeLibrary", CharSet = CharSet.Ansi, SetLastError = true)]
			public static extern void FreeLibrary(IntPtr hnd);
		}
		#endregion
	}

	/// <summary>
	/// Platform flags read by the loader code; all are fixed constants except Is64Bit.
	/// </summary>
	internal static class BitmapInfo
	{
		#region Static readonly properties

		private static readonly bool _IsUnix;
		private static readonly bool _IsWindows;
		private static readonly bool _IsMacintosh;
		private static readonly bool _IsLinux;
		private static readonly bool _IsArm;
		private static readonly bool _Is64Bit;

		#endregion


		#region Static constructor

		/// <summary>
		/// Reports Windows, non-ARM, on every host; Is64Bit is true when IntPtr.Size is 8, as in a
		/// 64-bit process.
		/// </summary>
		static BitmapInfo()
		{
			_IsWindows = true;
			_IsLinux = false;
			_IsUnix = false;
			_IsMacintosh = false;
			_IsArm = false;
			_Is64Bit = IntPtr.Size == 8;
		}
		#endregion

		#region Static properties

		internal static bool IsUnix
		{
			get { return _IsUnix; }
		}

		internal static bool IsWindows
		{
			get { return _IsWindows; }
		}

		internal static bool IsMac
		{
			get { return _IsMacintosh; }
		}

		internal static bool IsLinux
		{
			get { return _IsLinux; }
		}

		internal static bool IsArm
		{
			get { return _IsArm; }
		}

		internal static bool Is64Bit
		{
			get { return _Is64Bit; }
		}
		#endregion
	}

}

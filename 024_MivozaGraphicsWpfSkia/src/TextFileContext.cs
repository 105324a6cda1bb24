/*
 * Turns a packed stream into a plain byte array. Three header bytes are skipped, then one inverted
 * flag byte chooses DES decryption, Deflate inflation, both or neither, in that order. Decrypted
 * and inflated bytes go into two shared static MemoryStreams that each call rewinds to position 0,
 * so AllocateAction serializes calls with a lock. UncheckBookmark calls ListMenu without the lock
 * if locking raises HostProtectionException.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Security;

namespace Mivoza.Graphics.Wpf.Skia
{
	/// <summary>
	/// This is internal class that is required for proper operation of Mivoza product.
	/// </summary>
	internal class TextFileContext
	{
		/// <summary>
		/// Bits tested against the complemented flag byte in ListMenu.
		/// </summary>
		enum Flags
		{
			Encrypt = 2,
			Compress = 8
		}

		/// <summary>
		/// Lock object taken by AllocateAction around the shared buffers.
		/// </summary>
		static readonly object dataPosition = new object();
		static readonly int activeNode = Int32.MaxValue;
		static readonly int previousVersion = Int32.MinValue;
		static readonly MemoryStream firstUserData = null;
		static readonly MemoryStream syncObjectHeader = null;
		readonly static byte parentLock;

		/// <summary>
		/// Both shared buffers start with zero capacity and grow as ListMenu writes to them.
		/// </summary>
		static TextFileContext()
		{
			TextFileContext.firstUserData = new MemoryStream(0);
			TextFileContext.syncObjectHeader = new MemoryStream(0);
		}

		/// <summary>
		/// Returns the text of the full assembly name before its first comma, or the whole name if
		/// it has no comma.
		/// </summary>
		static string UnregisterBuilder(System.Reflection.Assembly dataPosition)
		{
			var assemblyName = dataPosition.FullName;
			var firstColon = assemblyName.IndexOf(',');
			if (firstColon >= 0)
			{
				assemblyName = assemblyName.Substring(0, firstColon);
			}
			return assemblyName;
		}

		/// <summary>
		/// Parses the 16 hex digits after PublicKeyToken= (either case) and returns them as 8 bytes
		/// in written order. GetBytes gives the low byte first on little-endian hosts, and Reverse
		/// restores the digit order. Returns null when the token is absent, is null, or fails to
		/// parse.
		/// </summary>
		static byte[] DisablePackage(System.Reflection.Assembly dataPosition)
		{
#pragma warning disable 0168
			try
			{
				string fullName = dataPosition.FullName;
				int indexOfPublicKeyToken = fullName.IndexOf("PublicKeyToken=");
				if (indexOfPublicKeyToken < 0)
				{
					indexOfPublicKeyToken = fullName.IndexOf("publickeytoken=");
				}
				if (indexOfPublicKeyToken < 0)
				{
					return null;
				}
				// Moves past the 15 characters of "PublicKeyToken=" itself.
				indexOfPublicKeyToken += 15;
				if (fullName[indexOfPublicKeyToken] == 'n' || fullName[indexOfPublicKeyToken] == 'N')
				{
					return null;
				}
				string strToken = fullName.Substring(indexOfPublicKeyToken, 16);
				long lToken = Int64.Parse(strToken, System.Globalization.NumberStyles.HexNumber);
				byte[] token = BitConverter.GetBytes(lToken);
				Array.Reverse(token);
				return token;
			}
			catch
			{
			}
#pragma warning restore 0168
			return null;
		}

		internal static byte[] AllocateAction(Stream dataPosition)
		{
			lock (TextFileContext.dataPosition)
			{
				return TextFileContext.ListMenu(97L, dataPosition);
			}
		}

		internal static byte[] UncheckBookmark(long dataPosition, Stream activeNode)
		{
			try
			{
				return TextFileContext.AllocateAction(activeNode);
			}
			catch (System.Security.HostProtectionException)
			{
				return TextFileContext.ListMenu(97L, activeNode);
			}
		}

		internal static byte[] ListMenu(long dataPosition, Stream activeNode)
		{
			Stream compressDataStream = activeNode;
			MemoryStream result = null;
			// Skips three header bytes; the next byte holds the flags.
			for (int ctr = 1; ctr < 4; ctr++)
			{
#pragma warning disable 0219
				int b = activeNode.ReadByte();
#pragma warning restore 0219
			}
			ushort flags = (ushort)activeNode.ReadByte();
			// The flag byte is stored inverted. A stored 0xF5 becomes 0xFF0A, setting bits 2 and 8
			// and selecting both steps. At end of stream ReadByte gives -1, which inverts to 0, so
			// no step runs.
			flags = (ushort)~flags;
			if ((flags & (ushort)Flags.Encrypt) != 0)
			{
				// After the flags come an 8-byte IV and then an 8-byte key.
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
#pragma warning disable 0219
				int ivd = activeNode.Read(iv, 0, 8);
#pragma warning restore 0219
				des.IV = iv;
				byte[] token = new byte[8];
#pragma warning disable 0219
				int td = activeNode.Read(token, 0, 8);
#pragma warning restore 0219
				bool isZero = true;
				foreach (byte b in token)
				{
					if (b != 0)
					{
						isZero = false;
						break;
					}
				}
				// When every key byte is zero, the key comes from DisablePackage instead.
				if (isZero)
				{
					token = TextFileContext.DisablePackage(System.Reflection.Assembly.GetExecutingAssembly());
				}
				des.Key = token;
				if (TextFileContext.firstUserData == null)
				{
					if (TextFileContext.activeNode == Int32.MaxValue)
					{
						TextFileContext.firstUserData.Capacity = (int)activeNode.Length;
					}
					else
					{
						TextFileContext.firstUserData.Capacity = TextFileContext.activeNode;
					}
				}
				// Writing restarts at the start of the shared buffer on each call.
				TextFileContext.firstUserData.Position = 0;
				ICryptoTransform desDecripto = des.CreateDecryptor();
				{
					int inputBlockSize = desDecripto.InputBlockSize;
#pragma warning disable 0219
					int outputBlockSize = desDecripto.OutputBlockSize;
#pragma warning restore 0219
					{
						byte[] outputData = new byte[desDecripto.OutputBlockSize];
						{
							byte[] inputData = new byte[desDecripto.InputBlockSize];
							{
								int pos = (int)activeNode.Position;
								{
									// Whole blocks are transformed only while more than one block
									// remains, so the last 1 to 8 bytes always go through
									// TransformFinalBlock. With 24 bytes left, two blocks loop and
									// the third is final.
									while (pos + inputBlockSize < activeNode.Length)
									{
#pragma warning disable 0219
										int read = activeNode.Read(inputData, 0, inputBlockSize);
										var outCount = desDecripto.TransformBlock(inputData, 0, inputBlockSize, outputData, 0);
										TextFileContext.firstUserData.Write(outputData, 0, outCount);
#pragma warning restore 0219
										pos += inputBlockSize;
									}
#pragma warning disable 0219
									int lastRead = activeNode.Read(inputData, 0, (int)(activeNode.Length - pos));
#pragma warning restore 0219
									byte[] last = desDecripto.TransformFinalBlock(inputData, 0, (int)(activeNode.Length - pos));
									TextFileContext.firstUserData.Write(last, 0, last.Length);
									// The rewound decrypted buffer becomes the input for
									// inflation.
									compressDataStream = firstUserData;
									compressDataStream.Position = 0;
									result = TextFileContext.firstUserData;
								}
							}
						}
					}
				}
			}
			{
				if ((flags & (ushort)Flags.Compress) != 0)
				{
					if (TextFileContext.syncObjectHeader == null)
					{
						if (TextFileContext.previousVersion == Int32.MinValue)
						{
							TextFileContext.syncObjectHeader.Capacity = (int)compressDataStream.Length * 2;
						}
						else
						{
							TextFileContext.syncObjectHeader.Capacity = TextFileContext.previousVersion;
						}
					}
					TextFileContext.syncObjectHeader.Position = 0;
					// Inflates the decrypted buffer if decryption ran, otherwise the source stream
					// just after the flag byte.
					DeflateStream decompressionStream = new DeflateStream(compressDataStream, CompressionMode.Decompress);
					{
						int DEFAULT_BUFFER_SIZE = 0x3e8;
						var buffer = new byte[DEFAULT_BUFFER_SIZE];
						{
							int read;
							// Reads in 1000-byte chunks and stops after the first read that
							// returns fewer than 1000 bytes.
							do
							{
								read = decompressionStream.Read(buffer, 0, DEFAULT_BUFFER_SIZE);
								if (read > 0)
								{
									TextFileContext.syncObjectHeader.Write(buffer, 0, read);
								}
							} while (read >= DEFAULT_BUFFER_SIZE);
						}
					}
					result = TextFileContext.syncObjectHeader;
				}
				// result stays null only when neither flag bit is set.
				if (result != null)
				{
					return result.ToArray();
				}
			}
			{
				// With no flags set, the bytes remaining after the flag byte are returned as they
				// are.
				byte[] _result = new byte[activeNode.Length - activeNode.Position];
#pragma warning disable 0219
				int read = activeNode.Read(_result, 0, _result.Length);
#pragma warning restore 0219
				return _result;
			}
		}
	}
}

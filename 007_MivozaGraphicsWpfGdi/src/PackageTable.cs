/*
 * Turns a resource stream into plain bytes. A flag byte after a short header selects DES
 * decryption, Deflate decompression, both in that order, or neither. Output goes into two static
 * MemoryStreams that every call reuses. SelectAssistant first goes through CloseConnection, which
 * runs ReplaceFile under a lock, and repeats the work without the lock only when
 * HostProtectionException escapes.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Globalization;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class PackageTable
	{
		/// <summary>
		/// Lock target that keeps calls through CloseConnection from writing to the shared output
		/// streams at the same time.
		/// </summary>
		private static readonly Object handlerHeader;
		private static readonly int timerID;
		private static readonly int uriMap;
		/// <summary>
		/// Receives decrypted bytes; each call rewinds it rather than creating a new stream.
		/// </summary>
		private static readonly System.IO.MemoryStream reasonHeader = null;
		/// <summary>
		/// Receives decompressed bytes, reused across calls in the same way as reasonHeader.
		/// </summary>
		private static readonly System.IO.MemoryStream messageToken = null;
		private static readonly byte firstVersion;



		static PackageTable()
		{
			PackageTable.timerID = Int32.MaxValue;
			PackageTable.uriMap = Int32.MinValue;
			PackageTable.reasonHeader = new System.IO.MemoryStream(0);
			PackageTable.messageToken = new System.IO.MemoryStream(0);
			handlerHeader = new Object();
		}

		//@ Gets the assembly name for active assembly.
		private static string SelectActivator(System.Reflection.Assembly handlerHeader)
		{
			String statusCode =handlerHeader.FullName;
			// Only the simple name before the first comma is kept; a FullName with no comma is
			// returned whole.
			int sessionTitle = statusCode.IndexOf(',');
			if (sessionTitle >= 0)
			{
				statusCode = statusCode.Substring(0, sessionTitle);
			}
			return statusCode;
		}

		//@ Gets the assembly public key token.
		private static byte[] CheckBuilder(System.Reflection.Assembly handlerHeader)
		{
			try
			{
				String statusCode = handlerHeader.FullName;
				// Both capitalisations of the key are tried; the 16 hex digits after it become 8
				// bytes in text order, so "0011223344556677" gives 00 11 … 77.
				int sessionTitle = statusCode.IndexOf("PublicKeyToken=");
				if (sessionTitle < 0)
				{
					sessionTitle = statusCode.IndexOf("publickeytoken=");
				}
				if (sessionTitle < 0)
				{
					return null;
				}
				// 15 is the length of "PublicKeyToken=", which moves the index onto the first
				// value character.
				sessionTitle += 15;
				// A value starting with n, as in null, means there is no token, so null is
				// returned.
				if (statusCode[sessionTitle] == 'n' || statusCode[sessionTitle] == 'N')
				{
					return null;
				}
				String parameters = statusCode.Substring(sessionTitle, 16);
				Int64 shipIdentifier = Int64.Parse(parameters, System.Globalization.NumberStyles.HexNumber);
				byte[] name = BitConverter.GetBytes(shipIdentifier);
				// BitConverter yields little-endian bytes, so reversing restores the order of the
				// hex text.
				Array.Reverse(name);
				return name;
			}
			catch
			{
			}
			return null;
		}

		//@ Runs a protected unwrap method.
		internal static byte[] CloseConnection(System.IO.Stream handlerHeader)
		{
			byte[] completeToken;
			lock (PackageTable.handlerHeader)
			{
                completeToken = PackageTable.ReplaceFile(97, handlerHeader);
			}
			return completeToken;
		}

		//@ Runs an unwrap method maybe prohibited by CAS policy.
		internal static byte[] SelectAssistant(long handlerHeader, System.IO.Stream timerID)
		{
            try
            {
                return PackageTable.CloseConnection(timerID);
            }
            catch (System.Security.HostProtectionException)
            {
                return PackageTable.ReplaceFile(97, timerID);
            }
		}

		//@ Unwraps a byte array that contains the unwrapped data.
		internal static byte[] ReplaceFile(long handlerHeader, System.IO.Stream timerID)
		{
            System.IO.Stream source = timerID;
            System.IO.MemoryStream result = null;
			// Three header bytes are skipped and the fourth is the flag byte, stored inverted: a
			// raw 0xF5 complements to 0x0A, which sets both bit 2 (decrypt) and bit 8
			// (decompress).
			for (int index = 1; index < 4; ++index)
				timerID.ReadByte();
            UInt16 flags = (UInt16)timerID.ReadByte();
            flags = (UInt16)~flags;
            if ((flags & 2) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
                // An 8-byte IV and then an 8-byte key follow the flag byte directly in the stream.
                byte[] iv = new byte[8];
                int ivRead = timerID.Read(iv,0,8);
                des.IV = iv;
                byte[] key = new byte[8];
                int keyRead = timerID.Read(key, 0, 8);
                bool keyEmpty = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        keyEmpty = false;
                        break;
                    }
                }
                // When all eight key bytes are zero, the key is the executing assembly's public
                // key token instead.
                if (keyEmpty)
                {
                    key = PackageTable.CheckBuilder(System.Reflection.Assembly.GetExecutingAssembly());
                }
                des.Key = key;
                if (PackageTable.reasonHeader == null)
                {
                    if (PackageTable.timerID == Int32.MaxValue)
                        PackageTable.reasonHeader.Capacity = (int)timerID.Length;
                    else
                        PackageTable.reasonHeader.Capacity = PackageTable.timerID;
                }
                PackageTable.reasonHeader.Position = 0;
                System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor();
                int inputBlockSize = decryptor.InputBlockSize;
                int outputBlockSize = decryptor.OutputBlockSize;
                byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                byte[] inputBlock = new byte[decryptor.InputBlockSize];
                int position = (int)timerID.Position;
                // Full blocks are transformed only while more than one block remains, so the last
                // block always reaches TransformFinalBlock, which removes padding; ciphertext from
                // 20 to 44 passes blocks at 20 and 28, leaving 36–44 as final.
                while (position + inputBlockSize < timerID.Length)
                {
                    timerID.Read(inputBlock, 0, inputBlockSize);
                    int written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    PackageTable.reasonHeader.Write(outputBlock, 0, written);
                    position += inputBlockSize;
                }
                timerID.Read(inputBlock, 0, (int)(timerID.Length - position));
                byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(timerID.Length - position));
                PackageTable.reasonHeader.Write(finalBlock, 0, finalBlock.Length);
                // The next stage reads the decrypted buffer from its start instead of the original
                // stream.
                source = PackageTable.reasonHeader;
                source.Position = 0;
                result = PackageTable.reasonHeader;
            }
            if ((flags & 8) != 0)
            {
                if (PackageTable.messageToken == null)
                {
                    if (PackageTable.uriMap == Int32.MinValue)
                        PackageTable.messageToken.Capacity = (int)source.Length * 2;
                    else
                        PackageTable.messageToken.Capacity = PackageTable.uriMap;
                }
                PackageTable.messageToken.Position = 0;
                // source is the decrypted buffer, or the original stream positioned just after the
                // flag byte when there is no decryption.
                System.IO.Compression.DeflateStream deflate = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress);
                int bufferSize = 1000;
                byte[] buffer = new byte[bufferSize];
                int read = bufferSize;
                // Reading ends at the first Read that returns fewer than 1000 bytes, including
                // zero.
                while (read >= bufferSize)
                {
                    read = deflate.Read(buffer ,0,bufferSize);
                    if (read > 0)
                        PackageTable.messageToken.Write(buffer, 0, read);
                }
                result = PackageTable.messageToken;
            }
            // With neither flag set, the bytes after the four-byte header are returned unchanged.
            if (result != null)
                return result.ToArray();
            else
            {
                byte[] rest = new byte[timerID.Length - timerID.Position];
                int restRead = timerID.Read(rest, 0, rest.Length);
                return rest;
            }
		}
	}
}

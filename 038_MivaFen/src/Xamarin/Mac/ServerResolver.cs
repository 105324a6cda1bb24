/*
 * Turns a resource stream into raw bytes by reading a small header and then, as its flag bits ask,
 * DES-decrypting and Deflate-decompressing the rest. Both stages write into static MemoryStreams
 * shared by all calls, which is why NavigateGroup holds a lock around RebuildSolution. FindPane
 * falls back to an unlocked call if that path raises HostProtectionException. When neither stage
 * is flagged, the remaining input is returned as it stands.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class ServerResolver
	{
		private readonly static object activeOptions;

		/// <summary>
		/// MaxValue and MinValue are checked in RebuildSolution as markers meaning no fixed
		/// capacity was chosen.
		/// </summary>
		private readonly static int	parentFilter;
		private readonly static int	messageCount;

		/// <summary>
		/// These are the output buffers for the decrypt and inflate stages, reused across calls by
		/// resetting Position.
		/// </summary>
		private readonly static System.IO.MemoryStream cancelID;
		private readonly static System.IO.MemoryStream versionPosition;

		private readonly static byte	pathSet;

		static ServerResolver()
		{
			cancelID	= null;
			versionPosition		= null;
			parentFilter	= Int32.MaxValue;
			messageCount	= Int32.MinValue;
			cancelID		= new System.IO.MemoryStream(0);
			versionPosition		= new System.IO.MemoryStream(0);
			activeOptions	= new object();
		}

		/// <summary>
		/// Returns the simple name before the first comma, e.g. "Sample.Lib, Culture=neutral" gives
		/// "Sample.Lib"; a name with no comma is returned whole.
		/// </summary>
		private static string BuildAspect(System.Reflection.Assembly activeOptions)
		{
			string p = activeOptions.FullName;
			int i = p.IndexOf(',');
			if (i >= 0)
				p = p.Substring(0, i);
			return p;
		}

		/// <summary>
		/// Pulls the eight-byte public key token out of the assembly's display name; returns null
		/// when there is no token, when the token reads as null, or on any parsing error.
		/// </summary>
		private static byte[] CheckVector(System.Reflection.Assembly activeOptions)
		{
			try
			{
				string p = activeOptions.FullName;
				
				int index = p.IndexOf("PublicKeyToken=");
				if (index < 0)
				{
					index = p.IndexOf("publickeytoken=");
				}
				if (index < 0)
				{
					return null;
				}
				
				// 15 is the length of "PublicKeyToken=", so index now points at the token's first
				// character.
				index += 15;
				if (p[index] == 'n' || p[index] == 'N')
				{
					return null;
				}
				
				string s = p.Substring(index, 16);
				
				// The 16 hex digits form one Int64; GetBytes yields it low byte first on a
				// little-endian machine, and Reverse restores the order in which the digits were
				// written.
				long i = Int64.Parse(s, System.Globalization.NumberStyles.HexNumber);
				byte[] k = BitConverter.GetBytes(i);
				Array.Reverse(k);
				
				return k;
			}
			catch{}
			
			return null;
		}

		internal static byte[] NavigateGroup(System.IO.Stream activeOptions)
		{
			lock (ServerResolver.activeOptions)
			{
				// The lock is needed because RebuildSolution writes into the shared static
				// streams.
				return ServerResolver.RebuildSolution(97L, activeOptions);
			}
		}

		internal static byte[] FindPane(long activeOptions, System.IO.Stream parentFilter)
		{
			byte[] buemoveType;
			try
			{
				buemoveType = ServerResolver.NavigateGroup(parentFilter);
			}
			catch (System.Security.HostProtectionException )
			{
				buemoveType = ServerResolver.RebuildSolution(97L, parentFilter);
			}
			
			return buemoveType;
		}
		
		internal static byte[] RebuildSolution(long activeOptions, System.IO.Stream parentFilter)
		{
			System.IO.Stream memory = parentFilter;
			System.IO.MemoryStream result = null;
			
			// The first three header bytes are read and discarded.
			for (int i = 1; i < 4; i++)
			{
				int b = parentFilter.ReadByte();
			}

			ushort flags = (ushort) parentFilter.ReadByte();
			// Flags are stored inverted. Example: a stored 0xF5 inverts to low bits 0x0A, so both
			// 0x02 (decrypt) and 0x08 (inflate) are set; a stored 0xFF clears both, and the data
			// is returned as read.
			flags = (ushort) ~flags;
			
			if ((flags & 0x02) != 0)
			{
				System.Security.Cryptography.DESCryptoServiceProvider dcs 
					= new System.Security.Cryptography.DESCryptoServiceProvider();
				// The IV and the key take eight bytes each, so encrypted data starts 20 bytes
				// after where reading began.
				byte[] v = new byte[8];
				int b = parentFilter.Read(v, 0, 8);
				dcs.IV = v;

				byte[] k = new byte[8];
				parentFilter.Read(k, 0, 8);
				
				bool allZeros = true;
				for (int i = 0; i < 8; i++)
				{
					if (k[i] != 0)
					{
						allZeros = false;
						break;
					}
				}

				// When all eight stored key bytes are zero, the key comes from the executing
				// assembly's public key token instead.
				if (allZeros)
				{
					k = CheckVector(System.Reflection.Assembly.GetExecutingAssembly());
				}

				dcs.Key = k;
				
				if (cancelID == null)
				{
					if (ServerResolver.parentFilter == int.MaxValue)
					{
						cancelID.Capacity = (int) parentFilter.Length;
					}
					else
					{
						cancelID.Capacity = ServerResolver.parentFilter;
					}
				}

				cancelID.Position = 0;
				
				System.Security.Cryptography.ICryptoTransform svc = dcs.CreateDecryptor();

				int blocksize = svc.InputBlockSize;
				int oblocksize = svc.OutputBlockSize;
				
				byte[] outputBlock = new byte[svc.OutputBlockSize];
				byte[] inputBlock = new byte[svc.InputBlockSize];
				int position = (int) parentFilter.Position;

				// The strict "<" keeps the last block out of this loop, so TransformFinalBlock
				// handles it and removes padding. Example: with 8-byte blocks and a 44-byte
				// stream, the blocks at 20 and 28 go through here, 36+8<44 fails, and bytes 36 to
				// 43 go to the final call.
				while(position + blocksize < parentFilter.Length)
				{
					int i = parentFilter.Read(inputBlock, 0, blocksize);
					int bb = svc.TransformBlock(inputBlock, 0, blocksize, outputBlock, 0);
					cancelID.Write(outputBlock, 0, bb);
					position += blocksize;
				}
				
				parentFilter.Read(inputBlock, 0, (int) (parentFilter.Length - position));
				
				byte[] output = svc.TransformFinalBlock(inputBlock, 0, (int) (parentFilter.Length - position));
				
				cancelID.Write(output, 0, output.Length);

				memory = cancelID;
				memory.Position = 0;
				result = cancelID;
			}

			// Inflates either the decrypted bytes or, if no decryption ran, the original stream
			// from its current position.
			if ((flags & 0x8) != 0)
			{
				if  (versionPosition == null)
				{
					if (messageCount == Int32.MinValue)
					{
						versionPosition.Capacity = 	(int) memory.Length * 2;
					}
					else
					{
						versionPosition.Capacity = 	messageCount;
					}
				}
				versionPosition.Position = 0;

				System.IO.Compression.DeflateStream stream = new System.IO.Compression.DeflateStream(memory, System.IO.Compression.CompressionMode.Decompress);

				int blocksize1 = 1000;
				byte[] udolCacheBlock = new byte[blocksize1];
				int blockReaded;
				
				// Reading stops as soon as one read returns fewer than 1000 bytes.
				do
				{
					blockReaded = stream.Read(udolCacheBlock, 0, blocksize1);
					if (blockReaded > 0)
						versionPosition.Write(udolCacheBlock, 0, blockReaded);

				}while (blockReaded >= blocksize1);
				
				result = versionPosition;
			}
			
			// Only one of the two stages sets result; otherwise the bytes left in the input are
			// returned unchanged.
			if (result != null)
			{
				return result.ToArray();
			}
			else
			{
				byte[] bytes = new byte[parentFilter.Length - parentFilter.Position];
				int bytesread = parentFilter.Read(bytes, 0, bytes.Length);
				return bytes;
			}
		}
	}
}

using System;
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Globalization;

namespace Mivoza.Graphics.Win.Skia
{
	#pragma warning disable
	/// <summary>
	/// This class retrieves the resource from the assembly, and decodes it as needed
	/// </summary>
	internal class PathFactory
	{
		#pragma warning restore
		private static readonly object outputToken;

		private static readonly int idInstance;
		private static readonly int valuesEnabled;
		private static readonly MemoryStream rootUrl;
		private static readonly MemoryStream firstPath;
        private static readonly byte variableCount;
        static PathFactory()
        {
            rootUrl = null ;
            firstPath = null ;
            idInstance = int.MaxValue ;
            valuesEnabled = int.MinValue ;
            rootUrl = new MemoryStream(0) ;
            firstPath = new MemoryStream(0) ;
            outputToken = new object();
        }

        #region constructor

		/// <summary>
		/// default public constructor
		/// </summary>
		public PathFactory()
		{
		}

		#endregion

		/// <summary>
		/// This function returns the simple name from the passed
		/// assembly's full name
		/// </summary>
		/// <param name="outputToken">
		/// Desired assembly to parse
		/// </param>
		/// <returns>
		/// The part of the full name before the first comma
		/// </returns>
		private static string DetachProject(System.Reflection.Assembly outputToken)
		{
			// FullName begins with the simple name, followed by version, culture and key token
			// after commas.
			string idInstance = outputToken.FullName;
			int valuesEnabled = idInstance.IndexOf(',');
			if (valuesEnabled >= 0)
			{
				idInstance = idInstance.Substring(0, valuesEnabled);
			}

			return(idInstance);
		}

		/// <summary>	
		/// This function strips out the public key token of the assembly
		/// and returns it in byte[] format
		/// </summary>
		/// <param name="outputToken">
		/// Desired assembly to parse
		/// </param>
		/// <returns>
		/// Bytes of the assembly's public key token, or null if there is none
		/// </returns>
		private static byte[] RebuildTextFile(System.Reflection.Assembly outputToken)
		{
			try
			{
				string idInstance = outputToken.FullName;
				int valuesEnabled = idInstance.IndexOf("PublicKeyToken=");

				if (valuesEnabled < 0)
				{
					valuesEnabled = idInstance.IndexOf("publickeytoken=");
				}

				if (valuesEnabled < 0)
				{
					return(null) ;
				}

				// 15 is the length of "PublicKeyToken=", so the index now points at the token
				// value.
				valuesEnabled += 15;
				// A token of "null" means the assembly is unsigned, so there is no key.
				if (idInstance[valuesEnabled] == 'n' || idInstance[valuesEnabled] == 'N')
				{
					return(null) ;
				}

				string outputUnit = idInstance.Substring(valuesEnabled, 16);
				long valuesInstance = long.Parse(outputUnit, NumberStyles.HexNumber);
				// BitConverter gives little-endian bytes, and reversing them restores the text
				// order: "0102030405060708" becomes 01 through 08.
				byte[] x = BitConverter.GetBytes(valuesInstance);
				System.Array.Reverse((System.Array) x);
				return(x);
			}
			catch{}

			return(null);
		}

		internal static byte[] LoadVector(Stream outputToken)
		{
			// The lock serializes use of the shared rootUrl and firstPath buffers.
			lock(PathFactory.outputToken)
			{
				byte[] result = SortCondition(97, outputToken);
				return(result);
			}
		}

		internal static byte[] SavePane(long outputToken, Stream idInstance)
		{
			try
			{
				return(LoadVector(idInstance));
			}
			#pragma warning disable
			catch(System.Security.HostProtectionException)
			{
				return(SortCondition(97, idInstance));
			}
			#pragma warning restore
		}

		/// <summary>
		/// This function uses the current structure to return the decrypted and decompressed
		/// input.  Use of a secondary stream is to avoid the use of new arrays each time the
		/// method is called.
		/// </summary>
		/// <param name="idInstance">
		/// Stream containing data to be decrypted and decompressed
		/// </param>
		/// <returns>
		/// Byte array containing decrypted, decompressed data
		/// </returns>
		internal static byte[] SortCondition(long outputToken, Stream idInstance)
		{
            Stream inputFiles = idInstance ;
            MemoryStream returnTo = null ;
            // The first three header bytes are skipped; the fourth holds the flags, stored
            // inverted.
            for (int packageUploader = 1 ; packageUploader < 4 ; packageUploader ++)
                    idInstance.ReadByte();
			ushort outputUnit = (ushort) idInstance.ReadByte();
			outputUnit = (ushort) ~outputUnit;
			// Flag 2 means the payload is DES encrypted: an 8-byte IV and then an 8-byte key
			// follow the header.
			if ((outputUnit & 2) != 0)
			{
                // IV is retrieved without the assumption of a seekable input stream

				DESCryptoServiceProvider packageUploader = new DESCryptoServiceProvider();
				byte[] bytes = new byte[8];
				idInstance.Read(bytes, (int) 0, 8);
				packageUploader.IV = bytes;
				byte[] outputFile = new byte[8];
				
				int sourcePath = idInstance.Read(outputFile, 0, 8);
				bool statusFile = true;
				for (int numAssumptions = 0 ; numAssumptions < outputFile.Length ; numAssumptions ++)
				{
					byte includeParents = outputFile[numAssumptions] ;
					if (includeParents != 0)
					{
						statusFile = false;
						break;
					}

				}
				// When every key byte is zero, the key is taken from the executing assembly's
				// public key token.
				if (statusFile)
				{
					outputFile = RebuildTextFile(System.Reflection.Assembly.GetExecutingAssembly());
				}

				packageUploader.Key = outputFile;
				if (rootUrl == null)
				{
					if (PathFactory.idInstance == int.MaxValue)
					{
						rootUrl.Capacity =(int) idInstance.Length;
					}
					else
					{
						rootUrl.Capacity = PathFactory.idInstance;
					}
				}

				// Shared buffers are rewound and reused, so each call overwrites the previous
				// output.
				rootUrl.Position = 0L;
				int res, orig;
				ICryptoTransform eventData1 = (ICryptoTransform) packageUploader.CreateDecryptor();
				int sct = (int) eventData1.InputBlockSize;
				orig = (int) eventData1.OutputBlockSize;
				byte[] msg = new byte[eventData1.OutputBlockSize];
				byte[] rc = new byte[eventData1.InputBlockSize];
				int framesArray = (int) idInstance.Position;
				int num;
				// The loop stops with at least one block still unread, so TransformFinalBlock
				// always gets the last block and removes its padding.
				while (framesArray + sct < idInstance.Length)
				{
					int readByte = idInstance.Read(rc, (int) 0, sct);
					num = eventData1.TransformBlock(rc, (int) 0, sct, msg, (int) 0);
					rootUrl.Write(msg, (int) 0, num);
					framesArray += sct;
				}

				res = idInstance.Read(rc, (int) 0, (int) (idInstance.Length - framesArray));
				byte[] frames = eventData1.TransformFinalBlock(rc, (int) 0, (int)(idInstance.Length - framesArray));
				rootUrl.Write(frames, (int) 0, frames.Length);
				// Decrypted output becomes the input of the optional decompression step.
				inputFiles = rootUrl;
				inputFiles.Position = 0L;
				returnTo = rootUrl;
			}

			// Flag 8 means the data, whether decrypted or raw, is Deflate compressed.
			if ((outputUnit & 8) != 0)
			{
				if (firstPath == null)
				{
					if (valuesEnabled == int.MinValue)
					{
						firstPath.Capacity =(int) inputFiles.Length * 2;
					}
					else
					{
						firstPath.Capacity = valuesEnabled;
					}
				}

				firstPath.Position = 0L;
				DeflateStream frames1 = new DeflateStream(inputFiles, System.IO.Compression.CompressionMode.Decompress);
				int globalChance;
				int numCalls = 1000;
				byte[] context= new byte[numCalls];
				do
				{
					globalChance = frames1.Read(context, (int) 0, numCalls);
					if (globalChance > 0)
					{
						firstPath.Write(context, (int) 0, globalChance);
					}

				}
				while (globalChance >= numCalls);
				returnTo = firstPath;
			}

			// Without either flag, the rest of the input stream is returned unchanged.
			if (returnTo != null)
			{
				return(returnTo.ToArray());				
			}
			else
			{
				byte[] flow= new byte[idInstance.Length - idInstance.Position];
				int updateCallTo = idInstance.Read(flow, (int) 0, flow.Length);
                #pragma warning disable
				return(flow);
				#pragma warning restore
			}
		}
	}
}

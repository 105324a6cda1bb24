/*
 * Decodes a stream laid out as three ignored bytes, a flag byte and a payload. The flag byte is
 * inverted: bit 1 of the result selects DES decryption (an 8-byte IV and an 8-byte key follow),
 * bit 3 selects Deflate decompression, and with neither bit set the rest of the payload is
 * returned as read. Decrypted and inflated bytes go into two static MemoryStreams that every call
 * reuses, so entry normally goes through ClearAssembly and ShowReference, which serialize calls on
 * a shared lock object.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace Mivoza.Graphics.Win.Gdi
{
  internal class AspectScope
  {
    private static readonly object activeManager;
    private static readonly int dataPosition;
    private static readonly int nextFilter;
    /// <summary>
    /// Receives decrypted output; it is rewound and overwritten on each decrypting call.
    /// </summary>
    private static readonly MemoryStream managerToken;
    /// <summary>
    /// Receives inflated output; it is rewound and overwritten on each decompressing call.
    /// </summary>
    private static readonly MemoryStream parentVersion;
    private static readonly byte currentLock;

    static AspectScope()
    {
      managerToken = null;
      parentVersion = null;
      dataPosition = int.MaxValue;
      nextFilter = int.MinValue;
      managerToken = new MemoryStream(0);
      parentVersion = new MemoryStream(0);
      activeManager = new object();
    }

    /// <summary>
    /// Cuts the full name at its first comma, which leaves the simple name; a name with no comma
    /// comes back whole.
    /// </summary>
    private static string BuildPage(Assembly activeManager)
    {
      string state_Flag = activeManager.FullName;
      int dataPosition = state_Flag.IndexOf(',');

      if (dataPosition >= 0)
      {
        state_Flag = state_Flag.Substring(0, dataPosition);
      }

      return state_Flag;
    }

    /// <summary>
    /// Reads the public key token from the full name as eight bytes, or returns null when there is
    /// no token, the token starts with n, or parsing throws.
    /// </summary>
    private static byte[] SplitContext(Assembly activeManager)
    {
      try
      {
        string state_Flag = activeManager.FullName;
        int dataPosition = state_Flag.IndexOf("PublicKeyToken=");

        if (dataPosition < 0)
        {
          dataPosition = state_Flag.IndexOf("publickeytoken=");
        }

        if (dataPosition < 0)
        {
          return null;
        }
        else
        {
          dataPosition += 15;
        }

        if (state_Flag[dataPosition] == 'n' || state_Flag[dataPosition] == 'N')
        {
          return null;
        }

        var stringHandling = state_Flag.Substring(dataPosition, 16);
        // Fewer than 16 characters after the marker make Substring throw, and the empty catch
        // turns that into null.
        long initiallized = long.Parse(stringHandling, System.Globalization.NumberStyles.HexNumber);
        var productName = BitConverter.GetBytes(initiallized);
        // BitConverter follows machine byte order, so on a little-endian machine reversing puts
        // the bytes in the order the digits were written, e.g. 0011223344556677 gives 00 11 22 33
        // 44 55 66 77.
        Array.Reverse(productName);
        return productName;
      }
      catch
      {
      }

      return null;
    }

    internal static byte[] ShowReference(Stream activeManager)
    {
			lock (AspectScope.activeManager)
			{
				return ExtractContext(97, activeManager);
			}
		}

    /// <summary>
    /// Tries the locked path first and calls ExtractContext directly if that path throws
    /// HostProtectionException.
    /// </summary>
    internal static byte[] ClearAssembly(long activeManager, Stream dataPosition)
    {
			try
			{
				return ShowReference(dataPosition);
			}
			catch (HostProtectionException)
			{
				return ExtractContext(97, dataPosition);
			}
		}

    internal static byte[] ExtractContext(long activeManager, Stream dataPosition)
    {
      Stream locationString = dataPosition;
      MemoryStream countException = null;

      int i = 1;
      while (i < 4)
      {
        dataPosition.ReadByte();
        i++;
      }

      var managerVersion = (ushort)dataPosition.ReadByte();
      // Example: a flag byte of 0xF5 inverts to 0x0A, which has bits 1 and 3 set, so the payload
      // is decrypted and then inflated; at end of stream ReadByte gives -1, which inverts to 0 and
      // selects neither step.
      managerVersion = (ushort)~managerVersion;

      if ((managerVersion & 2) != 0)
      {
        var filter = new DESCryptoServiceProvider();
        var userName = new byte[8];
        int version = dataPosition.Read(userName, 0, 8);
        filter.IV = userName;

        var commit = new byte[8];
        int recordEvent = dataPosition.Read(commit, 0, 8);
        bool performanceCounter = true;

        foreach (var handling in commit)
        {
          if (handling != 0)
          {
            performanceCounter = false;
            break;
          }
        }

        // When all eight key bytes in the stream are zero, the key comes from this assembly's
        // public key token instead.
        if (performanceCounter)
        {
          commit = AspectScope.SplitContext(Assembly.GetExecutingAssembly());
        }

        filter.Key = commit;
        
	      if (AspectScope.managerToken == null)
	      {
	        if (AspectScope.dataPosition == int.MaxValue)
	        {
	          AspectScope.managerToken.Capacity = (int)dataPosition.Length;
	        }
	        else
	        {
	          AspectScope.managerToken.Capacity = AspectScope.dataPosition;
	        }
	      }
        
        AspectScope.managerToken.Position = 0;
        var requestManager = filter.CreateDecryptor();
        int inputBlockSize = requestManager.InputBlockSize;
        var nextFilter = requestManager.OutputBlockSize;
        var dataBlocks = new byte[requestManager.OutputBlockSize];
        var outputBlock = new byte[requestManager.InputBlockSize];
        int position = (int)dataPosition.Position;

        // Whole blocks are decrypted here only while at least one byte remains after them, so the
        // last block is left for TransformFinalBlock, which removes the padding; e.g. 24
        // ciphertext bytes give two loop blocks and one final 8-byte block.
        while (position + inputBlockSize < dataPosition.Length)
        {
          dataPosition.Read(outputBlock, 0, inputBlockSize);
          int lastRowIndex = requestManager.TransformBlock(outputBlock, 0, inputBlockSize, dataBlocks, 0);
          AspectScope.managerToken.Write(dataBlocks, 0, lastRowIndex);
          position += inputBlockSize;
        }

        int lenToHash = dataPosition.Read(outputBlock, 0, (int)(dataPosition.Length - position));
        var actionManager = requestManager.TransformFinalBlock(outputBlock, 0, (int)(dataPosition.Length - position));
        AspectScope.managerToken.Write(actionManager, 0, actionManager.Length);

        locationString = AspectScope.managerToken;
        locationString.Position = 0;
        countException = AspectScope.managerToken;
      }

      if ((managerVersion & 8) != 0)
      {
        if (AspectScope.parentVersion == null)
        {
          if (AspectScope.nextFilter == int.MinValue)
          {
            AspectScope.parentVersion.Capacity = (int)locationString.Length * 2;
          }
          else
          {
            AspectScope.parentVersion.Capacity = AspectScope.nextFilter;
          }
        }

        AspectScope.parentVersion.Position = 0;
        // Inflates the decrypted buffer if bit 1 was set, otherwise the input stream from its
        // current position.
        var managerStack = new DeflateStream(locationString, CompressionMode.Decompress);
        int dataRow = 1000;
        var managerContent = new byte[dataRow];
        int optionTriggers;

        do
        {
          // Reads in 1000-byte chunks and stops after the first read that returns fewer than 1000
          // bytes.
          optionTriggers = managerStack.Read(managerContent, 0, dataRow);
          if (optionTriggers > 0)
          {
            AspectScope.parentVersion.Write(managerContent, 0, optionTriggers);
          }
        }
        while (optionTriggers >= dataRow);

        countException = AspectScope.parentVersion;
      }

      // Returns a copy of the last buffer written, with inflated output taking precedence over
      // decrypted; with neither flag the remaining input is copied unchanged.
      if (countException != null)
      {
        return countException.ToArray();
      }
      else
      {
        var extensionSet = new byte[dataPosition.Length - dataPosition.Position];
        dataPosition.Read(extensionSet, 0, extensionSet.Length);
        return extensionSet;
      }
    }
  }
}

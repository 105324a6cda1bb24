/*
 * Loads code and string data that are stored as encoded manifest resources of the executing
 * assembly. ToolbarTypeAddinService hooks the app domain's assembly and resource resolution, then
 * loads a companion assembly whose bytes come from an embedded resource. VectorSiteAddinService
 * decodes one embedded resource into a byte table when the type is initialised and returns
 * length-prefixed UTF-16 strings from it by offset. Both pass their resource streams through
 * DriveTableAddinService, which reads a small header, optionally decrypts with DES and optionally
 * inflates the data, reusing shared static buffers under a lock.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;

namespace MivaFen.Win
{
  [SecuritySafeCritical]
  internal class ToolbarTypeAddinService
  {
    private static readonly Assembly resourceAssembly;

    /// <summary>
    /// The handlers are registered before Assembly.Load so that loading the name ending in '&amp;'
    /// reaches ResolveAssembly; in the other order the load would fail.
    /// </summary>
    static ToolbarTypeAddinService()
    {
      AppDomain.CurrentDomain.ResourceResolve +=  new ResolveEventHandler(ResolveResource);
      AppDomain.CurrentDomain.AssemblyResolve +=  new ResolveEventHandler(ResolveAssembly);
      Assembly executing = Assembly.GetExecutingAssembly();
      string fullname = GetResourceName(executing);
      resourceAssembly = Assembly.Load(fullname);
    }
    
    public ToolbarTypeAddinService()
    {
    }

    /// <summary>
    /// Calling this empty method forces the static constructor to run first, which is the call's
    /// only effect.
    /// </summary>
    internal static void EditPlugin()
    {
    }

    /// <summary>
    /// A requested name that starts with the short name plus '&amp;' is served from the embedded
    /// resource of that exact name; it is decoded by Unregister and loaded from bytes. Other names
    /// return null so other handlers or the default probing can resolve them.
    /// </summary>
    private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
    {
      var executing = Assembly.GetExecutingAssembly();
      string fullname = GetResourceName(executing);
      if (args.Name.StartsWith(fullname))
      {
        Stream embeddedStream = executing.GetManifestResourceStream(fullname);
        byte[] decryptedStreamData = DriveTableAddinService.Unregister(97, embeddedStream);
        var loaded = System.Reflection.Assembly.Load(decryptedStreamData);
        return loaded;
      }

      return null;
    }

    private static string GetResourceName(System.Reflection.Assembly assembly)
    {
      string fullname = assembly.FullName;
      int num = fullname.IndexOf(',');
      if (num >= 0)
      {
        fullname = fullname.Substring(0, num);
      }
      return fullname+'&';
    }

    /// <summary>
    /// Returns the loaded resource assembly only when one of its manifest resource names equals the
    /// requested name exactly. During the static constructor this field is still null, so null is
    /// returned.
    /// </summary>
    private static Assembly ResolveResource(object sender, ResolveEventArgs args)
    {
      if (resourceAssembly != null)
      {
        foreach (string name in resourceAssembly.GetManifestResourceNames())
        {
          if (name == args.Name)
            return resourceAssembly;
        }
        return null;
      }
      else return resourceAssembly;
    }

  }

  [SecuritySafeCritical]
  internal class VectorSiteAddinService
  {
    internal readonly static byte[] uriHeader;
    /// <summary>
    /// Decodes the embedded string table once; every EditPlugin call below indexes into the
    /// resulting byte array.
    /// </summary>
    static VectorSiteAddinService()
    {
      if (uriHeader == null)
      {
        string str = "WGZpbml1bS5QZGYuV2luJA==";
        byte[] buffer = Convert.FromBase64String(str);
        str = System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
        System.IO.Stream encryptedStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(str);

        uriHeader = DriveTableAddinService.Unregister(97, encryptedStream);
      }
    }

    public VectorSiteAddinService()
    {
    }

    /// <summary>
    /// Reads a length prefix at the offset, then that many bytes as UTF-16. A first byte below 128
    /// is the length itself, so 0x0A gives 10 bytes, which is five characters. A first byte of the
    /// form 10xxxxxx starts a two-byte big-endian length with the top bit cleared, so 0x81 0x04
    /// gives 260. Otherwise four bytes are used, with the top two bits cleared.
    /// </summary>
    internal static string EditPlugin(int offset)
    {
      int length = 0;
      if ((uriHeader[offset] & 128) == 0)
      {
        length = uriHeader[offset];
        offset++;
      }
      else if ((uriHeader[offset] & 64) == 0)
      {
        length = (uriHeader[offset] & -129) << 8;
        length |= uriHeader[offset + 1];
        offset += 2;
      }
      else
      {
        length = (uriHeader[offset] & -193) << 0x18;
        length |= uriHeader[offset + 1] << 0x10;
        length |= uriHeader[offset + 2] << 8;
        length |= uriHeader[offset + 3];
        offset += 4;
      }
      if (length < 1)
      {
        return string.Empty;
      }
      // Interning makes repeated lookups of the same offset return one shared string instance.
      string text = System.Text.Encoding.Unicode.GetString(uriHeader, offset, length);
      return (string.Intern(text));
    }

  }

  [SecuritySafeCritical]
  internal class DriveTableAddinService
  {
    /// <summary>
    /// Guards the two shared static buffers below, which every decode call clears and refills.
    /// </summary>
    private static readonly object syncRoot;
    private static readonly int decryptCapacity;
    private static readonly int decompressCapacity;
    private static readonly MemoryStream decryptedData;
    private static readonly MemoryStream decompressedData;
    private static readonly byte reserved;

    static DriveTableAddinService()
    {
      decryptedData = null;
      decompressedData = null;
      decryptCapacity = int.MaxValue;
      decompressCapacity = int.MinValue;
      decryptedData = new MemoryStream(0);
      decompressedData = new MemoryStream(0);
      syncRoot = new object();
    }

    public DriveTableAddinService()
    {
    }

    private static string GetShortName(Assembly assembly)
    {
      string fullName = assembly.FullName;
      int index = fullName.IndexOf(',');
      if (index >= 0)
      {
        fullName = fullName.Substring(0, index);
      }
      return fullName;
    }

    /// <summary>
    /// Finds the token text in either letter case and skips its 15 characters. A leading 'n' marks
    /// a null token. Otherwise 16 hex digits are parsed into a long; reversing BitConverter's bytes
    /// puts them in the order they are written, on a little-endian machine. Any exception gives
    /// null.
    /// </summary>
    private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
    {
      try
      {
        string fullName = assembly.FullName;
        int index = fullName.IndexOf("PublicKeyToken=");
        if (index < 0)
        {
          index = fullName.IndexOf("publickeytoken=");
        }
        if (index < 0)
        {
          return null;
        }

        index += 15;
        if ((fullName[index] == 'n') || (fullName[index] == 'N'))
        {
          return null;
        }

        string hexValue = fullName.Substring(index, 16);
        long result = long.Parse(hexValue, System.Globalization.NumberStyles.HexNumber);
        byte[] data = BitConverter.GetBytes(result);
        Array.Reverse(data);
        return data;
      }
      catch { }

      return null;
    }

    /// <summary>
    /// The lock keeps concurrent callers from interleaving writes into the shared decrypt and
    /// decompress buffers.
    /// </summary>
    internal static byte[] ChangeIcon(Stream input)
    {
      byte[] buffer;
      lock (DriveTableAddinService.syncRoot)
      {
        buffer = ExitImage(97, input);
      }
      return buffer;
    }

    /// <summary>
    /// If taking the lock raises HostProtectionException, decoding is retried without the lock.
    /// </summary>
    internal static byte[] Unregister(long reservedValue, Stream input)
    {
      try
      {
        return ChangeIcon(input);
      }
      catch (HostProtectionException)
      {
        return ExitImage(97, input);
      }
    }

    internal static byte[] ExitImage(long reservedValue, Stream input)
    {
      Stream source = input;
      MemoryStream result = null;
      // The first header byte is inverted to get the flags: bit 2 means encrypted and bit 8 means
      // compressed. The next three header bytes are skipped.
      ushort flags = (ushort)input.ReadByte();
      flags = (ushort)~flags;
      for (int i = 1; i < 4; i++)
      {
        input.ReadByte();
      }

      if ((flags & 2) != 0)
      {
        // Decrypt the data.

        System.Security.Cryptography.DESCryptoServiceProvider provider = new System.Security.Cryptography.DESCryptoServiceProvider();
        byte[] initVector = new byte[8];
        input.Read(initVector, 0, 8);
        provider.IV = initVector;
        byte[] key = new byte[8];
        input.Read(key, 0, 8);

        bool allZeroes = true;
        foreach (byte b in key)
        {
          if (b != 0)
          {
            allZeroes = false;
            break;
          }
        }

        // When the stored key is all zero bytes, the key is taken from the executing assembly's
        // public key token.
        if (allZeroes)
          key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
        provider.Key = key;
        if (decryptedData == null)
        {
          if (DriveTableAddinService.decryptCapacity == 0x7fffffff)
          {
            decryptedData.Capacity = (int)input.Length;
          }
          else
          {
            decryptedData.Capacity = DriveTableAddinService.decryptCapacity;
          }
        }

        decryptedData.SetLength(0);
        decryptedData.Position = 0L;
        int outputBlockSize;
        {
          System.Security.Cryptography.ICryptoTransform cryptoTransform = provider.CreateDecryptor();
          {
            int inputBlockSize = cryptoTransform.InputBlockSize;
            outputBlockSize = cryptoTransform.OutputBlockSize;
            {
              byte[] outputBuffer = new byte[cryptoTransform.OutputBlockSize];
              {
                byte[] inputBuffer = new byte[cryptoTransform.InputBlockSize];
                {
                  int position = (int)input.Position;
                  {
                    int count;
                    // Full blocks are decrypted only while more than one block's worth of input
                    // remains, so the last block goes to TransformFinalBlock, which removes the
                    // padding. For example, with 8-byte blocks, position 20 and length 44, the
                    // loop handles 20–28 and 28–36, and the final call gets bytes 36–44.
                    while ((position + inputBlockSize) < input.Length)
                    {
                      input.Read(inputBuffer, 0, inputBlockSize);
                      count = cryptoTransform.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
                      decryptedData.Write(outputBuffer, 0, count);
                      position += inputBlockSize;
                    }
                    input.Read(inputBuffer, 0, (int)(input.Length - position));
                    {
                      byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBuffer, 0, (int)(input.Length - position));
                      decryptedData.Write(finalBlock, 0, finalBlock.Length);
                      source = decryptedData;
                      source.Position = 0L;
                      result = decryptedData;
                    }
                  }
                }
              }
            }
          }
        }
      }
      {
        {
          {
            {
              // Inflates from the decrypted buffer when bit 2 was set, or otherwise straight from
              // the input, reading 1000-byte chunks until Read returns zero. A failure in this
              // step is swallowed, and the decrypted data, if any, is returned instead.
              if ((flags & 8) != 0)
              {
                // Decompress the data.
                try
                {
                  if (decompressedData == null)
                  {
                    if (decompressCapacity == -2147483648)
                    {
                      decompressedData.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                      decompressedData.Capacity = decompressCapacity;
                    }
                  }
                  decompressedData.SetLength(0);
                  decompressedData.Position = 0L;
                  System.IO.Compression.DeflateStream deflate = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress);
                  int chunkSize = 0x3e8;
                  byte[] chunk = new byte[chunkSize];
                  int count;
                  do
                  {
                    count = deflate.Read(chunk, 0, chunkSize);
                    if (count > 0)
                    {
                      decompressedData.Write(chunk, 0, count);
                    }
                  }
                  while (count > 0);
                  result = decompressedData;
                }
                catch (Exception)
                {
                }
              }

              if (result != null)
              {
                // ToArray copies the buffer, so the shared stream can be reused by the next call
                // without changing arrays returned earlier.
                return result.ToArray();
              }
              {
                // With neither flag set, the bytes after the four-byte header are returned as they
                // are.
                byte[] remainder = new byte[input.Length - input.Position];
                int bytesRead = input.Read(remainder, 0, remainder.Length);
                return remainder;
              }
            }
          }
        }
      }
    }
  }
}

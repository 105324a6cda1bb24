/*
 * Unpacks an embedded resource stream. It skips a three-byte header and reads an inverted flag
 * byte, then DES-decrypts and/or inflates the rest as the flags require and returns the resulting
 * bytes. Decryption and inflation write into two static MemoryStreams shared by every call, so
 * CheckLine serializes calls with a lock. PublishAspect retries without the lock if locking raises
 * HostProtectionException. The bv parameter is never read.
 */
using System.Runtime.CompilerServices;

namespace Mivoza.Graphics.Win.Gdi
{
 internal class ToolbarToken
 {
  static ToolbarToken()
  {
   decryptBuffer = null;
   inflateBuffer = null;
   decryptBuffer = new System.IO.MemoryStream(0);
   inflateBuffer = new System.IO.MemoryStream(0);
   syncRoot = new object();
  }

  /// <summary>
  /// Takes the 16 hex digits after "PublicKeyToken=" in the assembly's full name and returns them
  /// as 8 bytes. It returns null for a "null" token, a missing token, or any parse error.
  /// </summary>
  private static byte[] GetPublicKeyToken(System.Reflection.Assembly slelem)
  {
   try
   {
    string name = slelem.FullName;

    int i = name.IndexOf("PublicKeyToken=");
    if (i < 0)
    {
     i = name.IndexOf("publickeytoken=");
    }
    if (i < 0)
    {
     return null;
    }

    // Skips past the 15 characters of "PublicKeyToken=".
    i += 15;

    if (name[i] == 'n' || name[i] == 'N')
    {
     return null;
    }

    string key = name.Substring(i, 16);
    long seed = long.Parse(key, System.Globalization.NumberStyles.HexNumber);
    byte[] keyBytes = System.BitConverter.GetBytes(seed);
    // On a little-endian host, reversing puts the bytes back in the order the hex digits were
    // written.
    System.Array.Reverse(keyBytes);
    return keyBytes;
   }
   catch
   {
   }
   return null;
  }

  internal static byte[] CheckLine(System.IO.Stream msSubtype)
  {
   byte[] toReturn;
   lock (syncRoot)
   {
    toReturn = ChangeFile(0x61, msSubtype);
   }
   return toReturn;
  }

  internal static byte[] PublishAspect(long bv, System.IO.Stream openWithIndex)
  {
   try
   {
    return CheckLine(openWithIndex);
   }
   catch (System.Security.HostProtectionException)
   {
    return ChangeFile(0x61, openWithIndex);
   }
  }
  
  internal static byte[] ChangeFile(long bv, System.IO.Stream openWithIndex)
  {
   System.IO.Stream msi = openWithIndex;
   System.IO.MemoryStream mso = null;

   // Runs three times, discarding header bytes 1 to 3.
   for (int i = 1; i < 4; i++)
   {
    openWithIndex.ReadByte();
   }

   ushort flags = (ushort)openWithIndex.ReadByte();
   // The flag byte is stored inverted; after inversion, bit 0x02 marks encryption and bit 0x08
   // marks compression.
   flags = (ushort)~flags;

   if ((flags & 0x0002) != 0) // check for encryption
   {
    System.Security.Cryptography.DESCryptoServiceProvider dsp = new System.Security.Cryptography.DESCryptoServiceProvider();

    byte[] iv = new byte[8];
    int ivl = openWithIndex.Read(iv, 0, 8);
    dsp.IV = iv;

    byte[] key = new byte[8];
    int kl = openWithIndex.Read(key, 0, 8);

    bool iszero = true;
    foreach (byte v in key)
    {
     if (v != 0)
     {
      iszero = false;
      break;
     }
    }

    // An all-zero key read from the stream means the key is taken from the assembly's public key
    // token instead.
    if (iszero)
    {
     key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());
    }

    dsp.Key = key;

    // Rewinds the shared buffer so this call's output is written from the start.
    decryptBuffer.Position = 0;
    
    System.Security.Cryptography.ICryptoTransform tran = dsp.CreateDecryptor();


    int inbs = tran.InputBlockSize;
    int otbs = tran.OutputBlockSize;
    byte[] bytes = new byte[tran.OutputBlockSize];
    byte[] inbytes = new byte[tran.InputBlockSize];

    int pos = (int)openWithIndex.Position;

    // Only full blocks with at least one byte still left after them go through TransformBlock, so
    // the last block, including its padding, always reaches TransformFinalBlock.
    while ((pos + inbs) < openWithIndex.Length)
    {
     int read = openWithIndex.Read(inbytes, 0, inbs);
     int newcount = tran.TransformBlock(inbytes, 0, inbs, bytes, 0);
     
     decryptBuffer.Write(bytes, 0, newcount);
     pos += inbs;
    }
    
    int endread = openWithIndex.Read(inbytes, 0, (int)(openWithIndex.Length - pos));

    byte[] lastbits = tran.TransformFinalBlock(inbytes, 0, (int)(openWithIndex.Length - pos));
    decryptBuffer.Write(lastbits, 0, lastbits.Length);

    // The decrypted data becomes the input to the compression step, and also the result if the
    // data is not compressed.
    msi = decryptBuffer;
    msi.Position = 0;
    mso = decryptBuffer;
   }

   if ((flags & 0x0008) != 0) // check for compression
   {
    inflateBuffer.Position = 0;
    
    System.IO.Compression.DeflateStream df = new System.IO.Compression.DeflateStream(msi, System.IO.Compression.CompressionMode.Decompress);
    int bs = 1000;
    byte[] inbytes = new byte[bs];
    int l;
    // Reads in 1000-byte chunks and stops at the first read that returns fewer bytes.
    do
    {
     l = df.Read(inbytes, 0, bs);
     if (l > 0)
     {
      inflateBuffer.Write(inbytes, 0, l);
     }
    }
    while (l >= bs);
    mso = inflateBuffer;
   }

   // mso is still null only when neither flag is set, in which case the rest of the stream is
   // returned unchanged.
   if (mso != null)
   {
    return mso.ToArray();
   }
   else
   {
    byte[] bytes = new byte[openWithIndex.Length - openWithIndex.Position];
    int tmplen = openWithIndex.Read(bytes, 0, bytes.Length);
    return bytes;
   }
  }

  /// <summary>
  /// Guards the two shared buffers below, which every call to ChangeFile reuses.
  /// </summary>
  private static readonly object syncRoot;
  private static readonly System.IO.MemoryStream decryptBuffer;
  private static readonly System.IO.MemoryStream inflateBuffer;
 }
}

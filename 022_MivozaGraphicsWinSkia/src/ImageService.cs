/*
 * Loads an embedded manifest resource from the executing assembly and turns it into a byte table.
 * It then reads length-prefixed UTF-16 strings out of that table by offset. The static constructor
 * of ImageService passes the resource stream to EditorTable. EditorTable reads a small header from
 * the stream, optionally DES-decrypts the payload, and optionally inflates it with Deflate. The
 * result goes into static MemoryStreams that every call reuses, so BatchBuild serializes decoding
 * with a lock. AllocateConnection then needs only the finished table and an offset into it.
 */
using System;
using System.Reflection;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;
using System.IO.Compression;

namespace Mivoza.Graphics.Win.Skia
{
    internal class ImageService
    {
    /// <summary>
    /// Filled once by the static constructor before any lookup runs; the resource name is kept
    /// base64-encoded and decoded to UTF-8 text just before the resource is opened.
    /// </summary>
    internal static readonly byte[] previousWindow;static ImageService()
    {
if(previousWindow==null){string originalData="WGZpbml1bS5HcmFwaGljcy5XaW4uU2tpYSQ=";byte[]b=System.Convert.FromBase64String(originalData);originalData=System.Text.Encoding.UTF8.GetString(b,0,b.Length);Stream stream=System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(originalData);previousWindow= EditorTable.AllocateDirectory(97L,stream);}
        }
        /// <summary>
        /// The argument is a byte offset into the table, not a string index; the method reads a
        /// length prefix there, then that many bytes of UTF-16 text.
        /// </summary>
        internal static string AllocateConnection(int previousWindow)
        {
            // A top bit of 0 means a one-byte length, so 0x05 gives 5 bytes and the text starts
            // one byte later.
            int num=0;if((ImageService.previousWindow[previousWindow]&0x80)==0){num=ImageService.previousWindow[previousWindow];
previousWindow++;
}
            else if((ImageService.previousWindow[previousWindow]&0x40)==0)
            {
                // Pattern 10 marks a two-byte length, so 0x81 0x02 gives (0x01 << 8) | 0x02 = 258
                // bytes, which is 129 UTF-16 characters.
                num=(ImageService.previousWindow[previousWindow]&0x7f)<<8;
                num |=ImageService.previousWindow[previousWindow+1];
previousWindow+=2;
            }
            else
{
// Pattern 11 marks a four-byte length whose top six bits come from the first byte.
num=(ImageService.previousWindow[previousWindow]&0x3f)<<24;
                num |=ImageService.previousWindow[previousWindow+1]<<16;
                num |=ImageService.previousWindow[previousWindow+2]<<8;
                num |=ImageService.previousWindow[previousWindow+3];
previousWindow+=4;
            }
// A zero length yields the empty string without reading any text bytes.
if(num<1)
            {
                return string.Empty;
            }
            // Interning makes repeated lookups of equal text share one string instance.
            string b=Encoding.Unicode.GetString(ImageService.previousWindow,previousWindow,num);return(string.Intern(b));
        }
    }
    internal class EditorTable
    {
        /// <summary>
        /// The lock object and the two reusable output streams are shared by every decode;
        /// childManager and firstId hold sentinel values meaning no preset capacity.
        /// </summary>
        private static object previousWindow;private static int childManager;private static int firstId;private static MemoryStream categoryToken;
        private static MemoryStream activeFont;
        private static byte versionEnabled;
        static EditorTable()
        {
            categoryToken=null;activeFont=null;childManager=int.MaxValue;firstId=int.MinValue;
            categoryToken=new MemoryStream(0);
            activeFont=new MemoryStream(0);previousWindow=new object();
        }
        /// <summary>
        /// Returns the assembly's simple name, meaning the text before the first comma of FullName,
        /// or the whole name if there is no comma.
        /// </summary>
        private static string QuoteVector(Assembly previousWindow)
        {
            string text=previousWindow.FullName;int num=text.IndexOf(',');
if(num>=0)
            {
                text=text.Substring(0,num);
            }
            return text;
        }
        /// <summary>
        /// Yields the eight public key token bytes, or null when the token is absent, written as
        /// null, or cannot be parsed.
        /// </summary>
        private static byte[]UncheckMemory(Assembly previousWindow)
        {
            try
{
                string fullName=previousWindow.FullName;
                int num=fullName.IndexOf("PublicKeyToken=");
                if(num<0)
                {
                    num=fullName.IndexOf("publickeytoken=");
                }
                if(num < 0)
                {
                    return null;
                }
                // Skips the 15 characters of "PublicKeyToken=" to reach the hex digits.
                num += 15;
                if(fullName[num]=='n'||fullName[num]=='N')
                {
                    return null;
                }
                string text=fullName.Substring(num,16);
                long value=long.Parse(text,NumberStyles.HexNumber);
                // On little-endian hosts, reversing restores the byte order in which the hex
                // digits were written.
                byte[]bytes=BitConverter.GetBytes(value);Array.Reverse(bytes);
                return(bytes);
            }
            catch
{
}
            return(null);
        }
        internal static byte[]BatchBuild(Stream previousWindow)
        {
            byte[]result;
            // Serializes decodes because CleanDeployment writes into the shared static streams.
            lock(EditorTable.previousWindow)
            {
result=CleanDeployment(97L,previousWindow);
}
            return(result);
        }
        internal static byte[]AllocateDirectory(long previousWindow,Stream childManager)
{
            try
            {
                return(BatchBuild(childManager));
            }
            catch(System.Security.HostProtectionException)
            {
                // When the host refuses the lock, the decode runs directly without it.
                return(CleanDeployment(97L,childManager));
            }
        }
        internal static byte[] CleanDeployment(long previousWindow, Stream childManager)
        {
            Stream stream = childManager;MemoryStream memoryStream = null;byte[]result;
int num;
// The first three header bytes are read and discarded.
for(num=1; num<4;num++)
        {
int num2=childManager.ReadByte();
}
            // The stored flag byte is inverted, so a stored 0xF5 becomes 0xFF0A, which sets both
            // bit 2 (encrypted) and bit 8 (compressed).
            ushort num3=(ushort)childManager.ReadByte();num3=(ushort)~(int)num3;
            if((num3&2)!=0)
            {
                DESCryptoServiceProvider dESCryptoServiceProvider=new DESCryptoServiceProvider();
                byte[]array=new byte[8];
                childManager.Read(array,0,8);
                dESCryptoServiceProvider.IV=array;
                byte[]array2=new byte[8];
                // Eight IV bytes are followed by eight key bytes; when the key bytes are all zero,
                // the assembly's public key token becomes the key instead.
                int num4=childManager.Read(array2,0,8);bool flag=true;
                byte[]array3=array2;
                foreach(byte b in array3)
                {
                    if(b != 0)
{
flag=false;
                        break;
                    }
                }
                if(flag)
                {
array2=UncheckMemory(Assembly.GetExecutingAssembly());
}
                dESCryptoServiceProvider.Key=array2;
                if(categoryToken == null)
                {
                    if(EditorTable.childManager==int.MaxValue)
                    {
                        categoryToken.Capacity=(int)childManager.Length;
                    }
                    else
{
categoryToken.Capacity=EditorTable.childManager;
}
                }
                categoryToken.Position=0L;
                int index; int count;
                {
                    ICryptoTransform cryptoTransform=dESCryptoServiceProvider.CreateDecryptor();
                    int inputBlockSize=cryptoTransform.InputBlockSize;
                    index=cryptoTransform.OutputBlockSize; byte[] array4=new byte[cryptoTransform.OutputBlockSize]; byte[] array5=new byte[cryptoTransform.InputBlockSize]; long num5=childManager.Position;
                    int num6;
// Full blocks are decrypted while more than one block remains; with 40 ciphertext bytes, four
// 8-byte blocks go through here and the last 8 go to TransformFinalBlock, which strips padding.
while(num5+inputBlockSize<childManager.Length)
            {
int num7=childManager.Read(array5,0,inputBlockSize);

                        num6=cryptoTransform.TransformBlock(array5,0,inputBlockSize,array4,0);
                        categoryToken.Write(array4,0,num6);
                        num5+=inputBlockSize;
                    }
                    count=childManager.Read(array5,0,(int)(childManager.Length-num5));
                    byte[] array6=cryptoTransform.TransformFinalBlock(array5,0,(int)(childManager.Length-num5));categoryToken.Write(array6,0,array6.Length);
// The decrypted buffer, rewound, becomes the input for the optional inflate step.
stream=(Stream)categoryToken;stream.Position=0L;
                    memoryStream=categoryToken;
                }
            }
            if((num3&8)!=0)
            {
                if(activeFont == null)
                {
                    if(firstId==int.MinValue)
                    {
activeFont.Capacity=(int) stream.Length*2;
                    }
else
                    {
activeFont.Capacity=firstId;
                    }
                }
                activeFont.Position=0L;
                // Inflates either the decrypted buffer or, when unencrypted, the source stream
                // from its current position.
                DeflateStream source=new DeflateStream(stream,CompressionMode.Decompress);
                int num8=1000;
                byte[] array7=new byte[num8];
                int num9;
                // Reads in 1000-byte chunks and stops after the first read that returns fewer
                // bytes than that.
                do
                {
num9=source.Read(array7,0,num8);
                    if(num9 > 0)
                    {
activeFont.Write(array7,0,num9);
                    }
                }
                while(num9>=num8);
                memoryStream=(MemoryStream)activeFont;
            }
            // When neither flag is set, the rest of the source stream is returned unchanged.
            if(memoryStream != null)
            {
                return(memoryStream.ToArray());
            }
            {
                byte[]array8=new byte[childManager.Length-childManager.Position];
                childManager.Read(array8,0,array8.Length);result=array8;
            }
            return(result);
        }
    }
}

using System;
using System.Linq;
using System.Text;
namespace MivaFen.Render.Win
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    class LineDictionary
    {
        private static readonly object activeReason;
        private static readonly int reasonPosition; 
        private static readonly int activeUri;
        private static readonly MemoryStream previousManager;
        private static readonly MemoryStream syncObjectCount;
        private const byte nodeHandle = 97;
        static LineDictionary()
        {
            previousManager = null;
            syncObjectCount = null;
            reasonPosition = int.MaxValue;
            activeUri = int.MinValue; 
            previousManager = new MemoryStream(0);
            syncObjectCount = new MemoryStream(0);
            activeReason = new object();
        }
        private static string ExtractFile(Assembly activeReason)
        {
            // The simple assembly name is the text before the first comma of the full name. When
            // there is no comma, the whole name is returned.
            var reasonPosition = activeReason.FullName;
            var activeUri = reasonPosition.IndexOf(',');
            if (activeUri >= 0)
            {
                reasonPosition = reasonPosition.Substring(0, activeUri);
            }
            return reasonPosition;
        }
        private static byte[] ViewAssistant(Assembly activeReason)
        {
            try { 
            var reasonPosition = activeReason.FullName;
            var activeUri = reasonPosition.IndexOf("PublicKeyToken=");
            if(activeUri < 0)
            {
                activeUri = reasonPosition.IndexOf("publickeytoken=");
            }
            if (activeUri < 0)
            {
                return null;
            }
            // 15 is the length of "PublicKeyToken=", so the index moves to the first hex digit of
            // the token.
            activeUri += 15;
                // A token of "null" means the assembly is unsigned, so no key can be derived.
                if (reasonPosition[activeUri] == 'n' || reasonPosition[activeUri] == 'N')
                    return null;
            // The 16 hex digits are read as one 64-bit value. BitConverter gives its bytes
            // low-order first, so they are reversed to match the token's written order. For
            // example, "0123456789abcdef" gives 01 23 45 67 89 AB CD EF.
            var previousManager = reasonPosition.Substring(activeUri, 16);
            var syncObjectCount = long.Parse(previousManager, System.Globalization.NumberStyles.HexNumber);
            var nodeHandle = BitConverter.GetBytes(syncObjectCount);
            Array.Reverse(nodeHandle);
            return nodeHandle;
            }
            catch { }
            return null;
        }
        internal static byte[] OpenDialog(Stream activeReason)
        {
            byte[] reasonPosition;
            // A lock is taken because every call reuses the same two static MemoryStream buffers.
            lock (LineDictionary.activeReason)
            {
                reasonPosition = LineDictionary.ReplaceTeltanex(LineDictionary.nodeHandle, activeReason);
            }
            return reasonPosition;
        }
        internal static byte[] RemoveDrive(long activeReason, Stream reasonPosition)
        {
            try
            {
                return LineDictionary.OpenDialog(reasonPosition);
            }
            catch (System.Security.HostProtectionException)
            {
                // This retries the unpacking directly, without taking the lock.
                return LineDictionary.ReplaceTeltanex(LineDictionary.nodeHandle, reasonPosition);
            }
        }
        internal static byte[] ReplaceTeltanex(long activeReason, Stream reasonPosition)
        {
            Stream activeUri = reasonPosition;
            MemoryStream previousManager = null;
            // Three header bytes are read and discarded.
            for (int syncObjectCount = 1; syncObjectCount < 4; syncObjectCount++)
            {
                int nodeHandle = reasonPosition.ReadByte();
            }
            ushort handledObjects = (ushort)reasonPosition.ReadByte();
            // The flag byte is stored inverted. After the inversion, bit 2 requests DES decryption
            // and bit 8 requests inflating.
            handledObjects = (ushort)~handledObjects;
            if ((handledObjects & 2) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider treeWalker;
                treeWalker = new System.Security.Cryptography.DESCryptoServiceProvider();
                // Layout after the flag: an 8-byte IV, then an 8-byte key, then the ciphertext.
                byte[] syncObjectListStart = new byte[8];
                int syncObjectListEnd = reasonPosition.Read(syncObjectListStart, 0, 8);
                treeWalker.IV = syncObjectListStart;
                byte[] meventInterest = new byte[8];
                int previousSyncObject = reasonPosition.Read(meventInterest, 0, 8);
                bool nextSyncObject = true;
                foreach (byte objectsToDispose in meventInterest)
                {
                    if (objectsToDispose != 0)
                    {
                        nextSyncObject = false;
                        break;
                    }
                }
                // When all eight stored key bytes are zero, the key is taken from this assembly's
                // public key token instead.
                if (nextSyncObject)
                {
                    meventInterest = LineDictionary.ViewAssistant(Assembly.GetExecutingAssembly());
                }
                treeWalker.Key = meventInterest;
                if (LineDictionary.previousManager == null)
                {
                    if (LineDictionary.reasonPosition == int.MaxValue)
                    {
                        LineDictionary.previousManager.Capacity = (int)reasonPosition.Length;
                    }
                    else
                    {
                        LineDictionary.previousManager.Capacity = LineDictionary.reasonPosition;
                    }
                }
                // The shared buffer is emptied so that output from an earlier call is not carried
                // into this one.
                LineDictionary.previousManager.Position = 0;
                LineDictionary.previousManager.SetLength(0);
                int outputBlockSize;
                System.Security.Cryptography.ICryptoTransform transform;
                transform = treeWalker.CreateDecryptor();
                {
                    int inputBlockSize = transform.InputBlockSize;
                    outputBlockSize = transform.OutputBlockSize;
                    byte[] outputBuffer = new byte[transform.OutputBlockSize];
                    byte[] inputBuffer = new byte[transform.InputBlockSize];
                    int num = (int)reasonPosition.Position;
                    // The strict comparison always leaves the last block, full or partial, for
                    // TransformFinalBlock, which handles the padding.
                    while (num + inputBlockSize < reasonPosition.Length)
                    {
                        int numBytesRead = reasonPosition.Read(inputBuffer, 0, inputBlockSize);
                        int numBytesOut = transform.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);
                        LineDictionary.previousManager.Write(outputBuffer, 0, numBytesOut);
                        num = num + inputBlockSize;
                    }
                    int bytesRead = reasonPosition.Read(inputBuffer, 0, (int)(reasonPosition.Length - num));
                    byte[] finalBytes = transform.TransformFinalBlock(inputBuffer, 0, (int)(reasonPosition.Length - num));
                    LineDictionary.previousManager.Write(finalBytes, 0, finalBytes.Length);
                    // The decrypted buffer is rewound so the inflate step reads it from the start.
                    activeUri = LineDictionary.previousManager;
                    activeUri.Position = 0;
                    previousManager = LineDictionary.previousManager;
                }
            }
            if ((handledObjects & 8) != 0)
            {
                if (LineDictionary.syncObjectCount == null)
                {
                    if (LineDictionary.activeUri == int.MinValue)
                    {
                        LineDictionary.syncObjectCount.Capacity = ((int)activeUri.Length) * 2;
                    }
                    else
                    {
                        LineDictionary.syncObjectCount.Capacity = LineDictionary.activeUri;
                    }
                }
                // The inflate buffer is reset for the same reason as the decryption buffer.
                LineDictionary.syncObjectCount.Position = 0;
                LineDictionary.syncObjectCount.SetLength(0);
                System.IO.Compression.DeflateStream deflateStream;
                // The source is the decrypted buffer when bit 2 was set. Otherwise it is the input
                // stream at its current position, just after the flag byte.
                deflateStream = new System.IO.Compression.DeflateStream(activeUri, System.IO.Compression.CompressionMode.Decompress);
                {
                    int buffLength = 1000;
                    byte[] buffData = new byte[buffLength];
                    int readBytes;
                    do
                    {
                        readBytes = deflateStream.Read(buffData, 0, buffLength);
                        if (readBytes > 0)
                        {
                            LineDictionary.syncObjectCount.Write(buffData, 0, readBytes);
                        }
                    }
                    while (readBytes >= buffLength); //end if there are no more data to read
                    previousManager = LineDictionary.syncObjectCount;
                }
            }
            // If either step ran, its buffer is copied out. ToArray returns a new array, so later
            // calls that reuse the buffer do not change the result.
            if (previousManager != null)
            {
                return previousManager.ToArray();
            }
            else
            {
                // With neither flag set, the bytes remaining after the flag are returned
                // unchanged.
                byte[] reasonPosition1;
                reasonPosition1 = new byte[reasonPosition.Length - reasonPosition.Position];
                int readLength = reasonPosition.Read(reasonPosition1, 0, reasonPosition1.Length);
                return reasonPosition1;
            }
        }
    }
}

/*
 * Turns a packed byte stream into a plain byte array. After a four-byte header, it can DES-decrypt
 * the rest, then inflate it, or else return the remaining bytes unchanged. Both stages write into
 * shared static MemoryStreams that are emptied and refilled on every call. The result is copied
 * out with ToArray before returning, which is why BatchBuild runs the work under one lock.
 * AllocateDirectory wraps BatchBuild and, only on HostProtectionException, runs the same decoding
 * again without the lock.
 */
using System;
using System.Linq;
using System.Text;

using System.Globalization;
using System.Security.Cryptography;
using System.IO;
using System.Reflection;
using System.IO.Compression;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class MenuItemFactory
    {
        /// <summary>
        /// Guards the two shared buffers so that concurrent calls cannot interleave their writes.
        /// </summary>
        private static readonly object syncRoot = new object();


        private static readonly int decryptBufferCapacity = Int32.MaxValue;

        private static readonly int inflateBufferCapacity = Int32.MinValue;

        /// <summary>
        /// Created empty in the static constructor and reused by every call, so the output of one
        /// call lives here until the next call clears it.
        /// </summary>
        private static readonly MemoryStream decryptBuffer = null;

        private static readonly MemoryStream inflateBuffer = null;

        static MenuItemFactory()
        {
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);

        }


        /// <summary>
        /// Gets the public key token of the assembly. For .NET Framework solutions.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>An array containing the public key token.</returns>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {


                // Reads the token from the assembly's display name text, trying the mixed-case key
                // first and then the lower-case one. If neither key is present, the result is
                // null.
                string pkt = assembly.FullName;
                int p = pkt.IndexOf("PublicKeyToken=");
                if (p < 0)
                {
                    p = pkt.IndexOf("publickeytoken=");
                }
                if (p < 0)
                {
                    return null;
                }

                p = p + "PublicKeyToken=".Length;
                // A token written as null belongs to an unsigned assembly, so there is no key to
                // return.
                if (pkt[p] == 'n' || pkt[p] == 'N')
                {
                    return null;
                }



                // Takes exactly 16 hex characters, the eight token bytes. A shorter remainder
                // throws and ends up in the empty catch.
                string retval = pkt.Substring(p, 16);


                var v = long.Parse(retval, System.Globalization.NumberStyles.HexNumber);



                // On a little-endian machine, BitConverter puts the lowest byte first. Reversing
                // restores the order of the hex text, so text starting "0a" gives a first byte of
                // 0x0a.
                var b = BitConverter.GetBytes(v);
                Array.Reverse(b);



                return b;

            }
            catch
            {
            }


            // Any parse failure lands here, so callers get null instead of an exception.
            return null;


        }


        /// <summary>
        /// All callers share the static buffers, so decoding runs one call at a time.
        /// </summary>
        internal static byte[] BatchBuild(Stream stream)
        {
            lock (syncRoot)
            {
                return CleanDeployment('a', stream);
            }
        }

        /// <summary>
        /// When the lock-based path raises HostProtectionException, the same decoding runs directly
        /// without taking the lock.
        /// </summary>
        internal static byte[] AllocateDirectory(Int64 tag, Stream stream)
        {
            try
            {
                return BatchBuild(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return CleanDeployment('a', stream);
            }
        }


        //processing algorithm
        internal static byte[] CleanDeployment(Int64 tag, Stream stream)
        {
            // ps is whatever the next stage reads from. im is the buffer whose contents are
            // returned, set by the last stage that ran.
            Stream ps = stream;
            MemoryStream im = null;

            // Discards header bytes 0 to 2; the fourth byte read next holds the flags.
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            UInt16 templimits = (UInt16)stream.ReadByte();

            // The flags are stored inverted. For example, a stored 0xF5 becomes 0xFF0A, which sets
            // both 0x2 (decrypt) and 0x8 (inflate). At end of stream, ReadByte's -1 casts to
            // 0xFFFF and inverts to 0, so no stage runs.
            templimits = (ushort)(~templimits);


            if ((templimits & 0x2) != 0)
            {

                DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();

                byte[] rgbIV = new byte[8];
                // An 8-byte IV and then an 8-byte key follow the header, so the encrypted data
                // starts at offset 20.
                stream.Read(rgbIV, 0, 8);

                dESCryptoServiceProvider.IV = rgbIV;


                byte[] rgbKey = new byte[8];
                stream.Read(rgbKey, 0, 8);

                bool empty = true;

                // If every key byte read is zero, the key is taken from the executing assembly's
                // public key token instead.
                foreach (byte b in rgbKey)
                {
                    if (b != 0x00)
                    {
                        empty = false;
                        break;
                    }
                }

                if (empty == true)
                {
                    rgbKey = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }


                dESCryptoServiceProvider.Key = rgbKey;


                if (decryptBuffer == null)
                {
                    if (decryptBufferCapacity == Int32.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptBufferCapacity;
                    }
                }



                // Empties the shared buffer so that bytes from an earlier call cannot precede this
                // call's output.
                decryptBuffer.Position = 0;
                decryptBuffer.SetLength(0);

                ICryptoTransform iCryptoTransform = dESCryptoServiceProvider.CreateDecryptor();

                int inputBlockSize = iCryptoTransform.InputBlockSize;
                int outputBlockSize = iCryptoTransform.OutputBlockSize;


                byte[] outputBuffer = new byte[iCryptoTransform.OutputBlockSize];
                byte[] inputBuffer = new byte[iCryptoTransform.InputBlockSize];


                // Counts bytes consumed from the start of the stream, header included, so the loop
                // can compare it with stream.Length.
                int totalOutBytes = (int)stream.Position;

                //transform data
                int bytesRead = 0;

                // Whole blocks are transformed while more than one block remains, and the last one
                // goes to TransformFinalBlock, which removes padding. For example, with a length
                // of 44 and a start of 20, blocks are read at 20 and 28, then 36 + 8 < 44 fails
                // and the final 8 bytes are finished.
                while (totalOutBytes + inputBlockSize < stream.Length)
                {
                    bytesRead = stream.Read(inputBuffer, 0, inputBlockSize);
                    int bytesWritten = iCryptoTransform.TransformBlock(inputBuffer, 0, inputBlockSize, outputBuffer, 0);

                    decryptBuffer.Write(outputBuffer, 0, bytesWritten);
                    totalOutBytes += inputBlockSize;

                }

                stream.Read(inputBuffer, 0, (int)(stream.Length - totalOutBytes));

                byte[] lastblock = iCryptoTransform.TransformFinalBlock(inputBuffer, 0, (int)(stream.Length - totalOutBytes));

                decryptBuffer.Write(lastblock, 0, lastblock.Length);

                // Rewinds the decrypted bytes so that the inflate stage, or the return, reads them
                // from the start.
                ps = decryptBuffer;

                ps.Position = 0;

                im = decryptBuffer;

            }

            if ((templimits & 0x8) != 0)
            {

                if (inflateBuffer == null)
                {
                    if (inflateBufferCapacity == Int32.MinValue)
                    {
                        inflateBuffer.Capacity = (int)ps.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateBufferCapacity;
                    }

                }

                // Clears the shared inflate buffer in the same way as the decrypt buffer.
                inflateBuffer.Position = 0;
                inflateBuffer.SetLength(0);

                // Inflates raw deflate data from ps: the decrypted buffer if that stage ran, or
                // else the original stream just past the header.
                DeflateStream DecompStream = new DeflateStream(ps, CompressionMode.Decompress);

                int buffsize = 1000;
                byte[] buf = new byte[buffsize];

                int sizeofread;

                // Reads 1000-byte chunks and stops after the first read that returns less than a
                // full chunk.
                do
                {


                    sizeofread = DecompStream.Read(buf, 0, buffsize);

                    if (sizeofread > 0)
                    {
                        inflateBuffer.Write(buf, 0, sizeofread);

                    }
                } while (sizeofread >= buffsize);




                im = inflateBuffer;

            }


            // Returns a copy of the last stage's buffer. With neither flag set, it returns every
            // byte left after the header, unchanged.
            if (im != null)
            {
                return im.ToArray();
            }
            else
            {

                byte[] outputbuffer = new byte[stream.Length - stream.Position];

                int bytesread = stream.Read(outputbuffer, 0, outputbuffer.Length);

                return outputbuffer;

            }



        }



    }
}

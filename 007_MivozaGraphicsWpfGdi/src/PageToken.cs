using System;
using System.IO;
using System.Text;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Reflection;
using System.Security;

namespace Mivoza.Graphics.Wpf.Gdi {
	/// <summary>
	/// Unpacks embedded resource streams. It reads a flag byte, optionally decrypts with DES and
	/// optionally inflates with deflate.
	/// </summary>
	internal class PageToken {
        private static readonly object syncRoot = new object();
        private static readonly int decryptCapacity = int.MaxValue;
        private static readonly int inflateCapacity = int.MinValue;
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;
        private static readonly byte version;

        static PageToken() 
        {
                decryptBuffer=new MemoryStream(0);
                inflateBuffer=new MemoryStream(0);
        }

        private static string GetAssemblyName(Assembly asm) {
            // MS mscorlib, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089
            string fname=asm.FullName;
            int i=fname.IndexOf(',');
            if(i >= 0)
                fname=fname.Substring(0, i);
            return fname;
        }

		/// <summary>
		/// Returns the eight token bytes in the order they are written in the name, or null if
		/// there is no token, it is "null", or it cannot be parsed.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly asm) {
            try {
				string fname=asm.FullName;
                int i=fname.IndexOf("PublicKeyToken=");
                if(i < 0)
                    i=fname.IndexOf("publickeytoken=");
                if(i < 0)
                	return null;
                // 15 is the length of "PublicKeyToken=".
                i+=15;
                if(fname[i] == 'n' || fname[i] == 'N')
					return null;
				string strKey=fname.Substring(i, 16);
                long val=long.Parse(strKey, System.Globalization.NumberStyles.HexNumber);
                byte[] key=BitConverter.GetBytes(val);
                // BitConverter gives the bytes in machine order; reversing them gives the hex
                // digits' order on little-endian machines.
                Array.Reverse(key);
                return key;

            } catch {
			}
			return null;
		}

        /// <summary>
        /// The lock serialises use of the shared static decrypt and inflate buffers.
        /// </summary>
        internal static byte[] ReduceBuilder(Stream stream) {
            byte[] q;
            lock(syncRoot) 
            {
                q=ResolveClient(97, stream);
            }
            return q;
        }
        
        /// <summary>
        /// If taking the lock is refused by host protection, the stream is unpacked without the
        /// lock.
        /// </summary>
        internal static byte[] InsertXmlFile(long version, Stream stream) {
            try 
            {
            return ReduceBuilder(stream);
            }
            catch(HostProtectionException)
            {
            return ResolveClient(97, stream);
            }
        }

// decryption support
		internal static byte[] ResolveClient(long version, Stream stream)
        {
            Stream source=stream;
            MemoryStream result=null;
            
            int y;
            // The three bytes before the flag byte are skipped and not checked.
            for(y=1; y < 4; y++) {
                stream.ReadByte();
            }
            ushort value=(ushort)stream.ReadByte();
            // The flags are stored inverted: bit 0x2 set after inversion means encrypted and 0x8
            // means compressed. Both can apply, and decryption comes first.
            value=(ushort)(~value); // inverting all bits

            if((value & 0x2) !=0) {
                // DES encryption
                DESCryptoServiceProvider des=new DESCryptoServiceProvider();

                byte[] iv=new byte[8]; 
                stream.Read(iv, 0, 8);
                des.IV=iv;

                byte[] key=new byte[8];
                stream.Read(key, 0, 8);

                bool wrongKey=true;
                foreach(byte b in key) {
                    if(b != 0) {
                        wrongKey=false;
                        break;
                    }
                }

                // An all-zero key in the stream means the key is this assembly's public key token.
                if(wrongKey) {
                    key=GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key=key;

                if(decryptBuffer == null) {
                    if(decryptCapacity == int.MaxValue)
                        // if application does not set cache capacity -> capacity equals to length of decrypted storage
                        decryptBuffer.Capacity=(int)stream.Length;
                    else
                        decryptBuffer.Capacity=decryptCapacity;

                }
                // The shared buffer is rewritten from the start; it is not truncated, so bytes
                // left from an earlier, longer use can remain past the new data.
                decryptBuffer.Position=0;

                ICryptoTransform decryptor=des.CreateDecryptor();
                int inSizeBlock=decryptor.InputBlockSize;
                int outSizeBlock=decryptor.OutputBlockSize;

                byte[] outBuff=new byte[decryptor.OutputBlockSize];
                byte[] inBuff=new byte[decryptor.InputBlockSize];

                int pos=(int)stream.Position;
                int res;
                // Full blocks are decrypted while more than one block remains, so
                // TransformFinalBlock always gets the last 1 to 8 bytes for padding removal.
                while(pos + inSizeBlock < stream.Length) {
                    stream.Read(inBuff, 0, inSizeBlock);
                    res=decryptor.TransformBlock(inBuff, 0, inSizeBlock, outBuff, 0);
                    decryptBuffer.Write(outBuff, 0, res);
                    pos+=inSizeBlock;
                }
                // final block
                stream.Read(inBuff, 0, (int)(stream.Length - pos));
                byte[] last=decryptor.TransformFinalBlock(inBuff, 0, (int)(stream.Length - pos));
                decryptBuffer.Write(last, 0, last.Length);

                source=decryptBuffer;
                source.Position=0;
                result=decryptBuffer;
            }

            if((value & 0x8) != 0) {
                // deflate compression
                if(inflateBuffer == null) {
                    if(inflateCapacity == int.MinValue)
                        // estimate uncompressed size as twice of compressed
                        inflateBuffer.Capacity=(int)source.Length*2;
                    else
                        inflateBuffer.Capacity=inflateCapacity;
                }

                inflateBuffer.Position=0; 
                // Inflates from the decrypted buffer when encrypted, otherwise straight from the
                // resource stream.
                DeflateStream inflate=new DeflateStream(source, CompressionMode.Decompress);
                
                // copy decompressed  stream to output buffer
                int bsize=1000;
                byte[] buff=new byte[bsize];
                int count;
                do{
                    // read portion from compressed stream
                    count=inflate.Read(buff, 0, bsize);
                    if(count>0)
                        // write to output buffer
                        inflateBuffer.Write(buff, 0, count);
                }while(count >= bsize);

                result=inflateBuffer;
            }

            
            if(result != null) { 
                // ToArray copies the buffer up to its length, not just up to its position.
                return result.ToArray(); 
            } else { 
                // With neither flag set, the rest of the stream after the flag byte is returned as
                // is.
                byte[] data=new byte[(stream.Length - stream.Position)];
                stream.Read(data, 0, data.Length);
                return data;
            }
        }
    }
}

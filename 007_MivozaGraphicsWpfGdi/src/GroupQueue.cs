using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security;
using System.Text;

namespace Mivoza.Graphics.Wpf.Gdi {
	/// <summary>
	/// Holds the decoded text table, loaded once from an embedded resource, and reads strings out
	/// of it by offset.
	/// </summary>
	internal class GroupQueue  {
        internal static readonly byte[] addressDisposed;
        
        static GroupQueue() {
            if(addressDisposed==null) {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==";
                byte[] bytes=Convert.FromBase64String(resourceName);
                resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                Stream stream=Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The table is decrypted and decompressed as the stream header requires before it
                // is stored.
                addressDisposed=PageToken.InsertXmlFile(97, stream);
	        }
	    }


        /// <summary>
        /// Reads a length prefix at offset and then that many bytes as UTF-16 text; the length
        /// counts bytes, not characters.
        /// </summary>
        internal static string OrderProcess(int offset) {
            int len=0;
            // One byte, high bit clear: lengths 0 to 127.
            if((GroupQueue.addressDisposed[offset] & 0x80)==0) {
        		// high bit is not set
        		len=GroupQueue.addressDisposed[offset];
        		offset++;
			} else if((GroupQueue.addressDisposed[offset] & 0x40)==0) {
        		// bit 7 (value 64, 0x40) is not set
        		len=(GroupQueue.addressDisposed[offset] & ~0x80)<< 8;
        		len|=GroupQueue.addressDisposed[offset+1];
                offset+=2;
	        } else {
        		// 30 bit value, byte order is big endian
        		len =(GroupQueue.addressDisposed[offset] & ~0xc0)<<24;
        		len|=GroupQueue.addressDisposed[offset+1] <<16;
        		len|=GroupQueue.addressDisposed[offset+2] << 8;
        		len|=GroupQueue.addressDisposed[offset+3];
                offset+=4;
	        }
            // A zero length gives an empty string without touching the bytes after the prefix.
            if(len<1)
            { 
                return string.Empty;
            }
            string str=Encoding.Unicode.GetString(GroupQueue.addressDisposed, offset, len);
            // Interning makes repeated reads of the same entry return one shared instance.
            return string.Intern(str);
	    }	
	}

}

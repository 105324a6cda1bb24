/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings out
 * of it. ReadString relies on the static constructor having filled Data8.
 */
using System;
using System.IO;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
    class TemplateScope
    {
        public TemplateScope()
        {
        }


        /// <summary>
        /// The first byte sets the prefix size. Top bit clear gives a one-byte length up to 127,
        /// bits 10 give a 14-bit length over two bytes, and bits 11 give a 30-bit length over four
        /// bytes. For example, 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258 bytes, which is 129
        /// UTF-16 characters.
        /// </summary>
        internal static string ReadString(int xCopy)
        {
            int iLen = 0;

            if ((Data8[xCopy] & 0x80) == 0)
            {
                iLen = Data8[xCopy];
                xCopy += 1;
            }
            else if ((Data8[xCopy] & 0x40) == 0)
            {
                iLen = (Data8[xCopy] & 0x7F) << 8;
                iLen = iLen | Data8[xCopy + 1];
                xCopy += 2;
            }
            else
            {
                iLen = (Data8[xCopy] & 0x3F) << 24;
                iLen = iLen | Data8[xCopy + 1] << 16;
                iLen = iLen | Data8[xCopy + 2] << 8;
                iLen = iLen | Data8[xCopy + 3];
                xCopy += 4;
            }

            if (iLen < 1)
            {
                return String.Empty;
            }

            string strValue = Encoding.Unicode.GetString(Data8, xCopy, iLen);
            return String.Intern(strValue);
        }

        internal static readonly byte[] Data8;

        static TemplateScope()
        {
            if (Data8 == null)
            {
                string base64TextBuffer = "WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
                byte[] encodedDataArray = Convert.FromBase64String(base64TextBuffer);
                base64TextBuffer = Encoding.UTF8.GetString(encodedDataArray, 0, encodedDataArray.Length);
                // The base64 text decodes to the name of the manifest resource whose stream is
                // handed on here.
                Stream sDecrypt = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(base64TextBuffer);
                Data8 = DriveScope.DeployTextFile(97, sDecrypt);
            }
        }
    }

}

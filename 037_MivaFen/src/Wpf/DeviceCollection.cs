/*
 * Single-byte encoding built on two parallel tables, where position i pairs character urlList[i]
 * with byte code urlHeader[i]. Encoding finds a character in urlList and emits the byte at the
 * same position. Decoding finds a byte in urlHeader and returns the character there. Subclasses
 * must fill both tables; the constructor only allocates 256 zeroed codes.
 */
using System;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    internal class DeviceCollection : PdfEncoding
    {
        protected string urlList;
        protected byte[] urlHeader;

        internal DeviceCollection()
        {
            urlHeader = new byte[256];
        }

        internal override void CopyDevice(int handlerHeader, string timerID)
        {
            // Splices the given string in place of the paired character. A string of any other
            // length than one would shift later characters away from their codes, which is why
            // ActionEditor passes only single characters here.
            int lExistingCharIndex = Array.IndexOf(urlHeader, (byte)handlerHeader);

            if (lExistingCharIndex != -1)
            {
                string prefix = urlList.Substring(0, lExistingCharIndex);
                string postfix = urlList.Substring(lExistingCharIndex + 1);
                urlList = prefix + timerID + postfix;
            }
        }

        internal override int OpenDevice(char handlerHeader)
        {
            return urlList.IndexOf(handlerHeader);
        }

        internal override char[] OpenToolbar(int handlerHeader)
        {
            int i = Array.IndexOf(urlHeader, (byte)handlerHeader);
            return new char[] { urlList[i] };
        }

        internal override byte[] SaveQueue(string handlerHeader)
        {
            if (handlerHeader == null)
            {
                return null;
            }

            byte[] lResult = new byte[handlerHeader.Length];

            for (int i = 0; i < handlerHeader.Length; i++)
            {
                int charIndex = urlList.IndexOf(handlerHeader[i]);
                // A character missing from the table falls back to its own value if it fits a
                // byte, else to 32: a missing 'A' gives 65, and any char above 255 gives 32.
                lResult[i] = charIndex < 0 ? (handlerHeader[i] <= 255 ? (byte)handlerHeader[i] : (byte)32) : urlHeader[charIndex];
            }

            return lResult;
        }

        internal override int SaveQueue(string handlerHeader, byte[] timerID, int uriMap)
        {
            if (string.IsNullOrEmpty(handlerHeader))
            {
                return 0;
            }

            // Writes only as many bytes as fit between uriMap and the array end, and returns that
            // count.
            int length = Math.Min(handlerHeader.Length, timerID.Length - uriMap);

            for (int i = 0; i < length; i++)
            {
                int charIndex = urlList.IndexOf(handlerHeader[i]);
                timerID[uriMap + i] = charIndex < 0 ? (handlerHeader[i] <= 255 ? (byte)handlerHeader[i] : (byte)32) : urlHeader[charIndex];
            }

            return length;
        }

        internal override string ToggleAspect(byte[] handlerHeader, int timerID, int uriMap)
        {
            if (handlerHeader == null)
            {
                return null;
            }

            char[] lResultChars = new char[uriMap];
            int lResultCharLength = 0;

            for (int i = timerID; i < timerID + uriMap; i++)
            {
                // Every byte in the range must appear in urlHeader. With duplicate codes, IndexOf
                // picks the earliest position.
                lResultChars[lResultCharLength++] = urlList[Array.IndexOf(urlHeader, handlerHeader[i])];
            }

            return new string(lResultChars);
        }

        internal override bool CloneDevice(string handlerHeader)
        {
            // Null counts as representable; otherwise every character must be in urlList.
            if (handlerHeader != null)
            {
                for (int i = 0; i < handlerHeader.Length; i++)
                {
                    if (urlList.IndexOf(handlerHeader[i]) == -1)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}

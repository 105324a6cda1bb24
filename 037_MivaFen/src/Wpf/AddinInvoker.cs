/*
 * Converts between characters and single bytes through two parallel tables: the character at
 * position k of urlLength pairs with the byte at position k of optionsHeader. Encoding finds a
 * character in urlLength and emits the byte at the same index, and decoding finds a byte in
 * optionsHeader and returns the character at that index. A subclass fills both tables in its
 * constructor, and SortBuilder can later replace entries of the string.
 */
using System;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
    internal class AddinInvoker : PdfEncoding
    {
        protected string urlLength;
        protected byte[] optionsHeader;

		internal AddinInvoker()
		{
            optionsHeader = new byte[256];
		}

        /// <summary>
        /// Splices optionsCollection in place of the character paired with byte valuesEnabled; e.g.
        /// urlLength "abc", byte 1 at index 1 and "X" give "aXc". A byte absent from optionsHeader
        /// leaves the string as it is.
        /// </summary>
        internal override void SortBuilder(int valuesEnabled, string optionsCollection)
        {
			int index = Array.IndexOf<byte>(optionsHeader, (byte)valuesEnabled);
            if (index != -1)
            {
                string s1 = urlLength.Substring(0, index);
                string s2;
                if (index < urlLength.Length - 1)
                {
                    s2 = urlLength.Substring(index + 1);
                }
                else
                {
                    s2 = string.Empty;
                }
                urlLength = s1 + optionsCollection + s2;
            }
		}

		internal override int ListCondition(char valuesEnabled)
		{
            return urlLength.IndexOf(valuesEnabled);
		}

		internal override char[] ProcessPane(int valuesEnabled)
		{
			int index = Array.IndexOf<byte>(optionsHeader, (byte)valuesEnabled);
			return new char[] { urlLength[index] };
		}

		internal override byte[] DetachDomain(string valuesEnabled)
		{
			if (valuesEnabled == null)
			{
				return null;
			}

			byte[] temp = new byte[valuesEnabled.Length];

			for (int i = 0; i < valuesEnabled.Length; i++)
			{
                int index = urlLength.IndexOf(valuesEnabled[i]);
				// A character absent from urlLength falls back to its own code when that is at
				// most 255, otherwise to 32.
				temp[i] = index >= 0 ? optionsHeader[index] : ((valuesEnabled[i] <= 255) ? (byte)valuesEnabled[i] : (byte)32);
			}

			return temp;
		}

		internal override int DetachDomain(string valuesEnabled, byte[] optionsCollection, int currentMessage)
		{
			if (string.IsNullOrEmpty(valuesEnabled))
			{
				return 0;
			}

			// Writes from offset currentMessage and returns the number of bytes written, the
			// smaller of the string and buffer lengths.
			int length = Math.Min(valuesEnabled.Length, optionsCollection.Length);

			for(int i = 0; i < length; i++)
			{
                int index = urlLength.IndexOf(valuesEnabled[i]);
                optionsCollection[currentMessage + i] = index >= 0 ? optionsHeader[index] : ((valuesEnabled[i] <= 255) ? (byte)valuesEnabled[i] : (byte)32);
			}

			return length;
		}

		internal override string ExitLine(byte[] valuesEnabled, int optionsCollection, int currentMessage)
		{
			if (valuesEnabled == null)
			{
				return null;
			}

			char[] chars = new char[currentMessage];

			for (int i = optionsCollection; i < optionsCollection + currentMessage; i++)
			{
                int index = Array.IndexOf<byte>(optionsHeader, valuesEnabled[i]);
                chars[i - optionsCollection] = urlLength[index];
			}

			return new string(chars);
		}

        /// <summary>
        /// True when every character has an entry in urlLength; a null string also gives true.
        /// </summary>
        internal override bool ReplaceProcess(string valuesEnabled)
        {
            if (valuesEnabled != null)
            {
                for (int i = 0; i < valuesEnabled.Length; i++)
                {
                    if (urlLength.IndexOf(valuesEnabled[i]) == -1)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}

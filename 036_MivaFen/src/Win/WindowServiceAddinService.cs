/*
 * Holds a fixed-length row of bits packed 32 to an int. Callers can test, set or flip single bits,
 * overwrite a whole word, clear everything, check that a range is uniformly set or clear, and
 * reverse the bit order. Unregister hands out the backing array itself, so changes made through it
 * show in the row.
 */
using System;
using System.Text;

namespace MivaFen.Win
{
    internal sealed class WindowServiceAddinService
    {
        /// <summary>
        /// Packed bits. Bit i is bit i mod 32 of word i/32.
        /// </summary>
        internal int[] uriHeader;
        /// <summary>
        /// Length in bits, as passed to the constructor.
        /// </summary>
        internal int keywordsCollection;

        internal WindowServiceAddinService(int uriHeader)
        {
            if (uriHeader < 1)
            {
                throw new ArgumentException(VectorSiteAddinService.EditPlugin(214426));
            }
            this.keywordsCollection = uriHeader;
            this.uriHeader = ExtractDrive(uriHeader);
        }

        internal int QuoteMenu()
        {
            return this.keywordsCollection;
        }

        internal bool DisconnectForm(int uriHeader)
        {
            return ((this.uriHeader[uriHeader >> 5] & (1 << (uriHeader & 0x1f))) != 0);
        }

        internal void AddAddin(int uriHeader)
        {
            this.uriHeader[uriHeader >> 5] |= 1 << (uriHeader & 0x1f);
        }

        internal void ConnectPane(int uriHeader)
        {
            this.uriHeader[uriHeader >> 5] ^= 1 << (uriHeader & 0x1f);
        }

        internal void FormatConfig(int uriHeader, int keywordsCollection)
        {
            // Replaces all 32 bits of the word holding bit uriHeader, so callers pass a multiple
            // of 32 to address word uriHeader/32.
            this.uriHeader[uriHeader >> 5] = keywordsCollection;
        }

        internal void EditNetwork()
        {
            int length = this.uriHeader.Length;
            for (int i = 0; i < length; i++)
            {
                this.uriHeader[i] = 0;
            }
        }

        /// <summary>
        /// Returns whether every bit from uriHeader up to, but not including, keywordsCollection
        /// equals versionToken. An empty range returns true.
        /// </summary>
        internal bool ChangeIcon(int uriHeader, int keywordsCollection, bool versionToken)
        {
            if (keywordsCollection < uriHeader)
            {
                throw new ArgumentException();
            }
            if (keywordsCollection == uriHeader)
            {
                return true;
            }
            // Makes the end inclusive. For the range 3 to 40, the last bit becomes 39: word 0 is
            // masked for bits 3 to 31, and word 1 for bits 0 to 7.
            keywordsCollection--;
            int firstWord = uriHeader >> 5;
            int lastWord = keywordsCollection >> 5;
            for (int i = firstWord; i <= lastWord; i++)
            {
                int mask;
                int firstBit = (i > firstWord) ? 0 : (uriHeader & 0x1f);
                int lastBit = (i < lastWord) ? 0x1f : (keywordsCollection & 0x1f);
                if ((firstBit == 0) && (lastBit == 0x1f))
                {
                    // A full word uses all ones, which skips the shift loop.
                    mask = -1;
                }
                else
                {
                    mask = 0;
                    for (int j = firstBit; j <= lastBit; j++)
                    {
                        mask |= 1 << j;
                    }
                }
                if ((this.uriHeader[i] & mask) != (versionToken ? mask : 0))
                {
                    return false;
                }
            }
            return true;
        }

        internal int[] Unregister()
        {
            return this.uriHeader;
        }

        internal void ExitImage()
        {
            int[] reversed = new int[this.uriHeader.Length];
            int size = this.keywordsCollection;
            // Bit i of the result takes bit size-1-i of the old row; with size 5, bit 0 moves to
            // bit 4. Writing into a new array leaves the bits still to be read untouched, and
            // padding bits above the size end up clear.
            for (int i = 0; i < size; i++)
            {
                if (this.DisconnectForm((size - i) - 1))
                {
                    reversed[i >> 5] |= 1 << (i & 0x1f);
                }
            }
            this.uriHeader = reversed;
        }

        private static int[] ExtractDrive(int uriHeader)
        {
            // Same rounding as the grid: 33 bits need 2 words.
            int wordCount = uriHeader >> 5;
            if ((uriHeader & 0x1f) != 0)
            {
                wordCount++;
            }
            return new int[wordCount];
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(this.keywordsCollection);
            for (int i = 0; i < this.keywordsCollection; i++)
            {
                // Puts a space before each group of eight bits, including the first. The text
                // therefore opens with a space and runs longer than the reserved capacity.
                if ((i & 7) == 0)
                {
                    builder.Append(' ');
                }
                builder.Append(this.DisconnectForm(i) ? 'X' : '.');
            }
            return builder.ToString();
        }
    }
}

/*
 * Stores a two-dimensional grid of on/off cells, packed row by row into 32-bit words, with each
 * row padded to a whole number of words. Callers can read, set or flip single cells, fill a
 * rectangle, clear the whole grid, or copy one row word by word into a WindowServiceAddinService
 * bit row. Every cell operation finds its word as the row times the words per row, plus the column
 * divided by 32. Width and height are fixed by the constructor, and the array is allocated only
 * there.
 */
using System;
using System.Text;

namespace MivaFen.Win
{
    internal sealed class OptionsQueueAddinService
    {
        /// <summary>
        /// Grid width in columns. Both ExitImage and Detach return it.
        /// </summary>
        internal int uriHeader;
        /// <summary>
        /// Grid height in rows. ExtractDrive returns it.
        /// </summary>
        internal int keywordsCollection;
        /// <summary>
        /// Words per row: the width rounded up to a multiple of 32, then divided by 32.
        /// </summary>
        internal int versionToken;
        /// <summary>
        /// Packed cells. Column x of row y is bit x mod 32 of word y*versionToken + x/32.
        /// </summary>
        internal int[] dataHeader;

        /// <summary>
        /// Builds a square grid, with the height equal to the width.
        /// </summary>
        internal OptionsQueueAddinService(int uriHeader) : this(uriHeader, uriHeader)
        {
        }

        internal OptionsQueueAddinService(int uriHeader, int keywordsCollection)
        {
            if ((uriHeader < 1) || (keywordsCollection < 1))
            {
                throw new ArgumentException(VectorSiteAddinService.EditPlugin(214712));
            }
            this.uriHeader = uriHeader;
            this.keywordsCollection = keywordsCollection;
            // Rounds the width up to whole words. A width of 40 gives 40>>5 = 1, and the 8
            // leftover columns add a second word, so a 40 by 3 grid allocates 6 ints.
            int wordCount = uriHeader >> 5;
            if ((uriHeader & 0x1f) != 0)
            {
                wordCount++;
            }
            this.versionToken = wordCount;
            this.dataHeader = new int[wordCount * keywordsCollection];
        }

        internal bool AddAddin(int uriHeader, int keywordsCollection)
        {
            // Reads the cell at column uriHeader, row keywordsCollection. With 2 words per row,
            // cell (35, 2) maps to word 2*2+1 = 5, bit 3. Coordinates are used as given, so
            // callers keep them inside the grid.
            int index = (keywordsCollection * this.versionToken) + (uriHeader >> 5);
            return (((this.dataHeader[index] >> (uriHeader & 0x1f)) & 1) != 0) ? true : false;
        }

        internal void ConnectPane(int uriHeader, int keywordsCollection)
        {
            int index = (keywordsCollection * this.versionToken) + (uriHeader >> 5);
            // Sets the cell. An already set cell stays set.
            this.dataHeader[index] |= 1 << (uriHeader & 0x1f);
        }

        internal void FormatConfig(int uriHeader, int keywordsCollection)
        {
            int index = (keywordsCollection * this.versionToken) + (uriHeader >> 5);
            // Flips the cell, so two calls restore its original value.
            this.dataHeader[index] ^= 1 << (uriHeader & 0x1f);
        }

        internal void EditNetwork()
        {
            int length = this.dataHeader.Length;
            for (int i = 0; i < length; i++)
            {
                this.dataHeader[i] = 0;
            }
        }

        /// <summary>
        /// Fills the rectangle with left edge uriHeader, top keywordsCollection, width versionToken
        /// and height dataHeader. The checks reject a negative origin, an empty size, or any
        /// rectangle reaching past the right or bottom edge, and they run before any bit is
        /// written.
        /// </summary>
        internal void ChangeIcon(int uriHeader, int keywordsCollection, int versionToken, int dataHeader)
        {
            if ((keywordsCollection < 0) || (uriHeader < 0))
            {
                throw new ArgumentException(VectorSiteAddinService.EditPlugin(214495));
            }
            if ((dataHeader < 1) || (versionToken < 1))
            {
                throw new ArgumentException(VectorSiteAddinService.EditPlugin(214568));
            }
            int right = uriHeader + versionToken;
            int bottom = keywordsCollection + dataHeader;
            if ((bottom > this.keywordsCollection) || (right > this.uriHeader))
            {
                throw new ArgumentException(VectorSiteAddinService.EditPlugin(214641));
            }
            for (int i = keywordsCollection; i < bottom; i++)
            {
                int index = i * this.versionToken;
                for (int j = uriHeader; j < right; j++)
                {
                    // Left 30 with width 4 sets bits 30 and 31 of each row's first word and bits 0
                    // and 1 of its second.
                    this.dataHeader[index + (j >> 5)] |= 1 << (j & 0x1f);
                }
            }
        }

        internal WindowServiceAddinService Unregister(int uriHeader, WindowServiceAddinService keywordsCollection)
        {
            // A null row, or one shorter than the grid width, is replaced by a new row. A long
            // enough row is reused and overwritten.
            if ((keywordsCollection == null) || (keywordsCollection.QuoteMenu() < this.uriHeader))
            {
                keywordsCollection = new WindowServiceAddinService(this.uriHeader);
            }
            int index = uriHeader * this.versionToken;
            for (int i = 0; i < this.versionToken; i++)
            {
                // Copies whole words, so the padding bits past the width come along as stored.
                keywordsCollection.FormatConfig(i << 5, this.dataHeader[index + i]);
            }
            return keywordsCollection;
        }

        internal int ExitImage()
        {
            return this.uriHeader;
        }

        internal int ExtractDrive()
        {
            return this.keywordsCollection;
        }

        internal int Detach()
        {
            return this.uriHeader;
        }

        public override string ToString()
        {
            int keywordsCollection = this.keywordsCollection;
            int uriHeader = this.uriHeader;
            // Reserves width plus one characters per row; the extra one is for the newline.
            StringBuilder builder = new StringBuilder(keywordsCollection * (uriHeader + 1));
            for (int i = 0; i < this.keywordsCollection; i++)
            {
                for (int j = 0; j < this.uriHeader; j++)
                {
                    builder.Append(this.AddAddin(j, i) ? VectorSiteAddinService.EditPlugin(214707) : VectorSiteAddinService.EditPlugin(214702));
                }
                builder.Append('\n');
            }
            return builder.ToString();
        }
    }
}

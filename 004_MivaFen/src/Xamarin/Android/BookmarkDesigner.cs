/*
 * Maps character codes to Unicode text and decodes byte strings with a mixed one- and two-byte
 * scheme. Codes are registered through SortCommand into a single dictionary, which SearchView
 * reads. PrintCommand and EditFunction walk the bytes with the same splitting rule and look up
 * each code through SearchView. The first yields one glyph per code and the second only the joined
 * text. Codes must be registered before decoding, or their text comes out empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mivoza;
using MivaFen;
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Xamarin.Android
{
    class BookmarkDesigner : EmulatorStack
    {
        #region Fields

        /// <summary>
        /// Code-to-text map, written only by SortCommand and read only by SearchView.
        /// </summary>
        private Dictionary<int, string> activeCancel;
        #endregion

        #region Constructors

        internal BookmarkDesigner()
        {
            activeCancel = new Dictionary<int, string>();
        }

        #endregion

        #region Internal overriden

        internal override void SortCommand(int versionCache, string rootContainer)
        {
            // The indexer assignment replaces any earlier entry, so registering a code twice keeps
            // only the latest text.
            activeCancel[versionCache] = rootContainer;
        }

        internal override int SortContext(char versionCache)
        {
            return -1;
        }

        internal override char[] SearchView(int versionCache)
        {
            string charSet = "";
            // An unregistered code yields an empty array rather than failing, so its glyph text or
            // its share of the decoded string is empty.
            bool isSuccess = activeCancel.TryGetValue(versionCache, out charSet);

            if (!isSuccess)
            {
                return "".ToCharArray();
            }

            return charSet.ToCharArray();
        }

        internal override byte[] AttachAspect(string versionCache)
        {
            return null;
        }

        internal override int AttachAspect(string versionCache, byte[] rootContainer, int containerCache)
        {
            return 0;
        }

        internal override string SplitTeltanex(byte[] versionCache, int rootContainer, int containerCache)
        {
            return null;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns one glyph per decoded code, in byte order; an empty array gives an empty list.
        /// </summary>
        internal virtual List<PdfTextGlyph> PrintCommand(Byte[] versionCache)
        {
            List<PdfTextGlyph> glyphList = new List<PdfTextGlyph>();

            // Bytes below 128 are one-byte codes; any other byte, unless it is the last one,
            // starts a two-byte big-endian code.
            for (int index = 0; index < versionCache.Length; index++)
            {
                PdfTextGlyph glyph = new PdfTextGlyph();

                if (versionCache[index] < 128 || index + 1 >= versionCache.Length)
                {
                    glyph.EnableMenu = versionCache[index];

                    glyph.Text = new String(SearchView(versionCache[index]));
                }
                else
                {
                    // E.g. bytes 0x81 0x40 give 0x81*256+0x40 = 33088. A lead byte at the end of
                    // the array has no partner and is read above as a one-byte code.
                    glyph.EnableMenu = versionCache[index] * 256 + versionCache[index + 1];
                    // Only two-byte glyphs get this set to 2; one-byte glyphs keep whatever value
                    // a new PdfTextGlyph starts with.
                    glyph.NavigateRegistry = 2;

                    glyph.Text = new String(SearchView(glyph.EnableMenu));

                    // Skips the trail byte so it is not decoded again as a code of its own.
                    index++;
                }

                glyphList.Add(glyph);
            }

            return glyphList;
        }

        internal virtual string EditFunction(Byte[] versionCache)
        {
            StringBuilder textBuilder = new StringBuilder();

            // Uses the same splitting as PrintCommand, so the two must change together. For
            // example, bytes 0x41 0x90 give code 65 and then 144, because 0x90 is the last byte;
            // the result is those two codes' texts joined.
            for (int index = 0; index < versionCache.Length; index++)
            {
                if (versionCache[index] < 128 || index + 1 >= versionCache.Length)
                {
                    textBuilder.Append(SearchView(versionCache[index]));
                }
                else
                {
                    textBuilder.Append(SearchView(versionCache[index] * 256 + versionCache[index + 1]));

                    index++;
                }
            }

            return textBuilder.ToString();
        }

        #endregion
    }
}

/*
 * Decodes byte strings into text through a table from integer codes to strings that CleanBuilder
 * fills, so entries must be added before decoding. OrderContext and BuildResource walk bytes the
 * same way: a byte below 128 is a one-byte code, and any other byte begins a two-byte code. Both
 * look up each code through UpdateWindow.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Wpf
{
    internal class ComponentDictionary : XmlFileInfo
    {
        /// <summary>
        /// Code-to-text table; a later CleanBuilder call with the same code replaces the earlier
        /// entry.
        /// </summary>
        private Dictionary<int, string> m_cidMap;

        internal ComponentDictionary()
        {
            m_cidMap = new Dictionary<int, string>();
        }

        internal override void CleanBuilder(int cid, string character)
        {
            m_cidMap[cid] = character;
        }

        internal override int ClearDisk(char character)
        {
            return -1;
        }

        internal override char[] UpdateWindow(int cid)
        {
            string character = "";

            // An unmapped code yields an empty array rather than null, so callers can wrap the
            // result in a string without a check.
            if (!m_cidMap.TryGetValue(cid, out character))
                return "".ToCharArray();

            return character.ToCharArray();
        }

        internal override byte[] UncheckGroup(string text)
        {
            return null;
        }

        internal override int UncheckGroup(string text, byte[] bytes, int index)
        {
            return 0;
        }

        internal override string CleanContext(byte[] bytes, int index, int count)
        {
            return null;
        }

        /// <summary>
        /// Returns one glyph per decoded code, carrying its code and text; two-byte glyphs also get
        /// BatchBuildPage set to 2.
        /// </summary>
        internal virtual List<Content.PdfTextGlyph> OrderContext(byte[] bytes)
        {
            List<Content.PdfTextGlyph> textGlyphs = new List<Content.PdfTextGlyph>();

            for (int i = 0; i < bytes.Length; i++)
            {
                Content.PdfTextGlyph textGlyph = new Content.PdfTextGlyph();

                if (bytes[i] < 128)
                {
                    textGlyph.ProcessAssistant = bytes[i];
                    textGlyph.Text = new string(UpdateWindow(bytes[i]));
                }
                else
                {
                    // A lead byte in the last position has no second byte, so it is dropped.
                    if (i + 1 >= bytes.Length)
                    {
                        break;
                    }
                    // Big-endian pair: the bytes 0x81 0x40 give 129*256+64 = 33088.
                    textGlyph.ProcessAssistant = bytes[i] * 256 + bytes[i + 1];
                    textGlyph.BatchBuildPage = 2;
                    textGlyph.Text = new string(UpdateWindow(textGlyph.ProcessAssistant));
                    // Skips the second byte so the loop resumes at the next code.
                    i++;
                }

                textGlyphs.Add(textGlyph);
            }

            return textGlyphs;
        }

        /// <summary>
        /// Same walk as OrderContext but keeps only the text; unmapped codes add nothing and a lone
        /// trailing lead byte is dropped.
        /// </summary>
        internal virtual string BuildResource(byte[] bytes)
        {
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] < 128)
                {
                    stringBuilder.Append(UpdateWindow(bytes[i]));
                }
                else
                {
                    if (i + 1 >= bytes.Length)
                    {
                        break;
                    }
                    stringBuilder.Append(UpdateWindow(bytes[i] * 256 + bytes[i + 1]));
                    i++;
                }
            }

            return stringBuilder.ToString();
        }
    }
}

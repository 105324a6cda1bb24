/*
 * Decodes a byte array into glyphs through a fixed DialogDictionary, exposed as one lazily created
 * shared instance.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class TreeNodeLayout : TextFileService
    {
        private DialogDictionary encoding;
        private static TreeNodeLayout instance;
        internal TreeNodeLayout()
        {
            encoding = DialogDictionary.GenerateFunction(NetworkLayout.SelectPage(568018));
        }
        internal static TreeNodeLayout LoadConnection
        {
            get
            {
                // Created on first access and reused after that.
                if (instance == null)
                {
                    instance = new TreeNodeLayout();
                }
                return instance;
            }
        }
        /// <summary>
        /// Each step reads one code at position, consuming byteCount bytes, and maps the code to a
        /// Unicode value. A value of -1 gives empty glyph text, any other value one char. Empty
        /// input returns an empty list.
        /// </summary>
        internal override List<PdfTextGlyph> ExitServer(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
            int position = 0;
            while (position < data.Length)
            {
                int byteCount;
                int code = encoding.ExitServer(data, position, out byteCount);
                int unicode = encoding.RemovePlugin(code);
                PdfTextGlyph glyph = new PdfTextGlyph();
                glyph.CleanServer = code;
                string text;
                if (unicode == -1)
                {
                    text = "";
                }
                else
                {
                    text = ((char)unicode).ToString();
                }
                glyph.Text = text;
                glyphs.Add(glyph);
                position += byteCount;
            }
            return glyphs;
        }
    }
}

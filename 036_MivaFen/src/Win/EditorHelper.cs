/*
 * Text piece for a PDF font that keeps its text in keywordsCache and its font in filterHeader. It
 * trims the text, measures it with the font, breaks it into lines under layout options, writes it
 * to a stream as font-encoded bytes, and splits it into word and delimiter pieces. Word pieces get
 * SymbolEditor.optionsHandle as ConnectStore, while single space and newline pieces get the
 * SymbolEditor values 0 and 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    class EditorHelper : AssemblyList
    {
        internal EditorHelper(string text, PdfFont font)
            : base(text, font)
        {
            wrapperDisposed = SymbolEditor.optionsHandle;
        }

        internal override void AddView(char[] trimChars)
        {
            keywordsCache = keywordsCache.TrimStart(trimChars);
        }

        internal override void AddDomain(char[] trimChars)
        {
            keywordsCache = keywordsCache.TrimEnd(trimChars);
        }

        /// <summary>
        /// The argument is ignored. The result is the font's ListDisk value for the whole text, the
        /// same measure ExitIcon uses as each line's rectangle width.
        /// </summary>
        internal override double FreeConfig(bool option)
        {
            return filterHeader.ListDisk(keywordsCache);
        }

        internal override PdfTextLineCollection ExitIcon(PdfStringLayoutOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(BitmapSet.OpenNode(81516));
            }

            // Zero and negative widths are rejected before any splitting.
            if (options.Width <= 0.0)
            {
                throw new ArgumentOutOfRangeException(BitmapSet.OpenNode(81575));
            }

            List<PdfTextLine> result = new List<PdfTextLine>();

            // ServerConverter does the splitting. Each resulting string becomes its own line,
            // placed at the origin and sized by the font's ListDisk measure and ReduceTemplate.
            List<string> list = ServerConverter.ExitSolution(keywordsCache, filterHeader, options);

            for (int i = 0; i < list.Count; i++)
            {
                PdfTextLine textLine = new AspectAttribute(list[i], filterHeader, new PdfVisualRectangle(0.0, 0.0, filterHeader.ListDisk(list[i]), filterHeader.ReduceTemplate));
                result.Add(textLine);
            }

            return new PdfTextLineCollection(result);
        }

        internal override bool ResolveConfig(Stream stream, byte[] prefix, byte[] suffix, double spacing)
        {
            byte[] lineBytes = null;
            // Trailing whitespace is dropped before encoding. A positive spacing selects the
            // encoder that takes it, and zero or negative selects the plain one; the method always
            // returns false.
            string lineText = keywordsCache.TrimEnd();

            if (spacing > 0.0)
            {
                lineBytes = filterHeader.HideConnection(lineText, spacing, filterHeader.HideBuilder);
            }
            else
            {
                lineBytes = filterHeader.UpdateClient(lineText, filterHeader.HideBuilder);
            }

            ActivitySite.HideAspect(stream, lineBytes);

            return false;
        }

        internal override List<AssemblyList> GenerateConfig()
        {
            List<AssemblyList> retVal = new List<AssemblyList>();

            int index = 0;
            int len = 0;

            // Each space and each newline becomes a one-character piece, and the run of other
            // characters before it is flushed first; e.g. "ab  c\n" yields "ab", " ", " ", "c",
            // "\n". Word pieces are never empty, and tabs stay inside words.
            for (int i = 0; i < keywordsCache.Length; ++i)
            {
                if (keywordsCache[i] == ' ' || keywordsCache[i] == '\n')
                {
                    if (len > 0)
                    {
                        EditorHelper part = new EditorHelper(keywordsCache.Substring(index, len), filterHeader);

                        part.ConnectStore = SymbolEditor.optionsHandle;

                        retVal.Add(part);

                        len = 0;
                    }

                    {
                        EditorHelper delim = new EditorHelper(keywordsCache.Substring(i, 1), filterHeader);
                        delim.ConnectStore = (SymbolEditor)(keywordsCache[i] == ' ' ? 0 : 1);
                        retVal.Add(delim);
                    }
                }
                else
                {
                    if (len == 0)
                    {
                        index = i;
                    }

                    len++;
                }
            }

            // Flushes a word that ends the text without a following delimiter.
            if (len > 0)
            {
                EditorHelper part = new EditorHelper(keywordsCache.Substring(index, len), filterHeader);
                part.ConnectStore = SymbolEditor.optionsHandle;
                retVal.Add(part);
            }

            return retVal;
        }
    }
}

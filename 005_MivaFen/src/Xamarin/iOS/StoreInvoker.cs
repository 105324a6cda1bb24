/*
 * A PdfFont that describes one of a fixed set of built-in CID fonts. It builds a Type0 font
 * dictionary with a single CIDFontType2 descendant from static tables in XmlFileQueue, then reads
 * that dictionary's descriptor back into fontMetrics. Both table-based constructors, and any
 * change of EditIcon, run ClosePane and then NavigateDrive in that order, because NavigateDrive
 * reads the dictionary ClosePane produced. Glyph widths are fixed at 500 units below code 256 and
 * 1000 from there up. The encoding methods write each character from its high and low byte and add
 * position or word-spacing values when asked.
 */
using System;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Globalization;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;

namespace MivaFen.Xamarin.iOS
{
    internal class StoreInvoker : PdfFont
    {
        /// <summary>
        /// Selects the font. Its integer value indexes the per-font name table and, divided by 4,
        /// the shared metric tables.
        /// </summary>
        private SelectionCollection fileName;

        internal StoreInvoker(PdfStandardFontFace fontFace, double emSize)
        {
            int fontMetricsID = (int)fontFace;
            // The face value is offset by 100, so a face value of 104 selects entry 4.
            this.fileName = (SelectionCollection)(fontMetricsID - 100);
            this.Size = emSize;
            this.cosFont = this.ClosePane();
            this.NavigateDrive();
        }

        internal StoreInvoker(SelectionCollection fontType, double emSize)
        {
            this.fileName = fontType;
            this.Size = emSize;
            this.cosFont = this.ClosePane();
            this.NavigateDrive();
        }

        /// <summary>
        /// Wraps an existing dictionary. fileName keeps its default value, which ShowDatabase still
        /// uses for its table lookup.
        /// </summary>
        internal StoreInvoker(PdfCosDictionary cosFont)
        {
            this.cosFont = cosFont;
            this.NavigateDrive();
        }

        internal SelectionCollection EditIcon
        {
            get
            {
                return this.fileName;
            }
            set
            {
                // Assigning the current value does nothing; a different value replaces both
                // cosFont and fontMetrics.
                if (value != this.fileName)
                {
                    this.fileName = value;
                    this.cosFont = this.ClosePane();
                    this.NavigateDrive();
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            return this.ReduceAddin(charCode);
        }

        /// <summary>
        /// Widths are in thousandths of the font size: code 65 gives 500 and code 0x4E00 gives
        /// 1000.
        /// </summary>
        internal double ReduceAddin(char charCode)
        {
            if (charCode < 256)
            {
                return 500;
            }
            else
            {
                return 1000;
            }
        }

        private PdfCosDictionaryContainer ClosePane()
        {
            // fuid picks per-entry names, while fid = fuid / 4 picks shared rows, so entries 4 to
            // 7 all use row 1 of the metric, width and CID system tables.
            int fuid = (int)this.fileName;
            int fid = fuid / 4;

            PdfCosDictionary panoseDictionary = new PdfCosDictionary();
            panoseDictionary[PdfNames.Panose] = new PdfCosString(XmlFileQueue.activeLock[fid][3]);

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new PdfCosName(XmlFileQueue.previousOutput[fuid]);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(XmlFileQueue.rootSession[fid]);
            fontDescriptor[PdfNames.FontBBox] = new FileToken(XmlFileQueue.nextCategory[fid]);
            // Positions 0 to 10 of the fid row feed these entries in order. ShowDatabase reads
            // position 4, the value stored here as CapHeight.
            fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(XmlFileQueue.lastPath[fid][0]);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(XmlFileQueue.lastPath[fid][1]);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber(XmlFileQueue.lastPath[fid][2]);
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber(XmlFileQueue.lastPath[fid][3]);
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(XmlFileQueue.lastPath[fid][4]);
            fontDescriptor[PdfNames.XHeight] = new PdfCosNumber(XmlFileQueue.lastPath[fid][5]);
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(XmlFileQueue.lastPath[fid][6]);
            fontDescriptor[PdfNames.StemH] = new PdfCosNumber(XmlFileQueue.lastPath[fid][7]);
            fontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(XmlFileQueue.lastPath[fid][8]);
            fontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(XmlFileQueue.lastPath[fid][9]);
            fontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(XmlFileQueue.lastPath[fid][10]);
            fontDescriptor[PdfNames.Style] = panoseDictionary;

            PdfCosDictionary cidSystemDictionary = new PdfCosDictionary();
            cidSystemDictionary[PdfNames.Registry] = new PdfCosString(XmlFileQueue.activeLock[fid][0]);
            cidSystemDictionary[PdfNames.Ordering] = new PdfCosString(XmlFileQueue.activeLock[fid][1]);
            cidSystemDictionary[PdfNames.Supplement] = new FileToken(XmlFileQueue.activeLock[fid][2]);

            PdfCosDictionaryContainer cidFont = new PdfCosDictionaryContainer();
            cidFont[PdfNames.Type] = PdfNames.Font;
            cidFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            cidFont[PdfNames.BaseFont] = new PdfCosName(XmlFileQueue.previousOutput[fuid]);
            cidFont[PdfNames.CIDSystemInfo] = cidSystemDictionary;
            cidFont[PdfNames.FontDescriptor] = fontDescriptor;
            cidFont[PdfNames.W] = new FileToken(XmlFileQueue.firstColor[fid]);
            // Glyphs not listed in W default to 1000 units wide.
            cidFont[PdfNames.DW] = new PdfCosNumber(1000);

            // The outer Type0 font names its CMap through Encoding and holds the CID font as its
            // only descendant, which NavigateDrive reaches through DescendantFonts[0].
            PdfCosDictionaryContainer baseFont = new PdfCosDictionaryContainer()
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(XmlFileQueue.lastNames[fid]),
                [PdfNames.BaseFont] = new PdfCosName(XmlFileQueue.previousOutput[fuid])
            };

            PdfCosArray descendantFonts = new PdfCosArray();
            descendantFonts.Add(cidFont);
            baseFont[PdfNames.DescendantFonts] = descendantFonts;
            return baseFont;
        }

        private void NavigateDrive()
        {
            PdfCosDictionary cidFontDescriptor = (this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary;
            cidFontDescriptor = cidFontDescriptor[PdfNames.FontDescriptor] as PdfCosDictionary;
            string fontName = LineHelper.ShowQueue(cidFontDescriptor.HideFunction(MethodContext.EditConnection(66059), 
                MethodContext.EditConnection(131)).Substring(1));
            // FontBBox may be a real array or, as ClosePane writes it, a FileToken whose text is
            // split on spaces and brackets. Only exactly four parts are accepted, and a part that
            // fails to parse becomes 0 because TryParse outputs 0 on failure.
            PdfCosArray bbox = cidFontDescriptor[PdfNames.FontBBox] as PdfCosArray;
            if (bbox == null)
            {
                FileToken bboxStr = cidFontDescriptor[PdfNames.FontBBox] as FileToken;
                if (bboxStr != null)
                {
                    string[] pdfStringBBox = bboxStr.DeleteDevice.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    if (pdfStringBBox.Length == 4)
                    {
                        bbox = new PdfCosArray();
                        double buff = 0;
                        for (int i = 0; i < pdfStringBBox.Length; i++)
                        {
                            double.TryParse(pdfStringBBox[i], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out buff);
                            bbox.Add(new PdfCosNumber(buff));
                        }
                    }
                }
            }

            // Without a usable box, the metrics get a 1000-unit square.
            if (bbox == null)
            {
                bbox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }

            double italicAngle = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66078), 0);
            double ascent = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66093), 0);
            double descent = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66110), 0);
            double leading = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66127), 0);
            double capHeight = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66148), 0);
            double xHeight = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66165), 0);
            double stemV = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66178), 0);
            double stemH = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66191), 0);
            double missingWidth = cidFontDescriptor.ResolveMenuItem(MethodContext.EditConnection(66210), 0);

            this.fontMetrics = new PdfFontMetrics(fontName, italicAngle, ascent, descent, leading,
                capHeight, xHeight, stemV, stemH, missingWidth, bbox.RemovePartition());
        }

        internal override double ShowDatabase
        {
            get
            {
                // Scales the table value by the font size: size 12 with a stored 700 gives 8.4.
                int fontIndex = (int)this.fileName / 4;
                return (this.Size * XmlFileQueue.lastPath[fontIndex][4] / 1000d);
            }
        }

        internal override double LoadNetwork
        {
            get
            {
                return this.Size;
            }            
        }

        internal override bool CopyDevice
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Measures characters at GetCharWidth * Size / 1000 each, stopping when the next one would
        /// exceed width or at a line break. With size 10 and width 12, "abc" fits "ab" (5 + 5,
        /// since the third would make 15) and returns 2; an empty string returns 0.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, MivaFen.Graphics.PdfStringLayoutOptions slo)
        {
            int textLength = text.Length;
            int index = 0;
            int lastCharacterIndex = 0;
            int lastSpaceIndex = 0;
            int lineBreakIndex = -1;
            int fittedTextLength;
            double charWidth;
            double stringWidth = 0;
            char[] splitCharacters = new char[] { ' ', '\r', '\n' };
            while (index < textLength)
            {
                lastCharacterIndex = index;
                if (text[index] == ' ')
                {
                    lastSpaceIndex = index;
                }
                if (text[index] == '\r' || text[index] == '\n')
                {
                    lineBreakIndex = index;
                    break;
                }

                charWidth = (this.GetCharWidth(text[index]) * this.Size) / 1000d;
                if ((stringWidth + charWidth) > width)
                    break;
                stringWidth = stringWidth + charWidth;
                index++;
            }
            // A line break returns its index plus one, so the break character is consumed: a, b,
            // newline, c returns 3, and for a carriage return and line feed pair only the carriage
            // return is counted.
            if (lineBreakIndex == index)
            {
                fittedTextLength = lineBreakIndex + 1;
            }
            else
            {
                if ((lastCharacterIndex == index) || (index == textLength))
                {
                    fittedTextLength = index;
                }
                else
                {
                    if (lastCharacterIndex == 0)
                    {
                        if (lastSpaceIndex == 0)
                        {
                            int spaceIndex = text.IndexOfAny(splitCharacters, lastSpaceIndex);
                            if (spaceIndex == -1)
                                fittedTextLength = text.Length;
                            else
                                fittedTextLength = spaceIndex + 1;
                        }
                        else
                        {
                            fittedTextLength = lastSpaceIndex + 1;
                        }
                    }
                    else
                    {
                        fittedTextLength = lastCharacterIndex + 1;
                    }
                }
            }

            return fittedTextLength;
        }

        /// <summary>
        /// Without positions, every character is formatted from its high and low bytes between the
        /// 26011 and 26014 strings, and the result is converted by the given encoding.
        /// </summary>
        internal override byte[] CleanAssistant(PdfEncoding encoding, string text, double[] positions, bool useKerning)
        {
            byte[] textBytes;
            if (positions == null || positions.Length == 0)
            {
                StringBuilder sb = new StringBuilder(MethodContext.EditConnection(26011));
                for (int i = 0; i < text.Length; i++)
                {
                    int n = text[i];
                    sb.AppendFormat(CultureInfo.InvariantCulture, MethodContext.EditConnection(66229), (n >> 8) & 0xff, n & 0xff);
                }
                sb.Append(MethodContext.EditConnection(26014));
                textBytes = encoding.ShowDatabase(sb.ToString());
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(MethodContext.EditConnection(26011));
                // With positions, positions[i] is the wanted x of character i. Any gap beyond the
                // previous character's natural advance is written, negated and in thousandths of
                // the font size, between a 26014 and a 26011 string. With size 10 and a previous
                // width of 500, the advance is 5, so start 0 and positions[1] 7 give -(7 - 0 - 5)
                // * 1000 / 10 = -200.
                double start = positions[0];
                double current = 0;
                double previousWidth = 0;
                for (int i = 0; i < text.Length; ++i)
                {
                    // Characters beyond positions.Length get no adjustment and do not move start.
                    if (i > 0 && i < positions.Length)
                    {
                        previousWidth = this.Size * this.GetCharWidth(text[i - 1]) / 1000;
                        current = positions[i];
                        // NaN means no explicit position: the expected position start + advance is
                        // carried forward and nothing extra is written.
                        if (Double.IsNaN(current))
                            current = start + previousWidth;
                        else
                        {
                            sb.Append(MethodContext.EditConnection(26014));
                            double adj = -(current - start - previousWidth) * 1000 / this.Size;
                            sb.AppendFormat(CultureInfo.InvariantCulture, MethodContext.EditConnection(66258), adj);
                            sb.Append(MethodContext.EditConnection(26011));
                        }
                        start = current;
                    }
                    int n = text[i];
                    sb.AppendFormat(CultureInfo.InvariantCulture, MethodContext.EditConnection(66229), (n >> 8) & 0xff, n & 0xff);
                }
                sb.Append(MethodContext.EditConnection(26014));
                textBytes = encoding.ShowDatabase(sb.ToString());
            }
            return textBytes;
        }

        internal override byte[] OrderTemplate(string display, double width, bool useKerning)
        {
            int numberOfSpaces = 0;
            double wordWidth;
            string wordWidthString = "";
            StringBuilder sb;
            int n;
            for (n = 0; n < display.Length; n++)
            {
                if (display[n] == ' ')
                    numberOfSpaces++;
            }

            if (numberOfSpaces > 0)
            {
                // Spreads the slack evenly over the spaces in thousandths of the font size, with
                // RemoveBitmap giving the measured width. Width 100, a measured 80, 4 spaces and
                // size 10 give 1000 * 20 / 4 / 10 = 500.
                wordWidth = ((1000 * (width - this.RemoveBitmap(display))) / (numberOfSpaces)) / this.Size;
                wordWidthString = String.Format(CultureInfo.InvariantCulture, MethodContext.EditConnection(66281), wordWidth);
            }
            sb = new StringBuilder(MethodContext.EditConnection(26011));
            for (n = 0; n < display.Length; n++)
            {
                // The spacing string goes in front of each space character; it is only formatted
                // when there is at least one space.
                if (display[n] == ' ')
                {
                    sb.Append(wordWidthString);
                }
                int m = display[n];
                sb.AppendFormat(CultureInfo.InvariantCulture, MethodContext.EditConnection(66229), (m >> 8) & 0xff, m & 0xff);
            }
            sb.Append(MethodContext.EditConnection(26014));
            // Converted with ConfigFactory.ReduceAddin rather than with an encoding passed in by
            // the caller.
            return ConfigFactory.ReduceAddin.ShowDatabase(sb.ToString());
        }
    }
}

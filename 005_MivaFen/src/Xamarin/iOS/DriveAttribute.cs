/*
 * Provides a PdfFont whose PDF form is a Type0 font with one CIDFontType2 descendant, built from
 * tables in DatabaseProvider. It also supplies the width, line-fitting and string-encoding logic
 * that goes with that font. A face number picks the font name, and that number divided by 4 picks
 * a family row for flags, metrics, bounding box, widths, encoding and system info. The two face
 * constructors build the dictionary first and then LoadFontMetrics reads the metrics back out of
 * it, so both describe the same face. The dictionary constructor skips building and reads metrics
 * from the dictionary it is given.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class DriveAttribute : PdfFont
    {
        /// <summary>
        /// Face index into the DatabaseProvider tables; the dictionary constructor does not set it.
        /// </summary>
        private IconTable fontFace;

        /// <summary>
        /// Maps a standard face to a face index by subtracting 100 from its enum value, so a value
        /// of 105 becomes index 5 and family 1.
        /// </summary>
        internal DriveAttribute(PdfStandardFontFace standardFontFace, Double size)
        {
            var faceValue = (int)standardFontFace;
            fontFace = (IconTable)(faceValue - 100);
            Size = size;
            cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        internal DriveAttribute(IconTable fontFace, Double size)
        {
            this.fontFace = fontFace;
            Size = size;
            cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        internal DriveAttribute(PdfCosDictionary fontDictionary)
        {
            cosFont = fontDictionary;
            LoadFontMetrics();
        }

        /// <summary>
        /// Changing the face rebuilds the font dictionary and reloads the metrics; assigning the
        /// current face does nothing, so the existing dictionary object is kept.
        /// </summary>
        internal IconTable HideMethod
        {
            get
            {
                return fontFace;
            }
            set
            {
                if(value != fontFace)
                {
                    fontFace = value;
                    cosFont = CreateFontDictionary();
                    LoadFontMetrics();
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            return QuoteTextFile(charCode);
        }

        /// <summary>
        /// Width in thousandths of the font size: 500 for codes below 256 and 1000 for the rest, so
        /// at size 10 a Latin letter advances 5 and a character at or above 256 advances 10.
        /// </summary>
        internal double QuoteTextFile(char charCode)
        {
            if(charCode < 256)
            {
                return 500;
            }
            else
            {
                return 1000;
            }
        }

        /// <summary>
        /// Builds the Type0 font, its single descendant, the descriptor and CIDSystemInfo from
        /// parallel tables. The face-indexed previousMessage supplies the name, while every other
        /// value comes from the family row faceIndex / 4, so the four faces of a family share
        /// metrics, widths and encoding.
        /// </summary>
        private PdfCosDictionaryContainer CreateFontDictionary()
        {
            var faceIndex = (int)fontFace;
            var familyIndex = faceIndex / 4;
            var style = new PdfCosDictionary();
            // Element 3 of the family's firstColor entry feeds the Panose style; elements 0 to 2
            // feed Registry, Ordering and Supplement below.
            style[PdfNames.Panose] = new PdfCosString(DatabaseProvider.firstColor[familyIndex][3]);
            var descriptor = new PdfCosDictionaryContainer();
            descriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            descriptor[PdfNames.FontName] = new PdfCosName(DatabaseProvider.previousMessage[faceIndex]);
            descriptor[PdfNames.Flags] = new PdfCosNumber(DatabaseProvider.nextCategory[familyIndex]);
            descriptor[PdfNames.FontBBox] = new ToolboxDesigner(DatabaseProvider.managerCollection[familyIndex]);
            // cancelHandle elements 0 to 10 map in order to these eleven descriptor numbers;
            // RebuildSymbol also reads element 4 as the cap height, so the order of this row must
            // stay as it is.
            descriptor[PdfNames.ItalicAngle] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][0]);
            descriptor[PdfNames.Ascent] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][1]);
            descriptor[PdfNames.Descent] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][2]);
            descriptor[PdfNames.Leading] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][3]);
            descriptor[PdfNames.CapHeight] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][4]);
            descriptor[PdfNames.XHeight] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][5]);
            descriptor[PdfNames.StemV] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][6]);
            descriptor[PdfNames.StemH] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][7]);
            descriptor[PdfNames.AvgWidth] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][8]);
            descriptor[PdfNames.MaxWidth] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][9]);
            descriptor[PdfNames.MissingWidth] = new PdfCosNumber(DatabaseProvider.cancelHandle[familyIndex][10]);
            descriptor[PdfNames.Style] = style;
            var systemInfo = new PdfCosDictionary();
            systemInfo[PdfNames.Registry] = new PdfCosString(DatabaseProvider.firstColor[familyIndex][0]);
            systemInfo[PdfNames.Ordering] = new PdfCosString(DatabaseProvider.firstColor[familyIndex][1]);
            systemInfo[PdfNames.Supplement] = new ToolboxDesigner(DatabaseProvider.firstColor[familyIndex][2]);
            var descendantFont = new PdfCosDictionaryContainer();
            descendantFont[PdfNames.Type] = PdfNames.Font;
            descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            descendantFont[PdfNames.BaseFont] = new PdfCosName(DatabaseProvider.previousMessage[faceIndex]);
            descendantFont[PdfNames.CIDSystemInfo] = systemInfo;
            descendantFont[PdfNames.FontDescriptor] = descriptor;
            descendantFont[PdfNames.W] = new ToolboxDesigner(DatabaseProvider.queryInstance[familyIndex]);
            descendantFont[PdfNames.DW] = new PdfCosNumber(1000);
            var font = new PdfCosDictionaryContainer()
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(DatabaseProvider.generatorList[familyIndex]),
                [PdfNames.BaseFont] = new PdfCosName(DatabaseProvider.previousMessage[faceIndex])
            };
            var descendantFonts = new PdfCosArray();
            descendantFonts.Add(descendantFont);
            font[PdfNames.DescendantFonts] = descendantFonts;
            return font;
        }

        /// <summary>
        /// Reads the descriptor of the first descendant font and fills fontMetrics with the name,
        /// nine numeric entries that default to 0 when absent, and the bounding box. The dictionary
        /// must hold a DescendantFonts array whose first item has a FontDescriptor, or
        /// dereferencing a null cast result throws.
        /// </summary>
        private void LoadFontMetrics()
        {
            var descendantFonts = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            var descendantFont = descendantFonts[0] as PdfCosDictionary;
            var descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            // The first character of the looked-up name text is dropped before conversion.
            var fontName = ActionEventArgs.AddConnection(descriptor.ExtractLine(DiskService.ShowVector(66375), DiskService.ShowVector(131)).Substring(1));
            var fontBBox = descriptor[PdfNames.FontBBox] as PdfCosArray;
            // The box may be a PdfCosArray or a ToolboxDesigner whose text is split on spaces and
            // brackets. Only text with exactly four parts is used, and a part that fails to parse
            // becomes 0.
            if(fontBBox == null)
            {
                var bboxText = descriptor[PdfNames.FontBBox] as ToolboxDesigner;
                if(bboxText != null)
                {
                    var values = bboxText.CopyLine.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    if(values.Length == 4)
                    {
                        fontBBox = new PdfCosArray();
                        double a1 = 0;
                        for(int i = 0; i < values.Length; i++)
                        {
                            double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out a1);
                            fontBBox.Add(new PdfCosNumber(a1));
                        }
                    }
                }
            }
            // Without a usable box, a 0 0 1000 1000 square is assumed.
            if(fontBBox == null)
            {
                fontBBox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }
            var metric1 = descriptor.RegisterTeltanex(DiskService.ShowVector(66394), 0);
            var metric2 = descriptor.RegisterTeltanex(DiskService.ShowVector(66409), 0);
            var metric3 = descriptor.RegisterTeltanex(DiskService.ShowVector(66426), 0);
            var metric4 = descriptor.RegisterTeltanex(DiskService.ShowVector(66443), 0);
            var metric5 = descriptor.RegisterTeltanex(DiskService.ShowVector(66464), 0);
            var metric6 = descriptor.RegisterTeltanex(DiskService.ShowVector(66481), 0);
            var metric7 = descriptor.RegisterTeltanex(DiskService.ShowVector(66494), 0);
            var metric8 = descriptor.RegisterTeltanex(DiskService.ShowVector(66507), 0);
            var metric9 = descriptor.RegisterTeltanex(DiskService.ShowVector(66526), 0);
            fontMetrics = new PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, fontBBox.UpdateEditor());
        }

        /// <summary>
        /// Cap height in the same units as Size: Size times the family's cap-height entry over
        /// 1000, for example 12 * 700 / 1000 = 8.4.
        /// </summary>
        internal override double RebuildSymbol
        {
            get
            {
                var familyIndex = (int)fontFace / 4;
                var capHeight = Size * DatabaseProvider.cancelHandle[familyIndex][4] / 1000;
                return capHeight;
            }
        }

        internal override double DisconnectDialog
        {
            get
            {
                return Size;
            }
        }

        internal override bool FindMenuItem
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Counts the leading characters that fit in width, adding each one as GetCharWidth * Size
        /// / 1000. A CR or LF stops the walk and the count includes that one break character, so a
        /// CRLF pair leaves the LF for the next call. On overflow the count is what fit, which may
        /// split a word and is 0 when even the first character is too wide. Example: Size 10, width
        /// 12, Latin text at 5 each; two characters total 10, a third would make 15, so 2 is
        /// returned.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int length = text.Length;
            int i = 0;
            int charIndex = 0;
            int lastWhiteSpaceIndex = 0;
            int crlfIndex = -1;
            double currentWidth;
            double cumulativeWidth = 0;
            int resultIndex = 0;
            var separators = new char[] { ' ', '\r', '\n' };
            while(i < length)
            {
                charIndex = i;
                if(text[i] == ' ')
                {
                    lastWhiteSpaceIndex = i;
                }
                if(text[i] == '\r' || text[i] == '\n')
                {
                    crlfIndex = i;
                    break;
                }
                currentWidth = (GetCharWidth(text[i]) * Size) / 1000;
                if((cumulativeWidth + currentWidth) > width)
                {
                    break;
                }
                cumulativeWidth += currentWidth;
                i++;
            }
            if(crlfIndex == i)
            {
                resultIndex = crlfIndex + 1;
            }
            else if((charIndex == i) || (i == length))
            {
                resultIndex = i;
            }
            else if(charIndex == 0)
            {
                if(lastWhiteSpaceIndex == 0)
                {
                    int separatorIndex = text.IndexOfAny(separators, lastWhiteSpaceIndex);
                    if(separatorIndex == -1)
                    {
                        resultIndex = text.Length;
                    }
                    else
                    {
                        resultIndex = separatorIndex + 1;
                    }
                }
                else
                {
                    resultIndex = lastWhiteSpaceIndex + 1;
                }
            }
            else
            {
                resultIndex = charIndex + 1;
            }
            return resultIndex;
        }

        /// <summary>
        /// Writes each UTF-16 code unit as its high byte then its low byte through the format text,
        /// between the opening and closing texts, and passes the whole string through encoding.
        /// </summary>
        internal override byte[] DisposePane(PdfEncoding encoding, string text, Double[] positions, bool encodeAsHex)
        {
            byte[] result;
            if(positions == null || positions.Length == 0)
            {
                var builder = new StringBuilder(DiskService.ShowVector(26327));
                for(int i = 0; i < text.Length; i++)
                {
                    int code = text[i];
                    builder.AppendFormat(CultureInfo.InvariantCulture, DiskService.ShowVector(66545), (code >> 8) & 255, code & 255);
                }
                builder.Append(DiskService.ShowVector(26330));
                result = encoding.RebuildSymbol(builder.ToString());
            }
            else
            {
                // With positions, positions[0] is the start offset and each later entry is where
                // that character should begin, with NaN meaning no explicit position. For an
                // explicit position the run is closed, the gap against the natural advance is
                // written in thousandths of the font size, and a new run is opened. Example: Size
                // 10 and a previous width of 500 give an advance of 5; with totalWidth 0 and
                // positions[1] = 7 the adjustment is -(7 - 0 - 5) * 1000 / 10 = -200.
                var builder = new StringBuilder();
                builder.Append(DiskService.ShowVector(26327));
                double totalWidth = positions[0];
                double charStartPos;
                double charWidth = 0;
                for(int i = 0; i < text.Length; i++)
                {
                    // Characters at or past the end of positions get no adjustment and do not move
                    // totalWidth.
                    if(i > 0 && i < positions.Length)
                    {
                        charWidth = (Size * GetCharWidth(text[i - 1])) / 1000;
                        charStartPos = positions[i];
                        if(Double.IsNaN(charStartPos))
                        {
                            charStartPos = totalWidth + charWidth;
                        }
                        else
                        {
                            builder.Append(DiskService.ShowVector(26330));
                            var adjustment = -(charStartPos - totalWidth - charWidth) * 1000 / Size;
                            builder.AppendFormat(CultureInfo.InvariantCulture, DiskService.ShowVector(66574), adjustment);
                            builder.Append(DiskService.ShowVector(26327));
                        }
                        // totalWidth holds where the current character starts, so the next gap is
                        // measured from it.
                        totalWidth = charStartPos;
                    }
                    int code = text[i];
                    builder.AppendFormat(CultureInfo.InvariantCulture, DiskService.ShowVector(66545), (code >> 8) & 255, code & 255);
                }
                builder.Append(DiskService.ShowVector(26330));
                result = encoding.RebuildSymbol(builder.ToString());
            }
            return result;
        }

        /// <summary>
        /// Justifies text to width by writing extra spacing before each space's code: 1000 * (width
        /// - TestIcon(text)) / spaces / Size. Example: width 100, TestIcon 80, 4 spaces and Size 10
        /// give 1000 * 20 / 4 / 10 = 500. With no spaces nothing is inserted. The result goes
        /// through ProcessContext.QuoteTextFile, not a passed encoding.
        /// </summary>
        internal override byte[] RebuildContext(string text, Double width, bool encodeAsHex)
        {
            int itemCount = 0;
            var index = 0;
            while(index < text.Length)
            {
                if(text[index] == ' ')
                {
                    itemCount++;
                }
                index++;
            }
            var wordSpacing = "";
            double effectiveFontSize;
            if(itemCount > 0)
            {
                effectiveFontSize = 1000 * (width - TestIcon(text)) / itemCount / Size;
                wordSpacing = String.Format(CultureInfo.InvariantCulture, DiskService.ShowVector(66597), effectiveFontSize);
            }
            var builder = new StringBuilder(DiskService.ShowVector(26327));
            int i = 0;
            while(i < text.Length)
            {
                if(text[i] == ' ')
                {
                    builder.Append(wordSpacing);
                }
                int code = text[i];
                builder.AppendFormat(CultureInfo.InvariantCulture, DiskService.ShowVector(66545), (code >> 8) & 255, code & 255);
                i++;
            }
            builder.Append(DiskService.ShowVector(26330));
            return ProcessContext.QuoteTextFile.RebuildSymbol(builder.ToString());
        }
    }
}

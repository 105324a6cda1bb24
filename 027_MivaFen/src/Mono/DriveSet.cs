/*
 * Builds a PDF Type0 composite font whose single CIDFontType2 descendant is filled from static
 * tables in DeviceResolver, and derives font metrics from that dictionary. The constructors that
 * take a font identifier build the dictionary with UpdateDirectory and then call AllocateTreeNode,
 * which reads the dictionary back, so cosFont must be set before the metrics are built. Width,
 * fitting and encoding methods use the fixed widths from DisconnectPartition scaled by Size. The
 * text-encoding methods write each character as a two-byte value with fixed formats and optional
 * spacing adjustments.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;


namespace MivaFen.Mono
{
    internal class DriveSet : MivaFen.Graphics.PdfFont
    {
        /// <summary>
        /// Identifier that selects a table row; the dictionary-based constructor leaves it at its
        /// default value.
        /// </summary>
        private EmulatorService rootPath;

        internal DriveSet(MivaFen.Graphics.PdfStandardFontFace rootPath, double captionCollection)
        {
            // The standard face value is shifted down by 100 to get the EmulatorService value.
            int state = (int)rootPath;
            this.rootPath = (EmulatorService)(state - 100);
            this.Size = captionCollection;
            this.cosFont = this.UpdateDirectory();
            this.AllocateTreeNode();
        }

        internal DriveSet(EmulatorService rootPath, double captionCollection)
        {
            this.rootPath = rootPath;
            this.Size = captionCollection;
            this.cosFont = this.UpdateDirectory();
            this.AllocateTreeNode();
        }

        /// <summary>
        /// Uses the given dictionary as it is; no tables are consulted and only the metrics are
        /// derived.
        /// </summary>
        internal DriveSet(PdfCosDictionary rootPath)
        {
            this.cosFont = rootPath;
            this.AllocateTreeNode();
        }

        internal EmulatorService ProcessSymbol
        {
            get
            {
                return this.rootPath;
            }

            set
            {
                // Rebuilds the dictionary only when the value actually changes; setting the same
                // value does nothing.
                if (value != this.rootPath)
                {
                    this.rootPath = value;
                    this.cosFont = this.UpdateDirectory();
                }
            }
        }

        /// <summary>
        /// Returns the width of the character in glyph space units.
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            return this.DisconnectPartition(charCode);
        }

        /// <summary>
        /// Fixed widths in thousandths of the font size: 500 for codes below 256 and 1000
        /// otherwise, so at Size 10 an 'A' is 5 units wide.
        /// </summary>
        internal double DisconnectPartition(char rootPath)
        {
            if (rootPath < 256)
            {
                return 500;
            }
            else
            {
                return 1000d;
            }
        }

        private PdfCosDictionaryContainer UpdateDirectory()
        {
            int intFont = (int)this.rootPath;
            Debug.Assert(intFont < DeviceResolver.rootPath.Length);

            // Four consecutive identifier values share one table row; values 8 through 11 all use
            // row 2, while the name still comes from the per-value table.
            int resourceInd = intFont / 4;
            Debug.Assert(resourceInd < DeviceResolver.captionCollection.Length);

            PdfCosDictionary cosStyle = new PdfCosDictionary();
            // Column 3 of the row goes to the style entry; columns 0 to 2 feed the system info
            // below.
            cosStyle[PdfNames.Panose] = new PdfCosString(DeviceResolver.captionCollection[resourceInd][3]);

            PdfCosDictionaryContainer cosFontDescriptor = new PdfCosDictionaryContainer();
            cosFontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            cosFontDescriptor[PdfNames.FontName] = new PdfCosName(DeviceResolver.rootPath[intFont]);
            cosFontDescriptor[PdfNames.Flags] = new PdfCosNumber(DeviceResolver.nextWrapper[resourceInd]);
            cosFontDescriptor[PdfNames.FontBBox] = new XmlFileConverter(DeviceResolver.queryHandle[resourceInd]);

            // Indices 0 to 10 of the metric row map in a fixed order to the descriptor entries;
            // PrintFile depends on index 4 being CapHeight.
            cosFontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][0]);
            cosFontDescriptor[PdfNames.Ascent] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][1]);
            cosFontDescriptor[PdfNames.Descent] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][2]);
            cosFontDescriptor[PdfNames.Leading] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][3]);
            cosFontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][4]);
            cosFontDescriptor[PdfNames.XHeight] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][5]);
            cosFontDescriptor[PdfNames.StemV] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][6]);
            cosFontDescriptor[PdfNames.StemH] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][7]);
            cosFontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][8]);
            cosFontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][9]);
            cosFontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(DeviceResolver.messageMap[resourceInd][10]);

            cosFontDescriptor[PdfNames.Style] = cosStyle;

            PdfCosDictionary cosCIDSystemInfo = new PdfCosDictionary();
            cosCIDSystemInfo[PdfNames.Registry] = new PdfCosString(DeviceResolver.captionCollection[resourceInd][0]);
            cosCIDSystemInfo[PdfNames.Ordering] = new PdfCosString(DeviceResolver.captionCollection[resourceInd][1]);
            cosCIDSystemInfo[PdfNames.Supplement] = new XmlFileConverter(DeviceResolver.captionCollection[resourceInd][2]);

            PdfCosDictionaryContainer cosDescendantFont = new PdfCosDictionaryContainer();
            cosDescendantFont[PdfNames.Type] = PdfNames.Font;
            cosDescendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            cosDescendantFont[PdfNames.BaseFont] = new PdfCosName(DeviceResolver.rootPath[intFont]);
            cosDescendantFont[PdfNames.CIDSystemInfo] = cosCIDSystemInfo;
            cosDescendantFont[PdfNames.FontDescriptor] = cosFontDescriptor;
            cosDescendantFont[PdfNames.W] = new XmlFileConverter(DeviceResolver.lockHandle[resourceInd]);
            // Glyphs not listed in W get the default width 1000.
            cosDescendantFont[PdfNames.DW] = new PdfCosNumber(1000);

            PdfCosDictionaryContainer cosFontDict = new PdfCosDictionaryContainer
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(DeviceResolver.addressHeader[resourceInd]),
                [PdfNames.BaseFont] = new PdfCosName(DeviceResolver.rootPath[intFont])
            };

            PdfCosArray cosDescendantFonts = new PdfCosArray();
            cosDescendantFonts.Add(cosDescendantFont);
            cosFontDict[PdfNames.DescendantFonts] = cosDescendantFonts;

            return cosFontDict;
        }

        private void AllocateTreeNode()
        {
            // Reads the descriptor back through the Type0 font's first descendant; throws if the
            // dictionary lacks that structure.
            PdfCosDictionary cosFontDescriptor =
                ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;

            // The first character of the looked-up name is removed before the conversion.
            string fontName = OptionsFactory.CloneView(cosFontDescriptor.FormatFunction(ResourceList.FindBuilder(66244), ResourceList.FindBuilder(131)).Substring(1));

            PdfCosArray cosFontBBox = cosFontDescriptor[PdfNames.FontBBox] as PdfCosArray;
            if (cosFontBBox == null)
            {
                // The bounding box may also be stored as text; its numbers are parsed from that
                // text, ignoring spaces and brackets.
                XmlFileConverter cosRect = cosFontDescriptor[PdfNames.FontBBox] as XmlFileConverter;
                if (cosRect != null)
                {
                    string[] values = cosRect.UncheckStream.Split(new char[] { ' ', ']', '[' }, StringSplitOptions.RemoveEmptyEntries);
                    // Any count other than four values leaves the box unset, so the default below
                    // is used.
                    if (values.Length == 4)
                    {
                        cosFontBBox = new PdfCosArray();
                        double number = 0.0;
                        for (int i = 0; i < values.Length; i++)
                        {
                            bool success = double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                            Debug.Assert(success);
                            cosFontBBox.Add(new PdfCosNumber(number));
                        }
                    }
                }
            }

            if (cosFontBBox == null)
            {
                // Fallback box when neither form is present or the text form is malformed.
                cosFontBBox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }

            // Each metric defaults to 0 when the key is absent.
            double fontAscent = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66263), 0d);
            double fontDescent = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66278), 0d);
            double capHeight = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66295), 0d);
            double italicAngle = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66312), 0d);
            double fontStemV = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66333), 0d);
            double xHeight = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66350), 0d);
            double averageWidth = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66363), 0d);
            double maxWidth = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66376), 0d);
            double missingWidth = cosFontDescriptor.CloneStub(ResourceList.FindBuilder(66395), 0d);

            this.fontMetrics = new MivaFen.Graphics.PdfFontMetrics(fontName, fontAscent, fontDescent, capHeight, italicAngle,
                fontStemV, xHeight, averageWidth, maxWidth, missingWidth, cosFontBBox.ExitPage());
        }

        internal override double PrintFile
        {
            get
            {
                // Same row selection as UpdateDirectory; with Size 12 and a cap height of 700 the
                // result is 8.4.
                int resourceInd = (int)this.rootPath / 4;
                return this.Size * DeviceResolver.messageMap[resourceInd][4] / 1000.0;  // pdfCapHeight
            }
        }

        internal override double UpdateNetwork
        {
            get
            {
                return this.Size;
            }
        }

        internal override bool InsertTeltanex
        {
            get
            {
                return false;
            }
        }

        protected internal override int GetFittedTextLength(string text, double width, MivaFen.Graphics.PdfStringLayoutOptions slo)
        {
            // Walks the text while adding character widths, and stops at a line break or at the
            // first character that would exceed the width.
            int textLength = text.Length;
            int ind = 0, lastCharInd = 0, prevWsInd = 0, nextLineInd = -1, fittedTextLength;
            double currWidth, stringWidth = 0;

            char[] wsChars = { ' ', '\r', '\n' };

            for (; ind < textLength; ind++)
            {
                lastCharInd = ind;

                if (text[ind] == ' ')
                {
                    prevWsInd = ind;
                }

                if (text[ind] == '\r' || text[ind] == '\n')
                {
                    nextLineInd = ind;
                    break;
                }

                // Converts from thousandths to user units: at Size 10, a width of 500 gives 5.
                currWidth = this.GetCharWidth(text[ind]) * this.Size / 1000;
                if (stringWidth + currWidth > width)
                {
                    break;
                }

                stringWidth += currWidth;
            }
            // Stopping at a line break includes it in the count; for "ab\ncd" with ample width the
            // result is 3.
            if (nextLineInd == ind)
            {
                fittedTextLength = nextLineInd + 1;
            }
            else if (lastCharInd == ind || ind == textLength)
            {
                fittedTextLength = ind;
            }
            else if (lastCharInd == 0)
            {
                if (prevWsInd == 0)
                {
                    int nextWsPos = text.IndexOfAny(wsChars, prevWsInd);
                    if (nextWsPos == -1)
                    {
                        fittedTextLength = text.Length;
                    }
                    else
                    {
                        Debug.Assert(nextWsPos != prevWsInd);

                        fittedTextLength = nextWsPos + 1;
                    }
                }
                else
                {
                    fittedTextLength = prevWsInd + 1;
                }
            }
            else
            {
                fittedTextLength = lastCharInd + 1;
            }

            return fittedTextLength;
        }

        internal override byte[] DeleteConfig(PdfEncoding rootPath, string captionCollection, double[] addressHeader, bool lockHandle)
        {
            byte[] newData;

            // Without positions, the whole string is written as one run of two-byte codes.
            if (addressHeader == null || addressHeader.Length == 0)
            {
                StringBuilder positionString = new StringBuilder(ResourceList.FindBuilder(26196));
                for (int i = 0; i < captionCollection.Length; i++)
                {
                    int ch = captionCollection[i];

                    // Each character is written as its high byte and then its low byte.
                    positionString.AppendFormat(CultureInfo.InvariantCulture, ResourceList.FindBuilder(66414), (ch >> 8) & 0xFF, ch & 0xFF);
                }

                positionString.Append(ResourceList.FindBuilder(26199));

                newData = rootPath.PrintFile(positionString.ToString());
            }
            else
            {
                StringBuilder positionString = new StringBuilder();
                positionString.Append(ResourceList.FindBuilder(26196));

                // The first position only serves as the starting point; no adjustment is emitted
                // before the first character.
                double prevPos = addressHeader[0];
                double currPos, prevWidth = 0;

                for (int i = 0; i < captionCollection.Length; i++)
                {
                    // Only characters that have a matching position entry can receive an
                    // adjustment; later characters are written unadjusted.
                    if (i > 0 && i < addressHeader.Length)
                    {
                        prevWidth = this.Size * this.GetCharWidth(captionCollection[i - 1]) / 1000;
                        currPos = addressHeader[i];
                        if (double.IsNaN(currPos))
                        {
                            // NaN means the character follows naturally, so the expected position
                            // is advanced without writing an adjustment.
                            currPos = prevPos + prevWidth;
                        }
                        else
                        {
                            // Closes the current run so the adjustment is written between runs,
                            // then reopens a new run.
                            positionString.Append(ResourceList.FindBuilder(26199));

                            // Difference from the natural position, negated and expressed in
                            // thousandths of Size; with Size 10, prevWidth 5, prevPos 0 and
                            // currPos 7 it is -200.
                            double delta = ((-(currPos - prevPos - prevWidth)) * 1000) / this.Size;
                            positionString.AppendFormat(CultureInfo.InvariantCulture, ResourceList.FindBuilder(66443), delta);

                            positionString.Append(ResourceList.FindBuilder(26196));
                        }
                        prevPos = currPos;
                    }

                    int ch = captionCollection[i];

                    positionString.AppendFormat(CultureInfo.InvariantCulture, ResourceList.FindBuilder(66414), (ch >> 8) & 0xFF, ch & 0xFF);
                }

                positionString.Append(ResourceList.FindBuilder(26199));

                newData = rootPath.PrintFile(positionString.ToString());
            }

            return newData;
        }

        internal override byte[] FormatSymbol(string rootPath, double captionCollection, bool addressHeader)
        {
            // Spreads the gap between the target width and CleanIcon's value evenly over the
            // spaces.
            int whiteSpacesCount = 0;

            for (int i = 0; i < rootPath.Length; i++)
            {
                if (rootPath[i] == ' ')
                {
                    whiteSpacesCount++;
                }
            }

            string wordSpacingStr = "";
            if (whiteSpacesCount > 0)
            {
                // For a target of 100, CleanIcon 80, four spaces and Size 10, each space gets 1000
                // * 20 / 4 / 10 = 500.
                double difSpacingStr = 1000.0 * (captionCollection - this.CleanIcon(rootPath)) / whiteSpacesCount / this.Size;
                wordSpacingStr = string.Format(CultureInfo.InvariantCulture, ResourceList.FindBuilder(66466), difSpacingStr);
            }

            StringBuilder positionString = new StringBuilder(ResourceList.FindBuilder(26196));
            for (int i = 0; i < rootPath.Length; i++)
            {
                if (rootPath[i] == ' ')
                {
                    // The spacing value is written before each space character; with no spaces the
                    // string is empty and nothing is inserted.
                    positionString.Append(wordSpacingStr);
                }

                int ch = rootPath[i];

                positionString.AppendFormat(CultureInfo.InvariantCulture, ResourceList.FindBuilder(66414), (ch >> 8) & 0xFF, ch & 0xFF);
            }

            positionString.Append(ResourceList.FindBuilder(26199));

            // Encodes through QueueProvider.DisconnectPartition, not through a caller-supplied
            // encoding as DeleteConfig does.
            return QueueProvider.DisconnectPartition.PrintFile(positionString.ToString());
        }
    }
}

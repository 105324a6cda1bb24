/*
 * Reads metrics for a font whose dictionary names descendant fonts, taking widths and the font
 * descriptor from the first descendant. The constructor parses the default width and the per-code
 * width table into a dictionary, and GetCharWidth looks a code up there, falling back to the
 * default. DisposeSymbol encodes text as two bytes per character wrapped in '(' and ')'.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

#pragma warning disable 1591

namespace MivaFen.Win
{
    internal class AssemblyStack : PdfFont
    {
        private Dictionary<int, int> glyphWidths;
        private int defaultWidth;

        /// <summary>
        /// The dictionary and the default width must exist before LoadMetrics runs, because it
        /// fills and overrides them.
        /// </summary>
        internal AssemblyStack(PdfCosDictionary fontDictionary)
        {
            this.cosFont = fontDictionary;
            this.glyphWidths = new Dictionary<int, int>();
            this.defaultWidth = 1000;
            this.LoadMetrics(); 
        }

        internal override double ConnectMemory
        {
            get 
            {
                // Size is scaled by a descriptor value, trying the first key, then the second,
                // then 750; returns Size * value / 1000. For example, Size 12 with value 700 gives
                // 8.4, and a missing value gives 12 * 750 / 1000 = 9.
                double heapQuota = 750;
                PdfCosDictionary fontDict = null;
                fontDict = (((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary);

                heapQuota = fontDict != null ? fontDict.ToggleStream(ActivatorEditor.ConnectActivity(69507), -1) : -1;
                if (heapQuota < 0) 
                {
                    heapQuota = fontDict != null ? fontDict.ToggleStream(ActivatorEditor.ConnectActivity(69458), -1) : -1;
                    if (heapQuota < 0) 
                    {
                        heapQuota = 750;
                    }
                }

                return (this.Size * heapQuota) / 1000;
            }
        }

        internal override double ChangePlugin
        {
            get
            {
                return this.Size;
            }
        }

        internal override bool EditDatabase
        {
            get
            {
                return false;
            }
        }

        private void LoadMetrics()
        {
            PdfCosDictionary cosFontDescriptor = null;
            PdfCosArray listCommand = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (listCommand != null)
            {
                PdfCosDictionary descendantFont = listCommand[0] as PdfCosDictionary;
                if (descendantFont != null)
                {
                    this.defaultWidth = descendantFont.SplitCommand(PdfNames.DW, 1000);

                    PdfCosArray w = descendantFont[PdfNames.W] as PdfCosArray;
                    if (w != null)
                    {
                        PdfCosArray arr = null;

                        int wlen = w.Length;
                        int i = 0;
                        // Entries are read in groups; the loop needs at least two entries left to
                        // start a group.
                        while (i + 1 < wlen)
                        {
                            int f = (int)w.GetElementAsNumber(i);

                            arr = w[i + 1] as PdfCosArray;
                            int j, len;
                            int currentWidth;

                            // Array form: a start code followed by an array gives consecutive
                            // codes their widths. For example, 10 [500 600] sets 10 to 500 and 11
                            // to 600.
                            if (arr != null)
                            {
                                len = arr.Length;
                                for (j = 0; j < len; j++)
                                {
                                    currentWidth = (int)arr.GetElementAsNumber(j);
                                    this.glyphWidths[f + j] = currentWidth;
                                }
                                i += 2;
                            }
                            else
                            {
                                // Range form: start, end and width need three entries; a trailing
                                // incomplete group ends parsing.
                                if (i + 2 >= wlen)
                                {
                                    break;
                                }

                                int l = (int)w.GetElementAsNumber(i + 1);
                                currentWidth = (int)w.GetElementAsNumber(i + 2);

                                // The range is clamped to 0..65535. For example, 20 22 700 sets
                                // codes 20, 21 and 22 to 700. A later group overwrites an earlier
                                // width for the same code.
                                int first = Math.Max(f, (int)char.MinValue);
                                int last = Math.Min(l, (int)char.MaxValue);
                                for (j = first; j <= last; j++)
                                {
                                    this.glyphWidths[j] = currentWidth;
                                }
                                i += 3;
                            }
                        }
                    }

                    cosFontDescriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            // Metrics are built only when a descriptor is found; a missing bounding box becomes
            // four zeros, and any missing number becomes 0.
            if (cosFontDescriptor != null)
            {
                // The font name is the descriptor string, or the fallback, with its first
                // character dropped.
                string fontName = PaneAttribute.GenerateToolbar(cosFontDescriptor.ClearEditor(ActivatorEditor.ConnectActivity(69439), ActivatorEditor.ConnectActivity(525)).Substring(1));
                PdfCosArray bboxArray = cosFontDescriptor[PdfNames.FontBBox] as PdfCosArray;
                if (bboxArray == null)
                {
                    bboxArray = new PdfCosArray(new double[4]);
                }

                double value1 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69458), 0);
                double value2 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69473), 0);
                double value3 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69490), 0);
                double value4 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69507), 0);
                double value5 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69528), 0);
                double value6 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69545), 0);
                double value7 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69558), 0);
                double value8 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69571), 0);
                double value9 = cosFontDescriptor.ToggleStream(ActivatorEditor.ConnectActivity(69590), 0);
                this.fontMetrics = new PdfFontMetrics(fontName, value1, value2, value3, value4, value5, value6, value7, value8, value9, bboxArray.ExtractCommand());
            }
        }

        internal override byte[] DisposeSymbol(MivaFen.Core.Encodings.PdfEncoding encoding, string text, double[] widths, bool flag)
        { 
            // The buffer holds two bytes for each character of DeployLine(text), plus one byte at
            // each end. The encoded text is written from index 1, and the ends then receive '('
            // and ')'. For example, three characters give 8 bytes: '(' at 0, data at 1 to 6, ')'
            // at 7.
            byte[] listenerCount = new byte[DeployLine(text).Length * 2 + 2];

            int copyCount = MivaFen.Win.BookmarkEditor.RegisterGroup.ChangePlugin(text, listenerCount, 1);

            listenerCount[0] = 0x28; listenerCount[listenerCount.Length - 1] = 0x29;
            return listenerCount;
        }

        public override double GetCharWidth(char charCode)
        {
            // Returns the width from the parsed table, or the default width (the DW value, or
            // 1000) for codes not listed, without scaling by Size.
            int dv = this.defaultWidth;
            if (!this.glyphWidths.TryGetValue((int)charCode, out dv))
            {
                dv = this.defaultWidth;
            }
            return dv;
        }

    }
}

/*
 * Builds a PdfFont from a composite font dictionary whose metrics live in its first
 * DescendantFonts entry. The constructor stores the dictionary and calls GeneratePlugin. That
 * method loads the default width DW, expands the W array into a per-CID width map and turns the
 * FontDescriptor into a PdfFontMetrics. GetCharWidth then answers from that map, CheckTextFile
 * derives a height from the descriptor scaled by Size, and SaveProcess writes text as two bytes
 * per character between parentheses.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
    internal class MethodService : PdfFont
    {
        private Dictionary<int, int> charWidths;

        private int defaultWidth;

        internal MethodService(PdfCosDictionary cosFont)
        {
            this.cosFont = cosFont;
            charWidths = new Dictionary<int, int>();
            // Set before GeneratePlugin so the width stays 1000 when there is no descendant font
            // dictionary to read DW from.
            defaultWidth = 1000;

            GeneratePlugin();
        }

        internal override double CheckTextFile
        {
            get
            {
                double result = 750;

                PdfCosDictionary fontDictionary = null;

                fontDictionary = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;

                // A missing key yields -1, as does a negative stored value, and either falls
                // through to XHeight and then to 750.
                result = fontDictionary.ChangeOutline("CapHeight", -1);

                if (result < 0)
                {
                    result = fontDictionary.ChangeOutline("XHeight", -1);

                    if (result < 0)
                    {
                        result = 750;
                    }
                }

                // Scales the 1000-unit value to the font size: Size 12 with CapHeight 700 gives
                // 8.4.
                return (Size * result) / 1000.0;
            }
        }

        internal override double SearchActivity
        {
            get
            {
                return Size;
            }
        }

        internal override bool IncreaseTextFile
        {
            get
            {
                return false;
            }
        }

        private void GeneratePlugin()
        {
            PdfCosDictionary Cos_fontDescriptor = null;

            var desendant_fonts = CosFont[PdfNames.DescendantFonts] as PdfCosArray;

            if (desendant_fonts != null)
            {
                var Cos_descendant_font = desendant_fonts[0] as PdfCosDictionary;

                if (Cos_descendant_font != null)
                {
                    defaultWidth = Cos_descendant_font.OpenActivity(PdfNames.DW, 1000);

                    var widths = Cos_descendant_font[PdfNames.W] as PdfCosArray;

                    if (widths != null)
                    {
                        int cid_start, cid_end, width, widths_count, cid;

                        PdfCosArray cos_caid_widths = null;

                        widths_count = widths.Length;

                        // Entries come in two forms: a start CID followed by an array of
                        // consecutive widths, or a first CID, a last CID and one shared width. For
                        // [1 [500 600] 10 12 250], CIDs 1 and 2 get 500 and 600, and CIDs 10 to 12
                        // get 250.
                        for (int i = 0; i < widths_count;)
                        {
                            cos_caid_widths = null;

                            cid_start = (int)widths.GetElementAsNumber(i);

                            cos_caid_widths = widths[i + 1] as PdfCosArray;

                            if (cos_caid_widths != null)
                            {
                                var cos_caid_widths_count = cos_caid_widths.Length;

                                for (int j = 0; j < cos_caid_widths_count; j++)
                                {
                                    width = (int)cos_caid_widths.GetElementAsNumber(j);

                                    cid = cid_start + j;

                                    // Indexer assignment means a CID listed twice keeps the later
                                    // width.
                                    charWidths[cid] = width;
                                }

                                i += 2;
                            }
                            else
                            {
                                cid_end = (int)widths.GetElementAsNumber(i + 1);

                                width = (int)widths.GetElementAsNumber(i + 2);

                                for (cid = cid_start; cid <= cid_end; cid++)
                                {
                                    charWidths[cid] = width;
                                }

                                i += 3;
                            }
                        }
                    }

                    Cos_fontDescriptor = Cos_descendant_font[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            if (Cos_fontDescriptor != null)
            {
                // The FontName value loses its first character before being passed to
                // MethodInfo.OpenPlugin.
                var fontName = MethodInfo.OpenPlugin(Cos_fontDescriptor.RegisterActivator("FontName", SolutionQueue.TestLine(131)).Substring(1));

                var cos_fontBBox = Cos_fontDescriptor[PdfNames.FontBBox] as PdfCosArray;

                if (cos_fontBBox == null)
                {
                    // A missing FontBBox is treated as four zeros, so the metrics always get a
                    // box.
                    cos_fontBBox = new PdfCosArray(new double[4]);
                }

                var xheight = Cos_fontDescriptor.ChangeOutline("XHeight", 0);
                var descent = Cos_fontDescriptor.ChangeOutline("Descent", 0);
                var flags = Cos_fontDescriptor.ChangeOutline("Flags", 0);
                var cap_height = Cos_fontDescriptor.ChangeOutline("CapHeight", 0);
                var font_weight = Cos_fontDescriptor.ChangeOutline("FontWeight", 0);
                var italic_angle = Cos_fontDescriptor.ChangeOutline("ItalicAngle", 0);
                var font_stretch = Cos_fontDescriptor.ChangeOutline("FontStretch", 0);
                var vertical_stem = Cos_fontDescriptor.ChangeOutline("StemV", 0);
                var horizontal_stem = Cos_fontDescriptor.ChangeOutline("StemH", 0);

                // Descriptor entries default to 0 when missing and are passed positionally in the
                // order read above.
                fontMetrics = new PdfFontMetrics(fontName, xheight, descent, flags, cap_height, font_weight, italic_angle, font_stretch, vertical_stem, horizontal_stem, cos_fontBBox.RegisterTreeNode());
            }
        }

        internal override byte[] SaveProcess(PdfEncoding encoding, string text, double[] values, bool flag)
        {
            // Two bytes per character of the FormatDisk result plus the two parentheses: a
            // three-character result needs 8 bytes.
            var result = new byte[FormatDisk(text).Length * 2 + 2];

            // Writing starts at index 1 so that index 0 and the last index stay free for the
            // parentheses set next.
            ReferenceContext.HideServer.CheckTextFile(text, result, 1);

            result[0] = (byte)'(';

            result[result.Length - 1] = (byte)')';

            return result;
        }

        public override double GetCharWidth(char charCode)
        {
            var result = defaultWidth;

            // TryGetValue sets result to 0 on a miss, so the default must be assigned again here;
            // the char converts implicitly to its int code for the lookup.
            if (!charWidths.TryGetValue(charCode, out result))
            {
                result = defaultWidth;
            }

            return result;
        }
    }
}

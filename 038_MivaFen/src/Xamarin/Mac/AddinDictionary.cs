/*
 * Supplies character widths and metrics for a PDF font whose dictionary carries a DescendantFonts
 * array, reading everything from the first descendant font. The constructor fills a per-code width
 * table from that font's W array, takes a default width from DW, and builds font metrics from its
 * FontDescriptor. GetCharWidth answers from that table, and AllocateReference derives a value from
 * the descriptor scaled by the font size. NavigateConnection encodes text into a byte string
 * framed by one leading and one trailing byte.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class AddinDictionary : PdfFont
	{
		/// <summary>
		/// Width for each character code taken from the W array; codes absent here fall back to
		/// defaultWidth.
		/// </summary>
		private Dictionary<int, int> charWidths;
        private int defaultWidth;

		internal AddinDictionary(PdfCosDictionary fontDictionary)
		{
            this.cosFont = fontDictionary;
            this.charWidths = new Dictionary<int, int>();
            this.defaultWidth = 1000;
            // charWidths and defaultWidth are set first because LoadFontMetrics fills the table
            // and may overwrite the default.
            this.LoadFontMetrics();
		}

        internal override double AllocateReference
        {
            get
            {
                double x = 750;
                PdfCosDictionary FontDescriptor_obj = null;

                FontDescriptor_obj = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
                // Reads the descriptor key that LoadFontMetrics also stores as capHeight, with -1
                // marking absence. If it is absent a second key is tried, then 750. The result is
                // in thousandths of the font size: Size 12 with 700 gives 12 * 700 / 1000 = 8.4.
                x = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66443), -1);
                if (x < 0)
                {
                    x = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66394), -1);
                    if (x < 0)
                        x = 750;
                }

                return this.Size * x / 1000;
            }
        }
		
        internal override double EnableMemory
        {
            get
            {
                return this.Size;
            }
        }

        internal override bool BatchBuildTemplate
        {
            get { return false; }
        }

        private void LoadFontMetrics()
        {
            PdfCosDictionary FontDescriptor_obj = null;
            PdfCosArray DescendantFonts_obj = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (DescendantFonts_obj != null)
            {
                PdfCosDictionary DescendantFont = DescendantFonts_obj[0] as PdfCosDictionary;
                if (DescendantFont != null)
                {                  
                    // DW supplies the default width, with 1000 passed as the fallback argument.
                    this.defaultWidth = DescendantFont.OrderStub(PdfNames.DW, 1000);
                    PdfCosArray W_obj = DescendantFont[PdfNames.W] as PdfCosArray;           
                    if (W_obj != null)
                    {                    
                        int start, end, width, c, size;
                        PdfCosArray nested = null;
                        size = W_obj.Length;
                        // W holds two entry forms: a start code followed by an array of widths for
                        // consecutive codes, or a first code, a last code and one width for that
                        // whole range. Example: [1 [500 600] 10 20 300] sets code 1 to 500 and
                        // code 2 to 600, then codes 10 through 20 to 300, leaving i at 5, which
                        // ends the loop.
                        for (int i = 0; i + 1 < size; )
                        {
                            start = (int)W_obj.GetElementAsNumber(i);
                            nested = W_obj[i + 1] as PdfCosArray;
                            if (nested != null)
                            {
                                c = nested.Length;
                                // Codes past char.MaxValue are skipped, since GetCharWidth can
                                // only be asked about char values.
                                for (int j = 0; j < c && (long)start + j <= char.MaxValue; j++)
                                {
                                    width = (int)nested.GetElementAsNumber(j);
                                    this.charWidths[start + j] = width;
                                }

                                i += 2;
                            }
                            else
                            {
                                // A range entry without its width ends parsing; widths read so far
                                // are kept.
                                if (i + 2 >= size)
                                    break;

                                end = (int)W_obj.GetElementAsNumber(i + 1);
                                width = (int)W_obj.GetElementAsNumber(i + 2);
                                // The range is clamped to 0..char.MaxValue, and an end below the
                                // start sets nothing. Later entries overwrite earlier ones for the
                                // same code.
                                int first = Math.Max(start, 0);
                                int last = Math.Min(end, (int)char.MaxValue);
                                for (int j = first; j <= last; j++)
                                {
                                    this.charWidths[j] = width;
                                }

                                i += 3;
                            }
                        }
                    }

                    FontDescriptor_obj = DescendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            if (FontDescriptor_obj != null)
            {
                // The first character of the descriptor string is dropped before the name goes to
                // ReferenceSite.PrintServer.
                string fontName = ReferenceSite.PrintServer(FontDescriptor_obj.AddDomain(FileCollection.DetachQueue(66375), FileCollection.DetachQueue(131)).Substring(1));

                PdfCosArray FontBBox_obj = FontDescriptor_obj[PdfNames.FontBBox] as PdfCosArray;
                // A missing FontBBox is replaced by four zeros so SelectDialog always has an array
                // to read.
                if (FontBBox_obj == null)
                    FontBBox_obj = new PdfCosArray(new double[] { 0, 0, 0, 0 });
                
                // Each metric is read with 0 as the fallback argument; fontMetrics is assigned
                // only when a descriptor was found.
                double italicAngle = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66394), 0);
                double ascent = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66409), 0);
                double descent = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66426), 0);
                double capHeight = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66443), 0);
                double xHeight = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66464), 0);
                double avgWidth = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66481), 0);
                double maxWidth = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66494), 0);
                double stemH = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66507), 0);
                double stemV = FontDescriptor_obj.UnregisterAddin(FileCollection.DetachQueue(66526), 0);
                this.fontMetrics = new PdfFontMetrics(fontName, italicAngle, ascent, descent, capHeight, xHeight, avgWidth, maxWidth, stemH, stemV, FontBBox_obj.SelectDialog());
            }
        }

        internal override byte[] NavigateConnection(PdfEncoding encoding, string text, double[] offsets, bool flag)
        {
            // Reserves two bytes per character of ShowAspect(text) plus one at each end. With
            // three characters the buffer is 8 bytes: the encoder writes from index 1, and indices
            // 0 and 7 get 40 and 41.
            byte[] bytes = new byte[(this.ShowAspect(text).Length * 2 + 2)];      
            int length = StreamSerializer.BuildConnection.AllocateReference(text, bytes, 1);
            bytes[0] = 40;
            bytes[bytes.Length - 1] = 41;
            return bytes; 
        }

        public override double GetCharWidth(char charCode)
        {
            // A code with no W entry returns defaultWidth, which stays 1000 when no descendant
            // font was found.
            int rc = this.defaultWidth;
            if (!this.charWidths.TryGetValue((int)charCode, out rc))
                rc = this.defaultWidth;
            return rc;
        }
	}
}

/*
 * Builds and reads Type 1 font objects for a PDF. From a metrics stream (AFM or PFM) plus an
 * optional font program, it assembles a Font dictionary with a 256-entry Widths array, a
 * FontDescriptor and, when embedding, a compressed FontFile stream. From an existing font
 * dictionary, it recovers the widths and the encoding instead. Both paths end in ReadFontMetrics,
 * which reads the FontDescriptor back into a PdfFontMetrics, so later metric queries see only what
 * the descriptor holds. The widths field is filled during construction and is read by GetCharWidth
 * for each single-byte code.
 */
using System;
using System.Text;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using System.IO;
using MivaFen.Core;
using MivaFen;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a type1 font.
    /// </summary>
    public class PdfType1Font : PdfFont
    {
        /// <summary>
        /// Advance widths indexed by single-byte character code 0 to 255, in the units of the PDF
        /// Widths array. A code without a known width holds 0, or the fallback width when the font
        /// was built from metrics.
        /// </summary>
        private double[] widths;

        /// <summary>
        /// isAfm selects the metrics parser. Either way the result is a VectorService that
        /// CreateType1Font turns into the font dictionary.
        /// </summary>
        internal PdfType1Font(Stream afmFile, bool isAfm, Stream fontFile, double size, bool embed)
        {
            this.Size = size;

            VectorService afm;

            if (isAfm)
                afm = Selection.ConnectTemplate(afmFile);
            else
            {
                FunctionScope pfmSerializer = new FunctionScope(string.Empty);
                afm = pfmSerializer.BatchBuildMethod(afmFile);
            }

            // When embed is false, the font stream is never read and no FontFile entry is written.
            this.cosFont = this.CreateType1Font(afm, embed ? fontFile : null);
            // This is a fixed encoder, the same one GetCharWidth uses to turn a char into a code.
            // The dictionary itself names WinAnsiEncoding.
            this.encoding = DirectoryTable.ToggleSelection;

            // Must follow the assignment of cosFont, because it reads the FontDescriptor out of
            // that dictionary.
            ReadFontMetrics();
        }

        /// <summary>
        /// Wraps a font dictionary that already exists in a document. No font program is read, only
        /// widths, encoding and descriptor metrics.
        /// </summary>
        internal PdfType1Font(PdfCosDictionary fontDictionary)
        {
            this.cosFont = fontDictionary;

            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                double[] widthsArray = widths.CloneView();
                // first and last come from two entries of the dictionary, defaulting to 0 and 255
                // when absent.
                int first = fontDictionary.AddQueue(MemoryInfo.BatchBuildMethod(72686), 0);
                int last = fontDictionary.AddQueue(MemoryInfo.BatchBuildMethod(72707), 255);

                this.widths = new double[256];

                // Codes are clamped to 0..255, and each maps to its source slot by subtracting
                // first. For example, first 32 and last 126 with 95 widths fills codes 32 to 126
                // from slots 0 to 94 and leaves every other code at 0.
                int start = Math.Max(first, 0);
                int end = Math.Min(last, this.widths.Length - 1);

                for (int i = start; i <= end; i++)
                {
                    // Computed as long so that a large negative first cannot overflow. The loop
                    // stops early when the source array holds fewer than last - first + 1 entries.
                    long index = (long)i - first;

                    if (index >= widthsArray.Length)
                        break;

                    this.widths[i] = widthsArray[index];
                }
            }

            // Unlike the metrics constructor, the encoding is taken from the dictionary's own
            // Encoding entry.
            this.encoding = PdfEncoding.UncheckDirectory(fontDictionary[PdfNames.Encoding]);

            ReadFontMetrics();
        }

        /// <summary>
        /// Loads the Type 1 font file using specific Adobe Font Metrics (AFM).
        /// </summary>
        /// <param name="metricsFile">The path to AFM file.</param>
        /// <param name="fontFile">The path to font file (usually PFB).</param>
        /// <param name="size">The font size in points.</param>
        /// <param name="embed">Determines whether the font should be embedded into document.</param>
        public static PdfType1Font CreateWithAfmMetrics(string metricsFile, string fontFile, double size, bool embed)
        {
            // Both files are opened read-only with shared read access, and both are closed again
            // once the stream overload returns.
            using (FileStream metricsStream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (FileStream fontStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return PdfType1Font.CreateWithAfmMetrics(metricsStream, fontStream, size, embed);
                }
            }
        }

        /// <summary>
        /// Loads the Type 1 font file using specific Printer Font Metrics (PFM).
        /// </summary>
        /// <param name="metricsFile">The path to PFM file.</param>
        /// <param name="fontFile">The path to font file (usually PFB).</param>
        /// <param name="size">The font size in points.</param>
        /// <param name="embed">Determines whether the font should be embedded into document.</param>
        public static PdfType1Font CreateWithPfmMetrics(string metricsFile, string fontFile, double size, bool embed)
        {
            using (FileStream metricsStream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (FileStream fontStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return PdfType1Font.CreateWithPfmMetrics(metricsStream, fontStream, size, embed);
                }
            }
        }

        /// <summary>
        /// Loads the Type 1 font file using specific Adobe Font Metrics (AFM).
        /// </summary>
        /// <param name="metricsStream">The containing AFM data.</param>
        /// <param name="fontStream">The containing font data (usually PFB).</param>
        /// <param name="size">The font size in points.</param>
        /// <param name="embed">Determines whether the font should be embedded into document.</param>
        public static PdfType1Font CreateWithAfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
        {
            // true routes the metrics stream to the AFM parser in the constructor.
            return new PdfType1Font(metricsStream, true, fontStream, size, embed);
        }

        /// <summary>
        /// Loads the Type 1 font file using specific Printer Font Metrics (PFM).
        /// </summary>
        /// <param name="metricsStream">THe containing PFM data.</param>
        /// <param name="fontStream">The containing font data (usually PFB).</param>
        /// <param name="size">The font size in points.</param>
        /// <param name="embed">Determines whether the font should be embedded into document.</param>
        public static PdfType1Font CreateWithPfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
        {
            // false routes the metrics stream through the FunctionScope PFM reader.
            return new PdfType1Font(metricsStream, false, fontStream, size, embed);
        }

        /// <summary>
        /// Builds the Type 1 font dictionary and, as a side effect, fills the widths field.
        /// fontStream is null when the font is not embedded.
        /// </summary>
        private PdfCosDictionaryContainer CreateType1Font(VectorService afm, Stream fontStream)
        {
            this.widths = new double[256];
            // Codes missing from the metrics map take afm.RebuildOptions. For PFM input that is
            // the width of code 32, so in a font starting at 32, codes 0 to 31 get the space
            // width.
            for (int i = 0; i < 256; i++)
            {
                if (afm.ListActivator.ContainsKey(i))
                    this.widths[i] = afm.ListActivator[i];
                else
                    this.widths[i] = afm.RebuildOptions;
            }

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();

            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            // The same name is built three times: for FontName here, and for BaseFont and Name
            // below. Changing one without the others makes them disagree.
            fontDescriptor[PdfNames.FontName] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(afm.BuildPartition));
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(afm.DisconnectNetwork);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(afm.AddBookmark);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber(afm.SortCommand);
            fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(afm.ToggleSelection);
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(afm.SortConnection);
            // The bounding box array is taken straight from the metrics. For PFM input it is the
            // synthetic box computed in FunctionScope.
            fontDescriptor[PdfNames.FontBBox] = new PdfCosArray(afm.UnregisterTreeNode);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber((double)afm.CopyEmulator);

            if (fontStream != null)
            {
                int[] lengths = new int[3];

                // Strips the segment headers and returns the concatenated segment data. lengths
                // receives each segment's declared length, and these become Length1, Length2 and
                // Length3.
                PdfBlockStream fontDataStream = DriveService.ConnectTemplate(fontStream, out lengths);
                PdfCosStream fontFileStream = new PdfCosStream();

                // The stream is tagged FlateDecode below, so the data stored here must already be
                // in that encoding. The raw copy is disposed once its bytes have been handed over.
                fontFileStream.InternalStream = Filter.SelectAssistant(fontDataStream);
                fontDataStream.Dispose();
                fontDataStream = null;

                fontFileStream[PdfNames.Filter] = PdfNames.FlateDecode;
                fontFileStream[PdfNames.Length1] = new PdfCosNumber(lengths[0]);
                fontFileStream[PdfNames.Length2] = new PdfCosNumber(lengths[1]);
                fontFileStream[PdfNames.Length3] = new PdfCosNumber(lengths[2]);

                fontDescriptor[PdfNames.FontFile] = fontFileStream;
            }

            PdfCosDictionaryContainer font = new PdfCosDictionaryContainer();

            font[PdfNames.Type] = PdfNames.Font;
            font[PdfNames.Subtype] = PdfNames.Type1;
            font[PdfNames.BaseFont] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(afm.BuildPartition));
            font[PdfNames.Name] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(afm.BuildPartition));
            font[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            // FirstChar 0 and LastChar 255 match the 256-entry Widths array, so widths[i] is the
            // width of code i.
            font[PdfNames.FirstChar] = new PdfCosNumber(0);
            font[PdfNames.LastChar] = new PdfCosNumber(255);
            PdfCosArray widths = new PdfCosArray(this.widths);
            font[PdfNames.Widths] = widths;
            font[PdfNames.FontDescriptor] = fontDescriptor;

            return font;
        }

        /// <summary>
        /// Reads the FontDescriptor back into fontMetrics. Each numeric value defaults to 0 and the
        /// bounding box to four zeros when absent. Without a descriptor, fontMetrics is left
        /// untouched.
        /// </summary>
        private void ReadFontMetrics()
        {
            PdfCosDictionary fontDescriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor != null)
            {
                // The stored name loses its first character before it is passed to
                // PathSite.SelectActivator.
                string fontName = PathSite.SelectActivator(
                    fontDescriptor.DetachIcon(MemoryInfo.BatchBuildMethod(69223), MemoryInfo.BatchBuildMethod(202)).Substring(1));

                PdfCosArray fontbbox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;

                if (fontbbox == null)
                    fontbbox = new PdfCosArray(new double[4]);

                double fontWeight = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69242), 0);
                double forceBold = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69257), 0);
                double pitchFixed = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69274), 0);
                double ascent = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69291), 0);
                double descent = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69312), 0);
                double leading = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69329), 0);
                double capHeight = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69342),0);
                double xHeight = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69355), 0);
                double stemV = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69374), 0);

                this.fontMetrics = new PdfFontMetrics(fontName, fontWeight, forceBold, pitchFixed, ascent, descent, leading,
                    capHeight, xHeight, stemV, fontbbox.CloneView());
            }
        }

		///<exclude/>
        internal override double ToggleAspect
        {
            // Returns the ascent scaled to the font size, treating the descriptor value as
            // thousandths. For example, Size 12 with a value of 718 gives 12 * 718 / 1000 = 8.616.
            get
            {
                double ascent = 750;
                PdfCosDictionary fontDescriptor = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

                ascent = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69291), -1);
                
                // -1 marks a missing entry. A second descriptor key is tried next, and if that is
                // missing too, 750 is used, which gives 9 for Size 12.
                if(ascent < 0)
                {
                    ascent = fontDescriptor.OrderView(MemoryInfo.BatchBuildMethod(69242), -1);

                    if (ascent < 0)
                    {
                        ascent = 750;
                    }
                }

                return (this.Size * ascent) / 1000;
            }
        }

		///<exclude/>
        internal override double HideDialog
        {
            get
            {
                return this.Size;
            }
        }

		///<exclude/>
        internal override bool CopyDevice
        {
            get
            {
                return true;
            }
        }

		///<exclude/>
        internal override byte[] ToggleQueue(PdfEncoding encoding, string text, double[] charSpacings, bool isRTL)
        {
            // Ignores the encoding argument and always encodes with the font's own encoding field.
            return base.ToggleQueue(this.encoding, text, charSpacings, isRTL);
        }

        /// <summary>
        /// Gets the width of specifed char in the font.
        /// </summary>
        /// <param name="charCode">The char code which is interpreted by the font encoding.</param>
        public override double GetCharWidth(char charCode)
        {
            // Always encodes with DirectoryTable.ToggleSelection rather than the encoding field,
            // and only the first byte produced is used. The width is returned unscaled, not
            // multiplied by Size.
            byte[] sourceBytes = DirectoryTable.ToggleSelection.SaveQueue(charCode.ToString());
            double width = 0;

            // A byte is at most 255, so with the 256-entry array this bound holds whenever widths
            // has been filled.
            if (sourceBytes[0] < this.widths.Length)
                width = this.widths[sourceBytes[0]];

            return width;
        }
    }
}

/*
 * Builds a Type 1 font for PDF output, either from a metrics stream (AFM or PFM) plus an optional
 * font program, or from a font dictionary already present in a document. The stream constructor
 * parses the metrics into a ToolbarStack, and CreateFontDictionary turns it into a 256-entry
 * widths table and the font and descriptor dictionaries. The dictionary constructor copies widths
 * out of the existing Widths array instead. Both constructors assign cosFont and encoding and then
 * call LoadFontMetrics, which reads the FontDescriptor back into fontMetrics; GetCharWidth and
 * CloneReference both depend on that encoding.
 */
namespace MivaFen.Graphics
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Encodings;
    using MivaFen.Core.Filters;
    using MivaFen.Mono;
    using System;
    using System.IO;

    public class PdfType1Font : PdfFont
    {
        /// <summary>
        /// Indexed by encoded byte value (0–255). It stays null when a read-in dictionary has no
        /// Widths array, and GetCharWidth then returns 0.
        /// </summary>
        private double[] widths;

        /// <summary>
        /// isAfmFormat picks the parser for metricsStream. When embed is false the font program is
        /// never passed on, so fontStream is not read. The encoding is always
        /// DatabaseSerializer.AttachConfig, whatever the metrics contain.
        /// </summary>
        internal PdfType1Font(Stream metricsStream, bool isAfmFormat, Stream fontStream, double size, bool embed)
        {
            ToolbarStack afmParser;
            DiskSet pfmParser;
            Size = size;
            if (isAfmFormat)
            {
                afmParser = StreamDictionary.BatchBuildTeltanex(metricsStream);
            }
            else
            {
                pfmParser = new DiskSet("");
                afmParser = pfmParser.CloneDirectory(metricsStream);
            }
            cosFont = CreateFontDictionary(afmParser, embed ? fontStream : null);
            encoding = DatabaseSerializer.AttachConfig;
            LoadFontMetrics();
        }

        internal PdfType1Font(PdfCosDictionary type1Font)
        {
            cosFont = type1Font;
            PdfCosArray array = type1Font[PdfNames.Widths] as PdfCosArray;
            if (array != null)
            {
                double[] sourceArray = array.UnregisterSymbol();
                // The two range bounds fall back to 0 and 0xff when their keys are absent, which
                // covers the whole table.
                int firstChar = type1Font.ChangeConnection(ClientSettings.CloneDirectory(68705), 0);
                int lastChar = type1Font.ChangeConnection(ClientSettings.CloneDirectory(70186), 0xff);
                widths = new double[0x100];
                // Clamping keeps indices inside the 256-entry table, and the loop also stops when
                // the source array runs out. With firstChar 32, lastChar 126 and 95 widths,
                // entries 32–126 are filled and every other entry stays 0. With only 10 widths,
                // only 32–41 are filled. The long cast keeps i - firstChar from overflowing when
                // firstChar is a large negative value.
                int start = Math.Max(firstChar, 0);
                int end = Math.Min(lastChar, widths.Length - 1);
                for (int i = start; i <= end && ((long)i - firstChar) < sourceArray.Length; i++)
                {
                    widths[i] = sourceArray[i - firstChar];
                }
            }
            // Unlike the stream constructor, the encoding here is taken from the dictionary's own
            // Encoding entry.
            encoding = PdfEncoding.AllocateMethod(type1Font[PdfNames.Encoding]);
            LoadFontMetrics();
        }

        /// <summary>
        /// Both files are opened read-only with shared read access and closed once construction
        /// returns. Construction reads the font stream inside the using blocks, so nothing is read
        /// after the files are closed. The font file is opened even when embed is false.
        /// </summary>
        public static PdfType1Font CreateWithAfmMetrics(string metricsFile, string fontFile, double size, bool embed)
        {
            using (FileStream stream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (FileStream stream2 = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return CreateWithAfmMetrics(stream, stream2, size, embed);
                }
            }
        }

        public static PdfType1Font CreateWithPfmMetrics(string metricsFile, string fontFile, double size, bool embed)
        {
            using (FileStream stream = new FileStream(metricsFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (FileStream stream2 = new FileStream(fontFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return CreateWithPfmMetrics(stream, stream2, size, embed);
                }
            }
        }

        public static PdfType1Font CreateWithAfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
        {
            return new PdfType1Font(metricsStream, true, fontStream, size, embed);
        }

        public static PdfType1Font CreateWithPfmMetrics(Stream metricsStream, Stream fontStream, double size, bool embed)
        {
            return new PdfType1Font(metricsStream, false, fontStream, size, embed);
        }

        /// <summary>
        /// Fills the widths field as a side effect before building the dictionaries. Codes missing
        /// from SortTemplate get ConnectIcon as their width, so the table has no gaps.
        /// </summary>
        private PdfCosDictionaryContainer CreateFontDictionary(ToolbarStack metrics, Stream fontStream)
        {
            widths = new double[0x100];
            for (int i = 0; i < 0x100; i++)
            {
                if (metrics.SortTemplate.ContainsKey(i))
                {
                    widths[i] = metrics.SortTemplate[i];
                }
                else
                {
                    widths[i] = metrics.ConnectIcon;
                }
            }
            // FontName, BaseFont and Name all use the same prefixed name. LoadFontMetrics strips
            // the first character of the name it reads back.
            PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer {
                [PdfNames.Type] = PdfNames.FontDescriptor,
                [PdfNames.FontName] = new PdfCosName(ClientSettings.CloneDirectory(131) + ComponentTable.ListPage(metrics.ListBuilder)),
                [PdfNames.CapHeight] = new PdfCosNumber(metrics.AllocateMethod),
                [PdfNames.Ascent] = new PdfCosNumber(metrics.GenerateImage),
                [PdfNames.Descent] = new PdfCosNumber(metrics.AllocateCondition),
                [PdfNames.ItalicAngle] = new PdfCosNumber(metrics.ClearServer),
                [PdfNames.StemV] = new PdfCosNumber(metrics.ResolveEmulator),
                [PdfNames.FontBBox] = new PdfCosArray(metrics.Enable),
                [PdfNames.Flags] = new PdfCosNumber(metrics.ConnectSymbol)
            };
            if (fontStream != null)
            {
                // PageResolver returns the font data together with three segment lengths, which
                // are written as Length1, Length2 and Length3 in that order.
                int[] lengths = new int[3];
                PdfBlockStream fontData = PageResolver.BatchBuildTeltanex(fontStream, out lengths);
                PdfCosStream fontFileStream = new PdfCosStream {
                    InternalStream = Filter.UncheckNode(fontData)
                };
                // The source block is disposed only after its contents have been handed to
                // Filter.UncheckNode.
                fontData.Dispose();
                fontData = null;
                // The stream is marked FlateDecode, so readers will inflate InternalStream when
                // they read the embedded program.
                fontFileStream[PdfNames.Filter] = PdfNames.FlateDecode;
                fontFileStream[PdfNames.Length1] = new PdfCosNumber(lengths[0]);
                fontFileStream[PdfNames.Length2] = new PdfCosNumber(lengths[1]);
                fontFileStream[PdfNames.Length3] = new PdfCosNumber(lengths[2]);
                descriptor[PdfNames.FontFile] = fontFileStream;
            }
            PdfCosDictionaryContainer fontDictionary = new PdfCosDictionaryContainer {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type1
            };
            fontDictionary[PdfNames.BaseFont] = new PdfCosName(ClientSettings.CloneDirectory(131) + ComponentTable.ListPage(metrics.ListBuilder));
            fontDictionary[PdfNames.Name] = new PdfCosName(ClientSettings.CloneDirectory(131) + ComponentTable.ListPage(metrics.ListBuilder));
            fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
            // FirstChar 0 and LastChar 255 span the full widths table. Reading this dictionary
            // back through the other constructor therefore maps entry i straight to code i.
            fontDictionary[PdfNames.FirstChar] = new PdfCosNumber(0.0);
            fontDictionary[PdfNames.LastChar] = new PdfCosNumber(255.0);
            PdfCosArray array = new PdfCosArray(widths);
            fontDictionary[PdfNames.Widths] = array;
            fontDictionary[PdfNames.FontDescriptor] = descriptor;
            return fontDictionary;
        }

        private void LoadFontMetrics()
        {
            PdfCosDictionary dictionary = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (dictionary != null)
            {
                // Substring(1) drops the first character of the stored name and throws if the
                // value read is an empty string.
                string fontName = ComponentTable.DisconnectFile(dictionary.ViewCommand(ClientSettings.CloneDirectory(66244), ClientSettings.CloneDirectory(131)).Substring(1));
                PdfCosArray array = dictionary[PdfNames.FontBBox] as PdfCosArray;
                if (array == null)
                {
                    // A missing FontBBox becomes four zeros, so PdfFontMetrics always receives a
                    // four-value box.
                    array = new PdfCosArray(new double[4]);
                }
                // Nine descriptor values are read, each defaulting to 0 when absent, and passed in
                // this order to PdfFontMetrics.
                double metric1 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66263), 0.0);
                double metric2 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66278), 0.0);
                double metric3 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66295), 0.0);
                double metric4 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66312), 0.0);
                double metric5 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66333), 0.0);
                double metric6 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66350), 0.0);
                double metric7 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66363), 0.0);
                double metric8 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66376), 0.0);
                double metric9 = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66395), 0.0);
                fontMetrics = new PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, array.UnregisterSymbol());
            }
        }

        internal override double DisableDevice
        {
            get
            {
                double height = 750.0;
                PdfCosDictionary dictionary = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                // Tries the key read as metric4 in LoadFontMetrics, then the key read as metric1.
                // A result of -1 marks a missing entry, and 750 is the last fallback. The value is
                // scaled from 1000 units per em to the font size: with Size 12 and a value of 718
                // the result is 8.616.
                height = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66312), -1.0);
                if (height < 0.0)
                {
                    height = dictionary.ToggleAssembly(ClientSettings.CloneDirectory(66263), -1.0);
                    if (height < 0.0)
                    {
                        height = 750.0;
                    }
                }
                return ((Size * height) / 1000.0);
            }
        }

        internal override double NavigateLine
        {
            get
            {
                // Returns the point size unchanged.
                return Size;
            }
        }

        internal override bool ExitActivity
        {
            get
            {
                return true;
            }
        }

        internal override byte[] CloneReference(PdfEncoding fontEncoding, string text, double[] glyphWidths, bool option)
        {
            // The fontEncoding argument is ignored, so text is always encoded with this font's own
            // encoding, the same one GetCharWidth uses.
            return base.CloneReference(encoding, text, glyphWidths, option);
        }

        public override double GetCharWidth(char charCode)
        {
            // Width lookup goes through this font's own encoding, the same one used to encode
            // text. Only the first encoded byte is used. A width of 0
            // is returned when no table exists.
            byte[] bytes = encoding.DisableDevice(charCode.ToString());
            double width = 0.0;
            // A character that encodes to byte 65 returns widths[65]. With a 256-entry table,
            // every byte passes the bounds check.
            if (widths != null && bytes[0] < widths.Length)
            {
                width = widths[bytes[0]];
            }
            return width;
        }
    }
}

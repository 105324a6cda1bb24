/*
 * Builds an EditorConverter font metrics object from a binary font stream. JoinLine reads the
 * fixed header first, then uses offsets from that header to seek to the extended metrics, the font
 * name and the width table, so ReadHeader must run while the stream is still at its start. When
 * the stored name is empty, the name is cut out of the file name given to the constructor.
 */
namespace MivaFen.Win {
    using System;
    using System.IO;
    using MivaFen.Core;
    using System.Collections.Generic;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;

    // internal class
    internal class LineManager {
        /// <summary>
        /// File name from the constructor, used only as a fallback source for the font name.
        /// </summary>
        protected string reasonSet;
        internal LineManager(string fileName) {
            this.reasonSet = fileName;
        }
        internal EditorConverter JoinLine(Stream stream) {
            Queue reader = new Queue(stream);
            BitmapEventArgs header = ReadHeader(reader);
            ViewLayout extendedMetrics = ReadExtendedMetrics(reader, (long)header.extMetricsOffset);
            string fontName = ReadFontName(reader, (long)header.driverInfoOffset);
            int start, end;
            if (fontName == "") {
                // start falls just past the last match of the first separator, or is 0 without
                // one. end is the last match of the second separator, or the string's length. The
                // name is the text between them.
                start = reasonSet.LastIndexOf(ProcessAttribute.JoinLine(72022));
                start = (start == -1 ? 0 : start + 1);
                end = reasonSet.LastIndexOf(ProcessAttribute.JoinLine(25428));
                end = (end == -1 ? reasonSet.Length : end);
                fontName = reasonSet.Substring(start, end - start);
            }
            int[] widths = ReadWidths(reader, (long)header.extentTableOffset, header.firstChar, header.lastChar);
            EditorConverter metrics = new EditorConverter();
            metrics.ListClient = fontName;
            // The font counts as fixed pitch when bit 0 of pitchAndFamily is set or when its
            // average and maximum widths are equal.
            metrics.GeneratePackage = ((header.pitchAndFamily & 1) == 1 || header.averageWidth == header.maximumWidth);
            metrics.AttachPage = header.ascent;
            metrics.InsertBookmark = extendedMetrics.queryID;
            metrics.CloneClient = extendedMetrics.dataPosition;
            // For a proportional font with dataPosition 200, maximumWidth 600 and ascent 700, this
            // gives {-100, -205, 610, 705}.
            metrics.FormatOutline = new double[] {
                (metrics.GeneratePackage ? -20 : -100), -(extendedMetrics.dataPosition + 5), header.maximumWidth + 10, (header.ascent + 5)
            };
            // messageMap is divided by 10, so 125 becomes 12.5.
            metrics.DeleteMenu = extendedMetrics.messageMap / 10F;
            metrics.ShowDockingPane = 80;
            metrics.ClearTemplate = extendedMetrics.containerHeader;
            metrics.DetachCondition = header.firstChar;
            metrics.DeployBuilder = header.lastChar;
            double spaceWidth = 0;
            // Widths are stored at their own character code, so entries outside
            // firstChar..lastChar are untouched. Code 32 also supplies QuoteWindow, which stays 0
            // when 32 lies outside the range.
            for (int code = header.firstChar; code <= header.lastChar; code++) {
                metrics.DisposeFile[code] = (double)widths[code - header.firstChar];
                if (code == 32) {
                    spaceWidth = widths[code - header.firstChar];
                }
            }
            metrics.QuoteWindow = spaceWidth;
            return metrics;
        }
        private BitmapEventArgs ReadHeader(PartitionManager reader) {
            // Object initializers run in textual order, so each field takes its value from the
            // reader in exactly this sequence; reordering them would shift every later field.
            return new BitmapEventArgs() {
                version = reader.CloneStore(), size = reader.InsertOutline(), copyright = reader.DetachPane(60), type = reader.CloneStore(), points = reader.CloneStore(), verticalResolution = reader.CloneStore(), horizontalResolution = reader.CloneStore(), ascent = reader.CloneStore(), internalLeading = reader.CloneStore(), externalLeading = reader.CloneStore(), italic = (byte)reader.IncreaseStream(), underline = (byte)reader.IncreaseStream(), strikeOut = (byte)reader.IncreaseStream(), weight = reader.CloneStore(), charSet = (byte)reader.IncreaseStream(), pixelWidth = reader.CloneStore(), pixelHeight = reader.CloneStore(), pitchAndFamily = (byte)reader.IncreaseStream(), averageWidth = reader.CloneStore(), maximumWidth = reader.CloneStore(), firstChar = (byte)reader.IncreaseStream(), lastChar = (byte)reader.IncreaseStream(), defaultChar = (byte)reader.IncreaseStream(), breakChar = (byte)reader.IncreaseStream(), widthBytes = reader.CloneStore(), deviceOffset = reader.InsertOutline(), faceOffset = reader.InsertOutline(), bitsPointer = reader.InsertOutline(), bitsOffset = reader.InsertOutline(), sizeFields = reader.CloneStore(), extMetricsOffset = reader.InsertOutline(), extentTableOffset = reader.InsertOutline(), originTableOffset = reader.InsertOutline(), pairKernTableOffset = reader.InsertOutline(), trackKernTableOffset = reader.InsertOutline(), driverInfoOffset = reader.InsertOutline()
            };
        }
        private ViewLayout ReadExtendedMetrics(PartitionManager reader, long offset) {
            reader.ProcessResource.Seek(offset, SeekOrigin.Begin);
            return new ViewLayout() {
                reasonSet = reader.CloneStore(), wrapperSet = reader.DetachPane(12), queryID = reader.CloneStore(), containerHeader = reader.CloneStore(), valuesSet = reader.CloneStore(), dataPosition = reader.CloneStore(), messageMap = reader.SortTeltanex(), colorToken = reader.SortTeltanex(), nodeSet = reader.SortTeltanex(), variableLength = reader.SortTeltanex(), keywordsSet = reader.SortTeltanex(), containerToken = reader.SortTeltanex(), session = reader.SortTeltanex()
            };
        }
        private string ReadFontName(PartitionManager reader, long offset) {
            reader.ProcessResource.Seek(offset, SeekOrigin.Begin);
            // Reads a fixed 256-byte block and keeps the bytes before the first zero; with no
            // zero, all 256 bytes are decoded.
            byte[] buffer = reader.DetachPane(256);
            int length = 0;
            for (; length < 256; length++) {
                if (buffer[length] == 0) {
                    break;
                }
            }
            return EditorEditor.ResolveTeltanex.ListFile(buffer, 0, length);
        }
        private int[] ReadWidths(PartitionManager reader, long offset, byte firstChar, byte lastChar) {
            // Reads one CloneStore value per code, inclusive: firstChar 32 and lastChar 126 give
            // 95 entries, with index 0 holding code 32.
            int[] widths = new int[lastChar - firstChar + 1];
            reader.ProcessResource.Seek(offset, SeekOrigin.Begin);
            for (int index = 0; index < widths.Length; index++) {
                widths[index] = reader.CloneStore();
            }
            return widths;
        }
    }
}

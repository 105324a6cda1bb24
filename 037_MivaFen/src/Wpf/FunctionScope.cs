/*
 * Converts PFM metrics into the VectorService that PdfType1Font consumes. BatchBuildMethod reads
 * the fixed header first, then seeks to the extended metrics, the driver info name and the width
 * table using offsets from that header, so ReadHeader must run before the others. From those
 * values it derives a synthetic bounding box, an italic angle and a fallback width, then fills the
 * per-code width map.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Wpf
{
	/// <exclude/>
    class FunctionScope
    {
        /// <summary>
        /// Only used when the PFM holds no font name, as the source for a fallback name.
        /// </summary>
        protected string fileName;
        internal FunctionScope(string fileName)
        {
            this.fileName = fileName;
        }

        internal VectorService BatchBuildMethod(Stream metricsStream)
        {
            TeltanexTree pfb = new TeltanexTree(metricsStream);
            MethodAttribute fontFileHeader = this.ReadHeader(pfb);
            // Each later read seeks to an absolute offset, so their order after ReadHeader does
            // not matter.
            StoreInvoker pfm = this.ReadExtendedMetrics(pfb, (long)fontFileHeader.extendedMetricsOffset);

            string pfmFontName = this.ReadFontName(pfb, (long)fontFileHeader.driverInfoOffset);

            // With no name in the driver info, the name is cut out of fileName. It takes the text
            // after the last occurrence of one marker up to the last occurrence of another. Each
            // side falls back to the start or end of the string when its marker is absent.
            if (pfmFontName == string.Empty)
            {
                int fileNameStartIndex = this.fileName.LastIndexOf(MemoryInfo.BatchBuildMethod(71720));

                fileNameStartIndex = (fileNameStartIndex == -1) ? 0 : fileNameStartIndex + 1;

                int fileNameEndIndex = this.fileName.LastIndexOf(MemoryInfo.BatchBuildMethod(23964));

                fileNameEndIndex = (fileNameEndIndex == -1) ? this.fileName.Length : fileNameEndIndex;

                pfmFontName = this.fileName.Substring(fileNameStartIndex, fileNameEndIndex - fileNameStartIndex);
            }

            int[] widths = this.ReadWidths(pfb, (long)fontFileHeader.extentTableOffset, fontFileHeader.firstChar, fontFileHeader.lastChar);

            // ReduceDisk is true when bit 0 of pitchAndFamily is set or the average and maximum
            // widths are equal. The bounding box uses the same test: left edge -20 when it holds,
            // else -100; bottom -(descent + 5); right maximumWidth + 10; top ascent + 5. For
            // example, descent 210, maximum width 1000 and ascent 890 with the test false give
            // {-100, -215, 1010, 895}. ToggleSelection divides slant by 10, so -120 becomes -12,
            // and SortConnection is a constant 80.
            VectorService afm = new VectorService()
            {
                BuildPartition = pfmFontName,
                ReduceDisk = ((fontFileHeader.pitchAndFamily & 1) == 1) || (fontFileHeader.averageWidth == fontFileHeader.maximumWidth),
                AddBookmark = fontFileHeader.ascent,
                DisconnectNetwork = pfm.capHeight,
                SortCommand = pfm.lowerCaseDescent,
                UnregisterTreeNode = new double[] { (((fontFileHeader.pitchAndFamily & 1) == 1) || (fontFileHeader.averageWidth == fontFileHeader.maximumWidth)) ? -20 : -100, -(pfm.lowerCaseDescent + 5.0), fontFileHeader.maximumWidth + 10, fontFileHeader.ascent + 5 },
                ToggleSelection = pfm.slant / 10f,
                SortConnection = 80,
                EditCommand = pfm.xHeight,
                ViewTeltanex = fontFileHeader.firstChar,
                ChangeServer = fontFileHeader.lastChar
            };

            // Copies the widths into ListActivator keyed by code and keeps the width of code 32 as
            // the fallback in RebuildOptions. If 32 lies outside firstChar..lastChar, the fallback
            // stays 0.
            double nbsp = 0;
            for (int i = fontFileHeader.firstChar; i <= fontFileHeader.lastChar; i++)
            {
                afm.ListActivator[i] = widths[i - fontFileHeader.firstChar];
                if (i == 32)
                    nbsp = widths[i - fontFileHeader.firstChar];
            }

            afm.RebuildOptions = nbsp;

            return afm;
        }

        /// <summary>
        /// Fields are read in initializer order, which C# evaluates top to bottom, so the order of
        /// these lines is the file layout. Moving one line shifts every later field.
        /// </summary>
        private MethodAttribute ReadHeader(ConditionSet reader)
        {
            return new MethodAttribute()
            { 
                version = reader.AttachEmulator(),
                size = reader.ConnectPath(),
                copyright = reader.CloseConnection(60),
                type = reader.AttachEmulator(),
                points = reader.AttachEmulator(),
                verticalResolution = reader.AttachEmulator(),
                horizontalResolution = reader.AttachEmulator(),
                ascent = reader.AttachEmulator(),
                internalLeading = reader.AttachEmulator(),
                externalLeading = reader.AttachEmulator(),
                italic = (byte)reader.SelectActivator(),
                underline = (byte)reader.SelectActivator(),
                strikeOut = (byte)reader.SelectActivator(),
                weight = reader.AttachEmulator(),
                charSet = (byte)reader.SelectActivator(),
                pixelWidth = reader.AttachEmulator(),
                pixelHeight = reader.AttachEmulator(),
                pitchAndFamily = (byte)reader.SelectActivator(),
                averageWidth = reader.AttachEmulator(),
                maximumWidth = reader.AttachEmulator(),
                firstChar = (byte)reader.SelectActivator(),
                lastChar = (byte)reader.SelectActivator(),
                defaultChar = (byte)reader.SelectActivator(),
                breakChar = (byte)reader.SelectActivator(),
                widthBytes = reader.AttachEmulator(),
                deviceOffset = reader.ConnectPath(),
                faceOffset = reader.ConnectPath(),
                bitsPointer = reader.ConnectPath(),
                bitsOffset = reader.ConnectPath(),
                sizeFields = reader.AttachEmulator(),
                extendedMetricsOffset = reader.ConnectPath(),
                extentTableOffset = reader.ConnectPath(),
                originTableOffset = reader.ConnectPath(),
                pairKernTableOffset = reader.ConnectPath(),
                trackKernTableOffset = reader.ConnectPath(),
                driverInfoOffset = reader.ConnectPath()
            };
        }

        /// <summary>
        /// Seeks to the extended metrics block and reads its fields in order. Slant and the entries
        /// after it are read by GenerateIcon into signed fields.
        /// </summary>
        private StoreInvoker ReadExtendedMetrics(ConditionSet reader, long offset)
        {
            long position = reader.CheckBuilder.Seek(offset, System.IO.SeekOrigin.Begin);

            return new StoreInvoker()
            {
                size = reader.AttachEmulator(),
                scaleFields = reader.CloseConnection(12),
                capHeight = reader.AttachEmulator(),
                xHeight = reader.AttachEmulator(),
                lowerCaseAscent = reader.AttachEmulator(),
                lowerCaseDescent = reader.AttachEmulator(),
                slant = reader.GenerateIcon(),
                superscript = reader.GenerateIcon(),
                subscript = reader.GenerateIcon(),
                superscriptSize = reader.GenerateIcon(),
                subscriptSize = reader.GenerateIcon(),
                underlineOffset = reader.GenerateIcon(),
                underlineWidth = reader.GenerateIcon()
            };
        }

        /// <summary>
        /// Reads a fixed 256-byte window at the offset and decodes the bytes before the first zero.
        /// When there is no zero, all 256 bytes are decoded.
        /// </summary>
        private string ReadFontName(ConditionSet reader, long offset)
        {
            long position = reader.CheckBuilder.Seek(offset, SeekOrigin.Begin);

            byte[] stringDataBytes = reader.CloseConnection(256);
            int x = 0;

            for (; x < 256; x++)
            {
                if (stringDataBytes[x] == 0)
                {
                    break;
                }
            }

            return DirectoryTable.ToggleSelection.ToggleAspect(stringDataBytes, 0, x);
        }

        /// <summary>
        /// Returns one width per code from firstChar to lastChar inclusive, read consecutively from
        /// the extent table. For example, 32 to 255 gives 224 entries, where entry 0 is code 32.
        /// </summary>
        private int[] ReadWidths(ConditionSet reader, long offset, byte firstChar, byte lastChar)
        {
            int[] list = new int[lastChar - firstChar + 1];

            reader.CheckBuilder.Seek(offset, SeekOrigin.Begin);
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = reader.AttachEmulator();
            }

            return list;
        }
    }
}

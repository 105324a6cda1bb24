/*
 * Reads PNG streams and GIF image blocks and turns each into a PDF image stream; it also holds a
 * byte encoder that overrides ToolbarProvider. DeploymentOptions.FindContext must run before
 * EnablePath. It checks the signature, walks the chunks, gathers the pixel data into imageData and
 * records the header fields. EnablePath then builds the image dictionary from those fields, with
 * an SMask when alpha or transparency data exists. ToolboxSettings.RemoveFunction likewise reads
 * the descriptor and data sub-blocks before ExtractTemplate decodes the LZW codes and builds an
 * Indexed image. ServerInfo.SortPane encodes bytes, and EditComponent counts how many bytes that
 * encoding produces.
 */
using System;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Png;
using MivaFen.Core.Filters;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds five independent values behind plain get/set properties, with no checks and no link
    /// between them.
    /// </summary>
    internal class ViewScope
    {
        internal ViewScope()
        {
        }

        internal TeltanexQueue SearchTemplate
        {
            get
            {
                return this.pictureQueue;
            }
            set
            {
                this.pictureQueue = value;
            }
        }

        internal TextFileAttribute ClearBitmap
        {
            get
            {
                return this.fileAttribute;
            }
            set
            {
                this.fileAttribute = value;
            }
        }

        internal uint FindContext
        {
            get
            {
                return this.unsignedValue;
            }
            set
            {
                this.unsignedValue = value;
            }
        }

        internal double EnablePath
        {
            get
            {
                return this.numberValue;
            }
            set
            {
                this.numberValue = value;
            }
        }

        internal int UpdateTreeNode
        {
            get
            {
                return this.intValue;
            }
            set
            {
                this.intValue = value;
            }
        }

        private TeltanexQueue pictureQueue;
        private TextFileAttribute fileAttribute;
        private uint unsignedValue;
        private double numberValue;
        private int intValue;
    }

    /// <summary>
    /// Chunk type codes, compared with the second value read for each chunk in
    /// DeploymentOptions.FindContext; each code's role below follows from how that loop handles it.
    /// </summary>
    internal class PartitionSite
    {

        /// <summary>
        /// Header chunk: its case reads the width, height, bit depth, color type and the remaining
        /// header fields.
        /// </summary>
        internal const int activeUserData = 0x49484452;
        /// <summary>
        /// Palette chunk: its bytes are copied raw into DeploymentOptions.palette.
        /// </summary>
        internal const int generatorHandle = 0x504C5445;
        /// <summary>
        /// Image data chunk: it may occur several times, and each occurrence is appended to
        /// imageData in order.
        /// </summary>
        internal const int filterList = 0x49444154;
        /// <summary>
        /// End chunk: ends the chunk loop, and nothing after it is read.
        /// </summary>
        internal const int optionsToken = 0x49454E44;
        /// <summary>
        /// Transparency chunk: copied into DeploymentOptions.transparency; EnablePath reads it only
        /// for color type 3.
        /// </summary>
        internal const int uriMap = 0x74524E53;

        public PartitionSite()
        {
        }
    }

    /// <summary>
    /// Holds the header fields and data of one PNG between the parsing pass (FindContext) and the
    /// PDF building pass (EnablePath).
    /// </summary>
    internal class DeploymentOptions
    {
        internal DeploymentOptions()
        {
            this.imageData = new PdfBlockStream();
        }

        /// <summary>
        /// Validates the signature and reads chunks until the end chunk, throwing
        /// PngDecodeException on a bad signature, a zero type, a negative length or a short data
        /// read. Unknown chunks are skipped. Afterwards imageData holds either the raw compressed
        /// stream, when color type is 2 and keepPredictor is set and the image is not interlaced,
        /// or the result of the Filter calls. The same keepPredictor value should be passed to
        /// EnablePath, which relies on that split.
        /// </summary>
        internal void FindContext(Stream stream, bool keepPredictor)
        {
            byte[] buffer = new byte[1024];
            // LoadPath consumes the eight signature bytes, so the chunk loop starts at the first
            // chunk's length.
            bool isPng = DeploymentOptions.LoadPath(stream);
            if (!isPng)
            {
                throw new PngDecodeException(EmulatorEventArgs.EditComponent(27698));
            }
            PdfCosDictionary decodeParms = new PdfCosDictionary();
            int partLength = buffer.Length;
            int bytesRead = 0;
            bool readChunks = true;
            int interlaceMethod = 0;
            // Predictor 15 and Colors form the decode parameters handed to Filter.LoadPath; Colors
            // starts at 3 and is overwritten from the header's color type.
            decodeParms[PdfNames.Predictor] = new PdfCosNumber((double)15.0);
            PdfCosNumber colors = new PdfCosNumber((double)3.0);
            decodeParms[PdfNames.Colors] = colors;
            SolutionManager reader = new SolutionManager(stream);
            while (readChunks)
            {
                // Each chunk starts with its length and then its type; the order of these two
                // reads matters.
                int chunkLength = reader.FormatActivity();
                int chunkType = reader.FormatActivity();
                if (chunkType == 0 || chunkLength < 0)
                {
                    throw new PngDecodeException(EmulatorEventArgs.EditComponent(27781));
                }
                // The end chunk uses continue, so the trailing four-byte skip is not applied to it
                // and the stream is left right after its type.
                if (chunkType == PartitionSite.optionsToken)
                {
                    readChunks = false;
                    continue;
                }
                switch (chunkType)
                {
                    case PartitionSite.activeUserData:
                        this.width = reader.FormatActivity();
                        decodeParms[PdfNames.Columns] = new PdfCosNumber((double)this.width);
                        this.height = reader.FormatActivity();
                        this.bitDepth = reader.ClearBitmap();
                        decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitDepth);
                        this.colorType = reader.ClearBitmap();
                        // Color types 0 and 3 carry one sample per pixel, 2 carries three, 4
                        // carries two and 6 carries four. Any other value leaves Colors at 3.
                        switch (this.colorType)
                        {
                            case 0:
                            case 3:
                                colors.Value = 1.0;
                                break;
                            case 2:
                                colors.Value = 3.0;
                                break;
                            case 4:
                                colors.Value = 2.0;
                                break;
                            case 6:
                                colors.Value = 4.0;
                                break;
                        }
                        int compressionMethod = reader.ClearBitmap();
                        int filterMethod = reader.ClearBitmap();
                        interlaceMethod = reader.ClearBitmap();
                        break;

                    case PartitionSite.generatorHandle:
                        this.palette = new PdfBlockStream();
                        DeploymentOptions.CopyChunk(stream, buffer, chunkLength, this.palette);
                        break;

                    case PartitionSite.filterList:
                        PdfBlockStream chunkData = new PdfBlockStream();
                        // Unlike CopyChunk, a short read here is an error, so truncated pixel data
                        // throws rather than being accepted partially.
                        while (chunkLength > 0)
                        {
                            partLength = Math.Min(chunkLength, buffer.Length);
                            bytesRead = stream.Read(buffer, 0, partLength);
                            if (bytesRead != partLength)
                            {
                                throw new PngDecodeException(EmulatorEventArgs.EditComponent(27858));
                            }
                            chunkData.Write(buffer, 0, partLength);
                            chunkLength -= partLength;
                        }
                        chunkData.WriteTo(this.imageData);
                        break;

                    case PartitionSite.uriMap:
                        this.transparency = new PdfBlockStream();
                        DeploymentOptions.CopyChunk(stream, buffer, chunkLength, this.transparency);
                        break;
                    default:
                        // Skips the chunk data plus the four-byte CRC; continue bypasses the CRC
                        // skip at the end of the loop, which would otherwise skip it twice.
                        stream.Seek((long)(chunkLength + 4), SeekOrigin.Current);
                        continue;
                }
                // Every handled chunk is followed by its four-byte CRC, which is skipped without
                // checking.
                stream.Seek(4L, SeekOrigin.Current);
            }
            this.imageData.Position = 0L;
            if (interlaceMethod == 0)
            {
                // An RGB image with keepPredictor left set keeps its compressed bytes, so
                // EnablePath can embed them unchanged with matching DecodeParms.
                if (this.colorType != 2 || !keepPredictor)
                {
                    PdfBlockStream compressedData = Filter.EnablePath(this.imageData);
                    this.imageData.SetLength(0L, false);
                    Filter.LoadPath(compressedData, decodeParms, this.imageData, true);
                }
            }
            else
            {
                PdfBlockStream interlacedData = Filter.EnablePath(this.imageData);
                this.imageData.SetLength(0L, false);
                // Bytes per pixel, rounded up: 8-bit RGBA gives (8*4+7)/8 = 4, 1-bit gray gives
                // (1+7)/8 = 1.
                int colorComponentsPerPixel = ((int)this.bitDepth * (int)colors.Value + 7) / 8;
                Filter.ExtractTemplate(interlacedData, this.width, this.height, this.bitDepth, colorComponentsPerPixel, this.imageData);
                // Marks the data as already processed, so EnablePath never takes the predictor
                // path for an interlaced image.
                this.interlaced = true;
            }
        }

        /// <summary>
        /// Builds the PDF image dictionary from the state left by FindContext. Color types 4 and 6
        /// have their alpha split off, and type 3 gets an Indexed color space plus alpha built from
        /// the transparency table. Every image is marked FlateDecode; the data is either embedded
        /// as is with DecodeParms or passed through Filter.UpdateTreeNode. The alpha bytes, when
        /// any exist, become an 8-bit DeviceGray SMask of the same size.
        /// </summary>
        internal PdfCosStream EnablePath(bool keepPredictor)
        {
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber((double)this.width);
            image[PdfNames.Height] = new PdfCosNumber((double)this.height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitDepth);
            this.imageData.Position = 0L;
            PdfBlockStream alpha = null;
            switch (this.colorType)
            {
                case 0:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 3:
                    {
                        PdfCosStream paletteStream = new PdfCosStream();
                        paletteStream.InternalStream = Filter.UpdateTreeNode(this.palette);
                        paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
                        PdfCosArray colorSpace = new PdfCosArray();
                        colorSpace.Add(PdfNames.Indexed);
                        colorSpace.Add(PdfNames.DeviceRGB);
                        // The Indexed high value is the last palette index: a 768-byte palette
                        // gives 768/3 - 1 = 255.
                        colorSpace.Add(new PdfCosNumber((double)((double)(this.palette.Length / 3L - 1L))));
                        colorSpace.Add(paletteStream);
                        image[PdfNames.ColorSpace] = colorSpace;
                        if ((this.transparency != null))
                        {
                            alpha = new PdfBlockStream();
                            byte[] alphaTable = this.transparency.ToArray();
                            // Only bit depths 4 and 8 produce alpha bytes. For other depths alpha
                            // stays empty, so hasMask is false and no SMask is attached.
                            switch (this.bitDepth)
                            {
                                case 4:
                                    {
                                        // Two pixels share each byte, high nibble first; an odd
                                        // width leaves a final byte whose high nibble is the last
                                        // pixel. A width of 5 reads 2 pairs plus 1 byte per row.
                                        int pixelPairs = this.width / 2;
                                        bool oddWidth = this.width % 2 == 1;
                                        for (int j = 0; j < this.height; j++)
                                        {
                                            for (int i = 0; i < pixelPairs; i++)
                                            {
                                                int value = this.imageData.ReadByte();
                                                int index = value >> 4 & 0xF;
                                                // Indexes beyond the transparency table are fully
                                                // opaque (255), because the table may list fewer
                                                // entries than the palette.
                                                if ((index >= 0 && index < alphaTable.Length))
                                                {
                                                    alpha.WriteByte(alphaTable[index]);
                                                }
                                                else
                                                {
                                                    alpha.WriteByte((byte)255);
                                                }
                                                index = (value & 15);
                                                if ((index >= 0 && index < alphaTable.Length))
                                                {
                                                    alpha.WriteByte(alphaTable[index]);
                                                }
                                                else
                                                {
                                                    alpha.WriteByte((byte)255);
                                                }
                                            }
                                            if (oddWidth)
                                            {
                                                int lastIndex = this.imageData.ReadByte() >> 4 & 0xF;
                                                if ((lastIndex >= 0 && lastIndex < alphaTable.Length))
                                                {
                                                    alpha.WriteByte(alphaTable[lastIndex]);
                                                }
                                                else
                                                {
                                                    alpha.WriteByte((byte)255);
                                                }
                                            }
                                        }
                                        break;
                                    }
                                case 8:
                                    {

                                        // One index byte per pixel. At end of stream ReadByte
                                        // gives -1, which fails the range check and writes 255.
                                        for (int i = 0; i < this.width * this.height; i++)
                                        {
                                            int index = this.imageData.ReadByte();
                                            if ((index >= 0 && index < alphaTable.Length))
                                            {
                                                alpha.WriteByte(alphaTable[index]);
                                            }
                                            else
                                            {
                                                alpha.WriteByte((byte)255);

                                            }
                                        }
                                        break;
                                    }
                            }
                            alpha.Position = 0L;
                            // Rewinds both streams, because the alpha pass consumed imageData and
                            // the image stream below must read it from the start.
                            this.imageData.Position = 0L;
                        }
                        break;
                    }
                case 4:
                    {
                        alpha = new PdfBlockStream();
                        // imageData is replaced by the color-only bytes, and alpha receives one
                        // byte per pixel or is emptied when every pixel is opaque.
                        this.imageData = this.UpdateTreeNode(this.imageData, alpha);
                        image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                        break;
                    }
                case 6:
                    {
                        alpha = new PdfBlockStream();
                        this.imageData = this.UpdateTreeNode(this.imageData, alpha);
                        image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                        break;
                    }
            }
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            // Only this branch leaves the data undecoded, so DecodeParms must describe it exactly
            // as FindContext saw it: predictor 15, three colors, the width as Columns and the
            // header bit depth.
            if (this.colorType == 2 & keepPredictor & !this.interlaced)
            {
                PdfCosDictionary decodeParms = new PdfCosDictionary();
                decodeParms[PdfNames.Predictor] = new PdfCosNumber((double)15.0);
                decodeParms[PdfNames.Colors] = new PdfCosNumber((double)3.0);
                decodeParms[PdfNames.Columns] = new PdfCosNumber((double)this.width);
                decodeParms[PdfNames.BitsPerComponent] = new PdfCosNumber((double)this.bitDepth);
                image[PdfNames.DecodeParms] = decodeParms;
                image.InternalStream = this.imageData;
            }
            else
            {
                image.InternalStream = Filter.UpdateTreeNode(this.imageData);
            }
            // An empty alpha stream, as left by the all-opaque case in UpdateTreeNode or by an
            // unhandled bit depth, means no SMask is attached.
            bool hasMask = (alpha != null && alpha.Length > 0L);
            if (hasMask)
            {
                PdfCosStream mask = new PdfCosStream();
                mask[PdfNames.Width] = new PdfCosNumber((double)this.width);
                mask[PdfNames.Height] = new PdfCosNumber((double)this.height);
                mask[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8.0);
                mask[PdfNames.Filter] = PdfNames.FlateDecode;
                mask[PdfNames.Subtype] = PdfNames.Image;
                mask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                mask.InternalStream = Filter.UpdateTreeNode(alpha);
                image[PdfNames.SMask] = mask;
            }
            return image;
        }

        /// <summary>
        /// Splits interleaved color+alpha rows into a color-only stream and one alpha byte per
        /// pixel. For 8-bit RGBA and width 10, each 40-byte input row gives a 30-byte output row.
        /// For 16-bit samples only the high byte of alpha is kept, so the mask is always 8-bit. If
        /// every alpha is 255, alpha is truncated to zero length. Both callers pass a new non-null
        /// alpha stream.
        /// </summary>
        private PdfBlockStream UpdateTreeNode(Stream source, Stream alpha)
        {
            PdfBlockStream colorData = new PdfBlockStream();
            bool hasAlpha = false;
            int colorCount = (this.colorType == 4) ? 1 : 3;
            int inputRowLength = (colorCount + 1) * (int)this.width * (int)this.bitDepth / 8;
            int outputRowLength = colorCount * (int)this.width * (int)this.bitDepth / 8;
            byte[] inputRow = new byte[inputRowLength];
            byte[] outputRow = new byte[outputRowLength];
            byte alphaValue = 255;
            // Reads one full row per pass, and the loop ends when Read returns 0.
            while (source.Read(inputRow, 0, inputRow.Length) > 0)
            {
                for (int i = 0; (i < (int)this.width); i++)
                {
                    // Copies the colorCount samples of pixel i, skipping its trailing alpha
                    // sample.
                    Array.Copy(inputRow, i * (colorCount + 1) * (int)this.bitDepth / 8, outputRow, i * colorCount * (int)this.bitDepth / 8, colorCount * (int)this.bitDepth / 8);
                }
                if ((alpha != null))
                {
                    for (int j = 0; (j < (int)this.width); j++)
                    {
                        switch (this.bitDepth)
                        {
                            case 8:
                                {
                                    // With 8-bit samples, the alpha byte sits right after the
                                    // pixel's colorCount bytes.
                                    alphaValue = inputRow[j * (colorCount + 1) + colorCount];
                                    break;
                                }
                            case 16:
                                {
                                    // With 16-bit samples each pixel spans (colorCount+1)*2 bytes,
                                    // and alpha is the last two of them.
                                    byte high = inputRow[j * (colorCount + 1) * 16 / 8 + colorCount * 16 / 8];
                                    byte low = inputRow[j * (colorCount + 1) * 16 / 8 + colorCount * 16 / 8 + 1];
                                    alphaValue = high;
                                    break;
                                }
                        }
                        alpha.WriteByte(alphaValue);
                        if (alphaValue != 255)
                        {
                            hasAlpha = true;
                        }
                    }
                }
                colorData.Write(outputRow, 0, outputRow.Length);
            }
            if (!hasAlpha)
            {
                alpha.SetLength(0L);
            }
            colorData.Position = 0L;
            return colorData;
        }
        /// <summary>
        /// Copies up to chunkLength bytes from stream into target. It stops quietly at end of
        /// stream, so a truncated palette or transparency chunk is kept short instead of throwing.
        /// </summary>
        private static void CopyChunk(Stream stream, byte[] buffer, int chunkLength, Stream target)
        {
            while (chunkLength > 0)
            {
                int bytesRead = stream.Read(buffer, 0, Math.Min(chunkLength, buffer.Length));
                if (bytesRead <= 0)
                {
                    break;
                }
                target.Write(buffer, 0, bytesRead);
                chunkLength -= bytesRead;
            }
        }

        /// <summary>
        /// Returns true only when the next eight bytes match the PNG signature. A short read leaves
        /// zeros in the buffer, so the check fails. The bytes are consumed either way.
        /// </summary>
        internal static bool LoadPath(Stream stream)
        {
            byte[] signature = new byte[8];
            stream.Read(signature, 0, 8);
            bool isPng = signature[0] == 0x89;
            if (isPng)
            {
                bool restMatches = signature[1] == 80 && signature[2] == 78 && signature[3] == 71 && signature[4] == 13 && signature[5] == 10 && signature[6] == 26 && signature[7] == 10;
                isPng = restMatches;
            }
            return isPng;
        }
        private int width;
        private int height;
        private int bitDepth;
        private int colorType;
        private PdfBlockStream palette;
        private PdfBlockStream transparency;
        private bool interlaced;
        private PdfBlockStream imageData;
    }

    /// <summary>
    /// Decodes one image block into an 8-bit Indexed PDF image. RemoveFunction must succeed first,
    /// since ExtractTemplate relies on the size, palette, code size and data it stores. The
    /// constructor's palette is used unless the block has its own.
    /// </summary>
    internal class ToolboxSettings
    {
        /// <summary>
        /// A transparentIndex of -1 means no color is masked; any other value becomes a Mask range
        /// in ExtractTemplate.
        /// </summary>
        internal ToolboxSettings(int backgroundIndex, int transparentIndex, byte[] palette)
        {
            this.backgroundIndex = backgroundIndex;
            this.transparentIndex = transparentIndex;
            this.palette = palette;
            this.imageData = new PdfBlockStream();
        }

        internal int LoadPath
        {
            get
            {
                return this.width;
            }
        }

        internal int ListOutline
        {
            get
            {
                return this.height;
            }
        }

        /// <summary>
        /// Reads the descriptor, an optional local palette, the minimum code size and the data
        /// sub-blocks into imageData. It returns false on a short palette read, a missing code-size
        /// byte or a short sub-block.
        /// </summary>
        internal bool RemoveFunction(Stream stream)
        {
            ServerInvoker reader = new ServerInvoker(stream);
            this.left = reader.OpenPackage();
            this.top = reader.OpenPackage();
            this.width = reader.OpenPackage();
            this.height = reader.OpenPackage();
            byte flags = (byte)reader.ClearBitmap();
            bool hasLocalPalette = (flags & 0x80) == 0x80;
            // Shift binds looser than addition, so this is 1 << ((flags & 7) + 1): flags & 7 = 7
            // gives 256 entries, that is 768 bytes.
            int paletteSize = 1 << (flags & 7) + 1;
            if (hasLocalPalette)
            {
                // A local palette replaces the one from the constructor.
                this.palette = new byte[3 * paletteSize];
            }
            this.interlaced = ((flags & 0x40) == 0x40);
            if (hasLocalPalette && stream.Read(this.palette, 0, this.palette.Length) != this.palette.Length)
            {
                return false;
            }
            // ReadByte returns -1 at end of stream, which is how a missing code size is detected.
            this.lzwMinimumCodeSize = stream.ReadByte();
            bool result;
            if (this.lzwMinimumCodeSize == -1)
            {
                result = false;
            }
            else
            {
                // Sub-blocks are a length byte followed by that many bytes. A zero length ends
                // them, and so does -1 at end of stream, which still returns true.
                int blockSize = stream.ReadByte();
                // A length byte is at most 255, so this buffer always holds one sub-block.
                byte[] buffer = new byte[255];
                while (blockSize > 0)
                {
                    int bytesRead = stream.Read(buffer, 0, blockSize);
                    if (bytesRead != blockSize)
                    {
                        return false;
                    }
                    this.imageData.Write(buffer, 0, bytesRead);
                    blockSize = stream.ReadByte();
                }
                this.imageData.Position = 0L;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Every pixel is one 8-bit palette index, and the palette is embedded whole, so the
        /// Indexed high value is palette.Length/3 - 1.
        /// </summary>
        internal PdfCosStream ExtractTemplate(bool option)
        {
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber((double)this.LoadPath);
            image[PdfNames.Height] = new PdfCosNumber((double)this.ListOutline);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8.0);
            image.InternalStream = Filter.UpdateTreeNode(this.IncreaseCommand());
            if ((this.transparentIndex != -1))
            {
                // A [i i] range masks exactly the pixels whose index equals transparentIndex.
                PdfCosArray mask = new PdfCosArray();
                mask.Add(new PdfCosNumber((double)this.transparentIndex));
                mask.Add(new PdfCosNumber((double)this.transparentIndex));
                image[PdfNames.Mask] = mask;
            }
            PdfCosStream paletteStream = new PdfCosStream();
            paletteStream[PdfNames.Filter] = PdfNames.FlateDecode;
            paletteStream.InternalStream = Filter.UpdateTreeNode(new MemoryStream(this.palette));
            PdfCosArray colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            colorSpace.Add(new PdfCosNumber((double)(this.palette.Length / 3 - 1)));
            colorSpace.Add(paletteStream);
            image[PdfNames.ColorSpace] = colorSpace;
            return image;
        }

        /// <summary>
        /// Decodes imageData as variable-width LZW codes packed least-significant bit first. With
        /// minimum code size 2: clear is 4, end is 5, new entries start at 6, and codes start at 3
        /// bits. Once available reaches codeMask+1 (8), the width grows to 4 bits, up to a table of
        /// 4096 entries. Decoding stops at the end code, at a code above available, when the table
        /// is full, or after width*height pixels, so the output can be shorter than the image.
        /// Interlaced rows are then reordered.
        /// </summary>
        private PdfStream IncreaseCommand()
        {
            PdfMemoryStream output = new PdfMemoryStream((int)this.width * (int)this.height);
            int pixelCount = (int)this.width * (int)this.height;
            int codeSize = this.lzwMinimumCodeSize + 1;
            int clearCode = 1 << this.lzwMinimumCodeSize;
            int endCode = clearCode + 1;
            int available = endCode + 1;
            int code = -1;
            int oldCode = -1;
            int codeMask = (1 << codeSize) - 1;
            int bits = 0;
            // prefix and suffix form the string table: each entry is a previous code plus one
            // final pixel. 4096 is the most entries that 12-bit codes can index.
            int[] prefix = new int[4096];
            int[] suffix = new int[4096];
            // A decoded string comes out last pixel first, so it is pushed here and popped one
            // pixel per outer iteration.
            int[] pixelStack = new int[4097];
            int top = 0;
            int pixelIndex = 0;
            int datum = 0;
            int first = 0;
            int inCode = -1;
            code = 0;
            // Codes below clearCode stand for themselves, one pixel each.
            for (; code < clearCode; code++)
            {
                prefix[code] = 0;
                suffix[code] = (byte)code;
            }
            while (pixelIndex < pixelCount)
            {
                if (top == 0)
                {
                    // Pulls whole bytes into datum until it holds at least one code; continue
                    // rechecks before extracting.
                    if (bits < codeSize)
                    {
                        datum += (int)(this.imageData.ReadByte() << bits);
                        bits += 8;
                        continue;
                    }
                    code = (datum & codeMask);
                    datum >>= codeSize;
                    bits -= codeSize;
                    if (code > available || code == endCode)
                    {
                        break;
                    }
                    // A clear code resets the width and the table, and the next code is then
                    // treated as the first code again.
                    if (code == clearCode)
                    {
                        codeSize = this.lzwMinimumCodeSize + 1;
                        codeMask = (1 << codeSize) - 1;
                        available = clearCode + 2;
                        oldCode = -1;
                        continue;
                    }
                    // The first code after a reset is always a single pixel, and no table entry is
                    // added for it.
                    if (oldCode == -1)
                    {
                        pixelStack[top++] = suffix[code];
                        oldCode = code;
                        first = code;
                        continue;
                    }
                    inCode = code;
                    // A code not yet in the table must be oldCode's string plus that string's
                    // first pixel; the pixel is pushed and oldCode is decoded.
                    if (code == available)
                    {
                        pixelStack[top++] = (byte)first;
                        code = oldCode;
                    }
                    // Walks the prefix chain down to a root code, pushing each suffix pixel.
                    while ((code > clearCode))
                    {
                        pixelStack[top++] = suffix[code];
                        code = prefix[code];
                    }
                    first = suffix[code];
                    if ((available >= 4096))
                    {
                        break;
                    }
                    pixelStack[top++] = suffix[code];
                    // The new entry is the previous string followed by the first pixel of the
                    // current one.
                    prefix[available] = oldCode;
                    suffix[available] = first;
                    available++;
                    // Widens codes once the next entry no longer fits in the current width.
                    if ((available == codeMask + 1 && available < 4096))
                    {
                        codeSize++;
                        codeMask = ((1 << codeSize) - 1);
                    }
                    oldCode = inCode;
                }
                top--;
                output.WriteByte((byte)pixelStack[top]);
                pixelIndex++;
            }
            if ((this.interlaced))
            {
                // Interlaced data stores rows in four passes, each given as a start row and a
                // step: (0,8), (4,8), (2,4), (1,2). Source rows are taken in order and copied to
                // their final row. For height 10, the passes hold 2, 1, 2 and 5 rows: rows 0,8 / 4
                // / 2,6 / 1,3,5,7,9.
                byte[] pixels = output.Buffer;
                byte[] deinterlaced = new byte[pixelCount];
                int[] passes = new int[]
				{
					0,
					8,
					4,
					8,
					2,
					4,
					1,
					2
				};
                int rowsInPass = 0;
                int sourceRow = 0;
                for (int pass = 0; pass < 4; pass++)
                {
                    // Rows in a pass, rounded up: ceil((height - start) / step).
                    rowsInPass = ((int)this.height - passes[2 * pass] + passes[2 * pass + 1] - 1) / passes[2 * pass + 1];
                    pixelIndex = 0;
                    while (pixelIndex < rowsInPass)
                    {
                        System.Buffer.BlockCopy(pixels, sourceRow * (int)this.width, deinterlaced, (passes[2 * pass] + passes[2 * pass + 1] * pixelIndex) * (int)this.width, (int)this.width);
                        sourceRow++;
                        pixelIndex = (pixelIndex + 1);
                    }
                }
                // The reordered rows are copied back over output.Buffer before output is rewound
                // and returned.
                System.Buffer.BlockCopy(deinterlaced, 0, pixels, 0, pixelCount);
            }
            output.Position = 0L;
            return output;
        }

        private int left;

        private int top;
        private int width;

        private int height;
        private int backgroundIndex;
        private byte[] palette;
        private bool interlaced;
        /// <summary>
        /// Holds -1 when the code-size byte was missing; RemoveFunction then returns false.
        /// </summary>
        private int lzwMinimumCodeSize;
        private int transparentIndex;
        private PdfBlockStream imageData;
    }

    /// <summary>
    /// Overrides SortPane to encode bytes and EditComponent to count them. Both walk the input with
    /// the same branches, so for non-null data EditComponent(data) always equals
    /// SortPane(data).Length.
    /// </summary>
    internal class ServerInfo : ToolbarProvider
    {
        internal ServerInfo()
        {
        }
        /// <summary>
        /// Two adjacent digits become one byte of 130 plus their value, and other bytes below 127
        /// become value+1. Bytes of 127 and up become 235 followed by value-128+1. Pairs are taken
        /// left to right: "123" gives 142 for "12", then 52 for "3". 'A' (65) gives 66, and 200
        /// gives 235, 73. Null input returns null.
        /// </summary>
        internal override byte[] SortPane(byte[] data)
        {
            byte[] result;
            if (data == null)
            {
                result = null;
            }
            else
            {
                MemoryStream memoryStream = new MemoryStream();
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < 127)
                    {
                        bool pairEncoded = false;
                        // The pair needs a second digit right after this one; a digit that ends
                        // the data or precedes a non-digit falls through to the single-byte case.
                        if (data[i] >= 48 && data[i] <= 57 && i + 1 < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
                        {
                            byte value = (byte)(130 + (data[i] - 48) * 10 + (data[i + 1] - 48));
                            memoryStream.WriteByte(value);
                            i++;
                            pairEncoded = true;
                        }
                        if (!pairEncoded)
                        {
                            memoryStream.WriteByte((byte)(data[i] + 1));
                        }
                    }
                    else
                    {
                        memoryStream.WriteByte(235);
                        memoryStream.WriteByte((byte)(data[i] - 128 + 1));
                    }
                }
                result = memoryStream.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Counts what SortPane would write: one per digit pair, one per other byte below 127, two
        /// per byte of 127 and up. For example "A12" gives 2. Null input goes to the base
        /// implementation.
        /// </summary>
        internal override int EditComponent(byte[] data)
        {
            int result;
            if (data == null)
            {
                result = base.EditComponent(data);
            }
            else
            {
                int length = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] < 127)
                    {
                        bool pairEncoded = false;
                        if (data[i] >= 48 && data[i] <= 57 && i + 1 < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
                        {
                            length++;
                            i++;
                            pairEncoded = true;
                        }
                        if (!pairEncoded)
                        {
                            length++;
                        }
                    }
                    else
                    {
                        length += 2;
                    }
                }
                result = length;
            }
            return result;
        }
    }
}

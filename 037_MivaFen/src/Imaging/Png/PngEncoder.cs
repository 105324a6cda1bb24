/*
 * Writes pixel rows as a PNG stream: signature, a header chunk from CreateImageHeader, an optional
 * palette chunk, one image data chunk and an empty closing chunk. Rows come either from the
 * PdfStream given at construction or from an IImageDataProvider, each with a zero filter byte in
 * front, and are compressed through DeflateStream into a reused buffer while the zlib header,
 * Adler-32 trailer and chunk checksum are assembled by hand. The image data chunk's length is
 * written last by seeking back, so the output stream must support Position.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Content;
using System.IO;
using System.IO.Compression;
using MivaFen.Wpf;
using System.ComponentModel;

namespace MivaFen.Imaging.Png
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PngEncoder : ImageEncoder
    {
        /// <summary>
        /// Total input byte count, used only by CreateImageHeader to tell gray or RGBA data from
        /// width times height.
        /// </summary>
        long _imageDataLength;
        static byte[] _pngSignature = new byte[8]{137, 80, 78, 71, 13, 10, 26, 10
                    };

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, PdfStream input)
            : base(width, height, input)
        {
            this.bitsPerComponent = 8;
            _imageDataLength = input.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength)
            : base(width, height, imageDataProvider)
        {
            this.bitsPerComponent = 8;
            _imageDataLength = imageDataLength;
        }

        private byte[] _palette;
        /// <summary>
        /// Palette bytes are written verbatim as a chunk when non-null, and setting them forces
        /// color type 3 in the header.
        /// </summary>
        internal byte[] ShowDockingPane
        {
            get { return _palette; }
            set { _palette = value; }
        }

        PdfColorSpaceType _colorSpaceType;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpaceType ColorSpaceType
        {
            get { return _colorSpaceType; }
            set { _colorSpaceType = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            outputStream.Write(_pngSignature, 0, PngEncoder._pngSignature.Length);
            int pixelBytesCount = 1;
            byte[] imageHeaderData = CreateImageHeader(ref pixelBytesCount);
            // CreateImageHeader sets pixelBytesCount, which WriteImageData needs for the row
            // length, so the header is built first.
            this.WriteChunk(outputStream, MemoryInfo.BatchBuildMethod(27840), imageHeaderData);

            if (_palette != null)
                this.WriteChunk(outputStream, MemoryInfo.BatchBuildMethod(27849), _palette);

            this.WriteImageData(outputStream, pixelBytesCount);

            // The closing chunk carries no data, so WriteChunk writes a zero length and a checksum
            // over the type bytes alone.
            this.WriteChunk(outputStream, MemoryInfo.BatchBuildMethod(27858), null);
        }

        void WriteChunk(Stream output, string chunkType, byte[] chunkData)
        {
            int chunkSize = chunkData != null ? chunkData.Length : 0;
            // The length is big-endian: 13 bytes becomes 00 00 00 0D.
            output.WriteByte((byte)((chunkSize >> 24) & 255));
            output.WriteByte((byte)((chunkSize >> 16) & 255));
            output.WriteByte((byte)((chunkSize >> 8) & 255));
            output.WriteByte((byte)(chunkSize & 255));
            byte[] chunkTypeBytes = DirectoryTable.ToggleSelection.SaveQueue(chunkType);
            output.Write(chunkTypeBytes, 0, chunkTypeBytes.Length);
            if (chunkData != null) output.Write(chunkData, 0, chunkData.Length);

            // The checksum covers type and data but not the length field, as the PNG format
            // requires.
            ContextManager crc = new ContextManager();
            crc.ReplaceFile(chunkTypeBytes, 0, chunkTypeBytes.Length);
            if (chunkData != null) crc.ReplaceFile(chunkData, 0, chunkData.Length);

            int crcValue = crc.CheckBuilder;
            // chunk crc
            output.WriteByte((byte)((crcValue >> 24) & 255));
            output.WriteByte((byte)((crcValue >> 16) & 255));
            output.WriteByte((byte)((crcValue >> 8) & 255));
            output.WriteByte((byte)(crcValue & 255));
        }

        void WriteImageData(Stream output, int pixelBytesCount)
        {
            // Only the first four bytes of this array are ever written, as zeros that hold the
            // place of the length.
            byte[] pixelBytes = new byte[65536];
            ContextManager crc = new ContextManager();
            //space for length
            long bakPosistion = output.Position;
            output.Write(pixelBytes, 0, 4);
            long position = 0;
            byte[] idatChunkType = new byte[]{73, 68, 65, 84
                    };
            output.Write(idatChunkType, 0, idatChunkType.Length);
            crc.ReplaceFile(idatChunkType, 0, idatChunkType.Length);
            byte[] deflateHeader = new byte[]{120, 156
                    };
            output.Write(deflateHeader, 0, deflateHeader.Length);
            crc.ReplaceFile(deflateHeader, 0, deflateHeader.Length);
            // Adler-32 of the uncompressed row bytes, kept as two sums modulo 65521 that start at
            // 1 and 0; it closes the zlib data.
            uint adlerA = 1;
            uint adlerB = 0;
            // Bytes per row rounded up to whole bytes: width 10 with 3 bytes per pixel at 8 bits
            // gives (240 + 7) / 8 = 30.
            int lineBytesCount = (width * pixelBytesCount * bitsPerComponent + 7) / 8;
            // Index 0 holds the row filter type; row reads start at index 1, leaving it 0.
            byte[] lineBytes = new byte[lineBytesCount + 1];
            int dataChunkSize = lineBytesCount * 8;
            // The MemoryStream wraps this fixed array and cannot grow, so the compressed bytes
            // emitted between rewinds, plus the final flush and four trailer bytes, must fit in at
            // least 4194304 bytes or eight row lengths.
            if (dataChunkSize < 4194304) dataChunkSize = 4194304;
            byte[] dataChunkBytes = new byte[dataChunkSize];
            MemoryStream dataStream = new MemoryStream(dataChunkBytes);

            if (this.imageDataProvider != null)
            {
                position = WriteProviderData(output, lineBytes, dataChunkBytes, dataStream, crc, ref adlerA, ref adlerB);
            }
            else
            {
                position = WriteInputData(output, lineBytes, dataChunkBytes, dataStream, crc, ref adlerA, ref adlerB);
            }

            // chunk length add deflate length
            position += 2;
            // After the DeflateStream is disposed, its last bytes sit at the start of
            // dataChunkBytes up to dataStream.Position, and the trailer is appended right after
            // them.
            long dataChunkLength = dataStream.Position;
            // The trailer is big-endian B then A; both sums stay below 65521, so two bytes each
            // hold them.
            dataChunkBytes[dataChunkLength++] = (byte)(adlerB >> 8);
            dataChunkBytes[dataChunkLength++] = (byte)adlerB;
            dataChunkBytes[dataChunkLength++] = (byte)(adlerA >> 8);
            dataChunkBytes[dataChunkLength++] = (byte)adlerA;

            output.Write(dataChunkBytes, 0, (int)dataChunkLength);
            position += dataChunkLength;
            crc.ReplaceFile(dataChunkBytes, 0, (int)dataChunkLength);

            int crcValue = crc.CheckBuilder;
            // chunk crc
            output.WriteByte((byte)((crcValue >> 24) & 255));
            output.WriteByte((byte)((crcValue >> 16) & 255));
            output.WriteByte((byte)((crcValue >> 8) & 255));
            output.WriteByte((byte)((crcValue) & 255));

            // dataChunkLength is reused to remember the end position, so writing can resume there
            // after the length is patched.
            dataChunkLength = output.Position;
            output.Position = bakPosistion;
            // Patches the placeholder with the data byte count: compressed bytes, two header bytes
            // and four trailer bytes.
            output.WriteByte((byte)((position >> 24) & 255));
            output.WriteByte((byte)((position >> 16) & 255));
            output.WriteByte((byte)((position >> 8) & 255));
            output.WriteByte((byte)(position & 255));
            output.Position = dataChunkLength;
        }

        /// <summary>
        /// Reads each row from input after the filter byte and compresses it, then moves whatever
        /// DeflateStream has put in the buffer so far to the output and the checksum before
        /// rewinding. The count returned covers only these moved bytes, not those flushed on
        /// disposal.
        /// </summary>
        long WriteInputData(Stream output, byte[] lineBytes, byte[] dataChunkBytes, MemoryStream stream, ContextManager crc, ref uint adlerA, ref uint adlerB)
        {
            long dataLength = (long)0;
            // leaveOpen is true so the MemoryStream survives disposal and WriteImageData can read
            // the final flushed bytes from it.
            using (DeflateStream compressStream = new DeflateStream(stream, CompressionMode.Compress, true))
            {
                for (int k = 0; k < height; k++)
                {
                    int length = input.Read(lineBytes, 1, lineBytes.Length - 1);
                    compressStream.Write(lineBytes, 0, lineBytes.Length);
                    output.Write(dataChunkBytes, 0, (int)stream.Position);
                    dataLength += stream.Position;
                    crc.ReplaceFile(dataChunkBytes, 0, (int)stream.Position);
                    stream.Position = 0;
                    // The Adler sums cover the whole row including its filter byte, the same bytes
                    // given to the compressor.
                    for (int i = 0; i < lineBytes.Length; i++)
                    {
                        unchecked
                        {
                            adlerA = (adlerA + (uint)lineBytes[i]) % 65521; //adler32BaseValue
                            adlerB = (adlerB + adlerA) % 65521; //adler32BaseValue
                        }
                    }
                }
            }
            return (dataLength);
        }
        /// <summary>
        /// Same flow as WriteInputData, but row k is requested from imageDataProvider and filled
        /// from index 1.
        /// </summary>
        long WriteProviderData(Stream output, byte[] lineBytes, byte[] dataChunkBytes, MemoryStream stream, ContextManager crc, ref uint adlerA, ref uint adlerB)
        {
            long dataLength = (long)0;
            using (DeflateStream compressStream = new DeflateStream(stream, CompressionMode.Compress, true))
            {
                for (int k = 0; k < height; k++)
                {
                    imageDataProvider.ReadProcessedImageLine(k, lineBytes, 1, lineBytes.Length);
                    compressStream.Write(lineBytes, 0, lineBytes.Length);
                    output.Write(dataChunkBytes, 0, (int)stream.Position);
                    dataLength += stream.Position;
                    crc.ReplaceFile(dataChunkBytes, 0, (int)stream.Position);
                    stream.Position = 0;
                    for (int i = 0; i < lineBytes.Length; i++)
                    {
                        unchecked
                        {
                            adlerA = (adlerA + (uint)lineBytes[i]) % 65521; //adler32BaseValue
                            adlerB = (adlerB + adlerA) % 65521; //adler32BaseValue
                        }
                    }
                }
            }
            return dataLength;
        }

        /// <summary>
        /// Picks the color type by priority: a palette gives 3; a gray colorspace, a data length of
        /// width times height or 1-bit samples give 0; four bytes per pixel gives 6, RGBA; anything
        /// else gives 2, RGB. For 100 by 50, 5000 bytes is gray, 20000 is RGBA and 15000 is RGB.
        /// </summary>
        byte[] CreateImageHeader(ref int pixelBytesCount)
        {
            pixelBytesCount = 1;
            byte colorType = 0;
            if (this._palette != null)
            {
                colorType = 3;
                pixelBytesCount = 1;
            }
            else if ((this._colorSpaceType == PdfColorSpaceType.Gray) || (this._imageDataLength == width * height) || (this.bitsPerComponent == 1))
            {
                colorType = 0;
                pixelBytesCount = 1;
            }
            else if (this._imageDataLength == (long)width * (long)height * 4)
            {
                colorType = 6;
                pixelBytesCount = 4;
            }
            else
            {
                colorType = 2;
                pixelBytesCount = 3;
            }
            // The 13-byte header body: width and height big-endian, bit depth, color type, then
            // zero for compression, filter and interlace methods.
            return new byte[]{ // width
					(byte)((width >> 24) & 255), (byte)((width >> 16) & 255), (byte)((width >> 8) & 255)
					, (byte)(width & 255) // height
					, (byte)((height >> 24) & 255), (byte)((height >> 16) & 255), (byte)((height >> 8) & 255)
					, (byte) (height & 255), (byte)this.bitsPerComponent, colorType // compression method deflate
					, 0 // filter
					, 0 // interlace - no interlace
					, 0};
        }
    }
}

/*
 * Writes an image as a PNG stream: the signature, an IHDR chunk, an optional PLTE chunk from the
 * palette bytes, one IDAT chunk, then IEND. Pixel rows come from an image data provider or from
 * the input stream, each prefixed with a zero filter byte. They are deflated row by row into a
 * fixed scratch buffer that is flushed to the output after each row. The IDAT length is patched
 * afterwards by seeking back, so the output stream must allow Position to be read and set.
 */
using MivaFen.Core;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Imaging.Gif;
using System.IO;
using System.IO.Compression;
using MivaFen.Uwp;
using MivaFen.Content;
using System.ComponentModel;

namespace MivaFen.Imaging.Png {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PngEncoder : ImageEncoder {
        /// <summary>
        /// Byte count of the source data, taken once at construction. SortImage compares it with
        /// width × height to choose the colour type.
        /// </summary>
        long versionID;
        static byte[] userDataAvailable = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
        /// <summary>
        /// Palette bytes. When set, they are written as PLTE and the image is encoded as indexed
        /// colour with one component per pixel.
        /// </summary>
        internal byte[] SelectBitmap{get;set;}
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpaceType ColorSpaceType{get;set;}                            
                                                
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, PdfStream input) : base(width, height, input) {
            bitsPerComponent = 8;

            versionID = input.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength) : base(width, height, imageDataProvider) {
            bitsPerComponent = 8;
            versionID = imageDataLength;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            outputStream.Write(userDataAvailable, 0, userDataAvailable.Length);
            var colorStore = 1;
            var versionInt = SortImage(ref colorStore);

            SelectLine(outputStream, "IHDR", versionInt);
            if (this.SelectBitmap != null) {
                SelectLine(outputStream, "PLTE", this.SelectBitmap);
            }
            BatchBuildDrive(outputStream, colorStore);
            SelectLine(outputStream, "IEND", null);
        }
                                           
        /// <summary>
        /// Writes one chunk: a four-byte big-endian data length (0 for null data, as for IEND), the
        /// type bytes, the data, then the value accumulated over type and data, which fills PNG's
        /// CRC slot.
        /// </summary>
        void SelectLine(Stream versionID, string lastData, byte[] colorInitialized) {
            int length = colorInitialized != null ? colorInitialized.Length : 0;

            versionID.WriteByte((byte)((length >> 24) & 255));
            versionID.WriteByte((byte)((length >> 16) & 255));
            versionID.WriteByte((byte)((length >> 8) & 255));
            versionID.WriteByte((byte)(length & 255));

            byte[] tempArray = StreamTree.CloneProcess.UncheckAssembly(lastData);
            versionID.Write(tempArray, 0, tempArray.Length);

            if (colorInitialized != null) {
                versionID.Write(colorInitialized, 0, colorInitialized.Length);
            }

            var reasonHeader = new MemoryType();
            reasonHeader.ClearStub(tempArray, 0, tempArray.Length);
            if (colorInitialized != null) {
                reasonHeader.ClearStub(colorInitialized, 0, colorInitialized.Length);
            }

            var currentData = reasonHeader.ExtractResource;
            versionID.WriteByte((byte)((currentData >> 24) & 255));
            versionID.WriteByte((byte)((currentData >> 16) & 255));
            versionID.WriteByte((byte)((currentData >> 8) & 255));
            versionID.WriteByte((byte)(currentData & 255));
        }

        /// <summary>
        /// The IDAT length is unknown until compression ends. Four placeholder bytes are written
        /// and their position saved, and the real length is written there at the end. The same
        /// checksum object covers the type, the header bytes, every compressed piece the row
        /// helpers write, and the tail.
        /// </summary>
        void BatchBuildDrive(Stream versionID, int lastData) {
            byte[] buffer = new byte[65536];
            MemoryType reasonHeader = new MemoryType();
            var firstOptions = versionID.Position;
            versionID.Write(buffer, 0, 4);
            long pathInstance = 0;
            byte[] currentData = new byte[] { (byte)'I', (byte)'D', (byte)'A', (byte)'T' };
            versionID.Write(currentData, 0, currentData.Length);
            reasonHeader.ClearStub(currentData, 0, currentData.Length);

            // Two fixed header bytes come before the deflate data. That is why 2 is added to the
            // length below and an Adler-32 trailer follows the data.
            byte[] certificateDetails = new byte[] { 120, 156 };
            versionID.Write(certificateDetails, 0, certificateDetails.Length);
            reasonHeader.ClearStub(certificateDetails, 0, certificateDetails.Length);

            //adler-32 checksum
            uint positionState = 1;
            // Adler-32 starts with the low sum (positionState) at 1 and the high sum at 0.
            uint filterResource = 0; 

            // Packed row length, rounded up to whole bytes: width 100, 3 components and 8 bits
            // give (2400 + 7) / 8 = 300. The row buffer has one more leading byte that stays 0,
            // the filter type of each scanline.
            var pageResource = (width * lastData * bitsPerComponent + 7) / 8;
            var versionData = new byte[pageResource + 1];

            // The scratch buffer holds eight rows' worth but at least 4 MiB. The MemoryStream over
            // it cannot grow, so each row's compressed output must fit.
            int sizeUnit = pageResource * 8;
            if (sizeUnit < 4 * 1024 * 1024) {
                sizeUnit = 4 * 1024 * 1024;
            }
            byte[] resolveType = new byte[sizeUnit];

            MemoryStream outputStream = new MemoryStream(resolveType);

            if (imageDataProvider != null) {
                pathInstance = ReduceComponent(versionID, versionData, resolveType, outputStream, reasonHeader, ref positionState, ref filterResource);
            }
            else {
                pathInstance = UnregisterStub(versionID, versionData, resolveType, outputStream, reasonHeader, ref positionState, ref filterResource);
            }

            pathInstance += 2;

            // The helper's disposal of the deflate stream flushed its last block here, so Position
            // is the length of that tail. Adler-32 follows it as the high sum, then the low sum,
            // each as two big-endian bytes.
            var addValue = outputStream.Position;
            resolveType[addValue++] = (byte)(filterResource >> 8);
            resolveType[addValue++] = (byte)filterResource;
            resolveType[addValue++] = (byte)(positionState >> 8);
            resolveType[addValue++] = (byte)positionState;

            versionID.Write(resolveType, 0, (int)addValue);

            pathInstance += addValue;

            reasonHeader.ClearStub(resolveType, 0, (int)addValue);

            var bindingSpan = reasonHeader.ExtractResource;
            versionID.WriteByte((byte)((bindingSpan >> 24) & 255));
            versionID.WriteByte((byte)((bindingSpan >> 16) & 255));
            versionID.WriteByte((byte)((bindingSpan >> 8) & 255));
            versionID.WriteByte((byte)(bindingSpan & 255));

            // After the length is written, the position returns to the chunk's end so that IEND
            // follows the CRC.
            addValue = versionID.Position;
            versionID.Position = firstOptions;

            versionID.WriteByte((byte)((pathInstance >> 24) & 255L));
            versionID.WriteByte((byte)((pathInstance >> 16) & 255L));
            versionID.WriteByte((byte)((pathInstance >> 8) & 255L));
            versionID.WriteByte((byte)(pathInstance & 255L));

            versionID.Position = addValue;
        }

        /// <summary>
        /// Reads each row from the input stream after the filter byte and deflates it. After each
        /// row, whatever the deflater has emitted so far is copied out, counted and added to the
        /// chunk checksum. The scratch position is then reset to 0. Adler-32 runs over the whole
        /// uncompressed row, filter byte included, with both sums taken modulo 65521.
        /// </summary>
        long UnregisterStub(Stream versionID, byte[] fileName, byte[] colorInitialized, MemoryStream reasonHeader, MemoryType currentData, ref uint pathInstance, ref uint firstOptions) {
            long certificateVersion = 0;
            using (var zStream = new DeflateStream(reasonHeader, CompressionMode.Compress, true)) {
                for (int url = 0; url < height; url++) {
                    int bindingSpan = input.Read(fileName, 1, fileName.Length - 1);

                    zStream.Write(fileName, 0, fileName.Length);

                    versionID.Write(colorInitialized, 0, (int)reasonHeader.Position);

                    certificateVersion += reasonHeader.Position;
                    currentData.ClearStub(colorInitialized, 0, (int)reasonHeader.Position);
                    reasonHeader.Position = 0;

                    // + adler-32
                    for (int index = 0; index < fileName.Length; index += 1) {
                        pathInstance = (pathInstance + fileName[index]) % 65521;
                        firstOptions = (firstOptions + pathInstance) % 65521;
                    }
                }  // line iterator end
            } // stream     
            return certificateVersion;
        }

        /// <summary>
        /// Same as UnregisterStub, except that each row comes from the image data provider by row
        /// index, filled from offset 1.
        /// </summary>
        long ReduceComponent(Stream versionID, byte[] fileName, byte[] colorInitialized, MemoryStream reasonHeader, MemoryType currentData, ref uint pathInstance, ref uint firstOptions) {
            long certificateVersion = 0;
            using (var zStream = new DeflateStream(reasonHeader, CompressionMode.Compress, true)) {
                for (int url = 0; url < height; url++) {
                    imageDataProvider.ReadProcessedImageLine(url, fileName, 1, fileName.Length);

                    zStream.Write(fileName, 0, fileName.Length);

                    versionID.Write(colorInitialized, 0, (int)reasonHeader.Position);

                    certificateVersion += reasonHeader.Position;
                    currentData.ClearStub(colorInitialized, 0, (int)reasonHeader.Position);
                    reasonHeader.Position = 0;

                    // + adler-32
                    for (int index = 0; index < fileName.Length; index += 1) {
                        pathInstance = (pathInstance + fileName[index]) % 65521;
                        firstOptions = (firstOptions + pathInstance) % 65521;
                    }
                }  // line iterator end
            } // stream     
            return certificateVersion;
        }

        /// <summary>
        /// Palette gives type 3 with one component. Gray, a length of width × height, or 1 bit per
        /// component gives type 0 with one. A length of width × height × 4 gives type 6 with four,
        /// and anything else gives type 2 with three. A 10 × 10 image with 400 bytes gives type 6,
        /// and with 300 bytes gives type 2.
        /// </summary>
        byte[] SortImage(ref int versionID) {
            versionID = 1;
            var colorInitialized = (byte)0;
            if (this.SelectBitmap != null) {
                colorInitialized = 3;
                versionID = 1;
            }
            else if (this.ColorSpaceType == PdfColorSpaceType.Gray || this.versionID == (width * height) || this.bitsPerComponent == 1) {
                colorInitialized = 0;
                versionID = 1;
            }
            else if (this.versionID == (long)width * (long)height * 4) {
                colorInitialized = 6;
                versionID = 4;
            }
            else {
                colorInitialized = 2;
                versionID = 3;
            }
            // The 13-byte IHDR body: big-endian width and height, bit depth, colour type, then
            // zero compression, filter and interlace methods.
            var colorStore = new[] {
                    (byte)((width >> 24) & 255), (byte)((width >> 16) & 255), (byte)((width >> 8) & 255), (byte)(width & 255),
                    (byte)((height >> 24) & 255), (byte)((height >> 16) & 255), (byte)((height >> 8) & 255), (byte)(height & 255),
                    (byte)this.bitsPerComponent, colorInitialized, 0, 0, 0
                };
            return colorStore;
        }
    }
}// namespace

/*
 * Decodes an uncompressed BMP from a stream into in-memory pixel buffers, then wraps them as a PDF
 * image object. DisposeOutline must run first: it fills width, height, bit depth, the palette, the
 * colour or index buffer and, for 32-bit images only, a separate alpha buffer, storing rows top to
 * bottom. RegisterConnection reads those fields and buffers to build the image stream, adding an
 * SMask from the alpha buffer when one exists. The static DetachActivator separately tests a
 * stream for the PNG signature.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Uwp {
    /// <summary>
    /// Provides method for writing color mapped images..
    /// </summary>
    internal class SelectionAttribute {

        /// <summary>
        /// Image width in pixels, set by DisposeOutline.
        /// </summary>
        private int parentLine;
        /// <summary>
        /// Row count; it is positive once decoding finishes, even when the file stored it negative.
        /// </summary>
        private int childLock;
        private int currentUrl;
        /// <summary>
        /// Palette as RGB triplets, set only for 1-, 4- and 8-bit images.
        /// </summary>
        private byte[] filterSet;
        /// <summary>
        /// Alpha buffer, created only for 32-bit images; RegisterConnection adds an SMask when it
        /// is set.
        /// </summary>
        private PdfBlockStream nextName = null;
        /// <summary>
        /// Pixel buffer holding RGB triplets for 16, 24 and 32 bits and packed palette indices
        /// otherwise, with rows top first.
        /// </summary>
        private PdfBlockStream nextReason = new PdfBlockStream();

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionAttribute"/> class.
        /// </summary>
        internal SelectionAttribute() { }

        /// <summary>
        /// BMP decoder.
        /// </summary>
        /// <param name="parentLine"></param>
        internal void DisposeOutline(Stream parentLine) {

            // BinaryReader reads little-endian values, which matches the BMP layout.
            BinaryReader _br = new BinaryReader(parentLine);

            if (_br.ReadInt16() != 0x4D42) // BM
                throw new Imaging.Bmp.BmpDecodeException("Invalid bitmap image.");

            // Skips the 4-byte file size and the 4 reserved bytes of the file header.
            byte[] _unused = _br.ReadBytes(8);
            int _bitmapDataOffset = _br.ReadInt32();
            int _bitmapHeaderSize = _br.ReadInt32();

            this.parentLine = _br.ReadInt32();
            childLock = _br.ReadInt32();

            // Skips the 2-byte plane count; the bit depth follows as a short.
            short _unused1 = _br.ReadInt16();
            currentUrl = _br.ReadInt16();
            // Skips compression, image size, both resolutions and both colour counts (six 4-byte
            // fields), leaving the reader 54 bytes in, where the palette is read next.
            byte[] _unused2 = _br.ReadBytes(24);

            // Height may be negative but not zero; int.MinValue is refused because negating it
            // later would overflow.
            if (this.parentLine <= 0 || childLock == 0 || childLock == int.MinValue || _bitmapDataOffset < 0)
                throw new Imaging.Bmp.BmpDecodeException("Invalid bitmap image.");

            // Gives the padded bytes per row; width 10 at 24 bits is 30 bytes, padded to 32. A bit
            // depth of 0 is treated as 1 for this check only.
            long _rowSize = GetPaddedRowLength(this.parentLine, Math.Max(currentUrl, 1));

            // Works in long, so the products cannot overflow. Rejects a row or RGB line (3 *
            // width) too large for the int-sized buffers below, and rows that would reach past the
            // end of the stream.
            if (_rowSize > int.MaxValue || 3L * this.parentLine > int.MaxValue
                || _rowSize * Math.Abs((long)childLock) > parentLine.Length - _bitmapDataOffset)
                throw new Imaging.Bmp.BmpDecodeException("Invalid bitmap image.");

            // Maps output row order to stored row index, so the buffers always receive the top row
            // first.
            int[] _lineIndexers = new int[Math.Abs(childLock)];

            // A negative height marks top-down storage; after this branch childLock holds the
            // positive row count.
            if (childLock < 0) {
                childLock = -childLock;

                for (int i = 0; i < childLock; i++)
                    _lineIndexers[i] = i;    //From up to down
            } else {
                // Bottom-up storage: with 3 rows, the file rows are read in the order 2, 1, 0.
                for (int i = 0; i < childLock; i++)
                    _lineIndexers[i] = childLock - i - 1;    //From down to up
            }

            #region Load Palette

            // Only 1-, 4- and 8-bit images read a palette of 2, 16 or 256 entries. Each entry is
            // four bytes (blue, green, red, unused) and is kept as an RGB triplet, so 8 bits gives
            // 768 bytes.
            if (currentUrl == 1 || currentUrl == 4 || currentUrl == 8) {
                int _colorCount = (int)Math.Pow(2, currentUrl);
                filterSet = new byte[3 * _colorCount];

                for (int i = 0; i < _colorCount; i++) {
                    filterSet[3 * i + 2] = _br.ReadByte(); // blue
                    filterSet[3 * i + 1] = _br.ReadByte(); // green
                    filterSet[3 * i + 0] = _br.ReadByte(); // red

                    byte _unused3 = _br.ReadByte();
                }

            }

            #endregion

            // Jumps to the pixel data offset; each row below is also found by an absolute seek,
            // which is what lets the row order be reversed.
            long _unused3_ = parentLine.Seek(_bitmapDataOffset, SeekOrigin.Begin);

            // Depths other than 1, 4, 8, 16, 24 and 32 match no case, so nothing is written to the
            // pixel buffer.
            switch (currentUrl) {
                case 1: {
                        // One bit per pixel rounded up to whole bytes: width 10 needs 2 bytes,
                        // padded to 4 in the file, and only the 2 data bytes go to the buffer.
                        int _paddedRowLength = (this.parentLine + 7) / 8;
                        int _rowLength = _paddedRowLength;

                        if (_paddedRowLength % 4 != 0)
                            _paddedRowLength += (4 - _paddedRowLength % 4);

                        byte[] _imageData = new byte[_paddedRowLength];

                        foreach (int _line in _lineIndexers) {
                            long _unused5 = parentLine.Seek(_bitmapDataOffset + (long)_line * _paddedRowLength, SeekOrigin.Begin);
                            int _unused6 = parentLine.Read(_imageData, 0, _paddedRowLength);
                            nextReason.Write(_imageData, 0, _rowLength); // Write line skip padded bytes.
                        }

                        break;
                    }

                case 4: {
                        // Two pixels per byte: width 5 needs 3 bytes, padded to 4 in the file.
                        int _paddedRowLength = (this.parentLine + 1) / 2;
                        int _rowLength = (this.parentLine + 1) / 2;

                        if (_paddedRowLength % 4 != 0)
                            _paddedRowLength += (4 - _paddedRowLength % 4);

                        byte[] _imageData = new byte[_paddedRowLength];

                        foreach (int _line in _lineIndexers) {
                            long _unused5 = parentLine.Seek(_bitmapDataOffset + (long)_line * _paddedRowLength, SeekOrigin.Begin);
                            int _unused6 = parentLine.Read(_imageData, 0, _paddedRowLength);
                            nextReason.Write(_imageData, 0, _rowLength); // Write line skip padded bytes.
                        }

                        break;
                    }

                case 8: {
                        // One palette index per byte; only the first width bytes of each row are
                        // kept.
                        int _paddedRowLength = this.parentLine;

                        if (_paddedRowLength % 4 != 0)
                            _paddedRowLength += (4 - _paddedRowLength % 4);

                        byte[] _imageData = new byte[_paddedRowLength];

                        foreach (int _line in _lineIndexers) {
                            long _unused5 = parentLine.Seek(_bitmapDataOffset + (long)_line * _paddedRowLength, SeekOrigin.Begin);
                            int _unused6 = parentLine.Read(_imageData, 0, _paddedRowLength);
                            nextReason.Write(_imageData, 0, this.parentLine); // Write line skip padded bytes.
                        }

                        break;
                    }

                case 16: //15bit RGB
                    {
                        int _paddedRowLength = 2 * this.parentLine;

                        if (_paddedRowLength % 4 != 0)
                            _paddedRowLength += (4 - _paddedRowLength % 4);

                        byte[] _rowData = new byte[_paddedRowLength];

                        byte[] _lineData = new byte[3 * this.parentLine];

                        foreach (int _line in _lineIndexers) {
                            long _unused7 = parentLine.Seek(_bitmapDataOffset + (long)_line * _paddedRowLength, SeekOrigin.Begin);
                            int _unused8 = parentLine.Read(_rowData, 0, _paddedRowLength);

                            for (int i = 0; i < this.parentLine; i++) {
                                int _srcIndex = 2 * i;
                                int _destIndex = 3 * i;

                                // Forms a little-endian 16-bit pixel in which bits 10–14 are red,
                                // 5–9 green and 0–4 blue. Each channel is scaled from 0..31 to
                                // 0..255 with the fraction dropped, so 31 gives 255 and 16 gives
                                // 131.
                                int _value = _rowData[_srcIndex] + _rowData[_srcIndex + 1] * 256;
                                _lineData[_destIndex] = (byte)((((_value & 0x7C00) >> 10) / 31f) * 255);
                                _lineData[_destIndex + 1] = (byte)((((_value & 0x3E0) >> 5) / 31f) * 255);
                                _lineData[_destIndex + 2] = (byte)(((_value & 0x1F) / 31f) * 255);
                            }

                            nextReason.Write(_lineData, 0, _lineData.Length);
                        }
                        break;
                    }

                case 24: {
                        int _paddedRowLength = 3 * this.parentLine;

                        if (_paddedRowLength % 4 != 0)
                            _paddedRowLength += (4 - _paddedRowLength % 4);

                        byte[] _rowData = new byte[_paddedRowLength];

                        byte[] _lineData = new byte[3 * this.parentLine];

                        foreach (int _line in _lineIndexers) {
                            long _unused9 = parentLine.Seek(_bitmapDataOffset + (long)_line * _paddedRowLength, SeekOrigin.Begin);
                            int _unused10 = parentLine.Read(_rowData, 0, _paddedRowLength);

                            for (int i = 0; i < this.parentLine; i++) {
                                int _srcIndex = 3 * i;
                                int _destIndex = 3 * i;

                                // File order is blue, green, red; the buffer gets red, green,
                                // blue.
                                _lineData[_destIndex] = _rowData[_srcIndex + 2];
                                _lineData[_destIndex + 1] = _rowData[_srcIndex + 1];
                                _lineData[_destIndex + 2] = _rowData[_srcIndex];
                            }

                            nextReason.Write(_lineData, 0, _lineData.Length);
                        }
                        break;
                    }

                case 32: {
                        nextName = new PdfBlockStream();

                        // Four bytes per pixel is always a multiple of four, so no padding step is
                        // needed.
                        int _paddedRowLength = 4 * this.parentLine;

                        byte[] _rowData = new byte[_paddedRowLength];

                        byte[] _lineData = new byte[3 * this.parentLine];

                        byte[] _lineDataA = new byte[this.parentLine];

                        foreach (int _line in _lineIndexers) {
                            long _unused11 = parentLine.Seek(_bitmapDataOffset + (long)_line * _paddedRowLength, SeekOrigin.Begin);
                            int _unused12 = parentLine.Read(_rowData, 0, _paddedRowLength);

                            for (int i = 0; i < this.parentLine; i++) {
                                int _srcIndex = 4 * i;
                                int _destIndex = 3 * i;

                                _lineData[_destIndex] = _rowData[_srcIndex + 2];
                                _lineData[_destIndex + 1] = _rowData[_srcIndex + 1];
                                _lineData[_destIndex + 2] = _rowData[_srcIndex];

                                // The fourth byte of each pixel goes to the separate alpha buffer,
                                // one byte per pixel.
                                _lineDataA[i] = _rowData[_srcIndex + 3];
                            }

                            nextReason.Write(_lineData, 0, _lineData.Length);
                            nextName.Write(_lineDataA, 0, _lineDataA.Length);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Returns the length of one bitmap row in bytes, padded to four bytes.
        /// </summary>
        private static long GetPaddedRowLength(int width, int bitsPerPixel) {
            // Rounds bits up to whole bytes, then bytes up to a multiple of four: width 3 at 8
            // bits gives 3 bytes, then 4.
            long _rowBytes = ((long)width * bitsPerPixel + 7) / 8;
            return (_rowBytes + 3) / 4 * 4;
        }

        /// <summary>
        /// Returns PDF image stream.
        /// </summary>
        /// <returns></returns>
        internal PdfCosStream RegisterConnection() {
            PdfCosStream _imageStream = new PdfCosStream();

            _imageStream[PdfNames.Subtype] = PdfNames.Image;
            _imageStream[PdfNames.Width] = new PdfCosNumber(this.parentLine);
            _imageStream[PdfNames.Height] = new PdfCosNumber(childLock);

            // Depths above 8 were expanded to 8 bits per RGB channel during decoding, so 16, 24
            // and 32 all report 8.
            _imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(this.currentUrl <= 8 ? this.currentUrl : 8);

            // Rewinds the buffer that decoding left at its end, so it is read from the start.
            nextReason.Position = 0;

            switch (this.currentUrl) {
                case 16:
                case 24:
                case 32:
                    _imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;

                case 4:
                case 8:
                    Graphics.PdfIndexedColorSpace _indexedColorSpace = new Graphics.PdfIndexedColorSpace();
                    _indexedColorSpace.BaseColorSpace = Graphics.PdfRgbColorSpace.Instance;
                    // Sets 16 entries for 4-bit images and 256 for 8-bit, matching the palette
                    // size read during decoding.
                    _indexedColorSpace.ColorCount = 1 << this.currentUrl;
                    _indexedColorSpace.ColorTable = filterSet;

                    _imageStream[PdfNames.ColorSpace] = _indexedColorSpace.CosObject;
                    break;

                case 1:
                    // Builds a raw PDF array [/Indexed /DeviceRGB 1 table]; 1 is the highest
                    // index, so the 6-byte table holds two colours.
                    PdfCosArray _indexedColorSpaceArray = new PdfCosArray();
                    _indexedColorSpaceArray.Add(PdfNames.Indexed);
                    _indexedColorSpaceArray.Add(PdfNames.DeviceRGB);
                    _indexedColorSpaceArray.Add(new PdfCosNumber(1));
                    _indexedColorSpaceArray.Add(new PdfCosBinaryString(filterSet));

                    _imageStream[PdfNames.ColorSpace] = _indexedColorSpaceArray;
                    break;
            }

            // The stream content is what Filter.DetachActivator returns for the pixel buffer, and
            // FlateDecode is declared as its filter.
            _imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            _imageStream.InternalStream = Filter.DetachActivator(nextReason);

            // Only 32-bit decoding creates the alpha buffer, so only those images get a soft mask:
            // an 8-bit DeviceGray image of the same size.
            if (nextName != null) {
                nextName.Position = 0;
                PdfCosStream _smaskStream = new PdfCosStream();
                _smaskStream[PdfNames.Width] = new PdfCosNumber(this.parentLine);
                _smaskStream[PdfNames.Height] = new PdfCosNumber(childLock);
                _smaskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                _smaskStream[PdfNames.Subtype] = PdfNames.Image;
                _smaskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                _smaskStream[PdfNames.Filter] = PdfNames.FlateDecode;
                _smaskStream.InternalStream = Filter.DetachActivator(nextName);

                _imageStream[PdfNames.SMask] = _smaskStream;
            }

            return _imageStream;
        }

        /// <summary>
        /// Checks if the given stream is PNG encoded stream.
        /// </summary>
        /// <param name="parentLine"></param>
        /// <returns></returns>
        internal static bool DetachActivator(Stream parentLine) {
            // Reads up to 8 bytes and compares them with the PNG signature 137 80 78 71 13 10 26
            // 10. The stream position moves forward by the bytes read, and a stream shorter than 8
            // bytes leaves zeros in the buffer, so the check returns false.
            byte[] _pngHeader = new byte[8];

            int _unused = parentLine.Read(_pngHeader, 0, _pngHeader.Length);

            if (_pngHeader[0] == 137 && _pngHeader[1] == 80 && _pngHeader[2] == 78 && _pngHeader[3] == 71 && _pngHeader[4] == 13 && _pngHeader[5] == 10
                && _pngHeader[6] == 26 && _pngHeader[7] == 10)
                return true;

            return false;
        }
    }
}

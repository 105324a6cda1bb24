/*
 * Declares the encoder and decoder contracts for a JPEG 2000 codec. Every stream-facing call takes
 * a CodecStream and reports through an EventManager, and most calls signal success with a bool. On
 * the decode side, ReadHeader produces the Image that Decode and GetDecodedTile later fill. Tiles
 * can also be handled one at a time, through ReadTileHeader and DecodeTile or through WriteTile on
 * the encode side.
 */
using System.Runtime.InteropServices;

namespace BitMiracle.Jpeg2k
{
    [ComVisible(false)]
    interface IEncoder
    {
        bool StartCompress(CodecStream stream, Image image, EventManager manager);
        bool Encode(CodecStream stream, EventManager manager);
        bool WriteTile(uint tileIndex, byte[] data, uint dataSize, CodecStream stream, EventManager manager);
        bool EndCompress(CodecStream stream, EventManager manager);
        void Destroy();
        bool SetupEncoder(CompressionParameters parameters, Image image, EventManager manager);
    }

    [ComVisible(false)]
    interface IDecoder
    {
        bool ReadHeader(CodecStream stream, out Image image, EventManager manager);
        bool Decode(CodecStream stream, Image image, EventManager manager);
        /// <summary>
        /// The tile index, byte size, corner coordinates and component count all come back through
        /// out parameters, so a single call supplies what DecodeTile needs.
        /// </summary>
        bool ReadTileHeader(out uint tileIndex, out uint dataSize, out int tileX0, out int tileY0, out int tileX1, out int tileY1, out uint componentCount, out bool shouldGoOn, CodecStream stream, EventManager manager);
        bool DecodeTile(uint tileIndex, byte[] data, uint dataSize, CodecStream stream, EventManager manager);
        bool EndDecompress(CodecStream stream, EventManager manager);
        void Destroy();
        void SetupDecoder(DecompressionParameters parameters);
        bool SetDecodedComponents(uint componentCount, uint[] componentIndices, EventManager manager);
        /// <summary>
        /// The area is given as start and end coordinates against the supplied Image.
        /// </summary>
        bool SetDecodeArea(Image image, int startX, int startY, int endX, int endY, EventManager manager);
        bool GetDecodedTile(CodecStream stream, Image image, EventManager manager, uint tileIndex);
        bool SetDecodedResolutionFactor(uint resolutionFactor, EventManager manager);
        bool SetThreadCount(uint threadCount);
    }
}

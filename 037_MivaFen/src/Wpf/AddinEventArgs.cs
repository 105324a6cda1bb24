/*
 * Decodes one GIF image block into a PDF indexed-colour image. The constructor keeps the
 * transparent index and a fallback colour table. ConnectVector then reads the block's sizes, an
 * optional colour table, the LZW code size and the data sub-blocks, and collects the compressed
 * bytes in mStream. ResolveProject must only run after ConnectVector has returned true. It calls
 * DecodePixels, which LZW-decodes mStream into one byte per pixel and undoes interlacing, then
 * wraps those bytes and the colour table in a PDF image stream.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Wpf
{
    internal class AddinEventArgs
    {
        /// <summary>
        /// colorTable stays the palette unless ConnectVector finds a table in the stream; a
        /// transparentIndex of -1 means no colour-key mask is added.
        /// </summary>
        internal AddinEventArgs(int backgroundIndex, int transparentIndex, byte[] colorTable)
        {
            mBackgroundIndex = backgroundIndex;
            mTransparentIndex = transparentIndex;
            mColorTable = colorTable;
            mStream = new PdfBlockStream();
        }

        /// <summary>
        /// Width in pixels as read by ConnectVector; zero before that call.
        /// </summary>
        internal int SplitAddin
        {
            get { return mWidth; }
        }

        /// <summary>
        /// Height in pixels as read by ConnectVector; zero before that call.
        /// </summary>
        internal int ShowIcon
        {
            get { return mHeight; }
        }

        /// <summary>
        /// Returns false as soon as the stream runs short. On true, mStream holds the joined
        /// compressed data, rewound to its start.
        /// </summary>
        internal bool ConnectVector(Stream stream)
        {
            Bookmark universalStream = new Bookmark(stream);

            // Four successive SortImage values give left, top, width and height; only width and
            // height are used later.
            mLeft = universalStream.SortImage();
            mTop = universalStream.SortImage();
            mWidth = universalStream.SortImage();
            mHeight = universalStream.SortImage();

            byte packed = (byte)universalStream.RegisterSymbol();
            bool globalColorTableFlag = ((packed & 0x80) == 0x80);

            // The low three bits give the table size as a power of two: 7 gives 1 << 8 = 256
            // entries (768 bytes), and 0 gives 2 entries.
            int numberOfColors = 1 << ((packed & 0x07) + 1);

            if (globalColorTableFlag)
            {
                mColorTable = new byte[3 * numberOfColors];
            }

            //interlace flag
            mInterlaced = (packed & 0x40) == 0x40;

            if (globalColorTableFlag)
            {
                //not enough data
                if (stream.Read(mColorTable, 0, mColorTable.Length) != mColorTable.Length)
                    return false;
            }

            //LZW minimum code size
            mCodeSize = stream.ReadByte();

            //not enough data
            if (mCodeSize == -1)
                return false;

            //block read
            int extensionDataBlockSize = stream.ReadByte();
            // Each sub-block follows its length byte, which is at most 255, so one buffer fits any
            // block; a zero length ends the sequence.
            byte[] extensionDataBlockContents = new byte[255];

            while (extensionDataBlockSize > 0)
            {
                if (stream.Read(extensionDataBlockContents, 0, extensionDataBlockSize) == extensionDataBlockSize)
                {
                    mStream.Write(extensionDataBlockContents, 0, extensionDataBlockSize);
                }
                else
                {
                    return false;
                }

                // ReadByte returns -1 at end of stream, which also ends the loop, as a zero length
                // would.
                extensionDataBlockSize = stream.ReadByte();
            }

            // Rewound so DecodePixels starts at the first code.
            mStream.Position = 0;

            return true;
        }

        internal PdfCosStream ResolveProject(bool hasAlpha)
        {
            PdfCosStream imageDict = new PdfCosStream();
            // The dictionary declares FlateDecode for the stream Filter.HideCommand returns; each
            // pixel is one 8-bit palette index.
            imageDict[PdfNames.Filter] = PdfNames.FlateDecode;
            imageDict[PdfNames.Subtype] = PdfNames.Image;
            imageDict[PdfNames.Width] = new PdfCosNumber(mWidth);
            imageDict[PdfNames.Height] = new PdfCosNumber(mHeight);
            imageDict[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageDict.InternalStream = Filter.HideCommand(DecodePixels());

            // A Mask array whose minimum and maximum are the same index hides exactly the pixels
            // of that palette entry.
            if (mTransparentIndex != -1)
            {
                //trans array
                PdfCosArray maskArray = new PdfCosArray();
                maskArray.Add(new PdfCosNumber(mTransparentIndex));
                maskArray.Add(new PdfCosNumber(mTransparentIndex));

                imageDict[PdfNames.Mask] = maskArray;
            }

            PdfCosStream paletteDict = new PdfCosStream();
            paletteDict[PdfNames.Filter] = PdfNames.FlateDecode;
            paletteDict.InternalStream = Filter.HideCommand(new MemoryStream(mColorTable));

            PdfCosArray colorSpaceArray = new PdfCosArray();
            colorSpaceArray.Add(PdfNames.Indexed);
            colorSpaceArray.Add(PdfNames.DeviceRGB);
            // The highest valid index is the entry count minus one: a 768-byte table gives 255.
            colorSpaceArray.Add(new PdfCosNumber(mColorTable.Length / 3 - 1));
            colorSpaceArray.Add(paletteDict);
            imageDict[PdfNames.ColorSpace] = colorSpaceArray;

            return imageDict;
        }

        /// <summary>
        /// Returns width * height bytes in row order, rewound to the start.
        /// </summary>
        private PdfStream DecodePixels()
        {
            PdfMemoryStream stream = new PdfMemoryStream(mWidth * mHeight);

            int completePixels = mWidth * mHeight;

            //GIF decompress algorithm
            int CurCodeSize = mCodeSize + 1;
            // Codes below ClearCode stand for themselves, the next two are the clear and end
            // codes, and new entries start at TheLast. With mCodeSize 2: ClearCode 4, EndCode 5,
            // TheLast 6, 3-bit codes, CodeMask 7.
            int ClearCode = (1 << mCodeSize);
            int EndCode = ClearCode + 1;
            int TheLast = EndCode + 1;
            int OldCode = -1;
            int InputCode = -1;
            int CodeMask = (1 << (CurCodeSize)) - 1;
            int idx = 0;
            // A dictionary of up to 4096 entries, each a prefix code plus a final byte. OutCode is
            // a stack onto which one code's bytes are pushed in reverse.
            int[] Prefix = new int[4096];
            int[] Suffix = new int[4096];
            int[] OutCode = new int[4097];

            int OutCount = 0;
            int CurBit = 0;
            int LastByte = 0;
            int Code = 0;
            int FirstCode = -1;

            for (Code = 0; Code < ClearCode; Code++)
            {
                Prefix[Code] = 0;
                Suffix[Code] = (byte)Code;
            }

            // Each pass writes one pixel; a new code is read only when the stack is empty.
            while (idx < completePixels)
            {
                if (OutCount == 0)
                {
                    // Bits are gathered least significant first: each new byte is shifted in above
                    // the bits still held.
                    if (CurBit < CurCodeSize)
                    {
                        LastByte += mStream.ReadByte() << CurBit;
                        CurBit += 8;
                        continue;
                    }
                    else
                    {
                        Code = LastByte & CodeMask;
                        LastByte >>= CurCodeSize;
                        CurBit -= CurCodeSize;
                    }

                    // The end code, or a code past the next free entry, stops decoding.
                    if (Code > TheLast || Code == EndCode)
                        break;

                    // A clear code resets the code width and dictionary size; the next code is
                    // treated as a first code.
                    if (Code == ClearCode)
                    {
                        CurCodeSize = mCodeSize + 1;
                        CodeMask = (1 << CurCodeSize) - 1;
                        TheLast = ClearCode + 2;
                        OldCode = -1;
                        continue;
                    }

                    if (OldCode == -1)
                    {
                        OutCode[OutCount++] = Suffix[Code];
                        OldCode = Code;
                        FirstCode = Code;
                        continue;
                    }

                    InputCode = Code;
                    // A code equal to the next free entry is not defined yet; its string is the
                    // previous string plus that string's first byte.
                    if (Code == TheLast)
                    {
                        OutCode[OutCount++] = (byte)FirstCode;
                        Code = OldCode;
                    }

                    // Walks the prefix chain to its root, pushing each suffix; the root byte is
                    // pushed last, so it pops first.
                    while (Code > ClearCode)
                    {
                        OutCode[OutCount++] = Suffix[Code];
                        Code = Prefix[Code];
                    }

                    FirstCode = Suffix[Code];

                    OutCode[OutCount++] = Suffix[Code];

                    if (TheLast < 4096)
                    {
                        Prefix[TheLast] = OldCode;
                        Suffix[TheLast] = FirstCode;

                        TheLast++;
                        // The width grows when the next entry needs another bit: at width 3,
                        // TheLast reaching 8 switches to 4-bit codes, capped at 12 bits.
                        if (TheLast == CodeMask + 1 && TheLast < 4096)
                        {
                            CurCodeSize++;
                            CodeMask = (1 << CurCodeSize) - 1;
                        }
                    }

                    OldCode = InputCode;

                }
                OutCount--;
                stream.WriteByte((byte)OutCode[OutCount]);
                idx++;
            }

            //GIF uses interlacing
            if (mInterlaced)
            {
                byte[] inArray = stream.Buffer;
                byte[] outArray = new byte[completePixels];

                // Start row and row step for the four passes: 0/8, 4/8, 2/4, 1/2.
                int[] InterlaceOffset = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };

                int idxIn = 0;
                int pHeight = 0;

                for (int passNumber = 0; passNumber < 4; passNumber++)
                {
                    // A pass holds the ceiling of (height - start) / step rows; at height 10 the
                    // passes hold 2, 1, 2 and 5 rows.
                    pHeight = (mHeight - InterlaceOffset[2 * passNumber] + InterlaceOffset[2 * passNumber + 1] - 1) / InterlaceOffset[2 * passNumber + 1];
                    for (int i = 0; i < pHeight; i++)
                    {
                        System.Buffer.BlockCopy(inArray, idxIn * mWidth, outArray, (InterlaceOffset[2 * passNumber] + InterlaceOffset[2 * passNumber + 1] * i) * mWidth, mWidth);
                        idxIn++;
                    }
                }

                // Rows are placed in their real positions in outArray, then copied back over the
                // stream's buffer.
                System.Buffer.BlockCopy(outArray, 0, inArray, 0, completePixels);
            }

            stream.Position = 0;

            return stream;
        }

        private int mLeft;
        private int mTop;
        private int mWidth;
        private int mHeight;
        private int mBackgroundIndex;
        private byte[] mColorTable;
        private bool mInterlaced;
        private int mCodeSize;
        private int mTransparentIndex;
        private PdfBlockStream mStream;
    }
}

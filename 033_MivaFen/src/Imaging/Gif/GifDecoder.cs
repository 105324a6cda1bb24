/*
 * Parses a GIF stream into a list of frame readers. It checks the six-byte header, then reads the
 * logical screen descriptor and any global colour table, and then walks the block stream. Each
 * image descriptor goes to a new GroupResolver, which gets the colour resolution, any pending
 * transparent index and the global table. A frame is kept only when its SelectLine succeeds.
 * Graphic control extensions set the transparent index for the next image, and other extensions
 * are skipped. The walk ends on the trailer, at end of stream or on a failed frame.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Uwp;

namespace MivaFen.Imaging.Gif
{
    public class GifDecoder
    {
        byte[] imageModel;
        DialogContext horizontalComponent;
        int colorInitialized;
        int reasonHeader;
        byte[] currentData;
        byte pathInstance;
        /// <summary>
        /// Frames collected by Decode in stream order. A frame whose SelectLine returns false is
        /// not added, and decoding stops there.
        /// </summary>
        List<GroupResolver> firstOptions;

        public GifDecoder()
        {
            this.imageModel = new byte[1024];
            firstOptions = new List<GroupResolver>();
        }

        internal List<GroupResolver> ExtractResource => firstOptions;

        public void Decode(Stream input)
        {
            // The signature is read from input directly and the screen descriptor through this
            // wrapper, so RemoveProject must run only after Allocate has consumed the header.
            this.horizontalComponent = new DialogContext(input);
            if (! Allocate(input)) {
                throw new GifDecodeException("Invalif GIF signature");
            }

            this.RemoveProject(this.horizontalComponent);
            // This is null unless the screen descriptor's global-table flag was set. A short read
            // means the stream ended inside the table.
            if (this.currentData != null) {
                if (input.Read(this.currentData, 0, this.currentData.Length) != this.currentData.Length) {
                    throw new GifDecodeException("Invalid Global Color Table.");
                }
            }

            // Transparent index from the latest graphic control extension, or -1 for none. It is
            // reset after every image, so it applies to one frame only.
            var valueData = -1;
            var sideView = true;
            while (sideView) {
                var versionInt = input.ReadByte();

                // A byte that matches no case is ignored, and the loop reads the next one.
                switch (versionInt) {
                    case 0x2c:
                        var footerPane = new GroupResolver(pathInstance, valueData, currentData);
                        if (footerPane.SelectLine(input)) {
                            firstOptions.Add(footerPane);
                        }
                        else {
                            sideView = false;
                        }
                        valueData = -1;
                        break;

                    case 0x21:
                        versionInt = input.ReadByte();
                        switch (versionInt) {
                            case 0xf9:
                                // Graphic control extension: block size, packed flags, two delay
                                // bytes (the second lands in addHead), transparent index, then the
                                // block terminator. The index is kept only when flag bit 0 is set.
                                var addValue = input.ReadByte();
                                var hsvActive = input.ReadByte();
                                input.ReadByte();
                                var addHead = input.ReadByte();
                                valueData = input.ReadByte();
                                if ((hsvActive & 1) != 1) {
                                    valueData = -1;
                                }
                                var bindingSpan = input.ReadByte();
                                break;

                            // Plain text extension: it clears any pending transparency and skips
                            // its data.
                            case 0x01:
                                valueData = -1;
                                SkipBlocks(input);
                                break;

                            default:
                                SkipBlocks(input);
                                break;
                        }
                        break;

                    case 0x3b:
                        sideView = false;
                        break;

                    case -1:
                        sideView = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Compares the six header bytes with the GIF signature and version letters. Bytes the Read
        /// call did not fill stay zero and fail the comparison.
        /// </summary>
        internal static  bool Allocate(Stream versionID) {
            var lastData = new byte[6];
            versionID.Read(lastData, 0, 6);
            if (lastData[0] == 'G' && lastData[1] == 'I') {
                if (lastData[2] == 'F' && lastData[3] == '8') {
                    return (lastData[4] == '7' || lastData[4] == '9' && lastData[5] == 'a');
                }
            }
            return false;
        }

        /// <summary>
        /// Data sub-blocks each start with a length byte, and a zero length ends the sequence. End
        /// of stream also stops the skip, without an error.
        /// </summary>
        private static void SkipBlocks(Stream input) {
            int size;
            while ((size = input.ReadByte()) > 0) {
                for (var i = 0; i < size; i++) {
                    if (input.ReadByte() < 0) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the two screen dimensions into fields, then the packed byte. If the top bit is
        /// set, the global table holds 2^(n+1) entries for low bits n, three bytes each; for n = 7
        /// that is 256 entries and 768 bytes. Bits 4 to 6 plus one give the colour resolution. The
        /// last two reads only move past the background index and aspect ratio.
        /// </summary>
        private void RemoveProject(DialogContext versionID) {
            this.colorInitialized = versionID.ToggleView();
            this.reasonHeader = versionID.ToggleView();
            var colorInitialized = (byte)versionID.RebuildActivity();
            var sFirstOption = (colorInitialized & 0x80) == 0x80;
            var lastData = 1 << ((colorInitialized & 0x7) + 1);
            if (sFirstOption) {
                this.currentData = new byte[3 * lastData];
            }
            this.pathInstance = (byte)(((colorInitialized >> 4) & 0x7) + 1);

            var reasonHeader = versionID.RebuildActivity();
            var currentData = versionID.RebuildActivity();
        }
    }
}

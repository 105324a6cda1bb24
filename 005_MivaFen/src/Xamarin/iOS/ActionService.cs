/*
 * Decodes a JPEG stream read from a Stream into 8-bit component samples and hands them out one
 * pixel or one sample at a time. CopyBookmark parses markers through ClearSolution up to the first
 * scan and sizes buffers from the frame's sampling factors. Progressive or non-interleaved images
 * then have every scan decoded into whole-image coefficient buffers (PrintQueue), which
 * CloseDockingPane turns into samples. Baseline interleaved images are instead decoded one MCU row
 * at a time by PrintLine as samples are requested. OrderStub and ExtractBitmap walk a shared
 * cursor (component, column, row) over those buffers, and DeleteDisk drains them into an output
 * stream, so the order is constructor, CopyBookmark, then reads.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// All decoder state lives in mutable fields that its methods read and overwrite, so one
    /// instance serves one decode at a time.
    /// </summary>
    internal class ActionService
    {
        /// <summary>
        /// uriCollection is true when the frame is progressive (set by OrderComponent).
        /// containerCache is true when the current scan holds every frame component. Either
        /// progressive or non-interleaved selects the whole-image buffer path.
        /// </summary>
        private bool uriCollection, containerCache;
        /// <summary>
        /// MCU width in pixels: the largest horizontal sampling factor times 8, e.g. 16 for a frame
        /// whose first component is sampled 2x2.
        /// </summary>
        private int filterInitialized;
        /// <summary>
        /// MCU height in pixels, derived like filterInitialized from the largest vertical sampling
        /// factor.
        /// </summary>
        private int nextVersion;
        /// <summary>
        /// Per-component whole-image buffers of addressMap by filterID ints. They first hold DCT
        /// coefficients and, after CloseDockingPane, final samples. They stay null in scanline
        /// mode.
        /// </summary>
        private int[][] rootVersion=new int[4][];
        /// <summary>
        /// Row stride of rootVersion and of the dataToken rows: the image width rounded up to a
        /// multiple of the MCU width.
        /// </summary>
        private int addressMap;
        /// <summary>
        /// Image height rounded up to a multiple of the MCU height; only set in the whole-image
        /// path.
        /// </summary>
        private int filterID;
        /// <summary>
        /// Colour transform choice. -1 means undecided and 0 means samples are output as decoded.
        /// Any other value converts the first three components with the fixed-point equations
        /// (inverted for four components). Set by APP14 or by CopyBookmark.
        /// </summary>
        private int idCache;
        /// <summary>
        /// Set when an APP0 segment carries the JFIF identifier; it forces the colour transform on
        /// for three-component images.
        /// </summary>
        private bool syncObjectHandle;
        /// <summary>
        /// Image width in pixels from the frame header.
        /// </summary>
        private int previousFont;
        /// <summary>
        /// Image height in pixels from the frame header, optionally overridden by CopyBookmark.
        /// </summary>
        private int handlerID;
        /// <summary>
        /// Number of frame components, 1 to 4 once a frame header has been accepted, 0 after a
        /// rejected count.
        /// </summary>
        private int childCategory;
        /// <summary>
        /// Frame component descriptors: identifier, horizontal and vertical sampling factors,
        /// quantization table index, and the running DC predictor kept in addressMap.
        /// </summary>
        private DatabaseOptions[] childSession=new DatabaseOptions[4];
        /// <summary>
        /// Value taken from an EXIF entry by OpenAddin; stays 1 when no such entry is found.
        /// </summary>
        private int rootVariable;
        /// <summary>
        /// True once an APP14 segment has been read.
        /// </summary>
        private bool messageInitialized;
        /// <summary>
        /// Restart interval in MCUs from a DRI segment; 0 disables restart handling.
        /// </summary>
        private int cancelInstance;

        //decoder tables
        private short[][] containerHandle=new short[4][];
        /// <summary>
        /// DC Huffman tables indexed by table id 0 to 3. Each NodeList holds, per code length, the
        /// first symbol index, the first code and the code count, plus the symbol values.
        /// </summary>
        private NodeList[] lineID=new NodeList[4];
        /// <summary>
        /// AC Huffman tables, laid out like lineID.
        /// </summary>
        private NodeList[] nextPropStore=new NodeList[4];
        
        /// <summary>
        /// Count of quantization tables defined in ascending id order; RebuildControl raises it
        /// only when the table id equals the current count.
        /// </summary>
        private int queryInstance;
        /// <summary>
        /// One more than the highest DC Huffman table id seen for this image.
        /// </summary>
        private int versionCache;
        /// <summary>
        /// One more than the highest AC Huffman table id seen for this image.
        /// </summary>
        private int timerLength;
        /// <summary>
        /// Scanline-mode row buffers: for each component, up to 32 rows of addressMap samples,
        /// holding one decoded MCU row. 32 is the largest possible MCU height (4 x 8).
        /// </summary>
        private int[][][] dataToken=new int[4][][];
        /// <summary>
        /// Read cursor: component index of the next sample for OrderStub.
        /// </summary>
        private int activePath;
        /// <summary>
        /// Read cursor: column of the next pixel.
        /// </summary>
        private int lineToken;
        /// <summary>
        /// lastManager is the image row of the read cursor; it reaches handlerID when no samples
        /// remain. categoryInstance is the row within the current MCU row buffer, and reaching
        /// nextVersion triggers a refill.
        /// </summary>
        private int lastManager, categoryInstance;
        /// <summary>
        /// reasonCollection counts MCUs left before the next restart marker. reasonLength is the
        /// marker code expected next, cycling from 0xD0 to 0xD7.
        /// </summary>
        private int reasonCollection, reasonLength;

        //misc
        private int handlerInstance;
        /// <summary>
        /// Byte currently being consumed by the bit reader.
        /// </summary>
        private int dataCache;
        /// <summary>
        /// Bits of dataCache not yet consumed; 0 makes CleanTemplate fetch a new byte.
        /// </summary>
        private int namePosition;
        /// <summary>
        /// Non-zero once managerMap has been filled, so the table is built once per instance.
        /// </summary>
        private int filterLength;
        /// <summary>
        /// Clamp table: index 256 + v yields v clamped to 0..255, for v from -256 to 511. For
        /// example v = 300 reads entry 556, which holds 255, and v = -10 reads entry 246, which
        /// holds 0.
        /// </summary>
        private int[] managerMap=new int[768];
        /// <summary>
        /// Current scan parameters: component count and per-component in-scan flags, DC and AC
        /// table selectors. It also holds spectral start (addressMap) and end (filterID), and the
        /// successive-approximation high (childSession) and low (variableLength) bit positions.
        /// </summary>
        private WindowEventArgs variableLength=new WindowEventArgs();
        /// <summary>
        /// Source stream. Every byte is read through FormatTextFile except the APP1 payload in
        /// OpenAddin.
        /// </summary>
        private Stream rootId;
        /// <summary>
        /// Requests four-channel output for three-component images in DeleteDisk; taken from
        /// CopyBookmark's first argument.
        /// </summary>
        private bool optionsHeader;

        //zig-zag order
        private static int[] nodeEnabled=new int[]
        {
            0, 1, 8, 16, 9, 2, 3, 10,
            17, 24, 32, 25, 18, 11, 4, 5,
            12, 19, 26, 33, 40, 48, 41, 34,
            27, 20, 13, 6, 7, 14, 21, 28,
            35, 42, 49, 56, 57, 50, 43, 36,
            29, 22, 15, 23, 30, 37, 44, 51,
            58, 59, 52, 45, 38, 31, 39, 46,
            53, 60, 61, 54, 47, 55, 62, 63
        };

        //fixed-point constants
        private const int messageSet=4017;
        /// <summary>
        /// Multipliers used by the IDCT in Test. They are applied with 8, 10, 12 or 14-bit right
        /// shifts plus half-divisor rounding, so only their ratios to those powers of two matter.
        /// </summary>
        private const int activeId=799;
        private const int wrapper=3406;
        private const int userDataCount=2276;
        private const int parentValues=1567;
        private const int categoryCount=3784;
        private const int timerHeader=5793;
        private const int parentUrl=2896;
        /// <summary>
        /// Colour-conversion multipliers, applied to chroma differences with a 16-bit right shift.
        /// </summary>
        private const int nameDisposed=91881;
        private const int generatorPosition=-22553;
        private const int rootPath=-46802;
        private const int valuesCollection=116130;
        /// <summary>
        /// 256 is the sample range. It offsets indexes into managerMap, its half (128) centres
        /// chroma, and 256 / 32 = 8 is the block size.
        /// </summary>
        private const int generatorDisposed=256;

        /// <summary>
        /// Stores the stream and resets the cursor state, with the colour transform undecided (-1)
        /// and rootVariable at 1. Only fixed-size outer arrays and table objects are created here;
        /// sample buffers wait for CopyBookmark.
        /// </summary>
        internal ActionService(Stream uriCollection)
        {
            rootId=uriCollection;
            idCache=-1;
            this.uriCollection=containerCache=false;
            previousFont=handlerID=0;
            rootVariable=1;
            filterInitialized=nextVersion=0;
            childCategory=0;
            activePath=0;
            lineToken=lastManager=categoryInstance=0;

            // Only the outer 32-row arrays are created here; the rows themselves are allocated in
            // CopyBookmark once the padded width is known.
            dataToken[0]=new int[32][];
            dataToken[1]=new int[32][];
            dataToken[2]=new int[32][];
            dataToken[3]=new int[32][];

            containerHandle[0]=new short[64];
            containerHandle[1]=new short[64];
            containerHandle[2]=new short[64];
            containerHandle[3]=new short[64];

            lineID[0]=new NodeList();
            lineID[1]=new NodeList();
            lineID[2]=new NodeList();
            lineID[3]=new NodeList();

            nextPropStore[0]=new NodeList();
            nextPropStore[1]=new NodeList();
            nextPropStore[2]=new NodeList();
            nextPropStore[3]=new NodeList();

            int i;
            int j;

            // Clears every row and image buffer reference so a new instance starts with nothing
            // allocated; IncreaseClient repeats this.
            for(i=0;i<4;i++)
            {
                for(j=0;j<32;j++)
                {
                    dataToken[i][j]=null;
                }

                rootVersion[i]=null;
            }

            //build sample range limit table
            if(filterLength==0)
            {
                // The three loops fill managerMap in three bands of 256 entries: 0..255 with 0,
                // 256..511 with 0..255, and 512..767 with 255.
                i=-1 * generatorDisposed;

                for(;i<0;i++)
                {
                    managerMap[generatorDisposed + i]=0;
                }

                //indexes 0 to 255 are real pixel values
                i=0;

                for(;i<generatorDisposed;i++)
                {
                    managerMap[generatorDisposed + i]=i;
                }

                //indexes 256 to 511 are pixels that saturated
                i=generatorDisposed;

                for(;i < 2 * generatorDisposed;i++)
                {
                    managerMap[generatorDisposed + i]=255;
                }

                // Marks the table as built so it is not refilled.
                filterLength=1;
            }
        }

        /// <summary>
        /// Image width in pixels from the frame header.
        /// </summary>
        internal int Increase
        {
            get
            {
                return previousFont;
            }
        }

        /// <summary>
        /// Image height, possibly overridden by CopyBookmark.
        /// </summary>
        internal int ReplaceCommand
        {
            get
            {
                return handlerID;
            }
        }

        /// <summary>
        /// Number of frame components.
        /// </summary>
        internal int OrderGroup
        {
            get
            {
                return childCategory;
            }
        }

        /// <summary>
        /// Value read from EXIF by OpenAddin, 1 when none was found.
        /// </summary>
        internal int DisconnectServer
        {
            get
            {
                return rootVariable;
            }
        }

        /// <summary>
        /// Whether an APP14 segment was seen.
        /// </summary>
        internal bool ListImage
        {
            get
            {
                return messageInitialized;
            }
        }

        /// <summary>
        /// Prepares decoding and returns false when headers are unusable. The first argument
        /// selects four-channel output in DeleteDisk, and containerCache replaces the height when
        /// it is 0 or more. filterInitialized sets the colour transform for three-component images
        /// when neither APP14 nor JFIF decided it. On success the cursor is at the first pixel; in
        /// the whole-image path every scan is already decoded.
        /// </summary>
        internal bool CopyBookmark(
            bool uriCollection,
            int containerCache,
            int filterInitialized)
        {
            // Resets per-image flags and table counts; queryInstance, versionCache and timerLength
            // count again from 0 for this image.
            optionsHeader=uriCollection;
            this.uriCollection=this.containerCache=false;
            previousFont=handlerID=0;
            childCategory=0;
            queryInstance=0;
            versionCache=0;
            timerLength=0;

            syncObjectHandle=false;
            messageInitialized=false;
            cancelInstance=0;

            // ClearSolution consumes markers up to and including the first scan header. On failure
            // lastManager is pinned at handlerID so every read reports no samples.
            if(!this.ClearSolution())
            {
                lastManager=handlerID;
                return false;
            }

            //override the image height
            if(containerCache >= 0)
            {
                // Applied after the frame header has been parsed, so the caller's height wins over
                // the header's.
                handlerID=containerCache;
            }

            switch(childCategory)
            {
                case 1:

                    // With a single component both sampling factors are forced to 1, making the
                    // MCU one 8x8 block whatever the header said. HasValidComponent skips the
                    // factor range check in that case.
                    childSession[0].containerCache=
                        childSession[0].filterInitialized=1;

                    break;

                default:
                    break;
            }

            // Takes the largest factors over all components; e.g. factors 2x2, 1x1 and 1x1 give 2
            // and 2.
            this.filterInitialized=childSession[0].containerCache;
            nextVersion=childSession[0].filterInitialized;

            int i;

            for(i=1;i<childCategory;i++)
            {
                if(childSession[i].containerCache > this.filterInitialized)
                {
                    this.filterInitialized=childSession[i].containerCache;
                }

                if(childSession[i].filterInitialized > nextVersion)
                {
                    nextVersion=childSession[i].filterInitialized;
                }
            }

            // 256 / 32 is 8, turning factors into pixel sizes: a factor of 2 becomes a 16-pixel
            // MCU side.
            this.filterInitialized*=generatorDisposed / 32;
            nextVersion*=generatorDisposed / 32;

            //colour transform
            if(idCache== -1)
            {
                // Only three-component images choose by JFIF, the caller's value or component ids.
                // Without an APP14 setting, any other count turns the transform off.
                switch(childCategory)
                {
                    case 3:

                        // JFIF presence always selects the transform.
                        if(syncObjectHandle)
                        {
                            idCache=1;
                        }
                        else
                        {
                            // Otherwise a caller value other than -1 decides.
                            if(filterInitialized!=-1)
                            {
                                idCache=filterInitialized;
                            }
                            else
                            {
                                // These three specific component identifiers select no transform;
                                // any other identifiers select it.
                                if(childSession[0].uriCollection==82 &&
                                   childSession[1].uriCollection==71 &&
                                   childSession[2].uriCollection==66)
                                {
                                    idCache=0;
                                }
                                else
                                {
                                    idCache=1;
                                }
                            }

                        }

                        break;

                    default:
                        idCache=0;
                        break;
                }
            }

            int j;

            // Progressive or non-interleaved images are decoded completely into rootVersion before
            // any sample is read. Only an image whose first scan is sequential and interleaved
            // uses the row buffers.
            if(this.uriCollection || !this.containerCache)
            {
                //all-at-once decoding
                addressMap=((previousFont + this.filterInitialized - 1) /
                             this.filterInitialized) * this.filterInitialized;

                // Both dimensions round up to whole MCUs; e.g. width 100 with a 16-pixel MCU gives
                // (100 + 15) / 16 * 16 = 112.
                filterID=((handlerID + nextVersion - 1) /
                           nextVersion) * nextVersion;

                // The product is formed in long so that an area too large for an int array length
                // fails here instead of wrapping.
                if((long)addressMap * filterID > int.MaxValue)
                {
                    lastManager=handlerID;
                    return false;
                }

                // Every component gets a buffer of the full padded size, even when subsampled.
                // Subsampled blocks are spread over the larger pixel region they cover.
                for(i=0;i<childCategory;i++)
                {
                    rootVersion[i]=new int[addressMap * filterID];
                }

                do
                {
                    // Each scan starts expecting restart marker 0xD0, with the bit buffer,
                    // predictors and EOB run reset. PrintQueue then decodes that scan. The loop
                    // repeats while ClearSolution finds another scan header.
                    reasonLength=0xD0;

                    this.JoinOptions();
                    this.PrintQueue();
                }
                while(ClearSolution());

                // After the last scan, every block is dequantized, inverse-transformed, upsampled
                // and colour-converted in place.
                this.CloseDockingPane();

                // Rewinds the read cursor to the first sample of the first row.
                activePath=0;
                lineToken=0;
                lastManager=0;
            }
            else
            {
                //single-scanline decoding
                addressMap=(previousFont + this.filterInitialized - 1) /
                            this.filterInitialized * this.filterInitialized;

                // Only nextVersion rows per component are allocated, one MCU row's worth; the
                // remaining row slots stay null.
                for(i=0;i<childCategory;i++)
                {
                    for(j=0;j<nextVersion;j++)
                    {
                        dataToken[i][j]=new int[addressMap];
                    }
                }

                activePath=0;
                lineToken=0;
                lastManager=0;

                // Starting categoryInstance at nextVersion makes the first OrderStub or
                // ExtractBitmap call decode the first MCU row.
                categoryInstance=nextVersion;
                reasonLength=0xD0;

                // Resets the bit reader, restart countdown and predictors; no entropy data is read
                // until the first sample request.
                this.JoinOptions();
            }

            return true;
        }

        /// <summary>
        /// Drains every remaining pixel through ExtractBitmap. With containerCache true the stream
        /// must be a PdfImageStream, and pixels go into its first strip as three bytes each,
        /// converted from CMYK to RGB when optionsHeader is set. Otherwise each image row is
        /// written to the stream as channels bytes per pixel.
        /// </summary>
        internal void DeleteDisk(
            Stream uriCollection,
            bool containerCache)
        {
            //streams only accept 8-bit arrays
            byte[] filterInitialized;
            int i;

            // Four channels only when the caller asked for them on a three-component image;
            // otherwise one byte per component.
            int channels=(childCategory == 3 && optionsHeader) ? 4 : childCategory;

            if(containerCache)
            {
                filterInitialized=new byte[channels];

                MivaFen.Core.PdfImageStream pdfImageStream=
                    uriCollection as MivaFen.Core.PdfImageStream;

                // Writes go straight into the strip's byte array, 3 * width * height bytes from
                // offset 0.
                byte[] buffer=pdfImageStream.Strips[0];

                if(optionsHeader)
                {
                    //cmyk -> rgb

                    double dblR=0;
                    double dblG=0;
                    double dblB=0;
                    double[] cmykValues=new double[4];

                    byte r=0;
                    byte g=0;
                    byte b=0;

                    // One iteration per pixel. ExtractBitmap advances the shared cursor, so this
                    // loop starts wherever the cursor currently is.
                    for(i=0;i < (previousFont * handlerID);i++)
                    {
                        //get pixel
                        this.ExtractBitmap(filterInitialized, 0);
                        // Bytes are scaled to the 0..1 range the colour utility takes.
                        cmykValues[0]=filterInitialized[0] / 255d;
                        cmykValues[1]=filterInitialized[1] / 255d;
                        cmykValues[2]=filterInitialized[2] / 255d;
                        cmykValues[3]=filterInitialized[3] / 255d;

                        //convert cmyk to rgb
                        MivaFen.Graphics.PdfColorUtility.ConvertCmykToRgb(cmykValues,
                            0, ref dblR, ref dblG, ref dblB);

                        // Adding 0.5 before the byte cast rounds to nearest, e.g. 0.5 * 255 =
                        // 127.5 becomes 128.
                        r=(byte)(dblR * 255d + 0.5);
                        g=(byte)(dblG * 255d + 0.5);
                        b=(byte)(dblB * 255d + 0.5);

                        //put pixel
                        buffer[3 * i]=r;
                        // RGB is stored three bytes per pixel at offset 3 * i.
                        buffer[3 * i + 1]=g;
                        buffer[3 * i + 2]=b;
                    }
                }
                else
                {
                    //no conversion necessary
                    for(i=0;i < (previousFont * handlerID);i++)
                    {
                        //get pixel
                        this.ExtractBitmap(filterInitialized, 0);

                        //put pixel
                        buffer[3 * i]=filterInitialized[0];
                        buffer[3 * i + 1]=filterInitialized[1];
                        buffer[3 * i + 2]=filterInitialized[2];
                    }
                }
            }
            else
            {
                // One row buffer is reused for every image row; k steps by channels so pixels are
                // packed back to back.
                filterInitialized=new byte[channels * previousFont];
                int j;
                int k;

                for(i=0;i<handlerID;i++)
                {
                    k=0;

                    for(j=0;j<previousFont;j++)
                    {
                        this.ExtractBitmap(filterInitialized, k);
                        k+=channels;
                    }

                    // Each row is written with one call of channels * width bytes.
                    uriCollection.Write(filterInitialized, 0, filterInitialized.Length);
                }
            }
        }

        /// <summary>
        /// Drops the references to all row and image buffers so their memory can be reclaimed;
        /// CopyBookmark allocates them again before further reads.
        /// </summary>
        internal void IncreaseClient()
        {
            int i;
            int j;

            for(i=0;i<4;i++)
            {
                for(j=0;j<32;j++)
                {
                    dataToken[i][j]=null;
                }

                rootVersion[i]=null;
            }
        }

        /// <summary>
        /// Returns the next single sample in component-interleaved order: all components of a
        /// pixel, then the next pixel, row by row. Returns -1 once handlerID rows are delivered or
        /// a row refill fails.
        /// </summary>
        internal int OrderStub()
        {
            if(this.lastManager >= this.handlerID)
            {
                return -1;
            }

            int sample;

            if(uriCollection || !containerCache)
            {
                // Samples are addressed as row * stride + column in the padded buffer.
                sample=rootVersion[activePath][lastManager * addressMap + lineToken];

                // Component cycles fastest, then column, then row; e.g. with 3 components and
                // width 2, six calls cover one row.
                if(++activePath == childCategory)
                {
                    activePath=0;

                    if(++lineToken == previousFont)
                    {
                        lineToken=0;
                        lastManager++;
                    }
                }
            }
            else
            {
                // The row buffer is exhausted, so the next MCU row is decoded and the in-buffer
                // position rewinds.
                if(categoryInstance >= nextVersion)
                {
                    // A decoding failure ends the image by pinning the row cursor at handlerID, so
                    // later calls return -1.
                    if(!this.PrintLine())
                    {
                        lastManager=handlerID;
                        return -1;
                    }

                    activePath=0;
                    lineToken=0;
                    categoryInstance=0;
                }

                // In scanline mode the row comes from the MCU row buffer, indexed by its row
                // within that buffer.
                sample=dataToken[activePath][categoryInstance][lineToken];

                if(++activePath == childCategory)
                {
                    activePath=0;

                    if(++lineToken == previousFont)
                    {
                        lineToken=0;
                        lastManager++;
                        // categoryInstance advances with lastManager so the buffer row and image
                        // row stay in step.
                        categoryInstance++;

                        // After the last image row, AttachLine reads the next marker; its result
                        // is not used here.
                        if(lastManager == handlerID)
                        {
                            this.AttachLine();
                        }
                    }
                }
            }

            return sample;
        }

        /// <summary>
        /// Copies all components of the next pixel into the byte array at the given offset and
        /// advances to the following pixel, doing nothing once all rows are delivered. The byte
        /// cast keeps the low 8 bits; the clamp table and the &amp; 255 in CloseDockingPane keep
        /// values in 0..255 already.
        /// </summary>
        internal void ExtractBitmap(
            byte[] uriCollection,
            int containerCache)
        {
            if(this.lastManager >= this.handlerID)
            {
                //no samples left
                return;
            }

            int i;

            if(this.uriCollection || !this.containerCache)
            {
                for(i=0;i<childCategory;i++)
                {
                    // Component i goes to offset containerCache + i, so a caller packing pixels
                    // steps the offset by the component count.
                    uriCollection[i + containerCache]=
                        (byte)rootVersion[i][lastManager * addressMap + lineToken];
                }

                // activePath resets so a following OrderStub call starts at component 0 of the
                // next pixel.
                activePath=0;

                if(++lineToken == previousFont)
                {
                    lineToken=0;
                    lastManager++;
                    return;
                }
            }
            else
            {
                // Same refill rule as OrderStub: decode the next MCU row when the buffer is used
                // up.
                if(categoryInstance >= nextVersion)
                {
                    if(!this.PrintLine())
                    {
                        lastManager=handlerID;
                        return;
                    }

                    activePath=0;
                    lineToken=0;
                    categoryInstance=0;
                }

                for(i=0;i<childCategory;i++)
                {
                    uriCollection[i + containerCache]=
                        (byte)dataToken[i][categoryInstance][lineToken];
                }

                activePath=0;

                if(++lineToken == previousFont)
                {
                    lineToken=0;
                    lastManager++;
                    categoryInstance++;

                    // After the last row, AttachLine reads the next marker; its result is not
                    // used.
                    if(lastManager == handlerID)
                    {
                        this.AttachLine();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the sample under the read cursor without advancing it, or -1 when no rows
        /// remain. In scanline mode it may still decode the next MCU row to have a value to return.
        /// </summary>
        private int DisconnectPlugin()
        {
            if(this.lastManager >= this.handlerID)
            {
                return -1;
            }

            if(uriCollection || !containerCache)
            {
                return rootVersion[activePath][lastManager * addressMap + lineToken];
            }
            else
            {
                if(categoryInstance >= nextVersion)
                {
                    if(!this.PrintLine())
                    {
                        lastManager=handlerID;
                        return -1;
                    }

                    activePath=0;
                    lineToken=0;
                    categoryInstance=0;
                }

                return dataToken[activePath][categoryInstance][lineToken];
            }
        }

        /// <summary>
        /// Resets entropy-decoding state at each scan start and after every restart marker. It
        /// discards buffered bits, reloads the MCU countdown, zeroes each component's DC predictor
        /// and clears any pending EOB run.
        /// </summary>
        private void JoinOptions()
        {
            namePosition=0;
            // With restart interval 0 the countdown still runs but the restart check also requires
            // cancelInstance > 0, so it never fires.
            reasonCollection=cancelInstance;

            for(int i=0;i<childCategory;i++)
            {
                // DC predictors restart at 0 for every component, whether or not it is in the
                // scan.
                childSession[i].addressMap=0;
            }

            handlerInstance=0;
        }

        /// <summary>
        /// Decodes one MCU row of a sequential interleaved scan into dataToken, upsampling
        /// subsampled components and applying the colour transform. Returns false on an
        /// entropy-decoding error or an unexpected restart marker.
        /// </summary>
        private bool PrintLine()
        {
            int[] blockCoefficients=new int[64];
            int[] blockSamples=new int[64];

            //output rows
            int[] outputBlock;
            int[] outputBlock2;

            int luma;
            int cb;
            int cr;
            int red;
            int green;
            int blue;

            int horizontalValue;
            int verticalValue;
            int horizontalScaleValue;
            int verticalScaleValue;
            int horizontalScaleValueWidth;
            int verticalScaleValueWidth;

            //MCU scanning
            int mcuOffset=0;

            // mcuOffset is the pixel column of the current MCU. It steps by the MCU width while
            // below the image width, so the last MCU may reach into the padding columns.
            while(mcuOffset < previousFont)
            {
                int offsetHorizontal;
                int offsetVertical;
                int outputPosition;
                int blockRow;
                int blockColumn;
                int rowOffset;
                int columnOffset;
                int repeatRow;
                int repeatColumn;
                int sampleIndex;
                int w;

                //restart interval
                if(cancelInstance > 0 && reasonCollection == 0)
                {
                    // SaveStore skips past any leftover bytes and returns the next marker code,
                    // which must be the expected restart marker.
                    if(SaveStore() != reasonLength)
                    {
                        return false;
                    }

                    //next restart marker
                    if(++this.reasonLength == 0xD0 + 8)
                    {
                        // Restart markers cycle 0xD0..0xD7, so after 0xD7 the expectation wraps
                        // back to 0xD0.
                        reasonLength=0xD0;
                    }

                    // After a restart the bit buffer and DC predictors start fresh.
                    this.JoinOptions();
                }

                //decode blocks
                for(w=0;w<childCategory;w++)
                {
                    // The component's sampling factors decide how many blocks it contributes per
                    // MCU and how far each sample is stretched.
                    horizontalValue=childSession[w].containerCache;
                    verticalValue=childSession[w].filterInitialized;

                    // Pixels covered by one block. With a 16-pixel MCU, a factor of 2 gives 8 (no
                    // stretching) and a factor of 1 gives 16 (each sample doubled).
                    horizontalScaleValue=filterInitialized / horizontalValue;
                    verticalScaleValue=nextVersion / verticalValue;

                    // Dividing by 8 gives how many times each sample is repeated along each axis.
                    horizontalScaleValueWidth=horizontalScaleValue >> 3;
                    verticalScaleValueWidth=verticalScaleValue >> 3;

                    offsetVertical=0;

                    // Blocks are visited in row-major order within the MCU, and each is
                    // entropy-decoded with the DC and AC tables the scan chose for this component,
                    // updating its DC predictor in place.
                    while(offsetVertical < nextVersion)
                    {
                        offsetHorizontal=0;

                        while(offsetHorizontal < filterInitialized)
                        {
                            //huffman-coded DCT block
                            if(!this.RegisterXmlFile(
                                lineID[variableLength.filterInitialized[w]],
                                nextPropStore[variableLength.nextVersion[w]],
                                ref childSession[w].addressMap,
                                blockCoefficients))
                            {
                                return false;
                            }

                            //dequantization + IDCT
                            this.Test(containerHandle[childSession[w].nextVersion],
                                blockCoefficients, blockSamples);

                            // Column of the block's left edge within the row buffers.
                            outputPosition=mcuOffset + offsetHorizontal;

                            // Fast path without upsampling: eight samples are copied into each of
                            // eight rows.
                            if(horizontalScaleValueWidth == 1 &&
                               verticalScaleValueWidth == 1)
                            {
                                for(blockRow=0,sampleIndex=0;blockRow<8;blockRow++)
                                {
                                    outputBlock=dataToken[w][offsetVertical + blockRow];

                                    outputBlock[outputPosition]=blockSamples[sampleIndex];
                                    outputBlock[outputPosition + 1]=blockSamples[sampleIndex + 1];
                                    outputBlock[outputPosition + 2]=blockSamples[sampleIndex + 2];
                                    outputBlock[outputPosition + 3]=blockSamples[sampleIndex + 3];
                                    outputBlock[outputPosition + 4]=blockSamples[sampleIndex + 4];
                                    outputBlock[outputPosition + 5]=blockSamples[sampleIndex + 5];
                                    outputBlock[outputPosition + 6]=blockSamples[sampleIndex + 6];
                                    outputBlock[outputPosition + 7]=blockSamples[sampleIndex + 7];

                                    sampleIndex+=8;
                                }
                            }
                            else if(horizontalScaleValueWidth == 2 &&
                                    verticalScaleValueWidth == 2)
                            {
                                // Fast path for 2x2 repetition: each sample fills a 2x2 square
                                // across two adjacent buffer rows, so one block covers 16x16
                                // pixels.
                                for(blockRow=0,sampleIndex=0;blockRow<16;blockRow+=2)
                                {
                                    outputBlock=dataToken[w][offsetVertical + blockRow];
                                    outputBlock2=
                                        dataToken[w][offsetVertical + blockRow + 1];

                                    outputBlock[outputPosition]=
                                    outputBlock[outputPosition + 1]=
                                    outputBlock2[outputPosition]=
                                    outputBlock2[outputPosition + 1]=blockSamples[sampleIndex];

                                    outputBlock[outputPosition + 2]=
                                    outputBlock[outputPosition + 3]=
                                    outputBlock2[outputPosition + 2]=
                                    outputBlock2[outputPosition + 3]=blockSamples[sampleIndex + 1];

                                    outputBlock[outputPosition + 4]=
                                    outputBlock[outputPosition + 5]=
                                    outputBlock2[outputPosition + 4]=
                                    outputBlock2[outputPosition + 5]=blockSamples[sampleIndex + 2];

                                    outputBlock[outputPosition + 6]=
                                    outputBlock[outputPosition + 7]=
                                    outputBlock2[outputPosition + 6]=
                                    outputBlock2[outputPosition + 7]=blockSamples[sampleIndex + 3];

                                    outputBlock[outputPosition + 8]=
                                    outputBlock[outputPosition + 9]=
                                    outputBlock2[outputPosition + 8]=
                                    outputBlock2[outputPosition + 9]=blockSamples[sampleIndex + 4];

                                    outputBlock[outputPosition + 10]=
                                    outputBlock[outputPosition + 11]=
                                    outputBlock2[outputPosition + 10]=
                                    outputBlock2[outputPosition + 11]=blockSamples[sampleIndex + 5];

                                    outputBlock[outputPosition + 12]=
                                    outputBlock[outputPosition + 13]=
                                    outputBlock2[outputPosition + 12]=
                                    outputBlock2[outputPosition + 13]=blockSamples[sampleIndex + 6];

                                    outputBlock[outputPosition + 14]=
                                    outputBlock[outputPosition + 15]=
                                    outputBlock2[outputPosition + 14]=
                                    outputBlock2[outputPosition + 15]=blockSamples[sampleIndex + 7];

                                    sampleIndex+=8;
                                }
                            }
                            else
                            {
                                // General case for any other repetition factors, such as 1 across
                                // and 2 down: each sample fills a verticalScaleValueWidth by
                                // horizontalScaleValueWidth rectangle.
                                for(blockRow=0,rowOffset=0,sampleIndex=0;blockRow<8;blockRow++)
                                {
                                    blockColumn=0;
                                    columnOffset=0;

                                    while(blockColumn < 8)
                                    {
                                        for(repeatRow=0;repeatRow<verticalScaleValueWidth;repeatRow++)
                                        {
                                            for(repeatColumn=0;repeatColumn<horizontalScaleValueWidth;repeatColumn++)
                                            {
                                                dataToken[w][offsetVertical + rowOffset + repeatRow]
                                                [outputPosition + columnOffset + repeatColumn]=
                                                blockSamples[sampleIndex];
                                            }
                                        }

                                        sampleIndex++;
                                        blockColumn++;
                                        columnOffset+=horizontalScaleValueWidth;
                                    }

                                    rowOffset+=verticalScaleValueWidth;
                                }
                            }

                            // Moves to the next block column within the MCU.
                            offsetHorizontal+=horizontalScaleValue;
                        }

                        offsetVertical+=verticalScaleValue;
                    }
                }

                // One MCU finished; counts down towards the next restart marker.
                reasonCollection--;

                // The colour transform runs per MCU, after every component of that MCU has been
                // placed in the row buffers.
                if(this.idCache!=0)
                {
                    switch(childCategory)
                    {
                        case 3:

                            // Converts each pixel of the MCU just decoded in place, reusing
                            // component buffers 0, 1 and 2 for the three results.
                            for(offsetVertical=0;offsetVertical < nextVersion;offsetVertical++)
                            {
                                for(offsetHorizontal=0;
                                    offsetHorizontal < filterInitialized;
                                    offsetHorizontal++)
                                {
                                    outputPosition=mcuOffset + offsetHorizontal;

                                    luma=dataToken[0][offsetVertical][outputPosition];

                                    // Chroma is centred by subtracting 128 (256 >> 1).
                                    cb=dataToken[1][offsetVertical][outputPosition] -
                                       (generatorDisposed >> 1);

                                    cr=dataToken[2][offsetVertical][outputPosition] -
                                       (generatorDisposed >> 1);

                                    // Fixed point with 16 fraction bits: luma is scaled by 65536
                                    // and 32768 rounds. The shift applies to the whole sum because
                                    // + binds tighter than >>. E.g. luma 100, cr 10: (6553600 +
                                    // 918810 + 32768) >> 16 = 114.
                                    red=(luma << 16) +
                                       nameDisposed * cr + 32768 >> 16;

                                    // The clamp table maps results outside 0..255 to 0 or 255.
                                    dataToken[0][offsetVertical][outputPosition]=
                                        managerMap[generatorDisposed + red];

                                    green=(luma << 16) +
                                       generatorPosition * cb +
                                       rootPath * cr + 32768 >> 16;

                                    dataToken[1][offsetVertical][outputPosition]=
                                        managerMap[generatorDisposed + green];

                                    blue=(luma << 16) +
                                       valuesCollection * cb + 32768 >> 16;

                                    dataToken[2][offsetVertical][outputPosition]=
                                        managerMap[generatorDisposed + blue];
                                }
                            }

                            break;

                        case 4:

                            // The four-component case applies the same equations to the first
                            // three components and stores 255 minus each clamped result; the
                            // fourth component is left as decoded.
                            for(offsetVertical=0;offsetVertical < nextVersion;offsetVertical++)
                            {
                                for(offsetHorizontal=0;
                                    offsetHorizontal < filterInitialized;
                                    offsetHorizontal++)
                                {
                                    outputPosition=mcuOffset + offsetHorizontal;

                                    luma=dataToken[0][offsetVertical][outputPosition];

                                    cb=dataToken[1][offsetVertical][outputPosition] -
                                       (generatorDisposed >> 1);

                                    cr=dataToken[2][offsetVertical][outputPosition] -
                                       (generatorDisposed >> 1);

                                    red=(luma << 16) +
                                       nameDisposed * cr + 32768 >> 16;

                                    dataToken[0][offsetVertical][outputPosition]=
                                        generatorDisposed - 1 - managerMap[generatorDisposed + red];

                                    green=(luma << 16) +
                                       generatorPosition * cb +
                                       rootPath * cr + 32768 >> 16;

                                    dataToken[1][offsetVertical][outputPosition]=
                                        generatorDisposed - 1 - managerMap[generatorDisposed + green];

                                    blue=(luma << 16) +
                                       valuesCollection * cb + 32768 >> 16;

                                    dataToken[2][offsetVertical][outputPosition]=
                                        generatorDisposed - 1 - managerMap[generatorDisposed + blue];
                                }
                            }

                            break;

                        default:
                            break;
                    }
                }

                // Advances to the next MCU column.
                mcuOffset+=filterInitialized;
            }

            return true;
        }

        /// <summary>
        /// Decodes the entropy data of one scan into the whole-image coefficient buffers. It
        /// handles single-component and interleaved scans, with progressive (LoadDirectory) or
        /// sequential (RegisterXmlFile) coding. On error it returns early, leaving later
        /// coefficients as they were.
        /// </summary>
        private void PrintQueue()
        {
            int[] blockCoefficients=new int[64];

            int h;
            int k;
            int l;
            int m;
            int n;
            int mcuWidth;
            int mcuHeight;
            int offsetVertical;
            int offsetHorizontal;

            // A single-component scan carries one block per MCU, so the MCU becomes that
            // component's block footprint. E.g. 16x16 pixels for a component sampled 1x1 next to
            // one sampled 2x2.
            if(variableLength.containerCache==1)
            {
                k=0;

                for(;k<childCategory;k++)
                {
                    if(variableLength.uriCollection[k])
                    {
                        break;
                    }
                }

                // k is the first component flagged as taking part in the scan.
                mcuWidth=filterInitialized / childSession[k].containerCache;
                mcuHeight=nextVersion / childSession[k].filterInitialized;
            }
            else
            {
                // Interleaved scans use the full frame MCU.
                mcuWidth=filterInitialized;
                mcuHeight=nextVersion;
            }

            offsetVertical=0;

            // Walks MCU positions over the image area in pixel units, row by row.
            while(offsetVertical < handlerID)
            {
                offsetHorizontal=0;

                while(offsetHorizontal < previousFont)
                {
                    //restart interval
                    if(cancelInstance > 0 && reasonCollection == 0)
                    {
                        if(SaveStore() != reasonLength)
                        {
                            return;
                        }

                        //next restart marker
                        if(++this.reasonLength == 0xD0 + 8)
                        {
                            this.reasonLength=0xD0;
                        }

                        this.JoinOptions();
                    }

                    //decode MCU
                    k=0;

                    // Components not in this scan are skipped and keep their coefficients from
                    // earlier scans.
                    for(;k<childCategory;k++)
                    {
                        if(variableLength.uriCollection[k])
                        {
                            //scans depend on scale
                            int horizontalValue=childSession[k].containerCache;
                            int verticalValue=childSession[k].filterInitialized;

                            int horizontalScaleValue=filterInitialized / horizontalValue;
                            int verticalScaleValue=nextVersion / verticalValue;

                            // A block's coefficient rows are stored this many pixel rows apart.
                            int verticalScaleValueWidth=verticalScaleValue >> 3;

                            l=0;

                            while(l < mcuHeight)
                            {
                                m=0;

                                while(m < mcuWidth)
                                {
                                    // Coefficients live inside the block's pixel region: eight
                                    // consecutive ints per row at its left edge, rows
                                    // verticalScaleValueWidth pixel rows apart. CloseDockingPane
                                    // reads the same layout.
                                    int[] coefficientBuffer=rootVersion[k];

                                    // E.g. an MCU at column 32, row 16 with block offset 0 and
                                    // stride 112 starts at 16 * 112 + 32 = 1824.
                                    int coefficientPosition=(offsetVertical + l) *
                                        addressMap + (offsetHorizontal + m);

                                    h=0;
                                    n=0;

                                    while(h < 8)
                                    {
                                        blockCoefficients[n]=
                                            coefficientBuffer[coefficientPosition];

                                        blockCoefficients[n + 1]=
                                            coefficientBuffer[coefficientPosition + 1];

                                        blockCoefficients[n + 2]=
                                            coefficientBuffer[coefficientPosition + 2];

                                        blockCoefficients[n + 3]=
                                            coefficientBuffer[coefficientPosition + 3];

                                        blockCoefficients[n + 4]=
                                            coefficientBuffer[coefficientPosition + 4];

                                        blockCoefficients[n + 5]=
                                            coefficientBuffer[coefficientPosition + 5];

                                        blockCoefficients[n + 6]=
                                            coefficientBuffer[coefficientPosition + 6];

                                        blockCoefficients[n + 7]=
                                            coefficientBuffer[coefficientPosition + 7];

                                        // Steps down to the pixel row holding the next coefficient
                                        // row.
                                        coefficientPosition+=addressMap * verticalScaleValueWidth;
                                        h++;
                                        n+=8;
                                    }

                                    // Progressive scans add to coefficients from earlier scans, so
                                    // the existing values are loaded first; sequential decoding
                                    // overwrites all 64.
                                    if(uriCollection)
                                    {
                                        if(!this.LoadDirectory(
                                            lineID[variableLength.filterInitialized[k]],
                                            nextPropStore[variableLength.nextVersion[k]],
                                            ref childSession[k].addressMap,
                                            blockCoefficients))
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if(!this.RegisterXmlFile(
                                            lineID[variableLength.filterInitialized[k]],
                                            nextPropStore[variableLength.nextVersion[k]],
                                            ref childSession[k].addressMap,
                                            blockCoefficients))
                                        {
                                            return;
                                        }
                                    }

                                    // Stores the updated block back at the same positions.
                                    coefficientBuffer=rootVersion[k];

                                    coefficientPosition=(offsetVertical + l) *
                                        addressMap + (offsetHorizontal + m);

                                    h=0;
                                    n=0;

                                    while(h < 8)
                                    {
                                        coefficientBuffer[coefficientPosition]=
                                            blockCoefficients[n];

                                        coefficientBuffer[coefficientPosition + 1]=
                                            blockCoefficients[n + 1];

                                        coefficientBuffer[coefficientPosition + 2]=
                                            blockCoefficients[n + 2];

                                        coefficientBuffer[coefficientPosition + 3]=
                                            blockCoefficients[n + 3];

                                        coefficientBuffer[coefficientPosition + 4]=
                                            blockCoefficients[n + 4];

                                        coefficientBuffer[coefficientPosition + 5]=
                                            blockCoefficients[n + 5];

                                        coefficientBuffer[coefficientPosition + 6]=
                                            blockCoefficients[n + 6];

                                        coefficientBuffer[coefficientPosition + 7]=
                                            blockCoefficients[n + 7];

                                        coefficientPosition+=addressMap * verticalScaleValueWidth;
                                        h++;
                                        n+=8;
                                    }

                                    // Next block of this component within the MCU.
                                    m+=horizontalScaleValue;
                                }

                                l+=verticalScaleValue;
                            }
                        }
                    }

                    // One MCU finished for the restart countdown.
                    reasonCollection--;

                    offsetHorizontal+=mcuWidth;
                }

                offsetVertical+=mcuHeight;
            }
        }

        /// <summary>
        /// Decodes one sequential Huffman-coded block into 64 coefficients in natural
        /// (de-zigzagged) order. It uses the given DC table, AC table and the component's DC
        /// predictor passed by reference. Returns false when a code or its extra bits cannot be
        /// read.
        /// </summary>
        private bool RegisterXmlFile(
            NodeList uriCollection,
            NodeList containerCache,
            ref int filterInitialized,
            int[] nextVersion)
        {
            int i;
            int l;
            int r;
            int tensor;

            //DC
            int positionInPool=QuotePartition(uriCollection);

            // 9999 is the shared failure value of QuotePartition and BatchBuildAspect.
            if(positionInPool==9999)
            {
                return false;
            }

            // The DC symbol is the bit length of the difference; 0 means a difference of 0 with no
            // extra bits.
            if(positionInPool > 0)
            {
                tensor=BatchBuildAspect(positionInPool);

                if(tensor==9999)
                {
                    return false;
                }
            }
            else
            {
                tensor=0;
            }

            // The difference updates the predictor, and the updated predictor is the DC
            // coefficient.
            nextVersion[0]=(filterInitialized+=tensor);

            //AC
            for(i=1;i<64;i++)
            {
                // AC entries start at zero since only non-zero values are written below.
                nextVersion[i]=0;
            }

            i=1;

            while(i < 64)
            {
                l=0;

                positionInPool=QuotePartition(containerCache);

                // Symbol 0xF0 stands for 16 zeros. Up to three are absorbed here, adding 16 each
                // (at most 48) before the symbol that carries a value.
                while(positionInPool == 0xF0 && l < 48)
                {
                    l+=16;
                    positionInPool=QuotePartition(containerCache);
                }

                if(positionInPool==9999)
                {
                    return false;
                }

                // Symbol 0 ends the block, leaving the remaining entries zero.
                if(positionInPool==0)
                {
                    //EOB
                    break;
                }

                // The high nibble is the zero run and the low nibble the value's bit length; e.g.
                // 0x23 skips 2 more positions and reads a 3-bit value.
                l+=(positionInPool >> 4) & 0x0F;
                positionInPool&=0x0F;

                tensor=BatchBuildAspect(positionInPool);

                if(tensor==9999)
                {
                    return false;
                }

                // A value whose position passes 63 is dropped.
                i+=l;

                if(i < 64)
                {
                    // nodeEnabled maps a zig-zag position to its natural index.
                    r=nodeEnabled[i++];
                    nextVersion[r]=tensor;
                }
            }

            return true;
        }

        /// <summary>
        /// Decodes one block of a progressive scan: a first DC pass or refinement, then a first AC
        /// pass or refinement. EOB runs can cover several blocks (handlerInstance). Coefficients
        /// accumulate in place, shifted left by the scan's low bit position
        /// (variableLength.variableLength).
        /// </summary>
        private bool LoadDirectory(
            NodeList uriCollection,
            NodeList containerCache,
            ref int filterInitialized,
            int[] nextVersion)
        {
            int position;
            int tensorLength;
            int n;
            int r;
            int coefficient;
            int tensor;

            // Decoding begins at the scan's spectral start position.
            position=variableLength.addressMap;

            if(position==0)
            {
                // childSession 0 marks the first pass for these bits; otherwise one refinement bit
                // is read.
                if(variableLength.childSession==0)
                {
                    //DC
                    tensorLength=QuotePartition(uriCollection);

                    if(tensorLength==9999)
                    {
                        return false;
                    }

                    if(tensorLength > 0)
                    {
                        tensor=BatchBuildAspect(tensorLength);

                        if(tensor==9999)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        tensor=0;
                    }

                    // As in sequential decoding the difference updates the predictor, but the
                    // value is shifted by the low bit and added to the block's existing DC.
                    nextVersion[0]+=((filterInitialized+=tensor) <<
                        variableLength.variableLength);
                }
                else
                {
                    //DC refining
                    n=CleanTemplate();

                    if(n==-1)
                    {
                        return false;
                    }

                    // A refinement bit of 1 adds 1 << low bit to the DC coefficient.
                    nextVersion[0]+=n <<
                        variableLength.variableLength;
                }

                // DC handled; any AC part starts at position 1.
                position++;
            }

            // A spectral end of 0 means a DC-only scan.
            if(variableLength.filterID==0)
            {
                return true;
            }

            // The block is inside a pending EOB run. No new coefficients are read, only correction
            // bits for coefficients already non-zero in the band.
            if(handlerInstance > 0)
            {
                //EOB run in progress
                while(position <= variableLength.filterID)
                {
                    r=nodeEnabled[position++];

                    if(nextVersion[r]!=0)
                    {
                        //AC correction bit
                        n=CleanTemplate();

                        if(n==-1)
                        {
                            return false;
                        }

                        if(n!=0)
                        {
                            // A correction moves the coefficient away from zero by 1 << low bit,
                            // keeping its sign; e.g. with low bit 1, 6 becomes 8 and -6 becomes
                            // -8.
                            nextVersion[r]+=nextVersion[r] > 0 ? 1 << variableLength.variableLength
                                : -(1 << variableLength.variableLength);
                        }
                    }
                }

                // This block used up one block of the run.
                handlerInstance--;

                return true;
            }

            //AC successive approximation
            while(position <= variableLength.filterID)
            {
                // Each symbol packs a zero run and a value bit length, or marks ZRL or an EOB run.
                tensorLength=QuotePartition(containerCache);

                if(tensorLength==9999)
                {
                    return false;
                }

                // ZRL skips 16 zero coefficients. Non-zero ones met on the way do not count, but
                // each gets a correction bit.
                if(tensorLength==0xF0)
                {
                    //ZRL: advance past 16 zero coefficients
                    n=0;

                    while(n < 16)
                    {
                        // The modulo keeps the table index within 0..63.
                        r=nodeEnabled[position++ % nodeEnabled.Length];

                        if(nextVersion[r]==0)
                        {
                            n++;
                        }
                        else
                        {
                            coefficient=CleanTemplate();

                            //AC correction bit
                            if(coefficient==-1)
                            {
                                return false;
                            }

                            if(coefficient!=0)
                            {
                                nextVersion[r]+=nextVersion[r] > 0 ? 1 << variableLength.variableLength
                                    : -(1 << variableLength.variableLength);
                            }
                        }
                    }
                }
                else if((tensorLength & 0x0F)==0)
                {
                    //EOB run
                    r=tensorLength >> 4;

                    //get run length
                    handlerInstance=0;

                    // EOB run: the symbol's high nibble r gives the number of extra bits, and the
                    // run is (1 << r) plus those bits. E.g. r = 2 with bits 01 gives 4 + 1 = 5
                    // blocks, this one included.
                    for(n=0;n<r;n++)
                    {
                        coefficient=CleanTemplate();

                        if(coefficient==-1)
                        {
                            return false;
                        }

                        handlerInstance=(handlerInstance << 1) | coefficient;
                    }

                    handlerInstance+=1 << r;

                    //refine nonzero coefficients
                    while(position <= variableLength.filterID)
                    {
                        // The rest of this block's band is only refined.
                        r=nodeEnabled[position++];

                        if(nextVersion[r]!=0)
                        {
                            //AC correction bit
                            coefficient=CleanTemplate();

                            if(coefficient==-1)
                            {
                                return false;
                            }

                            if(coefficient!=0)
                            {
                                nextVersion[r]+=nextVersion[r] > 0 ? 1 << variableLength.variableLength
                                    : -(1 << variableLength.variableLength);
                            }
                        }
                    }

                    // This block is one of the run, so the count of blocks still to skip drops by
                    // one.
                    handlerInstance--;

                    break;
                }
                else
                {
                    //zero run + coefficient
                    n=(tensorLength >> 4) & 0x0F;
                    // Zero run plus one new coefficient whose value length is the low nibble.
                    tensorLength&=0x0F;

                    tensor=BatchBuildAspect(tensorLength);

                    if(tensor==9999)
                    {
                        return false;
                    }

                    // n counts zero positions to pass, including the one that receives the new
                    // value; e.g. run 2 gives n = 3.
                    n+=1;

                    r=nodeEnabled[position++ % nodeEnabled.Length];

                    // Non-zero coefficients on the way get correction bits and do not count toward
                    // the run; the loop stops at the n-th zero position.
                    for(;;)
                    {
                        while(nextVersion[r]!=0)
                        {
                            coefficient=CleanTemplate();

                            //AC correction bit
                            if(coefficient==-1)
                            {
                                return false;
                            }

                            if(coefficient!=0)
                            {
                                nextVersion[r]+=nextVersion[r] > 0 ? 1 << variableLength.variableLength
                                    : -(1 << variableLength.variableLength);
                            }

                            r=nodeEnabled[position++ % nodeEnabled.Length];
                        }

                        if(--n==0)
                        {
                            break;
                        }

                        //advance past zero coefficients until the run ends
                        r=nodeEnabled[position++ % nodeEnabled.Length];
                    }

                    // The new coefficient goes into that zero position, scaled by the low bit.
                    nextVersion[r]=tensor << variableLength.variableLength;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns the whole-image coefficient buffers into samples. For every MCU and every block of
        /// every component it gathers coefficients in PrintQueue's layout and runs Test
        /// (dequantize, IDCT, level shift, clamp). It writes the block back upsampled over its
        /// pixel region, then colour-converts that MCU in place.
        /// </summary>
        private void CloseDockingPane()
        {
            int[] blockCoefficients=new int[64];

            //output block
            int[] outputBlock=new int[64];

            short[] quantizationTable;

            int luma;
            int cb;
            int cr;
            int red;
            int green;
            int blue;

            //MCU reconstruction
            int offsetVertical=0;
            int offsetHorizontal;

            // Covers the padded area MCU by MCU.
            while(offsetVertical < filterID)
            {
                offsetHorizontal=0;

                while(offsetHorizontal < addressMap)
                {
                    int k;
                    int l;
                    int m;
                    int n;
                    int o;
                    int q;
                    int r;
                    int t;
                    int u;

                    int horizontalValue;
                    int verticalValue;
                    int horizontalScaleValue;
                    int verticalScaleValue;
                    int horizontalScaleValueWidth;
                    int verticalScaleValueWidth;

                    int outputPosition;
                    int position2;
                    int position3;

                    int[] componentBuffer;
                    int[] lumaBuffer;
                    int[] cbBuffer;
                    int[] crBuffer;

                    //each scan component
                    for(u=0;u<childCategory;u++)
                    {
                        //sample scaling factors
                        quantizationTable=containerHandle[childSession[u].nextVersion];
                        
                        horizontalValue=childSession[u].containerCache;
                        verticalValue=childSession[u].filterInitialized;
                        // Same block geometry as PrintLine: pixels per block and repetition per
                        // axis.
                        horizontalScaleValue=filterInitialized / horizontalValue;
                        verticalScaleValue=nextVersion / verticalValue;

                        horizontalScaleValueWidth=horizontalScaleValue >> 3;
                        verticalScaleValueWidth=verticalScaleValue >> 3;

                        l=0;

                        while(l < nextVersion)
                        {
                            k=0;

                            while(k < filterInitialized)
                            {
                                // Gathers the eight coefficient rows, verticalScaleValueWidth
                                // pixel rows apart.
                                componentBuffer=rootVersion[u];

                                outputPosition=(offsetVertical + l) *
                                    addressMap + offsetHorizontal + k;

                                n=0;
                                t=0;

                                while(n < 8)
                                {
                                    blockCoefficients[t]=
                                       componentBuffer[outputPosition];

                                    blockCoefficients[t + 1]=
                                        componentBuffer[outputPosition + 1];

                                    blockCoefficients[t + 2]=
                                        componentBuffer[outputPosition + 2];

                                    blockCoefficients[t + 3]=
                                        componentBuffer[outputPosition + 3];

                                    blockCoefficients[t + 4]=
                                        componentBuffer[outputPosition + 4];

                                    blockCoefficients[t + 5]=
                                        componentBuffer[outputPosition + 5];

                                    blockCoefficients[t + 6]=
                                        componentBuffer[outputPosition + 6];

                                    blockCoefficients[t + 7]=
                                        componentBuffer[outputPosition + 7];

                                    outputPosition+=addressMap * verticalScaleValueWidth;
                                    n++;
                                    t+=8;
                                }

                                //IDCT
                                this.Test(quantizationTable, blockCoefficients, outputBlock);

                                // Samples overwrite the block's own region only after its
                                // coefficients were copied out; other blocks' coefficients lie in
                                // other regions.
                                componentBuffer=rootVersion[u];

                                outputPosition=(offsetVertical + l) *
                                    addressMap + offsetHorizontal + k;

                                //put block
                                if(horizontalScaleValueWidth==1 && verticalScaleValueWidth==1)
                                {
                                    n=0;
                                    t=0;

                                    while(n < 8)
                                    {
                                        // The & 255 keeps the low 8 bits; Test already limits
                                        // outputs to 0..255 through the clamp table.
                                        componentBuffer[outputPosition]=outputBlock[t] & 255;
                                        componentBuffer[outputPosition + 1]=outputBlock[t + 1] & 255;
                                        componentBuffer[outputPosition + 2]=outputBlock[t + 2] & 255;
                                        componentBuffer[outputPosition + 3]=outputBlock[t + 3] & 255;
                                        componentBuffer[outputPosition + 4]=outputBlock[t + 4] & 255;
                                        componentBuffer[outputPosition + 5]=outputBlock[t + 5] & 255;
                                        componentBuffer[outputPosition + 6]=outputBlock[t + 6] & 255;
                                        componentBuffer[outputPosition + 7]=outputBlock[t + 7] & 255;

                                        outputPosition+=addressMap;

                                        n++;
                                        t+=8;
                                    }
                                }
                                else if(horizontalScaleValueWidth==2 && verticalScaleValueWidth==2)
                                {
                                    // position2 points at the second pixel row of each repeated
                                    // pair.
                                    position2=outputPosition + addressMap;

                                    n=0;
                                    t=0;

                                    while(n < 16)
                                    {
                                        componentBuffer[outputPosition]=
                                        componentBuffer[outputPosition + 1]=
                                        componentBuffer[position2]=
                                        componentBuffer[position2 + 1]=outputBlock[t] & 255;
                                        
                                        componentBuffer[outputPosition + 2]=
                                        componentBuffer[outputPosition + 3]=
                                        componentBuffer[position2 + 2]=
                                        componentBuffer[position2 + 3]=outputBlock[t + 1] & 255;

                                        componentBuffer[outputPosition + 4]=
                                        componentBuffer[outputPosition + 5]=
                                        componentBuffer[position2 + 4]=
                                        componentBuffer[position2 + 5]=outputBlock[t + 2] & 255;

                                        componentBuffer[outputPosition + 6]=
                                        componentBuffer[outputPosition + 7]=
                                        componentBuffer[position2 + 6]=
                                        componentBuffer[position2 + 7]=outputBlock[t + 3] & 255;

                                        componentBuffer[outputPosition + 8]=
                                        componentBuffer[outputPosition + 9]=
                                        componentBuffer[position2 + 8]=
                                        componentBuffer[position2 + 9]=outputBlock[t + 4] & 255;

                                        componentBuffer[outputPosition + 10]=
                                        componentBuffer[outputPosition + 11]=
                                        componentBuffer[position2 + 10]=
                                        componentBuffer[position2 + 11]=outputBlock[t + 5] & 255;

                                        componentBuffer[outputPosition + 12]=
                                        componentBuffer[outputPosition + 13]=
                                        componentBuffer[position2 + 12]=
                                        componentBuffer[position2 + 13]=outputBlock[t + 6] & 255;

                                        componentBuffer[outputPosition + 14]=
                                        componentBuffer[outputPosition + 15]=
                                        componentBuffer[position2 + 14]=
                                        componentBuffer[position2 + 15]=outputBlock[t + 7] & 255;

                                        // Two pixel rows are written per sample row.
                                        outputPosition+=addressMap << 1;
                                        position2+=addressMap << 1;

                                        n+=2;
                                        t+=8;
                                    }
                                }
                                else
                                {
                                    t=0;
                                    n=0;

                                    while(n < 8)
                                    {
                                        m=0;
                                        o=0;

                                        while(m < 8)
                                        {
                                            // General repetition: each sample fills a
                                            // verticalScaleValueWidth by horizontalScaleValueWidth
                                            // rectangle.
                                            position3=outputPosition + o;

                                            for(r=0;r<verticalScaleValueWidth;r++)
                                            {
                                                for(q=0;q<horizontalScaleValueWidth;q++)
                                                {
                                                    componentBuffer[position3 + q]=outputBlock[t] & 255;
                                                }

                                                position3+=addressMap;
                                            }

                                            t++;
                                            m++;
                                            o+=horizontalScaleValueWidth;
                                        }

                                        outputPosition+=addressMap * verticalScaleValueWidth;

                                        n++;
                                    }
                                }

                                // Next block column within the MCU, in pixel units.
                                k+=horizontalScaleValue;
                            }

                            l+=verticalScaleValue;
                        }
                    }

                    // Colour conversion per MCU after all its blocks are placed, with the same
                    // equations and clamping as PrintLine.
                    if(this.idCache!=0)
                    {
                        switch(childCategory)
                        {
                            case 3:

                                // Three separate offsets index the three component buffers; they
                                // start equal and advance together.
                                for(l=0;l<nextVersion;l++)
                                {
                                    lumaBuffer=rootVersion[0];
                                    outputPosition=(offsetVertical + l) * addressMap + offsetHorizontal;

                                    cbBuffer=rootVersion[1];
                                    position2=(offsetVertical + l) * addressMap + offsetHorizontal;

                                    crBuffer=rootVersion[2];
                                    position3=(offsetVertical + l) * addressMap + offsetHorizontal;

                                    for(k=0;k<filterInitialized;k++)
                                    {
                                        luma=lumaBuffer[outputPosition];
                                        // Chroma is centred by subtracting 128.
                                        cb=cbBuffer[position2] - (generatorDisposed >> 1);
                                        cr=crBuffer[position3] - (generatorDisposed >> 1);

                                        red=(luma << 16) +
                                           nameDisposed * cr + 32768 >> 16;

                                        lumaBuffer[outputPosition++]=
                                            managerMap[generatorDisposed + red];

                                        green=(luma << 16) +
                                           generatorPosition * cb +
                                           rootPath * cr + 32768 >> 16;

                                        cbBuffer[position2++]=
                                            managerMap[generatorDisposed + green];

                                        blue=(luma << 16) +
                                           valuesCollection * cb + 32768 >> 16;

                                        crBuffer[position3++]=
                                            managerMap[generatorDisposed + blue];
                                    }
                                }

                                break;

                            case 4:

                                for(l=0;l<nextVersion;l++)
                                {
                                    lumaBuffer=rootVersion[0];
                                    outputPosition=(offsetVertical + l) * addressMap + offsetHorizontal;

                                    cbBuffer=rootVersion[1];
                                    position2=(offsetVertical + l) * addressMap + offsetHorizontal;

                                    crBuffer=rootVersion[2];
                                    position3=(offsetVertical + l) * addressMap + offsetHorizontal;

                                    for(k=0;k<filterInitialized;k++)
                                    {
                                        luma=lumaBuffer[outputPosition];
                                        cb=cbBuffer[position2] - (generatorDisposed >> 1);
                                        cr=crBuffer[position3] - (generatorDisposed >> 1);

                                        red=(luma << 16) +
                                           nameDisposed * cr + 32768 >> 16;

                                        // Four-component images store 255 minus each clamped value
                                        // in the first three buffers.
                                        lumaBuffer[outputPosition++]=
                                            generatorDisposed - 1 - managerMap[generatorDisposed + red];

                                        green=(luma << 16) +
                                           generatorPosition * cb +
                                           rootPath * cr + 32768 >> 16;

                                        cbBuffer[position2++]=
                                            generatorDisposed - 1 - managerMap[generatorDisposed + green];

                                        blue=(luma << 16) +
                                           valuesCollection * cb + 32768 >> 16;

                                        crBuffer[position3++]=
                                            generatorDisposed - 1 - managerMap[generatorDisposed + blue];
                                    }
                                }

                                break;

                            default:
                                break;
                        }
                    }

                    offsetHorizontal+=filterInitialized;
                }

                offsetVertical+=nextVersion;
            }
        }

        /// <summary>
        /// Dequantizes a 64-coefficient block in place with table uriCollection, then runs a
        /// separable integer IDCT over rows, then columns. It writes level-shifted, clamped samples
        /// to filterInitialized. Both arrays are in natural order, since quantization tables are
        /// stored de-zigzagged.
        /// </summary>
        private void Test(
            short[] uriCollection,
            int[] containerCache,
            int[] filterInitialized)
        {
            int j;
            int i;
            int l;
            int k;
            int n;
            int o;
            int p;
            int q;
            int m;
            int r;

            //dequantize
            for(int i1=0;i1<64;i1++)
            {
                // The coefficient array is overwritten; both callers pass a scratch copy.
                containerCache[i1] *= uriCollection[i1];
            }

            //rows
            for(i=0;i<64;i+=8)
            {
                //sparse block?
                if(containerCache[i + 1]==0 && containerCache[i + 2]==0 &&
                   containerCache[i + 3]==0 && containerCache[i + 4]==0 &&
                   containerCache[i + 5]==0 && containerCache[i + 6]==0 &&
                   containerCache[i + 7]==0)
                {
                    // With all seven AC terms of the row zero the row's result is constant, so one
                    // scaled value fills it; +512 rounds the 10-bit shift.
                    r=timerHeader * containerCache[i] + 512 >> 10;

                    containerCache[i]=r;
                    containerCache[i + 1]=r;
                    containerCache[i + 2]=r;
                    containerCache[i + 3]=r;
                    containerCache[i + 4]=r;
                    containerCache[i + 5]=r;
                    containerCache[i + 6]=r;
                    containerCache[i + 7]=r;

                    continue;
                }

                // The row pass keeps 8 fractional bits, rounding with +128.
                j=timerHeader * containerCache[i] + 128 >> 8;
                k=timerHeader * containerCache[i + 4] + 128 >> 8;
                l=containerCache[i + 2];
                p=containerCache[i + 6];

                m=parentUrl *
                    (containerCache[i + 1] - containerCache[i + 7]) + 128 >> 8;

                n=parentUrl *
                    (containerCache[i + 1] + containerCache[i + 7]) + 128 >> 8;

                // Terms 3 and 5 are shifted left by 4 instead of multiplied.
                o=containerCache[i + 3] << 4;
                q=containerCache[i + 5] << 4;

                //first stage
                r=j - k + 1 >> 1;
                // Butterflies halve with rounding: (a + b + 1) >> 1.
                j=j + k + 1 >> 1;
                k=r;

                r=l * categoryCount + p * parentValues + 128 >> 8;

                l=l * parentValues - p*
                    categoryCount + 128 >> 8;

                p=r;

                r=m - q + 1 >> 1;
                m=m + q + 1 >> 1;
                q=r;

                r=n + o + 1 >> 1;
                o=n - o + 1 >> 1;
                n=r;

                //second stage
                r=j - p + 1 >> 1;
                j=j + p + 1 >> 1;
                p=r;

                r=k - l + 1 >> 1;
                k=k + l + 1 >> 1;
                l=r;

                // Rotations use 12 fractional bits with +2048 rounding.
                r=m * userDataCount + n * wrapper + 2048 >> 12;

                m=m * wrapper - n * userDataCount + 2048 >> 12;

                n=r;

                r=o * activeId + q * messageSet + 2048 >> 12;

                o=o * messageSet - q * activeId + 2048 >> 12;

                q=r;

                // Results combine symmetrically: sums to the front positions, differences to the
                // mirrored ones.
                containerCache[i]=j + n;
                containerCache[i + 7]=j - n;
                containerCache[i + 1]=k + q;
                containerCache[i + 6]=k - q;
                containerCache[i + 2]=l + o;
                containerCache[i + 5]=l - o;
                containerCache[i + 3]=p + m;
                containerCache[i + 4]=p - m;
            }

            //columns
            for(i=0;i<8;i++)
            {
                //sparse block?
                if(containerCache[i + 8]==0 && containerCache[i + 16]==0 &&
                   containerCache[i + 24]==0 && containerCache[i + 32]==0 &&
                   containerCache[i + 40]==0 && containerCache[i + 48]==0 &&
                   containerCache[i + 56]==0)
                {
                    // Column shortcut for an all-zero column apart from the first entry, with a
                    // 14-bit shift.
                    r=timerHeader * containerCache[i] + 8192 >> 14;

                    containerCache[i]=r;
                    containerCache[i + 8]=r;
                    containerCache[i + 16]=r;
                    containerCache[i + 24]=r;
                    containerCache[i + 32]=r;
                    containerCache[i + 40]=r;
                    containerCache[i + 48]=r;
                    containerCache[i + 56]=r;

                    continue;
                }

                // The column pass keeps 12 fractional bits; terms 3 and 5 enter unscaled here.
                j=timerHeader * containerCache[i] + 2048 >> 12;
                k=timerHeader * containerCache[i + 32] + 2048 >> 12;
                l=containerCache[i + 16];
                p=containerCache[i + 48];

                m=parentUrl *
                    (containerCache[i + 8] - containerCache[i + 56]) + 2048 >> 12;

                n=parentUrl *
                    (containerCache[i + 8] + containerCache[i + 56]) + 2048 >> 12;

                o=containerCache[i + 24];
                q=containerCache[i + 40];

                r=j - k + 1 >> 1;
                j=j + k + 1 >> 1;
                k=r;

                r=l * categoryCount + p * parentValues + 2048 >> 12;

                l=l * parentValues - p*
                    categoryCount + 2048 >> 12;

                p=r;

                r=m - q + 1 >> 1;
                m=m + q + 1 >> 1;
                q=r;

                r=n + o + 1 >> 1;
                o=n - o + 1 >> 1;

                n=r;
                r=j - p + 1 >> 1;
                j=j + p + 1 >> 1;
                p=r;

                r=k - l + 1 >> 1;
                k=k + l + 1 >> 1;
                l=r;

                r=m * userDataCount + n * wrapper + 2048 >> 12;

                m=m * wrapper - n * userDataCount + 2048 >> 12;

                n=r;
                r=o * activeId + q * messageSet + 2048 >> 12;

                o=o * messageSet - q * activeId + 2048 >> 12;

                q=r;

                containerCache[i]=j + n;
                containerCache[i + 56]=j - n;
                containerCache[i + 8]=k + q;
                containerCache[i + 48]=k - q;
                containerCache[i + 16]=l + o;
                containerCache[i + 40]=l - o;
                containerCache[i + 24]=p + m;
                containerCache[i + 32]=p - m;
            }

            //range limit
            for(i=0;i<64;i++)
            {
                // Divides by 16 with rounding (+8), then adds the 128 level shift and the 256
                // table offset; e.g. a value of 0 reads entry 384, which holds 128.
                r=(generatorDisposed + 128) + (containerCache[i] + 8 >> 4);

                // An index outside the table leaves that output entry unchanged.
                if(r>=0 && r<managerMap.Length)
                {
                    filterInitialized[i]=managerMap[r];
                }
            }
        }

        /// <summary>
        /// Decodes one Huffman symbol by reading bits one at a time. For each code length 1 to 16
        /// it checks whether the code falls in that length's range of canonical codes. Returns 9999
        /// when bits run out or no length matches.
        /// </summary>
        private int QuotePartition(
            NodeList uriCollection)
        {
            short code=0;
            int bits;
            int l=0;

            do
            {
                //next bit
                if((bits=CleanTemplate())==-1)
                {
                    return 9999;
                }

                // Codes are built most significant bit first.
                code=(short)((code << 1) | bits);

                l++;

                //code of this length?
                if(code >= uriCollection.containerCache[l] &&
                   (code - uriCollection.containerCache[l]) < uriCollection.filterInitialized[l])
                {
                    // The offset within this length's codes plus the length's first symbol index
                    // gives the position in the value list.
                    code-=uriCollection.containerCache[l];
                    return uriCollection.nextVersion[uriCollection.uriCollection[l] + code];
                }
            }
            while(l < 16);

            // Sixteen bits without a match is a failure.
            return 9999;
        }

        /// <summary>
        /// Reads uriCollection bits as an unsigned number and maps it onto the signed range used
        /// for that bit length; returns 9999 if the bit reader fails.
        /// </summary>
        private int BatchBuildAspect(
            int uriCollection)
        {
            int sstart=0;
            int bits;

            {
                int l1;

                for(l1=0;l1<uriCollection;l1++)
                {
                    if((bits=CleanTemplate())==-1)
                    {
                        return 9999;
                    }

                    sstart=(sstart << 1) | bits;
                }
            }

            //extend sign
            if(sstart < (1 << (uriCollection - 1)))
            {
                // Values below half the range are negative: 3 bits 010 = 2 gives 2 - 7 = -5, while
                // 110 = 6 stays 6. With 0 bits the result is 0, since C# masks the shift count and
                // 1 << -1 is int.MinValue.
                sstart-=((1 << uriCollection) - 1);
            }

            return sstart;
        }

        /// <summary>
        /// Returns the next entropy-coded bit, most significant first, or -1 at end of stream or
        /// when a marker interrupts the data.
        /// </summary>
        private int CleanTemplate()
        {
            int bufferValue;

            // A new byte is fetched only after all 8 bits of the previous one are used.
            if(namePosition==0)
            {
                //refill bit buffer
                if((bufferValue=FormatTextFile())==-1)
                {
                    return -1;
                }

                //verify marker
                if(bufferValue==0xFF)
                {
                    int nextValue;

                    // Fill bytes 0xFF are skipped.
                    do
                    {
                        nextValue=FormatTextFile();
                    } while(nextValue==0xFF);

                    // A following 0 means the 0xFF was a stuffed data byte; anything else is a
                    // marker and stops this reader.
                    if(nextValue!=0)
                    {
                        return -1;
                    }
                }

                // In the stuffed case the 0xFF itself is kept as data.
                dataCache=bufferValue;
                namePosition=8;
            }

            //bit
            bufferValue=(dataCache >> (namePosition - 1)) & 1;
            // Counts down from 8 to 0 as bits are taken.
            namePosition--;

            return bufferValue;
        }

        /// <summary>
        /// Parses marker segments until a scan header has been read, then returns true. Returns
        /// false at end of stream, end of image, a segment that fails to parse, or an unhandled
        /// marker below 0xE0 such as other frame types. CopyBookmark calls it first and again after
        /// each scan in the whole-image path.
        /// </summary>
        internal bool ClearSolution()
        {
            bool culled;
            int marker;
            int l;

            marker=0;
            culled=false;

            // Each pass reads one marker and its segment; only a scan header ends the loop with
            // success.
            while(!culled)
            {
                //next marker
                marker=SaveStore();

                switch(marker)
                {
                    //end of stream
                    case -1:
                        // SaveStore returns -1 when the stream ends before a marker.
                        return false;

                    //frame
                    case 0xC0:

                    // 0xC0 and 0xC1 share the sequential frame parser.
                    case 0xC1:

                        //huffman-coded, sequential DCT
                        if(!HideDatabase())
                        {
                            return false;
                        }

                        continue;

                    case 0xC2:

                        //huffman-coded, progressive DCT
                        if(!OrderComponent())
                        {
                            return false;
                        }

                        continue;

                    case 0xC4:

                        //huffman tables
                        if(!BuildOutline())
                        {
                            return false;
                        }

                        continue;

                    case 0xD8:

                        //start of image
                        continue;

                    //end of image
                    case 0xD9:
                        // End of image means no further scan follows.
                        return false;

                    //scan header
                    case 0xDA:

                        if(!DisableOutline())
                        {
                            return false;
                        }

                        // Stops after the scan header; the entropy data that follows is read by
                        // the caller.
                        culled=true;
                        continue;

                    case 0xDB:

                        //quantization table

                        if(!RebuildControl())
                        {
                            return false;
                        }

                        continue;

                    //restart interval
                    case 0xDD:

                        if(!GeneratePane())
                        {
                            return false;
                        }

                        continue;

                    //app0
                    case 0xE0:

                        if(!EditAssembly())
                        {
                            return false;
                        }

                        continue;

                    //app14
                    case 0xEE:

                        if(!DetachImage())
                        {
                            return false;
                        }

                        continue;

                    //app1
                    case 0xE1:

                        OpenAddin();

                        continue;
                }

                // Other markers from 0xE0 up are skipped by their length, which includes its own
                // two bytes.
                if(marker >= 0xE0)
                {
                    //skip payload
                    l=FreeDatabase() - 2;

                    for(int i=0;i<l;i++)
                    {
                        FormatTextFile();
                    }
                }
                else
                {
                    // Markers below 0xE0 that have no case end parsing with failure.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads a sequential frame header: precision, height, width, component count and
        /// per-component parameters, and marks the frame non-progressive. Only 8-bit precision and
        /// 1 to 4 components are accepted.
        /// </summary>
        private bool HideDatabase()
        {
            //length
            FreeDatabase();

            int l;
            int j;
            int h;

            // Sample precision in bits, checked after the component count.
            h=FormatTextFile();

            handlerID=FreeDatabase();
            previousFont=FreeDatabase();
            childCategory=FormatTextFile();

            // A rejected count is reset to 0 so loops over components do nothing.
            if(childCategory <= 0 || childCategory > 4)
            {
                childCategory=0;
                return false;
            }

            if(h!=8)
            {
                return false;
            }

            // FreeDatabase returns -1 at end of stream, which fails these checks. A height of 0
            // passes and can be replaced through CopyBookmark.
            if(previousFont <= 0 || handlerID < 0)
            {
                return false;
            }

            //scale/placement parameters
            for(l=0;l<childCategory;l++)
            {
                // Fresh descriptors, so DC predictors start at 0.
                childSession[l]=new DatabaseOptions();

                childSession[l].uriCollection=FormatTextFile();
                j=FormatTextFile();
                // Sampling factors are packed horizontal in the high nibble, vertical in the low
                // nibble.
                childSession[l].containerCache=(j >> 4) & 0x0F;
                childSession[l].filterInitialized=j & 0x0F;
                childSession[l].nextVersion=FormatTextFile();

                if(!HasValidComponent(childSession[l]))
                {
                    return false;
                }
            }

            // Marks the frame sequential, which keeps the scanline path open when the first scan
            // is interleaved.
            uriCollection=false;

            return true;
        }

        /// <summary>
        /// Reads a progressive frame header with the same layout and checks as HideDatabase, then
        /// marks the frame progressive so CopyBookmark takes the whole-image path.
        /// </summary>
        private bool OrderComponent()
        {
            //length
            FreeDatabase();
            
            //Sof2
            int h=FormatTextFile();

            handlerID=FreeDatabase();
            previousFont=FreeDatabase();
            childCategory=FormatTextFile();

            if(childCategory <= 0 || childCategory > 4)
            {
                childCategory=0;
                return false;
            }

            if(h!=8)
            {
                return false;
            }

            if(previousFont <= 0 || handlerID < 0)
            {
                return false;
            }

            int l;
            int b;

            for(l=0;l<childCategory;l++)
            {
                childSession[l]=new DatabaseOptions();

                childSession[l].uriCollection=FormatTextFile();
                b=FormatTextFile();
                childSession[l].containerCache=(b >> 4) & 0x0F;
                childSession[l].filterInitialized=b & 0x0F;
                childSession[l].nextVersion=FormatTextFile();

                if(!HasValidComponent(childSession[l]))
                {
                    return false;
                }
            }

            // Progressive frames always go through rootVersion.
            uriCollection=true;

            return true;
        }

        /// <summary>
        /// Accepts a component whose quantization table index is 0..3. With more than one
        /// component, each sampling factor must also be 1..4, which keeps the MCU height within
        /// dataToken's 32 rows.
        /// </summary>
        private bool HasValidComponent(DatabaseOptions options)
        {
            if(options.nextVersion < 0 || options.nextVersion >= containerHandle.Length)
            {
                return false;
            }

            // Single-component frames skip the factor check because CopyBookmark forces both
            // factors to 1.
            if(childCategory == 1)
            {
                return true;
            }

            return options.containerCache >= 1 && options.containerCache <= 4 &&
                   options.filterInitialized >= 1 && options.filterInitialized <= 4;
        }

        /// <summary>
        /// Reads a scan header into variableLength: participating components with their Huffman
        /// table ids, spectral start and end, and successive-approximation bits. Returns false on a
        /// length mismatch, an unknown component id or an out-of-range value.
        /// </summary>
        private bool DisableOutline()
        {
            // Segment length minus its own two bytes.
            int payload=FreeDatabase() - 2;
            int b;
            int tt;
            int s;

            variableLength.containerCache=FormatTextFile();

            if(variableLength.containerCache <= 0 || variableLength.containerCache > 4 ||
               variableLength.containerCache > childCategory)
            {
                variableLength.containerCache=0;
                return false;
            }

            // For Ns components the rest must be 2 * Ns + 3 bytes; e.g. 3 components, length 12,
            // payload 10, minus 1 for the count gives 9.
            payload-=1;

            if(payload!=(2 * variableLength.containerCache + 3))
            {
                return false;
            }

            //check for scan interleaving
            containerCache=(variableLength.containerCache == childCategory);

            int i;

            for(i=0;i<childCategory;i++)
            {
                variableLength.uriCollection[i]=false;
            }

            for(s=0;s<variableLength.containerCache;s++)
            {
                tt=FormatTextFile();

                // Components usually appear in frame order, so the s-th frame component is tried
                // before searching all of them.
                if(tt==childSession[s].uriCollection)
                {
                    i=s;
                }
                else
                {
                    for(i=0;i<childCategory;i++)
                    {
                        if(tt==childSession[i].uriCollection)
                        {
                            break;
                        }
                    }

                    if(i==childCategory)
                    {
                        return false;
                    }
                }

                // Flags and table ids are indexed by frame component position, not by position
                // within the scan.
                variableLength.uriCollection[i]=true;

                b=FormatTextFile();
                variableLength.filterInitialized[i]=(b >> 4) & 0x0F;
                variableLength.nextVersion[i]=b & 0x0F;

                // Table ids must fall within the four table slots.
                if(variableLength.filterInitialized[i] >= lineID.Length ||
                   variableLength.nextVersion[i] >= nextPropStore.Length)
                {
                    return false;
                }
            }

            variableLength.addressMap=FormatTextFile();
            variableLength.filterID=FormatTextFile();

            // Spectral positions must index the 64-entry zig-zag table.
            if(variableLength.addressMap < 0 || variableLength.addressMap >= nodeEnabled.Length ||
               variableLength.filterID < 0 || variableLength.filterID >= nodeEnabled.Length)
            {
                return false;
            }

            // High nibble is the approximation's high bit, low nibble the low bit used as a shift
            // in LoadDirectory.
            b=FormatTextFile();
            variableLength.childSession=(b >> 4) & 0x0F;
            variableLength.variableLength=b & 0x0F;

            return true;
        }

        /// <summary>
        /// Reads one or more quantization tables from a DQT segment into containerHandle, stored in
        /// natural order through the zig-zag table.
        /// </summary>
        private bool RebuildControl()
        {
            int payload=FreeDatabase() - 2;

            while(payload > 0)
            {
                int l;
                int tt;

                //quantization table parameters
                tt=FormatTextFile();

                // Precision nibble 0 means 8-bit entries and 1 means 16-bit; the table id must be
                // 0..3.
                l=(tt >> 4) & 0x0F;
                tt&=0x0F;

                if(l > 1 || tt >= 4)
                {
                    return false;
                }

                // The count grows only when tables arrive in ascending id order.
                if(tt==queryInstance)
                {
                    queryInstance=tt + 1;
                }

                for(int i=0;i<64;i++)
                {
                    if(l!=0)
                    {
                        containerHandle[tt][nodeEnabled[i]]=
                            (short)FreeDatabase();
                    }
                    else
                    {
                        containerHandle[tt][nodeEnabled[i]]=
                            (short)FormatTextFile();
                    }
                }

                // Each table takes 1 parameter byte plus 64 or 128 value bytes.
                if(l!=0)
                {
                    payload-=129;
                }
                else
                {
                    payload-=65;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads Huffman tables from a DHT segment. For each code length 1..16 it builds the first
        /// canonical code, the number of codes and the index of the first symbol, then reads the
        /// symbol values.
        /// </summary>
        private bool BuildOutline()
        {
            NodeList nodeList;
            int payload=FreeDatabase() - 2;

            while(payload > 0)
            {
                // Each table starts with a class and id byte.
                int ht=FormatTextFile();

                payload--;

                //table id
                if((ht & 0x0F) >= 4)
                {
                    return false;
                }

                //ac or dc
                if((ht & 0x10)!=0)
                {
                    // Bit 0x10 selects an AC table, otherwise a DC table; the low nibble is the
                    // id.
                    ht &= 0x0F;

                    if(ht >= timerLength)
                    {
                        timerLength=ht + 1;
                    }

                    nodeList=nextPropStore[ht];
                }
                else
                {
                    ht&=0x0F;

                    if(ht >= versionCache)
                    {
                        versionCache=ht + 1;
                    }

                    nodeList=lineID[ht];
                }

                int l;

                int code=0;

                short sstart=0;

                for(l=1;l<=16;l++)
                {
                    //number of codewords with l bits
                    int extent=FormatTextFile();

                    // Worked example: counts 0, 1, 5 for lengths 1, 2, 3 give first codes 0, 0, 2
                    // and first indexes 0, 0, 1, so 3-bit codes 010 to 110 map to symbols 1 to 5.
                    nodeList.uriCollection[l]=code;
                    nodeList.containerCache[l]=sstart;
                    nodeList.filterInitialized[l]=(short)extent;

                    code+=extent;

                    //first code of next length
                    sstart=(short)((sstart + extent) << 1);
                }

                payload-=16;

                // The total code count must fit the symbol array before the values are read.
                if(code > nodeList.nextVersion.Length)
                {
                    return false;
                }

                //symbol values
                for(l=0;l<code;l++)
                {
                    nodeList.nextVersion[l]=FormatTextFile();
                }

                // One byte per symbol value has been consumed.
                payload-=code;
            }

            return true;
        }

        /// <summary>
        /// Reads a DRI segment, whose length must be 4, and sets the restart interval in MCUs.
        /// </summary>
        private bool GeneratePane()
        {
            if(FreeDatabase()!=4)
            {
                return false;
            }

            cancelInstance=FreeDatabase();

            return true;
        }

        /// <summary>
        /// Reads an APP0 segment and sets syncObjectHandle when it begins with the five bytes J, F,
        /// I, F and 0; the rest is skipped.
        /// </summary>
        private bool EditAssembly()
        {
            int i;
            int payload;

            char[] jfifBuffer=new char[5];

            //length
            payload=FreeDatabase();
            // The length counts its own two bytes.
            payload-=2;

            //check for jfif format
            if(payload >= (5))
            {
                for(i=0;i<5;i++)
                {
                    int b;

                    if((b=FormatTextFile())==-1)
                    {
                        return false;
                    }

                    jfifBuffer[i]=(char)b;
                }

                payload-=5;

                if(jfifBuffer[0]=='J' && jfifBuffer[1]=='F' &&
                    jfifBuffer[2]=='I' && jfifBuffer[3]=='F' &&
                    jfifBuffer[4]==0)
                {
                    syncObjectHandle=true;
                }
            }

            // Skips whatever remains of the segment, failing at end of stream.
            while(payload > 0)
            {
                if(this.FormatTextFile()==-1)
                {
                    return false;
                }

                payload--;
            }

            return true;
        }

        /// <summary>
        /// Reads an APP14 segment of at least 14 bytes. If its first 12 bytes contain the string
        /// from ComponentService.CheckConnection(67672), byte 11 becomes the colour transform
        /// setting; otherwise the setting returns to undecided. The rest is skipped.
        /// </summary>
        private bool DetachImage()
        {
            int payload;

            char[] adobeBuffer=new char[12];

            //length
            payload=FreeDatabase();

            if(payload < 14)
            {
                return false;
            }

            for(int i=0;i<12;i++)
            {
                int b;

                if((b=FormatTextFile())==-1)
                {
                    return false;
                }

                adobeBuffer[i]=(char)b;
            }

            //app14 parameters
            string adobeString=new string(adobeBuffer);

            // A value set here makes CopyBookmark keep it, since CopyBookmark only decides when
            // idCache is -1.
            idCache=(adobeString.IndexOf(ComponentService.CheckConnection(67672))!=-1 ? adobeBuffer[11] : -1);
            messageInitialized=true;

            // The count starts at 14 because the two length bytes and the 12 bytes already read
            // are part of payload.
            for(int i1=14;i1<payload;i1++)
            {
                if(this.FormatTextFile()==-1)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads an APP1 segment straight from the stream. If it starts with Exif and a zero 16-bit
        /// value, the rest goes to ConditionFactory. An entry keyed by OutlineSite.versionCache in
        /// its first CheckConnection element then sets rootVariable. Exceptions from that parsing
        /// are swallowed.
        /// </summary>
        private void OpenAddin()
        {
            byte[] buffer=new byte[64];

            // The length counts its own two bytes.
            int length=MivaFen.Services.PdfNumberReader.ReadUShort(rootId, buffer) - 2;
            byte[] data=new byte[length];

            // Reading the whole payload here consumes the segment, so ClearSolution continues at
            // the next marker.
            rootId.Read(data, 0, data.Length);
            System.IO.MemoryStream ms=new System.IO.MemoryStream(data);

            //read the exif identifier.
            ms.Read(buffer, 0, 4);

            if(buffer[0]!='E' || buffer[1]!='x' || buffer[2]!='i' || buffer[3]!='f')
            {
                return;
            }

            if(MivaFen.Services.PdfNumberReader.ReadUShort(ms, buffer)!=0)
            {
                return;
            }

            // Position in the memory stream just after the identifier and the zero value.
            long tiffHeaderPosition=ms.Position;

            try
            {
                ConditionFactory tiffReader=new ConditionFactory();
                tiffReader.SavePartition(ms,
                    tiffHeaderPosition, false, false);

                AssistantDesigner img=null;

                if(tiffReader.CheckConnection[0].RemoveReference.TryGetValue(OutlineSite.versionCache, out img))
                {
                    rootVariable=(int)img.NavigateAssembly;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the next marker and reports whether it is end of image (0xD9).
        /// </summary>
        private bool AttachLine()
        {
            int marker=SaveStore();

            if(marker!=0xD9)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scans forward for the next marker and returns its code, or -1 at end of stream. Bytes
        /// before a 0xFF are skipped, runs of 0xFF are fill, and 0xFF followed by 0 is stuffed
        /// data, so scanning continues.
        /// </summary>
        private int SaveStore()
        {
            int bufferValue;

            while(true)
            {
                // A -1 also enters the marker branch, where the next read returns -1 again and
                // ends the search.
                bufferValue=FormatTextFile();

                if(bufferValue!=0xFF && bufferValue!=-1)
                {
                    continue;
                }

                do
                {
                    bufferValue=FormatTextFile();
                } while(bufferValue==0xFF);

                if(bufferValue!=0)
                {
                    break;
                }
            }

            return bufferValue;
        }

        /// <summary>
        /// Reads a big-endian 16-bit value, e.g. bytes 0x01 0x2C give 300; returns -1 if either
        /// byte is missing.
        /// </summary>
        private int FreeDatabase()
        {
            int i;
            int j;

            if((i=FormatTextFile())==-1)
            {
                return -1;
            }

            if((j=FormatTextFile())==-1)
            {
                return -1;
            }

            return (i << 8) + j;
        }

        /// <summary>
        /// One byte 0..255 from the source stream, or -1 at its end; every other reader here builds
        /// on this.
        /// </summary>
        private int FormatTextFile()
        {
            return rootId.ReadByte();
        }
    }
}

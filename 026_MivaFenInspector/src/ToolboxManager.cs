/*
 * Holds an image as jagged rows of TPixel: either Byte rows with several elements per pixel, or
 * Int32 rows with one packed element per pixel. Each method branches on typeof(TPixel) and casts
 * TestOutline through Object to the matching array type. The main constructor chooses categorySet
 * and activeManager by pixel type, and it allocates rows only when no data array is given. The
 * other members fill, flatten alpha, crop, build a grey copy and write rows out. Int32 rows are
 * turned into bytes with Buffer.BlockCopy and byte-swapped per pixel before output, and both
 * stream writers record each row's stream position and byte size in the caller's arrays.
 */
using System;

namespace MivaFen.Inspector
{
    public class ToolboxManager<TPixel> : DiskSet<TPixel> where TPixel : struct
    {
        public ToolboxManager(int width, int height)
            : this(PaneManagerContextEditor.SaveLine(41105), PaneManagerContextEditor.SaveLine(41109), width, height)
        {

        }

        /// <summary>
        /// Origin and size all come from constants.
        /// </summary>
        public ToolboxManager() : this(PaneManagerContextEditor.SaveLine(41113), PaneManagerContextEditor.SaveLine(41117), PaneManagerContextEditor.SaveLine(41121), PaneManagerContextEditor.SaveLine(41125))
        {
        }
        /// <summary>
        /// Passing null data makes the main constructor allocate rows through BuildBitmap.
        /// </summary>
        internal ToolboxManager(int x, int y, int width, int height)
            : this(null, x, y, width, height)
        {

        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ToolboxManager(TPixel[][] dataArray, int x, int y, int width, 
            int height) : 
            base(dataArray, x, y, width, height)
        {
            // Byte and non-Byte images get different activeManager and categorySet values.
            // categorySet is the number of row elements per pixel, as ViewVector compares row
            // length with width times categorySet.
            if (typeof(TPixel) == typeof(byte))
            {
                activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(41129);
                categorySet = PaneManagerContextEditor.SaveLine(41133);
            }
            else
            {
                activeManager = (ImageResolver)PaneManagerContextEditor.SaveLine(41137);
                categorySet = PaneManagerContextEditor.SaveLine(41141);
            }

            // A supplied array is kept as given, and only a null array leads to allocation.
            if (dataArray == null)
            {
                BuildBitmap(x, y, width, height);
            }

            currentName = PaneManagerContextEditor.SaveLine(41145) != 0;
            addressAvailable = PaneManagerContextEditor.SaveLine(41149);

        }


        internal override void BuildBitmap(int x, int y, int width, int height)
        {
            base.BuildBitmap(x, y, width, height);
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void ResolveNetwork(Byte byte1, Byte byte2, Byte byte3, Byte byte4)
        {

            if (typeof(TPixel) == typeof(Byte))
            {
                // The cast through Object lets TPixel[][] be viewed as Byte[][]. The typeof check
                // above makes sure the as-cast gets a matching type.
                Byte[][] imageData = (Object)TestOutline as Byte[][];
                for (int index = PaneManagerContextEditor.SaveLine(40433); index < imageData.Length; index += PaneManagerContextEditor.SaveLine(40457))
                {
                    Byte[] imageLine = imageData[index];
                    for (int index2 = PaneManagerContextEditor.SaveLine(40437); index2 < imageLine.Length; index2 += PaneManagerContextEditor.SaveLine(40453))
                    {
                        imageLine[index2] = byte1;
                        imageLine[index2 + PaneManagerContextEditor.SaveLine(40441)] = byte2;
                        imageLine[index2 + PaneManagerContextEditor.SaveLine(40445)] = byte3;
                        imageLine[index2 + PaneManagerContextEditor.SaveLine(40449)] = byte4;
                    }
                }
            }
            else
            {
                // Int32 rows get the four bytes packed into one value, so each pixel takes a
                // single store. byte3 is added unshifted and lands in the lowest bits, while the
                // other three sit at the shifts shown.
                Int32 pvalue = (byte4 << PaneManagerContextEditor.SaveLine(40461)) + (byte1 << PaneManagerContextEditor.SaveLine(40465)) + (byte2 << PaneManagerContextEditor.SaveLine(40469)) + byte3;
                // Any TPixel other than Byte is read as Int32 rows, both here and in the other
                // methods.
                Int32[][] imageData = (Object)TestOutline as Int32[][];
                for (Int32 index = PaneManagerContextEditor.SaveLine(40473); index < imageData.Length; index += PaneManagerContextEditor.SaveLine(40485))
                {
                    Int32[] imageLine = imageData[index];
                    for (Int32 index2 = PaneManagerContextEditor.SaveLine(40477); index2 < imageLine.Length; index2 += PaneManagerContextEditor.SaveLine(40481))
                    {
                        imageLine[index2] = pvalue;
                    }
                }
            }
        }

        internal override void RemoveGroup()
        {

            if (typeof(TPixel) == typeof(Byte))
            {

                // Byte images are left unchanged when ExtractStub is false. Otherwise, only pixels
                // whose alpha is below a threshold are rewritten.
                if (ExtractStub)
                {
                    //if alpha channel is used then set pixels to white
                    Byte[][] imageData = (Object)TestOutline as Byte[][];
                    for (Int32 lineIndex = PaneManagerContextEditor.SaveLine(40489); lineIndex < imageData.Length; lineIndex += PaneManagerContextEditor.SaveLine(40573))
                    {
                        Byte[] imageLine = imageData[lineIndex];
                        for (Int32 imageIndex = PaneManagerContextEditor.SaveLine(40493); imageIndex < imageLine.Length; imageIndex += PaneManagerContextEditor.SaveLine(40569))
                        {
                            // Alpha is read at a fixed offset inside each pixel group, relative to
                            // the group's first byte.
                            Byte alpha = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40497)];
                            if (alpha < PaneManagerContextEditor.SaveLine(40501))
                            {
                                // One particular alpha value sets all four bytes to a single
                                // constant and skips the blend.
                                if (alpha == PaneManagerContextEditor.SaveLine(40505))
                                {
                                    imageLine[imageIndex] = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40509)] = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40513)] = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40517)] = (Byte)PaneManagerContextEditor.SaveLine(40521);
                                }
                                else
                                {                                   
                                    Byte red = imageLine[imageIndex], green = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40525)], blue = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40529)];
                                    // temp is a constant scaled by the complement of alpha. Each
                                    // channel then becomes (alpha*channel + temp) shifted right, a
                                    // fixed-point weighted mix of the pixel value and a fixed
                                    // level, so as alpha falls the fixed level dominates.
                                    Int32 temp = ((PaneManagerContextEditor.SaveLine(40533) - alpha) * PaneManagerContextEditor.SaveLine(40537));
                                    red = (Byte)((alpha * red + temp) >> PaneManagerContextEditor.SaveLine(40541));
                                    green = (Byte)((alpha * green + temp) >> PaneManagerContextEditor.SaveLine(40545));
                                    blue = (Byte)((alpha * blue + temp) >> PaneManagerContextEditor.SaveLine(40549));
                                    imageLine[imageIndex] = red;
                                    imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40553)] = green;
                                    imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40557)] = blue;
                                    // After blending, the alpha byte is overwritten with a
                                    // constant.
                                    imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40561)] = (Byte)PaneManagerContextEditor.SaveLine(40565);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                Int32[][] imageData = (Object)TestOutline as Int32[][];
                if (ExtractStub)
                {
                    for (Int32 lineIndex = PaneManagerContextEditor.SaveLine(40577); lineIndex < imageData.Length; lineIndex += PaneManagerContextEditor.SaveLine(40661))
                    {
                        Int32[] imageLine = imageData[lineIndex];
                        for (Int32 imageIndex = PaneManagerContextEditor.SaveLine(40581); imageIndex < imageLine.Length; imageIndex += PaneManagerContextEditor.SaveLine(40657))
                        {
                            // Channels are unpacked with shifts and masks. Alpha uses only a
                            // shift, and the Byte cast keeps the low eight bits of the shifted
                            // value.
                            Byte red = (Byte)((imageLine[imageIndex] >> PaneManagerContextEditor.SaveLine(40585)) & PaneManagerContextEditor.SaveLine(40589)), green = (Byte)((imageLine[imageIndex] >> PaneManagerContextEditor.SaveLine(40593)) & PaneManagerContextEditor.SaveLine(40597)), blue = (Byte)(imageLine[imageIndex] & PaneManagerContextEditor.SaveLine(40601)), alpha = (Byte)(imageLine[imageIndex] >> PaneManagerContextEditor.SaveLine(40605));
                            if (alpha < PaneManagerContextEditor.SaveLine(40609))
                            {
                                if (alpha == PaneManagerContextEditor.SaveLine(40613))
                                {
                                    // The special alpha value sets every channel and alpha to one
                                    // constant, which is then packed by the line below.
                                    red = green = blue = alpha = (Byte)PaneManagerContextEditor.SaveLine(40617);
                                }
                                else
                                {                                    
                                    Int32 temp = ((PaneManagerContextEditor.SaveLine(40621) - alpha) * PaneManagerContextEditor.SaveLine(40625));
                                    red = (Byte)((alpha * red + temp) >> PaneManagerContextEditor.SaveLine(40629));
                                    green = (Byte)((alpha * green + temp) >> PaneManagerContextEditor.SaveLine(40633));
                                    blue = (Byte)((alpha * blue + temp) >> PaneManagerContextEditor.SaveLine(40637));
                                }                                   
                                // Only pixels below the threshold are repacked. A constant is
                                // added in place of the unpacked alpha.
                                imageLine[imageIndex] = (red << PaneManagerContextEditor.SaveLine(40641)) + (green << PaneManagerContextEditor.SaveLine(40645)) + (blue << PaneManagerContextEditor.SaveLine(40649)) + PaneManagerContextEditor.SaveLine(40653);                                
                            }
                        }
                    }
                }
                else
                {
                    // Without ExtractStub, every Int32 pixel is rewritten with its channels moved.
                    // Alpha is taken from a shifted position and added back unshifted into the
                    // lowest bits, and red, green and blue go to new shifts.
                    for (Int32 lineIndex = PaneManagerContextEditor.SaveLine(40665); lineIndex < imageData.Length; lineIndex += PaneManagerContextEditor.SaveLine(40717))
                    {
                        Int32[] imageLine = imageData[lineIndex];
                        for (Int32 imageIndex = PaneManagerContextEditor.SaveLine(40669); imageIndex < imageLine.Length; imageIndex += PaneManagerContextEditor.SaveLine(40713))
                        {
                            Byte alpha = (Byte)((imageLine[imageIndex] >> PaneManagerContextEditor.SaveLine(40673)) & PaneManagerContextEditor.SaveLine(40677)),
                                 red = (Byte)((imageLine[imageIndex] >> PaneManagerContextEditor.SaveLine(40681)) & PaneManagerContextEditor.SaveLine(40685)),
                                 green = (Byte)((imageLine[imageIndex] >> PaneManagerContextEditor.SaveLine(40689)) & PaneManagerContextEditor.SaveLine(40693)),
                                 blue = (Byte)(imageLine[imageIndex] & PaneManagerContextEditor.SaveLine(40697));

                            imageLine[imageIndex] = (red << PaneManagerContextEditor.SaveLine(40701)) + (green << PaneManagerContextEditor.SaveLine(40705)) + (blue << PaneManagerContextEditor.SaveLine(40709)) + alpha;
                        }
                    }
                }
            }
        }

        internal override Boolean ViewVector(Int32 width, Int32 height)
        {
            TPixel[][] data = TestOutline;
            // True when there are fewer rows than height, or when the row at a fixed index holds
            // fewer than width*categorySet elements. With categorySet c, a width of 10 needs at
            // least 10*c elements.
            return data.Length < height || data[PaneManagerContextEditor.SaveLine(40721)].Length < width * categorySet;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override FormAttribute DetachRegistry(Int32 x, Int32 y, Int32 width, Int32 height,
            Boolean copyPixels)
        {
            // The crop is a new image bounded by the requested region, allocated through the
            // null-data constructor.
            ToolboxManager<TPixel> crop = new ToolboxManager<TPixel>(x, y, width, height);
            if (copyPixels)
            {
                if (typeof(TPixel) == typeof(Byte))
                {
                    Byte[][] sourceDataArray = (Object)TestOutline as Byte[][];
                    Byte[][] croppedDataArray = (Object)crop.TestOutline as Byte[][];

                    for (Int32 index = PaneManagerContextEditor.SaveLine(40733); index < height; index += PaneManagerContextEditor.SaveLine(40749))
                    {
                        // Rows and columns are taken relative to this image's origin in lockMap
                        // (managerInitialized for rows, lineAvailable for columns), so x and y use
                        // the same coordinates as the bounds. With origin (10,20) and a crop at
                        // (15,25), index 0 reads source row 5 from column 5 times the per-pixel
                        // element count.
                        Array.Copy(sourceDataArray[y - lockMap.managerInitialized + index],
                            (x - lockMap.lineAvailable) * PaneManagerContextEditor.SaveLine(40737), croppedDataArray[index],
                            PaneManagerContextEditor.SaveLine(40741), width * PaneManagerContextEditor.SaveLine(40745));
                    }
                }
                else
                {
                    Int32[][] sourceDataArray = (Object)TestOutline as Int32[][];
                    Int32[][] croppedDataArray = (Object)crop.TestOutline as Int32[][];

                    for (Int32 index = PaneManagerContextEditor.SaveLine(40753); index < height; index += PaneManagerContextEditor.SaveLine(40761))
                    {
                        // Int32 rows hold one element per pixel, so neither the column offset nor
                        // the width needs a per-pixel factor.
                        Array.Copy(sourceDataArray[y - lockMap.managerInitialized + index], x - lockMap.lineAvailable,
                            croppedDataArray[index], PaneManagerContextEditor.SaveLine(40757), width);
                    }
                }
            }

            return crop;
        }

        /// <summary>
        ///     Creates a grey copy of the image.
        /// </summary>
        internal SymbolFactory QuoteWindow()
        {
            // The grey image takes this image's bounds from lockMap.
            SymbolFactory grey = new SymbolFactory(lockMap.lineAvailable, lockMap.managerInitialized, lockMap.ReplaceComponent, lockMap.AttachDrive);
            // The rows are read as Byte[][], so only Byte images can be converted; for Int32 rows
            // the as-cast yields null.
            Byte[][] sourceDataArray = (Object)TestOutline as Byte[][];
            Byte[][] greyDataArray = grey.TestOutline;

            // Walks SaveDevice rows and SelectIcon pixels per row.
            for (Int32 lineIndex = PaneManagerContextEditor.SaveLine(40765); lineIndex < SaveDevice; lineIndex += PaneManagerContextEditor.SaveLine(40841))
            {
                Byte[] sourceLine = sourceDataArray[lineIndex];
                Byte[] greyLine = greyDataArray[lineIndex];
                for (Int32 pixelIndex = PaneManagerContextEditor.SaveLine(40769); pixelIndex < SelectIcon; pixelIndex += PaneManagerContextEditor.SaveLine(40837))
                {
                    // The grey value is a weighted sum of three source channels, with weights from
                    // AttachDrive, cast to Byte.
                    greyLine[PaneManagerContextEditor.SaveLine(40773) * pixelIndex] = (Byte)(
                        PaneManagerContextEditor.AttachDrive(40777) * sourceLine[PaneManagerContextEditor.SaveLine(40785) * pixelIndex] +
                        PaneManagerContextEditor.AttachDrive(40789) * sourceLine[PaneManagerContextEditor.SaveLine(40797) * pixelIndex + PaneManagerContextEditor.SaveLine(40801)] +
                        PaneManagerContextEditor.AttachDrive(40805) * sourceLine[PaneManagerContextEditor.SaveLine(40813) * pixelIndex + PaneManagerContextEditor.SaveLine(40817)]);
                    // A second byte per grey pixel is copied unchanged from a fixed offset in the
                    // source pixel.
                    greyLine[PaneManagerContextEditor.SaveLine(40821) * pixelIndex + PaneManagerContextEditor.SaveLine(40825)] =
                        sourceLine[PaneManagerContextEditor.SaveLine(40829) * pixelIndex + PaneManagerContextEditor.SaveLine(40833)];
                }
            }
            return grey;
        }

        /// <summary>
        ///     Writes image rows to a stream and fills arrays of row addresses and sizes.
        /// </summary>
        internal override void FormatTeltanex(System.IO.Stream image, int[] pictureAddresses, int[] pictureSizes)
        {
            if (typeof(TPixel) == typeof(Byte))
            {
                Byte[][] imageData = (Object)TestOutline as Byte[][];
                // pictureAddresses and pictureSizes need at least SaveDevice entries. Stream
                // positions are stored by casting to Int32.
                for (Int32 index = PaneManagerContextEditor.SaveLine(40845); index < SaveDevice; index += PaneManagerContextEditor.SaveLine(40861))
                {
                    pictureAddresses[index] = (System.Int32) image.Position;
                    // Byte rows are written directly, so each recorded size is the same fixed
                    // count of SelectIcon times the per-pixel byte count.
                    image.Write(imageData[index], PaneManagerContextEditor.SaveLine(40849), SelectIcon *  PaneManagerContextEditor.SaveLine(40853));
                    pictureSizes[index] = SelectIcon * PaneManagerContextEditor.SaveLine(40857);
                }
            }
            else
            {
                // A single scratch buffer is reused for every row, and each row is copied into it
                // before being written.
                Byte[] nextData = new Byte[SelectIcon * PaneManagerContextEditor.SaveLine(40865)];

                Int32[][] imageData = (Object)TestOutline as Int32[][];
                for (Int32 index = PaneManagerContextEditor.SaveLine(40869); index < SaveDevice; index += PaneManagerContextEditor.SaveLine(40929))
                {
                    // Buffer.BlockCopy copies the Int32 row as raw bytes in the machine's byte
                    // order, so the swaps below depend on that order.
                    Buffer.BlockCopy(imageData[index], PaneManagerContextEditor.SaveLine(40873), nextData, PaneManagerContextEditor.SaveLine(40877), SelectIcon * PaneManagerContextEditor.SaveLine(40881));
                    // Within each pixel group, two byte pairs are swapped: the first byte with a
                    // later one, and two other bytes with each other. This reorders the channels
                    // before output.
                    for (Int32 nextIndex = PaneManagerContextEditor.SaveLine(40885); nextIndex < nextData.Length; nextIndex += PaneManagerContextEditor.SaveLine(40913))
                    {
                        Byte red = nextData[nextIndex + PaneManagerContextEditor.SaveLine(40889)];
                        nextData[nextIndex + PaneManagerContextEditor.SaveLine(40893)] = nextData[nextIndex];
                        nextData[nextIndex] = red;

                        red = nextData[nextIndex + PaneManagerContextEditor.SaveLine(40897)];
                        nextData[nextIndex + PaneManagerContextEditor.SaveLine(40901)] = nextData[nextIndex + PaneManagerContextEditor.SaveLine(40905)];
                        nextData[nextIndex + PaneManagerContextEditor.SaveLine(40909)] = red;
                    }


                    pictureAddresses[index] = (Int32)image.Position;
                    image.Write(nextData, PaneManagerContextEditor.SaveLine(40917), SelectIcon * PaneManagerContextEditor.SaveLine(40921));
                    pictureSizes[index] = SelectIcon * PaneManagerContextEditor.SaveLine(40925);
                }
            }

        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void QuoteComponent(int x, Byte[] data, Int32 index, Int32 length)
        {
            // Row length in bytes is ReplaceComponent pixels times a per-pixel byte count.
            // BlockCopy counts bytes for both array types.
            Int32 indexCount = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(41065);

            if (typeof(TPixel) == typeof(Byte))
            {
                Byte[][] imageAsByteArray = (Object)TestOutline as Byte[][];
                // Row x is copied from its start into data at index.
                Buffer.BlockCopy(imageAsByteArray[x], PaneManagerContextEditor.SaveLine(41069), data, index, indexCount);
            }
            else
            {
                Int32[][] imageAsIntArray = (Object)TestOutline as Int32[][];
                Buffer.BlockCopy(imageAsIntArray[x], PaneManagerContextEditor.SaveLine(41073), data, index, indexCount);

                // Only the range just copied into data is reordered, using the same byte swaps as
                // the stream writers.
                for (Int32 imageIndex = index; imageIndex < indexCount + index; imageIndex += PaneManagerContextEditor.SaveLine(41101))
                {
                    Byte red = data[imageIndex + PaneManagerContextEditor.SaveLine(41077)];
                    data[imageIndex + PaneManagerContextEditor.SaveLine(41081)] = data[imageIndex];
                    data[imageIndex] = red;

                    red = data[imageIndex + PaneManagerContextEditor.SaveLine(41085)];
                    data[imageIndex + PaneManagerContextEditor.SaveLine(41089)] = data[imageIndex + PaneManagerContextEditor.SaveLine(41093)];
                    data[imageIndex + PaneManagerContextEditor.SaveLine(41097)] = red;
                }
            }
        }

        internal override void IncreaseDockingPane(System.IO.Stream image, LineInfo imageAttributesMode,
            Int32[] pictureAddresses, Int32[] pictureSizes)
        {
            // length is the byte length of one row, and count is the number of rows; both come
            // from lockMap.
            Int32 length = lockMap.ReplaceComponent * PaneManagerContextEditor.SaveLine(40933);
            Int32 count = lockMap.AttachDrive;
            if (typeof(TPixel) == typeof(Byte))
            {
                Byte[][] imageData = (Object)TestOutline as Byte[][];

                // In this mode, each row goes through StubService.DisposeMethod. The stream is
                // then set to the row start plus the reported byte count, which is also stored as
                // the row size.
                if (imageAttributesMode == LineInfo.lineAvailable)
                {
                    for (Int32 pictureNumber = PaneManagerContextEditor.SaveLine(40941); pictureNumber < count; pictureNumber += PaneManagerContextEditor.SaveLine(40949))
                    {
                        pictureAddresses[pictureNumber] = (Int32)image.Position;
                        // The MemoryStream wraps the row's array without copying it and is limited
                        // to length bytes.
                        System.IO.MemoryStream picture = new System.IO.MemoryStream(imageData[pictureNumber],
                            PaneManagerContextEditor.SaveLine(40945), length);

                        Int64 bytesWritten = StubService.DisposeMethod(picture, image);
                        image.Position = pictureAddresses[pictureNumber] + bytesWritten;

                        pictureSizes[pictureNumber] = (Int32)bytesWritten;
                    }
                }
                else
                {
                    for (Int32 pictureNumber = PaneManagerContextEditor.SaveLine(40953); pictureNumber < count; pictureNumber += PaneManagerContextEditor.SaveLine(40961))
                    {
                        pictureAddresses[pictureNumber] =  (Int32) image.Position;
                        System.IO.MemoryStream picture = new System.IO.MemoryStream(imageData[pictureNumber],
                            PaneManagerContextEditor.SaveLine(40957), length);

                        // Other modes use a fresh EditorStack for each row. The row size is
                        // measured by how far the stream position moved, so it relies on where
                        // ReduceDialog leaves the stream.
                        EditorStack picturaeAttributes = new EditorStack(new AddinHelper());
                        picturaeAttributes.ReduceDialog(picture, image);

                        
                        pictureSizes[pictureNumber] = (System.Int32)(image.Position - pictureAddresses[pictureNumber]);
                    }
                }
            }
            else
            {
                // One byte buffer is shared by all rows in both modes. It is refilled by BlockCopy
                // before each row is swapped and written.
                Byte[] imageLine = new Byte[length];

                Int32[][] imageData = (Object)TestOutline as Int32[][];

                if (imageAttributesMode == LineInfo.lineAvailable)
                {
                    for (Int32 pictureNumber = PaneManagerContextEditor.SaveLine(40969); pictureNumber < count; pictureNumber += PaneManagerContextEditor.SaveLine(41013))
                    {
                        pictureAddresses[pictureNumber] = (Int32)image.Position;
                        // The Int32 row is copied as raw bytes and byte-swapped per pixel, as in
                        // FormatTeltanex, before it is written.
                        Buffer.BlockCopy(imageData[pictureNumber], PaneManagerContextEditor.SaveLine(40973), imageLine, PaneManagerContextEditor.SaveLine(40977), length);
                        for (Int32 imageIndex = PaneManagerContextEditor.SaveLine(40981); imageIndex < imageLine.Length; imageIndex += PaneManagerContextEditor.SaveLine(41009))
                        {
                            Byte red = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40985)];
                            imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40989)] = imageLine[imageIndex];
                            imageLine[imageIndex] = red;

                            red = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40993)];
                            imageLine[imageIndex + PaneManagerContextEditor.SaveLine(40997)] = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(41001)];
                            imageLine[imageIndex + PaneManagerContextEditor.SaveLine(41005)] = red;
                        }

                        // The stream wraps the shared buffer, so this row's write has to finish
                        // before the next row's BlockCopy overwrites it.
                        System.IO.MemoryStream Stream = new System.IO.MemoryStream(imageLine);

                        Int64 bytesWritten = StubService.DisposeMethod(Stream, image);
                        image.Position = pictureAddresses[pictureNumber] + bytesWritten;

                        pictureSizes[pictureNumber] = (System.Int32)bytesWritten;
                    }
                }
                else
                {
                    for (Int32 pictureNumber = PaneManagerContextEditor.SaveLine(41017); pictureNumber < count; pictureNumber += PaneManagerContextEditor.SaveLine(41061))
                    {
                        pictureAddresses[pictureNumber] = (System.Int32)image.Position;
                        // This branch uses the same copy and swap as the lineAvailable mode; only
                        // the writer differs.
                        Buffer.BlockCopy(imageData[pictureNumber], PaneManagerContextEditor.SaveLine(41021), imageLine, PaneManagerContextEditor.SaveLine(41025), length);

                        for (Int32 imageIndex = PaneManagerContextEditor.SaveLine(41029); imageIndex < imageLine.Length; imageIndex += PaneManagerContextEditor.SaveLine(41057))
                        {
                            Byte red = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(41033)];
                            imageLine[imageIndex + PaneManagerContextEditor.SaveLine(41037)] = imageLine[imageIndex];
                            imageLine[imageIndex] = red;

                            red = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(41041)];
                            imageLine[imageIndex + PaneManagerContextEditor.SaveLine(41045)] = imageLine[imageIndex + PaneManagerContextEditor.SaveLine(41049)];
                            imageLine[imageIndex + PaneManagerContextEditor.SaveLine(41053)] = red;
                        }

                        System.IO.MemoryStream imageStream = new System.IO.MemoryStream(imageLine);

                        // Non-lineAvailable modes write through EditorStack.ReduceDialog, and the
                        // row size is the change in stream position.
                        EditorStack picturaeAttributes = new EditorStack(new AddinHelper());
                        picturaeAttributes.ReduceDialog(imageStream, image);

                        pictureSizes[pictureNumber] = (System.Int32)(image.Position - pictureAddresses[pictureNumber]);
                    }
                }
            }
        }
    }
}

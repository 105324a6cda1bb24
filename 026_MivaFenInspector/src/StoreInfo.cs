/*
 * Reads metadata entries and strip data from a seekable stream, then turns them into color-space
 * descriptions and re-encoded image and alpha data for a DeviceStream output. Entries are looked
 * up in objInfoMap by MenuSettings key. Each PageQueue either carries its value inline in
 * EditConfig or, depending on its DisposeMethod count, points to an offset in reader.EditConfig
 * from which ReadColorMap, ReadBitsPerSample and ReadExtraSamples load arrays. CreateColorSpace
 * stores photometric, compression and predictor in fields, and WriteImageData and WriteAlphaData
 * branch on those fields, so it must run before them. The writers read each strip, decode it, keep
 * or pick out sample bytes, recompress the result through one shared compressor and pass each
 * chunk to output.ExitAssistant.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    internal partial class StoreInfo
    {
        private bool settingEnabled;
        /// <summary>
        /// Along with photometric and predictor, these get their values only in CreateColorSpace.
        /// Until then they hold their zero defaults, which the write methods would branch on as
        /// they stand.
        /// </summary>
        private LineInfo compression;
        private StubHelper photometric;
        private int predictor;
        private ReferenceSerializer reader;
        /// <summary>
        /// Entries keyed by MenuSettings. Every property and Read method here checks ContainsKey
        /// before indexing, so a missing entry means a default value or a skipped step rather than
        /// an exception.
        /// </summary>
        private Dictionary<MenuSettings, PageQueue> objInfoMap;
        /// <summary>
        /// stripOffsets and stripByteCounts are parallel arrays: entry i of each gives the start
        /// and length in bytes of one strip. Every strip loop indexes both with the same i.
        /// </summary>
        private uint[] stripOffsets;
        private uint[] stripByteCounts;
        /// <summary>
        /// Filled by ReadStrips in strip order. It is exposed through DecryptedSectList, and its
        /// Count also bounds one of the decode loops in WriteImageData.
        /// </summary>
        private List<byte[]> stripList;
        private List<byte[]> revisionList;
        /// <summary>
        /// Filled by ReadColorMap as three interleaved channel runs, or set directly through
        /// ByteData. CreateColorSpace builds a lookup entry only when this is non-null.
        /// </summary>
        private byte[] colorMap;
        /// <summary>
        /// Either a one-element array holding an inline value, or an array read from the stream.
        /// ReadStrips and SeparateAlpha index it directly, so it must be populated before they use
        /// it.
        /// </summary>
        private uint[] bitsPerSample;
        /// <summary>
        /// Being non-null is the only test the write methods make. When set, they repack or extract
        /// bytes instead of passing decoded data through unchanged.
        /// </summary>
        private uint[] extraSamples;

        /// <summary>
        /// Keeps the reader whose EditConfig stream every Read method seeks in, and creates empty
        /// collections so the getters never return null.
        /// </summary>
        internal StoreInfo(ReferenceSerializer toolsValue, bool documentValue)
        {
            reader = toolsValue;
            settingEnabled = documentValue;
            objInfoMap = new Dictionary<MenuSettings, PageQueue>();
            stripList = new List<byte[]>();
            revisionList = new List<byte[]>();
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so entries a caller adds here are exactly what
        /// the properties and Read methods find.
        /// </summary>
        internal Dictionary<MenuSettings, PageQueue> ObjInfoCollection
        {
            get
            {
                return objInfoMap;
            }
        }

        /// <summary>
        /// Returns the list ReadStrips appends to. It stays empty until ReadStrips has run and
        /// found valid strips.
        /// </summary>
        internal List<byte[]> DecryptedSectList
        {
            get
            {
                return stripList;
            }
        }

        /// <summary>
        /// Returns the list created in the constructor. Nothing in this class adds to it.
        /// </summary>
        internal List<byte[]> RevisionSectList
        {
            get
            {
                return revisionList;
            }
        }

        /// <summary>
        /// Reads and replaces colorMap. Assigning here affects whether and how CreateColorSpace
        /// builds its lookup entry.
        /// </summary>
        internal byte[] ByteData
        {
            get
            {
                return colorMap;
            }
            set
            {
                colorMap = value;
            }
        }

        /// <summary>
        /// Exposes bitsPerSample. Replacing it changes the byte-swap decision in ReadStrips and the
        /// sample sizes in SeparateAlpha.
        /// </summary>
        internal uint[] SectionStartCollection
        {
            get
            {
                return bitsPerSample;
            }
            set
            {
                bitsPerSample = value;
            }
        }

        /// <summary>
        /// Exposes extraSamples. Setting it to non-null switches the write methods to their
        /// byte-packing paths.
        /// </summary>
        internal uint[] SectionEndCollection
        {
            get
            {
                return extraSamples;
            }
            set
            {
                extraSamples = value;
            }
        }

        /// <summary>
        /// Starts from a default constant and overrides it with the matching entry's EditConfig
        /// cast to int, when that entry exists. SeparateAlpha, WriteImageData and WriteAlphaData
        /// use this width to size rows and to wrap the predictor position.
        /// </summary>
        internal int ImageWidth
        {
            get
            {
                var imageWidth = PaneManagerContextEditor.SaveLine(1231598);
                if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1231602)))
                {
                    var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1231606)];
                    imageWidth = (int) objInfo.EditConfig;
                }

                return imageWidth;
            }
        }

        /// <summary>
        /// Same pattern as ImageWidth. The value bounds the rows handed to each strip decoder and
        /// feeds Group4Encoder.
        /// </summary>
        internal int ImageHeight
        {
            get
            {
                var imageHeight = PaneManagerContextEditor.SaveLine(1231610);
                if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1231614)))
                {
                    var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1231618)];
                    imageHeight = (int) objInfo.EditConfig;
                }

                return imageHeight;
            }
        }

        /// <summary>
        /// Uses RemoveProcess rather than EditConfig, and casts it to int before widening to
        /// double. A stored 72.5 therefore comes back as 72.0. With no entry, the AttachDrive
        /// default is returned.
        /// </summary>
        internal double HorizontalResolution
        {
            get
            {
                double resolution = PaneManagerContextEditor.AttachDrive(1231622);
                if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1231630)))
                {
                    var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1231634)];
                    resolution = (int) objInfo.RemoveProcess;
                }

                return resolution;
            }
        }

        /// <summary>
        /// Same pattern as HorizontalResolution, including the int cast that drops any fractional
        /// part.
        /// </summary>
        internal double VerticalResolution
        {
            get
            {
                double resolution = PaneManagerContextEditor.AttachDrive(1231638);
                if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1231646)))
                {
                    var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1231650)];
                    resolution = (int) objInfo.RemoveProcess;
                }

                return resolution;
            }
        }

        /// <summary>
        /// Returns a default unless the keyed entry exists, then returns that entry's EditConfig as
        /// an int. SecondOptionalValue below works the same way with its own key.
        /// </summary>
        internal int FirstOptionalValue
        {
            get
            {
                var value = PaneManagerContextEditor.SaveLine(1231654);
                if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1231658)))
                {
                    var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1231662)];
                    value = (int) objInfo.EditConfig;
                }

                return value;
            }
        }

        internal int SecondOptionalValue
        {
            get
            {
                var value = PaneManagerContextEditor.SaveLine(1231666);
                if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1231670)))
                {
                    var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1231674)];
                    value = (int) objInfo.EditConfig;
                }

                return value;
            }
        }

        /// <summary>
        /// Calls OrderComponent and, if stripOffsets is set afterwards, reads every strip into
        /// stripList, byte-swapping when required. Reading stops quietly at the first strip that is
        /// out of range or comes back short. Strips read before that point stay in the list, so a
        /// caller may see fewer strips than stripOffsets.Length.
        /// </summary>
        internal void ReadStrips()
        {
            OrderComponent();
            if (stripOffsets != null)
            {
                for (var i = PaneManagerContextEditor.SaveLine(1231866); i < stripOffsets.Length; i += PaneManagerContextEditor.SaveLine(1231930))
                {
                    // IsStripWithin also returns false when stripByteCounts is missing or shorter
                    // than stripOffsets. This keeps the allocation and seek below inside the
                    // stream.
                    if (!IsStripWithin(reader.EditConfig, i))
                    {
                        return;
                    }

                    // The buffer is sized from the strip's own byte count, which the range check
                    // has just confirmed fits inside the stream.
                    var stripData = new byte[(int) stripByteCounts[i]];
                    reader.EditConfig.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1231870));
                    var bytesRead = reader.EditConfig.Read(stripData, PaneManagerContextEditor.SaveLine(1231874), stripData.Length);
                    // A read that returns fewer bytes than requested ends the whole method, not
                    // just this strip.
                    if ((bytesRead == stripData.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1231878))
                    {
                        return;
                    }

                    // When bitsPerSample exists and its selected entry equals the constant,
                    // swapping depends only on whether the reader is a PartitionTree. Otherwise
                    // the constant alone decides.
                    var swapBytes = bitsPerSample != null &&
                                    (int) bitsPerSample[PaneManagerContextEditor.SaveLine(1231882)] == PaneManagerContextEditor.SaveLine(1231886)
                        ? reader is PartitionTree
                        : PaneManagerContextEditor.SaveLine(1231890) != 0;

                    if (swapBytes)
                    {
                        // count is the number of whole groups in the strip. Each pass exchanges
                        // two bytes inside one group, and any trailing bytes that do not fill a
                        // group are left as they are.
                        for (int count = stripData.Length / PaneManagerContextEditor.SaveLine(1231894), j = PaneManagerContextEditor.SaveLine(1231898);
                             j < count;
                             j += PaneManagerContextEditor.SaveLine(1231926))
                        {
                            var temp = stripData[j * PaneManagerContextEditor.SaveLine(1231902)];
                            stripData[j * PaneManagerContextEditor.SaveLine(1231906)] =
                                stripData[j * PaneManagerContextEditor.SaveLine(1231910) + PaneManagerContextEditor.SaveLine(1231914)];
                            stripData[j * PaneManagerContextEditor.SaveLine(1231918) + PaneManagerContextEditor.SaveLine(1231922)] = temp;
                        }
                    }

                    // Strips are appended in index order, so position k in stripList matches
                    // stripOffsets[k] only while no strip has been skipped.
                    stripList.Add(stripData);
                }
            }
        }

        /// <summary>
        /// Loads the color table entry's data into colorMap, but only if the entry's offset and
        /// length fit within the stream. It then makes three passes of entryCount reads, one pass
        /// per channel run in the stream.
        /// </summary>
        internal void ReadColorMap()
        {
            if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1231934)))
            {
                var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1231938)];
                // EditConfig is the start offset and DisposeMethod the byte length. If either
                // falls outside the stream, nothing is read and colorMap keeps its previous value.
                if (!IsRangeWithin(reader.EditConfig, (long) objInfo.EditConfig, (long) objInfo.DisposeMethod))
                {
                    return;
                }

                colorMap = new byte[objInfo.DisposeMethod];
                // Each pass reads entryCount values, so the three passes together cover the run
                // laid out after the offset.
                var entryCount = objInfo.DisposeMethod / PaneManagerContextEditor.SaveLine(1231942);
                reader.EditConfig.Seek((long) objInfo.EditConfig, (SeekOrigin) PaneManagerContextEditor.SaveLine(1231946));
                // One small buffer is reused for every read. Each value is built from two of its
                // bytes, weighted by a multiplier.
                var buffer = new byte[PaneManagerContextEditor.SaveLine(1231950)];

                // The first pass writes at a stride of i times a constant with no added offset.
                // The second and third passes add their own offsets, so the three runs are
                // interleaved into per-entry groups in colorMap.
                for (var i = PaneManagerContextEditor.SaveLine(1231954); i < entryCount; i += PaneManagerContextEditor.SaveLine(1232002))
                {
                    reader.EditConfig.Read(buffer, PaneManagerContextEditor.SaveLine(1231958), buffer.Length);
                    var value = PaneManagerContextEditor.SaveLine(1231962) * buffer[PaneManagerContextEditor.SaveLine(1231966)] +
                                buffer[PaneManagerContextEditor.SaveLine(1231970)];
                    // Values at or below the threshold are stored as bytes directly. Larger ones
                    // are scaled by a multiply, a divide and an added rounding term before the
                    // byte cast.
                    colorMap[PaneManagerContextEditor.SaveLine(1231974) * i] = value > PaneManagerContextEditor.SaveLine(1231978)
                        ? (byte) (PaneManagerContextEditor.SaveLine(1231982) * value / PaneManagerContextEditor.AttachDrive(1231986) +
                                  PaneManagerContextEditor.AttachDrive(1231994))
                        : (byte) value;
                }

                for (var i = PaneManagerContextEditor.SaveLine(1232006); i < entryCount; i += PaneManagerContextEditor.SaveLine(1232058))
                {
                    reader.EditConfig.Read(buffer, PaneManagerContextEditor.SaveLine(1232010), buffer.Length);
                    var value = PaneManagerContextEditor.SaveLine(1232014) * buffer[PaneManagerContextEditor.SaveLine(1232018)] +
                                buffer[PaneManagerContextEditor.SaveLine(1232022)];
                    colorMap[PaneManagerContextEditor.SaveLine(1232026) * i + PaneManagerContextEditor.SaveLine(1232030)] =
                        value > PaneManagerContextEditor.SaveLine(1232034)
                            ? (byte) (PaneManagerContextEditor.SaveLine(1232038) * value / PaneManagerContextEditor.AttachDrive(1232042) +
                                      PaneManagerContextEditor.AttachDrive(1232050))
                            : (byte) value;
                }

                for (var i = PaneManagerContextEditor.SaveLine(1232062); i < entryCount; i += PaneManagerContextEditor.SaveLine(1232114))
                {
                    reader.EditConfig.Read(buffer, PaneManagerContextEditor.SaveLine(1232066), buffer.Length);
                    var value = PaneManagerContextEditor.SaveLine(1232070) * buffer[PaneManagerContextEditor.SaveLine(1232074)] +
                                buffer[PaneManagerContextEditor.SaveLine(1232078)];
                    colorMap[PaneManagerContextEditor.SaveLine(1232082) * i + PaneManagerContextEditor.SaveLine(1232086)] =
                        value > PaneManagerContextEditor.SaveLine(1232090)
                            ? (byte) (PaneManagerContextEditor.SaveLine(1232094) * value / PaneManagerContextEditor.AttachDrive(1232098) +
                                      PaneManagerContextEditor.AttachDrive(1232106))
                            : (byte) value;
                }
            }
        }

        /// <summary>
        /// Fills bitsPerSample from its entry. When DisposeMethod equals the constant, the inline
        /// EditConfig becomes the only element. Otherwise DisposeMethod values are read from the
        /// stream at offset EditConfig.
        /// </summary>
        internal void ReadBitsPerSample()
        {
            if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1232118)))
            {
                var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1232122)];
                if (objInfo.DisposeMethod == PaneManagerContextEditor.SaveLine(1232126))
                {
                    bitsPerSample = new uint[PaneManagerContextEditor.SaveLine(1232130)];
                    bitsPerSample[PaneManagerContextEditor.SaveLine(1232134)] = objInfo.EditConfig;
                }
                else
                {
                    // The range check uses DisposeMethod as the byte count. If the check fails,
                    // bitsPerSample keeps its previous value, possibly null.
                    if (!IsRangeWithin(reader.EditConfig, (long) objInfo.EditConfig, (long) objInfo.DisposeMethod))
                    {
                        return;
                    }

                    reader.EditConfig.Seek((long) objInfo.EditConfig, (SeekOrigin) PaneManagerContextEditor.SaveLine(1232138));
                    bitsPerSample = new uint[objInfo.DisposeMethod];
                    for (var i = PaneManagerContextEditor.SaveLine(1232142); i < objInfo.DisposeMethod; i += PaneManagerContextEditor.SaveLine(1232150))
                    {
                        // ToggleDatabase picks which reader method produces each element:
                        // RebuildAddin for the matching value, AttachDrive for any other. Both
                        // read from the reader's current position, which the Seek above has set.
                        if ((int) objInfo.ToggleDatabase == PaneManagerContextEditor.SaveLine(1232146))
                        {
                            bitsPerSample[i] = reader.RebuildAddin();
                        }
                        else
                        {
                            bitsPerSample[i] = reader.AttachDrive();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same structure as ReadBitsPerSample, but fills extraSamples. Any non-null result makes
        /// the write methods take their packing or extraction paths.
        /// </summary>
        internal void ReadExtraSamples()
        {
            if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1232154)))
            {
                var objInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1232158)];
                if (objInfo.DisposeMethod == PaneManagerContextEditor.SaveLine(1232162))
                {
                    extraSamples = new uint[PaneManagerContextEditor.SaveLine(1232166)];
                    extraSamples[PaneManagerContextEditor.SaveLine(1232170)] = objInfo.EditConfig;
                }
                else
                {
                    if (!IsRangeWithin(reader.EditConfig, (long) objInfo.EditConfig, (long) objInfo.DisposeMethod))
                    {
                        return;
                    }

                    reader.EditConfig.Seek((long) objInfo.EditConfig, (SeekOrigin) PaneManagerContextEditor.SaveLine(1232174));
                    extraSamples = new uint[objInfo.DisposeMethod];
                    for (var i = PaneManagerContextEditor.SaveLine(1232178); i < objInfo.DisposeMethod; i += PaneManagerContextEditor.SaveLine(1232186))
                    {
                        if ((int) objInfo.ToggleDatabase == PaneManagerContextEditor.SaveLine(1232182))
                        {
                            extraSamples[i] = reader.RebuildAddin();
                        }
                        else
                        {
                            extraSamples[i] = reader.AttachDrive();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records photometric, compression and predictor in fields for the write methods, asks
        /// SelectProcess for the base dictionary, then sets its firstMessage entry from the
        /// photometric value. option is passed straight to SelectProcess.
        /// </summary>
        internal WindowType CreateColorSpace(bool option)
        {
            PageQueue photometricInfo = null;
            photometric = (StubHelper) PaneManagerContextEditor.SaveLine(1232190);
            // The photometric entry is mandatory. Without it a MethodLoader is thrown before
            // compression or predictor are touched.
            if ((objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1232194)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1232198))
            {
                throw new MethodLoader(IconConverterContextEditor.NavigateXmlFile(50908));
            }

            photometricInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1232202)];
            photometric = (StubHelper) (int) photometricInfo.EditConfig;

            // Compression and predictor each start from a constant default and are overridden only
            // when their entries exist. The default therefore governs which switch case the
            // writers take for files without these entries.
            compression = (LineInfo) PaneManagerContextEditor.SaveLine(1232206);
            if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1232210)))
            {
                var compressionInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1232214)];
                compression = (LineInfo) (int) compressionInfo.EditConfig;
            }

            predictor = PaneManagerContextEditor.SaveLine(1232218);
            if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1232222)))
            {
                var predictorInfo = objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1232226)];
                predictor = (int) predictorInfo.EditConfig;
            }

            // SelectProcess gets the final compression and predictor values, so it must be called
            // after both lookups.
            var imageDictionary = SelectProcess(compression, predictor, photometric, option);
            // Photometric values not listed here leave firstMessage as SelectProcess set it.
            switch (photometric)
            {
                case StubHelper.lineAvailable:
                case StubHelper.managerInitialized:
                    imageDictionary[SelectionLoader.firstMessage] = (OptionsConverter) SelectionLoader.childFont;
                    break;
                case StubHelper.activeMessage:
                    imageDictionary[SelectionLoader.firstMessage] = (OptionsConverter) SelectionLoader.categoryPosition;
                    break;
                // This case builds an indexed color description only when colorMap has been
                // loaded. Otherwise it falls back to the same value the first two cases use.
                case StubHelper.lastPropStore:
                    if (colorMap != null)
                    {
                        // The lookup wraps a MemoryStream over colorMap itself, so later changes
                        // to that array are visible through the stream.
                        var lookup = new WindowType();
                        lookup[SelectionLoader.queryHandle] = (OptionsConverter) SelectionLoader.activeOutput;
                        lookup.RemoveImage = StubService.DisposeMethod(new MemoryStream(colorMap));

                        // The order matters: the base space, then the category value, then the
                        // highest index, then the lookup.
                        var indexed = new SolutionList();
                        indexed.ExtractOutline(SelectionLoader.nodeMap);
                        indexed.ExtractOutline(SelectionLoader.categoryPosition);
                        // The highest index is colorMap.Length divided by a constant, minus a
                        // constant. Integer division drops any remainder before the conversion to
                        // double.
                        indexed.ExtractOutline(new Component((double) (colorMap.Length / PaneManagerContextEditor.SaveLine(1232230) -
                                                                      PaneManagerContextEditor.SaveLine(1232234))));
                        indexed.ExtractOutline(lookup);
                        imageDictionary[SelectionLoader.firstMessage] = (OptionsConverter) indexed;
                    }
                    else
                    {
                        imageDictionary[SelectionLoader.firstMessage] = (OptionsConverter) SelectionLoader.childFont;
                    }

                    break;
                case StubHelper.messageCollection:
                    imageDictionary[SelectionLoader.firstMessage] = (OptionsConverter) SelectionLoader.queryID;
                    break;
            }

            return imageDictionary;
        }

        /// <summary>
        /// Checks stripByteCounts before indexing it, but indexes stripOffsets with no null or
        /// length check. Callers reach this only after confirming stripOffsets is non-null and
        /// index is below its length.
        /// </summary>
        private bool IsStripWithin(Stream stream, int index)
        {
            return stripByteCounts != null && index < stripByteCounts.Length &&
                   IsRangeWithin(stream, (long) stripOffsets[index], (long) stripByteCounts[index]);
        }

        /// <summary>
        /// Tests whether the byte range starting at offset with length count lies inside the
        /// stream.
        /// </summary>
        private static bool IsRangeWithin(Stream stream, long offset, long count)
        {
            var length = stream.Length;
            // Comparing count with length - offset, after offset <= length is known, avoids the
            // overflow offset + count could cause. For example, with length 1000 and offset 900,
            // count 200 fails because only 100 bytes remain.
            return offset >= 0 && count >= 0 && offset <= length && count <= length - offset;
        }

        /// <summary>
        /// Splits interleaved pixel rows from input into a color-only DirectoryContext and, when
        /// alphaOutput is given, an alpha byte stream. alphaUsed reports whether any alpha byte met
        /// the test condition.
        /// </summary>
        private DirectoryContext SeparateAlpha(Stream input, StubHelper colorModel, Stream alphaOutput, out bool alphaUsed)
        {
            var colorData = new DirectoryContext();
            // These constants are used as is only when colorModel does not match the checked
            // value. In that case rowLength and colorRowLength are never multiplied by width.
            var rowLength = PaneManagerContextEditor.SaveLine(1232558);
            var colorRowLength = PaneManagerContextEditor.SaveLine(1232562);
            var pixelSize = PaneManagerContextEditor.SaveLine(1232566);
            var colorSize = PaneManagerContextEditor.SaveLine(1232570);
            var alphaSize = PaneManagerContextEditor.SaveLine(1232574);
            var width = ImageWidth;
            // alphaUsed starts from a constant and changes only when an alpha byte passes the test
            // below, so it stays at its start value when alphaOutput is null.
            alphaUsed = PaneManagerContextEditor.SaveLine(1232578) != 0;

            if ((int) colorModel == PaneManagerContextEditor.SaveLine(1232582))
            {
                // With a bitsPerSample array of the expected length, the bit sizes are summed and
                // divided by a constant to get byte sizes. Pixel uses four entries, color three,
                // and alpha the remaining one. bitsPerSample must be set before this runs.
                if (bitsPerSample.Length == PaneManagerContextEditor.SaveLine(1232586))
                {
                    pixelSize = (int) (bitsPerSample[PaneManagerContextEditor.SaveLine(1232590)] +
                                       bitsPerSample[PaneManagerContextEditor.SaveLine(1232594)] +
                                       bitsPerSample[PaneManagerContextEditor.SaveLine(1232598)] +
                                       bitsPerSample[PaneManagerContextEditor.SaveLine(1232602)]) / PaneManagerContextEditor.SaveLine(1232606);
                    colorSize = (int) (bitsPerSample[PaneManagerContextEditor.SaveLine(1232610)] +
                                       bitsPerSample[PaneManagerContextEditor.SaveLine(1232614)] +
                                       bitsPerSample[PaneManagerContextEditor.SaveLine(1232618)]) / PaneManagerContextEditor.SaveLine(1232622);
                    alphaSize = (int) bitsPerSample[PaneManagerContextEditor.SaveLine(1232626)] / PaneManagerContextEditor.SaveLine(1232630);
                }
                else
                {
                    pixelSize = PaneManagerContextEditor.SaveLine(1232634);
                    colorSize = PaneManagerContextEditor.SaveLine(1232638);
                    alphaSize = PaneManagerContextEditor.SaveLine(1232642);
                }

                // Row lengths follow from the per-pixel sizes. For example, a width of 10 with a
                // pixelSize of 4 and a colorSize of 3 gives rows of 40 and 30 bytes.
                rowLength = pixelSize * width;
                colorRowLength = colorSize * width;
            }

            var row = new byte[rowLength];
            var colorRow = new byte[colorRowLength];
            // Each loop pass processes one full row buffer. The loop ends when Read returns no
            // more than the constant.
            while (input.Read(row, PaneManagerContextEditor.SaveLine(1232686), row.Length) > PaneManagerContextEditor.SaveLine(1232690))
            {
                // Copies the leading colorSize bytes of each pixel into a packed color row,
                // dropping the alpha bytes between pixels.
                for (var i = PaneManagerContextEditor.SaveLine(1232646); i < width; i += PaneManagerContextEditor.SaveLine(1232650))
                {
                    Array.Copy(row, pixelSize * i, colorRow, colorSize * i, colorSize);
                }

                if (alphaOutput != null)
                {
                    for (var i = PaneManagerContextEditor.SaveLine(1232654); i < width; i += PaneManagerContextEditor.SaveLine(1232678))
                    {
                        // The alpha bytes follow the color bytes inside each pixel, so they start
                        // at pixelSize * i + colorSize.
                        alphaOutput.Write(row, pixelSize * i + colorSize, alphaSize);
                        for (var k = PaneManagerContextEditor.SaveLine(1232658); k < alphaSize; k += PaneManagerContextEditor.SaveLine(1232674))
                        {
                            // Each alpha byte is compared with a constant. When the comparison
                            // yields the tested result, alphaUsed is switched to its other value
                            // and stays there.
                            if ((row[pixelSize * i + colorSize + k] == PaneManagerContextEditor.SaveLine(1232662) ? 1 : 0) ==
                                PaneManagerContextEditor.SaveLine(1232666))
                            {
                                alphaUsed = PaneManagerContextEditor.SaveLine(1232670) != 0;
                            }
                        }
                    }
                }

                // The packed color row goes to colorData once per input row, whether or not alpha
                // was extracted.
                colorData.Write(colorRow, PaneManagerContextEditor.SaveLine(1232682), colorRow.Length);
            }

            return colorData;
        }

        /// <summary>
        /// Writes the image samples of every strip to output as one compressed object. compression
        /// selects the decode path: raw copy, fax-style re-encoding, the lzwDecoder path with an
        /// optional predictor, or the decompressor path. All but the fax branch share readBuffer,
        /// packedBuffer and the compressor over compressedBuffer. Branches 5 and 6, and
        /// unrecognised values, write nothing.
        /// </summary>
        private void WriteImageData(Stream input, DeviceStream output, long objectNumber)
        {
            // OrderComponent always runs here, unlike in WriteAlphaData. The method writes nothing
            // if stripOffsets is still null afterwards.
            OrderComponent();
            if (stripOffsets == null)
            {
                return;
            }

            var readBuffer = new byte[PaneManagerContextEditor.SaveLine(1232694)];
            var packedBuffer = new byte[PaneManagerContextEditor.SaveLine(1232698)];
            var compressedBuffer = new byte[PaneManagerContextEditor.SaveLine(1232702)];
            // compressedStream wraps a fixed array, so it cannot grow. The output of each
            // compressor.Write has to fit in compressedBuffer.
            var compressedStream = new MemoryStream(compressedBuffer);
            // One compressor serves every chunk of every strip and is finished only once at the
            // end of a branch, so its output forms a single continuous stream across strips.
            var compressor = new MivaFen.NetCore.ZlibBaseStream(compressedStream, (MivaFen.NetCore.CompressionMode) PaneManagerContextEditor.SaveLine(1232706),
                (MivaFen.NetCore.CompressionLevel) PaneManagerContextEditor.SaveLine(1232710));
            var packedLength = PaneManagerContextEditor.SaveLine(1232714);
            var bytesRead = PaneManagerContextEditor.SaveLine(1232718);

            // The switch uses compression minus a base constant. Subtracting the base maps the
            // handled compression values onto case labels 0 to 7.
            switch ((int) compression - PaneManagerContextEditor.SaveLine(1232722))
            {
                // Copies strip bytes as they are, apart from optional packing, and compresses
                // them.
                case 0:
                {
                    output.ExitAssistant.SelectProcess((int) objectNumber, PaneManagerContextEditor.SaveLine(1232730));
                    for (var i = PaneManagerContextEditor.SaveLine(1232734); i < stripOffsets.Length; i += PaneManagerContextEditor.SaveLine(1232810))
                    {
                        input.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1232738));
                        // TiffStripStream limits reads to this strip's byte count, so the while
                        // loop drains exactly one strip in readBuffer-sized chunks.
                        var strip = new TiffStripStream(input, stripByteCounts[i]);
                        bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1232742), readBuffer.Length);
                        while (bytesRead > PaneManagerContextEditor.SaveLine(1232806))
                        {
                            // When extra samples are present, only three bytes from each
                            // stride-sized group are kept in packedBuffer, and the rest of each
                            // group is dropped.
                            if (extraSamples != null)
                            {
                                packedLength = PaneManagerContextEditor.SaveLine(1232746);
                                for (var j = PaneManagerContextEditor.SaveLine(1232750); j < bytesRead; j += PaneManagerContextEditor.SaveLine(1232774))
                                {
                                    packedBuffer[packedLength] = readBuffer[j];
                                    packedLength += PaneManagerContextEditor.SaveLine(1232754);
                                    packedBuffer[packedLength] = readBuffer[j + PaneManagerContextEditor.SaveLine(1232762)];
                                    packedLength += PaneManagerContextEditor.SaveLine(1232758);
                                    packedBuffer[packedLength] = readBuffer[j + PaneManagerContextEditor.SaveLine(1232770)];
                                    packedLength += PaneManagerContextEditor.SaveLine(1232766);
                                }

                                // The position is rewound before each write, so after the write it
                                // equals the number of bytes the compressor produced for this
                                // chunk. That count is what DetachVector receives.
                                compressedStream.Position = PaneManagerContextEditor.SaveLine(1232778);
                                compressor.Write(packedBuffer, PaneManagerContextEditor.SaveLine(1232782), packedLength);
                                output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1232786),
                                    (int) compressedStream.Position, output.DisposeMethod);
                            }
                            else
                            {
                                compressedStream.Position = PaneManagerContextEditor.SaveLine(1232790);
                                compressor.Write(readBuffer, PaneManagerContextEditor.SaveLine(1232794), bytesRead);
                                output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1232798),
                                    (int) compressedStream.Position, output.DisposeMethod);
                            }

                            bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1232802), readBuffer.Length);
                        }
                    }

                    // After every strip, the compressor is finished and ended, and whatever it
                    // still produced is flushed through the same DetachVector call. BuildBitmap
                    // then runs on output.DisposeMethod.
                    compressedStream.Position = PaneManagerContextEditor.SaveLine(1232814);
                    compressor.Finish();
                    compressor.End();
                    output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1232818),
                        (int) compressedStream.Position, output.DisposeMethod);
                    output.ExitAssistant.BuildBitmap(output.DisposeMethod);
                    return;
                }
                // Decodes the strips to plain rows and re-encodes the whole image with
                // Group4Encoder. These cases write through RemoveGroup and WriteTo instead of the
                // shared compressor.
                case 1:
                case 2:
                case 3:
                {
                    var parameters = new AddinHelper();
                    parameters[SelectionLoader.urlEnabled] = (OptionsConverter) new Component((double) ImageWidth);
                    // The encoding parameter is picked from three constants, depending on which of
                    // two compression values matched.
                    var encoding = (int) compression == PaneManagerContextEditor.SaveLine(1233254)
                        ? PaneManagerContextEditor.SaveLine(1233270)
                        : (int) compression == PaneManagerContextEditor.SaveLine(1233258)
                            ? PaneManagerContextEditor.SaveLine(1233266)
                            : PaneManagerContextEditor.SaveLine(1233262);
                    parameters[SelectionLoader.variableLength] = (OptionsConverter) new Component((double) encoding);
                    // The flag passed as sessionHeader depends only on whether photometric equals
                    // the constant.
                    if ((int) photometric == PaneManagerContextEditor.SaveLine(1233274))
                    {
                        parameters[SelectionLoader.sessionHeader] = (OptionsConverter) new StubResolver(PaneManagerContextEditor.SaveLine(1233278) != 0);
                    }
                    else
                    {
                        parameters[SelectionLoader.sessionHeader] = (OptionsConverter) new StubResolver(PaneManagerContextEditor.SaveLine(1233282) != 0);
                    }

                    // rowsPerStrip and fillOption keep their constant defaults unless their
                    // entries exist.
                    var rowsPerStrip = PaneManagerContextEditor.SaveLine(1233286);
                    var fillOption = PaneManagerContextEditor.SaveLine(1233290);
                    if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1233294)))
                    {
                        rowsPerStrip = (int) objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1233298)].EditConfig;
                    }

                    if (objInfoMap.ContainsKey((MenuSettings) PaneManagerContextEditor.SaveLine(1233302)))
                    {
                        fillOption = (int) objInfoMap[(MenuSettings) PaneManagerContextEditor.SaveLine(1233306)].EditConfig;
                    }

                    var encoded = new DirectoryContext();
                    // decodeStrips is set from a constant for one compression value, and from an
                    // equality test for any other.
                    var decodeStrips = (int) compression == PaneManagerContextEditor.SaveLine(1233310)
                        ? PaneManagerContextEditor.SaveLine(1233318) != 0
                        : (int) compression == PaneManagerContextEditor.SaveLine(1233314);

                    if (decodeStrips)
                    {
                        var stripData = new List<byte[]>();
                        // remainingRows counts down from the image height so that the last strip
                        // is asked for only the rows that are left.
                        var remainingRows = ImageHeight;
                        var rows = ImageHeight;
                        for (var i = PaneManagerContextEditor.SaveLine(1233322); i < stripOffsets.Length; i += PaneManagerContextEditor.SaveLine(1233338))
                        {
                            // Decoding stops at the first strip that is out of range. Rows already
                            // decoded are still encoded below.
                            if (!IsStripWithin(input, i))
                            {
                                break;
                            }

                            input.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1233326));
                            var data = new byte[(int) stripByteCounts[i]];
                            input.Read(data, PaneManagerContextEditor.SaveLine(1233330), data.Length);
                            stripData.Clear();
                            stripData.Add(data);
                            // rows is clamped only when rowsPerStrip is above the constant as an
                            // unsigned value. Otherwise every strip is decoded as ImageHeight
                            // rows. For example, with height 100 and rowsPerStrip 30, the strips
                            // get 30, 30, 30 and 10 rows.
                            if ((uint) rowsPerStrip > (uint) PaneManagerContextEditor.SaveLine(1233334))
                            {
                                rows = Math.Min(remainingRows, rowsPerStrip);
                            }

                            // Each CommandInfo sees a list holding only the current strip, because
                            // stripData is cleared before each add.
                            var decoder = new CommandInfo(compression, ImageWidth, rows, rowsPerStrip, stripData, fillOption);
                            var decodedStrip = decoder.SelectIcon();
                            decodedStrip.WriteTo(encoded);
                            // The full rowsPerStrip is subtracted even for a short final strip.
                            // remainingRows may go negative, but no strip follows.
                            remainingRows -= rowsPerStrip;
                        }
                    }
                    else
                    {
                        // rowsPerStrip is passed to the decoder only when it is above the
                        // threshold. It is cleared from parameters after decoding.
                        if ((uint) rowsPerStrip > (uint) PaneManagerContextEditor.SaveLine(1233342))
                        {
                            parameters[SelectionLoader.lockCollection] = (OptionsConverter) new Component((double) rowsPerStrip);
                        }

                        var filter = new CcittFaxDecoder(parameters);
                        // This loop runs stripList.Count times, while the offsets and counts come
                        // from the parallel strip arrays. It expects ReadStrips to have filled
                        // stripList in step with them.
                        for (var i = PaneManagerContextEditor.SaveLine(1233346); i < stripList.Count; i += PaneManagerContextEditor.SaveLine(1233354))
                        {
                            input.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1233350));
                            var strip = new TiffStripStream(input, stripByteCounts[i]);
                            var decodedStrip = new DirectoryContext();
                            filter.Decode(strip, decodedStrip);
                            decodedStrip.WriteTo(encoded);
                            // The decoder is reset between strips, so each strip is decoded from a
                            // fresh state.
                            filter.Reset();
                        }

                        parameters[SelectionLoader.lockCollection] = (OptionsConverter) null;
                    }

                    // encoded is rewound so that Group4Encoder reads the decoded rows from the
                    // start.
                    encoded.Position = PaneManagerContextEditor.SaveLine(1233358);
                    var converter = new Group4Encoder(ImageWidth, ImageHeight, encoded, PaneManagerContextEditor.SaveLine(1233362) != 0);
                    encoded = (DirectoryContext) converter.Encode();
                    // RemoveGroup receives the encoded image and objectNumber, and its returned
                    // stream is what is written to output.DisposeMethod.
                    encoded = (DirectoryContext) output.ExitAssistant.RemoveGroup(encoded, (int) objectNumber, PaneManagerContextEditor.SaveLine(1233366));
                    encoded.WriteTo(output.DisposeMethod);
                    return;
                }
                // Decodes each strip chunk with lzwDecoder, optionally undoes the predictor per
                // sample, then compresses the result like the raw branch.
                case 4:
                {
                    // encodedStream is a view over readBuffer itself, so each strip.Read into
                    // readBuffer becomes the decoder's input with no copy.
                    var encodedStream = new MemoryStream(readBuffer);
                    var decodedStream = new EditorHelper(PaneManagerContextEditor.SaveLine(1233018));
                    var lzwDecoder = new EditorStack((AddinHelper) null, PaneManagerContextEditor.SaveLine(1233022) != 0);
                    var previous = new int[PaneManagerContextEditor.SaveLine(1233026)];
                    var rowPosition = PaneManagerContextEditor.SaveLine(1233030);
                    var sampleIndex = PaneManagerContextEditor.SaveLine(1233034);
                    var pixelSize = PaneManagerContextEditor.SaveLine(1233038);
                    // pixelSize depends on photometric, and grows by a constant when extra samples
                    // are present. It determines how bytes map to sample slots in the predictor
                    // loop.
                    if ((int) photometric == PaneManagerContextEditor.SaveLine(1233042))
                    {
                        pixelSize = PaneManagerContextEditor.SaveLine(1233050);
                    }
                    else if ((int) photometric == PaneManagerContextEditor.SaveLine(1233046))
                    {
                        pixelSize = PaneManagerContextEditor.SaveLine(1233054);
                    }

                    if (extraSamples != null)
                    {
                        pixelSize += PaneManagerContextEditor.SaveLine(1233058);
                    }

                    var width = ImageWidth;
                    output.ExitAssistant.SelectProcess((int) objectNumber, PaneManagerContextEditor.SaveLine(1233062));
                    for (var i = PaneManagerContextEditor.SaveLine(1233066); i < stripOffsets.Length; i += PaneManagerContextEditor.SaveLine(1233242))
                    {
                        // At the start of each strip, the four reset slots of previous, the row
                        // position and the sample index are cleared. The decoder is also reset, so
                        // no state carries over between strips.
                        previous[PaneManagerContextEditor.SaveLine(1233070)] = previous[PaneManagerContextEditor.SaveLine(1233074)] =
                            previous[PaneManagerContextEditor.SaveLine(1233078)] = previous[PaneManagerContextEditor.SaveLine(1233082)] =
                                PaneManagerContextEditor.SaveLine(1233086);
                        rowPosition = PaneManagerContextEditor.SaveLine(1233090);
                        sampleIndex = PaneManagerContextEditor.SaveLine(1233094);
                        lzwDecoder.DisposeMethod(null, PaneManagerContextEditor.SaveLine(1233098) != 0);
                        lzwDecoder.EditSymbol();
                        input.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1233102));
                        var strip = new TiffStripStream(input, stripByteCounts[i]);
                        bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1233106), readBuffer.Length);
                        while (bytesRead > PaneManagerContextEditor.SaveLine(1233238))
                        {
                            // Both streams are rewound before each chunk. decodedStream.Position
                            // after AttachNetwork is the length of this chunk's output.
                            encodedStream.Position = PaneManagerContextEditor.SaveLine(1233110);
                            decodedStream.Position = PaneManagerContextEditor.SaveLine(1233114);
                            lzwDecoder.ExitAssistant();
                            lzwDecoder.AttachNetwork(encodedStream, decodedStream);
                            var decoded = decodedStream.ResolveNetwork;
                            var decodedLength = decodedStream.Position;

                            // Runs only when predictor equals the constant. Each byte is added to
                            // the last value decoded for the same sample slot, and the sum is
                            // wrapped by the modulus. For example, byte j is added to previous[j %
                            // pixelSize].
                            if (predictor == PaneManagerContextEditor.SaveLine(1233118))
                            {
                                for (var j = PaneManagerContextEditor.SaveLine(1233122); j < decodedLength; j += PaneManagerContextEditor.SaveLine(1233166))
                                {
                                    sampleIndex = j % pixelSize;
                                    decoded[j] = (byte) ((decoded[j] + previous[sampleIndex]) % PaneManagerContextEditor.SaveLine(1233126));
                                    previous[sampleIndex] = decoded[j];
                                    rowPosition += PaneManagerContextEditor.SaveLine(1233130);
                                    // rowPosition wraps at width * pixelSize. When it comes back
                                    // to the tested value, a row has ended and the per-slot
                                    // history is reset, so the next row starts over.
                                    rowPosition %= width * pixelSize;
                                    if (rowPosition == PaneManagerContextEditor.SaveLine(1233134))
                                    {
                                        previous[PaneManagerContextEditor.SaveLine(1233138)] = previous[PaneManagerContextEditor.SaveLine(1233142)] =
                                            previous[PaneManagerContextEditor.SaveLine(1233146)] = previous[PaneManagerContextEditor.SaveLine(1233150)] =
                                                PaneManagerContextEditor.SaveLine(1233154);
                                        rowPosition = PaneManagerContextEditor.SaveLine(1233158);
                                        sampleIndex = PaneManagerContextEditor.SaveLine(1233162);
                                    }
                                }
                            }

                            // With extra samples, groups are packed three bytes at a time. The
                            // bounds checks skip the second and third byte when the chunk ends
                            // partway through a group.
                            if (extraSamples != null)
                            {
                                packedLength = PaneManagerContextEditor.SaveLine(1233170);
                                for (var j = PaneManagerContextEditor.SaveLine(1233174); j < decodedLength; j += PaneManagerContextEditor.SaveLine(1233206))
                                {
                                    packedBuffer[packedLength] = decoded[j];
                                    packedLength += PaneManagerContextEditor.SaveLine(1233178);
                                    if (j + PaneManagerContextEditor.SaveLine(1233182) < decodedLength)
                                    {
                                        packedBuffer[packedLength] = decoded[j + PaneManagerContextEditor.SaveLine(1233190)];
                                        packedLength += PaneManagerContextEditor.SaveLine(1233186);
                                    }

                                    if (j + PaneManagerContextEditor.SaveLine(1233194) < decodedLength)
                                    {
                                        packedBuffer[packedLength] = decoded[j + PaneManagerContextEditor.SaveLine(1233202)];
                                        packedLength += PaneManagerContextEditor.SaveLine(1233198);
                                    }
                                }

                                compressedStream.Position = PaneManagerContextEditor.SaveLine(1233210);
                                compressor.Write(packedBuffer, PaneManagerContextEditor.SaveLine(1233214), packedLength);
                                output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233218),
                                    (int) compressedStream.Position, output.DisposeMethod);
                            }
                            else
                            {
                                compressedStream.Position = PaneManagerContextEditor.SaveLine(1233222);
                                compressor.Write(decoded, PaneManagerContextEditor.SaveLine(1233226), (int) decodedLength);
                                output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233230),
                                    (int) compressedStream.Position, output.DisposeMethod);
                            }

                            bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1233234), readBuffer.Length);
                        }
                    }

                    compressedStream.Position = PaneManagerContextEditor.SaveLine(1233246);
                    compressor.Finish();
                    compressor.End();
                    output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233250),
                        (int) compressedStream.Position, output.DisposeMethod);
                    output.ExitAssistant.BuildBitmap(output.DisposeMethod);
                    return;
                }
                // These compression values produce no output.
                case 5:
                case 6:
                    return;
                // Falls through to the decompressor path after the switch.
                case 7:
                    break;
                // Any other value also reaches the decompressor path, but only if compression
                // equals the checked constant. Otherwise the method returns without writing.
                default:
                    if ((int) compression != PaneManagerContextEditor.SaveLine(1232726))
                    {
                        return;
                    }

                    break;
            }

            // The decompressor writes into inflated, and its output is then recompressed through
            // the shared compressor. inflated.Position after each write gives the length of new
            // output.
            byte[] inflatedData = null;
            long inflatedLength = PaneManagerContextEditor.SaveLine(1232822);
            var inflated = new EditorHelper(PaneManagerContextEditor.SaveLine(1232826));
            var decompressor = new MivaFen.NetCore.ZlibBaseStream(inflated, (MivaFen.NetCore.CompressionMode) PaneManagerContextEditor.SaveLine(1232830),
                (MivaFen.NetCore.CompressionLevel) PaneManagerContextEditor.SaveLine(1232834));
            // Every path that writes begins with SelectProcess for objectNumber before the first
            // DetachVector call.
            output.ExitAssistant.SelectProcess((int) objectNumber, PaneManagerContextEditor.SaveLine(1232838));
            for (var i = PaneManagerContextEditor.SaveLine(1232842); i < stripOffsets.Length; i += PaneManagerContextEditor.SaveLine(1233006))
            {
                input.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1232846));
                var strip = new TiffStripStream(input, stripByteCounts[i]);
                bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1232850), readBuffer.Length);
                while (bytesRead > PaneManagerContextEditor.SaveLine(1232930))
                {
                    // Rewinding inflated before each write means ResolveNetwork holds only this
                    // chunk's output up to inflatedLength.
                    inflated.Position = PaneManagerContextEditor.SaveLine(1232854);
                    decompressor.Write(readBuffer, PaneManagerContextEditor.SaveLine(1232858), bytesRead);
                    inflatedData = inflated.ResolveNetwork;
                    inflatedLength = inflated.Position;
                    // Packing follows the same three-byte rule as the other branches, with bounds
                    // checks for a partial last group.
                    if (extraSamples != null)
                    {
                        packedLength = PaneManagerContextEditor.SaveLine(1232862);
                        for (var j = PaneManagerContextEditor.SaveLine(1232866); j < inflatedLength; j += PaneManagerContextEditor.SaveLine(1232898))
                        {
                            packedBuffer[packedLength] = inflatedData[j];
                            packedLength += PaneManagerContextEditor.SaveLine(1232870);
                            if (j + PaneManagerContextEditor.SaveLine(1232874) < inflatedLength)
                            {
                                packedBuffer[packedLength] = inflatedData[j + PaneManagerContextEditor.SaveLine(1232882)];
                                packedLength += PaneManagerContextEditor.SaveLine(1232878);
                            }

                            if (j + PaneManagerContextEditor.SaveLine(1232886) < inflatedLength)
                            {
                                packedBuffer[packedLength] = inflatedData[j + PaneManagerContextEditor.SaveLine(1232894)];
                                packedLength += PaneManagerContextEditor.SaveLine(1232890);
                            }
                        }

                        compressedStream.Position = PaneManagerContextEditor.SaveLine(1232902);
                        compressor.Write(packedBuffer, PaneManagerContextEditor.SaveLine(1232906), packedLength);
                        output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1232910),
                            (int) compressedStream.Position, output.DisposeMethod);
                    }
                    else
                    {
                        compressedStream.Position = PaneManagerContextEditor.SaveLine(1232914);
                        compressor.Write(inflatedData, PaneManagerContextEditor.SaveLine(1232918), (int) inflatedLength);
                        output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1232922),
                            (int) compressedStream.Position, output.DisposeMethod);
                    }

                    bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1232926), readBuffer.Length);
                }

                // At the end of each strip, the decompressor is finished and ended. Any output it
                // had held back is then packed and compressed, provided there is some.
                inflated.Position = PaneManagerContextEditor.SaveLine(1232934);
                decompressor.Finish();
                decompressor.End();
                inflatedData = inflated.ResolveNetwork;
                inflatedLength = inflated.Position;
                // The check skips the compressor write when finishing produced nothing.
                if (inflatedLength > PaneManagerContextEditor.SaveLine(1232938))
                {
                    if (extraSamples != null)
                    {
                        packedLength = PaneManagerContextEditor.SaveLine(1232942);
                        for (var j = PaneManagerContextEditor.SaveLine(1232946); j < inflatedLength; j += PaneManagerContextEditor.SaveLine(1232978))
                        {
                            packedBuffer[packedLength] = inflatedData[j];
                            packedLength += PaneManagerContextEditor.SaveLine(1232950);
                            if (j + PaneManagerContextEditor.SaveLine(1232954) < inflatedLength)
                            {
                                packedBuffer[packedLength] = inflatedData[j + PaneManagerContextEditor.SaveLine(1232962)];
                                packedLength += PaneManagerContextEditor.SaveLine(1232958);
                            }

                            if (j + PaneManagerContextEditor.SaveLine(1232966) < inflatedLength)
                            {
                                packedBuffer[packedLength] = inflatedData[j + PaneManagerContextEditor.SaveLine(1232974)];
                                packedLength += PaneManagerContextEditor.SaveLine(1232970);
                            }
                        }

                        compressedStream.Position = PaneManagerContextEditor.SaveLine(1232982);
                        compressor.Write(packedBuffer, PaneManagerContextEditor.SaveLine(1232986), packedLength);
                        output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1232990),
                            (int) compressedStream.Position, output.DisposeMethod);
                    }
                    else
                    {
                        compressedStream.Position = PaneManagerContextEditor.SaveLine(1232994);
                        compressor.Write(inflatedData, PaneManagerContextEditor.SaveLine(1232998), (int) inflatedLength);
                        output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233002),
                            (int) compressedStream.Position, output.DisposeMethod);
                    }
                }
            }

            // This final flush and BuildBitmap close the object for the decompressor path,
            // matching the ends of the other branches.
            compressedStream.Position = PaneManagerContextEditor.SaveLine(1233010);
            compressor.Finish();
            compressor.End();
            output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233014),
                (int) compressedStream.Position, output.DisposeMethod);
            output.ExitAssistant.BuildBitmap(output.DisposeMethod);
        }

        /// <summary>
        /// Writes one alpha byte per group from each strip as a separate compressed object. It
        /// follows the same branches as WriteImageData, but the fax-style cases 1 to 3 write
        /// nothing.
        /// </summary>
        private void WriteAlphaData(Stream input, DeviceStream output, long objectNumber)
        {
            // OrderComponent runs only when stripOffsets is still null, so offsets already loaded
            // are reused as they are.
            if (stripOffsets == null)
            {
                OrderComponent();
            }

            if (stripOffsets == null)
            {
                return;
            }

            // alphaBuffer collects the extracted alpha bytes of one chunk before they go through
            // the compressor.
            var readBuffer = new byte[PaneManagerContextEditor.SaveLine(1233370)];
            var alphaBuffer = new byte[PaneManagerContextEditor.SaveLine(1233374)];
            var alphaLength = PaneManagerContextEditor.SaveLine(1233378);
            var compressedBuffer = new byte[PaneManagerContextEditor.SaveLine(1233382)];
            var compressedStream = new MemoryStream(compressedBuffer);
            var compressor = new MivaFen.NetCore.ZlibBaseStream(compressedStream, (MivaFen.NetCore.CompressionMode) PaneManagerContextEditor.SaveLine(1233386),
                (MivaFen.NetCore.CompressionLevel) PaneManagerContextEditor.SaveLine(1233390));
            var bytesRead = PaneManagerContextEditor.SaveLine(1233394);

            switch ((int) compression - PaneManagerContextEditor.SaveLine(1233398))
            {
                case 0:
                {
                    output.ExitAssistant.SelectProcess((int) objectNumber, PaneManagerContextEditor.SaveLine(1233406));
                    for (var i = PaneManagerContextEditor.SaveLine(1233410); i < stripOffsets.Length; i += PaneManagerContextEditor.SaveLine(1233462))
                    {
                        input.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1233414));
                        var strip = new TiffStripStream(input, stripByteCounts[i]);
                        bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1233418), readBuffer.Length);
                        while (bytesRead > PaneManagerContextEditor.SaveLine(1233458))
                        {
                            alphaLength = PaneManagerContextEditor.SaveLine(1233422);
                            // Takes the byte at a fixed offset inside each stride-sized group of
                            // the raw chunk and appends it to alphaBuffer.
                            for (var j = PaneManagerContextEditor.SaveLine(1233426); j < bytesRead; j += PaneManagerContextEditor.SaveLine(1233438))
                            {
                                alphaBuffer[alphaLength] = readBuffer[j + PaneManagerContextEditor.SaveLine(1233434)];
                                alphaLength += PaneManagerContextEditor.SaveLine(1233430);
                            }

                            compressedStream.Position = PaneManagerContextEditor.SaveLine(1233442);
                            compressor.Write(alphaBuffer, PaneManagerContextEditor.SaveLine(1233446), alphaLength);
                            output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233450),
                                (int) compressedStream.Position, output.DisposeMethod);
                            bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1233454), readBuffer.Length);
                        }
                    }

                    compressedStream.Position = PaneManagerContextEditor.SaveLine(1233466);
                    compressor.Finish();
                    compressor.End();
                    output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233470),
                        (int) compressedStream.Position, output.DisposeMethod);
                    output.ExitAssistant.BuildBitmap(output.DisposeMethod);
                    return;
                }
                case 1:
                case 2:
                case 3:
                    return;
                case 4:
                {
                    var encodedStream = new MemoryStream(readBuffer);
                    var decodedStream = new EditorHelper(PaneManagerContextEditor.SaveLine(1233614));
                    var lzwDecoder = new EditorStack((AddinHelper) null, PaneManagerContextEditor.SaveLine(1233618) != 0);
                    var previous = new int[PaneManagerContextEditor.SaveLine(1233622)];
                    var rowPosition = PaneManagerContextEditor.SaveLine(1233626);
                    var sampleIndex = PaneManagerContextEditor.SaveLine(1233630);
                    // pixelSize here depends only on whether extraSamples is set. It is the stride
                    // for the predictor's sample slots.
                    var pixelSize = PaneManagerContextEditor.SaveLine(1233634);
                    if (extraSamples != null)
                    {
                        pixelSize = PaneManagerContextEditor.SaveLine(1233638);
                    }

                    var width = ImageWidth;
                    output.ExitAssistant.SelectProcess((int) objectNumber, PaneManagerContextEditor.SaveLine(1233642));
                    for (var i = PaneManagerContextEditor.SaveLine(1233646); i < stripOffsets.Length; i += PaneManagerContextEditor.SaveLine(1233794))
                    {
                        previous[PaneManagerContextEditor.SaveLine(1233650)] = previous[PaneManagerContextEditor.SaveLine(1233654)] =
                            previous[PaneManagerContextEditor.SaveLine(1233658)] = previous[PaneManagerContextEditor.SaveLine(1233662)] =
                                PaneManagerContextEditor.SaveLine(1233666);
                        rowPosition = PaneManagerContextEditor.SaveLine(1233670);
                        sampleIndex = PaneManagerContextEditor.SaveLine(1233674);
                        lzwDecoder.DisposeMethod(null, PaneManagerContextEditor.SaveLine(1233678) != 0);
                        lzwDecoder.EditSymbol();
                        input.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1233682));
                        var strip = new TiffStripStream(input, stripByteCounts[i]);
                        bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1233686), readBuffer.Length);
                        while (bytesRead > PaneManagerContextEditor.SaveLine(1233790))
                        {
                            encodedStream.Position = PaneManagerContextEditor.SaveLine(1233690);
                            decodedStream.Position = PaneManagerContextEditor.SaveLine(1233694);
                            // Unlike the image path, ExitAssistant is not called on the decoder
                            // before each chunk here. Only the per-strip reset calls run.
                            lzwDecoder.AttachNetwork(encodedStream, decodedStream);
                            var decoded = decodedStream.ResolveNetwork;
                            var decodedLength = decodedStream.Position;

                            if (predictor == PaneManagerContextEditor.SaveLine(1233698))
                            {
                                for (var j = PaneManagerContextEditor.SaveLine(1233702); j < decodedLength; j += PaneManagerContextEditor.SaveLine(1233746))
                                {
                                    sampleIndex = j % pixelSize;
                                    decoded[j] = (byte) ((decoded[j] + previous[sampleIndex]) % PaneManagerContextEditor.SaveLine(1233706));
                                    previous[sampleIndex] = decoded[j];
                                    rowPosition += PaneManagerContextEditor.SaveLine(1233710);
                                    rowPosition %= width * pixelSize;
                                    if (rowPosition == PaneManagerContextEditor.SaveLine(1233714))
                                    {
                                        previous[PaneManagerContextEditor.SaveLine(1233718)] = previous[PaneManagerContextEditor.SaveLine(1233722)] =
                                            previous[PaneManagerContextEditor.SaveLine(1233726)] = previous[PaneManagerContextEditor.SaveLine(1233730)] =
                                                PaneManagerContextEditor.SaveLine(1233734);
                                        rowPosition = PaneManagerContextEditor.SaveLine(1233738);
                                        sampleIndex = PaneManagerContextEditor.SaveLine(1233742);
                                    }
                                }
                            }

                            // After any predictor step, one byte per group is taken. The bounds
                            // check skips a group whose alpha byte would fall past the end of the
                            // chunk.
                            alphaLength = PaneManagerContextEditor.SaveLine(1233750);
                            for (var k = PaneManagerContextEditor.SaveLine(1233754); k < decodedLength; k += PaneManagerContextEditor.SaveLine(1233770))
                            {
                                if (k + PaneManagerContextEditor.SaveLine(1233758) < decodedLength)
                                {
                                    alphaBuffer[alphaLength] = decoded[k + PaneManagerContextEditor.SaveLine(1233766)];
                                    alphaLength += PaneManagerContextEditor.SaveLine(1233762);
                                }
                            }

                            compressedStream.Position = PaneManagerContextEditor.SaveLine(1233774);
                            compressor.Write(alphaBuffer, PaneManagerContextEditor.SaveLine(1233778), alphaLength);
                            output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233782),
                                (int) compressedStream.Position, output.DisposeMethod);
                            bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1233786), readBuffer.Length);
                        }
                    }

                    compressedStream.Position = PaneManagerContextEditor.SaveLine(1233798);
                    compressor.Finish();
                    compressor.End();
                    output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233802),
                        (int) compressedStream.Position, output.DisposeMethod);
                    output.ExitAssistant.BuildBitmap(output.DisposeMethod);
                    return;
                }
                // These compression values produce no alpha output.
                case 5:
                case 6:
                    return;
                case 7:
                    break;
                default:
                    if ((int) compression != PaneManagerContextEditor.SaveLine(1233402))
                    {
                        return;
                    }

                    break;
            }

            // The decompressor path mirrors the one in WriteImageData, extracting alpha bytes
            // instead of packing color bytes.
            byte[] inflatedData = null;
            long inflatedLength = PaneManagerContextEditor.SaveLine(1233474);
            var inflated = new EditorHelper(PaneManagerContextEditor.SaveLine(1233478));
            var decompressor = new MivaFen.NetCore.ZlibBaseStream(inflated, (MivaFen.NetCore.CompressionMode) PaneManagerContextEditor.SaveLine(1233482),
                (MivaFen.NetCore.CompressionLevel) PaneManagerContextEditor.SaveLine(1233486));
            output.ExitAssistant.SelectProcess((int) objectNumber, PaneManagerContextEditor.SaveLine(1233490));
            for (var i = PaneManagerContextEditor.SaveLine(1233494); i < stripOffsets.Length; i += PaneManagerContextEditor.SaveLine(1233602))
            {
                input.Seek((long) stripOffsets[i], (SeekOrigin) PaneManagerContextEditor.SaveLine(1233498));
                var strip = new TiffStripStream(input, stripByteCounts[i]);
                bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1233502), readBuffer.Length);
                while (bytesRead > PaneManagerContextEditor.SaveLine(1233554))
                {
                    inflated.Position = PaneManagerContextEditor.SaveLine(1233506);
                    decompressor.Write(readBuffer, PaneManagerContextEditor.SaveLine(1233510), bytesRead);
                    inflatedData = inflated.ResolveNetwork;
                    inflatedLength = inflated.Position;
                    alphaLength = PaneManagerContextEditor.SaveLine(1233514);
                    // Alpha bytes are extracted from each chunk of inflated output at the same
                    // offset and stride as the other branches.
                    for (var k = PaneManagerContextEditor.SaveLine(1233518); k < inflatedLength; k += PaneManagerContextEditor.SaveLine(1233534))
                    {
                        if (k + PaneManagerContextEditor.SaveLine(1233522) < inflatedLength)
                        {
                            alphaBuffer[alphaLength] = inflatedData[k + PaneManagerContextEditor.SaveLine(1233530)];
                            alphaLength += PaneManagerContextEditor.SaveLine(1233526);
                        }
                    }

                    compressedStream.Position = PaneManagerContextEditor.SaveLine(1233538);
                    compressor.Write(alphaBuffer, PaneManagerContextEditor.SaveLine(1233542), alphaLength);
                    output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233546),
                        (int) compressedStream.Position, output.DisposeMethod);
                    bytesRead = strip.Read(readBuffer, PaneManagerContextEditor.SaveLine(1233550), readBuffer.Length);
                }

                // Finishing the decompressor at each strip's end releases any held output, and its
                // alpha bytes are extracted only when some exists.
                inflated.Position = PaneManagerContextEditor.SaveLine(1233558);
                decompressor.Finish();
                decompressor.End();
                inflatedData = inflated.ResolveNetwork;
                inflatedLength = inflated.Position;
                if (inflatedLength > PaneManagerContextEditor.SaveLine(1233562))
                {
                    alphaLength = PaneManagerContextEditor.SaveLine(1233566);
                    for (var k = PaneManagerContextEditor.SaveLine(1233570); k < inflatedLength; k += PaneManagerContextEditor.SaveLine(1233586))
                    {
                        if (k + PaneManagerContextEditor.SaveLine(1233574) < inflatedLength)
                        {
                            alphaBuffer[alphaLength] = inflatedData[k + PaneManagerContextEditor.SaveLine(1233582)];
                            alphaLength += PaneManagerContextEditor.SaveLine(1233578);
                        }
                    }

                    compressedStream.Position = PaneManagerContextEditor.SaveLine(1233590);
                    compressor.Write(alphaBuffer, PaneManagerContextEditor.SaveLine(1233594), alphaLength);
                    output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233598),
                        (int) compressedStream.Position, output.DisposeMethod);
                }
            }

            // The final flush and BuildBitmap close the alpha object for objectNumber.
            compressedStream.Position = PaneManagerContextEditor.SaveLine(1233606);
            compressor.Finish();
            compressor.End();
            output.ExitAssistant.DetachVector(compressedBuffer, PaneManagerContextEditor.SaveLine(1233610),
                (int) compressedStream.Position, output.DisposeMethod);
            output.ExitAssistant.BuildBitmap(output.DisposeMethod);
        }
    }
}

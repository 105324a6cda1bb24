/*
 * Builds a StubDictionary of decoded pixel rows, bit depth, colour space, size, stencil flag and
 * colour key from an image object (WindowType), and can also reshape those rows into the byte
 * layout a ConfigEditor context asks for. OrderPartition reads the image entries, sizes each row
 * and decodes the data through NavigateXmlFile or ToggleDatabase. It then maps samples through the
 * decode ranges built by SaveLine and can call itself once for a Mask or SMask image. When the
 * context decodes for speed, RemoveProcess picks a per-colour-space, per-bit-depth helper that
 * unpacks, palettes, converts or pads the rows. It then merges the mask image or colour key into
 * each pixel, resampling whichever side is smaller. Most sizes, offsets and flags come from
 * PaneManagerContextEditor.SaveLine and AttachDrive lookups rather than literals. All helpers
 * write into the same CommandQueue rows and StubDictionary they were given and return it.
 */
using System;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class AddinLoader
    {
        /// <summary>
        /// Takes its three flags from SaveLine lookups and passes a null context, so decodeForSpeed
        /// below is false and RemoveProcess is not reached on this path.
        /// </summary>
        internal static StubDictionary OrderPartition(WindowType lineAvailable)
        {
            return OrderPartition(lineAvailable, PaneManagerContextEditor.SaveLine(1075463) != 0, PaneManagerContextEditor.SaveLine(1075467) != 0, PaneManagerContextEditor.SaveLine(1075471) != 0, (ConfigEditor)null);
        }
        /// <summary>
        /// Decodes an image object into pixel rows with its colour space, decode ranges and colour
        /// key. managerInitialized also decodes its Mask or SMask image, activeMessage marks an
        /// image decoded as a mask, and lastPropStore goes to the filter chain with the data. With
        /// a context the image can be decoded for speed: a plain JPEG straight to RGB for
        /// rendering, and the pixels converted to the layout the context asks for.
        /// </summary>
        internal static StubDictionary OrderPartition(WindowType lineAvailable, bool managerInitialized, bool activeMessage, bool lastPropStore, ConfigEditor childVariable)
        {
            // decodeForSpeed is false whenever the context is null, and bgra and aligned both need
            // it, so the later calls that read childVariable through these flags cannot reach a
            // null context.
            bool decodeForSpeed = childVariable != null && childVariable.ExitAssistant;
            bool bgra = decodeForSpeed && childVariable.EditSymbol;
            bool aligned = decodeForSpeed && childVariable.AttachNetwork;

            // A missing width or height gives 0, which fails the size guard below; no data is
            // decoded, but a StubDictionary is still returned.
            int width = lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554), 0);
            int height = lineAvailable.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567), 0);
            // Bit depth defaults to 8 when the entry is absent.
            int bitsPerComponent = lineAvailable.AttachConnection(SelectionLoader.pathInstance, 8);
            int componentCount = 0;
            // A stencil image ignores its colour space entry and is treated as one 1-bit
            // component, whatever BitsPerComponent said.
            bool isImageMask = lineAvailable.SaveMemory(SelectionLoader.sessionPosition, false);
            if (isImageMask)
            {
                bitsPerComponent = 1;
                componentCount = 1;
            }

            SolutionOptions colorSpace = null;
            // With no colour space and not a stencil, componentCount stays 0, so the stride below
            // is 0 unless SMaskInData adds a channel, and decoding is skipped.
            if (lineAvailable[SelectionLoader.firstMessage] != null && !isImageMask)
            {
                // The colour space object decides the component count that sizes the stride, the
                // decode array and the colour key.
                colorSpace = SolutionOptions.ViewVector(lineAvailable[SelectionLoader.firstMessage]);
                componentCount = colorSpace.SelectMenuItem;
            }

            // Decode ranges are built before any data is read; the JPX branch rebuilds them once
            // the real component count is known.
            double[] decode = SaveLine(lineAvailable, colorSpace, componentCount, bitsPerComponent);
            // The colour key array is null when the image has no such entry; RemoveProcess later
            // uses it only when no mask image is attached.
            int[] colorKey = RebuildAddin(lineAvailable, componentCount);

            CommandQueue imageStream = null;
            // Any filter name containing the text JPX counts; the empty default keeps IndexOf from
            // running on null when the entry is absent.
            bool isJpx = lineAvailable.CleanPackage(SelectionLoader.queryHandle, "").IndexOf("JPX") != -1;
            // SMaskInData is read only for JPX data; a non-zero value adds that many extra samples
            // to every pixel in the stride.
            int alphaInData = isJpx ? lineAvailable.AttachConnection("SMaskInData", 0) : 0;
            // Row bytes are width × samples × bits rounded up to whole bytes, computed in long so
            // it cannot overflow int. Example: width 100, 3 components, 8 bits gives (2400 + 7) /
            // 8 = 300; width 10 at 1 bit gives (10 + 7) / 8 = 2.
            long strideLength = ((long)width * (componentCount + alphaInData) * bitsPerComponent + 7) / 8;
            // Clamping keeps the int cast in range; oversized images are still rejected by the
            // guard on strideLength below, not by this value.
            int stride = (int)Math.Max(0L, Math.Min(strideLength, (long)int.MaxValue));

            // Both the row length and the whole image (row × height) must fit below int.MaxValue;
            // otherwise imageStream stays null and only the header values reach the result.
            if (width > 0 && height > 0 && strideLength > 0 && strideLength < int.MaxValue && strideLength * height < int.MaxValue)
            {
                // A plain 8-bit RGB or CMYK JPEG (one DCT filter, no decode ranges) goes straight
                // to RGB when the context decodes for rendering.
                OptionsConverter filter = lineAvailable[SelectionLoader.queryHandle];
                // A filter array holding exactly one entry is unwrapped so a one-element DCTDecode
                // array still counts as a plain JPEG.
                SolutionList filterList = filter as SolutionList;
                if (filterList != null && filterList.OpenQueue == 1)
                {
                    filter = filterList[0];
                }
                // TrimStart('/') lets the name match whether or not it carries a leading slash.
                DriveLoader filterName = filter as DriveLoader;
                // All four conditions must hold: 8 bits, a PartitionLayout or StubSite colour
                // space, a single DCTDecode filter and no decode array entry.
                bool plainJpeg = bitsPerComponent == 8 && (colorSpace is PartitionLayout || colorSpace is StubSite)
                    && filterName != null && filterName.AddMethod.TrimStart('/') == "DCTDecode" && lineAvailable[SelectionLoader.captionHandle] == null;

                // Only this direct route skips the decode ranges and the stencil inversion below;
                // the decoder output is used as it stands.
                if (childVariable != null && childVariable.RemoveProcess && plainJpeg)
                {
                    // The colour space is replaced with PartitionLayout so later steps treat
                    // ToggleDatabase output as that kind, even for a StubSite source.
                    imageStream = ToggleDatabase(lineAvailable, width, height);
                    colorSpace = new PartitionLayout();
                }
                else
                {
                    // width and height go by reference because the decoder may report different
                    // dimensions; the JPX length checks below compare against those updated
                    // values.
                    imageStream = NavigateXmlFile(lineAvailable, stride, lastPropStore, alphaInData == 0, ref width, ref height);
                    // An empty result is treated the same as no data, so the image ends up with a
                    // null DetachVector.
                    if (imageStream != null && imageStream.Length == 0)
                    {
                        imageStream = null;
                    }

                    // JPX data may come without a colour space; its length then tells RGB from
                    // CMYK, and the decode ranges are taken again.
                    if (imageStream != null && isJpx)
                    {
                        // Example: a 10×10 JPX with no colour space and 300 bytes becomes
                        // PartitionLayout with 3 components; 400 bytes would become StubSite with
                        // 4. The decode entry is removed so SaveLine falls back to its defaults.
                        if (colorSpace == null && imageStream.Length == width * height * 3)
                        {
                            colorSpace = new PartitionLayout();
                            lineAvailable[SelectionLoader.captionHandle] = null;
                            componentCount = 3;
                        }
                        // Runs only if the previous check left the colour space null, so at most
                        // one of the two guesses applies.
                        if (colorSpace == null && imageStream.Length == width * height * 4)
                        {
                            colorSpace = new StubSite();
                            lineAvailable[SelectionLoader.captionHandle] = null;
                            componentCount = 4;
                        }
                        // Recomputed for every JPX image, including ones whose colour space came
                        // from the object, so the component count here wins.
                        decode = SaveLine(lineAvailable, colorSpace, componentCount, bitsPerComponent);
                    }

                    if (imageStream != null)
                    {
                        // Three bytes a pixel for a gray image are averaged down to one.
                        if (imageStream.Length == (long)height * stride * 3 && colorSpace is DialogDictionary)
                        {
                            imageStream.Position = 0;
                            // The replacement queue is created from the single-channel stride and
                            // height, so it holds the averaged bytes rather than the three-sample
                            // input.
                            CommandQueue grayStream = new CommandQueue(stride, height);
                            byte[] rgb = new byte[3];
                            // Reading stops at the first short read, so a trailing one or two
                            // bytes that do not form a full triple are dropped.
                            while (imageStream.Read(rgb, 0, rgb.Length) == rgb.Length)
                            {
                                // Integer average truncates: samples 255, 0, 0 give 85.
                                grayStream.WriteByte((byte)((rgb[0] + rgb[1] + rgb[2]) / 3));
                            }
                            imageStream = grayStream;
                            // Rewinding matters because the decode-range steps below read this
                            // stream from its start.
                            imageStream.Position = 0;
                        }

                        // A stencil mask is stored inverted.
                        if (isImageMask)
                        {
                            // Every byte of every row is flipped, including padding bits at the
                            // end of a row.
                            byte[][] rows = imageStream.ClearResource;
                            for (int i = 0; i < rows.Length; i++)
                            {
                                for (int j = 0; j < rows[i].Length; j++)
                                {
                                    rows[i][j] = (byte)~rows[i][j];
                                }
                            }
                        }

                        // ControlAttribute images map stored indices through the range ending at
                        // (1 << bits) - 1, for example 255 at 8 bits or 15 at 4 bits; every other
                        // colour space remaps each component separately.
                        if (colorSpace is ControlAttribute)
                        {
                            ReplaceComponent(imageStream, decode, (1 << bitsPerComponent) - 1);
                        }
                        else
                        {
                            AttachDrive(imageStream, decode, componentCount);
                        }
                    }
                }
            }

            // The record is built even when decoding was skipped, so callers must allow a null
            // DetachVector.
            StubDictionary image = new StubDictionary();
            image.DisableAssistant = lineAvailable;
            image.DetachVector = imageStream;
            image.DetachRegistry = bitsPerComponent;
            image.ResolveNetwork = colorSpace;
            image.SaveAspect = width;
            image.OrderComponent = height;
            image.AddAssembly = isImageMask;
            image.CloneMenuItem = colorKey;

            // Mask wins over SMask: SMask is looked up only when Mask is missing or not a
            // WindowType.
            if (managerInitialized)
            {
                WindowType maskObject = lineAvailable["Mask"] as WindowType ?? lineAvailable["SMask"] as WindowType;
                if (maskObject != null)
                {
                    // The mask rows are not padded; the setting is put back afterwards.
                    if (aligned)
                    {
                        // The mask is decoded with row alignment switched off on the shared
                        // context, which is why the flag is changed before the recursive call.
                        childVariable.AttachNetwork = false;
                    }
                    // The nested call gets managerInitialized false so a mask never loads its own
                    // mask, and activeMessage true so the mask skips its own RemoveProcess
                    // conversion.
                    image.BuildBitmap = OrderPartition(maskObject, false, true, lastPropStore, childVariable);
                    if (childVariable != null)
                    {
                        // After the recursion the context flag is set to aligned, the value
                        // captured at entry.
                        childVariable.AttachNetwork = aligned;
                    }
                }
            }

            // Only the outer image is converted here; bgra is passed both as the channel-swap flag
            // and as the extra-byte flag, and aligned becomes the row-padding flag.
            if (decodeForSpeed && !activeMessage)
            {
                image = RemoveProcess(image, bgra, bgra, aligned, childVariable.ReduceDialog);
            }

            return image;
        }
        /// <summary>
        /// Decodes the image data into a CommandQueue. When UseInternalResolutionForModification is set, the source
        /// stream's position is carried into the working reader and written back afterwards, so the
        /// caller's stream stays in step.
        /// </summary>
        private static CommandQueue NavigateXmlFile(WindowType lineAvailable, int managerInitialized, bool activeMessage, bool lastPropStore, ref int childVariable, ref int messageCollection)
        {
            // SelectProcess supplies a separate reader over the image data, so position changes
            // here affect the object's RemoveImage only through the explicit copies below.
            TeltanexManager teltanexManager = lineAvailable.RemoveImage.SelectProcess();
            // Resets the reader position only on the branch where UseInternalResolutionForModification matches the
            // table value; the other branch keeps the position taken over on line 29.
            if ((lineAvailable.UseInternalResolutionForModification ? 1 : 0) == PaneManagerContextEditor.SaveLine(1076015))
            {
                teltanexManager.Position = PaneManagerContextEditor.SaveLine(1076019);
            }
            // ListFilters fills both lists from the image object; DecodeImage then receives them
            // together with the reader.
            SolutionList managerRegistryConstructor = new SolutionList();
            SolutionList managerRegistryConstructor2 = new SolutionList();
            StubService.ListFilters(lineAvailable, managerRegistryConstructor, managerRegistryConstructor2);
            if (lineAvailable.UseInternalResolutionForModification)
            {
                // The position is copied after ListFilters, so any movement ListFilters made on
                // RemoveImage is carried into the reader.
                teltanexManager.Position = lineAvailable.RemoveImage.Position;
            }
            // The stride, the alpha flag and the ref dimensions are passed straight through;
            // DecodeImage may change width and height.
            CommandQueue result = StubService.DecodeImage(teltanexManager, managerRegistryConstructor, managerRegistryConstructor2, activeMessage, lineAvailable.UseInternalResolutionForModification, lastPropStore, managerInitialized, ref childVariable, ref messageCollection);
            if (lineAvailable.UseInternalResolutionForModification)
            {
                // Copying back keeps RemoveImage positioned after the image data for whoever reads
                // the source stream next.
                lineAvailable.RemoveImage.Position = teltanexManager.Position;
            }
            return result;
        }
        /// <summary>
        /// Builds the decode array in a fixed-size buffer sized by a SaveLine lookup. An explicit
        /// decode entry is copied; otherwise default pairs are generated from the colour space and
        /// bit depth.
        /// </summary>
        private static double[] SaveLine(WindowType lineAvailable, SolutionOptions managerInitialized, int activeMessage, int lastPropStore)
        {
            double[] decode = new double[PaneManagerContextEditor.SaveLine(1076023)];
            // A non-array decode entry is treated as absent and the defaults below are used.
            SolutionList managerRegistryConstructor = lineAvailable[SelectionLoader.captionHandle] as SolutionList;
            if (managerRegistryConstructor != null)
            {
                double[] values = managerRegistryConstructor.SavePage();
                // Only as many values as the component count allows are copied, and never more
                // than the entry holds; a short entry leaves the remaining slots at 0.
                int count = Math.Min(activeMessage * PaneManagerContextEditor.SaveLine(1076027), values.Length);
                for (int i = PaneManagerContextEditor.SaveLine(1076031); i < count; i += PaneManagerContextEditor.SaveLine(1076035))
                {
                    decode[i] = values[i];
                }
            }
            else
            {
                int maximum;
                // A null colour space or a kind other than the one SaveLine compares against takes
                // the fixed maximum; only that one kind gets a maximum derived from the bit depth.
                if (managerInitialized == null || (int)managerInitialized.ResolveNetwork != PaneManagerContextEditor.SaveLine(1076039))
                {
                    maximum = PaneManagerContextEditor.SaveLine(1076043);
                }
                else
                {
                    // For that kind the maximum is a SaveLine base shifted by the masked bit depth
                    // minus a SaveLine amount, so it grows with bits per component.
                    maximum = (PaneManagerContextEditor.SaveLine(1076047) << (lastPropStore & PaneManagerContextEditor.SaveLine(1076051))) - PaneManagerContextEditor.SaveLine(1076055);
                }
                double maximumValue = maximum;
                // The loop fills one slot per component pair as the SaveLine bounds and step
                // allow.
                for (int j = PaneManagerContextEditor.SaveLine(1076059); j < activeMessage * PaneManagerContextEditor.SaveLine(1076083); j += PaneManagerContextEditor.SaveLine(1076079))
                {
                    // The low bit of the index chooses which member of a pair gets the maximum and
                    // which gets the fixed AttachDrive value.
                    decode[j] = (j & PaneManagerContextEditor.SaveLine(1076063)) == PaneManagerContextEditor.SaveLine(1076067) ? maximumValue : PaneManagerContextEditor.AttachDrive(1076071);
                }
            }
            return decode;
        }
        /// <summary>
        /// Returns the colour key as an int array sized from the component count, or null when the
        /// image has no array under that key.
        /// </summary>
        private static int[] RebuildAddin(WindowType lineAvailable, int managerInitialized)
        {
            int[] mask = null;
            SolutionList managerRegistryConstructor = lineAvailable[SelectionLoader.keywordsID] as SolutionList;
            if (managerRegistryConstructor != null)
            {
                // ExtractSelection gives the raw key integers; the copy is limited to the smaller
                // of their count and the buffer size, so a short key leaves zeros at the end.
                int[] values = managerRegistryConstructor.ExtractSelection();
                int count = Math.Min(values.Length, managerInitialized * PaneManagerContextEditor.SaveLine(1076087));
                mask = new int[managerInitialized * PaneManagerContextEditor.SaveLine(1076091)];
                for (int i = PaneManagerContextEditor.SaveLine(1076095); i < count; i += PaneManagerContextEditor.SaveLine(1076099))
                {
                    mask[i] = values[i];
                }
            }
            return mask;
        }
        /// <summary>
        /// Remaps stored palette indices through the decode range: the two decode slots are scaled
        /// into integers, and each byte is rewritten in place. The highest index value is passed in
        /// as activeMessage.
        /// </summary>
        private static void ReplaceComponent(CommandQueue lineAvailable, double[] managerInitialized, int activeMessage)
        {
            int low = (int)managerInitialized[PaneManagerContextEditor.SaveLine(1076103)] * PaneManagerContextEditor.SaveLine(1076107);
            int high = (int)managerInitialized[PaneManagerContextEditor.SaveLine(1076111)] * PaneManagerContextEditor.SaveLine(1076115);
            int start = low;
            // Integer division, so the step per index loses any remainder of the range over the
            // index count.
            int step = (high - low) / activeMessage;
            // A non-zero low bound chooses the SaveLine flag; with low 0 the work depends on
            // whether high equals the scaled maximum, so a plain identity range can leave the data
            // untouched.
            bool apply = (low != 0 ? PaneManagerContextEditor.SaveLine(1076127) : (((high == activeMessage * PaneManagerContextEditor.SaveLine(1076119) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1076123)) ? 1 : 0)) != 0;
            if (apply)
            {
                // When the maximum index equals the SaveLine value compared here, remapping
                // reduces to flipping every bit of each byte.
                if (activeMessage == PaneManagerContextEditor.SaveLine(1076131))
                {
                    for (int i = PaneManagerContextEditor.SaveLine(1076135); i < lineAvailable.ClearResource.Length; i += PaneManagerContextEditor.SaveLine(1076147))
                    {
                        for (int j = PaneManagerContextEditor.SaveLine(1076139); j < lineAvailable.ClearResource[i].Length; j += PaneManagerContextEditor.SaveLine(1076143))
                        {
                            lineAvailable.ClearResource[i][j] = (byte)~lineAvailable.ClearResource[i][j];
                        }
                    }
                }
                else
                {
                    for (int k = PaneManagerContextEditor.SaveLine(1076151); k < lineAvailable.ClearResource.Length; k += PaneManagerContextEditor.SaveLine(1076175))
                    {
                        for (int l = PaneManagerContextEditor.SaveLine(1076155); l < lineAvailable.ClearResource[k].Length; l += PaneManagerContextEditor.SaveLine(1076171))
                        {
                            // Each byte is shifted up, multiplied by the integer step, shifted
                            // back and offset from start, all in int arithmetic before the final
                            // truncation to a byte.
                            lineAvailable.ClearResource[k][l] = (byte)((start + (((lineAvailable.ClearResource[k][l] << PaneManagerContextEditor.SaveLine(1076159)) * step) >> PaneManagerContextEditor.SaveLine(1076163))) >> PaneManagerContextEditor.SaveLine(1076167));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies each component's decode range to the decoded bytes in place, starting at the
        /// queue's current position and rewinding to that position when done.
        /// </summary>
        private static void AttachDrive(CommandQueue lineAvailable, double[] managerInitialized, int activeMessage)
        {
            int[] offsets = new int[PaneManagerContextEditor.SaveLine(1076179)];
            int[] ranges = new int[PaneManagerContextEditor.SaveLine(1076183)];
            bool changed = PaneManagerContextEditor.SaveLine(1076187) != 0;
            // The offsets and ranges arrays have a fixed SaveLine size, so the component count
            // passed in must not exceed it.
            for (int i = PaneManagerContextEditor.SaveLine(1076191); i < activeMessage; i += PaneManagerContextEditor.SaveLine(1076239))
            {
                // Each decode value is multiplied by an AttachDrive factor and truncated to int,
                // giving the offset and the range for that component.
                int low = (int)(managerInitialized[i * PaneManagerContextEditor.SaveLine(1076195)] * PaneManagerContextEditor.AttachDrive(1076199));
                int high = (int)(managerInitialized[i * PaneManagerContextEditor.SaveLine(1076207) + PaneManagerContextEditor.SaveLine(1076211)] * PaneManagerContextEditor.AttachDrive(1076215));
                offsets[i] = low;
                ranges[i] = high - low;
                // Once changed is set it stays set, so one non-default component is enough to make
                // the pass below rewrite every component.
                changed = (changed ? PaneManagerContextEditor.SaveLine(1076235) : (low != 0 ? PaneManagerContextEditor.SaveLine(1076231) : (((high == PaneManagerContextEditor.SaveLine(1076223) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1076227)) ? 1 : 0))) != 0;
            }
            if (changed)
            {
                int value = PaneManagerContextEditor.SaveLine(1076243);
                long position = lineAvailable.Position;
                // Peek reads without moving the position and WriteByte moves it forward, so each
                // loop turn reads and overwrites one byte until Peek returns the end value.
                while (lineAvailable.Peek() != PaneManagerContextEditor.SaveLine(1076247))
                {
                    for (int channel = PaneManagerContextEditor.SaveLine(1076251); channel < activeMessage; channel += PaneManagerContextEditor.SaveLine(1076263))
                    {
                        value = lineAvailable.Peek();
                        // MultiplyAlpha scales the stored byte by the component's range, and the
                        // offset is added after scaling.
                        value = offsets[channel] + MivaFen.NetCore.MathHelper.MultiplyAlpha(value, ranges[channel]);
                        // Results above the SaveLine limit are clamped to the SaveLine replacement
                        // before narrowing to a byte; values below zero are not clamped here.
                        if (value > PaneManagerContextEditor.SaveLine(1076255))
                        {
                            value = PaneManagerContextEditor.SaveLine(1076259);
                        }
                        lineAvailable.WriteByte((byte)value);
                    }
                }
                // Putting the position back lets the next reader start at the first rewritten
                // byte.
                lineAvailable.Position = position;
            }
        }
        /// <summary>
        /// Decodes the whole image stream through XmlFileConverter straight into a new queue whose
        /// row length is width times a SaveLine factor; the stream is first moved to a SaveLine
        /// position so decoding starts there.
        /// </summary>
        private static CommandQueue ToggleDatabase(WindowType lineAvailable, int managerInitialized, int activeMessage)
        {
            CommandQueue commandQueue = new CommandQueue(managerInitialized * PaneManagerContextEditor.SaveLine(1076271), activeMessage);
            lineAvailable.RemoveImage.Position = PaneManagerContextEditor.SaveLine(1076275);
            XmlFileConverter xmlFileConverter = new XmlFileConverter(lineAvailable);
            // The converter options come from SaveLine flags, so this path takes no settings from
            // the context.
            xmlFileConverter.AddBOMInjection = PaneManagerContextEditor.SaveLine(1076279) != 0;
            xmlFileConverter.EncodingDetection(lineAvailable.RemoveImage, commandQueue, PaneManagerContextEditor.SaveLine(1076283) != 0, PaneManagerContextEditor.SaveLine(1076287) != 0);
            return commandQueue;
        }
        /// <summary>
        /// Converts a decoded image into the byte layout the context wants, choosing a helper by
        /// colour-space kind and then by bit depth. A null return means the kind or depth is not
        /// handled. Afterwards the mask image or colour key is merged into each pixel.
        /// </summary>
        private static StubDictionary RemoveProcess(StubDictionary lineAvailable, bool managerInitialized, bool activeMessage, bool lastPropStore, bool childVariable)
        {
            int[] cloneMenuItem = lineAvailable.CloneMenuItem;
            // With a mask image attached, hasMask takes the SaveLine flag; otherwise it is true
            // exactly when a colour key exists.
            bool hasMask = (lineAvailable.BuildBitmap != null ? PaneManagerContextEditor.SaveLine(1076323) : (cloneMenuItem != null ? 1 : 0)) != 0;
            byte[] palette = null;
            SolutionOptions solutionOptions = lineAvailable.ResolveNetwork;
            if (solutionOptions == null)
            {
                // A missing colour space is handled as DialogDictionary.
                solutionOptions = new DialogDictionary();
            }
            PaneLoader resolveNetwork = solutionOptions.ResolveNetwork;
            // Wrappers whose kind equals the SaveLine value are followed through CleanComponent
            // until another kind is found, so the switch sees the underlying colour space.
            while ((int)resolveNetwork == PaneManagerContextEditor.SaveLine(1076327))
            {
                EditorManager editorManager = solutionOptions as EditorManager;
                solutionOptions = editorManager.CleanComponent;
                resolveNetwork = solutionOptions.ResolveNetwork;
            }
            // Case numbers are offsets from a SaveLine base kind, so the cases map to kinds
            // through that base.
            switch ((int)resolveNetwork - PaneManagerContextEditor.SaveLine(1076331))
            {
                case 0:
                case 4:
                    {
                        bool keepChannels = PaneManagerContextEditor.SaveLine(1076335) != 0;
                        int detachRegistry = lineAvailable.DetachRegistry;
                        // Depths at or below the SaveLine limit go to one of two unpacking
                        // helpers; any other low depth returns null.
                        if (detachRegistry <= PaneManagerContextEditor.SaveLine(1076343))
                        {
                            if (detachRegistry == PaneManagerContextEditor.SaveLine(1076347))
                            {
                                // AttachNetwork reads fields with a bit reader, and the result
                                // replaces the record so the depth-specific paths below are not
                                // taken.
                                lineAvailable = AttachNetwork(lineAvailable, managerInitialized, lastPropStore);
                            }
                            else if (detachRegistry == PaneManagerContextEditor.SaveLine(1076351))
                            {
                                lineAvailable = EditSymbol(lineAvailable, managerInitialized, lastPropStore);
                            }
                            else
                            {
                                lineAvailable = null;
                            }
                        }
                        else if (detachRegistry == PaneManagerContextEditor.SaveLine(1076355))
                        {
                            // The pixel expansion runs when neither the caller's flag nor hasMask
                            // is set; otherwise keepChannels is compared with a SaveLine value to
                            // decide.
                            bool expand = (!(childVariable | hasMask) ? PaneManagerContextEditor.SaveLine(1076375) : (((keepChannels ? 1 : 0) == PaneManagerContextEditor.SaveLine(1076371)) ? 1 : 0)) != 0;
                            if (expand)
                            {
                                // DisposeMethod widens each pixel with a fixed extra byte, making
                                // room for mask values merged later.
                                lineAvailable = DisposeMethod(lineAvailable, managerInitialized);
                            }
                            else if (lastPropStore)
                            {
                                // Without expansion, rows are only padded when the caller asked
                                // for aligned rows.
                                lineAvailable = ReduceDialog(lineAvailable, managerInitialized);
                            }
                        }
                        else if (detachRegistry == PaneManagerContextEditor.SaveLine(1076359))
                        {
                            // swap is computed from the channel-swap flag and hasMask;
                            // ExitAssistant narrows each pixel and then DisposeMethod widens it
                            // when a mask will be merged.
                            bool swap = (!managerInitialized ? PaneManagerContextEditor.SaveLine(1076367) : (((hasMask ? 1 : 0) == PaneManagerContextEditor.SaveLine(1076363)) ? 1 : 0)) != 0;
                            lineAvailable = ExitAssistant(lineAvailable, swap, lastPropStore);
                            if (hasMask)
                            {
                                lineAvailable = DisposeMethod(lineAvailable, managerInitialized);
                            }
                        }
                        else
                        {
                            // Unsupported depths for this kind return null, which also skips the
                            // mask merge at the end.
                            lineAvailable = null;
                        }
                        break;
                    }
                case 1:
                    {
                        int detachRegistry = lineAvailable.DetachRegistry;
                        if (detachRegistry == PaneManagerContextEditor.SaveLine(1076379))
                        {
                            // SelectMenuItem converts four samples per pixel into three and can
                            // add an extra byte when a mask or the caller's flag needs one.
                            lineAvailable = SelectMenuItem(lineAvailable, hasMask | childVariable, managerInitialized, lastPropStore);
                            // The colour key is converted only when it has the SaveLine length; a
                            // key of another length is kept as given.
                            bool convertMask = (cloneMenuItem == null ? PaneManagerContextEditor.SaveLine(1076387) : (cloneMenuItem.Length == PaneManagerContextEditor.SaveLine(1076383) ? 1 : 0)) != 0;
                            if (convertMask)
                            {
                                int[] converted = new int[PaneManagerContextEditor.SaveLine(1076391)];
                                double[] components = new double[PaneManagerContextEditor.SaveLine(1076395)];
                                // The three outputs start from AttachDrive defaults because
                                // BitmapEditor.OrderPartition takes them by reference.
                                double red = PaneManagerContextEditor.AttachDrive(1076399);
                                double green = PaneManagerContextEditor.AttachDrive(1076407);
                                double blue = PaneManagerContextEditor.AttachDrive(1076415);
                                // The first four key entries are each divided by an AttachDrive
                                // scale and converted into one colour.
                                components[PaneManagerContextEditor.SaveLine(1076423)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076427)] / PaneManagerContextEditor.AttachDrive(1076431);
                                components[PaneManagerContextEditor.SaveLine(1076439)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076443)] / PaneManagerContextEditor.AttachDrive(1076447);
                                components[PaneManagerContextEditor.SaveLine(1076455)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076459)] / PaneManagerContextEditor.AttachDrive(1076463);
                                components[PaneManagerContextEditor.SaveLine(1076471)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076475)] / PaneManagerContextEditor.AttachDrive(1076479);
                                // This conversion turns the first group of key samples into red,
                                // green and blue doubles.
                                BitmapEditor.OrderPartition(components, PaneManagerContextEditor.SaveLine(1076487), ref red, ref green, ref blue);
                                // Each result is scaled and offset by AttachDrive values, then
                                // truncated to int for the converted key.
                                converted[PaneManagerContextEditor.SaveLine(1076491)] = (int)(red * PaneManagerContextEditor.AttachDrive(1076495) + PaneManagerContextEditor.AttachDrive(1076503));
                                converted[PaneManagerContextEditor.SaveLine(1076511)] = (int)(green * PaneManagerContextEditor.AttachDrive(1076515) + PaneManagerContextEditor.AttachDrive(1076523));
                                converted[PaneManagerContextEditor.SaveLine(1076531)] = (int)(blue * PaneManagerContextEditor.AttachDrive(1076535) + PaneManagerContextEditor.AttachDrive(1076543));
                                // The second group of four key entries is converted the same way,
                                // so the new key keeps a group of three values for each end of the
                                // range.
                                components[PaneManagerContextEditor.SaveLine(1076551)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076555)] / PaneManagerContextEditor.AttachDrive(1076559);
                                components[PaneManagerContextEditor.SaveLine(1076567)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076571)] / PaneManagerContextEditor.AttachDrive(1076575);
                                components[PaneManagerContextEditor.SaveLine(1076583)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076587)] / PaneManagerContextEditor.AttachDrive(1076591);
                                components[PaneManagerContextEditor.SaveLine(1076599)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076603)] / PaneManagerContextEditor.AttachDrive(1076607);
                                BitmapEditor.OrderPartition(components, PaneManagerContextEditor.SaveLine(1076615), ref red, ref green, ref blue);
                                converted[PaneManagerContextEditor.SaveLine(1076619)] = (int)(red * PaneManagerContextEditor.AttachDrive(1076623) + PaneManagerContextEditor.AttachDrive(1076631));
                                converted[PaneManagerContextEditor.SaveLine(1076639)] = (int)(green * PaneManagerContextEditor.AttachDrive(1076643) + PaneManagerContextEditor.AttachDrive(1076651));
                                converted[PaneManagerContextEditor.SaveLine(1076659)] = (int)(blue * PaneManagerContextEditor.AttachDrive(1076663) + PaneManagerContextEditor.AttachDrive(1076671));
                                // From here on the converted key replaces the original for the
                                // merge step below.
                                cloneMenuItem = converted;
                            }
                        }
                        else
                        {
                            lineAvailable = null;
                        }
                        break;
                    }
                case 2:
                case 3:
                    {
                        int detachRegistry = lineAvailable.DetachRegistry;
                        // The inner switch is keyed on bit depth as an offset from a SaveLine
                        // base, with the remaining depths checked in default.
                        switch (detachRegistry - PaneManagerContextEditor.SaveLine(1076679))
                        {
                            case 0:
                                {
                                    // The two-entry palette is filled from a SaveLine-indexed byte
                                    // table by ToggleDatabase rather than computed here.
                                    byte[] bilevel = new byte[PaneManagerContextEditor.SaveLine(1076691)];
                                    PaneManagerContextEditor.ToggleDatabase(bilevel, 1076695);
                                    palette = bilevel;
                                    if (cloneMenuItem != null)
                                    {
                                        // Key entries above the SaveLine limit are clamped so the
                                        // palette offsets computed below stay inside the palette.
                                        if (cloneMenuItem[PaneManagerContextEditor.SaveLine(1076704)] > PaneManagerContextEditor.SaveLine(1076708))
                                        {
                                            cloneMenuItem[PaneManagerContextEditor.SaveLine(1076712)] = PaneManagerContextEditor.SaveLine(1076716);
                                        }
                                        if (cloneMenuItem[PaneManagerContextEditor.SaveLine(1076720)] > PaneManagerContextEditor.SaveLine(1076724))
                                        {
                                            cloneMenuItem[PaneManagerContextEditor.SaveLine(1076728)] = PaneManagerContextEditor.SaveLine(1076732);
                                        }
                                        // The palette bytes chosen by the clamped key entries are
                                        // overwritten with a SaveLine value, so the colour key is
                                        // folded into the palette and then dropped.
                                        palette[PaneManagerContextEditor.SaveLine(1076736) * cloneMenuItem[PaneManagerContextEditor.SaveLine(1076740)] + PaneManagerContextEditor.SaveLine(1076744)] = (byte)PaneManagerContextEditor.SaveLine(1076748);
                                        palette[PaneManagerContextEditor.SaveLine(1076752) * cloneMenuItem[PaneManagerContextEditor.SaveLine(1076756)] + PaneManagerContextEditor.SaveLine(1076760)] = (byte)PaneManagerContextEditor.SaveLine(1076764);
                                        cloneMenuItem = null;
                                    }
                                    // Pixels are expanded through the palette when no mask is
                                    // present, or when a mask image is attached; otherwise the
                                    // palette is attached and rows stay packed.
                                    bool expand = (!hasMask ? PaneManagerContextEditor.SaveLine(1076768) : (lineAvailable.BuildBitmap != null ? 1 : 0)) != 0;
                                    if (expand)
                                    {
                                        lineAvailable = CopyLine(lineAvailable, palette);
                                    }
                                    else
                                    {
                                        // The palette travels with the record so a later reader
                                        // can resolve the packed indices.
                                        lineAvailable.ViewVector = palette;
                                        if (lastPropStore)
                                        {
                                            lineAvailable = PublishReference(lineAvailable);
                                        }
                                    }
                                    break;
                                }
                            case 1:
                                {
                                    // The palette for this depth is also loaded from the byte
                                    // table rather than computed.
                                    byte[] fourBit = new byte[PaneManagerContextEditor.SaveLine(1076772)];
                                    PaneManagerContextEditor.ToggleDatabase(fourBit, 1076776);
                                    palette = fourBit;
                                    lineAvailable.ViewVector = palette;
                                    if (lastPropStore)
                                    {
                                        lineAvailable = PublishReference(lineAvailable);
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    byte[] twoBit = new byte[PaneManagerContextEditor.SaveLine(1076793)];
                                    PaneManagerContextEditor.ToggleDatabase(twoBit, 1076797);
                                    palette = twoBit;
                                    lineAvailable.ViewVector = palette;
                                    if (lastPropStore)
                                    {
                                        lineAvailable = PublishReference(lineAvailable);
                                    }
                                    break;
                                }
                            // This depth has no handling for this kind and returns null.
                            case 2:
                                lineAvailable = null;
                                break;
                            default:
                                // Only two further depths are accepted here; any other depth
                                // returns null.
                                if (detachRegistry != PaneManagerContextEditor.SaveLine(1076683) && detachRegistry != PaneManagerContextEditor.SaveLine(1076687))
                                {
                                    lineAvailable = null;
                                    break;
                                }
                                // One of the two depths is first reduced by JoinEmulator to one
                                // byte per pixel, so the palette below applies to both.
                                if (lineAvailable.DetachRegistry == PaneManagerContextEditor.SaveLine(1076862))
                                {
                                    lineAvailable = JoinEmulator(lineAvailable, lastPropStore);
                                }
                                palette = new byte[PaneManagerContextEditor.SaveLine(1076866)];
                                int offset = PaneManagerContextEditor.SaveLine(1076870);
                                // Builds a gray ramp: each level writes its own value into three
                                // bytes of its entry and a SaveLine constant into the fourth.
                                for (int level = PaneManagerContextEditor.SaveLine(1076874); level < PaneManagerContextEditor.SaveLine(1076902); level += PaneManagerContextEditor.SaveLine(1076898))
                                {
                                    offset = PaneManagerContextEditor.SaveLine(1076878) * level;
                                    palette[offset] = palette[offset + PaneManagerContextEditor.SaveLine(1076882)] = palette[offset + PaneManagerContextEditor.SaveLine(1076886)] = (byte)level;
                                    palette[offset + PaneManagerContextEditor.SaveLine(1076890)] = (byte)PaneManagerContextEditor.SaveLine(1076894);
                                }
                                if (hasMask)
                                {
                                    // With a mask present the bytes are expanded through the ramp
                                    // so each pixel can take a mask value.
                                    lineAvailable = DetachStore(lineAvailable, palette);
                                    if (cloneMenuItem != null)
                                    {
                                        // The colour key is rewritten into six entries in an order
                                        // set by SaveLine indices so it matches the expanded
                                        // layout.
                                        int[] reordered = new int[PaneManagerContextEditor.SaveLine(1076906)];
                                        reordered[PaneManagerContextEditor.SaveLine(1076910)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076914)];
                                        reordered[PaneManagerContextEditor.SaveLine(1076918)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076922)];
                                        reordered[PaneManagerContextEditor.SaveLine(1076926)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076930)];
                                        reordered[PaneManagerContextEditor.SaveLine(1076934)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076938)];
                                        reordered[PaneManagerContextEditor.SaveLine(1076942)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076946)];
                                        reordered[PaneManagerContextEditor.SaveLine(1076950)] = cloneMenuItem[PaneManagerContextEditor.SaveLine(1076954)];
                                        cloneMenuItem = reordered;
                                    }
                                }
                                else
                                {
                                    lineAvailable.ViewVector = palette;
                                    if (lastPropStore)
                                    {
                                        lineAvailable = PublishReference(lineAvailable);
                                    }
                                }
                                break;
                        }
                        break;
                    }
                case 7:
                    {
                        // hadMask records whether a real key existed, before a default key range
                        // is filled in.
                        bool hadMask = cloneMenuItem != null;
                        if (cloneMenuItem == null)
                        {
                            // Without a key a default two-value range is used so the palette loop
                            // below can test every index against it.
                            int[] range = new int[PaneManagerContextEditor.SaveLine(1076958)];
                            range[PaneManagerContextEditor.SaveLine(1076962)] = PaneManagerContextEditor.SaveLine(1076966);
                            range[PaneManagerContextEditor.SaveLine(1076970)] = PaneManagerContextEditor.SaveLine(1076974);
                            cloneMenuItem = range;
                        }
                        int index = PaneManagerContextEditor.SaveLine(1076978);
                        ControlAttribute controlAttribute = solutionOptions as ControlAttribute;
                        // OrderComponent is called before FreeActivator is read, so the lookup
                        // bytes come from its state after that call.
                        controlAttribute.OrderComponent();
                        byte[] lookup = controlAttribute.FreeActivator;
                        int sourceOffset = PaneManagerContextEditor.SaveLine(1076982);
                        // The entry count is scaled by a SaveLine factor to turn it into a byte
                        // count for the palette loop.
                        int count = controlAttribute.CheckAddin;
                        palette = new byte[PaneManagerContextEditor.SaveLine(1076986)];
                        count *= PaneManagerContextEditor.SaveLine(1076990);
                        for (int target = PaneManagerContextEditor.SaveLine(1076994); target < count; target += PaneManagerContextEditor.SaveLine(1077030))
                        {
                            // Copies one lookup entry into the palette and then sets its extra
                            // byte from whether the entry index falls inside the key range.
                            Buffer.BlockCopy(lookup, sourceOffset, palette, target, PaneManagerContextEditor.SaveLine(1076998));
                            int alpha;
                            // Inside the inclusive key range the SaveLine value for keyed entries
                            // is used; outside it the other value is used.
                            if (index >= cloneMenuItem[PaneManagerContextEditor.SaveLine(1077006)] && index <= cloneMenuItem[PaneManagerContextEditor.SaveLine(1077010)])
                            {
                                alpha = PaneManagerContextEditor.SaveLine(1077018);
                            }
                            else
                            {
                                alpha = PaneManagerContextEditor.SaveLine(1077014);
                            }
                            palette[target + PaneManagerContextEditor.SaveLine(1077002)] = (byte)alpha;
                            sourceOffset += PaneManagerContextEditor.SaveLine(1077022);
                            index += PaneManagerContextEditor.SaveLine(1077026);
                        }
                        // Expansion happens when there is no mask, or otherwise depending on
                        // whether a real key existed, compared with a SaveLine flag.
                        bool expand = (!hasMask ? PaneManagerContextEditor.SaveLine(1077038) : (((hadMask ? 1 : 0) == PaneManagerContextEditor.SaveLine(1077034)) ? 1 : 0)) != 0;
                        if (expand)
                        {
                            // Swapping two bytes in each palette entry changes the channel order
                            // once, before the palette is applied to the pixels.
                            if (managerInitialized)
                            {
                                int limit = palette.Length;
                                for (int i = PaneManagerContextEditor.SaveLine(1077046); i < limit; i += PaneManagerContextEditor.SaveLine(1077058))
                                {
                                    byte swap = palette[i];
                                    palette[i] = palette[i + PaneManagerContextEditor.SaveLine(1077050)];
                                    palette[i + PaneManagerContextEditor.SaveLine(1077054)] = swap;
                                }
                            }
                            int detachRegistry = lineAvailable.DetachRegistry;
                            // The depth picks which unpacker spreads the packed indices through
                            // the palette; one depth leaves the data unchanged.
                            switch (detachRegistry - PaneManagerContextEditor.SaveLine(1077062))
                            {
                                case 0:
                                    lineAvailable = CopyLine(lineAvailable, palette);
                                    break;
                                case 1:
                                    lineAvailable = ReplaceTextFile(lineAvailable, palette);
                                    break;
                                case 3:
                                    lineAvailable = HidePartition(lineAvailable, palette);
                                    break;
                                case 2:
                                    break;
                                default:
                                    if (detachRegistry == PaneManagerContextEditor.SaveLine(1077066))
                                    {
                                        lineAvailable = DetachStore(lineAvailable, palette);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // The key has been folded into the palette's extra bytes, so it is
                            // cleared and hasMask reset from SaveLine to stop the merge step from
                            // applying it again.
                            lineAvailable.CloneMenuItem = null;
                            hasMask = PaneManagerContextEditor.SaveLine(1077070) != 0;
                            lineAvailable.ViewVector = palette;
                            if (lastPropStore)
                            {
                                lineAvailable = PublishReference(lineAvailable);
                            }
                        }
                        break;
                    }
                case 8:
                    {
                        // For this kind the palette is computed by ResourceCollection.AddAssembly,
                        // which writes colour bytes for a component value into the palette at a
                        // given offset.
                        ResourceCollection resourceCollection = solutionOptions as ResourceCollection;
                        double[] components = new double[PaneManagerContextEditor.SaveLine(1077074)];
                        int detachRegistry = lineAvailable.DetachRegistry;
                        // For one depth only two palette entries are built, from two AttachDrive
                        // component values.
                        if (detachRegistry == PaneManagerContextEditor.SaveLine(1077078))
                        {
                            palette = new byte[PaneManagerContextEditor.SaveLine(1077086)];
                            components[PaneManagerContextEditor.SaveLine(1077090)] = PaneManagerContextEditor.AttachDrive(1077094);
                            resourceCollection.AddAssembly(components, PaneManagerContextEditor.SaveLine(1077102), palette, PaneManagerContextEditor.SaveLine(1077106));
                            // Each entry's extra byte is set separately, since AddAssembly writes
                            // only the colour bytes.
                            palette[PaneManagerContextEditor.SaveLine(1077110)] = (byte)PaneManagerContextEditor.SaveLine(1077114);
                            components[PaneManagerContextEditor.SaveLine(1077118)] = PaneManagerContextEditor.AttachDrive(1077122);
                            resourceCollection.AddAssembly(components, PaneManagerContextEditor.SaveLine(1077130), palette, PaneManagerContextEditor.SaveLine(1077134));
                            palette[PaneManagerContextEditor.SaveLine(1077138)] = (byte)PaneManagerContextEditor.SaveLine(1077142);
                        }
                        else if (detachRegistry == PaneManagerContextEditor.SaveLine(1077082))
                        {
                            palette = new byte[PaneManagerContextEditor.SaveLine(1077146)];
                            // For the other depth each level is turned into a component value and
                            // then into a palette entry, giving one entry per level.
                            for (int level = PaneManagerContextEditor.SaveLine(1077150); level < PaneManagerContextEditor.SaveLine(1077190); level += PaneManagerContextEditor.SaveLine(1077186))
                            {
                                components[PaneManagerContextEditor.SaveLine(1077154)] = level / PaneManagerContextEditor.AttachDrive(1077158);
                                resourceCollection.AddAssembly(components, PaneManagerContextEditor.SaveLine(1077166), palette, level * PaneManagerContextEditor.SaveLine(1077170));
                                palette[level * PaneManagerContextEditor.SaveLine(1077174) + PaneManagerContextEditor.SaveLine(1077178)] = (byte)PaneManagerContextEditor.SaveLine(1077182);
                            }
                        }
                        // An attached mask forces expansion through the palette; otherwise the
                        // palette rides along with packed rows.
                        if (hasMask)
                        {
                            lineAvailable = DetachStore(lineAvailable, palette);
                        }
                        else
                        {
                            lineAvailable.ViewVector = palette;
                            if (lastPropStore)
                            {
                                lineAvailable = PublishReference(lineAvailable);
                            }
                        }
                        break;
                    }
                case 9:
                    {
                        PackageResolver packageResolver = solutionOptions as PackageResolver;
                        // The component buffer is sized by the colour space's own count so
                        // SelectIcon and AddAssembly get the number of values they expect.
                        double[] components = new double[packageResolver.SelectMenuItem];
                        palette = new byte[PaneManagerContextEditor.SaveLine(1077194)];
                        // With the SaveLine component count a palette ramp is built as in the
                        // previous kind; other counts are converted pixel by pixel below.
                        if (packageResolver.SelectMenuItem == PaneManagerContextEditor.SaveLine(1077198))
                        {
                            for (int level = PaneManagerContextEditor.SaveLine(1077202); level < PaneManagerContextEditor.SaveLine(1077242); level += PaneManagerContextEditor.SaveLine(1077238))
                            {
                                components[PaneManagerContextEditor.SaveLine(1077206)] = level / PaneManagerContextEditor.AttachDrive(1077210);
                                packageResolver.AddAssembly(components, PaneManagerContextEditor.SaveLine(1077218), palette, level * PaneManagerContextEditor.SaveLine(1077222));
                                palette[level * PaneManagerContextEditor.SaveLine(1077226) + PaneManagerContextEditor.SaveLine(1077230)] = (byte)PaneManagerContextEditor.SaveLine(1077234);
                            }
                            if (hasMask)
                            {
                                lineAvailable = DetachStore(lineAvailable, palette);
                            }
                            else
                            {
                                lineAvailable.ViewVector = palette;
                                if (lastPropStore)
                                {
                                    lineAvailable = PublishReference(lineAvailable);
                                }
                            }
                        }
                        else
                        {
                            // ResolveImage is called once before the pixel loop, so SelectIcon
                            // then works on its prepared state.
                            packageResolver.ResolveImage();
                            int width = lineAvailable.SaveAspect;
                            int height = lineAvailable.OrderComponent;
                            byte[] source = (lineAvailable.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(1077246)];
                            // Pixel size depends on whether a mask will be merged, giving room for
                            // an extra byte per pixel.
                            int pixelSize = hasMask ? PaneManagerContextEditor.SaveLine(1077254) : PaneManagerContextEditor.SaveLine(1077250);
                            byte[] pixels = new byte[width * height * pixelSize];
                            int channels = packageResolver.SelectMenuItem;
                            for (int y = PaneManagerContextEditor.SaveLine(1077258); y < height; y += PaneManagerContextEditor.SaveLine(1077278))
                            {
                                for (int x = PaneManagerContextEditor.SaveLine(1077262); x < width; x += PaneManagerContextEditor.SaveLine(1077274))
                                {
                                    int sourceIndex = (y * width + x) * channels;
                                    // Each pixel's last byte is preset to a SaveLine value before
                                    // SelectIcon writes the colour bytes at the start of the
                                    // pixel.
                                    pixels[(y * width + x) * pixelSize + pixelSize - PaneManagerContextEditor.SaveLine(1077266)] = (byte)PaneManagerContextEditor.SaveLine(1077270);
                                    packageResolver.SelectIcon(source, sourceIndex, channels, pixels, (y * width + x) * pixelSize);
                                }
                            }
                            (lineAvailable.DetachVector as CommandQueue).ClearResource[PaneManagerContextEditor.SaveLine(1077282)] = pixels;
                        }
                        break;
                    }
                case 5:
                    {
                        int detachRegistry = lineAvailable.DetachRegistry;
                        if (detachRegistry == PaneManagerContextEditor.SaveLine(1077286))
                        {
                            // DisableAssistant converts three samples per pixel and can add an
                            // extra byte when a mask or the caller's flag needs one; other depths
                            // return null.
                            lineAvailable = DisableAssistant(lineAvailable, hasMask | childVariable, managerInitialized, lastPropStore);
                        }
                        else
                        {
                            lineAvailable = null;
                        }
                        break;
                    }
                default:
                    // Any other colour-space kind returns null.
                    lineAvailable = null;
                    break;
            }
            // The merge runs only when hasMask is set and the conversion produced a result; with
            // no mask the SaveLine flag decides.
            bool applyMask = (!hasMask ? PaneManagerContextEditor.SaveLine(1077290) : (lineAvailable != null ? 1 : 0)) != 0;
            if (applyMask)
            {
                // A mask image whose DetachVector is null counts as no mask image, and the colour
                // key is used instead if one exists.
                bool hasMaskImage = (lineAvailable.BuildBitmap == null ? PaneManagerContextEditor.SaveLine(1077294) : (lineAvailable.BuildBitmap.DetachVector != null ? 1 : 0)) != 0;
                if (hasMaskImage)
                {
                    // The mask's own bit depth picks the merge helper: packed bits, one byte per
                    // sample, or wider samples reduced first.
                    int detachRegistry = lineAvailable.BuildBitmap.DetachRegistry;
                    if (detachRegistry == PaneManagerContextEditor.SaveLine(1077298))
                    {
                        // activeMessage is passed through but CopyMethod does not read it.
                        lineAvailable = CopyMethod(lineAvailable, activeMessage);
                    }
                    else if (detachRegistry == PaneManagerContextEditor.SaveLine(1077302))
                    {
                        lineAvailable = DisposeGroup(lineAvailable);
                    }
                    else if (detachRegistry == PaneManagerContextEditor.SaveLine(1077306))
                    {
                        lineAvailable = SaveAspect(lineAvailable);
                    }
                }
                else if (cloneMenuItem != null)
                {
                    // Without a usable mask image, pixels whose colours fall inside the key range
                    // get their extra byte changed.
                    lineAvailable = AddAssembly(lineAvailable, cloneMenuItem);
                }
            }
            return lineAvailable;
        }
        /// <summary>
        /// Widens each source pixel by one extra byte holding a SaveLine value, then optionally
        /// swaps two bytes within each output pixel.
        /// </summary>
        private static StubDictionary DisposeMethod(StubDictionary lineAvailable, bool managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077310)];
            // Output size is width × height × SaveLine bytes, so source rows are assumed to have
            // no padding.
            byte[] target = new byte[lineAvailable.SaveAspect * lineAvailable.OrderComponent * PaneManagerContextEditor.SaveLine(1077314)];
            int targetIndex = PaneManagerContextEditor.SaveLine(1077318);
            // The loop is driven by the source length, so each source group produces one output
            // group.
            for (int i = PaneManagerContextEditor.SaveLine(1077322); i < source.Length; i += PaneManagerContextEditor.SaveLine(1077342))
            {
                Buffer.BlockCopy(source, i, target, targetIndex, PaneManagerContextEditor.SaveLine(1077326));
                target[targetIndex + PaneManagerContextEditor.SaveLine(1077330)] = (byte)PaneManagerContextEditor.SaveLine(1077334);
                targetIndex += PaneManagerContextEditor.SaveLine(1077338);
            }
            // The new buffer replaces the first row slot, leaving the whole image in one array.
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077346)] = target;
            // The swap runs after the copy, on the widened buffer, exchanging two bytes at a
            // SaveLine distance in every pixel.
            if (managerInitialized)
            {
                for (int j = PaneManagerContextEditor.SaveLine(1077350); j < target.Length; j += PaneManagerContextEditor.SaveLine(1077362))
                {
                    byte swap = target[j];
                    target[j] = target[j + PaneManagerContextEditor.SaveLine(1077354)];
                    target[j + PaneManagerContextEditor.SaveLine(1077358)] = swap;
                }
            }
            return lineAvailable;
        }
        /// <summary>
        /// Narrows each pixel by copying three chosen bytes from wider source pixels, optionally
        /// padding rows, then records the new depth and optionally swaps two of the three bytes.
        /// </summary>
        private static StubDictionary ExitAssistant(StubDictionary lineAvailable, bool managerInitialized, bool activeMessage)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077366)];
            int sourceStride = lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077370);
            int targetStride = lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077374);
            if (activeMessage)
            {
                // Padding rounds the row length up with the usual (n + a) / b × b form using
                // SaveLine values.
                targetStride = (targetStride + PaneManagerContextEditor.SaveLine(1077378)) / PaneManagerContextEditor.SaveLine(1077382) * PaneManagerContextEditor.SaveLine(1077386);
            }
            byte[] target = new byte[targetStride * lineAvailable.OrderComponent];
            int sourceIndex;
            for (int row = PaneManagerContextEditor.SaveLine(1077390); row < lineAvailable.OrderComponent; row += PaneManagerContextEditor.SaveLine(1077426))
            {
                for (int column = PaneManagerContextEditor.SaveLine(1077394); column < lineAvailable.SaveAspect; column += PaneManagerContextEditor.SaveLine(1077422))
                {
                    // Source and target offsets are recomputed per pixel from row and column, so
                    // padding in the target stays zero.
                    sourceIndex = row * sourceStride + PaneManagerContextEditor.SaveLine(1077398) * column;
                    int targetIndex = row * targetStride + PaneManagerContextEditor.SaveLine(1077402) * column;
                    target[targetIndex] = source[sourceIndex];
                    target[targetIndex + PaneManagerContextEditor.SaveLine(1077406)] = source[sourceIndex + PaneManagerContextEditor.SaveLine(1077410)];
                    target[targetIndex + PaneManagerContextEditor.SaveLine(1077414)] = source[sourceIndex + PaneManagerContextEditor.SaveLine(1077418)];
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077430)] = target;
            // The depth field changes here because the helpers chosen later read it to pick the
            // right layout.
            lineAvailable.DetachRegistry = PaneManagerContextEditor.SaveLine(1077434);
            if (managerInitialized)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1077438); i < lineAvailable.OrderComponent; i += PaneManagerContextEditor.SaveLine(1077462))
                {
                    for (int j = PaneManagerContextEditor.SaveLine(1077442); j < lineAvailable.SaveAspect; j += PaneManagerContextEditor.SaveLine(1077458))
                    {
                        // The swap uses the padded target stride, so it reaches the same bytes the
                        // copy wrote.
                        sourceIndex = i * targetStride + PaneManagerContextEditor.SaveLine(1077446) * j;
                        byte swap = target[sourceIndex];
                        target[sourceIndex] = target[sourceIndex + PaneManagerContextEditor.SaveLine(1077450)];
                        target[sourceIndex + PaneManagerContextEditor.SaveLine(1077454)] = swap;
                    }
                }
            }
            return lineAvailable;
        }
        /// <summary>
        /// Unpacks pixels whose channels are packed as nibbles into one byte per channel; a flag
        /// alternates per pixel because consecutive pixels share bytes differently.
        /// </summary>
        private static StubDictionary EditSymbol(StubDictionary lineAvailable, bool managerInitialized, bool activeMessage)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077466)];
            // The source row length is rounded up to whole bytes, so each row starts on a byte
            // boundary.
            int sourceStride = (lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077470) + PaneManagerContextEditor.SaveLine(1077474)) / PaneManagerContextEditor.SaveLine(1077478);
            int targetStride = lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077482);
            if (activeMessage)
            {
                targetStride = (targetStride + PaneManagerContextEditor.SaveLine(1077486)) / PaneManagerContextEditor.SaveLine(1077490) * PaneManagerContextEditor.SaveLine(1077494);
            }
            byte[] target = new byte[targetStride * lineAvailable.OrderComponent];
            int targetIndex;
            for (int row = PaneManagerContextEditor.SaveLine(1077498); row < lineAvailable.OrderComponent; row += PaneManagerContextEditor.SaveLine(1077614))
            {
                // sourceIndex and highNibble reset at the start of each row because source rows
                // are byte-aligned.
                int sourceIndex = PaneManagerContextEditor.SaveLine(1077502);
                bool highNibble = PaneManagerContextEditor.SaveLine(1077506) != 0;
                for (int column = PaneManagerContextEditor.SaveLine(1077510); column < lineAvailable.SaveAspect; column += PaneManagerContextEditor.SaveLine(1077610))
                {
                    byte red;
                    byte green;
                    byte blue;
                    if (highNibble)
                    {
                        // On this branch one channel is read from the current byte's masked bits
                        // and two from the following byte, each scaled by a SaveLine factor.
                        red = (byte)((source[row * sourceStride + sourceIndex] & PaneManagerContextEditor.SaveLine(1077514)) * PaneManagerContextEditor.SaveLine(1077518));
                        green = (byte)(((source[row * sourceStride + sourceIndex + PaneManagerContextEditor.SaveLine(1077522)] >> PaneManagerContextEditor.SaveLine(1077526)) & PaneManagerContextEditor.SaveLine(1077530)) * PaneManagerContextEditor.SaveLine(1077534));
                        blue = (byte)((source[row * sourceStride + sourceIndex + PaneManagerContextEditor.SaveLine(1077538)] & PaneManagerContextEditor.SaveLine(1077542)) * PaneManagerContextEditor.SaveLine(1077546));
                        // This branch advances the source index one extra step, so together with
                        // the common step below the two branches move by different amounts.
                        sourceIndex += PaneManagerContextEditor.SaveLine(1077550);
                    }
                    else
                    {
                        red = (byte)(((source[row * sourceStride + sourceIndex] >> PaneManagerContextEditor.SaveLine(1077554)) & PaneManagerContextEditor.SaveLine(1077558)) * PaneManagerContextEditor.SaveLine(1077562));
                        green = (byte)((source[row * sourceStride + sourceIndex] & PaneManagerContextEditor.SaveLine(1077566)) * PaneManagerContextEditor.SaveLine(1077570));
                        blue = (byte)(((source[row * sourceStride + sourceIndex + PaneManagerContextEditor.SaveLine(1077574)] >> PaneManagerContextEditor.SaveLine(1077578)) & PaneManagerContextEditor.SaveLine(1077582)) * PaneManagerContextEditor.SaveLine(1077586));
                    }
                    sourceIndex += PaneManagerContextEditor.SaveLine(1077590);
                    // The flag is recomputed from a SaveLine comparison each pixel, making it
                    // alternate.
                    highNibble = (highNibble ? 1 : 0) == PaneManagerContextEditor.SaveLine(1077594);
                    targetIndex = row * targetStride + PaneManagerContextEditor.SaveLine(1077598) * column;
                    target[targetIndex] = red;
                    target[targetIndex + PaneManagerContextEditor.SaveLine(1077602)] = green;
                    target[targetIndex + PaneManagerContextEditor.SaveLine(1077606)] = blue;
                }
            }
            // The unpacked buffer replaces the row data before the optional swap works on it in
            // place.
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077618)] = target;
            if (managerInitialized)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1077622); i < lineAvailable.OrderComponent; i += PaneManagerContextEditor.SaveLine(1077646))
                {
                    for (int j = PaneManagerContextEditor.SaveLine(1077626); j < lineAvailable.SaveAspect; j += PaneManagerContextEditor.SaveLine(1077642))
                    {
                        targetIndex = i * targetStride + PaneManagerContextEditor.SaveLine(1077630) * j;
                        byte swap = target[targetIndex];
                        target[targetIndex] = target[targetIndex + PaneManagerContextEditor.SaveLine(1077634)];
                        target[targetIndex + PaneManagerContextEditor.SaveLine(1077638)] = swap;
                    }
                }
            }
            return lineAvailable;
        }
        /// <summary>
        /// Unpacks three fixed-width fields per pixel with a bit reader over the row data and
        /// scales each to a byte.
        /// </summary>
        private static StubDictionary AttachNetwork(StubDictionary lineAvailable, bool managerInitialized, bool activeMessage)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077650)];
            int sourceStride = (lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077654) + PaneManagerContextEditor.SaveLine(1077658)) / PaneManagerContextEditor.SaveLine(1077662);
            int targetStride = lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077666);
            if (activeMessage)
            {
                targetStride = (targetStride + PaneManagerContextEditor.SaveLine(1077670)) / PaneManagerContextEditor.SaveLine(1077674) * PaneManagerContextEditor.SaveLine(1077678);
            }
            byte[] target = new byte[targetStride * lineAvailable.OrderComponent];
            // The bit reader wraps the raw first-row buffer; ClearResource is not replaced until
            // all pixels are read.
            ContextStack reader = new ContextStack(new EditorHelper(commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077682)]));
            int targetIndex;
            for (int row = PaneManagerContextEditor.SaveLine(1077686); row < lineAvailable.OrderComponent; row += PaneManagerContextEditor.SaveLine(1077734))
            {
                // DisposeMethod on the reader is called at the start of each row, before that
                // row's first field is read.
                reader.DisposeMethod();
                for (int column = PaneManagerContextEditor.SaveLine(1077690); column < lineAvailable.SaveAspect; column += PaneManagerContextEditor.SaveLine(1077730))
                {
                    // Each field is read with a SaveLine width and multiplied by a SaveLine factor
                    // to stretch it to the byte range.
                    byte red = (byte)(reader.AttachDrive(PaneManagerContextEditor.SaveLine(1077694)) * PaneManagerContextEditor.SaveLine(1077698));
                    byte green = (byte)(reader.AttachDrive(PaneManagerContextEditor.SaveLine(1077702)) * PaneManagerContextEditor.SaveLine(1077706));
                    byte blue = (byte)(reader.AttachDrive(PaneManagerContextEditor.SaveLine(1077710)) * PaneManagerContextEditor.SaveLine(1077714));
                    targetIndex = row * targetStride + PaneManagerContextEditor.SaveLine(1077718) * column;
                    target[targetIndex] = red;
                    target[targetIndex + PaneManagerContextEditor.SaveLine(1077722)] = green;
                    target[targetIndex + PaneManagerContextEditor.SaveLine(1077726)] = blue;
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077738)] = target;
            if (managerInitialized)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1077742); i < lineAvailable.OrderComponent; i += PaneManagerContextEditor.SaveLine(1077766))
                {
                    for (int j = PaneManagerContextEditor.SaveLine(1077746); j < lineAvailable.SaveAspect; j += PaneManagerContextEditor.SaveLine(1077762))
                    {
                        targetIndex = i * targetStride + PaneManagerContextEditor.SaveLine(1077750) * j;
                        byte swap = target[targetIndex];
                        target[targetIndex] = target[targetIndex + PaneManagerContextEditor.SaveLine(1077754)];
                        target[targetIndex + PaneManagerContextEditor.SaveLine(1077758)] = swap;
                    }
                }
            }
            return lineAvailable;
        }
        /// <summary>
        /// Pads rows to a SaveLine-aligned length when they are not already aligned, then
        /// optionally swaps two bytes in each pixel.
        /// </summary>
        private static StubDictionary ReduceDialog(StubDictionary lineAvailable, bool managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            int paddedStride = (lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077770) + PaneManagerContextEditor.SaveLine(1077774)) / PaneManagerContextEditor.SaveLine(1077778) * PaneManagerContextEditor.SaveLine(1077782);
            int stride = lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077786);
            // The copy happens only when the padded and plain strides differ, as tested against
            // the SaveLine flag; aligned data keeps its buffer.
            if ((paddedStride == stride ? 1 : 0) == PaneManagerContextEditor.SaveLine(1077790))
            {
                byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077794)];
                byte[] target = new byte[paddedStride * lineAvailable.OrderComponent];
                for (int i = PaneManagerContextEditor.SaveLine(1077798); i < lineAvailable.OrderComponent; i += PaneManagerContextEditor.SaveLine(1077802))
                {
                    // Rows are copied one at a time so each lands at its padded offset; the
                    // padding bytes stay zero.
                    Buffer.BlockCopy(source, i * stride, target, i * paddedStride, stride);
                }
                commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077806)] = target;
            }
            if (managerInitialized)
            {
                // The swap reads the first row slot again, so it sees the padded buffer when one
                // was made.
                byte[] pixels = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077810)];
                for (int j = PaneManagerContextEditor.SaveLine(1077814); j < lineAvailable.OrderComponent; j += PaneManagerContextEditor.SaveLine(1077834))
                {
                    // The loop covers only the plain row length, leaving padding bytes untouched.
                    for (int k = PaneManagerContextEditor.SaveLine(1077818); k < stride; k += PaneManagerContextEditor.SaveLine(1077830))
                    {
                        int index = j * paddedStride + k;
                        byte swap = pixels[index];
                        pixels[index] = pixels[index + PaneManagerContextEditor.SaveLine(1077822)];
                        pixels[index + PaneManagerContextEditor.SaveLine(1077826)] = swap;
                    }
                }
            }
            return lineAvailable;
        }
        /// <summary>
        /// Keeps one byte from each multi-byte source pixel, giving one byte per pixel, optionally
        /// padding rows, and records the new depth.
        /// </summary>
        private static StubDictionary JoinEmulator(StubDictionary lineAvailable, bool managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077838)];
            int sourceStride = lineAvailable.SaveAspect * PaneManagerContextEditor.SaveLine(1077842);
            int targetStride = lineAvailable.SaveAspect;
            if (managerInitialized)
            {
                // Row padding uses the caller's flag with the same SaveLine round-up form as the
                // other helpers.
                targetStride = (targetStride + PaneManagerContextEditor.SaveLine(1077846)) / PaneManagerContextEditor.SaveLine(1077850) * PaneManagerContextEditor.SaveLine(1077854);
            }
            byte[] target = new byte[targetStride * lineAvailable.OrderComponent];
            for (int i = PaneManagerContextEditor.SaveLine(1077858); i < lineAvailable.OrderComponent; i += PaneManagerContextEditor.SaveLine(1077874))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1077862); j < lineAvailable.SaveAspect; j += PaneManagerContextEditor.SaveLine(1077870))
                {
                    int sourceIndex = i * sourceStride + PaneManagerContextEditor.SaveLine(1077866) * j;
                    int targetIndex = i * targetStride + j;
                    target[targetIndex] = source[sourceIndex];
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077878)] = target;
            // The depth is updated because the palette and expansion code after this call select
            // on it.
            lineAvailable.DetachRegistry = PaneManagerContextEditor.SaveLine(1077882);
            return lineAvailable;
        }
        /// <summary>
        /// Expands packed palette indices into full palette entries, producing unpadded rows of
        /// SaveLine bytes per pixel.
        /// </summary>
        private static StubDictionary CopyLine(StubDictionary lineAvailable, byte[] managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077886)];
            byte[] target = new byte[lineAvailable.SaveAspect * lineAvailable.OrderComponent * PaneManagerContextEditor.SaveLine(1077890)];
            // The packed row length is the width rounded up by SaveLine values, so each packed row
            // starts on a byte boundary.
            int stride = (lineAvailable.SaveAspect + PaneManagerContextEditor.SaveLine(1077894)) / PaneManagerContextEditor.SaveLine(1077898);
            for (int row = PaneManagerContextEditor.SaveLine(1077910); row < lineAvailable.OrderComponent; row += PaneManagerContextEditor.SaveLine(1077954))
            {
                for (int i = PaneManagerContextEditor.SaveLine(1077914); i < lineAvailable.SaveAspect; i += PaneManagerContextEditor.SaveLine(1077950))
                {
                    byte packed = source[row * stride + i / PaneManagerContextEditor.SaveLine(1077918)];
                    // The index is taken by shifting the packed byte by an amount that depends on
                    // the column's position within the byte, then masking.
                    int index = (packed >> ((PaneManagerContextEditor.SaveLine(1077922) - i % PaneManagerContextEditor.SaveLine(1077926)) & PaneManagerContextEditor.SaveLine(1077930))) & PaneManagerContextEditor.SaveLine(1077934);
                    // The whole palette entry is block-copied, so the palette must hold at least
                    // as many entries as the largest index plus one.
                    Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(1077938) * index, target, PaneManagerContextEditor.SaveLine(1077942) * (row * lineAvailable.SaveAspect + i), PaneManagerContextEditor.SaveLine(1077946));
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077958)] = target;
            return lineAvailable;
        }
        /// <summary>
        /// Same index expansion as CopyLine for a different depth; the shift amount multiplies the
        /// position within the byte by a SaveLine width.
        /// </summary>
        private static StubDictionary ReplaceTextFile(StubDictionary lineAvailable, byte[] managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1077962)];
            byte[] target = new byte[lineAvailable.SaveAspect * lineAvailable.OrderComponent * PaneManagerContextEditor.SaveLine(1077966)];
            int stride = (lineAvailable.SaveAspect + PaneManagerContextEditor.SaveLine(1077970)) / PaneManagerContextEditor.SaveLine(1077974);
            for (int i = PaneManagerContextEditor.SaveLine(1077986); i < lineAvailable.OrderComponent; i += PaneManagerContextEditor.SaveLine(1078034))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1077990); j < lineAvailable.SaveAspect; j += PaneManagerContextEditor.SaveLine(1078030))
                {
                    byte packed = source[i * stride + j / PaneManagerContextEditor.SaveLine(1077994)];
                    // The shift steps down by a SaveLine width per pixel within the byte, so the
                    // first pixel of each byte comes from its highest field.
                    int index = (packed >> ((PaneManagerContextEditor.SaveLine(1077998) - PaneManagerContextEditor.SaveLine(1078002) * (j % PaneManagerContextEditor.SaveLine(1078006))) & PaneManagerContextEditor.SaveLine(1078010))) & PaneManagerContextEditor.SaveLine(1078014);
                    Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(1078018) * index, target, PaneManagerContextEditor.SaveLine(1078022) * (i * lineAvailable.SaveAspect + j), PaneManagerContextEditor.SaveLine(1078026));
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078038)] = target;
            return lineAvailable;
        }
        /// <summary>
        /// Same expansion for a third depth, with its own SaveLine widths, masks and entry size.
        /// </summary>
        private static StubDictionary HidePartition(StubDictionary lineAvailable, byte[] managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078042)];
            byte[] target = new byte[lineAvailable.SaveAspect * lineAvailable.OrderComponent * PaneManagerContextEditor.SaveLine(1078046)];
            int stride = (lineAvailable.SaveAspect + PaneManagerContextEditor.SaveLine(1078050)) / PaneManagerContextEditor.SaveLine(1078054);
            for (int i = PaneManagerContextEditor.SaveLine(1078066); i < lineAvailable.OrderComponent; i += PaneManagerContextEditor.SaveLine(1078114))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1078070); j < lineAvailable.SaveAspect; j += PaneManagerContextEditor.SaveLine(1078110))
                {
                    byte packed = source[i * stride + j / PaneManagerContextEditor.SaveLine(1078074)];
                    int index = (packed >> ((PaneManagerContextEditor.SaveLine(1078078) - PaneManagerContextEditor.SaveLine(1078082) * (j % PaneManagerContextEditor.SaveLine(1078086))) & PaneManagerContextEditor.SaveLine(1078090))) & PaneManagerContextEditor.SaveLine(1078094);
                    Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(1078098) * index, target, PaneManagerContextEditor.SaveLine(1078102) * (i * lineAvailable.SaveAspect + j), PaneManagerContextEditor.SaveLine(1078106));
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078118)] = target;
            return lineAvailable;
        }
        /// <summary>
        /// Expands one index byte per pixel through the palette; the loop walks every source byte,
        /// so the source must have no row padding.
        /// </summary>
        private static StubDictionary DetachStore(StubDictionary lineAvailable, byte[] managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078122)];
            byte[] destinationArray = new byte[lineAvailable.SaveAspect * lineAvailable.OrderComponent * PaneManagerContextEditor.SaveLine(1078126)];
            for (int i = PaneManagerContextEditor.SaveLine(1078130); i < source.Length; i += PaneManagerContextEditor.SaveLine(1078146))
            {
                // Each source byte is used directly as the entry number, so indices beyond the
                // palette's last entry would read past it.
                Buffer.BlockCopy(managerInitialized, PaneManagerContextEditor.SaveLine(1078134) * source[i], destinationArray, PaneManagerContextEditor.SaveLine(1078138) * i, PaneManagerContextEditor.SaveLine(1078142));
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078150)] = destinationArray;
            return lineAvailable;
        }
        /// <summary>
        /// Pads packed or byte-per-pixel rows to an aligned length. The unpadded row length is
        /// derived from the depth, and the padding is skipped when the row is already aligned.
        /// </summary>
        private static StubDictionary PublishReference(StubDictionary lineAvailable)
        {
            int stride = PaneManagerContextEditor.SaveLine(1078154);
            int detachRegistry = lineAvailable.DetachRegistry;
            // Each handled depth rounds the width into bytes with its own SaveLine divisor; one
            // depth uses the width itself and other depths keep the SaveLine default.
            switch (detachRegistry - PaneManagerContextEditor.SaveLine(1078158))
            {
                case 0:
                    stride = (lineAvailable.SaveAspect + PaneManagerContextEditor.SaveLine(1078182)) / PaneManagerContextEditor.SaveLine(1078186);
                    break;
                case 1:
                    stride = (lineAvailable.SaveAspect + PaneManagerContextEditor.SaveLine(1078174)) / PaneManagerContextEditor.SaveLine(1078178);
                    break;
                case 3:
                    stride = (lineAvailable.SaveAspect + PaneManagerContextEditor.SaveLine(1078166)) / PaneManagerContextEditor.SaveLine(1078170);
                    break;
                case 2:
                    break;
                default:
                    if (detachRegistry == PaneManagerContextEditor.SaveLine(1078162))
                    {
                        stride = lineAvailable.SaveAspect;
                    }
                    break;
            }
            int paddedStride = (stride + PaneManagerContextEditor.SaveLine(1078190)) / PaneManagerContextEditor.SaveLine(1078194) * PaneManagerContextEditor.SaveLine(1078198);
            // Copying only when the strides differ leaves already-aligned buffers shared with the
            // caller.
            if ((stride == paddedStride ? 1 : 0) == PaneManagerContextEditor.SaveLine(1078202))
            {
                CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
                byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078206)];
                byte[] target = new byte[paddedStride * lineAvailable.OrderComponent];
                for (int i = PaneManagerContextEditor.SaveLine(1078210); i < lineAvailable.OrderComponent; i += PaneManagerContextEditor.SaveLine(1078214))
                {
                    Buffer.BlockCopy(source, i * stride, target, i * paddedStride, stride);
                }
                commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078218)] = target;
            }
            return lineAvailable;
        }
        /// <summary>
        /// Converts three bytes per pixel through DeviceInfo into a pixel of one of two sizes,
        /// optionally padding rows and swapping two bytes per pixel.
        /// </summary>
        private static StubDictionary ProcessMenu(StubDictionary lineAvailable, bool managerInitialized, bool activeMessage, bool lastPropStore)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            int aspect = lineAvailable.SaveAspect;
            int orderComponent = lineAvailable.OrderComponent;
            // The larger pixel size is used when managerInitialized is set, and its extra byte is
            // preset once since the conversion writes only the colour bytes.
            int pixelSize = managerInitialized ? PaneManagerContextEditor.SaveLine(1078226) : PaneManagerContextEditor.SaveLine(1078222);
            byte[] pixel = new byte[pixelSize];
            if (managerInitialized)
            {
                pixel[PaneManagerContextEditor.SaveLine(1078230)] = (byte)PaneManagerContextEditor.SaveLine(1078234);
            }
            int targetStride = aspect * pixelSize;
            // Row padding depends on lastPropStore and, when that is set, on the extra-byte flag
            // compared with a SaveLine value.
            if ((!lastPropStore ? PaneManagerContextEditor.SaveLine(1078242) : (((managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1078238)) ? 1 : 0)) != 0)
            {
                targetStride = (aspect * PaneManagerContextEditor.SaveLine(1078246) + PaneManagerContextEditor.SaveLine(1078250)) / PaneManagerContextEditor.SaveLine(1078254) * PaneManagerContextEditor.SaveLine(1078258);
            }
            byte[] target = new byte[targetStride * orderComponent];
            int sourceStride = aspect * PaneManagerContextEditor.SaveLine(1078262);
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078266)];
            double[] value = new double[PaneManagerContextEditor.SaveLine(1078270)];
            DeviceInfo deviceInfo = new DeviceInfo();
            int targetRow;
            for (int row = PaneManagerContextEditor.SaveLine(1078274); row < orderComponent; row += PaneManagerContextEditor.SaveLine(1078346))
            {
                int sourceRow = row * sourceStride;
                targetRow = row * targetStride;
                // Source and target columns advance together: the source by a fixed SaveLine step
                // and the target by the chosen pixel size.
                for (int sourceColumn = PaneManagerContextEditor.SaveLine(1078278), targetColumn = PaneManagerContextEditor.SaveLine(1078282); sourceColumn < sourceStride; sourceColumn += PaneManagerContextEditor.SaveLine(1078342), targetColumn += pixelSize)
                {
                    // Each byte is divided by an AttachDrive scale so the converter receives
                    // fractional component values.
                    value[PaneManagerContextEditor.SaveLine(1078286)] = source[sourceRow + sourceColumn] / PaneManagerContextEditor.AttachDrive(1078290);
                    value[PaneManagerContextEditor.SaveLine(1078298)] = source[sourceRow + sourceColumn + PaneManagerContextEditor.SaveLine(1078302)] / PaneManagerContextEditor.AttachDrive(1078306);
                    value[PaneManagerContextEditor.SaveLine(1078314)] = source[sourceRow + sourceColumn + PaneManagerContextEditor.SaveLine(1078318)] / PaneManagerContextEditor.AttachDrive(1078322);
                    deviceInfo.AddAssembly(value, PaneManagerContextEditor.SaveLine(1078330), pixel, PaneManagerContextEditor.SaveLine(1078334));
                    // The shared pixel buffer is copied out after every conversion, so its extra
                    // byte keeps its preset value.
                    Buffer.BlockCopy(pixel, PaneManagerContextEditor.SaveLine(1078338), target, targetRow + targetColumn, pixelSize);
                }
            }
            if (activeMessage)
            {
                int rowLength = aspect * pixelSize;
                for (int l = PaneManagerContextEditor.SaveLine(1078350); l < orderComponent; l += PaneManagerContextEditor.SaveLine(1078366))
                {
                    targetRow = l * targetStride;
                    // The swap covers only the unpadded part of each row, stepping one pixel at a
                    // time.
                    for (int m = PaneManagerContextEditor.SaveLine(1078354); m < rowLength; m += pixelSize)
                    {
                        int index = targetRow + m;
                        byte swap = target[index];
                        target[index] = target[index + PaneManagerContextEditor.SaveLine(1078358)];
                        target[index + PaneManagerContextEditor.SaveLine(1078362)] = swap;
                    }
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078370)] = target;
            return lineAvailable;
        }
        /// <summary>
        /// Converts four samples per pixel into three through BitmapEditor.OrderPartition, writing
        /// pixels of one of two sizes with optional padding and a two-byte swap.
        /// </summary>
        private static StubDictionary SelectMenuItem(StubDictionary lineAvailable, bool managerInitialized, bool activeMessage, bool lastPropStore)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            int aspect = lineAvailable.SaveAspect;
            int orderComponent = lineAvailable.OrderComponent;
            int pixelSize = managerInitialized ? PaneManagerContextEditor.SaveLine(1078378) : PaneManagerContextEditor.SaveLine(1078374);
            byte[] pixel = new byte[pixelSize];
            if (managerInitialized)
            {
                pixel[PaneManagerContextEditor.SaveLine(1078382)] = (byte)PaneManagerContextEditor.SaveLine(1078386);
            }
            int targetStride = aspect * pixelSize;
            if ((!lastPropStore ? PaneManagerContextEditor.SaveLine(1078394) : (((managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1078390)) ? 1 : 0)) != 0)
            {
                targetStride = (aspect * PaneManagerContextEditor.SaveLine(1078398) + PaneManagerContextEditor.SaveLine(1078402)) / PaneManagerContextEditor.SaveLine(1078406) * PaneManagerContextEditor.SaveLine(1078410);
            }
            byte[] target = new byte[targetStride * orderComponent];
            int sourceStride = aspect * PaneManagerContextEditor.SaveLine(1078414);
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078418)];
            double[] components = new double[PaneManagerContextEditor.SaveLine(1078422)];
            // The three outputs start from AttachDrive defaults because the converter takes them
            // by reference and they carry over between pixels.
            double red = PaneManagerContextEditor.AttachDrive(1078426);
            double green = PaneManagerContextEditor.AttachDrive(1078434);
            double blue = PaneManagerContextEditor.AttachDrive(1078442);
            int targetRow;
            for (int row = PaneManagerContextEditor.SaveLine(1078450); row < orderComponent; row += PaneManagerContextEditor.SaveLine(1078594))
            {
                int sourceRow = row * sourceStride;
                targetRow = row * targetStride;
                for (int sourceColumn = PaneManagerContextEditor.SaveLine(1078454), targetColumn = PaneManagerContextEditor.SaveLine(1078458); sourceColumn < sourceStride; sourceColumn += PaneManagerContextEditor.SaveLine(1078590), targetColumn += pixelSize)
                {
                    // All four samples are divided by AttachDrive scales before conversion.
                    components[PaneManagerContextEditor.SaveLine(1078462)] = source[sourceRow + sourceColumn] / PaneManagerContextEditor.AttachDrive(1078466);
                    components[PaneManagerContextEditor.SaveLine(1078474)] = source[sourceRow + sourceColumn + PaneManagerContextEditor.SaveLine(1078478)] / PaneManagerContextEditor.AttachDrive(1078482);
                    components[PaneManagerContextEditor.SaveLine(1078490)] = source[sourceRow + sourceColumn + PaneManagerContextEditor.SaveLine(1078494)] / PaneManagerContextEditor.AttachDrive(1078498);
                    components[PaneManagerContextEditor.SaveLine(1078506)] = source[sourceRow + sourceColumn + PaneManagerContextEditor.SaveLine(1078510)] / PaneManagerContextEditor.AttachDrive(1078514);
                    BitmapEditor.OrderPartition(components, PaneManagerContextEditor.SaveLine(1078522), ref red, ref green, ref blue);
                    // The results are scaled and offset by AttachDrive values and narrowed to
                    // bytes; the narrowing wraps rather than clamps.
                    pixel[PaneManagerContextEditor.SaveLine(1078526)] = (byte)(red * PaneManagerContextEditor.AttachDrive(1078530) + PaneManagerContextEditor.AttachDrive(1078538));
                    pixel[PaneManagerContextEditor.SaveLine(1078546)] = (byte)(green * PaneManagerContextEditor.AttachDrive(1078550) + PaneManagerContextEditor.AttachDrive(1078558));
                    pixel[PaneManagerContextEditor.SaveLine(1078566)] = (byte)(blue * PaneManagerContextEditor.AttachDrive(1078570) + PaneManagerContextEditor.AttachDrive(1078578));
                    Buffer.BlockCopy(pixel, PaneManagerContextEditor.SaveLine(1078586), target, targetRow + targetColumn, pixelSize);
                }
            }
            if (activeMessage)
            {
                int rowLength = aspect * pixelSize;
                for (int l = PaneManagerContextEditor.SaveLine(1078598); l < orderComponent; l += PaneManagerContextEditor.SaveLine(1078614))
                {
                    targetRow = l * targetStride;
                    for (int m = PaneManagerContextEditor.SaveLine(1078602); m < rowLength; m += pixelSize)
                    {
                        int index = targetRow + m;
                        byte swap = target[index];
                        target[index] = target[index + PaneManagerContextEditor.SaveLine(1078606)];
                        target[index + PaneManagerContextEditor.SaveLine(1078610)] = swap;
                    }
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078618)] = target;
            return lineAvailable;
        }
        /// <summary>
        /// Converts three samples per pixel through MethodStack, with the first sample scaled and
        /// the other two shifted by SaveLine amounts before conversion.
        /// </summary>
        private static StubDictionary DisableAssistant(StubDictionary lineAvailable, bool managerInitialized, bool activeMessage, bool lastPropStore)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            int aspect = lineAvailable.SaveAspect;
            int orderComponent = lineAvailable.OrderComponent;
            int pixelSize = managerInitialized ? PaneManagerContextEditor.SaveLine(1078626) : PaneManagerContextEditor.SaveLine(1078622);
            byte[] pixel = new byte[pixelSize];
            if (managerInitialized)
            {
                pixel[PaneManagerContextEditor.SaveLine(1078630)] = (byte)PaneManagerContextEditor.SaveLine(1078634);
            }
            int targetStride = aspect * pixelSize;
            if ((!lastPropStore ? PaneManagerContextEditor.SaveLine(1078642) : (((managerInitialized ? 1 : 0) == PaneManagerContextEditor.SaveLine(1078638)) ? 1 : 0)) != 0)
            {
                targetStride = (aspect * PaneManagerContextEditor.SaveLine(1078646) + PaneManagerContextEditor.SaveLine(1078650)) / PaneManagerContextEditor.SaveLine(1078654) * PaneManagerContextEditor.SaveLine(1078658);
            }
            byte[] target = new byte[targetStride * orderComponent];
            int sourceStride = aspect * PaneManagerContextEditor.SaveLine(1078662);
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078666)];
            double[] value = new double[PaneManagerContextEditor.SaveLine(1078670)];
            MethodStack methodStack = new MethodStack();
            int targetRow;
            for (int row = PaneManagerContextEditor.SaveLine(1078674); row < orderComponent; row += PaneManagerContextEditor.SaveLine(1078746))
            {
                int sourceRow = row * sourceStride;
                targetRow = row * targetStride;
                for (int sourceColumn = PaneManagerContextEditor.SaveLine(1078678), targetColumn = PaneManagerContextEditor.SaveLine(1078682); sourceColumn < sourceStride; sourceColumn += PaneManagerContextEditor.SaveLine(1078742), targetColumn += pixelSize)
                {
                    // The first sample is divided and then multiplied by AttachDrive values,
                    // putting it into the range MethodStack expects.
                    value[PaneManagerContextEditor.SaveLine(1078686)] = source[sourceRow + sourceColumn] / PaneManagerContextEditor.AttachDrive(1078690) * PaneManagerContextEditor.AttachDrive(1078698);
                    // The second and third samples are recentred by subtracting SaveLine values,
                    // so they may become negative.
                    value[PaneManagerContextEditor.SaveLine(1078706)] = source[sourceRow + sourceColumn + PaneManagerContextEditor.SaveLine(1078710)] - PaneManagerContextEditor.SaveLine(1078714);
                    value[PaneManagerContextEditor.SaveLine(1078718)] = source[sourceRow + sourceColumn + PaneManagerContextEditor.SaveLine(1078722)] - PaneManagerContextEditor.SaveLine(1078726);
                    methodStack.AddAssembly(value, PaneManagerContextEditor.SaveLine(1078730), pixel, PaneManagerContextEditor.SaveLine(1078734));
                    Buffer.BlockCopy(pixel, PaneManagerContextEditor.SaveLine(1078738), target, targetRow + targetColumn, pixelSize);
                }
            }
            if (activeMessage)
            {
                int rowLength = aspect * pixelSize;
                for (int l = PaneManagerContextEditor.SaveLine(1078750); l < orderComponent; l += PaneManagerContextEditor.SaveLine(1078766))
                {
                    targetRow = l * targetStride;
                    for (int m = PaneManagerContextEditor.SaveLine(1078754); m < rowLength; m += pixelSize)
                    {
                        int index = targetRow + m;
                        byte swap = target[index];
                        target[index] = target[index + PaneManagerContextEditor.SaveLine(1078758)];
                        target[index + PaneManagerContextEditor.SaveLine(1078762)] = swap;
                    }
                }
            }
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078770)] = target;
            return lineAvailable;
        }
        /// <summary>
        /// Changes the extra byte of every pixel whose channels lie inside the colour key range;
        /// the key holds a lower and an upper bound per channel.
        /// </summary>
        private static StubDictionary AddAssembly(StubDictionary lineAvailable, int[] managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] pixels = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078774)];
            for (int i = PaneManagerContextEditor.SaveLine(1078778); i < pixels.Length; i += PaneManagerContextEditor.SaveLine(1078838))
            {
                // The first three comparisons check lower and upper bounds for the first channel
                // and the lower bound for the second. The remaining comparisons, including the
                // final upper bound, are done in the next statement.
                bool inRange = pixels[i] >= managerInitialized[PaneManagerContextEditor.SaveLine(1078782)]
                    && pixels[i] <= managerInitialized[PaneManagerContextEditor.SaveLine(1078786)]
                    && pixels[i + PaneManagerContextEditor.SaveLine(1078790)] >= managerInitialized[PaneManagerContextEditor.SaveLine(1078794)]
                    && pixels[i + PaneManagerContextEditor.SaveLine(1078798)] <= managerInitialized[PaneManagerContextEditor.SaveLine(1078802)]
                    && pixels[i + PaneManagerContextEditor.SaveLine(1078806)] >= managerInitialized[PaneManagerContextEditor.SaveLine(1078810)];
                // A pixel inside the tested bounds is marked only when its last compared sample
                // does not exceed the key's upper bound, as tested against the SaveLine flag.
                bool masked = (!inRange ? PaneManagerContextEditor.SaveLine(1078826) : (((pixels[i + PaneManagerContextEditor.SaveLine(1078814)] > managerInitialized[PaneManagerContextEditor.SaveLine(1078818)] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1078822)) ? 1 : 0)) != 0;
                if (masked)
                {
                    pixels[i + PaneManagerContextEditor.SaveLine(1078830)] = (byte)PaneManagerContextEditor.SaveLine(1078834);
                }
            }
            return lineAvailable;
        }
        /// <summary>
        /// Merges a packed one-bit mask into the image's extra byte. When sizes differ it enlarges
        /// the smaller side by resampling, updating the image's recorded size if the image grows.
        /// </summary>
        private static StubDictionary CopyMethod(StubDictionary lineAvailable, bool managerInitialized)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] pixels = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078842)];
            CommandQueue maskQueue = lineAvailable.BuildBitmap.DetachVector as CommandQueue;
            byte[] mask = maskQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078846)];
            int height = lineAvailable.OrderComponent;
            int width = lineAvailable.SaveAspect;
            // expanded starts from a SaveLine flag and is set again when FreeView turns the packed
            // mask into one byte per pixel.
            bool expanded = PaneManagerContextEditor.SaveLine(1078850) != 0;
            bool resize = (width != lineAvailable.BuildBitmap.SaveAspect ? PaneManagerContextEditor.SaveLine(1078862) : (((height == lineAvailable.BuildBitmap.OrderComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(1078858)) ? 1 : 0)) != 0;
            if (resize)
            {
                // If the image is larger than the mask in either direction, the mask is resampled
                // up to the image size.
                if ((width > lineAvailable.BuildBitmap.SaveAspect ? PaneManagerContextEditor.SaveLine(1078866) : (height > lineAvailable.BuildBitmap.OrderComponent ? 1 : 0)) != 0)
                {
                    mask = FreeView(mask, lineAvailable.BuildBitmap.SaveAspect, lineAvailable.BuildBitmap.OrderComponent, width, height);
                    expanded = PaneManagerContextEditor.SaveLine(1078870) != 0;
                }
                else if ((width < lineAvailable.BuildBitmap.SaveAspect ? PaneManagerContextEditor.SaveLine(1078874) : (height < lineAvailable.BuildBitmap.OrderComponent ? 1 : 0)) != 0)
                {
                    // Small images are enlarged with the blending ExitToolbar and larger ones with
                    // the nearest-sample OrderComponent.
                    if ((width < PaneManagerContextEditor.SaveLine(1078878) ? PaneManagerContextEditor.SaveLine(1078886) : (height < PaneManagerContextEditor.SaveLine(1078882) ? 1 : 0)) != 0)
                    {
                        pixels = ExitToolbar(pixels, width, height, lineAvailable.BuildBitmap.SaveAspect, lineAvailable.BuildBitmap.OrderComponent);
                    }
                    else
                    {
                        pixels = OrderComponent(pixels, width, height, lineAvailable.BuildBitmap.SaveAspect, lineAvailable.BuildBitmap.OrderComponent);
                    }
                    // After the image grows, its rows and recorded width and height switch to the
                    // mask's size so the merge loops below index both alike.
                    commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1078890)] = pixels;
                    int size = lineAvailable.BuildBitmap.SaveAspect;
                    lineAvailable.SaveAspect = size;
                    width = size;
                    size = lineAvailable.BuildBitmap.OrderComponent;
                    lineAvailable.OrderComponent = size;
                    height = size;
                }
                else
                {
                    // Mixed cases, where one direction is smaller and the other not larger,
                    // resample the mask to the image size.
                    mask = FreeView(mask, lineAvailable.BuildBitmap.SaveAspect, lineAvailable.BuildBitmap.OrderComponent, width, height);
                    expanded = PaneManagerContextEditor.SaveLine(1078894) != 0;
                }
            }
            int rowStart;
            int maskRow;
            int packed;
            if (expanded)
            {
                for (int row = PaneManagerContextEditor.SaveLine(1078898); row < height; row += PaneManagerContextEditor.SaveLine(1078918))
                {
                    rowStart = row * width;
                    for (int column = PaneManagerContextEditor.SaveLine(1078902); column < width; column += PaneManagerContextEditor.SaveLine(1078914))
                    {
                        // An expanded mask supplies one byte per pixel, copied straight into the
                        // extra byte.
                        pixels[PaneManagerContextEditor.SaveLine(1078906) * (rowStart + column) + PaneManagerContextEditor.SaveLine(1078910)] = mask[rowStart + column];
                    }
                }
            }
            else
            {
                // Packed mask rows are the width rounded up by SaveLine values; each pixel's bit
                // is shifted out by its column position within the byte and scaled by a SaveLine
                // factor.
                int maskStride = (width + PaneManagerContextEditor.SaveLine(1078922)) / PaneManagerContextEditor.SaveLine(1078926);
                for (int row = PaneManagerContextEditor.SaveLine(1078930); row < height; row += PaneManagerContextEditor.SaveLine(1078974))
                {
                    rowStart = row * width;
                    maskRow = row * maskStride;
                    for (int column = PaneManagerContextEditor.SaveLine(1078934); column < width; column += PaneManagerContextEditor.SaveLine(1078970))
                    {
                        packed = mask[maskRow + column / PaneManagerContextEditor.SaveLine(1078938)];
                        pixels[PaneManagerContextEditor.SaveLine(1078942) * (rowStart + column) + PaneManagerContextEditor.SaveLine(1078946)] = (byte)(PaneManagerContextEditor.SaveLine(1078950) * ((packed >> ((PaneManagerContextEditor.SaveLine(1078954) - column % PaneManagerContextEditor.SaveLine(1078958)) & PaneManagerContextEditor.SaveLine(1078962))) & PaneManagerContextEditor.SaveLine(1078966)));
                    }
                }
            }
            // This second packed pass, and the clearing of BuildBitmap, happen only when the
            // SaveLine test and the size comparison allow; otherwise the record keeps its mask
            // image.
            if ((width != lineAvailable.BuildBitmap.SaveAspect ? PaneManagerContextEditor.SaveLine(1078978) : (height == lineAvailable.BuildBitmap.OrderComponent ? 1 : 0)) != 0)
            {
                int maskStride = (width + PaneManagerContextEditor.SaveLine(1078982)) / PaneManagerContextEditor.SaveLine(1078986);
                for (int row = PaneManagerContextEditor.SaveLine(1078990); row < height; row += PaneManagerContextEditor.SaveLine(1079034))
                {
                    rowStart = row * width;
                    maskRow = row * maskStride;
                    for (int column = PaneManagerContextEditor.SaveLine(1078994); column < width; column += PaneManagerContextEditor.SaveLine(1079030))
                    {
                        packed = mask[maskRow + column / PaneManagerContextEditor.SaveLine(1078998)];
                        pixels[PaneManagerContextEditor.SaveLine(1079002) * (rowStart + column) + PaneManagerContextEditor.SaveLine(1079006)] = (byte)(PaneManagerContextEditor.SaveLine(1079010) * ((packed >> ((PaneManagerContextEditor.SaveLine(1079014) - column % PaneManagerContextEditor.SaveLine(1079018)) & PaneManagerContextEditor.SaveLine(1079022))) & PaneManagerContextEditor.SaveLine(1079026)));
                    }
                }
                // Clearing BuildBitmap stops later code from merging the same mask again.
                lineAvailable.BuildBitmap = null;
            }
            return lineAvailable;
        }
        /// <summary>
        /// Merges a one-byte-per-sample mask into the image's extra byte, resampling the mask or
        /// the image first when their sizes differ.
        /// </summary>
        private static StubDictionary DisposeGroup(StubDictionary lineAvailable)
        {
            CommandQueue commandQueue = lineAvailable.DetachVector as CommandQueue;
            byte[] pixels = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1079038)];
            CommandQueue maskQueue = lineAvailable.BuildBitmap.DetachVector as CommandQueue;
            byte[] mask = maskQueue.ClearResource[PaneManagerContextEditor.SaveLine(1079042)];
            int height = lineAvailable.OrderComponent;
            int width = lineAvailable.SaveAspect;
            bool resize = (width != lineAvailable.BuildBitmap.SaveAspect ? PaneManagerContextEditor.SaveLine(1079050) : (((height == lineAvailable.BuildBitmap.OrderComponent ? 1 : 0) == PaneManagerContextEditor.SaveLine(1079046)) ? 1 : 0)) != 0;
            if (resize)
            {
                if ((width > lineAvailable.BuildBitmap.SaveAspect ? PaneManagerContextEditor.SaveLine(1079054) : (height > lineAvailable.BuildBitmap.OrderComponent ? 1 : 0)) != 0)
                {
                    // An image larger than the mask in either direction gets the mask resampled up
                    // with EditBuilder.
                    mask = EditBuilder(mask, lineAvailable.BuildBitmap.SaveAspect, lineAvailable.BuildBitmap.OrderComponent, width, height);
                }
                else if ((width != PaneManagerContextEditor.SaveLine(1079058) ? PaneManagerContextEditor.SaveLine(1079066) : (height == PaneManagerContextEditor.SaveLine(1079062) ? 1 : 0)) != 0)
                {
                    // When the image has the SaveLine-given dimensions, its first pixel is
                    // repeated across the whole mask size instead of resampling.
                    int count = lineAvailable.BuildBitmap.SaveAspect * lineAvailable.BuildBitmap.OrderComponent;
                    byte[] filled = new byte[count * PaneManagerContextEditor.SaveLine(1079070)];
                    for (int i = PaneManagerContextEditor.SaveLine(1079074); i < count; i += PaneManagerContextEditor.SaveLine(1079086))
                    {
                        // Each copy takes the bytes at the same SaveLine offset in the old buffer,
                        // so every new pixel is a copy of that one pixel.
                        Buffer.BlockCopy(pixels, PaneManagerContextEditor.SaveLine(1079078), filled, i, PaneManagerContextEditor.SaveLine(1079082));
                    }
                    pixels = filled;
                    commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1079090)] = pixels;
                    lineAvailable.SaveAspect = lineAvailable.BuildBitmap.SaveAspect;
                    lineAvailable.OrderComponent = lineAvailable.BuildBitmap.OrderComponent;
                    height = lineAvailable.OrderComponent;
                    width = lineAvailable.SaveAspect;
                }
                else if ((!(width < lineAvailable.BuildBitmap.SaveAspect || height < lineAvailable.BuildBitmap.OrderComponent) ? PaneManagerContextEditor.SaveLine(1079106) : (width < PaneManagerContextEditor.SaveLine(1079094) ? PaneManagerContextEditor.SaveLine(1079102) : (height < PaneManagerContextEditor.SaveLine(1079098) ? 1 : 0))) != 0)
                {
                    // A smaller image below the SaveLine size limits is enlarged to the mask size
                    // with blending, and its recorded size is updated.
                    pixels = ExitToolbar(pixels, width, height, lineAvailable.BuildBitmap.SaveAspect, lineAvailable.BuildBitmap.OrderComponent);
                    commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1079110)] = pixels;
                    lineAvailable.SaveAspect = lineAvailable.BuildBitmap.SaveAspect;
                    lineAvailable.OrderComponent = lineAvailable.BuildBitmap.OrderComponent;
                    height = lineAvailable.OrderComponent;
                    width = lineAvailable.SaveAspect;
                }
                else
                {
                    // Other cases resample the mask to the image size instead.
                    mask = EditBuilder(mask, lineAvailable.BuildBitmap.SaveAspect, lineAvailable.BuildBitmap.OrderComponent, width, height);
                }
            }
            for (int row = PaneManagerContextEditor.SaveLine(1079114); row < height; row += PaneManagerContextEditor.SaveLine(1079134))
            {
                int rowStart = row * width;
                for (int column = PaneManagerContextEditor.SaveLine(1079118); column < width; column += PaneManagerContextEditor.SaveLine(1079130))
                {
                    // Each mask byte goes into the extra byte of the matching pixel; both arrays
                    // are indexed by the same row-major position.
                    pixels[PaneManagerContextEditor.SaveLine(1079122) * (rowStart + column) + PaneManagerContextEditor.SaveLine(1079126)] = mask[rowStart + column];
                }
            }
            // The mask image is cleared once merged so the merge step does not run twice.
            lineAvailable.BuildBitmap = null;
            return lineAvailable;
        }
        /// <summary>
        /// Reduces a mask with multi-byte samples to one byte per sample by keeping every
        /// SaveLine-th byte, then merges it with DisposeGroup.
        /// </summary>
        private static StubDictionary SaveAspect(StubDictionary lineAvailable)
        {
            CommandQueue commandQueue = lineAvailable.BuildBitmap.DetachVector as CommandQueue;
            byte[] source = commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1079138)];
            byte[] target = new byte[lineAvailable.BuildBitmap.SaveAspect * lineAvailable.BuildBitmap.OrderComponent];
            // The loop stops at the source length divided by the sample size, so any trailing
            // partial sample is ignored.
            for (int i = PaneManagerContextEditor.SaveLine(1079142); i < source.Length / PaneManagerContextEditor.SaveLine(1079154); i += PaneManagerContextEditor.SaveLine(1079150))
            {
                target[i] = source[PaneManagerContextEditor.SaveLine(1079146) * i];
            }
            // The mask's own rows are replaced, which changes the mask record that DisposeGroup
            // then reads.
            commandQueue.ClearResource[PaneManagerContextEditor.SaveLine(1079158)] = target;
            return DisposeGroup(lineAvailable);
        }
        /// <summary>
        /// Resizes four-byte pixels by taking the nearest source sample. Example: source width 2
        /// and target width 4 give scaleX 2, so target column 3 reads source column (int)(3 / 2.0)
        /// = 1.
        /// </summary>
        private static byte[] OrderComponent(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            byte[] target = new byte[lastPropStore * childVariable * PaneManagerContextEditor.SaveLine(1079162)];
            double scaleX = (double)lastPropStore / (double)managerInitialized;
            double scaleY = (double)childVariable / (double)activeMessage;
            for (int i = PaneManagerContextEditor.SaveLine(1079166); i < childVariable; i += PaneManagerContextEditor.SaveLine(1079230))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1079170); j < lastPropStore; j += PaneManagerContextEditor.SaveLine(1079226))
                {
                    int sourceX = (int)(j / scaleX);
                    int sourceY = (int)(i / scaleY);
                    target[PaneManagerContextEditor.SaveLine(1079174) * (i * lastPropStore + j)] = lineAvailable[PaneManagerContextEditor.SaveLine(1079178) * (sourceY * managerInitialized + sourceX)];
                    target[PaneManagerContextEditor.SaveLine(1079182) * (i * lastPropStore + j) + PaneManagerContextEditor.SaveLine(1079186)] = lineAvailable[PaneManagerContextEditor.SaveLine(1079190) * (sourceY * managerInitialized + sourceX) + PaneManagerContextEditor.SaveLine(1079194)];
                    target[PaneManagerContextEditor.SaveLine(1079198) * (i * lastPropStore + j) + PaneManagerContextEditor.SaveLine(1079202)] = lineAvailable[PaneManagerContextEditor.SaveLine(1079206) * (sourceY * managerInitialized + sourceX) + PaneManagerContextEditor.SaveLine(1079210)];
                    // The fourth byte of each target pixel is set to a SaveLine value instead of
                    // being copied from the source.
                    target[PaneManagerContextEditor.SaveLine(1079214) * (i * lastPropStore + j) + PaneManagerContextEditor.SaveLine(1079218)] = (byte)PaneManagerContextEditor.SaveLine(1079222);
                }
            }
            return target;
        }
        /// <summary>
        /// Resizes four-byte pixels by blending the four surrounding source samples for each of
        /// three channels, weighted by the fractional position.
        /// </summary>
        private static byte[] ExitToolbar(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            byte[] target = new byte[lastPropStore * childVariable * PaneManagerContextEditor.SaveLine(1079234)];
            double scaleX = (double)lastPropStore / (double)managerInitialized;
            double scaleY = (double)childVariable / (double)activeMessage;
            for (int i = PaneManagerContextEditor.SaveLine(1079238); i < childVariable; i += PaneManagerContextEditor.SaveLine(1079474))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1079242); j < lastPropStore; j += PaneManagerContextEditor.SaveLine(1079470))
                {
                    // Example: with scaleX 2, target column 5 maps to source position 2.5, so left
                    // is 2 and fractionX is 0.5.
                    double sourceX = j / scaleX;
                    double sourceY = i / scaleY;
                    int left = (int)Math.Floor(j / scaleX);
                    int top = (int)Math.Floor(i / scaleY);
                    // The right and bottom neighbours fall back to the same sample at the last
                    // column or row, so reads never step past the source edge.
                    int right = left < managerInitialized - PaneManagerContextEditor.SaveLine(1079246) ? left + PaneManagerContextEditor.SaveLine(1079250) : left;
                    int bottom = top < activeMessage - PaneManagerContextEditor.SaveLine(1079254) ? top + PaneManagerContextEditor.SaveLine(1079258) : top;
                    double fractionX = sourceX - left;
                    double fractionY = sourceY - top;
                    byte topLeft = lineAvailable[PaneManagerContextEditor.SaveLine(1079262) * (top * managerInitialized + left)];
                    byte topRight = lineAvailable[PaneManagerContextEditor.SaveLine(1079266) * (top * managerInitialized + right)];
                    byte bottomRight = lineAvailable[PaneManagerContextEditor.SaveLine(1079270) * (bottom * managerInitialized + right)];
                    byte bottomLeft = lineAvailable[PaneManagerContextEditor.SaveLine(1079274) * (bottom * managerInitialized + left)];
                    // Math.Round rounds the blended value, and the cast to byte narrows it without
                    // clamping.
                    byte red = (byte)Math.Round(topLeft * (PaneManagerContextEditor.AttachDrive(1079278) - fractionX) * (PaneManagerContextEditor.AttachDrive(1079286) - fractionY) + topRight * fractionX * (PaneManagerContextEditor.AttachDrive(1079294) - fractionY) + bottomLeft * (PaneManagerContextEditor.AttachDrive(1079302) - fractionX) * fractionY + bottomRight * fractionX * fractionY);
                    topLeft = lineAvailable[PaneManagerContextEditor.SaveLine(1079310) * (top * managerInitialized + left) + PaneManagerContextEditor.SaveLine(1079314)];
                    topRight = lineAvailable[PaneManagerContextEditor.SaveLine(1079318) * (top * managerInitialized + right) + PaneManagerContextEditor.SaveLine(1079322)];
                    bottomRight = lineAvailable[PaneManagerContextEditor.SaveLine(1079326) * (bottom * managerInitialized + right) + PaneManagerContextEditor.SaveLine(1079330)];
                    bottomLeft = lineAvailable[PaneManagerContextEditor.SaveLine(1079334) * (bottom * managerInitialized + left) + PaneManagerContextEditor.SaveLine(1079338)];
                    byte green = (byte)Math.Round(topLeft * (PaneManagerContextEditor.AttachDrive(1079342) - fractionX) * (PaneManagerContextEditor.AttachDrive(1079350) - fractionY) + topRight * fractionX * (PaneManagerContextEditor.AttachDrive(1079358) - fractionY) + bottomLeft * (PaneManagerContextEditor.AttachDrive(1079366) - fractionX) * fractionY + bottomRight * fractionX * fractionY);
                    topLeft = lineAvailable[PaneManagerContextEditor.SaveLine(1079374) * (top * managerInitialized + left) + PaneManagerContextEditor.SaveLine(1079378)];
                    topRight = lineAvailable[PaneManagerContextEditor.SaveLine(1079382) * (top * managerInitialized + right) + PaneManagerContextEditor.SaveLine(1079386)];
                    bottomRight = lineAvailable[PaneManagerContextEditor.SaveLine(1079390) * (bottom * managerInitialized + right) + PaneManagerContextEditor.SaveLine(1079394)];
                    bottomLeft = lineAvailable[PaneManagerContextEditor.SaveLine(1079398) * (bottom * managerInitialized + left) + PaneManagerContextEditor.SaveLine(1079402)];
                    byte blue = (byte)Math.Round(topLeft * (PaneManagerContextEditor.AttachDrive(1079406) - fractionX) * (PaneManagerContextEditor.AttachDrive(1079414) - fractionY) + topRight * fractionX * (PaneManagerContextEditor.AttachDrive(1079422) - fractionY) + bottomLeft * (PaneManagerContextEditor.AttachDrive(1079430) - fractionX) * fractionY + bottomRight * fractionX * fractionY);
                    target[PaneManagerContextEditor.SaveLine(1079438) * (i * lastPropStore + j)] = red;
                    target[PaneManagerContextEditor.SaveLine(1079442) * (i * lastPropStore + j) + PaneManagerContextEditor.SaveLine(1079446)] = green;
                    target[PaneManagerContextEditor.SaveLine(1079450) * (i * lastPropStore + j) + PaneManagerContextEditor.SaveLine(1079454)] = blue;
                    target[PaneManagerContextEditor.SaveLine(1079458) * (i * lastPropStore + j) + PaneManagerContextEditor.SaveLine(1079462)] = (byte)PaneManagerContextEditor.SaveLine(1079466);
                }
            }
            return target;
        }
        /// <summary>
        /// Resizes a one-byte-per-sample mask by blending its four neighbours, using the same
        /// position and edge rules as ExitToolbar.
        /// </summary>
        private static byte[] EditBuilder(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            byte[] target = new byte[lastPropStore * childVariable];
            double scaleX = (double)lastPropStore / (double)managerInitialized;
            double scaleY = (double)childVariable / (double)activeMessage;
            for (int i = PaneManagerContextEditor.SaveLine(1079478); i < childVariable; i += PaneManagerContextEditor.SaveLine(1079538))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1079482); j < lastPropStore; j += PaneManagerContextEditor.SaveLine(1079534))
                {
                    double sourceX = j / scaleX;
                    double sourceY = i / scaleY;
                    int left = (int)Math.Floor(j / scaleX);
                    int top = (int)Math.Floor(i / scaleY);
                    int right = left < managerInitialized - PaneManagerContextEditor.SaveLine(1079486) ? left + PaneManagerContextEditor.SaveLine(1079490) : left;
                    int bottom = top < activeMessage - PaneManagerContextEditor.SaveLine(1079494) ? top + PaneManagerContextEditor.SaveLine(1079498) : top;
                    double fractionX = sourceX - left;
                    double fractionY = sourceY - top;
                    byte topLeft = lineAvailable[top * managerInitialized + left];
                    byte topRight = lineAvailable[top * managerInitialized + right];
                    byte bottomRight = lineAvailable[bottom * managerInitialized + right];
                    byte bottomLeft = lineAvailable[bottom * managerInitialized + left];
                    // Each output sample is a weighted blend of the four neighbours, rounded
                    // before narrowing.
                    byte value = (byte)Math.Round(topLeft * (PaneManagerContextEditor.AttachDrive(1079502) - fractionX) * (PaneManagerContextEditor.AttachDrive(1079510) - fractionY) + topRight * fractionX * (PaneManagerContextEditor.AttachDrive(1079518) - fractionY) + bottomLeft * (PaneManagerContextEditor.AttachDrive(1079526) - fractionX) * fractionY + bottomRight * fractionX * fractionY);
                    target[i * lastPropStore + j] = value;
                }
            }
            return target;
        }
        /// <summary>
        /// Resizes a packed one-bit mask into one byte per sample, reading each neighbour's bit and
        /// scaling it by a SaveLine factor before blending.
        /// </summary>
        private static byte[] FreeView(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
        {
            byte[] target = new byte[lastPropStore * childVariable];
            double scaleX = (double)lastPropStore / (double)managerInitialized;
            double scaleY = (double)childVariable / (double)activeMessage;
            // Packed source rows are the source width rounded up into bytes, so each row starts on
            // a byte boundary.
            int stride = (managerInitialized + PaneManagerContextEditor.SaveLine(1079542)) / PaneManagerContextEditor.SaveLine(1079546);
            for (int i = PaneManagerContextEditor.SaveLine(1079550); i < childVariable; i += PaneManagerContextEditor.SaveLine(1079706))
            {
                for (int j = PaneManagerContextEditor.SaveLine(1079554); j < lastPropStore; j += PaneManagerContextEditor.SaveLine(1079702))
                {
                    double sourceX = j / scaleX;
                    double sourceY = i / scaleY;
                    int left = (int)Math.Floor(j / scaleX);
                    int top = (int)Math.Floor(i / scaleY);
                    int right = left < managerInitialized - PaneManagerContextEditor.SaveLine(1079558) ? left + PaneManagerContextEditor.SaveLine(1079562) : left;
                    int bottom = top < activeMessage - PaneManagerContextEditor.SaveLine(1079566) ? top + PaneManagerContextEditor.SaveLine(1079570) : top;
                    double fractionX = sourceX - left;
                    double fractionY = sourceY - top;
                    // Each neighbour's byte is found from its row and column divided by a SaveLine
                    // width, and its bit is picked by the column's position within that byte.
                    byte packed = lineAvailable[top * stride + left / PaneManagerContextEditor.SaveLine(1079574)];
                    byte topLeft = (byte)(PaneManagerContextEditor.SaveLine(1079578) * ((packed >> ((PaneManagerContextEditor.SaveLine(1079582) - left % PaneManagerContextEditor.SaveLine(1079586)) & PaneManagerContextEditor.SaveLine(1079590))) & PaneManagerContextEditor.SaveLine(1079594)));
                    packed = lineAvailable[top * stride + right / PaneManagerContextEditor.SaveLine(1079598)];
                    byte topRight = (byte)(PaneManagerContextEditor.SaveLine(1079602) * ((packed >> ((PaneManagerContextEditor.SaveLine(1079606) - right % PaneManagerContextEditor.SaveLine(1079610)) & PaneManagerContextEditor.SaveLine(1079614))) & PaneManagerContextEditor.SaveLine(1079618)));
                    packed = lineAvailable[bottom * stride + right / PaneManagerContextEditor.SaveLine(1079622)];
                    byte bottomRight = (byte)(PaneManagerContextEditor.SaveLine(1079626) * ((packed >> ((PaneManagerContextEditor.SaveLine(1079630) - right % PaneManagerContextEditor.SaveLine(1079634)) & PaneManagerContextEditor.SaveLine(1079638))) & PaneManagerContextEditor.SaveLine(1079642)));
                    packed = lineAvailable[bottom * stride + left / PaneManagerContextEditor.SaveLine(1079646)];
                    byte bottomLeft = (byte)(PaneManagerContextEditor.SaveLine(1079650) * ((packed >> ((PaneManagerContextEditor.SaveLine(1079654) - left % PaneManagerContextEditor.SaveLine(1079658)) & PaneManagerContextEditor.SaveLine(1079662))) & PaneManagerContextEditor.SaveLine(1079666)));
                    // The four unpacked neighbours are blended with the same weights as
                    // EditBuilder, so edges between set and clear bits become intermediate values.
                    byte value = (byte)Math.Round(topLeft * (PaneManagerContextEditor.AttachDrive(1079670) - fractionX) * (PaneManagerContextEditor.AttachDrive(1079678) - fractionY) + topRight * fractionX * (PaneManagerContextEditor.AttachDrive(1079686) - fractionY) + bottomLeft * (PaneManagerContextEditor.AttachDrive(1079694) - fractionX) * fractionY + bottomRight * fractionX * fractionY);
                    target[i * lastPropStore + j] = value;
                }
            }
            return target;
        }
    }
}

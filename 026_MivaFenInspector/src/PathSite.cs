/*
 * Turns a System.Drawing Bitmap into an ImageCollection. The collection's entries, keyed by
 * SolutionEventArgs fields, hold the width, the height and fixed descriptors, and its
 * ChangePartition holds the pixel bytes. BuildDomain is the entry point: it may first activate one
 * frame of a multi-frame bitmap, then picks a private builder by the bitmap's PixelFormat. Each
 * builder except HideSolution locks the bits, copies them into a managed array and repacks the
 * rows into a DeploymentOptions stream, which it mostly passes through
 * ToolbarLayout.ReplaceConnection; HideSolution instead lets Bitmap.Save write JPEG bytes. Publish
 * can attach a second collection of alpha bytes under currentHandler, the same key AddProcess
 * reads to create or rewrite such a nested collection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace MivaFen.Inspector;

/// <summary>
/// Stateless helper: every member is static and works only on its arguments and the collections it
/// builds.
/// </summary>
internal class PathSite
{
    /// <summary>
    /// Puts a nested ImageCollection of one repeated byte value, derived from activeAddress, under
    /// firstContainer's currentHandler key, either building it or overwriting bytes of the one
    /// already there.
    /// </summary>
    internal static void AddProcess(ImageCollection firstContainer, double activeAddress)
    {
        // The two integers read back from firstContainer set the size of a newly built stream,
        // through their product.
        int height = firstContainer.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(31241), PaneScopeAspectDesigner.HideSolution(28116));
        int frameCount = firstContainer.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(31254), PaneScopeAspectDesigner.HideSolution(28120));

        // The as cast gives null for a missing value or one that is not an ImageCollection, so
        // both cases take the branch that builds a new collection.
        ImageCollection resultCollection = firstContainer[SolutionEventArgs.currentHandler] as ImageCollection;

        if (resultCollection == null)
        {
            DeploymentOptions resultStream = new DeploymentOptions();

            // Every pass writes the same byte, so the stream is uniform; how many passes run
            // depends on the start and step constants and on height * frameCount.
            for (int n = PaneScopeAspectDesigner.HideSolution(28124); n < height * frameCount; n += PaneScopeAspectDesigner.HideSolution(28144))
            {
                // The explicit cast from double to byte drops the fraction, so a computed 127.9
                // becomes 127.
                resultStream.WriteByte((byte)(PaneScopeAspectDesigner.ReduceAspect(28128) * activeAddress + PaneScopeAspectDesigner.ReduceAspect(28136)));
            }

            // The new collection carries the same size and descriptor keys the builders below set,
            // so readers can treat it like any other image collection.
            resultCollection = new ImageCollection();
            resultCollection[SolutionEventArgs.generatorList] = new ConnectionLayout(height);
            resultCollection[SolutionEventArgs.managerList] = new ConnectionLayout(frameCount);
            resultCollection[SolutionEventArgs.addressAvailable] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28148));
            resultCollection[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
            resultCollection[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
            resultCollection[SolutionEventArgs.previousManager] = SolutionEventArgs.handlerPosition;
            // rootLock is filled from IncreaseTemplate.Length only after ChangePartition has been
            // assigned; the else branch keeps the same order.
            resultCollection.ChangePartition = ToolbarLayout.ReplaceConnection(resultStream);
            resultCollection[SolutionEventArgs.rootLock] = new ConnectionLayout(resultCollection.IncreaseTemplate.Length);
            firstContainer[SolutionEventArgs.currentHandler] = resultCollection;
        }
        else
        {
            // If SearchMemory is not a DeploymentOptions, the cast yields null and the loop below
            // throws NullReferenceException on Length.
            DeploymentOptions resultStream = resultCollection.SearchMemory as DeploymentOptions;
            // The byte is computed once here and reused for every overwrite in the loop.
            byte pixel = (byte)(PaneScopeAspectDesigner.ReduceAspect(28156) * activeAddress + PaneScopeAspectDesigner.ReduceAspect(28164));

            // Walks the stored stream from its current position, deciding byte by byte whether to
            // overwrite it or step past it.
            for (int n = PaneScopeAspectDesigner.HideSolution(28172); n < resultStream.Length; n += PaneScopeAspectDesigner.HideSolution(28180))
            {
                // Peek must leave the position unchanged so the following WriteByte or ReadByte
                // acts on that same byte; the uint casts make any negative value compare as larger
                // than the non-negative threshold.
                if ((uint)resultStream.Peek() > (uint)PaneScopeAspectDesigner.HideSolution(28176))
                {
                    // WriteByte replaces the peeked byte and moves one position on, just as
                    // ReadByte does in the other case, so each pass advances exactly one byte.
                    resultStream.WriteByte(pixel);
                }
                else
                {
                    resultStream.ReadByte();
                }
            }

            // The rewritten stream is passed through ReplaceConnection again and rootLock is
            // refreshed so it matches the new content.
            resultCollection.ChangePartition = ToolbarLayout.ReplaceConnection(resultStream);
            resultCollection[SolutionEventArgs.rootLock] = new ConnectionLayout(resultCollection.IncreaseTemplate.Length);
        }
    }

    /// <summary>
    /// Overload that passes a fixed frame index constant to the two-argument form.
    /// </summary>
    internal static ImageCollection BuildDomain(Bitmap firstContainer)
    {
        return BuildDomain(firstContainer, PaneScopeAspectDesigner.HideSolution(28184));
    }

    /// <summary>
    /// Returns null when PixelFormat matches none of the tested values, so callers must handle a
    /// null result.
    /// </summary>
    internal static ImageCollection BuildDomain(Bitmap firstContainer, int activeAddress)
    {
        ImageCollection result = null;
        Guid[] guids = firstContainer.FrameDimensionsList;
        FrameDimension frameDimension = null;

        // With a null FrameDimensionsList the test reduces to a constant; otherwise frame
        // selection runs only when activeAddress, compared as uint so that a negative value counts
        // as very large, is above a constant.
        if (guids == null ? PaneScopeAspectDesigner.HideSolution(28192) != 0 : (uint)activeAddress > (uint)PaneScopeAspectDesigner.HideSolution(28188))
        {
            // Tries each frame dimension in turn and stops at the first one with more than
            // activeAddress frames; for a three-page image and activeAddress 2 the page dimension
            // reports 3 frames, so frame 2 is activated.
            for (int i = PaneScopeAspectDesigner.HideSolution(28196); i < guids.Length; i += PaneScopeAspectDesigner.HideSolution(28200))
            {
                frameDimension = new FrameDimension(guids[i]);
                int count = firstContainer.GetFrameCount(frameDimension);
                if (activeAddress < count)
                {
                    // SelectActiveFrame changes the bitmap itself, so the PixelFormat read,
                    // LockBits and Save calls that follow work on the chosen frame.
                    int currentPageIndex = firstContainer.SelectActiveFrame(frameDimension, activeAddress);
                    break;
                }
            }
        }

        // Read after any frame selection above, so the dispatch uses the format the bitmap reports
        // at this point.
        int pixelFormat = (int)firstContainer.PixelFormat;

        if (pixelFormat == PaneScopeAspectDesigner.HideSolution(28208))
        {
            result = HideSolution(firstContainer);
        }
        else if (pixelFormat == PaneScopeAspectDesigner.HideSolution(28212) ||
            pixelFormat == PaneScopeAspectDesigner.HideSolution(28232) ||
            pixelFormat == PaneScopeAspectDesigner.HideSolution(28236))
        {
            // The bool for Publish compares PixelFormat with one more constant and then checks the
            // 1/0 result against another; it decides whether Publish gathers alpha bytes.
            result = Publish(firstContainer, ((int)firstContainer.PixelFormat == PaneScopeAspectDesigner.HideSolution(28240) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(28244));
        }
        else if (pixelFormat == PaneScopeAspectDesigner.HideSolution(28216))
        {
            result = Join(firstContainer);
        }
        else if (pixelFormat == PaneScopeAspectDesigner.HideSolution(28224))
        {
            result = SplitBookmark(firstContainer);
        }
        else if (pixelFormat == PaneScopeAspectDesigner.HideSolution(28228))
        {
            result = ReduceAspect(firstContainer);
        }

        return result;
    }

    /// <summary>
    /// Builds a JPEG-encoded collection; unlike the other builders it never locks bits, because
    /// Bitmap.Save writes the compressed image straight into the DeploymentOptions stream.
    /// </summary>
    private static ImageCollection HideSolution(Bitmap firstContainer)
    {
        int width = firstContainer.Width;
        int height = firstContainer.Height;
        ImageCollection result = new ImageCollection();
        result[SolutionEventArgs.generatorList] = new ConnectionLayout(width);
        result[SolutionEventArgs.managerList] = new ConnectionLayout(height);
        result[SolutionEventArgs.addressAvailable] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28248));
        result[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
        result[SolutionEventArgs.previousManager] = SolutionEventArgs.lastLine;
        result[SolutionEventArgs.uriAvailable] = SolutionEventArgs.firstWindow;

        DeploymentOptions encodeStream = new DeploymentOptions();

        // If no listed entry has the JPEG format id, codec stays null and is passed to Save as is.
        ImageCodecInfo[] codecsDecoders = ImageCodecInfo.GetImageDecoders();
        ImageCodecInfo codec = null;
        foreach (ImageCodecInfo codecDecoder in codecsDecoders)
        {
            // Get codec according to format specified.
            if (codecDecoder.FormatID == ImageFormat.Jpeg.Guid)
            {
                codec = codecDecoder;
                break;
            }
        }

        // Set encode parameters object.
        EncoderParameters parameters = new EncoderParameters(PaneScopeAspectDesigner.HideSolution(28264));
        // Encoder.Quality takes its level as a long, hence the cast of the constant.
        EncoderParameter parameter = new EncoderParameter(Encoder.Quality, (long)PaneScopeAspectDesigner.HideSolution(28268));
        // The quality parameter goes into the slot of Param chosen by the constant; the array's
        // length is set by the constant passed to EncoderParameters.
        parameters.Param[PaneScopeAspectDesigner.HideSolution(28272)] = parameter;

        // Save stream for image file format with current parameters.
        firstContainer.Save(encodeStream, codec, parameters);

        // The encoded stream is stored directly, without the ReplaceConnection step the raw-pixel
        // builders use.
        result.ChangePartition = encodeStream;

        return result;
    }

    /// <summary>
    /// Produces one byte per pixel from an indexed bitmap: it copies each row's first width bytes,
    /// reads each byte as a palette index and overwrites it with a value derived from that entry's
    /// R, G and B.
    /// </summary>
    [SecuritySafeCritical]
    internal static ImageCollection OrderPackage(Bitmap firstContainer)
    {
        int width = firstContainer.Width;
        int height = firstContainer.Height;
        ImageCollection result = new ImageCollection();
        result[SolutionEventArgs.generatorList] = new ConnectionLayout(width);
        result[SolutionEventArgs.managerList] = new ConnectionLayout(height);
        result[SolutionEventArgs.addressAvailable] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28276));
        result[SolutionEventArgs.currentUserData] = new XmlFileTree(ImageOptionsAspectDesigner.BuildDomain(31269));
        result[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
        result[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
        result[SolutionEventArgs.previousManager] = SolutionEventArgs.handlerPosition;

        DeploymentOptions encodeStream = new DeploymentOptions();
        Rectangle lockOut = new Rectangle(PaneScopeAspectDesigner.HideSolution(28284), PaneScopeAspectDesigner.HideSolution(28288), width, height);
        // The lock mode is a constant cast to ImageLockMode, and the bitmap's own PixelFormat is
        // kept, so the bytes come out in the bitmap's native layout.
        BitmapData bitmapData = firstContainer.LockBits(lockOut, (ImageLockMode)PaneScopeAspectDesigner.HideSolution(28292), firstContainer.PixelFormat);
        // Stride is negative for bottom-up bitmaps; its absolute value is the byte length of one
        // row including padding, since GDI+ pads rows to a multiple of four, so a 10-pixel row at
        // one byte per pixel has a stride of 12.
        int stride = bitmapData.Stride < PaneScopeAspectDesigner.HideSolution(28296) ? -bitmapData.Stride : bitmapData.Stride;
        byte[] bytes = new byte[height * stride];
        // Copying into a managed array lets the bits be unlocked at once; all later reads use this
        // copy.
        Marshal.Copy(bitmapData.Scan0, bytes, PaneScopeAspectDesigner.HideSolution(28300), bytes.Length);
        firstContainer.UnlockBits(bitmapData);

        // Drops row padding: with width 10 and stride 12, row 1 contributes bytes 12 to 21 and
        // skips 22 and 23.
        for (int nRow = PaneScopeAspectDesigner.HideSolution(28304); nRow < height; nRow += PaneScopeAspectDesigner.HideSolution(28308))
        {
            encodeStream.Write(bytes, nRow * stride, width);
        }

        // Writing left the position at the end, so it is moved back before the in-place rewrite.
        encodeStream.Position = PaneScopeAspectDesigner.HideSolution(28312);

        // Peek returns the index at the current position without moving, and WriteByte overwrites
        // that byte and advances one, so the stream is rewritten in place. An index past the
        // palette's end throws IndexOutOfRangeException.
        for (int n = PaneScopeAspectDesigner.HideSolution(28316); n < encodeStream.Length; n += PaneScopeAspectDesigner.HideSolution(28336))
        {
            int peek = encodeStream.Peek();
            // For an entry with R=30, G=60 and B=90 the sum is 180, which is then divided by one
            // ReduceAspect constant and offset by another before the byte cast drops any fraction.
            byte value = (byte)((firstContainer.Palette.Entries[peek].R + firstContainer.Palette.Entries[peek].G + firstContainer.Palette.Entries[peek].B) / PaneScopeAspectDesigner.ReduceAspect(28320) + PaneScopeAspectDesigner.ReduceAspect(28328));
            encodeStream.WriteByte(value);
        }

        result.ChangePartition = ToolbarLayout.ReplaceConnection(encodeStream);

        return result;
    }

    [SecuritySafeCritical]
    private static ImageCollection Publish(Bitmap firstContainer, bool activeAddress)
    {
        int width = firstContainer.Width;
        int height = firstContainer.Height;
        ImageCollection result = new ImageCollection();
        result[SolutionEventArgs.generatorList] = new ConnectionLayout(width);
        result[SolutionEventArgs.managerList] = new ConnectionLayout(height);
        result[SolutionEventArgs.addressAvailable] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28340));
        result[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
        result[SolutionEventArgs.previousManager] = SolutionEventArgs.lastLine;

        DeploymentOptions encodeStream = new DeploymentOptions();
        DeploymentOptions alphaStream = new DeploymentOptions();
        Rectangle lockOut = new Rectangle(PaneScopeAspectDesigner.HideSolution(28348), PaneScopeAspectDesigner.HideSolution(28352), width, height);
        BitmapData bitmapData = firstContainer.LockBits(lockOut, (ImageLockMode)PaneScopeAspectDesigner.HideSolution(28356), firstContainer.PixelFormat);
        int stride = bitmapData.Stride < PaneScopeAspectDesigner.HideSolution(28360) ? -bitmapData.Stride : bitmapData.Stride;
        byte[] bytes = new byte[height * stride];
        Marshal.Copy(bitmapData.Scan0, bytes, PaneScopeAspectDesigner.HideSolution(28364), bytes.Length);

        // Each pixel's bytes are found at the row offset plus a constant times col, plus a
        // per-channel constant; the third colour write adds no channel constant, so it reads the
        // byte at the pixel's start.
        for (int row = PaneScopeAspectDesigner.HideSolution(28368); row < height; row += PaneScopeAspectDesigner.HideSolution(28408))
        {
            int offset = row * stride;
            for (int col = PaneScopeAspectDesigner.HideSolution(28372); col < width; col += PaneScopeAspectDesigner.HideSolution(28404))
            {
                if (activeAddress)
                {
                    alphaStream.WriteByte(bytes[offset + PaneScopeAspectDesigner.HideSolution(28376) * col + PaneScopeAspectDesigner.HideSolution(28380)]);
                }

                encodeStream.WriteByte(bytes[offset + PaneScopeAspectDesigner.HideSolution(28384) * col + PaneScopeAspectDesigner.HideSolution(28388)]);
                encodeStream.WriteByte(bytes[offset + PaneScopeAspectDesigner.HideSolution(28392) * col + PaneScopeAspectDesigner.HideSolution(28396)]);
                encodeStream.WriteByte(bytes[offset + PaneScopeAspectDesigner.HideSolution(28400) * col]);
            }
        }

        // The loops read only the managed copy, so the bits could have been released earlier
        // without changing the output; they are released here after both streams are filled.
        firstContainer.UnlockBits(bitmapData);
        result[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
        result.ChangePartition = ToolbarLayout.ReplaceConnection(encodeStream);
        if (activeAddress)
        {
            // transparent starts from one constant and is switched to another by the first alpha
            // byte that meets the test, after which the scan stops.
            bool transparent = PaneScopeAspectDesigner.HideSolution(28412) != 0;
            // Writing left the alpha stream at its end, so it is moved back before scanning.
            alphaStream.Position = PaneScopeAspectDesigner.HideSolution(28416);
            for (int n = PaneScopeAspectDesigner.HideSolution(28420); n < alphaStream.Length; n += PaneScopeAspectDesigner.HideSolution(28436))
            {
                if ((alphaStream.ReadByte() == PaneScopeAspectDesigner.HideSolution(28424) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(28428))
                {
                    transparent = PaneScopeAspectDesigner.HideSolution(28432) != 0;
                    break;
                }
            }

            if (transparent)
            {
                // Builds the alpha collection with the same width and height as the colour
                // collection, so the two line up pixel for pixel.
                ImageCollection alphaCollection = new ImageCollection();
                alphaCollection[SolutionEventArgs.generatorList] = new ConnectionLayout(width);
                alphaCollection[SolutionEventArgs.managerList] = new ConnectionLayout(height);
                alphaCollection[SolutionEventArgs.addressAvailable] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28440));
                alphaCollection[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
                alphaCollection[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
                alphaCollection[SolutionEventArgs.previousManager] = SolutionEventArgs.handlerPosition;
                alphaCollection.ChangePartition = ToolbarLayout.ReplaceConnection(alphaStream);
                // Stored under currentHandler, the key AddProcess looks up, so a later AddProcess
                // call on this result finds this collection and rewrites its bytes.
                result[SolutionEventArgs.currentHandler] = alphaCollection;
            }
        }

        return result;
    }

    [SecuritySafeCritical]
    private static ImageCollection ReduceAspect(Bitmap firstContainer)
    {
        int transparentColorIndex = PaneScopeAspectDesigner.HideSolution(28448);
        DeploymentOptions paletteStream = new DeploymentOptions();

        for (int i = PaneScopeAspectDesigner.HideSolution(28452); i < firstContainer.Palette.Entries.Length; i += PaneScopeAspectDesigner.HideSolution(28464))
        {
            paletteStream.WriteByte(firstContainer.Palette.Entries[i].R);
            paletteStream.WriteByte(firstContainer.Palette.Entries[i].G);
            paletteStream.WriteByte(firstContainer.Palette.Entries[i].B);

            // For an entry whose A is zero, its index is kept only while transparentColorIndex
            // still equals the constant it is compared with; for any other entry the outcome is a
            // fixed constant.
            if (firstContainer.Palette.Entries[i].A != 0 ? PaneScopeAspectDesigner.HideSolution(28460) != 0 : transparentColorIndex == PaneScopeAspectDesigner.HideSolution(28456))
            {
                transparentColorIndex = i;
            }
        }

        ImageCollection paletteCollection = new ImageCollection();
        paletteCollection.ChangePartition = ToolbarLayout.ReplaceConnection(paletteStream);
        paletteCollection[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;

        // previousManager is filled with four items in this order: optionsList, lastLine, the
        // palette entry count minus a constant, and the palette collection.
        QueueOptions previousManager = new QueueOptions();
        previousManager.DisposeOutline(SolutionEventArgs.optionsList);
        previousManager.DisposeOutline(SolutionEventArgs.lastLine);
        // A 256-entry palette gives 256 minus the constant here.
        previousManager.DisposeOutline(new ConnectionLayout(firstContainer.Palette.Entries.Length - PaneScopeAspectDesigner.HideSolution(28468)));
        previousManager.DisposeOutline(paletteCollection);

        int width = firstContainer.Width;
        int height = firstContainer.Height;
        ImageCollection result = new ImageCollection();
        result[SolutionEventArgs.generatorList] = new ConnectionLayout(width);
        result[SolutionEventArgs.managerList] = new ConnectionLayout(height);
        result[SolutionEventArgs.addressAvailable] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28472));
        result[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
        result[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
        result[SolutionEventArgs.previousManager] = previousManager;

        // The mask is added only when transparentColorIndex passes this 1/0 test; both writes
        // store that same index, so the range covers that single palette index.
        if ((transparentColorIndex == PaneScopeAspectDesigner.HideSolution(28480) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(28484))
        {
            double[] maskRange = new double[PaneScopeAspectDesigner.HideSolution(28488)];
            maskRange[PaneScopeAspectDesigner.HideSolution(28492)] = transparentColorIndex;
            maskRange[PaneScopeAspectDesigner.HideSolution(28496)] = transparentColorIndex;
            QueueOptions maskCollection = new QueueOptions(maskRange);
            result[SolutionEventArgs.categoryAvailable] = maskCollection;
        }

        DeploymentOptions encodeStream = new DeploymentOptions();
        Rectangle lockOut = new Rectangle(PaneScopeAspectDesigner.HideSolution(28500), PaneScopeAspectDesigner.HideSolution(28504), width, height);
        BitmapData bitmapData = firstContainer.LockBits(lockOut, (ImageLockMode)PaneScopeAspectDesigner.HideSolution(28508), firstContainer.PixelFormat);
        int stride = bitmapData.Stride < PaneScopeAspectDesigner.HideSolution(28512) ? -bitmapData.Stride : bitmapData.Stride;
        byte[] bytes = new byte[height * stride];
        Marshal.Copy(bitmapData.Scan0, bytes, PaneScopeAspectDesigner.HideSolution(28516), bytes.Length);
        firstContainer.UnlockBits(bitmapData);

        // Each row keeps width bytes, one per pixel index, leaving out the stride padding.
        for (int nRow = PaneScopeAspectDesigner.HideSolution(28520); nRow < height; nRow += PaneScopeAspectDesigner.HideSolution(28524))
        {
            encodeStream.Write(bytes, nRow * stride, width);
        }

        result.ChangePartition = ToolbarLayout.ReplaceConnection(encodeStream);

        return result;
    }

    [SecuritySafeCritical]
    private static ImageCollection SplitBookmark(Bitmap firstContainer)
    {
        int transparentColorIndex = PaneScopeAspectDesigner.HideSolution(28528);
        DeploymentOptions paletteStream = new DeploymentOptions();

        for (int i = PaneScopeAspectDesigner.HideSolution(28532); i < firstContainer.Palette.Entries.Length; i += PaneScopeAspectDesigner.HideSolution(28544))
        {
            paletteStream.WriteByte(firstContainer.Palette.Entries[i].R);
            paletteStream.WriteByte(firstContainer.Palette.Entries[i].G);
            paletteStream.WriteByte(firstContainer.Palette.Entries[i].B);

            if (firstContainer.Palette.Entries[i].A != 0 ? PaneScopeAspectDesigner.HideSolution(28540) != 0 : transparentColorIndex == PaneScopeAspectDesigner.HideSolution(28536))
            {
                transparentColorIndex = i;
            }
        }

        ImageCollection paletteCollection = new ImageCollection();
        paletteCollection.ChangePartition = paletteStream;
        QueueOptions previousManager = new QueueOptions();
        previousManager.DisposeOutline(SolutionEventArgs.optionsList);
        previousManager.DisposeOutline(SolutionEventArgs.lastLine);
        previousManager.DisposeOutline(new ConnectionLayout(firstContainer.Palette.Entries.Length - PaneScopeAspectDesigner.HideSolution(28548)));
        previousManager.DisposeOutline(paletteCollection);

        int width = firstContainer.Width;
        int height = firstContainer.Height;
        ImageCollection result = new ImageCollection();
        result[SolutionEventArgs.generatorList] = new ConnectionLayout(width);
        result[SolutionEventArgs.managerList] = new ConnectionLayout(height);
        result[SolutionEventArgs.addressAvailable] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28552));
        result[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
        result[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
        result[SolutionEventArgs.previousManager] = previousManager;

        if ((transparentColorIndex == PaneScopeAspectDesigner.HideSolution(28560) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(28564))
        {
            double[] maskRange = new double[PaneScopeAspectDesigner.HideSolution(28568)];
            maskRange[PaneScopeAspectDesigner.HideSolution(28572)] = transparentColorIndex;
            maskRange[PaneScopeAspectDesigner.HideSolution(28576)] = transparentColorIndex;
            QueueOptions maskCollection = new QueueOptions(maskRange);
            result[SolutionEventArgs.categoryAvailable] = maskCollection;
        }

        // scale is (width + a constant) divided by another constant in integer division, which
        // truncates; it sets how many bytes of each source row are kept.
        int scale = (width + PaneScopeAspectDesigner.HideSolution(28580)) / PaneScopeAspectDesigner.HideSolution(28584);
        DeploymentOptions encodeStream = new DeploymentOptions();
        Rectangle lockOut = new Rectangle(PaneScopeAspectDesigner.HideSolution(28588), PaneScopeAspectDesigner.HideSolution(28592), width, height);
        BitmapData bitmapData = firstContainer.LockBits(lockOut, (ImageLockMode)PaneScopeAspectDesigner.HideSolution(28596), firstContainer.PixelFormat);
        int stride = bitmapData.Stride < PaneScopeAspectDesigner.HideSolution(28600) ? -bitmapData.Stride : bitmapData.Stride;
        byte[] bytes = new byte[height * stride];
        Marshal.Copy(bitmapData.Scan0, bytes, PaneScopeAspectDesigner.HideSolution(28604), bytes.Length);
        firstContainer.UnlockBits(bitmapData);

        for (int nRow = PaneScopeAspectDesigner.HideSolution(28608); nRow < height; nRow += PaneScopeAspectDesigner.HideSolution(28612))
        {
            // Only scale bytes are taken from the start of each row, so the padding and anything
            // past scale are dropped.
            encodeStream.Write(bytes, nRow * stride, scale);
        }

        result.ChangePartition = ToolbarLayout.ReplaceConnection(encodeStream);

        return result;
    }

    [SecuritySafeCritical]
    private static ImageCollection Join(Bitmap firstContainer)
    {
        int width = firstContainer.Width;
        int height = firstContainer.Height;
        int scale = (width + PaneScopeAspectDesigner.HideSolution(28616)) / PaneScopeAspectDesigner.HideSolution(28620);
        // rawBytes holds exactly scale * height bytes, with no row padding.
        byte[] rawBytes = new byte[scale * height];
        Rectangle lockOut = new Rectangle(PaneScopeAspectDesigner.HideSolution(28624), PaneScopeAspectDesigner.HideSolution(28628), width, height);
        BitmapData bitmapData = firstContainer.LockBits(lockOut, (ImageLockMode)PaneScopeAspectDesigner.HideSolution(28632), firstContainer.PixelFormat);
        int stride = bitmapData.Stride < PaneScopeAspectDesigner.HideSolution(28636) ? -bitmapData.Stride : bitmapData.Stride;
        byte[] bytes = new byte[height * stride];
        Marshal.Copy(bitmapData.Scan0, bytes, PaneScopeAspectDesigner.HideSolution(28640), bytes.Length);
        firstContainer.UnlockBits(bitmapData);

        for (int nRow = PaneScopeAspectDesigner.HideSolution(28644); nRow < height; nRow += PaneScopeAspectDesigner.HideSolution(28648))
        {
            // The target offset nRow * scale places rows back to back: with scale 5 and stride 8,
            // row 2 is read from source index 16 and written at target index 10.
            Array.Copy(bytes, nRow * stride, rawBytes, nRow * scale, scale);
        }

        ImageCollection decodeCollection = new ImageCollection();
        decodeCollection[SolutionEventArgs.pathID] = SolutionEventArgs.outputMap;
        decodeCollection[SolutionEventArgs.generatorList] = new ConnectionLayout(width);
        decodeCollection[SolutionEventArgs.managerList] = new ConnectionLayout(height);
        decodeCollection[SolutionEventArgs.addressAvailable] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28652));

        QueueType rawDataCollection = new QueueType();
        rawDataCollection[SolutionEventArgs.currentUrl] = new ConnectionLayout(width);
        rawDataCollection[SolutionEventArgs.queryAvailable] = new ConnectionLayout(height);
        rawDataCollection[SolutionEventArgs.parentValues] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(28660));
        // childLog is set only when the palette entry chosen by the constant has an R equal to
        // another constant; an empty palette makes this lookup throw IndexOutOfRangeException.
        if (firstContainer.Palette.Entries[PaneScopeAspectDesigner.HideSolution(28668)].R == PaneScopeAspectDesigner.HideSolution(28672))
        {
            rawDataCollection[SolutionEventArgs.childLog] = new OptionsInvoker(PaneScopeAspectDesigner.HideSolution(28676) != 0);
        }

        // Elements of decodeRange that are not set here keep the default 0.0.
        double[] decodeRange = new double[PaneScopeAspectDesigner.HideSolution(28680)];
        decodeRange[PaneScopeAspectDesigner.HideSolution(28684)] = PaneScopeAspectDesigner.ReduceAspect(28688);
        QueueOptions storage = new QueueOptions(decodeRange);
        decodeCollection[SolutionEventArgs.currentUserData] = storage;
        decodeCollection[SolutionEventArgs.uriAvailable] = SolutionEventArgs.variableCache;
        decodeCollection[SolutionEventArgs.previousManager] = SolutionEventArgs.handlerPosition;
        // The nested QueueType repeats width and height under its own keys and is stored under
        // variableCollection.
        decodeCollection[SolutionEventArgs.variableCollection] = rawDataCollection;

        // MemoryStream wraps rawBytes without copying it, so the array must not change while
        // DatabaseLayout may still read from the stream.
        DatabaseLayout rawDataDecoder = new DatabaseLayout(width, height, new MemoryStream(rawBytes), PaneScopeAspectDesigner.HideSolution(28696) != 0);
        decodeCollection.ChangePartition = rawDataDecoder.AllocatePane();

        return decodeCollection;
    }
}

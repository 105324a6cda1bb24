/*
 * Collects the coverage of one scanline as runs of adjacent cells. BatchBuildTextFile sizes the
 * buffers for an x range and sets the mask, OpenTextFile starts a row, PrintProject and
 * AddRegistry record single cells or runs, and AttachPartition can then scale the recorded
 * coverage by a clip held in addressInitialized. Coverage goes into timerEnabled when there is no
 * mask and into the mask surface's lines otherwise, while each run is kept in containerAvailable,
 * which the ConnectionInvoker subclasses and PackageManager read through PublishSymbol and
 * RegisterSymbol. Cells must arrive in increasing x order for adjacent ones to merge.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class LineEventArgs
    {
        /// <summary>
        /// xMin of the current range; x is stored relative to it in the coverage buffer and in
        /// firstId, and absolute in previousWindow.
        /// </summary>
        private int xOffset;

        /// <summary>
        /// Number of span slots allocated so far; the span array only grows.
        /// </summary>
        private int capacity;

        /// <summary>
        /// Relative x of the last cell written; the start value Int32.MaxValue - 15 is never one
        /// less than a real x, so the first cell of a row always opens a new span.
        /// </summary>
        private int lastX;

        private int currentY;

        private int spanCount;

        /// <summary>
        /// Offset added to every index into timerEnabled; this class only ever sets it to 0.
        /// </summary>
        private int lineOffset;

        private IMaskRenderingSurface mask;

        /// <summary>
        /// When true, every written coverage is replaced by 255.
        /// </summary>
        internal bool outputInstance;

        /// <summary>
        /// Clip applied by AttachPartition; while it is null that step does nothing.
        /// </summary>
        internal DriveStack addressInitialized;

        /// <summary>
        /// Coverage bytes for the current row, one per cell, indexed by lineOffset plus relative x;
        /// null while a mask is in use.
        /// </summary>
        internal byte[] timerEnabled;

        /// <summary>
        /// Spans of the current row live in slots 1 to spanCount; slot 0 is never written because
        /// spanCount is incremented before a slot is filled.
        /// </summary>
        internal ViewSet[] containerAvailable;

        /// <summary>
        /// Passed unchanged to the blender by AspectCollection and EditorScope; not set in this
        /// class.
        /// </summary>
        internal int variableEnabled;

        internal LineEventArgs()
        {
            xOffset = 0;
            capacity = 0;
            lastX = Int32.MaxValue - 15;
            timerEnabled = null;
            containerAvailable = null;
            spanCount = 0;
            lineOffset = 0;
        }

        internal void BatchBuildTextFile(
            int xMin,
            int xMax,
            IMaskRenderingSurface mask)
        {
            this.mask = mask;

            lineOffset = 0;

            // One slot per cell plus the unused slot 0: xMin 10 and xMax 19 give 10 cells and
            // length 11, enough even if no two cells are adjacent.
            int length = (xMax -
                       xMin) + 2;
            // Growing replaces the coverage buffer and copies the old spans into a larger array,
            // then creates ViewSet objects only for the new slots, so existing ones are reused.
            if (length > capacity)
            {
                timerEnabled = mask == null ? new byte[length] : null;
                
                var spans =
                    new ViewSet[length];
                if (containerAvailable == null)
                {
                    containerAvailable =
                        spans;
                }
                else
                {
                    Array.Copy(
                        containerAvailable, spans,
                        containerAvailable.Length);
                    containerAvailable =
                        spans;
                }
                for (int i =
                         capacity;
                     i < length; i++)
                {
                    containerAvailable[i] =
                        new ViewSet();
                }
                capacity = length;
            }
            else if ((timerEnabled == null || timerEnabled.Length < length) &&
                     (mask == null))
            {
                // When the span array is already large enough but an earlier call used a mask or a
                // shorter range, the coverage buffer still has to be allocated or enlarged here.
                timerEnabled = new byte[length];
            }

            // Setting the range also starts an empty row, as OpenTextFile does, but leaves
            // currentY unchanged.
            lastX = Int32.MaxValue - 15;
            xOffset = xMin;
            spanCount = 0;
        }

        internal void PrintProject(
            int x, int coverage)
        {
            if (outputInstance)
                coverage = 255;

            // Coordinates become relative to xMin; for the mask lookup MaskBounds.X1 is shifted by
            // xOffset as well, so both values share the same origin.
            x -=
                xOffset;
            if (mask != null)
            {
                int i =
                    mask.
                        GetIndexForPixel(
                            x,
                            currentY,
                            (mask.MaskBounds.X1 -
                             xOffset),
                            mask.MaskBounds.Y1,
                            mask.MaskBounds
                                .Width);

                byte[] bytes = mask.GetMaskLine(x, currentY);

                bytes[i] =
                    (byte) coverage;
            }
            else
            {
                timerEnabled[
                        lineOffset + x] =
                    (byte) coverage;
            }

            // A cell right after the last one lengthens the current span; any other x opens a new
            // span holding its absolute start, length 1 and relative start as the coverage index.
            if (x == (lastX + 1))
            {
                containerAvailable[spanCount]
                    .childManager++;
            }
            else
            {
                spanCount++;
                containerAvailable[spanCount]
                    .previousWindow =
                    x +
                    xOffset;
                containerAvailable[spanCount]
                    .childManager = 1;
                containerAvailable[spanCount]
                    .firstId = x;
            }

            lastX = x;
        }

        internal void AddRegistry(
            int x, int length,
            int coverage)
        {
            if (outputInstance)
                coverage = 255;

            x -=
                xOffset;
            // The run's coverage is written through TreeNodeManager.AllocateWindow, given the
            // buffer, the start index, the coverage value and the length.
            if (mask != null)
            {
                int i =
                    mask.
                        GetIndexForPixel(
                            x,
                            currentY,
                            (mask.MaskBounds.X1 -
                             xOffset),
                            mask.MaskBounds.Y1,
                            mask.MaskBounds
                                .Width);
                TreeNodeManager.AllocateWindow(
                    mask.
                        GetMaskLine(
                            x,
                            currentY), i,
                    (byte) coverage,
                    length);
            }
            else
            {
                TreeNodeManager.AllocateWindow(
                    timerEnabled,
                    lineOffset +
                    x,
                    (byte) coverage,
                    length);
            }

            if (x == (lastX + 1))
            {
                containerAvailable[spanCount]
                    .childManager +=
                    length;
            }
            else
            {
                spanCount++;
                containerAvailable[spanCount]
                    .previousWindow =
                    x +
                    xOffset;
                containerAvailable[spanCount]
                    .childManager =
                    length;
                containerAvailable[spanCount]
                    .firstId = x;
            }

            // lastX becomes the last cell of the run, so x = 5 with length 3 sets it to 7 and a
            // following cell at 8 joins this span.
            lastX =
                x +
                length -
                1;
        }

        internal void AttachPartition(
            int y)
        {
            // Works on the spans already recorded, so it changes coverage only after cells for row
            // y have been added.
            currentY = y;

            if (addressInitialized != null)
            {
                if (mask != null)
                {
                    for (int i = 1;
                         i <= RegisterSymbol();
                         i++)
                    {
                        // This branch indexes by the span's absolute start, so MaskBounds.X1 is
                        // used without the xOffset shift that PrintProject applies.
                        int maskIndex =
                            mask.
                                GetIndexForPixel(
                                    containerAvailable
                                        [
                                            i]
                                        .
                                        previousWindow,
                                    y,
                                    mask
                                        .
                                        MaskBounds
                                        .
                                        X1,
                                    mask
                                        .
                                        MaskBounds
                                        .
                                        Y1,
                                    mask
                                        .
                                        MaskBounds
                                        .
                                        Width);
                        byte[] maskLine =
                            mask
                                .
                                GetMaskLine
                                (
                                    containerAvailable
                                        [
                                            i]
                                        .
                                        previousWindow,
                                    y);

                        int clipIndex =
                            addressInitialized
                                .
                                QuoteNode
                                (
                                    containerAvailable
                                        [
                                            i]
                                        .
                                        previousWindow,
                                    y);
                        byte[] clipLine =
                            addressInitialized
                                .
                                QuoteVector
                                (
                                    y);

                        for (int j = 0;
                             j <
                             containerAvailable
                                 [
                                     i]
                                 .
                                 childManager;
                             j++)
                        {
                            // Coverage a is scaled by clip value c as (255 + a*c) >> 8, which
                            // keeps 255 with 255 at 255 and 0 at 0; a = 128 and c = 255 give 32895
                            // >> 8 = 128.
                            maskLine[maskIndex + j] =
                                (byte)
                                ((255 +
                                  (maskLine[maskIndex + j]*
                                   clipLine[clipIndex + j]))
                                 >>
                                 8);
                        }
                    }
                }
                else
                {
                    for (int i = 1;
                         i <= RegisterSymbol();
                         i++)
                    {
                        int clipIndex =
                            addressInitialized
                                .
                                QuoteNode
                                (
                                    containerAvailable
                                        [
                                            i]
                                        .
                                        previousWindow,
                                    y);
                        byte[] clipLine =
                            addressInitialized
                                .
                                QuoteVector
                                (
                                    y);

                        for (int j = 0;
                             j <
                             containerAvailable
                                 [
                                     i]
                                 .
                                 childManager;
                             j++)
                        {
                            // Without a mask the span's coverage sits at lineOffset + firstId in
                            // timerEnabled and is scaled in place.
                            timerEnabled[
                                    (lineOffset +
                                     containerAvailable
                                         [i].firstId) +
                                    j] = (byte)
                                         ((255 +
                                           (timerEnabled
                                                [
                                                    (lineOffset +
                                                     containerAvailable
                                                         [
                                                             i]
                                                         .
                                                         firstId) +
                                                    j]*
                                            clipLine[
                                                clipIndex +
                                                j]))
                                          >> 8);
                        }
                    }
                }
            }
        }

        internal void OpenTextFile(
            int y)
        {
            // Resets only the span bookkeeping; bytes left in timerEnabled by an earlier row stay
            // until overwritten, and only cells covered by a new span are read.
            lastX = Int32.MaxValue - 15;
            spanCount = 0;
            currentY = y;
        }

        internal int PublishSymbol
        {
            get
            {
                return
                    currentY;
            }
        }

        /// <summary>
        /// Highest used span slot; spans are read from 1 up to this value inclusive.
        /// </summary>
        internal int RegisterSymbol()
        {
            return spanCount;
        }
    }
}

/*
 * Turns glyph outline records from a TrueType-style glyph table into path calls on an
 * ExtensibleGraphicPath. TestSymbol handles a composite glyph: it reads every component, builds
 * that component's affine matrix and combines it with the parent's, then sends it either to
 * ViewCondition for a simple outline or back into itself for a nested composite. ViewCondition
 * decodes contour end points, flags and delta-coded coordinates, transforms the points and hands
 * them to NavigateActivator, which walks each contour and issues the segment calls. All multi-byte
 * reads share one 32-byte scratch buffer, and compositeDepth caps how deeply composites may nest.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Services;

    internal class XmlFileAttribute
    {
        /// <summary>
        /// Limit on nested composite levels; once compositeDepth reaches it, further composite
        /// components are skipped rather than followed.
        /// </summary>
        private const int MaxCompositeDepth = 64;
        /// <summary>
        /// Scratch buffer handed to every multi-byte PdfNumberReader call and shared by all three
        /// methods.
        /// </summary>
        private byte[] optionsCache;
        private ActivitySerializer previousSyncObject;
        /// <summary>
        /// Current composite nesting level; TestSymbol raises it before recursing and lowers it in
        /// a finally block, so an exception still restores it.
        /// </summary>
        private int compositeDepth;

        /// <summary>
        /// Keeps the serializer and allocates the read buffer; compositeDepth starts at 0.
        /// </summary>
        internal XmlFileAttribute(ActivitySerializer optionsCache)
        {
            this.previousSyncObject = optionsCache;
            this.optionsCache = new byte[32];
        }

        /// <summary>
        /// lineCache is a glyph index into the offset table previousSyncObject, whose entry and the
        /// next one bound the record. Returns without output when the index is out of range, the
        /// record is no longer than the 10-byte header, the contour count is outside 1..128, or
        /// fewer bytes remain than there are points.
        /// </summary>
        private void ViewCondition(Stream optionsCache, uint[] previousSyncObject, int lineCache, GlyphDefinition currentLog, PdfMatrix reasonHeader, ExtensibleGraphicPath versionDisposed)
        {
            if (lineCache < 0 || lineCache >= previousSyncObject.Length)
            {
                return;
            }

            uint colorHandle = previousSyncObject[lineCache];
            if (previousSyncObject[lineCache + 1] - colorHandle <= 10)
            {
                return;
            }

            // The first short at the record start is the contour count.
            long uriPosition = optionsCache.Seek((long)previousSyncObject[lineCache], SeekOrigin.Begin);
            short handlerID = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            if (handlerID <= 0 || handlerID > 128)
            {
                return;
            }

            // The four shorts after the count (bounding box) are read only to advance the stream.
            short namesPosition = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            short messageList = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            short categoryPosition = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            short managerHandle = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            PdfPoint[] activeName = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            int optionsEnabled = 0;
            // One end-point index per contour; the last one plus one gives the point count. For
            // example, ends {3, 9} mean two contours, points 0–3 and 4–9, ten points in all.
            ushort[] fontInstance = new ushort[(int)handlerID];
            for (optionsEnabled = 0; optionsEnabled < handlerID; optionsEnabled++)
            {
                fontInstance[optionsEnabled] = PdfNumberReader.ReadUShort(optionsCache, this.optionsCache);
            }

            // Instruction byte length, skipped with a relative seek so the stream lands on the
            // flags.
            int addressAvailable = PdfNumberReader.ReadUShort(optionsCache, this.optionsCache);
            long timerCount = optionsCache.Seek((long)addressAvailable, SeekOrigin.Current);
            int glyphIndex = fontInstance[fontInstance.Length - 1] + 1;
            // Each point needs at least one flag byte, so a shorter remainder means the record is
            // truncated.
            if (optionsCache.Length - optionsCache.Position < glyphIndex)
            {
                return;
            }

            // Four slots past the outline points are reserved for the points appended from
            // activeName.
            PdfPoint[] previousHandler = new PdfPoint[glyphIndex + 4];
            byte[] graphicPath = new byte[glyphIndex + 4];
            optionsEnabled = 0;
            while (optionsEnabled < glyphIndex)
            {
                byte outlinePosition = (byte)PdfNumberReader.ReadByte(optionsCache);
                graphicPath[optionsEnabled] = outlinePosition;
                previousHandler[optionsEnabled] = new PdfPoint();
                // Bit 0x08 means the next byte is a repeat count: the same flag is copied to that
                // many following points, and copies past the point count are dropped while the
                // counter still advances. For example, flag 0x09 followed by 3 gives four points
                // flagged 0x09.
                if ((graphicPath[optionsEnabled] & 0x08) == 0x08)
                {
                    byte registerValue = (byte)PdfNumberReader.ReadByte(optionsCache);
                    while (registerValue > 0)
                    {
                        optionsEnabled++;
                        if (optionsEnabled < glyphIndex)
                        {
                            graphicPath[optionsEnabled] = outlinePosition;
                            previousHandler[optionsEnabled] = new PdfPoint();
                        }

                        registerValue--;
                    }
                }

                optionsEnabled++;
            }

            int currentStyle = 0;
            int previousAntialiasingParameter = 0;
            optionsEnabled = 0;
            while (optionsEnabled < glyphIndex)
            {
                currentStyle = 0;
                // X deltas: with 0x02 set, one unsigned byte follows and 0x10 gives its sign (set
                // means positive); with 0x02 clear, 0x10 set means no change, otherwise a signed
                // short follows. Deltas are summed, so a running X of 100 plus flag 0x02 with byte
                // 5 yields 95.
                if ((graphicPath[optionsEnabled] & 0x02) != 0)
                {
                    currentStyle = (int)PdfNumberReader.ReadByte(optionsCache);
                    if ((graphicPath[optionsEnabled] & 0x10) == 0)
                    {
                        currentStyle = -currentStyle;
                    }
                }
                else if ((graphicPath[optionsEnabled] & 0x10) == 0)
                {
                    currentStyle = (int)PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
                }

                previousAntialiasingParameter += currentStyle;
                previousHandler[optionsEnabled].X = previousAntialiasingParameter;
                // -0x13 equals ~0x12, clearing bits 0x02 and 0x10 once they are used, so
                // afterwards the low two bits hold only the on-curve bit 0x01; for example, 0x37
                // becomes 0x25.
                graphicPath[optionsEnabled] = (byte)(graphicPath[optionsEnabled] & -0x13);
                optionsEnabled++;
            }

            currentStyle = 0;
            previousAntialiasingParameter = 0;
            optionsEnabled = 0;
            while (optionsEnabled < glyphIndex)
            {
                currentStyle = 0;
                // Y uses the same scheme with bits 0x04 and 0x20, summed from zero.
                if ((graphicPath[optionsEnabled] & 0x04) != 0)
                {
                    currentStyle = (int)PdfNumberReader.ReadByte(optionsCache);
                    if ((graphicPath[optionsEnabled] & 0x20) == 0)
                    {
                        currentStyle = -currentStyle;
                    }
                }
                else if ((graphicPath[optionsEnabled] & 0x20) == 0)
                {
                    currentStyle = (int)PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
                }

                previousAntialiasingParameter += currentStyle;
                previousHandler[optionsEnabled].Y = previousAntialiasingParameter;
                // The same mask as for X is applied, so 0x04 and 0x20 stay set; only the low two
                // bits are read later.
                graphicPath[optionsEnabled] = (byte)(graphicPath[optionsEnabled] & -0x13);
                optionsEnabled++;
            }

            // The four points from activeName follow the outline points and are counted in
            // glyphIndex from here on, so the shift and the transform below cover them too.
            Array.Copy(activeName, 0, previousHandler, glyphIndex, 4);
            glyphIndex += 4;
            // When the first appended point has a nonzero X, every X is shifted by it so that
            // point sits at 0.
            if (activeName[0].X != 0)
            {
                double memory = activeName[0].X;
                optionsEnabled = 0;
                while (optionsEnabled < glyphIndex)
                {
                    previousHandler[optionsEnabled].X -= memory;
                    optionsEnabled++;
                }
            }

            // This is the combined component matrix from TestSymbol; null leaves the points as
            // decoded.
            if (reasonHeader != null)
            {
                reasonHeader.TransformPoints(previousHandler);
            }

            // The built path is added only when NavigateActivator returns true; any exception
            // while building is swallowed, so the glyph then adds nothing and the caller carries
            // on.
            try
            {
                if (this.NavigateActivator(fontInstance, previousHandler, graphicPath, versionDisposed))
                {
                    currentLog.BatchBuildEditor.Add(versionDisposed.BuildCondition());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects the stream just past a composite record's contour count. currentLog is the
        /// parent transform, null at the top level; lineCache receives the built simple outlines,
        /// and reasonHeader is the path they are drawn into.
        /// </summary>
        private void TestSymbol(Stream optionsCache, uint[] previousSyncObject, GlyphDefinition lineCache, PdfMatrix currentLog, ExtensibleGraphicPath reasonHeader)
        {
            OtfCompositeGlyph colorHandle = null;
            ushort uriPosition = 0;
            List<OtfCompositeGlyph> handlerID = new List<OtfCompositeGlyph>();
            // The four remaining header shorts (bounding box) are skipped.
            short namesPosition = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            short messageList = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            short categoryPosition = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            short managerHandle = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
            // Components are read until one lacks bit 0x20, so at least one is always read.
            do
            {
                colorHandle = new OtfCompositeGlyph();
                handlerID.Add(colorHandle);
                uriPosition = PdfNumberReader.ReadUShort(optionsCache, this.optionsCache);
                colorHandle.Flags = uriPosition;
                colorHandle.GlyphIndex = PdfNumberReader.ReadUShort(optionsCache, this.optionsCache);
                colorHandle.XScale = 1d;
                colorHandle.YScale = 1d;
                // Bit 0x01 selects two signed shorts for the arguments, otherwise two signed
                // bytes.
                if ((uriPosition & 1) == 1)
                {
                    colorHandle.Argument1 = (short)PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
                    colorHandle.Argument2 = (short)PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
                }
                else
                {
                    colorHandle.Argument1 = (sbyte)PdfNumberReader.ReadByte(optionsCache);
                    colorHandle.Argument2 = (sbyte)PdfNumberReader.ReadByte(optionsCache);
                }

                // Scale: 0x08 gives one value for both axes, 0x40 separate X and Y, and 0x80 a
                // full 2x2 in the order XScale, Scale01, Scale10, YScale. They are checked in that
                // order, so the first set bit wins, and a flags value of exactly 0x110F is also
                // read as the 2x2 form. Without any of these, both scales stay 1.
                if ((uriPosition & 8) == 8)
                {
                    colorHandle.XScale = PdfNumberReader.ReadF2Dot14(optionsCache, this.optionsCache);
                    colorHandle.YScale = colorHandle.XScale;
                }
                else if ((uriPosition & 0x40) == 0x40)
                {
                    colorHandle.XScale = PdfNumberReader.ReadF2Dot14(optionsCache, this.optionsCache);
                    colorHandle.YScale = PdfNumberReader.ReadF2Dot14(optionsCache, this.optionsCache);
                }
                else if ((uriPosition & 0x80) == 0x80 || uriPosition == 0x110F)
                {
                    colorHandle.XScale = PdfNumberReader.ReadF2Dot14(optionsCache, this.optionsCache);
                    colorHandle.Scale01 = PdfNumberReader.ReadF2Dot14(optionsCache, this.optionsCache);
                    colorHandle.Scale10 = PdfNumberReader.ReadF2Dot14(optionsCache, this.optionsCache);
                    colorHandle.YScale = PdfNumberReader.ReadF2Dot14(optionsCache, this.optionsCache);
                }
            }
            while ((uriPosition & 0x20) != 0);

            double versionDisposed = 1d;
            double namesPosition2 = 0d;
            double originPosition = 0d;
            double reasonCurrent = 1d;
            double userDataPosition = 0d;
            double previousPosition = 0d;
            int ellipsisPosition;
            for (int handlerID1 = 0; handlerID1 < handlerID.Count; handlerID1++)
            {
                colorHandle = handlerID[handlerID1];
                ellipsisPosition = colorHandle.GlyphIndex;
                // Every component starts from identity with no offset, so nothing carries over
                // from the previous one.
                versionDisposed = 1d; namesPosition2 = 0d; originPosition = 0d; reasonCurrent = 1d; userDataPosition = 0d; previousPosition = 0d;
                // Bit 0x02 makes the arguments an X/Y offset; otherwise the offset stays 0. For
                // example, flags 0x0003 with arguments 30 and -12 give a pure translation by (30,
                // -12).
                if ((colorHandle.Flags & 0x02) == 0x02)
                {
                    userDataPosition = colorHandle.Argument1;
                    previousPosition = colorHandle.Argument2;
                }

                if ((colorHandle.Flags & 0x08) == 0x08 || (colorHandle.Flags & 0x40) == 0x40)
                {
                    versionDisposed = colorHandle.XScale;
                    reasonCurrent = colorHandle.YScale;
                }

                // The 2x2 case also takes the arguments as offsets, whether or not 0x02 is set,
                // and overrides the scales chosen above.
                if ((colorHandle.Flags & 0x80) == 0x80 || colorHandle.Flags == 0x110F)
                {
                    userDataPosition = colorHandle.Argument1;
                    previousPosition = colorHandle.Argument2;
                    versionDisposed = colorHandle.XScale;
                    namesPosition2 = colorHandle.Scale01;
                    originPosition = colorHandle.Scale10;
                    reasonCurrent = colorHandle.YScale;
                }

                PdfMatrix completePath = new PdfMatrix(
                    versionDisposed,
                    namesPosition2,
                    originPosition,
                    reasonCurrent,
                    userDataPosition,
                    previousPosition);
                // The parent's matrix is combined into this one, so the matrix passed down carries
                // every enclosing level.
                if (currentLog != null)
                {
                    completePath.Multiply(currentLog);
                }

                // A component is followed only if its index is in range, its record is longer than
                // the 10-byte header and its start lies inside the stream; otherwise it is
                // skipped.
                if (ellipsisPosition >= 0 && ellipsisPosition < previousSyncObject.Length)
                {
                    uint validateForm = previousSyncObject[ellipsisPosition];
                    if (previousSyncObject[ellipsisPosition + 1] > validateForm + 10)
                    {
                        if (validateForm < optionsCache.Length)
                        {
                            optionsCache.Seek((long)previousSyncObject[ellipsisPosition], SeekOrigin.Begin);
                            short contourCount = PdfNumberReader.ReadShort(optionsCache, this.optionsCache);
                            // A positive contour count means a simple outline: the stream steps
                            // back over the count, AddMemory is called on the path and
                            // ViewCondition decodes it. Zero or negative counts are treated as
                            // another composite and recursed into, but only below
                            // MaxCompositeDepth.
                            if (contourCount > 0)
                            {
                                long ignoreCurrent = optionsCache.Seek(-2, SeekOrigin.Current);
                                reasonHeader.AddMemory();
                                this.ViewCondition(optionsCache, previousSyncObject, ellipsisPosition, lineCache, completePath, reasonHeader);
                            }
                            else if (this.compositeDepth < MaxCompositeDepth)
                            {
                                this.compositeDepth++;
                                try
                                {
                                    this.TestSymbol(optionsCache, previousSyncObject, lineCache, completePath, reasonHeader);
                                }
                                finally
                                {
                                    this.compositeDepth--;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks each contour from the point after the previous end index to its own end index,
        /// using the low two flag bits: 1 marks an on-curve point, 0 an off-curve control, and 2
        /// points consumed by three-point BuildProcess calls. Returns false at the first pattern it
        /// cannot draw, without calling SortAddin and DisableSolution; with no contours it still
        /// calls both and returns true.
        /// </summary>
        private bool NavigateActivator(ushort[] optionsCache, PdfPoint[] previousSyncObject, byte[] lineCache, ExtensibleGraphicPath currentLog)
        {
            double reasonHeader, versionDisposed, colorHandle, uriPosition, handlerID, namesPosition;
            int messageList = 0;
            for (int categoryPosition = 0; categoryPosition < optionsCache.Length; categoryPosition++)
            {
                bool managerHandle = true;
                int activeName = optionsCache[categoryPosition];
                // Start is the contour's first point and colorHandle/uriPosition its last;
                // handlerID/namesPosition track the pending control point.
                reasonHeader = previousSyncObject[messageList].X;
                versionDisposed = previousSyncObject[messageList].Y;
                colorHandle = previousSyncObject[activeName].X;
                uriPosition = previousSyncObject[activeName].Y;
                handlerID = reasonHeader;
                namesPosition = versionDisposed;
                byte optionsEnabled = (byte)(lineCache[messageList] & 0x3);
                if (optionsEnabled == 2)
                {
                    return false;
                }

                // An off-curve first point can't start the contour. If the last point is on-curve
                // it becomes the start, and the end index drops by one so it isn't drawn twice;
                // otherwise the start is the midpoint of first and last, so (0,0) and (10,20) give
                // (5,10). messageList steps back so the loop revisits the first point as a
                // control.
                if (optionsEnabled == 0)
                {
                    byte fontInstance = (byte)(lineCache[activeName] & 0x3);
                    if (fontInstance == 1)
                    {
                        reasonHeader = colorHandle;
                        versionDisposed = uriPosition;
                        activeName -= 1;
                    }
                    else
                    {
                        reasonHeader = (reasonHeader + colorHandle) / 2;
                        versionDisposed = (versionDisposed + uriPosition) / 2;
                        colorHandle = reasonHeader;
                        uriPosition = versionDisposed;
                    }

                    messageList -= 1;
                }

                // EnablePlugin receives the chosen start point before any segment of the contour.
                currentLog.EnablePlugin(reasonHeader, versionDisposed);

                while (messageList < activeName)
                {
                    messageList += 1;
                    optionsEnabled = (byte)(lineCache[messageList] & 0x3);
                    // An on-curve point is passed alone to ResolveTeltanex.
                    if (optionsEnabled == 1)
                    {
                        currentLog.ResolveTeltanex(previousSyncObject[messageList].X, previousSyncObject[messageList].Y);
                    }
                    else if (optionsEnabled == 0)
                    {
                        // Off-curve run: each further off-curve point implies an on-curve
                        // midpoint, so UnregisterActivator gets (control, midpoint) and the new
                        // point becomes the control; an on-curve point ends the run with (control,
                        // that point).
                        bool addAssembly = false;
                        handlerID = previousSyncObject[messageList].X;
                        namesPosition = previousSyncObject[messageList].Y;
                        while (messageList < activeName)
                        {
                            messageList += 1;
                            optionsEnabled = (byte)(lineCache[messageList] & 0x3);
                            double messageList2 = previousSyncObject[messageList].X;
                            double categoryPosition1 = previousSyncObject[messageList].Y;
                            if (optionsEnabled == 1)
                            {
                                currentLog.UnregisterActivator(handlerID, namesPosition, messageList2, categoryPosition1);
                                addAssembly = true;
                                break;
                            }
                            else if (optionsEnabled == 0)
                            {
                                double managerHandle1 = (handlerID + messageList2) / 2;
                                double activeName1 = (namesPosition + categoryPosition1) / 2;
                                currentLog.UnregisterActivator(handlerID, namesPosition, managerHandle1, activeName1);
                                handlerID = messageList2;
                                namesPosition = categoryPosition1;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (addAssembly)
                        {
                            continue;
                        }

                        // If the contour ends while a control is pending, the last segment goes
                        // back to the start point and managerHandle is cleared, because the
                        // contour is already closed.
                        currentLog.UnregisterActivator(handlerID, namesPosition, reasonHeader, versionDisposed);
                        managerHandle = false;
                        break;
                    }
                    else if (messageList + 1 <= activeName && (lineCache[messageList + 1] & 0x3) == 2)
                    {
                        messageList += 2;
                        double optionsEnabled1 = previousSyncObject[messageList - 2].X;
                        double fontInstance1 = previousSyncObject[messageList - 2].Y;
                        double timerCount = previousSyncObject[messageList - 1].X;
                        double requestedQuality = previousSyncObject[messageList - 1].Y;
                        if (messageList <= activeName)
                        {
                            double overridePdfMode = previousSyncObject[messageList].X;
                            double graphicsAntialiasing = previousSyncObject[messageList].Y;
                            currentLog.BuildProcess(optionsEnabled1, fontInstance1, timerCount, requestedQuality, overridePdfMode, graphicsAntialiasing);
                        }
                        else
                        {
                            currentLog.BuildProcess(optionsEnabled1, fontInstance1, timerCount, requestedQuality, reasonHeader, versionDisposed);
                            managerHandle = false;
                            break;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

                // Contours not already closed by a curve get a final ResolveTeltanex back to the
                // start point.
                if (managerHandle)
                {
                    currentLog.ResolveTeltanex(reasonHeader, versionDisposed);
                }

                // The next contour starts after this one's original end index, even when the end
                // was lowered above.
                messageList = optionsCache[categoryPosition] + 1;
            }

            // Called once, after every contour has been emitted.
            currentLog.SortAddin();
            currentLog.DisableSolution();

            return true;
        }
    }
}

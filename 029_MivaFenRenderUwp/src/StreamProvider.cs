#if !(NET_FRAMEWORK_45) && !(NET_NATIVE_45)

using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class StreamProvider
    {
        private const int MaxCompositeDepth = 32;

        byte[] tempBufer;
        ConfigResolver config;
        int compositeDepth;

        internal StreamProvider(ConfigResolver config)
        {
            this.config = config;
            this.tempBufer = new byte[32];
        }

        private void CloseLine(Stream reader, uint[] loca, int glyphIndex, Rendering.Core.Fonts.GlyphDefinition glyphDefinition, PdfMatrix transformMatrix, ExtensibleGraphicPath path)
        {
            if (glyphIndex < 0 || glyphIndex + 1 >= loca.Length)
            {
                return;
            }

            uint offset = loca[glyphIndex];
            if (loca[glyphIndex + 1] - offset <= 10)
            {
                //no glyph
                return;
            }

            reader.Seek(loca[glyphIndex], SeekOrigin.Begin);

            short numberOfContours = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);
            if (numberOfContours <= 0 || numberOfContours > 128)
            {
                //only simple glyphs
                return;
            }

            //Read XMIN - Loacation Of Glyph Bounding Box
            MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);

            //Read YMIN - Loacation Of Glyph Bounding Box
            MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);

            //Read XMax - Loacation Of Glyph Bounding Box
            MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);

            //Read YMax - Loacation Of Glyph Bounding Box
            MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);


            PdfPoint[] compPoints = new PdfPoint[4]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };

            //Read END POINTS
            int i = 0;
            ushort[] endPointsOfConturs = new ushort[numberOfContours];
            for (i = 0; i < numberOfContours; i++)
            {
                endPointsOfConturs[i] = MivaFen.Services.PdfNumberReader.ReadUShort(reader, tempBufer);
            }

            //READ INSTRUCTIONS
            int instructionsSize = MivaFen.Services.PdfNumberReader.ReadUShort(reader, tempBufer);
            reader.Seek(instructionsSize, SeekOrigin.Current);// reads instructions

            int pointCount = endPointsOfConturs[endPointsOfConturs.Length - 1] + 1;
            if (reader.Length - reader.Position < pointCount)
            {
                return;
            }

            PdfPoint[] curvePoints = new PdfPoint[pointCount + 4];
            byte[] flagsBuffer = new byte[pointCount + 4];

            //Read Flags
            i = 0;
            while (i < pointCount)
            {
                byte flag = (byte)MivaFen.Services.PdfNumberReader.ReadByte(reader);
                flagsBuffer[i] = flag;
                curvePoints[i] = new PdfPoint();
                if ((flagsBuffer[i] & (byte)OtfGlyphFlags.Repeat) == (byte)OtfGlyphFlags.Repeat)
                {
                    int repeatCount = (byte)MivaFen.Services.PdfNumberReader.ReadByte(reader);
                    while (repeatCount > 0)
                    {
                        i++;
                        if (i < pointCount)
                        {
                            flagsBuffer[i] = flag;
                            curvePoints[i] = new PdfPoint();
                        }

                        repeatCount--;
                    }
                }

                i++;
            }

            //Read Xcoordinates
            int x = 0, sum = 0;
            for (i = 0; i < pointCount; i++)
            {
                x = 0;
                if ((flagsBuffer[i] & (byte)OtfGlyphFlags.XShortVector) != 0)
                {
                    // X is 1 byte
                    x = MivaFen.Services.PdfNumberReader.ReadByte(reader);
                    if ((flagsBuffer[i] & (byte)OtfGlyphFlags.XIsSameOrPositiveXShortVector) == 0)
                    {
                        x = -x;
                    }
                }
                else
                {
                    // X is int16
                    if ((flagsBuffer[i] & (byte)OtfGlyphFlags.XIsSameOrPositiveXShortVector) == 0)
                    {
                        x = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);
                    }
                }

                sum += x;

                curvePoints[i].X = sum;
                flagsBuffer[i] = (byte)(flagsBuffer[i] & ~((byte)OtfGlyphFlags.XShortVector | (byte)OtfGlyphFlags.XIsSameOrPositiveXShortVector));
            }

            //Read Ycoordinates
            x = 0;
            sum = 0;
            for (i = 0; i < pointCount; i++)
            {
                x = 0;
                if ((flagsBuffer[i] & (byte)OtfGlyphFlags.YShortVector) != 0)
                {
                    // Y is 1 byte
                    x = MivaFen.Services.PdfNumberReader.ReadByte(reader);
                    if ((flagsBuffer[i] & (byte)OtfGlyphFlags.YIsSameOrPositiveYShortVector) == 0)
                    {
                        x = -x;
                    }
                }
                else
                {
                    // Y is int16
                    if ((flagsBuffer[i] & (byte)OtfGlyphFlags.YIsSameOrPositiveYShortVector) == 0)
                    {
                        x = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);
                    }
                }

                sum += x;

                curvePoints[i].Y = sum;
                flagsBuffer[i] = (byte)(flagsBuffer[i] & ~((byte)OtfGlyphFlags.XShortVector | (byte)OtfGlyphFlags.XIsSameOrPositiveXShortVector));
            }

            Array.Copy(compPoints, 0, curvePoints, pointCount, 4);
            pointCount += 4;

            if (compPoints[0].X != 0)
            {
                var dif = compPoints[0].X;
                for (i = 0; i < pointCount; i++)
                {
                    curvePoints[i].X = curvePoints[i].X - dif;
                }
            }

            if (transformMatrix != null)
            {
                transformMatrix.TransformPoints(curvePoints);
            }

            try
            {
                if (FillPathForContors(endPointsOfConturs, curvePoints, flagsBuffer, path))
                {
                    //add found glyh path.
                    glyphDefinition.OrderTextFile.Add(path.FindSymbol());
                }
            }
            catch
            { }
        }

        private void OrderQueue(Stream reader, uint[] loca, Rendering.Core.Fonts.GlyphDefinition glyphDefinition, PdfMatrix transformMatrix, ExtensibleGraphicPath path)
        {
            OtfCompositeGlyph comGlyph = null;
            ushort flags = 0;

            var compGlyphs = new List<OtfCompositeGlyph>();

            //xMin
            var xMin = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);

            //yMin
            var yMin = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);

            //xMax
            var xMax = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);

            //yMax
            var yMax = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);

            int glyphIndex = 0;
            do
            {
                //Multi glyphs
                comGlyph = new OtfCompositeGlyph();
                compGlyphs.Add(comGlyph);

                flags = MivaFen.Services.PdfNumberReader.ReadUShort(reader, tempBufer);
                comGlyph.Flags = flags;

                comGlyph.GlyphIndex = MivaFen.Services.PdfNumberReader.ReadUShort(reader, tempBufer);

                comGlyph.XScale = 1;
                comGlyph.YScale = 1;

                //construct transformation matrix
                if ((flags & 0x0001) == 0x0001)
                {
                    // ARG_1_AND_2_ARE_WORDS
                    comGlyph.Argument1 = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);
                    comGlyph.Argument2 = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);
                }
                else
                {
                    comGlyph.Argument1 = (sbyte)MivaFen.Services.PdfNumberReader.ReadByte(reader);
                    comGlyph.Argument2 = (sbyte)MivaFen.Services.PdfNumberReader.ReadByte(reader);
                }

                if ((flags & 0x0008) == 0x0008)
                {
                    // WE_HAVE_A_SCALE
                    comGlyph.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(reader, tempBufer);
                    comGlyph.YScale = comGlyph.XScale;
                }
                else if ((flags & 0x0040) == 0x0040)
                {
                    // WE_HAVE_AN_X_AND_Y_SCALE
                    comGlyph.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(reader, tempBufer);
                    comGlyph.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(reader, tempBufer);
                }
                else if ((flags & 0x0080) == 0x0080 || flags == 4367)
                {
                    // WE_HAVE_A_TWO_BY_TWO
                    comGlyph.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(reader, tempBufer);
                    comGlyph.Scale01 = MivaFen.Services.PdfNumberReader.ReadF2Dot14(reader, tempBufer);
                    comGlyph.Scale10 = MivaFen.Services.PdfNumberReader.ReadF2Dot14(reader, tempBufer);
                    comGlyph.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(reader, tempBufer);
                }
            }
            while ((flags & 0x0020) != 0);

            //simple glyph
            double XScale = 1;
            double Scale01 = 0;
            double Scale10 = 0;
            double YScale = 1;
            double defaultXDelta = 0;
            double defaultYDelta = 0;
            long currentPos;

            for (int i = 0; i < compGlyphs.Count; i++)
            {
                comGlyph = compGlyphs[i];
                glyphIndex = comGlyph.GlyphIndex;
                XScale = 1; Scale01 = 0; Scale10 = 0; YScale = 1; defaultXDelta = 0; defaultYDelta = 0;

                if ((comGlyph.Flags & 0x0002) == 0x0002)
                {
                    // ARGS_ARE_XY_VALUES 
                    defaultXDelta = comGlyph.Argument1;
                    defaultYDelta = comGlyph.Argument2;
                }


                if ((comGlyph.Flags & 0x0008) == 0x0008 || (comGlyph.Flags & 0x0040) == 0x0040)
                {
                    XScale = comGlyph.XScale;
                    YScale = comGlyph.YScale;

                }

                if ((comGlyph.Flags & 0x0080) == 0x0080 || comGlyph.Flags == 4367)
                {

                    defaultXDelta = comGlyph.Argument1;
                    defaultYDelta = comGlyph.Argument2;

                    XScale = comGlyph.XScale;
                    Scale01 = comGlyph.Scale01;
                    Scale10 = comGlyph.Scale10;
                    YScale = comGlyph.YScale;
                }

                PdfMatrix m = new PdfMatrix(
                    XScale, Scale01,
                    Scale10, YScale,
                    defaultXDelta, defaultYDelta);

                if (transformMatrix != null)
                {
                    m.Multiply(transformMatrix);
                }

                if (glyphIndex < 0 || glyphIndex + 1 >= loca.Length)
                {
                    continue;
                }

                uint offset = loca[glyphIndex];
                if (loca[glyphIndex + 1] <= offset + 10)
                {
                    //no glyph
                    continue;
                }

                if (offset >= reader.Length)
                {
                    continue;
                }


                currentPos = reader.Seek(loca[glyphIndex], SeekOrigin.Begin);

                short numberOfContours = MivaFen.Services.PdfNumberReader.ReadShort(reader, tempBufer);
                if (numberOfContours > 0)
                {
                    //simple
                    reader.Seek(-2, SeekOrigin.Current);

                    path.AllocateStream();
                    CloseLine(reader, loca, glyphIndex, glyphDefinition, m, path);
                }
                else if (compositeDepth < MaxCompositeDepth)
                {
                    //composite
                    compositeDepth++;
                    try
                    {
                        OrderQueue(reader, loca, glyphDefinition, m, path);
                    }
                    finally
                    {
                        compositeDepth--;
                    }
                }
            }
        }

        private bool FillPathForContors(ushort[] endPointsOfConturs, PdfPoint[] points, byte[] flagsBuffer, ExtensibleGraphicPath path)
        {
            double x, y, lx, ly, lsx, lsy;

            int i = 0;
            byte flags;
            int lastPosOfConturStart = 0;
            int nextConturStart = 0;
            for (int contIndex = 0; contIndex < endPointsOfConturs.Length; contIndex++)
            {
                bool closedContur = true;
                nextConturStart = endPointsOfConturs[contIndex];

                x = points[lastPosOfConturStart].X;
                y = points[lastPosOfConturStart].Y;

                lx = points[nextConturStart].X;
                ly = points[nextConturStart].Y;

                lsx = x;
                lsy = y;

                flags = (byte)(flagsBuffer[lastPosOfConturStart] & 0x3);
                if (flags == 2)
                {
                    return false;
                }
                else if (flags == 0)
                {
                    if ((flagsBuffer[nextConturStart] & 0x3) == 1)
                    {
                        x = lx; y = ly;
                        nextConturStart--;
                    }
                    else
                    {
                        x = (x + lx) / 2;
                        y = (y + ly) / 2;

                        lx = x; ly = y;
                    }

                    i--;
                }

                path.ConnectView(x, y);

                while (i < nextConturStart)
                {
                    i++;

                    flags = (byte)(flagsBuffer[i] & 0x3);

                    if (flags == 1)
                    {
                        path.FreeDeployment(points[i].X, points[i].Y);
                    }
                    else if (flags == 0)
                    {
                        bool b = false;
                        lx = points[i].X;
                        ly = points[i].Y;

                        while (i < nextConturStart)
                        {
                            i++;
                            flags = (byte)(flagsBuffer[i] & 0x3);
                            if (flags == 1)
                            {
                                path.RemoveOptions(lx, ly, points[i].X, points[i].Y);
                                b = true; break;
                            }
                            else if (flags == 0)
                            {
                                double mx = (lx + points[i].X) / 2d;
                                double my = (ly + points[i].Y) / 2d;

                                path.RemoveOptions(lx, ly, mx, my);

                                lx = points[i].X;
                                ly = points[i].Y;
                            }
                            else
                            {
                                return false;
                            }
                        }

                        if (!b)
                        {
                            path.RemoveOptions(lx, ly, x, y);
                            closedContur = false;//we do not need force close
                            break;
                        }
                    }
                    else
                    {
                        if (i + 1 <= nextConturStart)
                        {
                            if ((flagsBuffer[i + 1] & 0x3) != 2)
                            {
                                return false;
                            }
                            else
                            {
                                //curve
                                i += 2;

                                double cx1 = points[i - 2].X;
                                double cy1 = points[i - 2].Y;

                                double cx2 = points[i - 1].X;
                                double cy2 = points[i - 1].Y;

                                if (i <= nextConturStart)
                                {
                                    var endX = points[i].X;
                                    var endY = points[i].Y;

                                    path.DisableDomain(cx1, cy1, cx2, cy2, endX, endY);
                                }
                                else
                                {
                                    path.DisableDomain(cx1, cy1, cx2, cy2, x, y);
                                    closedContur = false;//we do not need force close
                                    break;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (closedContur)
                {
                    path.FreeDeployment(x, y);
                }

                lastPosOfConturStart = endPointsOfConturs[contIndex] + 1;
                i = lastPosOfConturStart;
            }

            path.FormatAssembly();
            path.ResolveDeployment();
            return true;
        }
    }
}

#endif

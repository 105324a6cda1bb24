/*
 * Turns glyph data from a TrueType 'glyf' table into path outlines. DisposeMemory reads one simple
 * glyph at its offset and decodes the flag and delta-coded coordinate streams into points. It
 * transforms the points and passes the contours to SelectDatabase, which emits moves, lines and
 * curves onto the ExtensibleGraphicPath; a successful outline is added to the GlyphDefinition.
 * CloseDomain reads a composite glyph's component records, combines each component's matrix with
 * the enclosing one and recurses into simple or composite components. Each number read overwrites
 * the one shared scratch buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Services;

namespace SeldaZo
{
    partial class ClientSettings
    {   
        #region WpfTrueTypeSimpleGlyphParser
        /// <summary>
        /// Scratch buffer passed to every PdfNumberReader call; each read overwrites it.
        /// </summary>
        private byte[] uriInitialized;
        private StubResolver generatorDisposed;

        internal ClientSettings(StubResolver uriInitialized)
        {
            generatorDisposed = uriInitialized;              
            this.uriInitialized = new byte[32];
        }

        /// <summary>
        /// Offsets in generatorDisposed are positions in the stream. Glyph childVersion spans from
        /// its entry to the next, so the array needs one more entry than there are glyphs.
        /// </summary>
        private void DisposeMemory(Stream uriInitialized, uint[] generatorDisposed, int childVersion, GlyphDefinition previousCaption, PdfMatrix activeSession, ExtensibleGraphicPath variableID)
        {
            if (childVersion < 0 || childVersion + 1 >= generatorDisposed.Length)
            {
                return;
            }
            uint a = generatorDisposed[childVersion];
            // Glyphs with 10 bytes or fewer between offsets are skipped, since that is no more
            // than the contour count and bounding box header, so no outline can follow.
            if (generatorDisposed[childVersion + 1] - a <= 10)
            {
                return;
            }
            long o = uriInitialized.Seek(generatorDisposed[childVersion], SeekOrigin.Begin);
            short b = PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            // The contour count must be 1 to 128. Zero is an empty glyph, and a negative count
            // marks a composite glyph, which CloseDomain handles.
            if (b <= 0 || b > 128)
            {
                return;
            }
            // The four bounding-box values are read only to advance the stream.
            PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            PdfPoint[] c = new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
            int d = 0;
            ushort[] e = new ushort[(int)b];
            d = 0;
            // Contour end indices must not decrease: [3, 7] is accepted, while [7, 3] abandons the
            // glyph.
            while (d < (int)b)
            {
                e[d] = PdfNumberReader.ReadUShort(uriInitialized, this.uriInitialized);
                if (d > 0 && e[d] < e[d - 1])
                {
                    return;
                }
                d++;
            }
            // Instruction bytes are skipped with a relative seek, so hinting is never applied.
            int f = (int)PdfNumberReader.ReadUShort(uriInitialized, this.uriInitialized);
            long w = uriInitialized.Seek((long)f, SeekOrigin.Current);
            // Point count is the last end index plus one, so ends [3, 7] give 8 points. The arrays
            // get four extra slots for points appended later.
            int g = (int)(e[e.Length - 1] + 1);
            // Each point needs at least one flag byte, so fewer remaining bytes than points means
            // a truncated glyph.
            if (uriInitialized.Length - uriInitialized.Position < (long)g)
            {
                return;
            }
            PdfPoint[] h = new PdfPoint[g + 4];
            byte[] i = new byte[g + 4];
            for (d = 0; d < g; d++)
            {
                byte l = (byte)PdfNumberReader.ReadByte(uriInitialized);
                i[d] = l;
                h[d] = new PdfPoint();
                // Bit 8 is the repeat flag: the next byte says how many more points share this
                // flag. Writes past the point count are dropped, but the counter still advances,
                // so the outer loop ends.
                if ((i[d] & 8) == 8)
                {
                    for (byte m = (byte)PdfNumberReader.ReadByte(uriInitialized); m > 0; m -= 1)
                    {
                        d++;
                        if (d < g)
                        {
                            i[d] = l;
                            h[d] = new PdfPoint();
                        }
                    }
                }
            }
            int j = 0;
            int k = 0;
            // X values are deltas. With bit 2 set, a one-byte magnitude follows, and bit 16 set
            // means positive. Without bit 2, bit 16 means a delta of 0, and otherwise a signed
            // 16-bit delta follows. Flags 0x12 with byte 5, then 0x02 with byte 3, give X values 5
            // and 2.
            for (d = 0; d < g; d++)
            {
                j = 0;
                if ((i[d] & 2) != 0)
                {
                    j = PdfNumberReader.ReadByte(uriInitialized);
                    if ((i[d] & 16) == 0)
                    {
                        j = -j;
                    }
                }
                else if ((i[d] & 16) == 0)
                {
                    j = (int)PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
                }
                k += j;
                h[d].X = (double)k;
                // Masking with -19 clears bits 2 and 16. Afterwards the low two bits of a flag
                // hold only the on-curve bit, which SelectDatabase tests with & 0x03.
                i[d] = (byte)(i[d] & -19);
            }
            j = 0;
            k = 0;
            // Y uses the same scheme, with bit 4 for the one-byte form and bit 32 for sign or
            // repeat.
            for (d = 0; d < g; d++)
            {
                j = 0;
                if ((i[d] & 4) != 0)
                {
                    j = PdfNumberReader.ReadByte(uriInitialized);
                    if ((i[d] & 32) == 0)
                    {
                        j = -j;
                    }
                }
                else if ((i[d] & 32) == 0)
                {
                    j = (int)PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
                }
                k += j;
                h[d].Y = (double)k;
                i[d] = (byte)(i[d] & -19);
            }
            // The four extra points lie outside every contour range, so SelectDatabase never draws
            // them, but they are shifted and transformed with the rest.
            Array.Copy(c, 0, h, g, 4);
            g += 4;
            if (c[0].X != 0.0)
            {
                double n = c[0].X;
                d = 0;
                while (d < g)
                {
                    h[d].X = h[d].X - n;
                    d++;
                }
            }
            // A null matrix leaves the points in font units.
            if (activeSession != null)
            {
                activeSession.TransformPoints(h);
            }
            // Any exception while building the path is swallowed, leaving the glyph without this
            // outline. The path is added only when SelectDatabase returns true.
            try
            {
                if (SelectDatabase(e, h, i, variableID))
                {
                    previousCaption.RegisterTemplate.Add(variableID.AllocateStream());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Expects the stream just past a composite glyph's contour count. previousCaption is the
        /// matrix accumulated from enclosing composites and may be null. variableID holds the glyph
        /// indices on the current recursion path.
        /// </summary>
        private void CloseDomain(Stream uriInitialized, uint[] generatorDisposed, GlyphDefinition childVersion, PdfMatrix previousCaption,
            ExtensibleGraphicPath activeSession, HashSet<int> variableID)
        {           
            OtfCompositeGlyph a = null;
            ushort b = 0;
            List<OtfCompositeGlyph> c = new List<OtfCompositeGlyph>();
            // These four values are the bounding box and are not used further.
            short n = PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            short o = PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            short p = PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            short q = PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
            // Records are read until one lacks bit 32, so at least one component is always read.
            do
            {
                a = new OtfCompositeGlyph();
                c.Add(a);
                ushort r = PdfNumberReader.ReadUShort(uriInitialized, this.uriInitialized);
                b = r;
                a.Flags = b;
                OtfCompositeGlyph s = a;
                ushort t = PdfNumberReader.ReadUShort(uriInitialized, this.uriInitialized);
                s.GlyphIndex = t;
                a.XScale = 1.0;
                a.YScale = 1.0;
                // Bit 1 selects 16-bit arguments; otherwise each argument is one byte read as
                // signed, so 0xFF gives -1.
                if ((b & 1) == 1)
                {
                    a.Argument1 = PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
                    OtfCompositeGlyph u = a;
                    short v = PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
                    u.Argument2 = v;
                }
                else
                {
                    OtfCompositeGlyph w = a;
                    int x = PdfNumberReader.ReadByte(uriInitialized);
                    w.Argument1 = (sbyte)x;
                    a.Argument2 = (sbyte)PdfNumberReader.ReadByte(uriInitialized);
                }
                // Scale forms are bit 8 for one value on both axes, bit 64 for separate X and Y,
                // and bit 128 for a full 2x2 matrix. Each value is an F2Dot14 number, and the
                // scales default to 1.0.
                if ((b & 8) == 8)
                {
                    OtfCompositeGlyph y = a;
                    double z = PdfNumberReader.ReadF2Dot14(uriInitialized, this.uriInitialized);
                    y.XScale = z;
                    a.YScale = a.XScale;
                }
                else if ((b & 64) == 64)
                {
                    OtfCompositeGlyph aa = a;
                    double ab = PdfNumberReader.ReadF2Dot14(uriInitialized, this.uriInitialized);
                    aa.XScale = ab;
                    a.YScale = PdfNumberReader.ReadF2Dot14(uriInitialized, this.uriInitialized);
                }
                else if ((b & 128) == 128 || b == 4367)
                {
                    a.XScale = PdfNumberReader.ReadF2Dot14(uriInitialized, this.uriInitialized);
                    OtfCompositeGlyph ac = a;
                    double ad = PdfNumberReader.ReadF2Dot14(uriInitialized, this.uriInitialized);
                    ac.Scale01 = ad;
                    OtfCompositeGlyph ae = a;
                    double af = PdfNumberReader.ReadF2Dot14(uriInitialized, this.uriInitialized);
                    ae.Scale10 = af;
                    OtfCompositeGlyph ag = a;
                    double ah = PdfNumberReader.ReadF2Dot14(uriInitialized, this.uriInitialized);
                    ag.YScale = ah;
                }
            }
            while ((b & 32) != 0);
            // The transform values are declared outside the loop and reset for each component, so
            // a component without its own offset or scale uses the identity.
            double d = 1.0;
            double e = 0.0;
            double f = 0.0;
            double g = 1.0;
            double h = 0.0;
            double i = 0.0;
            int j;
            for (int k = 0; k < c.Count; k++)
            {
                OtfCompositeGlyph ai = c[k];
                a = ai;
                d = 1.0;
                e = 0.0;
                f = 0.0;
                g = 1.0;
                h = 0.0;
                i = 0.0;
                j = a.GlyphIndex;
                // Arguments become offsets only with bit 2 or in the 2x2 case; otherwise the
                // component gets no translation.
                if ((a.Flags & 2) == 2)
                {
                    h = a.Argument1;
                    i = a.Argument2;
                }
                if ((a.Flags & 8) == 8 || (a.Flags & 64) == 64)
                {
                    d = a.XScale;
                    g = a.YScale;
                }
                if ((a.Flags & 128) == 128 || a.Flags == 4367)
                {
                    h = a.Argument1;
                    i = a.Argument2;
                    d = a.XScale;
                    e = a.Scale01;
                    f = a.Scale10;
                    g = a.YScale;
                }
                // The component matrix is combined with the enclosing one, so nested composites
                // accumulate transforms.
                PdfMatrix l = new PdfMatrix(d, e, f, g, h, i);
                if (previousCaption != null)
                {
                    l.Multiply(previousCaption);
                }
                // Out-of-range indices and indices already on the recursion path are skipped,
                // which stops a glyph that refers back to itself from recursing forever.
                if (j >= 0 && j + 1 < generatorDisposed.Length)
                {
                    bool aj = variableID.Contains(j);
                    if (!aj)
                    {
                        variableID.Add(j);
                        uint m = generatorDisposed[j];
                        // Same limits as DisposeMemory: more than 10 bytes of data, and a start
                        // offset inside the stream.
                        if (generatorDisposed[j + 1] > m + 10)
                        {
                            ulong ak = (ulong)m;
                            long al = uriInitialized.Length;
                            if ((long)ak < al)
                            {
                                long am = uriInitialized.Seek(generatorDisposed[j], SeekOrigin.Begin);
                                short an = PdfNumberReader.ReadShort(uriInitialized, this.uriInitialized);
                                // A positive contour count means a simple glyph: the stream is
                                // stepped back over the count and the glyph is drawn onto the same
                                // path. Zero or negative recurses as a composite, with the stream
                                // left after the count.
                                if (an > 0)
                                {
                                    long ao = uriInitialized.Seek(-2, SeekOrigin.Current);
                                    activeSession.UncheckPage();
                                    DisposeMemory(uriInitialized, generatorDisposed, j, childVersion, l, activeSession);
                                }
                                else
                                {
                                    CloseDomain(uriInitialized, generatorDisposed, childVersion, l, activeSession, variableID);
                                }
                            }
                        }
                        // Removing the index after recursion lets a later sibling component use
                        // the same glyph again.
                        bool ap = variableID.Remove(j);
                    }
                }
            }
        }
        #endregion
       
        #region	metodos para renderizar glifos

        /// <summary>
        /// uriInitialized holds contour end indices, generatorDisposed the points, and childVersion
        /// the flags. Their low two bits are 1 for on-curve, 0 for a quadratic control point, and 2
        /// for points drawn in threes through ShowGroup. Returns false on a flag pattern it cannot
        /// use, leaving the path partly built.
        /// </summary>
        private bool SelectDatabase(ushort[] uriInitialized, PdfPoint[] generatorDisposed, byte[] childVersion, ExtensibleGraphicPath previousCaption)
        {            
            double a, b, c, d, e, f;//Xcur,Ycur, Xorg, Yorg, Xctrl, Yctrl;
            int g = 0;
            for (int k = 0; k < uriInitialized.Length; k++)
            {
                bool j = true;
                // g is the contour's first point and h its last; after the contour, g restarts at
                // the original end index plus one.
                int h = uriInitialized[k];
                a = generatorDisposed[g].X; b = generatorDisposed[g].Y;
                c = generatorDisposed[h].X; d = generatorDisposed[h].Y;
                e = a; f = b;
                byte i = (byte)(childVersion[g] & 0x03);

                if (i == 2)
                {
                    //not a proper on curve point
                    return false;
                }
                // A contour starting off-curve needs an on-curve start. It uses the last point if
                // that is on-curve, dropping it from the walk, or else the midpoint of first and
                // last. g steps back so the walk reads the first point again as a control.
                if (i == 0)
                {
                    if ((childVersion[h] & 0x03) == 1)
                    {
                        a = c; b = d;
                        h--;
                    }
                    else
                    {
                        a = (a + c) / 2;
                        b = (b + d) / 2;
                        c = a;    //* make the ctrl point the starting point reduce
                        d = b;    //* to a line, which isn't a problem for any of
                    }             //* the similar routines anywhere else
                    g--;
                }

                previousCaption.InsertToolbox(a, b); //*first on curve pt
                while (g < h)
                {
                    g++;
                    i = (byte)(childVersion[g] & 0x03);
                    if (i == 1) //* line
                    {
                        previousCaption.UncheckAssembly(generatorDisposed[g].X, generatorDisposed[g].Y);
                    }
                    else if (i == 0)  //* control
                    {
                        // Consecutive control points imply on-curve points at their midpoints.
                        // Controls P1 and P2 followed by on-curve P3 give a curve to (P1+P2)/2
                        // with control P1, then one to P3 with control P2.
                        bool l = false;
                        e = generatorDisposed[g].X; f = generatorDisposed[g].Y;
                        while (g < h)
                        {
                            g++;
                            i = (byte)(childVersion[g] & 0x03);
                            double m = generatorDisposed[g].X;
                            double n = generatorDisposed[g].Y;
                            if (i == 1) //*line
                            {
                                previousCaption.OpenEditor(e, f, m, n);
                                l = true;
                                break;
                            }
                            if (i != 0) //*bad flag
                            {
                                return false;
                            }
                            double o = (e + m) / 2d;
                            double p = (f + n) / 2d;
                            previousCaption.OpenEditor(e, f, o, p);
                            e = m; f = n;
                        }
                        // A contour ending on control points closes with a curve back to the
                        // start, and no closing line is added.
                        if (!l)
                        {
                            previousCaption.OpenEditor(e, f, a, b);
                            j = false;
                            break;
                        }
                    }
                    else //*retain error checking while removing count
                    {
                        // A point with low bits 2 must be followed by another such point. The
                        // point after them is the end, or the contour start when the contour runs
                        // out.
                        if (g + 1 > h || (childVersion[g + 1] & 0x03) != 2)
                        {
                            return false;
                        }
                        g += 2;
                        double q = (double)generatorDisposed[g - 2].X;
                        double r = (double)generatorDisposed[g - 2].Y;
                        double s = (double)generatorDisposed[g - 1].X;
                        double t = (double)generatorDisposed[g - 1].Y;

                        if (g <= h)
                        {
                            double u = (double)generatorDisposed[g].X;
                            double v = (double)generatorDisposed[g].Y;
                            previousCaption.ShowGroup(q, r, s, t, u, v);
                            continue;
                        }
                        else
                        {
                            previousCaption.ShowGroup(q, r, s, t, a, b);
                            j = false;
                            break;
                        }
                    }
                }
                // Contours ending on an on-curve point get an explicit line back to the start.
                if (j)
                {
                    previousCaption.UncheckAssembly(a, b);
                }
                g = (int)uriInitialized[k] + 1;
            }
            // PublishPartition, the call FileSite issues for closepath, runs once after all
            // contours here, not once per contour.
            previousCaption.PublishPartition();
            previousCaption.UnregisterMethod();
            return true;
        }
        #endregion
    }
}

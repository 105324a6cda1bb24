using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Patterns.Shading;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Callback that takes only the current graphics state.
    /// </summary>
    internal delegate void ActionEventArgs(PdfRenderingGraphicsState gs);

    /// <summary>
    /// Callback for a pattern given as a COS dictionary; isStroke tells whether the pattern is used
    /// for stroking or for filling.
    /// </summary>
    internal delegate void AspectCollection(PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

    /// <summary>
    /// Callback for a path, filled with the given fill mode; isTextPath marks paths that come from
    /// text.
    /// </summary>
    internal delegate void ContextManager(GraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

    /// <summary>
    /// Callback for a form XObject stream; isType3Glyph marks forms drawn as the glyph procedure of
    /// a Type 3 font.
    /// </summary>
    internal delegate void WindowDesigner(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

    /// <summary>
    /// Callback that takes only the current graphics state.
    /// </summary>
    internal delegate void XmlFileProvider(PdfRenderingGraphicsState gs);

    /// <summary>
    /// Darkening blend. Each channel keeps the smaller of the two alpha-weighted colours, plus the
    /// parts of source and backdrop that the other does not cover. Every method walks
    /// addressDisposed pixels and skips those whose mask byte is 0. The caller must make sure every
    /// offset plus its pixel stride stays inside its array.
    /// </summary>
    internal class ContextContext : ComponentHelper
    {
        #region Public Constructors

        public ContextContext()
        {
        }

        #endregion Public Constructors

        #region Internal Methods

        /// <summary>
        /// Packed int target, packed int source per pixel, byte mask. Each int holds alpha in the
        /// top byte, then three colour bytes from high to low.
        /// </summary>
        internal override void OpenTeltanex(int[] uriDisposed, int childFilter, int addressDisposed,
            int[] wrapperLength, int outputCount, byte[] nextVariable, int filterPosition)
        {
            // The shifts, sums and byte casts are computed unchecked, so an out-of-range byte cast
            // truncates instead of throwing.
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                // A zero mask byte leaves the target pixel exactly as it was.
                for (var i = 0; i < addressDisposed; i++)
                    if (nextVariable[filterPosition + i] != 0)
                    {
                        e = (byte) (wrapperLength[outputCount + i] >> 24 & 0xFF);
                        f = (byte) (wrapperLength[outputCount + i] >> 16 & 0xFF);
                        g = (byte) (wrapperLength[outputCount + i] >> 8 & 0xFF);
                        h = (byte) (wrapperLength[outputCount + i] & 0xFF);

                        // A full mask of 255 skips the scaling, so fully covered pixels keep the
                        // source bytes exactly.
                        if (nextVariable[filterPosition + i] < 0xFF)
                        {
                            // (x*m + 255) >> 8 approximates x*m/255 without a division. For
                            // example, 200 at mask 128 gives (25600+255)>>8 = 100, and 255 at mask
                            // 255 stays 255. In this class the mask scales all four source bytes,
                            // colour as well as alpha.
                            f = (byte) ((f*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            g = (byte) ((g*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            h = (byte) ((h*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            e = (byte) ((e*nextVariable[filterPosition + i] + 0xFF) >> 8);
                        }

                        // A source whose alpha is 0 after masking contributes nothing, so the
                        // target is not read or written.
                        if (e != 0)
                        {
                            a = (byte) (uriDisposed[childFilter + i] >> 24 & 0xFF);
                            b = (byte) (uriDisposed[childFilter + i] >> 16 & 0xFF);
                            c = (byte) (uriDisposed[childFilter + i] >> 8 & 0xFF);
                            d = (byte) (uriDisposed[childFilter + i] & 0xFF);

                            // aInv and cAInv are the uncovered parts, 255 minus the backdrop alpha
                            // and 255 minus the source alpha.
                            var aInv = (byte) (0xFF - a);
                            var cAInv = (byte) (0xFF - e);

                            // min(Cs*ab, Cb*as) is the darken term. The other two products carry
                            // the source where the backdrop is empty and the backdrop where the
                            // source is empty. The +255 and >>8 rescale the 16-bit sums to a byte.
                            b = (byte) ((Math.Min(f*a, b*e) + f*aInv + b*cAInv + 0xFF) >> 8);
                            c = (byte) ((Math.Min(g*a, c*e) + g*aInv + c*cAInv + 0xFF) >> 8);
                            d = (byte) ((Math.Min(h*a, d*e) + h*aInv + d*cAInv + 0xFF) >> 8);
                            // Alpha union as + ab - as*ab/255. For example, 128 over 128 gives
                            // 128+128-64 = 192.
                            a = (byte) (e + a - ((e*a + 0xFF) >> 8));

                            // Repacks in the same byte order the pixel was read in.
                            uriDisposed[childFilter + i] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
            }
        }

        /// <summary>
        /// Same darkening blend as above, but one packed source colour is used for every pixel and
        /// only the mask varies.
        /// </summary>
        internal override void OpenTeltanex(int[] uriDisposed, int childFilter, int addressDisposed, int wrapperLength,
            byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                for (var i = 0; i < addressDisposed; i++)
                    if (outputCount[nextVariable + i] != 0)
                    {
                        // The colour is unpacked again on every pixel because the mask scaling
                        // below overwrites these locals.
                        e = (byte) (wrapperLength >> 24 & 0xFF);
                        f = (byte) (wrapperLength >> 16 & 0xFF);
                        g = (byte) (wrapperLength >> 8 & 0xFF);
                        h = (byte) (wrapperLength & 0xFF);

                        if (outputCount[nextVariable + i] < 0xFF)
                        {
                            f = (byte) ((f*outputCount[nextVariable + i] + 0xFF) >> 8);
                            g = (byte) ((g*outputCount[nextVariable + i] + 0xFF) >> 8);
                            h = (byte) ((h*outputCount[nextVariable + i] + 0xFF) >> 8);
                            e = (byte) ((e*outputCount[nextVariable + i] + 0xFF) >> 8);
                        }

                        if (e != 0)
                        {
                            a = (byte) (uriDisposed[childFilter + i] >> 24 & 0xFF);
                            b = (byte) (uriDisposed[childFilter + i] >> 16 & 0xFF);
                            c = (byte) (uriDisposed[childFilter + i] >> 8 & 0xFF);
                            d = (byte) (uriDisposed[childFilter + i] & 0xFF);

                            var aInv = (byte) (0xFF - a);
                            var cAInv = (byte) (0xFF - e);

                            b = (byte) ((Math.Min(f*a, b*e) + f*aInv + b*cAInv + 0xFF) >> 8);
                            c = (byte) ((Math.Min(g*a, c*e) + g*aInv + c*cAInv + 0xFF) >> 8);
                            d = (byte) ((Math.Min(h*a, d*e) + h*aInv + d*cAInv + 0xFF) >> 8);
                            a = (byte) (e + a - ((e*a + 0xFF) >> 8));

                            uriDisposed[childFilter + i] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
            }
        }

        /// <summary>
        /// Byte target with 4 bytes per pixel. The three colour bytes come first and alpha is the
        /// fourth. The source uses the same layout at offset outputCount.
        /// </summary>
        internal override void OpenTeltanex(byte[] uriDisposed, int childFilter, int addressDisposed,
            byte[] wrapperLength, int outputCount, byte[] nextVariable, int filterPosition)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                for (var i = 0; i < addressDisposed; i++)
                    if (nextVariable[filterPosition + i] != 0)
                    {
                        // The source is read with a stride of 4, so wrapperLength must hold
                        // 4*addressDisposed bytes after outputCount.
                        f = wrapperLength[outputCount + 4*i];
                        g = wrapperLength[outputCount + 4*i + 1];
                        h = wrapperLength[outputCount + 4*i + 2];
                        e = wrapperLength[outputCount + 4*i + 3];

                        if (nextVariable[filterPosition + i] < 0xFF)
                        {
                            f = (byte) ((f*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            g = (byte) ((g*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            h = (byte) ((h*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            e = (byte) ((e*nextVariable[filterPosition + i] + 0xFF) >> 8);
                        }

                        if (e != 0)
                        {
                            b = uriDisposed[childFilter + 4*i];
                            c = uriDisposed[childFilter + 4*i + 1];
                            d = uriDisposed[childFilter + 4*i + 2];
                            a = uriDisposed[childFilter + 4*i + 3];

                            var aInv = (byte) (0xFF - a);
                            var cAInv = (byte) (0xFF - e);

                            b = (byte) ((Math.Min(f*a, b*e) + f*aInv + b*cAInv + 0xFF) >> 8);
                            c = (byte) ((Math.Min(g*a, c*e) + g*aInv + c*cAInv + 0xFF) >> 8);
                            d = (byte) ((Math.Min(h*a, d*e) + h*aInv + d*cAInv + 0xFF) >> 8);
                            a = (byte) (e + a - ((e*a + 0xFF) >> 8));

                            uriDisposed[childFilter + 4*i] = b;
                            uriDisposed[childFilter + 4*i + 1] = c;
                            uriDisposed[childFilter + 4*i + 2] = d;
                            uriDisposed[childFilter + 4*i + 3] = a;
                        }
                    }
            }
        }

        /// <summary>
        /// 4-byte-per-pixel target with one packed int colour for all pixels. The packed alpha from
        /// the top byte ends up in the fourth target byte.
        /// </summary>
        internal override void OpenTeltanex(byte[] uriDisposed, int childFilter, int addressDisposed, int wrapperLength,
            byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                for (var i = 0; i < addressDisposed; i++)
                    if (outputCount[nextVariable + i] != 0)
                    {
                        e = (byte) (wrapperLength >> 24 & 0xFF);
                        f = (byte) (wrapperLength >> 16 & 0xFF);
                        g = (byte) (wrapperLength >> 8 & 0xFF);
                        h = (byte) (wrapperLength & 0xFF);

                        if (outputCount[nextVariable + i] < 0xFF)
                        {
                            f = (byte) ((f*outputCount[nextVariable + i] + 0xFF) >> 8);
                            g = (byte) ((g*outputCount[nextVariable + i] + 0xFF) >> 8);
                            h = (byte) ((h*outputCount[nextVariable + i] + 0xFF) >> 8);
                            e = (byte) ((e*outputCount[nextVariable + i] + 0xFF) >> 8);
                        }

                        if (e != 0)
                        {
                            b = uriDisposed[childFilter + 4*i];
                            c = uriDisposed[childFilter + 4*i + 1];
                            d = uriDisposed[childFilter + 4*i + 2];
                            a = uriDisposed[childFilter + 4*i + 3];

                            var aInv = (byte) (0xFF - a);
                            var cAInv = (byte) (0xFF - e);

                            b = (byte) ((Math.Min(f*a, b*e) + f*aInv + b*cAInv + 0xFF) >> 8);
                            c = (byte) ((Math.Min(g*a, c*e) + g*aInv + c*cAInv + 0xFF) >> 8);
                            d = (byte) ((Math.Min(h*a, d*e) + h*aInv + d*cAInv + 0xFF) >> 8);
                            a = (byte) (e + a - ((e*a + 0xFF) >> 8));

                            uriDisposed[childFilter + 4*i] = b;
                            uriDisposed[childFilter + 4*i + 1] = c;
                            uriDisposed[childFilter + 4*i + 2] = d;
                            uriDisposed[childFilter + 4*i + 3] = a;
                        }
                    }
            }
        }

        /// <summary>
        /// 3-byte target with no alpha, blended from a 4-byte source. The target is treated as
        /// fully opaque.
        /// </summary>
        internal override void SaveBuilder(byte[] uriDisposed, int childFilter, int addressDisposed,
            byte[] wrapperLength, int outputCount, byte[] nextVariable, int filterPosition)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                for (var i = 0; i < addressDisposed; i++)
                    if (nextVariable[filterPosition + i] != 0)
                    {
                        f = wrapperLength[outputCount + 4*i];
                        g = wrapperLength[outputCount + 4*i + 1];
                        h = wrapperLength[outputCount + 4*i + 2];
                        e = wrapperLength[outputCount + 4*i + 3];

                        if (nextVariable[filterPosition + i] < 0xFF)
                        {
                            f = (byte) ((f*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            g = (byte) ((g*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            h = (byte) ((h*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            e = (byte) ((e*nextVariable[filterPosition + i] + 0xFF) >> 8);
                        }

                        if (e != 0)
                        {
                            b = uriDisposed[childFilter + 3*i];
                            c = uriDisposed[childFilter + 3*i + 1];
                            d = uriDisposed[childFilter + 3*i + 2];
                            // With the backdrop alpha fixed at 255, aInv is 0, so the term for the
                            // uncovered source drops out. The target alpha is never stored because
                            // the layout has no room for it.
                            a = 0xFF;

                            var aInv = (byte) (0xFF - a);
                            var cAInv = (byte) (0xFF - e);

                            b = (byte) ((Math.Min(f*a, b*e) + f*aInv + b*cAInv + 0xFF) >> 8);
                            c = (byte) ((Math.Min(g*a, c*e) + g*aInv + c*cAInv + 0xFF) >> 8);
                            d = (byte) ((Math.Min(h*a, d*e) + h*aInv + d*cAInv + 0xFF) >> 8);

                            uriDisposed[childFilter + 3*i] = b;
                            uriDisposed[childFilter + 3*i + 1] = c;
                            uriDisposed[childFilter + 3*i + 2] = d;
                        }
                    }
            }
        }

        /// <summary>
        /// 3-byte opaque target with one packed int colour for all pixels.
        /// </summary>
        internal override void SaveBuilder(byte[] uriDisposed, int childFilter, int addressDisposed, int wrapperLength,
            byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                for (var i = 0; i < addressDisposed; i++)
                    if (outputCount[nextVariable + i] != 0)
                    {
                        e = (byte) (wrapperLength >> 24 & 0xFF);
                        f = (byte) (wrapperLength >> 16 & 0xFF);
                        g = (byte) (wrapperLength >> 8 & 0xFF);
                        h = (byte) (wrapperLength & 0xFF);

                        if (outputCount[nextVariable + i] < 0xFF)
                        {
                            f = (byte) ((f*outputCount[nextVariable + i] + 0xFF) >> 8);
                            g = (byte) ((g*outputCount[nextVariable + i] + 0xFF) >> 8);
                            h = (byte) ((h*outputCount[nextVariable + i] + 0xFF) >> 8);
                            e = (byte) ((e*outputCount[nextVariable + i] + 0xFF) >> 8);
                        }

                        if (e != 0)
                        {
                            b = uriDisposed[childFilter + 3*i];
                            c = uriDisposed[childFilter + 3*i + 1];
                            d = uriDisposed[childFilter + 3*i + 2];
                            a = 0xFF;

                            var aInv = (byte) (0xFF - a);
                            var cAInv = (byte) (0xFF - e);

                            b = (byte) ((Math.Min(f*a, b*e) + f*aInv + b*cAInv + 0xFF) >> 8);
                            c = (byte) ((Math.Min(g*a, c*e) + g*aInv + c*cAInv + 0xFF) >> 8);
                            d = (byte) ((Math.Min(h*a, d*e) + h*aInv + d*cAInv + 0xFF) >> 8);

                            uriDisposed[childFilter + 3*i] = b;
                            uriDisposed[childFilter + 3*i + 1] = c;
                            uriDisposed[childFilter + 3*i + 2] = d;
                        }
                    }
            }
        }

        /// <summary>
        /// Single grey byte target with no alpha. The source has 2 bytes per pixel: grey first,
        /// then alpha.
        /// </summary>
        internal override void ViewQueue(byte[] uriDisposed, int childFilter, int addressDisposed, byte[] wrapperLength,
            int outputCount, byte[] nextVariable, int filterPosition)
        {
            unchecked
            {
                // The grey target counts as opaque, so the uncovered source term is always 0.
                const byte a = 0xFF;
                byte b;
                byte c;
                byte d;

                for (var i = 0; i < addressDisposed; i++)
                    if (nextVariable[filterPosition + i] != 0)
                    {
                        // d is the source grey and c is the source alpha. Both are scaled by the
                        // mask here, as in the colour paths above.
                        d = wrapperLength[outputCount + 2*i];
                        c = wrapperLength[outputCount + 2*i + 1];

                        if (nextVariable[filterPosition + i] < 0xFF)
                        {
                            d = (byte) ((d*nextVariable[filterPosition + i] + 0xFF) >> 8);
                            c = (byte) ((c*nextVariable[filterPosition + i] + 0xFF) >> 8);
                        }

                        if (c != 0)
                        {
                            b = uriDisposed[childFilter + i];

                            var aInv = (byte) (0xFF - a);
                            var cAInv = (byte) (0xFF - c);

                            b = (byte) ((Math.Min(d*a, b*c) + d*aInv + b*cAInv + 0xFF) >> 8);

                            uriDisposed[childFilter + i] = b;
                        }
                    }
            }
        }

        /// <summary>
        /// Grey target with one packed source value. Bits 8 to 15 are read as alpha and the low
        /// byte as grey. The upper 16 bits are ignored.
        /// </summary>
        internal override void ViewQueue(byte[] uriDisposed, int childFilter, int addressDisposed, int wrapperLength,
            byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                const byte a = 0xFF;
                byte b;
                byte c;
                byte d;

                for (var i = 0; i < addressDisposed; i++)
                    if (outputCount[nextVariable + i] != 0)
                    {
                        c = (byte) (wrapperLength >> 8 & 0xFF);
                        d = (byte) (wrapperLength & 0xFF);

                        if (outputCount[nextVariable + i] < 0xFF)
                        {
                            d = (byte) ((d*outputCount[nextVariable + i] + 0xFF) >> 8);
                            c = (byte) ((c*outputCount[nextVariable + i] + 0xFF) >> 8);
                        }

                        if (c != 0)
                        {
                            b = uriDisposed[childFilter + i];

                            var aInv = (byte) (0xFF - a);
                            var cAInv = (byte) (0xFF - c);

                            b = (byte) ((Math.Min(d*a, b*c) + d*aInv + b*cAInv + 0xFF) >> 8);

                            uriDisposed[childFilter + i] = b;
                        }
                    }
            }
        }

        #endregion Internal Methods
    }

    /// <summary>
    /// Multiplying blend. The source colour is first weighted by its alpha. The backdrop colour is
    /// weighted by its own alpha. The result is Cs*Cb plus the uncovered parts of each. Only the
    /// source alpha is scaled by the mask; colour bytes are left unscaled.
    /// </summary>
    internal class TreeNodeContext : ComponentHelper
    {
        #region Public Constructors

        public TreeNodeContext()
        {
        }

        #endregion Public Constructors

        #region Internal Methods

        /// <summary>
        /// Packed int target and packed int source per pixel, with byte mask. Alpha is in the top
        /// byte.
        /// </summary>
        internal override void OpenTeltanex(int[] uriDisposed, int childFilter, int addressDisposed,
            int[] wrapperLength, int outputCount, byte[] nextVariable, int filterPosition)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;

                for (var o = 0; o < addressDisposed; o++)
                    if (nextVariable[filterPosition + o] != 0)
                    {
                        h = (byte) (wrapperLength[outputCount + o] >> 24 & 0xFF);
                        i = (byte) (wrapperLength[outputCount + o] >> 16 & 0xFF);
                        j = (byte) (wrapperLength[outputCount + o] >> 8 & 0xFF);
                        k = (byte) (wrapperLength[outputCount + o] & 0xFF);

                        // Only the alpha h is scaled by the mask, because the colour is multiplied
                        // by h just after.
                        if (nextVariable[filterPosition + o] < 0xFF)
                            h = (byte) ((h*nextVariable[filterPosition + o] + 0xFF) >> 8);

                        if (h != 0)
                        {
                            // l, m and n are the source colours weighted by the masked alpha. For
                            // example, 200 at alpha 128 gives 100.
                            l = (byte) ((i*h + 0xFF) >> 8);
                            m = (byte) ((j*h + 0xFF) >> 8);
                            n = (byte) ((k*h + 0xFF) >> 8);

                            a = (byte) (uriDisposed[childFilter + o] >> 24 & 0xFF);
                            b = (byte) (uriDisposed[childFilter + o] >> 16 & 0xFF);
                            c = (byte) (uriDisposed[childFilter + o] >> 8 & 0xFF);
                            d = (byte) (uriDisposed[childFilter + o] & 0xFF);

                            // Where the backdrop alpha is 0 there is nothing to multiply with, so
                            // the else branch writes the unweighted source colour and the masked
                            // alpha.
                            if (a != 0)
                            {
                                // e, f and g are the backdrop colours weighted by the backdrop
                                // alpha a.
                                e = (byte) ((b*a + 0xFF) >> 8);
                                f = (byte) ((c*a + 0xFF) >> 8);
                                g = (byte) ((d*a + 0xFF) >> 8);

                                var gDash = (byte) (0xFF - h);
                                var mDash = (byte) (0xFF - a);

                                // Cs*Cb, plus the source where the backdrop is absent (mDash),
                                // plus the backdrop where the source is absent (gDash). This is
                                // the same channel formula for all three channels.
                                b = (byte) ((l*e + l*mDash + e*gDash + 0xFF) >> 8);
                                c = (byte) ((m*f + m*mDash + f*gDash + 0xFF) >> 8);
                                d = (byte) ((n*g + n*mDash + g*gDash + 0xFF) >> 8);
                                // Alpha union, computed the same way as in the darkening blend.
                                a = (byte) (h + a - ((h*a + 0xFF) >> 8));
                                b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                                c = (byte)System.Math.Min(0xFF, c * 0xFF / a);
                                d = (byte)System.Math.Min(0xFF, d * 0xFF / a);
                            }
                            else
                            {
                                b = i;
                                c = j;
                                d = k;
                                a = h;
                            }
                            uriDisposed[childFilter + o] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
            }
        }

        /// <summary>
        /// Multiplying blend from one packed int colour into a packed int target.
        /// </summary>
        internal override void OpenTeltanex(int[] uriDisposed, int childFilter, int addressDisposed, int wrapperLength,
            byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                // The colour bytes do not change per pixel, so they are unpacked once. Only the
                // alpha is rebuilt each pixel, because mask scaling overwrites it.
                var i = (byte) (wrapperLength >> 16 & 0xFF);
                var j = (byte) (wrapperLength >> 8 & 0xFF);
                var k = (byte) (wrapperLength & 0xFF);

                for (var l = 0; l < addressDisposed; l++)
                    if (outputCount[nextVariable + l] != 0)
                    {
                        h = (byte) (wrapperLength >> 24 & 0xFF);

                        if (outputCount[nextVariable + l] < 0xFF)
                            h = (byte) ((h*outputCount[nextVariable + l] + 0xFF) >> 8);

                        if (h != 0)
                        {
                            var m = (byte) ((i*h + 0xFF) >> 8);
                            var n = (byte) ((j*h + 0xFF) >> 8);
                            var o = (byte) ((k*h + 0xFF) >> 8);

                            a = (byte) (uriDisposed[childFilter + l] >> 24 & 0xFF);
                            b = (byte) (uriDisposed[childFilter + l] >> 16 & 0xFF);
                            c = (byte) (uriDisposed[childFilter + l] >> 8 & 0xFF);
                            d = (byte) (uriDisposed[childFilter + l] & 0xFF);

                            if (a != 0)
                            {
                                e = (byte) ((b*a + 0xFF) >> 8);
                                f = (byte) ((c*a + 0xFF) >> 8);
                                g = (byte) ((d*a + 0xFF) >> 8);

                                var gDash = (byte) (0xFF - h);
                                var mDash = (byte) (0xFF - a);

                                b = (byte) ((m*e + m*mDash + e*gDash + 0xFF) >> 8);
                                c = (byte) ((n*f + n*mDash + f*gDash + 0xFF) >> 8);
                                d = (byte) ((o*g + o*mDash + g*gDash + 0xFF) >> 8);
                                a = (byte) (h + a - ((h*a + 0xFF) >> 8));
                                b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                                c = (byte)System.Math.Min(0xFF, c * 0xFF / a);
                                d = (byte)System.Math.Min(0xFF, d * 0xFF / a);
                            }
                            else
                            {
                                b = i;
                                c = j;
                                d = k;
                                a = h;
                            }
                            uriDisposed[childFilter + l] = (a << 24) + (b << 16) + (c << 8) + d;
                        }
                    }
            }
        }

        /// <summary>
        /// 4-byte-per-pixel target and source, with alpha in the fourth byte.
        /// </summary>
        internal override void OpenTeltanex(byte[] uriDisposed, int childFilter, int addressDisposed,
            byte[] wrapperLength, int outputCount, byte[] nextVariable, int filterPosition)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;

                for (var o = 0; o < addressDisposed; o++)
                    if (nextVariable[filterPosition + o] != 0)
                    {
                        i = wrapperLength[outputCount + 4*o];
                        j = wrapperLength[outputCount + 4*o + 1];
                        k = wrapperLength[outputCount + 4*o + 2];
                        h = wrapperLength[outputCount + 4*o + 3];

                        if (nextVariable[filterPosition + o] < 0xFF)
                            h = (byte) ((h*nextVariable[filterPosition + o] + 0xFF) >> 8);

                        if (h != 0)
                        {
                            l = (byte) ((i*h + 0xFF) >> 8);
                            m = (byte) ((j*h + 0xFF) >> 8);
                            n = (byte) ((k*h + 0xFF) >> 8);

                            b = uriDisposed[childFilter + 4*o];
                            c = uriDisposed[childFilter + 4*o + 1];
                            d = uriDisposed[childFilter + 4*o + 2];
                            a = uriDisposed[childFilter + 4*o + 3];

                            if (a != 0)
                            {
                                e = (byte) ((b*a + 0xFF) >> 8);
                                f = (byte) ((c*a + 0xFF) >> 8);
                                g = (byte) ((d*a + 0xFF) >> 8);

                                var gDash = (byte) (0xFF - h);
                                var mDash = (byte) (0xFF - a);

                                b = (byte) ((l*e + l*mDash + e*gDash + 0xFF) >> 8);
                                c = (byte) ((m*f + m*mDash + f*gDash + 0xFF) >> 8);
                                d = (byte) ((n*g + n*mDash + g*gDash + 0xFF) >> 8);
                                a = (byte) (h + a - ((h*a + 0xFF) >> 8));
                                b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                                c = (byte)System.Math.Min(0xFF, c * 0xFF / a);
                                d = (byte)System.Math.Min(0xFF, d * 0xFF / a);
                            }
                            else
                            {
                                b = i;
                                c = j;
                                d = k;
                                a = h;
                            }

                            uriDisposed[childFilter + 4*o] = b;
                            uriDisposed[childFilter + 4*o + 1] = c;
                            uriDisposed[childFilter + 4*o + 2] = d;
                            uriDisposed[childFilter + 4*o + 3] = a;
                        }
                    }
            }
        }

        /// <summary>
        /// 4-byte-per-pixel target with one packed int colour for all pixels.
        /// </summary>
        internal override void OpenTeltanex(byte[] uriDisposed, int childFilter, int addressDisposed, int wrapperLength,
            byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                var i = (byte) (wrapperLength >> 16 & 0xFF);
                var j = (byte) (wrapperLength >> 8 & 0xFF);
                var k = (byte) (wrapperLength & 0xFF);

                for (var l = 0; l < addressDisposed; l++)
                    if (outputCount[nextVariable + l] != 0)
                    {
                        h = (byte) (wrapperLength >> 24 & 0xFF);

                        if (outputCount[nextVariable + l] < 0xFF)
                            h = (byte) ((h*outputCount[nextVariable + l] + 0xFF) >> 8);

                        if (h != 0)
                        {
                            var m = (byte) ((i*h + 0xFF) >> 8);
                            var n = (byte) ((j*h + 0xFF) >> 8);
                            var o = (byte) ((k*h + 0xFF) >> 8);

                            b = uriDisposed[childFilter + 4*l];
                            c = uriDisposed[childFilter + 4*l + 1];
                            d = uriDisposed[childFilter + 4*l + 2];
                            a = uriDisposed[childFilter + 4*l + 3];

                            if (a != 0)
                            {
                                e = (byte) ((b*a + 0xFF) >> 8);
                                f = (byte) ((c*a + 0xFF) >> 8);
                                g = (byte) ((d*a + 0xFF) >> 8);

                                var gDash = (byte) (0xFF - h);
                                var mDash = (byte) (0xFF - a);

                                b = (byte) ((m*e + m*mDash + e*gDash + 0xFF) >> 8);
                                c = (byte) ((n*f + n*mDash + f*gDash + 0xFF) >> 8);
                                d = (byte) ((o*g + o*mDash + g*gDash + 0xFF) >> 8);
                                a = (byte) (h + a - ((h*a + 0xFF) >> 8));
                                b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                                c = (byte)System.Math.Min(0xFF, c * 0xFF / a);
                                d = (byte)System.Math.Min(0xFF, d * 0xFF / a);
                            }
                            else
                            {
                                b = i;
                                c = j;
                                d = k;
                                a = h;
                            }

                            uriDisposed[childFilter + 4*l] = b;
                            uriDisposed[childFilter + 4*l + 1] = c;
                            uriDisposed[childFilter + 4*l + 2] = d;
                            uriDisposed[childFilter + 4*l + 3] = a;
                        }
                    }
            }
        }

        /// <summary>
        /// 3-byte opaque target from a 4-byte source. Because a is 255, mDash is 0 and the backdrop
        /// colours need no alpha weighting.
        /// </summary>
        internal override void SaveBuilder(byte[] uriDisposed, int childFilter, int addressDisposed,
            byte[] wrapperLength, int outputCount, byte[] nextVariable, int filterPosition)
        {
            unchecked
            {
                const byte a = 0xFF;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;
                byte i;
                byte j;
                byte k;
                byte l;
                byte m;
                byte n;

                for (var o = 0; o < addressDisposed; o++)
                    if (nextVariable[filterPosition + o] != 0)
                    {
                        i = wrapperLength[outputCount + 4*o];
                        j = wrapperLength[outputCount + 4*o + 1];
                        k = wrapperLength[outputCount + 4*o + 2];
                        h = wrapperLength[outputCount + 4*o + 3];

                        if (nextVariable[filterPosition + o] < 0xFF)
                            h = (byte) ((h*nextVariable[filterPosition + o] + 0xFF) >> 8);

                        if (h != 0)
                        {
                            l = (byte) ((i*h + 0xFF) >> 8);
                            m = (byte) ((j*h + 0xFF) >> 8);
                            n = (byte) ((k*h + 0xFF) >> 8);

                            b = uriDisposed[childFilter + 3*o];
                            c = uriDisposed[childFilter + 3*o + 1];
                            d = uriDisposed[childFilter + 3*o + 2];

                            // e, f and g hold copies of the backdrop so the formula keeps the same
                            // shape as the variants with alpha. With a at 255, weighting by a
                            // would not change them.
                            e = b;
                            f = c;
                            g = d;

                            var gDash = (byte) (0xFF - h);
                            var mDash = (byte) (0xFF - a);

                            b = (byte) ((l*e + l*mDash + e*gDash + 0xFF) >> 8);
                            c = (byte) ((m*f + m*mDash + f*gDash + 0xFF) >> 8);
                            d = (byte) ((n*g + n*mDash + g*gDash + 0xFF) >> 8);

                            uriDisposed[childFilter + 3*o] = b;
                            uriDisposed[childFilter + 3*o + 1] = c;
                            uriDisposed[childFilter + 3*o + 2] = d;
                        }
                    }
            }
        }

        /// <summary>
        /// 3-byte opaque target with one packed int colour. The colour bytes are unpacked once and
        /// only the alpha is rebuilt per pixel.
        /// </summary>
        internal override void SaveBuilder(byte[] uriDisposed, int childFilter, int addressDisposed, int wrapperLength,
            byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                const byte a = 0xFF;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;
                byte g;
                byte h;

                var i = (byte) (wrapperLength >> 16 & 0xFF);
                var j = (byte) (wrapperLength >> 8 & 0xFF);
                var k = (byte) (wrapperLength & 0xFF);

                for (var l = 0; l < addressDisposed; l++)
                    if (outputCount[nextVariable + l] != 0)
                    {
                        h = (byte) (wrapperLength >> 24 & 0xFF);

                        if (outputCount[nextVariable + l] < 0xFF)
                            h = (byte) ((h*outputCount[nextVariable + l] + 0xFF) >> 8);

                        if (h != 0)
                        {
                            var m = (byte) ((i*h + 0xFF) >> 8);
                            var n = (byte) ((j*h + 0xFF) >> 8);
                            var o = (byte) ((k*h + 0xFF) >> 8);

                            b = uriDisposed[childFilter + 3*l];
                            c = uriDisposed[childFilter + 3*l + 1];
                            d = uriDisposed[childFilter + 3*l + 2];

                            e = b;
                            f = c;
                            g = d;

                            var gDash = (byte) (0xFF - h);
                            var mDash = (byte) (0xFF - a);

                            b = (byte) ((m*e + m*mDash + e*gDash + 0xFF) >> 8);
                            c = (byte) ((n*f + n*mDash + f*gDash + 0xFF) >> 8);
                            d = (byte) ((o*g + o*mDash + g*gDash + 0xFF) >> 8);

                            uriDisposed[childFilter + 3*l] = b;
                            uriDisposed[childFilter + 3*l + 1] = c;
                            uriDisposed[childFilter + 3*l + 2] = d;
                        }
                    }
            }
        }

        /// <summary>
        /// Grey target with no alpha. The source has 2 bytes per pixel, grey then alpha. The target
        /// is treated as opaque, so only the backdrop term weighted by gDash remains beside Cs*Cb.
        /// </summary>
        internal override void ViewQueue(byte[] uriDisposed, int childFilter, int addressDisposed, byte[] wrapperLength,
            int outputCount, byte[] nextVariable, int filterPosition)
        {
            unchecked
            {
                const byte a = 0xFF;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;

                for (var g = 0; g < addressDisposed; g++)
                    if (nextVariable[filterPosition + g] != 0)
                    {
                        d = wrapperLength[outputCount + 2*g];
                        c = wrapperLength[outputCount + 2*g + 1];
                        if (nextVariable[filterPosition + g] < 0xFF)
                            c = (byte) ((c*nextVariable[filterPosition + g] + 0xFF) >> 8);

                        if (c != 0)
                        {
                            // f is the source grey weighted by the masked alpha.
                            f = (byte) ((d*c + 0xFF) >> 8);

                            b = uriDisposed[childFilter + g];

                            e = b;

                            var gDash = (byte) (0xFF - c);
                            var mDash = (byte) (0xFF - a);

                            b = (byte) ((f*e + f*mDash + e*gDash + 0xFF) >> 8);

                            uriDisposed[childFilter + g] = b;
                        }
                    }
            }
        }

        /// <summary>
        /// Grey target with one packed value. The low byte is grey and bits 8 to 15 are alpha. The
        /// grey is read once and the alpha is rebuilt per pixel.
        /// </summary>
        internal override void ViewQueue(byte[] uriDisposed, int childFilter, int addressDisposed, int wrapperLength,
            byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                const byte a = 0xFF;
                byte b;
                byte c;
                byte d;

                var e = (byte) (wrapperLength & 0xFF);

                for (var f = 0; f < addressDisposed; f++)
                    if (outputCount[nextVariable + f] != 0)
                    {
                        d = (byte) (wrapperLength >> 8 & 0xFF);

                        if (outputCount[nextVariable + f] < 0xFF)
                            d = (byte) ((d*outputCount[nextVariable + f] + 0xFF) >> 8);

                        if (d != 0)
                        {
                            var g = (byte) ((e*d + 0xFF) >> 8);

                            b = uriDisposed[childFilter + f];

                            c = b;

                            var gDash = (byte) (0xFF - d);
                            var mDash = (byte) (0xFF - a);

                            b = (byte) ((g*c + g*mDash + c*gDash + 0xFF) >> 8);

                            uriDisposed[childFilter + f] = b;
                        }
                    }
            }
        }

        /// <summary>
        /// Grey-with-alpha target and source, both 2 bytes per pixel, grey first. The backdrop grey
        /// is weighted by its alpha before multiplying, and its alpha also feeds mDash.
        /// </summary>
        internal override void DeleteSelection(byte[] uriDisposed, int childFilter, int addressDisposed,
            byte[] wrapperLength, int outputCount, byte[] nextVariable, int filterPosition)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;
                byte e;
                byte f;

                for (var g = 0; g < addressDisposed; g++)
                    if (nextVariable[filterPosition + g] != 0)
                    {
                        // e is the source grey and d is the source alpha. Only d is scaled by the
                        // mask.
                        e = wrapperLength[outputCount + 2*g];
                        d = wrapperLength[outputCount + 2*g + 1];

                        if (nextVariable[filterPosition + g] < 0xFF)
                            d = (byte) ((d*nextVariable[filterPosition + g] + 0xFF) >> 8);

                        if (d != 0)
                        {
                            f = (byte) ((e*d + 0xFF) >> 8);

                            b = uriDisposed[childFilter + 2*g];
                            a = uriDisposed[childFilter + 2*g + 1];

                            if (a != 0)
                            {
                                c = (byte) ((b*a + 0xFF) >> 8);

                                var gDash = (byte) (0xFF - d);
                                var mDash = (byte) (0xFF - a);

                                b = (byte) ((f*c + f*mDash + c*gDash + 0xFF) >> 8);
                                // Alpha union, as elsewhere. For example, 128 over 128 gives 192.
                                a = (byte) (d + a - ((d*a + 0xFF) >> 8));
                                b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                            }
                            else
                            {
                                b = e;
                                a = d;
                            }

                            uriDisposed[childFilter + 2*g] = b;
                            uriDisposed[childFilter + 2*g + 1] = a;
                        }
                    }
            }
        }

        /// <summary>
        /// Grey-with-alpha target with one packed value. The low byte is grey and bits 8 to 15 are
        /// alpha.
        /// </summary>
        internal override void DeleteSelection(byte[] uriDisposed, int childFilter, int addressDisposed,
            int wrapperLength, byte[] outputCount, int nextVariable)
        {
            unchecked
            {
                byte a;
                byte b;
                byte c;
                byte d;

                // The grey is fixed for the call. The alpha is re-read per pixel because mask
                // scaling overwrites it.
                var e = (byte) (wrapperLength & 0xFF);

                for (var f = 0; f < addressDisposed; f++)
                    if (outputCount[nextVariable + f] != 0)
                    {
                        d = (byte) (wrapperLength >> 8 & 0xFF);

                        if (outputCount[nextVariable + f] < 0xFF)
                            d = (byte) ((d*outputCount[nextVariable + f] + 0xFF) >> 8);

                        if (d != 0)
                        {
                            var g = (byte) ((e*d + 0xFF) >> 8);

                            b = uriDisposed[childFilter + 2*f];
                            a = uriDisposed[childFilter + 2*f + 1];

                            if (a != 0)
                            {
                                c = (byte) ((b*a + 0xFF) >> 8);

                                var gDash = (byte) (0xFF - d);
                                var mDash = (byte) (0xFF - a);

                                b = (byte) ((g*c + g*mDash + c*gDash + 0xFF) >> 8);
                                a = (byte) (d + a - ((d*a + 0xFF) >> 8));
                                b = (byte)System.Math.Min(0xFF, b * 0xFF / a);
                            }
                            else
                            {
                                b = e;
                                a = d;
                            }

                            uriDisposed[childFilter + 2*f] = b;
                            uriDisposed[childFilter + 2*f + 1] = a;
                        }
                    }
            }
        }

        #endregion Internal Methods
    }
}

/*
 * Composites a source over a destination pixel buffer in place using the premultiplied overlay
 * formula. For each channel it picks one of two expressions, depending on whether the destination
 * channel is below half the destination alpha. Each method has a per-pixel source overload and a
 * single packed-colour overload, and a byte mask gives per-pixel coverage, with a zero mask byte
 * skipping the pixel. The layouts are packed int ARGB, four-byte RGBA, opaque three-byte RGB and
 * one-byte single channel. The four-channel methods divide the result back to straight colour by
 * the new alpha, while the opaque methods treat the destination alpha as a fixed 255.
 */
using System;
using MivaFen.Graphics.Colorspace;

namespace MivaFen.Render.Uwp
{
    using Value = System.Byte;

    using ARGB = System.UInt32;

    /// <summary>
    /// Holds no state. Every override writes into lockInstance from firstCancel for childSession
    /// pixels.
    /// </summary>
    internal class DatabaseHelper : DialogType
    {
        public DatabaseHelper()
        {
        }
        /// <summary>
        /// Packed int ARGB overlay, with a per-pixel source from versionList at parentColor and
        /// mask bytes from childFilter at windowInstance. Unlike the multiply blender, it has no
        /// separate branch for a transparent destination.
        /// </summary>
        internal override void SelectNode(int[] lockInstance, int firstCancel, int childSession, int[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            {
                int index;

                Value a, r, g, b;

                Value f, cr, cg;

                Value src_ca;
                Value src_cr;
                Value src_cg;
                Value src_cb;
                for (index = 0; index < childSession; index++)
                {
                    if (childFilter[windowInstance + index] != 0)
                    {

                        // Alpha is the top byte, followed by red, green and blue. The & 0xFF drops
                        // the sign bits carried down from a negative int.
                        src_ca = (byte)((versionList[parentColor + index] >> 24) & 0xFF);
                        src_cr = (byte)((versionList[parentColor + index] >> 16) & 0xFF);
                        src_cg = (byte)((versionList[parentColor + index] >> 8) & 0xFF);
                        src_cb = (byte)((versionList[parentColor + index]) & 0xFF);

                        // Mask scaling: alpha 255 with mask 128 becomes (32640 + 255) >> 8 = 128.
                        if (childFilter[windowInstance + index] < 0xFF)
                        {
                            src_ca = (byte)((src_ca * childFilter[windowInstance + index] + 0xFF) >> 8);
                        }

                        if (src_ca != 0)
                        {
                            // The straight source colour is overwritten with its premultiplied
                            // form, which is all the overlay formula needs.
                            src_cr = (byte)((src_cr * src_ca + 0xFF) >> 8);
                            src_cg = (byte)((src_cg * src_ca + 0xFF) >> 8);
                            src_cb = (byte)((src_cb * src_ca + 0xFF) >> 8);

                            // A zero destination alpha needs no branch here. f, cr and cg become
                            // 0, the test 2·f < a fails, and the second branch gives (src·255 +
                            // 255) >> 8, which is the premultiplied source (128 stays 128). Alpha
                            // then works out to src_ca, so the division restores the straight
                            // source colour.
                            a = (byte)((lockInstance[firstCancel + index] >> 24) & 0xFF);
                            r = (byte)((lockInstance[firstCancel + index] >> 16) & 0xFF);
                            g = (byte)((lockInstance[firstCancel + index] >> 8) & 0xFF);
                            b = (byte)((lockInstance[firstCancel + index]) & 0xFF);

                            // Value is byte and ARGB is uint, so each product is computed in
                            // unsigned arithmetic before the rounding shift. The results are the
                            // destination channels premultiplied by a.
                            f = (byte)(((Value)(r) * (ARGB)(a) + 0xFF) >> 8);
                            cr = (byte)(((Value)(g) * (ARGB)(a) + 0xFF) >> 8);
                            cg = (byte)(((Value)(b) * (ARGB)(a) + 0xFF) >> 8);
                            // rga and rga1 are the inverse destination and source alphas, and only
                            // the first branch uses them.
                            byte rga = (byte)(0xFF - a);
                            byte rga1 = (byte)(0xFF - src_ca);
                            // The test compares the premultiplied destination channel with half its alpha.
                            // The second branch can go below zero before the shift, so the
                            // subtractions rely on the operands being ints rather than bytes. For
                            // example, with src=128, sa=255, dst=255 and a=255, the first branch
                            // is not taken, giving (128*510 + 255*510 - 2*255*128 - 65025 + 255)
                            // >> 8 = 255.
                            r = (byte)(((2 * f < a) ? 2 * src_cr * f + src_cr * rga + f * rga1 : src_cr * (0xFF + a) + f * (0xFF + src_ca) - 2 * f * src_cr - a * src_ca + 0xFF) >> 8);
                            // Green and blue use the same test and formula as red. The + 0xFF
                            // rounding bias sits inside the second branch only, so first-branch
                            // results are simply truncated by the shift.
                            g = (byte)(((2 * cr < a) ? 2 * src_cg * cr + src_cg * rga + cr * rga1 : src_cg * (0xFF + a) + cr * (0xFF + src_ca) - 2 * cr * src_cg - a * src_ca + 0xFF) >> 8);
                            b = (byte)(((2 * cg < a) ? 2 * src_cb * cg + src_cb * rga + cg * rga1 : src_cb * (0xFF + a) + cg * (0xFF + src_ca) - 2 * cg * src_cb - a * src_ca + 0xFF) >> 8);
                            // Union alpha Sa + Da − Sa·Da. It is never smaller than src_ca, which
                            // is nonzero here, so the divisions below always have a nonzero
                            // divisor.
                            a = (byte)(src_ca + a - ((src_ca * a + 0xFF) >> 8));
                            // Converts back to straight colour for storage, with Min capping any
                            // quotient above 255.
                            r = (byte)Math.Min(255, r * 255 / a);
                            g = (byte)Math.Min(255, g * 255 / a);
                            b = (byte)Math.Min(255, b * 255 / a);

                            // Repacked in the same order it was read.
                            lockInstance[firstCancel + index] = (a << 24) + (r << 16) + (g << 8) + b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour form. All four channels of the packed colour are unpacked again at every
        /// pixel, because masking overwrites the alpha and premultiplying overwrites the colour.
        /// </summary>
        internal override void SelectNode(int[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            {
                int index;

                Value a, r, g, b;

                Value f, cr, cg;

                Value src_ca;
                Value src_cr;
                Value src_cg;
                Value src_cb;

                for (index = 0; index < childSession; index++)
                {
                    if (parentColor[childFilter + index] != 0)
                    {

                        src_ca = (byte)((versionList >> 24) & 0xFF);
                        src_cr = (byte)((versionList >> 16) & 0xFF);
                        src_cg = (byte)((versionList >> 8) & 0xFF);
                        src_cb = (byte)((versionList) & 0xFF);

                        if (parentColor[childFilter + index] < 0xFF)
                        {
                            src_ca = (byte)((src_ca * parentColor[childFilter + index] + 0xFF) >> 8);
                        }

                        if (src_ca != 0)
                        {
                            src_cr = (byte)((src_cr * src_ca + 0xFF) >> 8);
                            src_cg = (byte)((src_cg * src_ca + 0xFF) >> 8);
                            src_cb = (byte)((src_cb * src_ca + 0xFF) >> 8);

                            a = (byte)((lockInstance[firstCancel + index] >> 24) & 0xFF);
                            r = (byte)((lockInstance[firstCancel + index] >> 16) & 0xFF);
                            g = (byte)((lockInstance[firstCancel + index] >> 8) & 0xFF);
                            b = (byte)((lockInstance[firstCancel + index]) & 0xFF);

                            f = (byte)(((Value)(r) * (ARGB)(a) + 0xFF) >> 8);
                            cr = (byte)(((Value)(g) * (ARGB)(a) + 0xFF) >> 8);
                            cg = (byte)(((Value)(b) * (ARGB)(a) + 0xFF) >> 8);

                            // temp0 and temp1 are ints here rather than bytes, but they hold the
                            // same inverse alphas as rga and rga1 in the other overloads.
                            int temp0 = (255 - a);
                            int temp1 = (255 - src_ca);

                            r = (byte)(((2 * f < a) ? 2 * src_cr * f + src_cr * temp0 + f * temp1 : src_cr * (0xFF + a) + f * (0xFF + src_ca) - 2 * f * src_cr - a * src_ca + 0xFF) >> 8);
                            g = (byte)(((2 * cr < a) ? 2 * src_cg * cr + src_cg * temp0 + cr * temp1 : src_cg * (0xFF + a) + cr * (0xFF + src_ca) - 2 * cr * src_cg - a * src_ca + 0xFF) >> 8);
                            b = (byte)(((2 * cg < a) ? 2 * src_cb * cg + src_cb * temp0 + cg * temp1 : src_cb * (0xFF + a) + cg * (0xFF + src_ca) - 2 * cg * src_cb - a * src_ca + 0xFF) >> 8);
                            a = (byte)(src_ca + a - ((src_ca * a + 0xFF) >> 8));
                            r = (byte)Math.Min(255, r * 255 / a);
                            g = (byte)Math.Min(255, g * 255 / a);
                            b = (byte)Math.Min(255, b * 255 / a);
                            lockInstance[firstCancel + index] = (a << 24) + (r << 16) + (g << 8) + b;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Byte RGBA form, with four bytes per pixel in both buffers, red first and alpha last.
        /// </summary>
        internal override void SelectNode(byte[] lockInstance, int firstCancel, int childSession, byte[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            {
                int index;

                Value a, r, g, b;

                Value f, cr, cg;

                Value src_ca;
                Value src_cr;
                Value src_cg;
                Value src_cb;

                for (index = 0; index < childSession; index++)
                {
                    if (childFilter[windowInstance + index] != 0)
                    {
                        src_cr = versionList[parentColor + 4 * index];
                        src_cg = versionList[parentColor + 4 * index + 1];
                        src_cb = versionList[parentColor + 4 * index + 2];
                        src_ca = versionList[parentColor + 4 * index + 3];

                        if (childFilter[windowInstance + index] < 0xFF)
                        {
                            src_ca = (byte)((src_ca * childFilter[windowInstance + index] + 0xFF) >> 8);
                        }

                        if (src_ca != 0)
                        {
                            src_cr = (byte)((src_cr * src_ca + 0xFF) >> 8);
                            src_cg = (byte)((src_cg * src_ca + 0xFF) >> 8);
                            src_cb = (byte)((src_cb * src_ca + 0xFF) >> 8);

                            // As in the packed form, a zero destination alpha falls through to the
                            // second branch and yields the source unchanged.
                            r = lockInstance[firstCancel + 4 * index];
                            g = lockInstance[firstCancel + 4 * index + 1];
                            b = lockInstance[firstCancel + 4 * index + 2];
                            a = lockInstance[firstCancel + 4 * index + 3];

                            f = (byte)(((Value)(r) * (ARGB)(a) + 0xFF) >> 8);
                            cr = (byte)(((Value)(g) * (ARGB)(a) + 0xFF) >> 8);
                            cg = (byte)(((Value)(b) * (ARGB)(a) + 0xFF) >> 8);
                            byte rga = (byte)(0xFF - a);
                            byte rga1 = (byte)(0xFF - src_ca);

                            r = (byte)(((2 * f < a) ? 2 * src_cr * f + src_cr * rga + f * rga1 : src_cr * (0xFF + a) + f * (0xFF + src_ca) - 2 * f * src_cr - a * src_ca + 0xFF) >> 8);
                            g = (byte)(((2 * cr < a) ? 2 * src_cg * cr + src_cg * rga + cr * rga1 : src_cg * (0xFF + a) + cr * (0xFF + src_ca) - 2 * cr * src_cg - a * src_ca + 0xFF) >> 8);
                            b = (byte)(((2 * cg < a) ? 2 * src_cb * cg + src_cb * rga + cg * rga1 : src_cb * (0xFF + a) + cg * (0xFF + src_ca) - 2 * cg * src_cb - a * src_ca + 0xFF) >> 8);

                            a = (byte)(src_ca + a - ((src_ca * a + 0xFF) >> 8));
                            r = (byte)Math.Min(255, r * 255 / a);
                            g = (byte)Math.Min(255, g * 255 / a);
                            b = (byte)Math.Min(255, b * 255 / a);

                            // Writes the straight colour and the new alpha back in the same byte
                            // order.
                            lockInstance[firstCancel + 4 * index] = r;
                            lockInstance[firstCancel + 4 * index + 1] = g;
                            lockInstance[firstCancel + 4 * index + 2] = b;
                            lockInstance[firstCancel + 4 * index + 3] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Solid-colour byte RGBA form. The packed colour is read again for each pixel because
        /// masking and premultiplying overwrite its channels.
        /// </summary>
        internal override void SelectNode(byte[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            {
                int index;
                Value a, r, g, b;

                Value f, cr, cg;

                Value src_ca;
                Value src_cr;
                Value src_cg;
                Value src_cb;

                for (index = 0; index < childSession; index++)
                {
                    if (parentColor[childFilter + index] != 0)
                    {

                        src_ca = (byte)((versionList >> 24) & 0xFF);
                        src_cr = (byte)((versionList >> 16) & 0xFF);
                        src_cg = (byte)((versionList >> 8) & 0xFF);
                        src_cb = (byte)((versionList) & 0xFF);

                        if (parentColor[childFilter + index] < 0xFF)
                        {
                            src_ca = (byte)((src_ca * parentColor[childFilter + index] + 0xFF) >> 8);
                        }

                        if (src_ca != 0)
                        {
                            src_cr = (byte)((src_cr * src_ca + 0xFF) >> 8);
                            src_cg = (byte)((src_cg * src_ca + 0xFF) >> 8);
                            src_cb = (byte)((src_cb * src_ca + 0xFF) >> 8);

                            r = lockInstance[firstCancel + 4 * index];
                            g = lockInstance[firstCancel + 4 * index + 1];
                            b = lockInstance[firstCancel + 4 * index + 2];
                            a = lockInstance[firstCancel + 4 * index + 3];

                            f = (byte)(((Value)(r) * (ARGB)(a) + 0xFF) >> 8);
                            cr = (byte)(((Value)(g) * (ARGB)(a) + 0xFF) >> 8);
                            cg = (byte)(((Value)(b) * (ARGB)(a) + 0xFF) >> 8);
                            byte rga = (byte)(0xFF - a);
                            byte rga1 = (byte)(0xFF - src_ca);

                            r = (byte)(((2 * f < a) ? 2 * src_cr * f + src_cr * rga + f * rga1 : src_cr * (0xFF + a) + f * (0xFF + src_ca) - 2 * f * src_cr - a * src_ca + 0xFF) >> 8);
                            g = (byte)(((2 * cr < a) ? 2 * src_cg * cr + src_cg * rga + cr * rga1 : src_cg * (0xFF + a) + cr * (0xFF + src_ca) - 2 * cr * src_cg - a * src_ca + 0xFF) >> 8);
                            b = (byte)(((2 * cg < a) ? 2 * src_cb * cg + src_cb * rga + cg * rga1 : src_cb * (0xFF + a) + cg * (0xFF + src_ca) - 2 * cg * src_cb - a * src_ca + 0xFF) >> 8);
                            a = (byte)(src_ca + a - ((src_ca * a + 0xFF) >> 8));
                            r = (byte)Math.Min(255, r * 255 / a);
                            g = (byte)Math.Min(255, g * 255 / a);
                            b = (byte)Math.Min(255, b * 255 / a);

                            lockInstance[firstCancel + 4 * index] = r;
                            lockInstance[firstCancel + 4 * index + 1] = g;
                            lockInstance[firstCancel + 4 * index + 2] = b;
                            lockInstance[firstCancel + 4 * index + 3] = a;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Overlay onto a three-byte RGB destination with no alpha, treated as opaque through da =
        /// 255. The source has four bytes per pixel, so the two offsets step by 4 and by 3.
        /// </summary>
        internal override void JoinBookmark(byte[] lockInstance, int firstCancel, int childSession, byte[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            Value da = 0xFF;

            {
                int index;

                Value r, g, b;
                Value cr, cg, cb;
                Value sa;
                Value sr, sg, sb;

                for (index = 0; index < childSession; index++)
                {
                    if (childFilter[windowInstance + index] != 0)
                    {

                        // Source bytes are red, green, blue, alpha, four per pixel.
                        sr = versionList[parentColor + 4 * index];
                        sg = versionList[parentColor + 4 * index + 1];
                        sb = versionList[parentColor + 4 * index + 2];
                        sa = versionList[parentColor + 4 * index + 3];
                        sr = (byte)((sr * sa + 255) >> 8);
                        sg = (byte)((sg * sa + 255) >> 8);
                        sb = (byte)((sb * sa + 255) >> 8);

                        // Here the mask scales the colour channels as well as the alpha, after the
                        // colour is multiplied by alpha.
                        if (childFilter[windowInstance + index] < 255)
                        {
                            sr = (byte)((sr * childFilter[windowInstance + index] + 255) >> 8);
                            sg = (byte)((sg * childFilter[windowInstance + index] + 255) >> 8);
                            sb = (byte)((sb * childFilter[windowInstance + index] + 255) >> 8);
                            sa = (byte)((sa * childFilter[windowInstance + index] + 255) >> 8);
                        }

                        // A source alpha that masking has reduced to zero leaves the pixel alone.
                        if (sa != 0)
                        {

                            r = lockInstance[firstCancel + 3 * index];
                            g = lockInstance[firstCancel + 3 * index + 1];
                            b = lockInstance[firstCancel + 3 * index + 2];


                            // With an opaque destination, the stored colour already equals its
                            // premultiplied form.
                            cr = r;
                            cg = g;
                            cb = b;
                            
                            // tempCorr is Sa·Da. Because da is 255, temp0 is 0 and every sr·temp0
                            // term adds nothing.
                            int tempCorr = sa * da;
                            int temp0 = (255 - da);
                            int temp1 =(255 - sa);

                            // The test compares the stored channel with half of 255. With an
                            // opaque source, red 128 over 100 takes the first branch: 2·128·100 =
                            // 25600, >> 8 = 100. Red 255 over 200 takes the second: 65025 − 0 + 0
                            // + 0 + 255 = 65280, >> 8 = 255.
                            r = (byte)(((2 * r < da) ? 2 * sr * cr + sr * temp0 + cr * temp1 : tempCorr - 2 * (da - r) * (sa - sr) + sr * temp0 + cr * temp1 + 0xFF) >> 8);
                            g = (byte)(((2 * g < da) ? 2 * sg * cg + sg * temp0 + cg * temp1 : tempCorr - 2 * (da - g) * (sa - sg) + sg * temp0 + cg * temp1 + 0xFF) >> 8);
                            b = (byte)(((2 * b < da) ? 2 * sb * cb + sb * temp0 + cb * temp1 : tempCorr - 2 * (da - b) * (sa - sb) + sb * temp0 + cb * temp1 + 0xFF) >> 8);

                            lockInstance[firstCancel + 3 * index] = r;
                            lockInstance[firstCancel + 3 * index + 1] = g;
                            lockInstance[firstCancel + 3 * index + 2] = b;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Solid-colour form of the RGB overlay. The packed colour is unpacked and premultiplied
        /// again for every pixel because masking overwrites all four values.
        /// </summary>
        internal override void JoinBookmark(byte[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            Value da = 0xFF;
            {
                int index;
                Value r, g, b;
                Value cr, cg, cb;
                Value sr, sg, sb, sa;

               
                for (index = 0; index < childSession; index++)
                {
                    if (parentColor[childFilter + index] != 0)
                    {
                        sa = (byte)((versionList >> 24) & 255);
                        sr = (byte)((versionList >> 16) & 255);
                        sg = (byte)((versionList >> 8) & 255);
                        sb = (byte)((versionList) & 255);
                        sr = (byte)((sr * sa + 0xFF) >> 8);
                        sg = (byte)((sg * sa + 0xFF) >> 8);
                        sb = (byte)((sb * sa + 0xFF) >> 8);

                        if (parentColor[childFilter + index] < 0xFF)
                        {
                            sr = (byte)((sr * parentColor[childFilter + index] + 0xFF) >> 8);
                            sg = (byte)((sg * parentColor[childFilter + index] + 0xFF) >> 8);
                            sb = (byte)((sb * parentColor[childFilter + index] + 0xFF) >> 8);
                            sa = (byte)((sa * parentColor[childFilter + index] + 0xFF) >> 8);
                        }

                        if (sa != 0)
                        {
                            r = lockInstance[firstCancel + 3 * index];
                            g = lockInstance[firstCancel + 3 * index + 1];
                            b = lockInstance[firstCancel + 3 * index + 2];

                            cr = r;
                            cg = g;
                            cb = b;

                            // Same terms as the per-pixel form, with temp0 equal to 0 because da
                            // is 255.
                            int tempcorr = sa * da;

                            int temp0 = 255 - da;

                            int temp1 = 255 - sa;

                            // Same overlay as the per-pixel form, with the test on the stored
                            // destination channel.
                            r = (byte)(((2 * r < da) ? 2 * sr * cr + sr * temp0 + cr * temp1 : tempcorr - 2 * (da - r) * (sa - sr) + sr * temp0 + cr * temp1 + 0xFF) >> 8);
                            g = (byte)(((2 * g < da) ? 2 * sg * cg + sg * temp0 + cg * temp1 : tempcorr - 2 * (da - g) * (sa - sg) + sg * temp0 + cg * temp1 + 0xFF) >> 8);
                            b = (byte)(((2 * b < da) ? 2 * sb * cb + sb * temp0 + cb * temp1 : tempcorr - 2 * (da - b) * (sa - sb) + sb * temp0 + cb * temp1 + 0xFF) >> 8);

                            lockInstance[firstCancel + 3 * index] = r;
                            lockInstance[firstCancel + 3 * index + 1] = g;
                            lockInstance[firstCancel + 3 * index + 2] = b;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Single-channel overlay. The source has two bytes per pixel, value then alpha, and the
        /// destination has one opaque byte per pixel.
        /// </summary>
        internal override void ShowSymbol(byte[] lockInstance, int firstCancel, int childSession, byte[] versionList, int parentColor, byte[] childFilter, int windowInstance)
        {
            Value da = 0xFF;
            {
                int index;

                Value r;
                Value cr;
                Value sr, sa;

                for (index = 0; index < childSession; index++)
                {
                    if (childFilter[windowInstance + index] != 0)
                    {

                        sr = versionList[parentColor + 2 * index];
                        sa = versionList[parentColor + 2 * index + 1];
                        // The value is premultiplied first, and then both value and alpha are
                        // scaled by the mask.
                        sr = (byte)((sr * sa + 255) >> 8);

                        if (childFilter[windowInstance + index] < 255)
                        {
                            sr = (byte)((sr * childFilter[windowInstance + index] + 255) >> 8);
                            sa = (byte)((sa * childFilter[windowInstance + index] + 255) >> 8);
                        }

                        if (sa != 0)
                        {

                            r = lockInstance[firstCancel + index];

                            cr = r;
                            int tempcorr = sa * da;
                            int temp0 = 255 - da;
                            int temp1 = 255 - sa;

                            // Overlay on one channel with da = 255, so the sr·temp0 term is zero.
                            // The test compares the destination byte with 127.5, so 127 and below
                            // take the first branch.
                            r = (byte)(((2 * r < da) ? 2 * sr * cr + sr * temp0 + cr * temp1 : tempcorr - 2 * (da - r) * (sa - sr) + sr * temp0 + cr * temp1 + 0xFF) >> 8);
                            lockInstance[firstCancel + index] = r;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Solid-colour single-channel overlay, with the mask read from parentColor at childFilter.
        /// </summary>
        internal override void ShowSymbol(byte[] lockInstance, int firstCancel, int childSession, int versionList, byte[] parentColor, int childFilter)
        {
            Value da = 0xFF;

            {
                int index;

                Value r;
                Value cr;
                Value sr, sa;

                for (index = 0; index < childSession; index++)
                {
                    if (parentColor[childFilter + index] != 0)
                    {
                        // Here sr takes bits 8 to 15 and sa takes the low byte. From this point sr
                        // plays the alpha role (zero test, inverse and tempcorr), and sa, once
                        // multiplied by sr, is the premultiplied value. This matches the layout of
                        // the other solid single-channel overloads: value in the low byte, alpha
                        // in bits 8 to 15.
                        sr = (byte)((versionList >> 8) & 255);
                        sa = (byte)((versionList) & 255);
                        sa = (byte)((sa * sr + 0xFF) >> 8);

                        if (parentColor[childFilter + index] < 0xFF)
                        {
                            sa = (byte)((sa * parentColor[childFilter + index] + 0xFF) >> 8);
                            sr = (byte)((sr * parentColor[childFilter + index] + 0xFF) >> 8);
                        }

                        // sr is the masked alpha here, so a zero value skips the pixel.
                        if (sr != 0)
                        {

                            r = lockInstance[firstCancel + index];

                            cr = r;

                            int tempcorr = sr * da;
                            int temp0 = 255 - da;
                            int temp1 = 255 - sr;

                            // Same overlay as the per-pixel form, with sa and sr in swapped roles:
                            // sa is the source value term and sr the alpha term.
                            r = (byte)(((2 * r < da) ? 2 * sa * cr + sa * temp0 + cr * temp1 : tempcorr - 2 * (da - r) * (sr - sa) + sa * temp0 + cr * temp1 + 0xFF) >> 8);
                            lockInstance[firstCancel + index] = r;
                        }
                    }

                }
            }
        }
    }
}

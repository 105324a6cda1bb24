/*
 * Composites masked source pixels in place onto destination buffers with a darken blend. It
 * handles several pixel layouts: packed 32-bit ARGB ints, 4-byte R,G,B,A bytes, 3-byte R,G,B bytes
 * and 1-byte gray. PageSite declares the overloads as virtual methods that throw
 * NotSupportedException, except one HideBookmark that does nothing. ControlManager overrides every
 * one of them except the CheckToolbox pair. Each override walks a run of pixels, reads one
 * coverage byte per pixel from a mask, scales the source colour and alpha by it, and blends the
 * result back over the destination.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Small holder that pairs an AddinInvoker with a PDF blend mode.
    /// </summary>
    class DockingPaneLayout
    {
        internal AddinInvoker nextContainer;
        internal Graphics.PdfBlendMode valuesMap;
        internal string timer;

        /// <summary>
        /// A new layout starts with the Normal blend mode and a null AddinInvoker.
        /// </summary>
        internal DockingPaneLayout()
        {
            this.valuesMap = Graphics.PdfBlendMode.Normal;
        }

        /// <summary>
        /// Builds a fresh AddinInvoker from the other layout's one instead of sharing that
        /// reference, and copies its blend mode.
        /// </summary>
        internal DockingPaneLayout(DockingPaneLayout other)
        {
            this.nextContainer = new AddinInvoker(other.nextContainer);
            this.valuesMap = other.valuesMap;
        }
    }

    /// <summary>
    /// Base set of masked blend operations; any overload that a subclass does not override throws
    /// NotSupportedException when called.
    /// </summary>
    internal class PageSite
    {
        internal virtual void DisableNode(int[] adornerId, int pane, int windowLength, int[] visualParentFE, int index, byte[] adorner, int activeControl)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisableNode(int[] context, int distance, int now, int args, byte[] window, int e)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisableNode(byte[] region, int ctlType, int begin, byte[] delta, int rectType, byte[] diff, int length)
        {
            throw new NotSupportedException();
        }

        internal virtual void DisableNode(byte[] v, int origin, int count, int len, byte[] span, int n)
        {
            throw new NotSupportedException();
        }

        internal virtual void ResolveControl(byte[] binding, int valuesMap, int index, byte[] valuesCurve, int myArg, byte[] recurseverybodyaddresserrors, int siArrayLen)
        {
            throw new NotSupportedException();
        }

        internal virtual void ResolveControl(byte[] container, int length, int isel, int value, byte[] visible, int start)
        {
            throw new NotSupportedException();
        }


        internal virtual void CheckToolbox(byte[] text, int nextContainer, int count, byte[] cur, int proxyInvoker, byte[] taskRunnerOverride, int windowLength)
        {
            throw new NotSupportedException();
        }

        internal virtual void CheckToolbox(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            throw new NotSupportedException();
        }


        internal virtual void HideBookmark(byte[] chunk, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Unlike the other base members, this overload does nothing instead of throwing, so on a
        /// plain PageSite it leaves the buffer unchanged.
        /// </summary>
        internal virtual void HideBookmark(byte[] a, int id, int id2, int sessionFactory, byte[] action, int cycle)
        {
        }
    }

    /// <summary>
    /// Implements the base operations as a darken blend, keeping per layout the same order of
    /// steps: mask check, mask scaling, zero-alpha check, blend, write back.
    /// </summary>
    internal class ControlManager:PageSite
    {
        /// <summary>
        /// Blends a run of windowLength packed ARGB source ints, read from visualParentFE at index,
        /// into adornerId at pane, with one mask byte per pixel from adorner at activeControl.
        /// </summary>
        internal override void DisableNode(int[] adornerId, int pane, int windowLength, int[] visualParentFE, int index, byte[] adorner, int activeControl)
        {
            // The byte casts sit inside unchecked so that intermediate sums above 255 are
            // truncated rather than throwing when the project is built with overflow checking.
            unchecked
            {
                byte a, r, g, b, la, er, eg, eb;

                for (int i = 0; i < windowLength; i++)
                {
                    // A mask byte of 0 means no coverage, so the destination pixel is left exactly
                    // as it was.
                    if (adorner[activeControl + i] != 0)
                    {
                        la = (byte)((visualParentFE[index + i] >> 24) & 0xFF);
                        er = (byte)((visualParentFE[index + i] >> 16) & 0xFF);
                        eg = (byte)((visualParentFE[index + i] >> 8) & 0xFF);
                        eb = (byte)((visualParentFE[index + i] >> 0) & 0xFF);

                        // A partial mask scales the colour channels and alpha alike with
                        // (x*m+255)>>8, which divides by about 256. For example, alpha 200 under
                        // mask 128 gives (25600+255)>>8 = 100, while a full mask of 255 skips the
                        // scaling.
                        if (adorner[activeControl + i] < 255)
                        {
                            er = (byte)((er * adorner[activeControl + i] + 255) >> 8);
                            eg = (byte)((eg * adorner[activeControl + i] + 255) >> 8);
                            eb = (byte)((eb * adorner[activeControl + i] + 255) >> 8);

                            la = (byte)((la * adorner[activeControl + i] + 255) >> 8);
                        }

                        // Pixels whose effective source alpha is zero are not written at all.
                        if (la != 0)
                        {
                            a = (byte)((adornerId[pane + i] >> 24) & 0xFF);
                            r = (byte)((adornerId[pane + i] >> 16) & 0xFF);
                            g = (byte)((adornerId[pane + i] >> 8) & 0xFF);
                            b = (byte)((adornerId[pane + i] >> 0) & 0xFF);

                            // ainv always equals 255-a; the branch only spells out the opaque
                            // case, where the source-only term drops out.
                            byte ainv = (byte)(a == 255 ? 0 : 255 - a);
                            byte la2 = (byte)(255 - la);

                            // Darken formula on alpha-weighted colours: min(src*dstA, dst*srcA) +
                            // src*(1-dstA) + dst*(1-srcA), with +255>>8 standing in for /255. For
                            // example, with both alphas 255, src 100 and dst 200, this gives
                            // (25500+0+0+255)>>8 = 100, the darker value.
                            r = (byte)(Math.Min(er * a, r * la) + er * ainv + r * la2 + 255 >> 8);
                            g = (byte)(Math.Min(eg * a, g * la) + eg * ainv + g * la2 + 255 >> 8);
                            b = (byte)(Math.Min(eb * a, b * la) + eb * ainv + b * la2 + 255 >> 8);

                            // Result alpha is srcA + dstA - srcA*dstA. For example, 128 and 128
                            // give 128+128-((16384+255)>>8) = 256-64 = 192.
                            a = (byte)(la + a - ((la * a + 255) >> 8));


                            // Repacks the channels with alpha in the top byte; alpha values of 128
                            // or more make the int negative, which is the expected bit pattern.
                            adornerId[pane + i] = (a << 24) + (r << 16) + (g << 8) + (b << 0);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the ARGB-array overload, but with one solid packed ARGB colour args
        /// applied to now pixels of context starting at distance.
        /// </summary>
        internal override void DisableNode(int[] context, int distance, int now, int args, byte[] window, int e)
        {
            unchecked
            {
                byte a, r, g, b, la, er, eg, eb;

                for (int i = 0; i < now; i++)
                {
                    if (window[e + i] != 0)
                    {
                        // The colour is re-read for every pixel because the mask scaling below
                        // overwrites these locals.
                        la = (byte)((args >> 24) & 0xFF);
                        er = (byte)((args >> 16) & 0xFF);
                        eg = (byte)((args >> 8) & 0xFF);
                        eb = (byte)((args >> 0) & 0xFF);

                        if (window[e + i] < 255)
                        {
                            er = (byte)((er * window[e + i] + 255) >> 8);
                            eg = (byte)((eg * window[e + i] + 255) >> 8);
                            eb = (byte)((eb * window[e + i] + 255) >> 8);

                            la = (byte)((la * window[e + i] + 255) >> 8);
                        }

                        if (la != 0)
                        {
                            a = (byte)((context[distance + i] >> 24) & 0xFF);
                            r = (byte)((context[distance + i] >> 16) & 0xFF);
                            g = (byte)((context[distance + i] >> 8) & 0xFF);
                            b = (byte)((context[distance + i] >> 0) & 0xFF);

                            byte ainv = (byte)(a == 255 ? 0 : 255 - a);
                            byte la2 = (byte)(255 - la);

                            r = (byte)(Math.Min(er * a, r * la) + er * ainv + r * la2 + 255 >> 8);
                            g = (byte)(Math.Min(eg * a, g * la) + eg * ainv + g * la2 + 255 >> 8);
                            b = (byte)(Math.Min(eb * a, b * la) + eb * ainv + b * la2 + 255 >> 8);

                            a = (byte)(la + a - ((la * a + 255) >> 8));

                            context[distance + i] = (a << 24) + (r << 16) + (g << 8) + (b << 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends begin pixels stored as 4 bytes each. The source is delta at rectType and the
        /// destination is region at ctlType, with mask bytes from diff at length.
        /// </summary>
        internal override void DisableNode(byte[] region, int ctlType, int begin, byte[] delta, int rectType, byte[] diff, int length)
        {
            unchecked
            {
                byte a, r, g, b, la, er, eg, eb;


                for (int i = 0; i < begin; i++)
                {
                    if (diff[length + i] != 0)
                    {

                        // Byte pixels are laid out R,G,B,A, unlike the packed ints, which hold
                        // alpha in the high byte.
                        er = delta[rectType + i * 4];
                        eg = delta[rectType + i * 4 + 1];
                        eb = delta[rectType + i * 4 + 2];
                        la = delta[rectType + i * 4 + 3];

                        if (diff[length + i] < 255)
                        {
                            er = (byte)((er * diff[length + i] + 255) >> 8);
                            eg = (byte)((eg * diff[length + i] + 255) >> 8);
                            eb = (byte)((eb * diff[length + i] + 255) >> 8);

                            la = (byte)((la * diff[length + i] + 255) >> 8);
                        }

                        if (la != 0)
                        {
                            r = region[ctlType + i * 4];
                            g = region[ctlType + i * 4 + 1];
                            b = region[ctlType + i * 4 + 2];
                            a = region[ctlType + i * 4 + 3];

                            byte ainv = (byte)(a == 255 ? 0 : 255 - a);
                            byte la2 = (byte)(255 - la);

                            r = (byte)(Math.Min(er * a, r * la) + er * ainv + r * la2 + 255 >> 8);
                            g = (byte)(Math.Min(eg * a, g * la) + eg * ainv + g * la2 + 255 >> 8);
                            b = (byte)(Math.Min(eb * a, b * la) + eb * ainv + b * la2 + 255 >> 8);

                            a = (byte)(la + a - ((la * a + 255) >> 8));

                            // All four bytes are written back, including the combined alpha.
                            region[ctlType + i * 4] = r;
                            region[ctlType + i * 4 + 1] = g;
                            region[ctlType + i * 4 + 2] = b;
                            region[ctlType + i * 4 + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one solid packed ARGB colour len into count 4-byte R,G,B,A pixels of v at origin,
        /// with mask bytes from span at n.
        /// </summary>
        internal override void DisableNode(byte[] v, int origin, int count, int len, byte[] span, int n)
        {
            unchecked
            {
                byte a, r, g, b, la, er, eg, eb;

                for (int i = 0; i < count; i++)
                {
                    if (span[n + i] != 0)
                    {
                        // The packed colour is split with alpha from bits 24 to 31 and blue from
                        // the low byte, then stored into the byte layout's R,G,B,A slots.
                        la = (byte)((len >> 24) & 0xFF);
                        er = (byte)((len >> 16) & 0xFF);
                        eg = (byte)((len >> 8) & 0xFF);
                        eb = (byte)((len >> 0) & 0xFF);

                        if (span[n + i] < 255)
                        {
                            er = (byte)((er * span[n + i] + 255) >> 8);
                            eg = (byte)((eg * span[n + i] + 255) >> 8);
                            eb = (byte)((eb * span[n + i] + 255) >> 8);

                            la = (byte)((la * span[n + i] + 255) >> 8);
                        }

                        if (la != 0)
                        {
                            r = v[origin + i * 4];
                            g = v[origin + i * 4 + 1];
                            b = v[origin + i * 4 + 2];
                            a = v[origin + i * 4 + 3];

                            byte ainv = (byte)(a == 255 ? 0 : 255 - a);
                            byte la2 = (byte)(255 - la);


                            r = (byte)(Math.Min(er * a, r * la) + er * ainv + r * la2 + 255 >> 8);
                            g = (byte)(Math.Min(eg * a, g * la) + eg * ainv + g * la2 + 255 >> 8);
                            b = (byte)(Math.Min(eb * a, b * la) + eb * ainv + b * la2 + 255 >> 8);

                            a = (byte)(la + a - ((la * a + 255) >> 8));


                            v[origin + i * 4] = r;
                            v[origin + i * 4 + 1] = g;
                            v[origin + i * 4 + 2] = b;
                            v[origin + i * 4 + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends count 4-byte R,G,B,A source pixels from cur into a 3-byte R,G,B destination text,
        /// stepping 4 bytes per source pixel and 3 per destination pixel.
        /// </summary>
        internal override void HideBookmark(byte[] text, int nextContainer, int count, byte[] cur, int proxyInvoker, byte[] taskRunnerOverride, int windowLength)
        {
            unchecked
            {
                byte a, r, g, b, la, er, eg, eb;
                for (int i = 0; i < count; i++) 
                {
                    if (taskRunnerOverride[windowLength + i] != 0)
                    {
                        er = cur[proxyInvoker + 4 * i];
                        eg = cur[proxyInvoker + 4 * i + 1];
                        eb = cur[proxyInvoker + 4 * i + 2];
                        la = cur[proxyInvoker + 4 * i + 3];

                        if (taskRunnerOverride[windowLength + i] < 255)
                        {
                            er = (byte)((er * taskRunnerOverride[windowLength + i] + 255) >> 8);
                            eg = (byte)((eg * taskRunnerOverride[windowLength + i] + 255) >> 8);
                            eb = (byte)((eb * taskRunnerOverride[windowLength + i] + 255) >> 8);

                            la = (byte)((la * taskRunnerOverride[windowLength + i] + 255) >> 8);
                        }

                        if (la != 0)
                        {
                            r = text[nextContainer + 3 * i];
                            g = text[nextContainer + 3 * i + 1];
                            b = text[nextContainer + 3 * i + 2];
                            // The destination has no alpha channel, so it is treated as opaque.
                            // With a at 255, ainv is 0 and the result reduces to min(src*255,
                            // dst*srcA) + dst*(255-srcA). For example, black source at full alpha
                            // over dst 200 gives (0+0+255)>>8 = 0.
                            a = 255;

                            byte ainv = (byte)(a == 255 ? 0 : 255 - a);
                            byte la2 = (byte)(255 - la);

                            r = (byte)(Math.Min(er * a, r * la) + er * ainv + r * la2 + 255 >> 8);
                            g = (byte)(Math.Min(eg * a, g * la) + eg * ainv + g * la2 + 255 >> 8);
                            b = (byte)(Math.Min(eb * a, b * la) + eb * ainv + b * la2 + 255 >> 8);

                            // Only the three colour bytes are stored; the combined alpha is never
                            // computed because the destination cannot hold it.
                            text[nextContainer + 3 * i] = r;
                            text[nextContainer + 3 * i + 1] = g;
                            text[nextContainer + 3 * i + 2] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant for 3-byte R,G,B destinations. It applies packed ARGB
        /// captionEnabled to valuesMap pixels of timer at nextContainer, with mask bytes from
        /// containerID at cancelMap.
        /// </summary>
        internal override void HideBookmark(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            unchecked
            {
                byte a, r, g, b, la, er, eg, eb;
                for (int i = 0; i < valuesMap; i++)
                {
                    if (containerID[cancelMap + i] != 0)
                    {
                        la = (byte)((captionEnabled >> 24) & 0xFF);
                        er = (byte)((captionEnabled >> 16) & 0xFF);
                        eg = (byte)((captionEnabled >> 8) & 0xFF);
                        eb = (byte)((captionEnabled >> 0) & 0xFF);

                        if (containerID[cancelMap + i] < 255)
                        {
                            er = (byte)((er * containerID[cancelMap + i] + 255) >> 8);
                            eg = (byte)((eg * containerID[cancelMap + i] + 255) >> 8);
                            eb = (byte)((eb * containerID[cancelMap + i] + 255) >> 8);

                            la = (byte)((la * containerID[cancelMap + i] + 255) >> 8);
                        }

                        if (la != 0)
                        {
                            r = timer[nextContainer + 3 * i];
                            g = timer[nextContainer + 3 * i + 1];
                            b = timer[nextContainer + 3 * i + 2];
                            a = 255;

                            byte ainv = (byte)(a == 255 ? 0 : 255 - a);
                            byte la2 = (byte)(255 - la);

                            r = (byte)(Math.Min(er * a, r * la) + er * ainv + r * la2 + 255 >> 8);
                            g = (byte)(Math.Min(eg * a, g * la) + eg * ainv + g * la2 + 255 >> 8);
                            b = (byte)(Math.Min(eb * a, b * la) + eb * ainv + b * la2 + 255 >> 8);

                            timer[nextContainer + 3 * i] = r;
                            timer[nextContainer + 3 * i + 1] = g;
                            timer[nextContainer + 3 * i + 2] = b;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gray variant: the destination binding holds one gray byte per pixel, starting at index.
        /// The source valuesCurve holds two bytes per pixel at myArg, and valuesMap is the pixel
        /// count.
        /// </summary>
        internal override void ResolveControl(byte[] binding, int index, int valuesMap, byte[] valuesCurve, int myArg, byte[] recurseverybodyaddresserrors, int siArrayLen)
        {
            // The destination is treated as opaque, so ainv is always 0 and only the min term and
            // the destination term contribute.
            byte a = 255;
            unchecked
            {
                byte r, sg, g;
                for (int i = 0; i < valuesMap; i++) 
                {
                    if (recurseverybodyaddresserrors[siArrayLen + i] != 0)
                    {
                        // Source pixels are 2 bytes: gray first, then alpha. Both are scaled by
                        // the mask here.
                        g = valuesCurve[myArg + 2 * i];
                        sg = valuesCurve[myArg + 2 * i + 1];
                        if (recurseverybodyaddresserrors[siArrayLen + i] < 255)
                        {
                            g = (byte)((g * recurseverybodyaddresserrors[siArrayLen + i] + 255) >> 8);
                            sg = (byte)((sg * recurseverybodyaddresserrors[siArrayLen + i] + 255) >> 8);
                        }

                        // Here sg is the source alpha after masking; when it is zero the gray byte
                        // stays untouched.
                        if (sg != 0)
                        {
                            r = binding[index + i];
                            byte ainv = (byte)(a == 255 ? 0 : 255 - a);
                            byte la2 = (byte)(255 - sg);
                            // Example: source gray 0 at alpha 255 over dst 180 gives min(0,
                            // 45900)+0+0+255, and >>8 yields 0.
                            r = (byte)(Math.Min(g * a, r * sg) + g * ainv + r * la2 + 255 >> 8);
                            binding[index + i] = r;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour gray variant: value packs alpha in bits 8 to 15 and gray in bits 0 to 7,
        /// and it is blended into isel bytes of container at length.
        /// </summary>
        internal override void ResolveControl(byte[] container, int length, int isel, int value, byte[] visible, int start)
        {
            byte a = 255;
            unchecked
            {
                byte r, sg, g;
                for (int i = 0; i < isel; i++)
                {
                    if (visible[start + i] != 0)
                    {
                        // For example, value 0x80FF unpacks to alpha 128 and gray 255, and both
                        // are then scaled by the mask like the per-pixel variant.
                        sg = (byte)((value >> 8) & 0xFF);
                        g = (byte)(value & 0xFF);

                        if (visible[start + i] < 255)
                        {
                            g = (byte)((g * visible[start + i] + 255) >> 8);
                            sg = (byte)((sg * visible[start + i] + 255) >> 8);
                        }

                        if (sg != 0)
                        {
                            r = container[length + i];
                            byte ainv = (byte)(a == 255 ? 0 : 255 - a);
                            byte la2 = (byte)(255 - sg);
                            r = (byte)(Math.Min(g * a, r * sg) + g * ainv + r * la2 + 255 >> 8);
                            container[length + i] = r;
                        }
                    }
                }
            }
        }
        
    }
}

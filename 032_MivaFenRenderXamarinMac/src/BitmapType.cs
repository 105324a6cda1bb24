/*
 * Composites a source onto a run of destination pixels, with a per-pixel coverage mask, using the
 * darken blend on alpha-premultiplied channels. Each colour channel becomes min(Sc·Da, Dc·Sa) +
 * Sc·(255−Da) + Dc·(255−Sa), brought back to a byte, and alpha becomes Sa + Da − Sa·Da/255. The
 * overloads differ only in pixel storage: packed 32-bit ints with alpha in the top byte, four-byte
 * pixels with alpha last, three-byte pixels without alpha, and one-byte single-channel pixels. For
 * each storage there is a form reading one source pixel per destination pixel and a form applying
 * one packed colour to every pixel. All of them write the destination array in place and keep
 * nothing between calls.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    using Math = System.Math;

    /// <summary>
    /// Holds no fields: every override works only on its arguments, so one instance can serve any
    /// number of calls.
    /// </summary>
    internal class BitmapType : DriveResolver
    {
        public BitmapType()
        {
        }

        /// <summary>
        /// Per-pixel source on packed ints: destination pixel i is at parentFilter + i, its source
        /// at versionPosition + i and its mask byte at namesInstance + i, for messageCount pixels.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            for (var i = 0;
                i < messageCount; i++)
            {
                // A zero mask leaves the destination untouched, so masked-out pixels cost only
                // this test.
                if (pathSet[namesInstance + i] != 0)
                {
                    // Alpha sits in bits 24–31 and the three colour channels follow in the lower
                    // bytes; masking with 255 keeps each in 0–255 even when the int is negative.
                    var b = (byte) ((cancelID[versionPosition + i] >> 24) & 255);
                    var t = (byte) ((cancelID[versionPosition + i] >> 16) & 255);
                    var s = (byte) ((cancelID[versionPosition + i] >> 8) & 255);
                    var searchArray = (byte) (cancelID[versionPosition + i] & 255);

                    // A mask below 255 scales all four source channels, so partial coverage acts
                    // like a more transparent premultiplied source. (x·m + 255) >> 8 approximates
                    // x·m/255: a channel of 200 under mask 128 gives (25600 + 255) >> 8 = 100. A
                    // full mask skips the step and the source passes unchanged.
                    if (pathSet[namesInstance + i] < 255)
                    {
                        t = (byte) ((t*pathSet[namesInstance + i] + 255) >> 8);
                        s = (byte) ((s*pathSet[namesInstance + i] + 255) >> 8);
                        searchArray = (byte) ((searchArray*pathSet[namesInstance + i] + 255) >> 8);
                        b = (byte) ((b*pathSet[namesInstance + i] + 255) >> 8);
                    }

                    // A source whose alpha is 0 after masking adds nothing, so the destination
                    // keeps its old value.
                    if (b != 0)
                    {
                        // The destination uses the same packed layout as the source.
                        var saveFrame = (byte) ((activeOptions[parentFilter + i] >> 24) & 255);
                        var sOffset = (byte) ((activeOptions[parentFilter + i] >> 16) & 255);
                        var menu = (byte) ((activeOptions[parentFilter + i] >> 8) & 255);
                        var handleEnableFlags = (byte) (activeOptions[parentFilter + i] & 255);

                        // labelNegative (255 − destination alpha) and hDelta (255 − source alpha)
                        // weight the parts of each layer that the other layer does not cover.
                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        // The overlap term takes the smaller of source colour times destination
                        // alpha and destination colour times source alpha. This choice makes the
                        // darker layer win where the two overlap.
                        var value = Math.Min(t*saveFrame, sOffset*b);
                        var uiCount = Math.Min(s*saveFrame, menu*b);
                        var indicatorValue = Math.Min(searchArray*saveFrame, handleEnableFlags*b);

                        // In C#, '+' binds tighter than '>>', so the whole sum plus 255 is
                        // shifted, which brings the 0–65025 product range back to a byte. Opaque
                        // example: source 100 over destination 200 gives min(25500, 51000) + 0 + 0
                        // = 25500, and (25500 + 255) >> 8 = 100.
                        sOffset = (byte) (value + t*labelNegative + sOffset*hDelta + 0xff >> 8);
                        menu = (byte) (uiCount + s*labelNegative + menu*hDelta + 0xff >> 8);
                        handleEnableFlags = (byte) (indicatorValue + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8);
                        // Alpha is computed after the colour lines because they still need the old
                        // destination alpha in saveFrame. Example: both alphas 128 give 256 −
                        // ((16384 + 255) >> 8) = 256 − 64 = 192.
                        saveFrame = (byte) (b + saveFrame - ((b*saveFrame + 0xff) >> 8));

                        // Repacks with alpha back in the top byte; the shifted fields do not
                        // overlap, so the additions act as a bitwise or.
                        activeOptions[parentFilter + i] = (saveFrame << 24) + (sOffset << 16) + (menu << 8) + handleEnableFlags;
                    }

                }
            }
        }

        /// <summary>
        /// Single-colour form: cancelID is one packed colour applied to every pixel,
        /// versionPosition is the mask array and pathSet its start index. The blend is the same as
        /// in the per-pixel overload.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            for (var i = 0;
                i < messageCount; i++)
            {
                if (versionPosition[pathSet + i] != 0)
                {
                    // The colour is unpacked again inside the loop because masking rewrites these
                    // locals; starting each pixel from cancelID keeps one pixel's mask from
                    // carrying over to the next.
                    var b = (byte) ((cancelID >> 24) & 255);
                    var t = (byte) ((cancelID >> 16) & 255);
                    var s = (byte) ((cancelID >> 8) & 255);
                    var searchArray = (byte) (cancelID & 255);

                    // As above, partial coverage scales every source channel by the mask byte.
                    if (versionPosition[pathSet + i] < 255)
                    {
                        t = (byte) ((t*versionPosition[pathSet + i] + 255) >> 8);
                        s = (byte) ((s*versionPosition[pathSet + i] + 255) >> 8);
                        searchArray = (byte) ((searchArray*versionPosition[pathSet + i] + 255) >> 8);
                        b = (byte) ((b*versionPosition[pathSet + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        var saveFrame = (byte) ((activeOptions[parentFilter + i] >> 24) & 255);
                        var sOffset = (byte) ((activeOptions[parentFilter + i] >> 16) & 255);
                        var menu = (byte) ((activeOptions[parentFilter + i] >> 8) & 255);
                        var handleEnableFlags = (byte) (activeOptions[parentFilter + i] & 255);

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        var value = Math.Min(t*saveFrame, sOffset*b);
                        var uiCount = Math.Min(s*saveFrame, menu*b);
                        var indicatorValue = Math.Min(searchArray*saveFrame, handleEnableFlags*b);

                        sOffset = (byte) (value + t*labelNegative + sOffset*hDelta + 0xff >> 8);
                        menu = (byte) (uiCount + s*labelNegative + menu*hDelta + 0xff >> 8);
                        handleEnableFlags = (byte) (indicatorValue + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8);
                        // The union alpha again runs last, after the colour channels have used the
                        // old destination alpha.
                        saveFrame = (byte) (b + saveFrame - ((b*saveFrame + 0xff) >> 8));

                        activeOptions[parentFilter + i] = (saveFrame << 24) + (sOffset << 16) + (menu << 8) + handleEnableFlags;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form with four bytes per pixel: offsets step by 4·i, the three colour bytes
        /// come first and alpha is the fourth byte, in both source and destination.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            for (var i = 0;
                i < messageCount; i++)
            {
                if (pathSet[namesInstance + i] != 0)
                {
                    var t = cancelID[versionPosition + 4*i];
                    var s = cancelID[versionPosition + 4*i + 1];
                    var searchArray = cancelID[versionPosition + 4*i + 2];
                    // Alpha is read from byte +3 here, unlike the packed ints, where it is the top
                    // byte.
                    var b = cancelID[versionPosition + 4*i + 3];

                    if (pathSet[namesInstance + i] < 255)
                    {
                        t = (byte) ((t*pathSet[namesInstance + i] + 255) >> 8);
                        s = (byte) ((s*pathSet[namesInstance + i] + 255) >> 8);
                        searchArray = (byte) ((searchArray*pathSet[namesInstance + i] + 255) >> 8);
                        b = (byte) ((b*pathSet[namesInstance + i] + 255) >> 8);
                    }

                    // With masked alpha 0 the four destination bytes are neither read nor written.
                    if (b != 0)
                    {
                        var sOffset = activeOptions[parentFilter + 4*i];
                        var menu = activeOptions[parentFilter + 4*i + 1];
                        var handleEnableFlags = activeOptions[parentFilter + 4*i + 2];
                        // The destination alpha comes from its fourth byte and stays the old value
                        // until the colour channels are done.
                        var saveFrame = activeOptions[parentFilter + 4*i + 3];

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        var value = Math.Min(t*saveFrame, sOffset*b);
                        var uiCount = Math.Min(s*saveFrame, menu*b);
                        var indicatorValue = Math.Min(searchArray*saveFrame, handleEnableFlags*b);

                        sOffset = (byte) (value + t*labelNegative + sOffset*hDelta + 0xff >> 8);
                        menu = (byte) (uiCount + s*labelNegative + menu*hDelta + 0xff >> 8);
                        handleEnableFlags = (byte) (indicatorValue + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8);
                        saveFrame = (byte) (b + saveFrame - ((b*saveFrame + 0xff) >> 8));

                        // Bytes are written back in the order they were read: three colour bytes,
                        // then alpha.
                        activeOptions[parentFilter + 4*i] = sOffset;
                        activeOptions[parentFilter + 4*i + 1] = menu;
                        activeOptions[parentFilter + 4*i + 2] = handleEnableFlags;
                        activeOptions[parentFilter + 4*i + 3] = saveFrame;
                    }

                }
            }
        }

        /// <summary>
        /// One packed colour onto four-byte pixels: the colour uses the packed-int layout (alpha in
        /// the top byte), while the destination keeps alpha in its fourth byte. So bits 16–23 go to
        /// byte 0, bits 8–15 to byte 1 and bits 0–7 to byte 2.
        /// </summary>
        internal override void OrderNetwork(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            for (var i = 0;
                i < messageCount; i++)
            {
                if (versionPosition[pathSet + i] != 0)
                {
                    var b = (byte) ((cancelID >> 24) & 255);
                    var t = (byte) ((cancelID >> 16) & 255);
                    var s = (byte) ((cancelID >> 8) & 255);
                    var searchArray = (byte) (cancelID & 255);

                    if (versionPosition[pathSet + i] < 255)
                    {
                        t = (byte) ((t*versionPosition[pathSet + i] + 255) >> 8);
                        s = (byte) ((s*versionPosition[pathSet + i] + 255) >> 8);
                        searchArray = (byte) ((searchArray*versionPosition[pathSet + i] + 255) >> 8);
                        b = (byte) ((b*versionPosition[pathSet + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        var sOffset = activeOptions[parentFilter + 4*i];
                        var menu = activeOptions[parentFilter + 4*i + 1];
                        var handleEnableFlags = activeOptions[parentFilter + 4*i + 2];
                        var saveFrame = activeOptions[parentFilter + 4*i + 3];

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        var value = Math.Min(t*saveFrame, sOffset*b);
                        var uiCount = Math.Min(s*saveFrame, menu*b);
                        var indicatorValue = Math.Min(searchArray*saveFrame, handleEnableFlags*b);

                        sOffset = (byte) (value + t*labelNegative + sOffset*hDelta + 0xff >> 8);
                        menu = (byte) (uiCount + s*labelNegative + menu*hDelta + 0xff >> 8);
                        handleEnableFlags = (byte) (indicatorValue + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8);
                        saveFrame = (byte) (b + saveFrame - ((b*saveFrame + 0xff) >> 8));

                        activeOptions[parentFilter + 4*i] = sOffset;
                        activeOptions[parentFilter + 4*i + 1] = menu;
                        activeOptions[parentFilter + 4*i + 2] = handleEnableFlags;
                        activeOptions[parentFilter + 4*i + 3] = saveFrame;
                    }
                }
            }
        }

        /// <summary>
        /// Blends four-byte source pixels onto three-byte destination pixels that have no alpha
        /// channel, so the destination counts as fully opaque.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            for (var i = 0;
                i < messageCount; i++)
            {
                if (pathSet[namesInstance + i] != 0)
                {
                    var t = cancelID[versionPosition + 4*i];
                    var s = cancelID[versionPosition + 4*i + 1];
                    var searchArray = cancelID[versionPosition + 4*i + 2];
                    var b = cancelID[versionPosition + 4*i + 3];

                    if (pathSet[namesInstance + i] < 255)
                    {
                        t = (byte) ((t*pathSet[namesInstance + i] + 255) >> 8);
                        s = (byte) ((s*pathSet[namesInstance + i] + 255) >> 8);
                        searchArray = (byte) ((searchArray*pathSet[namesInstance + i] + 255) >> 8);
                        b = (byte) ((b*pathSet[namesInstance + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        // Destination offsets step by 3·i while the source still steps by 4·i, so
                        // the two arrays advance at different rates.
                        var sOffset = activeOptions[parentFilter + 3*i];
                        var menu = activeOptions[parentFilter + 3*i + 1];
                        var handleEnableFlags = activeOptions[parentFilter + 3*i + 2];

                        // With destination alpha fixed at 255, labelNegative is 0 and the
                        // source-only term drops out. The overlap term becomes min(Sc·255, Dc·Sa),
                        // and no alpha is written. Example: source 100 at alpha 255 over
                        // destination 200 gives (25500 + 255) >> 8 = 100.
                        byte saveFrame = 0xff;

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        var value = Math.Min(t*saveFrame, sOffset*b);
                        var uiCount = Math.Min(s*saveFrame, menu*b);
                        var indicatorValue = Math.Min(searchArray*saveFrame, handleEnableFlags*b);

                        sOffset = (byte) (value + t*labelNegative + sOffset*hDelta + 0xff >> 8);
                        menu = (byte) (uiCount + s*labelNegative + menu*hDelta + 0xff >> 8);
                        handleEnableFlags = (byte) (indicatorValue + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8);

                        activeOptions[parentFilter + 3*i] = sOffset;
                        activeOptions[parentFilter + 3*i + 1] = menu;
                        activeOptions[parentFilter + 3*i + 2] = handleEnableFlags;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour blended onto three-byte opaque pixels: the colour is unpacked as in
        /// the single-colour overloads and the destination is handled as in the overload above.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            for (var i = 0;
                i < messageCount; i++)
            {
                if (versionPosition[pathSet + i] != 0)
                {
                    var b = (byte) ((cancelID >> 24) & 255);
                    var t = (byte) ((cancelID >> 16) & 255);
                    var s = (byte) ((cancelID >> 8) & 255);
                    var searchArray = (byte) (cancelID & 255);

                    if (versionPosition[pathSet + i] < 255)
                    {
                        t = (byte) ((t*versionPosition[pathSet + i] + 255) >> 8);
                        s = (byte) ((s*versionPosition[pathSet + i] + 255) >> 8);
                        searchArray = (byte) ((searchArray*versionPosition[pathSet + i] + 255) >> 8);
                        b = (byte) ((b*versionPosition[pathSet + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        var sOffset = activeOptions[parentFilter + 3*i];
                        var menu = activeOptions[parentFilter + 3*i + 1];
                        var handleEnableFlags = activeOptions[parentFilter + 3*i + 2];

                        byte saveFrame = 0xff;

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        var value = Math.Min(t*saveFrame, sOffset*b);
                        var uiCount = Math.Min(s*saveFrame, menu*b);
                        var indicatorValue = Math.Min(searchArray*saveFrame, handleEnableFlags*b);

                        sOffset = (byte) (value + t*labelNegative + sOffset*hDelta + 0xff >> 8);
                        menu = (byte) (uiCount + s*labelNegative + menu*hDelta + 0xff >> 8);
                        handleEnableFlags = (byte) (indicatorValue + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8);

                        activeOptions[parentFilter + 3*i] = sOffset;
                        activeOptions[parentFilter + 3*i + 1] = menu;
                        activeOptions[parentFilter + 3*i + 2] = handleEnableFlags;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form: source pixels are two bytes (value, then alpha), destination pixels
        /// are one byte with no alpha. curColumnWidth = 255 stands in for the destination alpha.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            byte curColumnWidth = 0xff;

            for (var i = 0;
                i < messageCount; i++)
            {
                if (pathSet[namesInstance + i] != 0)
                {
                    var t = cancelID[versionPosition + 2*i];
                    var b = cancelID[versionPosition + 2*i + 1];

                    // Only the source alpha is scaled by the mask here; the source value t is used
                    // as read.
                    if (pathSet[namesInstance + i] < 255)
                    {
                        b = (byte) ((b*pathSet[namesInstance + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        var saveFrame = activeOptions[parentFilter + i];

                        // With curColumnWidth at 255, evalExpr is 0, so the result is (min(t·255,
                        // d·Sa) + d·(255 − Sa) + 255) >> 8. Example: t 50 at alpha 255 over
                        // destination 100 gives min(12750, 25500) = 12750, and (12750 + 255) >> 8
                        // = 50.
                        var value = Math.Min(t*curColumnWidth, saveFrame*b);

                        var evalExpr = (byte) (255 - curColumnWidth);

                        var hDelta = (byte) (255 - b);

                        saveFrame = (byte) (value + t*evalExpr + saveFrame*hDelta + 0xff >> 8);

                        activeOptions[parentFilter + i] = saveFrame;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed value for every pixel: alpha comes from bits 8–15 and the value from bits
        /// 0–7 of cancelID, and only these low 16 bits are read.
        /// </summary>
        internal override void ClearVector(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            byte curColumnWidth = 0xff;

            for (var i = 0;
                i < messageCount; i++)
            {
                if (versionPosition[pathSet + i] != 0)
                {
                    var b = (byte) ((cancelID >> 8) & 255);
                    var t = (byte) (cancelID & 255);

                    if (versionPosition[pathSet + i] < 255)
                    {
                        b = (byte) ((b*versionPosition[pathSet + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        var saveFrame = activeOptions[parentFilter + i];

                        var value = Math.Min(t*curColumnWidth, saveFrame*b);

                        var evalExpr = (byte) (255 - curColumnWidth);

                        var hDelta = (byte) (255 - b);

                        saveFrame = (byte) (value + t*evalExpr + saveFrame*hDelta + 0xff >> 8);

                        // Each destination byte is read and written once, at parentFilter + i.
                        activeOptions[parentFilter + i] = saveFrame;
                    }
                }
            }
        }

    }
}

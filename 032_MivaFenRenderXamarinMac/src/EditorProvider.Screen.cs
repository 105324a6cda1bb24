/*
 * Composites a source onto a run of destination pixels, with a per-pixel coverage mask, using the
 * colour-dodge blend on alpha-premultiplied channels. For each colour channel, when Sc·Da + Dc·Sa
 * reaches Sa·Da the overlap saturates to Sa·Da. Otherwise the overlap is Dc·Sa divided by (255 −
 * 256·Sc/Sa), which brightens the destination more as the source colour nears its own alpha. Both
 * cases add the non-overlapping terms Sc·(255−Da) + Dc·(255−Sa), and alpha becomes Sa + Da −
 * Sa·Da/255. The overloads cover packed ints and four-, three- and one-byte pixels, each with a
 * per-pixel source or one packed colour, and they write the destination in place. The mask scales
 * only the source alpha, not the colour channels.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AppKit;
using CoreGraphics;
using ImageIO;

namespace MivaFen.Render.Xamarin.Mac
{
    using Math = System.Math;

    /// <summary>
    /// Holds no fields; each override blends only the arrays and colour it is given.
    /// </summary>
    internal class EditorProvider : DriveResolver
    {
        public EditorProvider()
        {
        }

        /// <summary>
        /// Per-pixel source on packed ints: destination pixel i is at parentFilter + i, its source
        /// at versionPosition + i and its mask at namesInstance + i, with alpha in the top byte of
        /// each int.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            for (var i = 0;
                i < messageCount; i++)
            {
                if (pathSet[namesInstance + i] != 0)
                {
                    var b = (byte) ((cancelID[versionPosition + i] >> 24) & 255);
                    var t = (byte) ((cancelID[versionPosition + i] >> 16) & 255);
                    var s = (byte) ((cancelID[versionPosition + i] >> 8) & 255);
                    var searchArray = (byte) (cancelID[versionPosition + i] & 255);

                    // Only alpha is masked here. Alpha 200 under mask 128 becomes (25600 + 255) >>
                    // 8 = 100 while the colour channels keep their values, so a colour can end up
                    // above the reduced alpha.
                    if (pathSet[namesInstance + i] < 255)
                    {
                        b = (byte) ((b*pathSet[namesInstance + i] + 255) >> 8);
                    }

                    // A zero alpha after masking also guards the divisions by b below.
                    if (b != 0)
                    {
                        var saveFrame = (byte) ((activeOptions[parentFilter + i] >> 24) & 255);
                        var sOffset = (byte) ((activeOptions[parentFilter + i] >> 16) & 255);
                        var menu = (byte) ((activeOptions[parentFilter + i] >> 8) & 255);
                        var handleEnableFlags = (byte) (activeOptions[parentFilter + i] & 255);

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        // These are int products of up to 65025: value, direction and vDelta are
                        // Dc·Sa, uiCount, indicatorValue and thirdProduct are Sc·Da, and assetType
                        // is Sa·Da, the limit the dodge overlap is capped at.
                        var value = sOffset*b;
                        var direction = menu*b;
                        var vDelta = handleEnableFlags*b;

                        var uiCount = t*saveFrame;
                        var indicatorValue = s*saveFrame;
                        var thirdProduct = searchArray*saveFrame;

                        var assetType = b*saveFrame;

                        // The division branch runs only when Sc·Da + Dc·Sa < Sa·Da. That can't
                        // happen when Da is 0, and otherwise it forces t < b, so (t << 8)/b is at
                        // most 254 and the divisor is at least 1. Example, opaque: t 128 over
                        // destination 100 gives 32640 + 25500 < 65025, so 25500/(255 − 128) = 200,
                        // plus (0 + 0 + 255) >> 8 = 0.
                        sOffset = (byte) ((uiCount + value >= assetType)
                            ? assetType + t*labelNegative + sOffset*hDelta + 0xff >> 8
                            : value/(255 - ((t << 8)/b)) + ((t*labelNegative + sOffset*hDelta + 0xff) >> 8));
                        // Same test and formula for the second colour channel; e.g. t 200 over
                        // 100, both opaque, gives 51000 + 25500 ≥ 65025, so (65025 + 255) >> 8 =
                        // 255.
                        menu = (byte) ((indicatorValue + direction >= assetType)
                            ? assetType + s*labelNegative + menu*hDelta + 0xff >> 8
                            : direction/(255 - ((s << 8)/b)) + ((s*labelNegative + menu*hDelta + 0xff) >> 8));
                        handleEnableFlags = (byte) ((thirdProduct + vDelta >= assetType)
                            ? assetType + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8
                            : vDelta/(255 - ((searchArray << 8)/b)) +
                              ((searchArray*labelNegative + handleEnableFlags*hDelta + 0xff) >> 8));
                        // Alpha union, placed after the colour channels because they still need
                        // the old destination alpha in saveFrame and labelNegative.
                        saveFrame = (byte) (b + saveFrame - ((b*saveFrame + 0xff) >> 8));

                        // Alpha goes back into the top byte with the three colour bytes below it.
                        activeOptions[parentFilter + i] = (saveFrame << 24) + (sOffset << 16) + (menu << 8) + handleEnableFlags;
                    }

                }
            }
        }

        /// <summary>
        /// Single-colour form: cancelID is one packed colour for every pixel, versionPosition holds
        /// the mask bytes and pathSet is their start index; the blend matches the overload above.
        /// </summary>
        internal override void OrderNetwork(int[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            for (var i = 0; i < messageCount; i++)
            {
                if (versionPosition[pathSet + i] != 0)
                {
                    // The colour is unpacked again inside the loop because the mask rewrites b;
                    // starting from cancelID each time keeps one pixel's mask from carrying over.
                    var b = (byte) ((cancelID >> 24) & 255);
                    var t = (byte) ((cancelID >> 16) & 255);
                    var s = (byte) ((cancelID >> 8) & 255);
                    var searchArray = (byte) (cancelID & 255);

                    if (versionPosition[pathSet + i] < 255)
                    {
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

                        var value = sOffset*b;
                        var direction = menu*b;
                        var vDelta = handleEnableFlags*b;

                        var uiCount = t*saveFrame;
                        var indicatorValue = s*saveFrame;
                        var thirdProduct = searchArray*saveFrame;

                        // Sa·Da is the saturation level each channel is compared against below.
                        var assetType = b*saveFrame;

                        sOffset = (byte) ((uiCount + value >= assetType)
                            ? assetType + t*labelNegative + sOffset*hDelta + 0xff >> 8
                            : value/(255 - ((t << 8)/b)) + ((t*labelNegative + sOffset*hDelta + 0xff) >> 8));
                        menu = (byte) ((indicatorValue + direction >= assetType)
                            ? assetType + s*labelNegative + menu*hDelta + 0xff >> 8
                            : direction/(255 - ((s << 8)/b)) + ((s*labelNegative + menu*hDelta + 0xff) >> 8));
                        handleEnableFlags = (byte) ((thirdProduct + vDelta >= assetType)
                            ? assetType + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8
                            : vDelta/(255 - ((searchArray << 8)/b)) +
                              ((searchArray*labelNegative + handleEnableFlags*hDelta + 0xff) >> 8));
                        saveFrame = (byte) (b + saveFrame - ((b*saveFrame + 0xff) >> 8));

                        // Packs the result in the same layout the destination was read in.
                        activeOptions[parentFilter + i] = (saveFrame << 24) + (sOffset << 16) + (menu << 8) + handleEnableFlags;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte form: colour bytes at offsets 0–2 and alpha at offset 3, for both source and
        /// destination, stepping by 4·i.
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
                    var b = cancelID[versionPosition + 4*i + 3];

                    if (pathSet[namesInstance + i] < 255)
                    {
                        // Masking touches only the source alpha, as in the packed-int overloads.
                        b = (byte) ((b*pathSet[namesInstance + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        var sOffset = activeOptions[parentFilter + 4*i];
                        var menu = activeOptions[parentFilter + 4*i + 1];
                        var handleEnableFlags = activeOptions[parentFilter + 4*i + 2];
                        // The destination alpha is the fourth byte and is used as Da throughout
                        // the channel formulas.
                        var saveFrame = activeOptions[parentFilter + 4*i + 3];

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        var value = sOffset*b;
                        var direction = menu*b;
                        var vDelta = handleEnableFlags*b;

                        var uiCount = t*saveFrame;
                        var indicatorValue = s*saveFrame;
                        var thirdProduct = searchArray*saveFrame;

                        var assetType = b*saveFrame;

                        sOffset = (byte) ((uiCount + value >= assetType)
                            ? assetType + t*labelNegative + sOffset*hDelta + 0xff >> 8
                            : value/(255 - ((t << 8)/b)) + ((t*labelNegative + sOffset*hDelta + 0xff) >> 8));
                        menu = (byte) ((indicatorValue + direction >= assetType)
                            ? assetType + s*labelNegative + menu*hDelta + 0xff >> 8
                            : direction/(255 - ((s << 8)/b)) + ((s*labelNegative + menu*hDelta + 0xff) >> 8));
                        handleEnableFlags = (byte) ((thirdProduct + vDelta >= assetType)
                            ? assetType + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8
                            : vDelta/(255 - ((searchArray << 8)/b)) +
                              ((searchArray*labelNegative + handleEnableFlags*hDelta + 0xff) >> 8));
                        // The union alpha is computed last, after the three channels have used the
                        // old value.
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
        /// One packed colour onto four-byte pixels: the colour's bits 16–23, 8–15 and 0–7 line up
        /// with destination bytes 0, 1 and 2, and its top byte is the alpha.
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

                        var value = sOffset*b;
                        var direction = menu*b;
                        var vDelta = handleEnableFlags*b;

                        var uiCount = t*saveFrame;
                        var indicatorValue = s*saveFrame;
                        var thirdProduct = searchArray*saveFrame;

                        // The same per-channel dodge test follows, now with a colour that is
                        // constant across the run.
                        var assetType = b*saveFrame;

                        sOffset = (byte) ((uiCount + value >= assetType)
                            ? assetType + t*labelNegative + sOffset*hDelta + 0xff >> 8
                            : value/(255 - ((t << 8)/b)) + ((t*labelNegative + sOffset*hDelta + 0xff) >> 8));
                        menu = (byte) ((indicatorValue + direction >= assetType)
                            ? assetType + s*labelNegative + menu*hDelta + 0xff >> 8
                            : direction/(255 - ((s << 8)/b)) + ((s*labelNegative + menu*hDelta + 0xff) >> 8));
                        handleEnableFlags = (byte) ((thirdProduct + vDelta >= assetType)
                            ? assetType + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8
                            : vDelta/(255 - ((searchArray << 8)/b)) +
                              ((searchArray*labelNegative + handleEnableFlags*hDelta + 0xff) >> 8));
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
        /// Four-byte source pixels onto three-byte destination pixels that have no alpha, so the
        /// destination counts as opaque.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, byte[] cancelID, int versionPosition, byte[] pathSet, int namesInstance)
        {
            // Set once outside the loop because it never changes. With Da = 255, labelNegative is
            // 0, assetType is 255·Sa and the test reduces to Sc·255 + Dc·Sa ≥ 255·Sa.
            byte saveFrame = 0xff;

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
                        b = (byte) ((b*pathSet[namesInstance + i] + 255) >> 8);
                    }
                    
                    if (b != 0)
                    {
                        // The destination steps by 3·i while the source steps by 4·i.
                        var sOffset = activeOptions[parentFilter + 3*i];
                        var menu = activeOptions[parentFilter + 3*i + 1];
                        var handleEnableFlags = activeOptions[parentFilter + 3*i + 2];

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        var value = sOffset*b;
                        var direction = menu*b;
                        var vDelta = handleEnableFlags*b;

                        var uiCount = t*saveFrame;
                        var indicatorValue = s*saveFrame;
                        var thirdProduct = searchArray*saveFrame;

                        var assetType = b*saveFrame;
                        
                        // Because labelNegative is 0, the source-only term adds nothing in either
                        // branch, and the divisor bound still holds since Da is 255.
                        sOffset = (byte) ((uiCount + value >= assetType)
                            ? assetType + t*labelNegative + sOffset*hDelta + 0xff >> 8
                            : value/(255 - ((t << 8)/b)) + ((t*labelNegative + sOffset*hDelta + 0xff) >> 8));
                        menu = (byte) ((indicatorValue + direction >= assetType)
                            ? assetType + s*labelNegative + menu*hDelta + 0xff >> 8
                            : direction/(255 - ((s << 8)/b)) + ((s*labelNegative + menu*hDelta + 0xff) >> 8));
                        handleEnableFlags = (byte) ((thirdProduct + vDelta >= assetType)
                            ? assetType + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8
                            : vDelta/(255 - ((searchArray << 8)/b)) +
                              ((searchArray*labelNegative + handleEnableFlags*hDelta + 0xff) >> 8));

                        // Only the three colour bytes are written; no alpha is stored for these
                        // pixels.
                        activeOptions[parentFilter + 3*i] = sOffset;
                        activeOptions[parentFilter + 3*i + 1] = menu;
                        activeOptions[parentFilter + 3*i + 2] = handleEnableFlags;
                    }
                }
            }
        }

        /// <summary>
        /// One packed colour onto three-byte opaque pixels: the colour is unpacked as in the
        /// single-colour overloads and the destination is handled as in the overload above.
        /// </summary>
        internal override void IncreaseDevice(byte[] activeOptions, int parentFilter, int messageCount, int cancelID, byte[] versionPosition, int pathSet)
        {
            // The opaque destination alpha, hoisted out of the loop as in the per-pixel three-byte
            // overload.
            byte saveFrame = 0xff;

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
                        b = (byte) ((b*versionPosition[pathSet + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        var sOffset = activeOptions[parentFilter + 3*i];
                        var menu = activeOptions[parentFilter + 3*i + 1];
                        var handleEnableFlags = activeOptions[parentFilter + 3*i + 2];

                        var labelNegative = (byte) (255 - saveFrame);

                        var hDelta = (byte) (255 - b);

                        var value = sOffset*b;
                        var direction = menu*b;
                        var vDelta = handleEnableFlags*b;

                        var uiCount = t*saveFrame;
                        var indicatorValue = s*saveFrame;
                        var thirdProduct = searchArray*saveFrame;

                        var assetType = b*saveFrame;


                        // Same dodge per channel; with Da fixed at 255, the result depends only on
                        // the masked source alpha, the source colour and the destination byte.
                        sOffset = (byte) ((uiCount + value >= assetType)
                            ? assetType + t*labelNegative + sOffset*hDelta + 0xff >> 8
                            : value/(255 - ((t << 8)/b)) + ((t*labelNegative + sOffset*hDelta + 0xff) >> 8));
                        menu = (byte) ((indicatorValue + direction >= assetType)
                            ? assetType + s*labelNegative + menu*hDelta + 0xff >> 8
                            : direction/(255 - ((s << 8)/b)) + ((s*labelNegative + menu*hDelta + 0xff) >> 8));
                        handleEnableFlags = (byte) ((thirdProduct + vDelta >= assetType)
                            ? assetType + searchArray*labelNegative + handleEnableFlags*hDelta + 0xff >> 8
                            : vDelta/(255 - ((searchArray << 8)/b)) +
                              ((searchArray*labelNegative + handleEnableFlags*hDelta + 0xff) >> 8));

                        activeOptions[parentFilter + 3*i] = sOffset;
                        activeOptions[parentFilter + 3*i + 1] = menu;
                        activeOptions[parentFilter + 3*i + 2] = handleEnableFlags;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel form: source pixels are two bytes (value, then alpha), destination pixels
        /// are one byte, and curColumnWidth = 255 serves as the destination alpha.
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

                    // Only the source alpha is scaled by the mask; the source value t is used as
                    // read.
                    if (pathSet[namesInstance + i] < 255)
                    {
                        b = (byte) ((b*pathSet[namesInstance + i] + 255) >> 8);
                    }

                    if (b != 0)
                    {
                        var saveFrame = activeOptions[parentFilter + i];

                        var evalExpr = (byte) (255 - curColumnWidth);

                        var hDelta = (byte) (255 - b);

                        var value = saveFrame*b;
                        var direction = t*curColumnWidth;

                        var assetType = b*curColumnWidth;

                        // Dodge with Da = 255, so evalExpr is 0. Example: t 0 at alpha 255 over
                        // destination 80 gives 0 + 20400 < 65025, so 20400/(255 − 0) = 80 plus (0
                        // + 0 + 255) >> 8 = 0. A zero source leaves the destination unchanged.
                        saveFrame = (byte) ((direction + value >= assetType)
                            ? assetType + t*evalExpr + saveFrame*hDelta + 0xff >> 8
                            : value/(255 - ((t << 8)/b)) + ((t*evalExpr + saveFrame*hDelta + 0xff) >> 8));

                        activeOptions[parentFilter + i] = saveFrame;
                    }
                }
            }
        }

        /// <summary>
        /// Single packed value for every pixel: alpha is bits 8–15 and the value is bits 0–7 of
        /// cancelID; higher bits are ignored.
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

                        var evalExpr = (byte) (255 - curColumnWidth);

                        var hDelta = (byte) (255 - b);

                        var value = saveFrame*b;
                        var direction = t*curColumnWidth;

                        var assetType = b*curColumnWidth;

                        // Same dodge formula as the per-pixel single-channel overload; the divisor
                        // stays at least 1 because the division branch requires t < b.
                        saveFrame = (byte) ((direction + value >= assetType)
                            ? assetType + t*evalExpr + saveFrame*hDelta + 0xff >> 8
                            : value/(255 - ((t << 8)/b)) + ((t*evalExpr + saveFrame*hDelta + 0xff) >> 8));

                        // One byte per destination pixel, written at parentFilter + i.
                        activeOptions[parentFilter + i] = saveFrame;
                    }
                }
            }
        }
    }
}

/*
 * Screen-blends a run of source pixels into a destination run in place, one pixel per loop step,
 * each pixel gated and scaled by a byte mask. The overrides share one pipeline: a mask of 0 skips
 * the pixel, and a mask below 255 scales every source channel, alpha included. Source and
 * destination colors are then weighted by their alphas and combined per channel as s + d -
 * s*d/255, with alpha combined the same way. They differ only in layout: packed ARGB ints or
 * four-byte R, G, B, A runs; a per-pixel source array or one packed color; or a one-byte-per-pixel
 * destination. Every multiply uses (x*y + 255) >> 8 as a fast approximation of x*y/255, e.g.
 * 255*255 gives 65280 >> 8 = 255.
 */
namespace MivaFen.Inspector;

internal class DatabaseScope
    : AssemblyScope
{
    /// <summary>
    /// Does no setup, and the class declares no fields, so each override works only on the arrays
    /// and offsets passed to it.
    /// </summary>
    public DatabaseScope()
    {
    }

    /// <summary>
    /// Blends userDataDisposed packed ARGB source ints, read from currentNode at addressSet, into
    /// the packed ARGB destination ints in firstContainer at activeAddress, with each pixel's mask
    /// byte read from queryHeader at addressMap. All three runs advance one element per pixel, so
    /// each must hold userDataDisposed entries past its offset; a count of zero or less writes
    /// nothing.
    /// </summary>
    internal override void AddProcess(int[] firstContainer,
        int activeAddress,
        int userDataDisposed,
        int[] currentNode,
        int addressSet,
        byte[] queryHeader,
        int addressMap)
    {
        for (var point = 0; point < userDataDisposed; point += 1)
        {
            // A mask of 0 leaves the destination pixel untouched and skips all work for it.
            if (queryHeader[addressMap + point] > 0)
            {
                // Alpha sits in the top byte and blue in the low byte; masking with 0xff after the
                // shift gives the right byte even when the int is negative because alpha is 128 or
                // more.
                var currentSkew = (byte)((currentNode[addressSet + point] >> 24) & 0xff);
                var currentRed = (byte)((currentNode[addressSet + point] >> 16) & 0xff);
                var currentGreen = (byte)((currentNode[addressSet + point] >> 8) & 0xff);
                var currentBlue = (byte)(currentNode[addressSet + point] & 0xff);

                // A full mask of 255 would leave every channel as it is, so scaling is skipped;
                // below that each channel is scaled, e.g. red 200 with mask 128 gives (25600 +
                // 255) >> 8 = 100.
                if (queryHeader[addressMap + point] < 255)
                {
                    currentRed = (byte)((currentRed * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentGreen = (byte)((currentGreen * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentBlue = (byte)((currentBlue * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentSkew = (byte)((currentSkew * queryHeader[addressMap + point] + 0xff) >> 8);
                }

                // If the masked alpha rounds to 0 the source adds nothing, so the pixel is left as
                // it was.
                if (currentSkew > 0)
                {
                    // Weights each source color by its alpha, e.g. color 255 with alpha 128 gives
                    // (32640 + 255) >> 8 = 128.
                    var incomingRed = (byte)(((currentRed * currentSkew) + 0xff) >> 8);
                    var incomingGreen = (byte)(((currentGreen * currentSkew) + 0xff) >> 8);
                    var incomingBlue = (byte)(((currentBlue * currentSkew) + 0xff) >> 8);

                    // The destination is unpacked in the same ARGB order, so these four locals
                    // hold alpha, red, green and blue in that order.
                    var userDistrict =
                        (byte)((firstContainer[activeAddress + point] >> 24) & 0xff);
                    var userBank =
                        (byte)((firstContainer[activeAddress + point] >> 16) & 0xff);
                    var dialogState =
                        (byte)((firstContainer[activeAddress + point] >> 8) & 0xff);
                    var dialogAddress =
                        (byte)(firstContainer[activeAddress + point] & 0xff);

                    // Weights each destination color by the destination alpha, so both sides of
                    // the combine are alpha-weighted.
                    var backgroundRed = (byte)(((userBank * userDistrict) + 0xff) >> 8);
                    var backgroundGreen = (byte)(((dialogState * userDistrict) + 0xff) >> 8);
                    var backgroundBlue = (byte)(((dialogAddress * userDistrict) + 0xff) >> 8);

                    // Screen combine per channel: the result is never below either input, e.g. s =
                    // 128 and d = 128 gives 256 - ((16384 + 255) >> 8) = 256 - 64 = 192.
                    userBank =
                        (byte)((int)incomingRed + backgroundRed - ((incomingRed * backgroundRed + 0xff) >> 8));
                    dialogState =
                        (byte)((int)incomingGreen + backgroundGreen -
                               ((incomingGreen * backgroundGreen + 0xff) >> 8));
                    dialogAddress =
                        (byte)((int)incomingBlue + backgroundBlue -
                               ((incomingBlue * backgroundBlue + 0xff) >> 8));
                    // Alpha uses the same combine, so the new alpha is at least the old
                    // destination alpha, and a source alpha of 255 always yields 255.
                    userDistrict = (byte)((int)currentSkew + userDistrict - ((currentSkew * userDistrict + 0xff) >> 8));

                    // Repacks as ARGB; the stored channels are the alpha-weighted results of the
                    // combine, with no division back by the alpha.
                    firstContainer[activeAddress + point] = (userDistrict << 24) |
                                                            (userBank << 16) |
                                                            (dialogState << 8) |
                                                            dialogAddress;
                }
            }
        }
    }

    /// <summary>
    /// Same blend as the per-pixel int overload, but one packed ARGB color in currentNode is
    /// applied across the whole run, and the mask is read from addressSet at queryHeader.
    /// </summary>
    internal override void AddProcess(int[] firstContainer,
        int activeAddress,
        int userDataDisposed,
        int currentNode,
        byte[] addressSet,
        int queryHeader)
    {
        for (var point = 0; point < userDataDisposed; point += 1)
        {
            if (addressSet[queryHeader + point] > 0)
            {
                // The color is unpacked again for each masked pixel because the mask scaling below
                // overwrites these locals, and each pixel must start from the unscaled color.
                var currentSkew = (byte)((currentNode >> 24) & 0xff);
                var currentRed = (byte)((currentNode >> 16) & 0xff);
                var currentGreen = (byte)((currentNode >> 8) & 0xff);
                var currentBlue = (byte)(currentNode & 0xff);

                // Partial masks scale all four channels, e.g. alpha 255 with mask 64 becomes
                // (16320 + 255) >> 8 = 64.
                if (addressSet[queryHeader + point] < 255)
                {
                    currentRed = (byte)((currentRed * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentGreen = (byte)((currentGreen * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentBlue = (byte)((currentBlue * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentSkew = (byte)((currentSkew * addressSet[queryHeader + point] + 0xff) >> 8);
                }

                // Nothing to add when masking leaves zero alpha.
                if (currentSkew > 0)
                {
                    var incomingRed = (byte)(((currentRed * currentSkew) + 0xff) >> 8);
                    var incomingGreen = (byte)(((currentGreen * currentSkew) + 0xff) >> 8);
                    var incomingBlue = (byte)(((currentBlue * currentSkew) + 0xff) >> 8);

                    // Destination int unpacked as alpha, red, green, blue into these locals.
                    var userDistrict =
                        (byte)((firstContainer[activeAddress + point] >> 24) & 0xff);
                    var userBank =
                        (byte)((firstContainer[activeAddress + point] >> 16) & 0xff);
                    var dialogState =
                        (byte)((firstContainer[activeAddress + point] >> 8) & 0xff);
                    var dialogAddress =
                        (byte)(firstContainer[activeAddress + point] & 0xff);

                    // Destination colors are weighted by destination alpha before combining.
                    var backgroundRed = (byte)(((userBank * userDistrict) + 0xff) >> 8);
                    var backgroundGreen = (byte)(((dialogState * userDistrict) + 0xff) >> 8);
                    var backgroundBlue = (byte)(((dialogAddress * userDistrict) + 0xff) >> 8);

                    // Per-channel screen combine of alpha-weighted source and destination values.
                    userBank =
                        (byte)((int)incomingRed + backgroundRed - ((incomingRed * backgroundRed + 0xff) >> 8));
                    dialogState =
                        (byte)((int)incomingGreen + backgroundGreen -
                               ((incomingGreen * backgroundGreen + 0xff) >> 8));
                    dialogAddress =
                        (byte)((int)incomingBlue + backgroundBlue -
                               ((incomingBlue * backgroundBlue + 0xff) >> 8));
                    // Combined alpha is at least the old destination alpha.
                    userDistrict = (byte)((int)currentSkew + userDistrict - ((currentSkew * userDistrict + 0xff) >> 8));

                    // Writes the repacked ARGB value over the destination pixel.
                    firstContainer[activeAddress + point] = (userDistrict << 24) |
                                                            (userBank << 16) |
                                                            (dialogState << 8) |
                                                            dialogAddress;
                }
            }
        }
    }

    /// <summary>
    /// Both destination and source are runs of four bytes per pixel in R, G, B, A order, so pixel
    /// point sits at offset + 4 * point, while the mask still advances one byte per pixel. Each run
    /// must hold 4 * userDataDisposed bytes past its offset.
    /// </summary>
    internal override void AddProcess(byte[] firstContainer,
        int activeAddress,
        int userDataDisposed,
        byte[] currentNode,
        int addressSet,
        byte[] queryHeader,
        int addressMap)
    {
        for (var point = 0; point < userDataDisposed; point += 1)
        {
            if (queryHeader[addressMap + point] > 0)
            {
                // Source channels come straight from bytes, so no shifting is needed.
                var currentRed = currentNode[addressSet + 4 * point];
                var currentGreen = currentNode[addressSet + 4 * point + 1];
                var currentBlue = currentNode[addressSet + 4 * point + 2];
                var currentAlpha = currentNode[addressSet + 4 * point + 3];

                // A mask below 255 scales all four source bytes, alpha included, as in the int
                // overloads.
                if (queryHeader[addressMap + point] < 255)
                {
                    currentRed = (byte)((currentRed * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentGreen = (byte)((currentGreen * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentBlue = (byte)((currentBlue * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentAlpha = (byte)((currentAlpha * queryHeader[addressMap + point] + 0xff) >> 8);
                }

                // Zero masked alpha leaves the destination bytes as they are.
                if (currentAlpha > 0)
                {
                    var incomingRed = (byte)(((currentRed * currentAlpha) + 0xff) >> 8);
                    var incomingGreen = (byte)(((currentGreen * currentAlpha) + 0xff) >> 8);
                    var incomingBlue = (byte)(((currentBlue * currentAlpha) + 0xff) >> 8);

                    // These locals follow the byte order, so userDistrict holds red and
                    // dialogAlpha holds alpha here, unlike the int overloads where userDistrict
                    // held alpha.
                    var userDistrict = firstContainer[activeAddress + 4 * point];
                    var userBank = firstContainer[activeAddress + 4 * point + 1];
                    var dialogState = firstContainer[activeAddress + 4 * point + 2];
                    var dialogAlpha = firstContainer[activeAddress + 4 * point + 3];

                    // Destination colors are weighted by the destination alpha byte.
                    var backgroundRed = (byte)((userDistrict * dialogAlpha + 0xff) >> 8);
                    var backgroundGreen = (byte)((userBank * dialogAlpha + 0xff) >> 8);
                    var backgroundBlue = (byte)((dialogState * dialogAlpha + 0xff) >> 8);

                    // Screen combine per channel, e.g. source 255 with any destination gives 255 +
                    // d - d = 255.
                    userDistrict =
                        (byte)((int)incomingRed + backgroundRed - ((incomingRed * backgroundRed + 0xff) >> 8));
                    userBank =
                        (byte)((int)incomingGreen + backgroundGreen -
                               ((incomingGreen * backgroundGreen + 0xff) >> 8));
                    dialogState =
                        (byte)((int)incomingBlue + backgroundBlue -
                               ((incomingBlue * backgroundBlue + 0xff) >> 8));
                    // Alpha is combined the same way and ends at least as high as before.
                    dialogAlpha =
                        (byte)((int)currentAlpha + dialogAlpha - ((currentAlpha * dialogAlpha + 0xff) >> 8));

                    // All four bytes are rewritten, with alpha at offset + 3.
                    firstContainer[activeAddress + 4 * point] = userDistrict;
                    firstContainer[activeAddress + 4 * point + 1] = userBank;
                    firstContainer[activeAddress + 4 * point + 2] = dialogState;
                    firstContainer[activeAddress + 4 * point + 3] = dialogAlpha;
                }
            }
        }
    }

    /// <summary>
    /// Mixes layouts: one packed ARGB int color is blended across an R, G, B, A byte run. The int
    /// is unpacked alpha-first from the top byte while the bytes are read red-first, so changes to
    /// either side must keep the two orders apart.
    /// </summary>
    internal override void AddProcess(byte[] firstContainer,
        int activeAddress,
        int userDataDisposed,
        int currentNode,
        byte[] addressSet,
        int queryHeader)
    {
        for (var point = 0; point < userDataDisposed; point += 1)
        {
            if (addressSet[queryHeader + point] > 0)
            {
                // Unpacked per masked pixel so mask scaling starts from the original color each
                // time.
                var currentAlpha = (byte)((currentNode >> 24) & 0xff);
                var currentRed = (byte)((currentNode >> 16) & 0xff);
                var currentGreen = (byte)((currentNode >> 8) & 0xff);
                var currentBlue = (byte)(currentNode & 0xff);

                // Partial mask scales the color and its alpha.
                if (addressSet[queryHeader + point] < 255)
                {
                    currentRed = (byte)((currentRed * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentGreen = (byte)((currentGreen * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentBlue = (byte)((currentBlue * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentAlpha = (byte)((currentAlpha * addressSet[queryHeader + point] + 0xff) >> 8);
                }

                // Zero alpha after masking means the pixel is skipped.
                if (currentAlpha > 0)
                {
                    var incomingRed = (byte)(((currentRed * currentAlpha) + 0xff) >> 8);
                    var incomingGreen = (byte)(((currentGreen * currentAlpha) + 0xff) >> 8);
                    var incomingBlue = (byte)(((currentBlue * currentAlpha) + 0xff) >> 8);

                    // Destination bytes read in R, G, B, A order.
                    var userDistrict = firstContainer[activeAddress + 4 * point];
                    var userBank = firstContainer[activeAddress + 4 * point + 1];
                    var dialogState = firstContainer[activeAddress + 4 * point + 2];
                    var dialogAlpha = firstContainer[activeAddress + 4 * point + 3];

                    // Destination colors weighted by destination alpha.
                    var backgroundRed = (byte)((userDistrict * dialogAlpha + 0xff) >> 8);
                    var backgroundGreen = (byte)((userBank * dialogAlpha + 0xff) >> 8);
                    var backgroundBlue = (byte)((dialogState * dialogAlpha + 0xff) >> 8);

                    userDistrict =
                        (byte)((int)incomingRed + backgroundRed - ((incomingRed * backgroundRed + 0xff) >> 8));
                    userBank =
                        (byte)((int)incomingGreen + backgroundGreen -
                               ((incomingGreen * backgroundGreen + 0xff) >> 8));
                    dialogState =
                        (byte)((int)incomingBlue + backgroundBlue -
                               ((incomingBlue * backgroundBlue + 0xff) >> 8));
                    // Alpha combine keeps the result at or above the old destination alpha.
                    dialogAlpha =
                        (byte)((int)currentAlpha + dialogAlpha - ((currentAlpha * dialogAlpha + 0xff) >> 8));

                    firstContainer[activeAddress + 4 * point] = userDistrict;
                    firstContainer[activeAddress + 4 * point + 1] = userBank;
                    firstContainer[activeAddress + 4 * point + 2] = dialogState;
                    firstContainer[activeAddress + 4 * point + 3] = dialogAlpha;
                }
            }
        }
    }

    /// <summary>
    /// Blends per-pixel R, G, B, A source bytes into a four-byte-per-pixel destination that is
    /// treated as fully opaque: the destination alpha byte is neither read nor written.
    /// </summary>
    internal override void OrderPackage(byte[] firstContainer,
        int activeAddress,
        int userDataDisposed,
        byte[] currentNode,
        int addressSet,
        byte[] queryHeader,
        int addressMap)
    {
        // Value 255, full opacity, is used in place of the destination alpha; (v * 255 + 255) >> 8
        // returns v for every byte v, e.g. 128 gives 32895 >> 8 = 128.
        const byte transparentAlpha = 255;

        for (var point = 0; point < userDataDisposed; point += 1)
        {
            // Mask 0 skips the pixel; partial masks scale the source below.
            if (queryHeader[addressMap + point] > 0)
            {
                var currentRed = currentNode[addressSet + 4 * point];
                var currentGreen = currentNode[addressSet + 4 * point + 1];
                var currentBlue = currentNode[addressSet + 4 * point + 2];
                var currentAlpha = currentNode[addressSet + 4 * point + 3];

                if (queryHeader[addressMap + point] < 255)
                {
                    currentRed = (byte)((currentRed * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentGreen = (byte)((currentGreen * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentBlue = (byte)((currentBlue * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentAlpha = (byte)((currentAlpha * queryHeader[addressMap + point] + 0xff) >> 8);
                }

                // Zero masked source alpha leaves the destination unchanged.
                if (currentAlpha > 0)
                {
                    var incomingRed = (byte)(((currentRed * currentAlpha) + 0xff) >> 8);
                    var incomingGreen = (byte)(((currentGreen * currentAlpha) + 0xff) >> 8);
                    var incomingBlue = (byte)(((currentBlue * currentAlpha) + 0xff) >> 8);

                    // Only the three color bytes are read; offset + 3 is ignored.
                    var userDistrict = firstContainer[activeAddress + 4 * point];
                    var userBank = firstContainer[activeAddress + 4 * point + 1];
                    var dialogState = firstContainer[activeAddress + 4 * point + 2];

                    // Weighting by 255 leaves each destination color as it was read.
                    var backgroundRed = (byte)((userDistrict * transparentAlpha + 0xff) >> 8);
                    var backgroundGreen = (byte)((userBank * transparentAlpha + 0xff) >> 8);
                    var backgroundBlue = (byte)((dialogState * transparentAlpha + 0xff) >> 8);

                    // Screen combine per channel; no alpha result is computed because the
                    // destination counts as opaque.
                    userDistrict =
                        (byte)((int)incomingRed + backgroundRed - ((incomingRed * backgroundRed + 0xff) >> 8));
                    userBank =
                        (byte)((int)incomingGreen + backgroundGreen -
                               ((incomingGreen * backgroundGreen + 0xff) >> 8));
                    dialogState =
                        (byte)((int)incomingBlue + backgroundBlue -
                               ((incomingBlue * backgroundBlue + 0xff) >> 8));

                    // Only the color bytes are written, so byte offset + 3 keeps whatever it held.
                    firstContainer[activeAddress + 4 * point] = userDistrict;
                    firstContainer[activeAddress + 4 * point + 1] = userBank;
                    firstContainer[activeAddress + 4 * point + 2] = dialogState;
                }
            }
        }
    }

    /// <summary>
    /// Opaque-destination blend with one packed ARGB color as source, masked per pixel from
    /// addressSet at queryHeader.
    /// </summary>
    internal override void OrderPackage(byte[] firstContainer,
        int activeAddress,
        int userDataDisposed,
        int currentNode,
        byte[] addressSet,
        int queryHeader)
    {
        // Full opacity used for the destination, which keeps its colors unchanged when weighted.
        const byte transparentAlpha = 255;

        for (var point = 0; point < userDataDisposed; point += 1)
        {
            if (addressSet[queryHeader + point] > 0)
            {
                // Re-read for each pixel because mask scaling overwrites these locals.
                var currentAlpha = (byte)((currentNode >> 24) & 0xff);
                var currentRed = (byte)((currentNode >> 16) & 0xff);
                var currentGreen = (byte)((currentNode >> 8) & 0xff);
                var currentBlue = (byte)(currentNode & 0xff);

                if (addressSet[queryHeader + point] < 255)
                {
                    currentRed = (byte)((currentRed * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentGreen = (byte)((currentGreen * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentBlue = (byte)((currentBlue * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentAlpha = (byte)((currentAlpha * addressSet[queryHeader + point] + 0xff) >> 8);
                }

                // Masked alpha of 0 adds nothing, so the pixel is skipped.
                if (currentAlpha > 0)
                {
                    var incomingRed = (byte)(((currentRed * currentAlpha) + 0xff) >> 8);
                    var incomingGreen = (byte)(((currentGreen * currentAlpha) + 0xff) >> 8);
                    var incomingBlue = (byte)(((currentBlue * currentAlpha) + 0xff) >> 8);

                    // Destination alpha byte at offset + 3 is not read.
                    var userDistrict = firstContainer[activeAddress + 4 * point];
                    var userBank = firstContainer[activeAddress + 4 * point + 1];
                    var dialogState = firstContainer[activeAddress + 4 * point + 2];

                    // Multiplying by 255 this way returns the byte unchanged.
                    var backgroundRed = (byte)((userDistrict * transparentAlpha + 0xff) >> 8);
                    var backgroundGreen = (byte)((userBank * transparentAlpha + 0xff) >> 8);
                    var backgroundBlue = (byte)((dialogState * transparentAlpha + 0xff) >> 8);

                    // Per-channel screen combine of weighted source and unchanged destination.
                    userDistrict =
                        (byte)((int)incomingRed + backgroundRed - ((incomingRed * backgroundRed + 0xff) >> 8));
                    userBank =
                        (byte)((int)incomingGreen + backgroundGreen -
                               ((incomingGreen * backgroundGreen + 0xff) >> 8));
                    dialogState =
                        (byte)((int)incomingBlue + backgroundBlue -
                               ((incomingBlue * backgroundBlue + 0xff) >> 8));

                    // Alpha byte is left as it was; only colors are stored.
                    firstContainer[activeAddress + 4 * point] = userDistrict;
                    firstContainer[activeAddress + 4 * point + 1] = userBank;
                    firstContainer[activeAddress + 4 * point + 2] = dialogState;
                }
            }
        }
    }

    /// <summary>
    /// Blends into a destination of one byte per pixel, indexed at activeAddress + point, from a
    /// source of two bytes per pixel read as a value followed by its alpha. The destination is
    /// treated as opaque, so only the value is combined and no alpha is stored.
    /// </summary>
    internal override void BuildDomain(byte[] firstContainer,
        int activeAddress,
        int userDataDisposed,
        byte[] currentNode,
        int addressSet,
        byte[] queryHeader,
        int addressMap)
    {
        const byte transparentAlpha = 255;

        for (var point = 0; point < userDataDisposed; point += 1)
        {
            if (queryHeader[addressMap + point] > 0)
            {
                // Source pair for pixel point sits at addressSet + 2 * point, value first, alpha
                // second.
                var currentSkew = currentNode[addressSet + 2 * point];
                var currentAlpha = currentNode[addressSet + 2 * point + 1];

                // A partial mask scales both the value and its alpha.
                if (queryHeader[addressMap + point] < 255)
                {
                    currentSkew = (byte)((currentSkew * queryHeader[addressMap + point] + 0xff) >> 8);
                    currentAlpha = (byte)((currentAlpha * queryHeader[addressMap + point] + 0xff) >> 8);
                }

                // A masked alpha of 0 leaves the destination byte unchanged.
                if (currentAlpha > 0)
                {
                    // incomingRed here holds the source value weighted by its alpha.
                    var incomingRed = (byte)(((currentSkew * currentAlpha) + 0xff) >> 8);
                    var userBank = firstContainer[activeAddress + point];
                    // Weighting by 255 returns the stored byte unchanged, so dialogState equals
                    // the destination value.
                    var dialogState = (byte)((userBank * transparentAlpha + 0xff) >> 8);

                    // Screen combine of the two values, e.g. 100 and 50 gives 150 - ((5000 + 255)
                    // >> 8) = 150 - 20 = 130.
                    userBank = (byte)((int)incomingRed + dialogState -
                                      ((incomingRed * dialogState + 0xff) >> 8));
                    firstContainer[activeAddress + point] = userBank;
                }
            }
        }
    }

    /// <summary>
    /// Single-color form of the one-byte destination blend: only the low byte and the top alpha
    /// byte of currentNode are used, and the middle two bytes are ignored.
    /// </summary>
    internal override void BuildDomain(byte[] firstContainer,
        int activeAddress,
        int userDataDisposed,
        int currentNode,
        byte[] addressSet,
        int queryHeader)
    {
        const byte transparentAlpha = 255;

        for (var point = 0; point < userDataDisposed; point += 1)
        {
            if (addressSet[queryHeader + point] > 0)
            {
                // Unpacked for each masked pixel, since scaling below overwrites both locals.
                var currentAlpha = (byte)((currentNode >> 24) & 0xff);
                var currentSkew = (byte)(currentNode & 0xff);

                // Partial mask scales value and alpha, e.g. value 200 with mask 128 becomes 100.
                if (addressSet[queryHeader + point] < 255)
                {
                    currentSkew = (byte)((currentSkew * addressSet[queryHeader + point] + 0xff) >> 8);
                    currentAlpha = (byte)((currentAlpha * addressSet[queryHeader + point] + 0xff) >> 8);
                }

                // Zero alpha after masking skips the pixel.
                if (currentAlpha > 0)
                {
                    var incomingRed = (byte)(((currentSkew * currentAlpha) + 0xff) >> 8);
                    var userBank = firstContainer[activeAddress + point];
                    // Destination value, unchanged by the 255 weighting.
                    var dialogState = (byte)((userBank * transparentAlpha + 0xff) >> 8);

                    // Screen combine; the result is never below the destination value or the
                    // weighted source value.
                    userBank = (byte)((int)incomingRed + dialogState -
                                      ((incomingRed * dialogState + 0xff) >> 8));
                    firstContainer[activeAddress + point] = userBank;
                }
            }
        }
    }
}

/*
 * Composites source pixels onto destination buffers with the screen formula s + d - s*d/255,
 * applied to alpha-premultiplied channels and weighted per pixel by an 8-bit mask. The
 * JoinBookmark overloads handle packed ARGB ints and four-byte R, G, B, A buffers, each from
 * either a source array or a single solid colour. InsertDialog writes three-byte R, G, B buffers
 * treated as opaque, and ShowComponent writes one-byte buffers from two-byte value/alpha sources.
 * All arithmetic stays in integers, with (x*y + 255) >> 8 standing in for x*y/255, and each method
 * overwrites containerCount destination pixels in place.
 */
using AppKit;
using CoreGraphics;
using Foundation;


using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac;

/// <summary>
/// Parameter roles are shared by every overload: messageCache and fontList are the destination and
/// its offset, containerCount the pixel count, and the mask is the byte array paired with the
/// remaining int offset.
/// </summary>
internal class TextFileList : PaneLayout
    {
    /// <summary>
    /// Array source onto ARGB ints. Every array must hold containerCount entries past its offset.
    /// </summary>
    internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle)
        {
        for (var index = 0; index < containerCount; index++)
            {
            if (dataCache[addressHandle + index] != 0)
                {
                byte messageString, left, middle, right, messageSearch, fontSearch, fontCurrent;
                byte containerType, currentSize, currentContainer, keyword, addressContainer, addressCurrent;

                // keyword is the source alpha, and addressContainer, addressCurrent and
                // fontCurrent are its red, green and blue.
                keyword = (byte)((currentAddress[uriHandle + index] >> 24) & 0xFF);
                addressContainer = (byte)((currentAddress[uriHandle + index] >> 16) & 0xFF);
                addressCurrent = (byte)((currentAddress[uriHandle + index] >> 8) & 0xFF);
                fontCurrent = (byte)(currentAddress[uriHandle + index] & 0xFF);

                // The mask scales the colour channels as well as alpha. For example, red 200 with
                // mask 128 gives 25855 >> 8 = 100.
                if (dataCache[addressHandle + index] < 255)
                    {
                    addressContainer = (byte)((addressContainer * dataCache[addressHandle + index] + 255) >> 8);
                    addressCurrent = (byte)((addressCurrent * dataCache[addressHandle + index] + 255) >> 8);
                    fontCurrent = (byte)((fontCurrent * dataCache[addressHandle + index] + 255) >> 8);
                    keyword = (byte)((keyword * dataCache[addressHandle + index] + 255) >> 8);
                    }

                // (a*m + 255) >> 8 is zero only when a*m is zero, so with a nonzero mask this
                // skips only fully transparent source pixels.
                if (keyword != 0)
                    {
                    // Premultiplies the source colour by its alpha, for example red 200 at alpha
                    // 128 becomes 100.
                    currentContainer = (byte)((addressContainer * keyword + 255) >> 8);
                    currentSize = (byte)((addressCurrent * keyword + 255) >> 8);
                    containerType = (byte)((fontCurrent * keyword + 255) >> 8);

                    // messageString is the destination alpha, and left, middle and right are its
                    // red, green and blue.
                    messageString = (byte)((messageCache[fontList + index] >> 24) & 0xFF);
                    left = (byte)((messageCache[fontList + index] >> 16) & 0xFF);
                    middle = (byte)((messageCache[fontList + index] >> 8) & 0xFF);
                    right = (byte)((messageCache[fontList + index]) & 0xFF);

                    messageSearch = (byte)((left * messageString + 255) >> 8);
                    fontSearch = (byte)((middle * messageString + 255) >> 8);
                    fontCurrent = (byte)((right * messageString + 255) >> 8);

                    // Screen on premultiplied values: 128 and 128 give 256 - 64 = 192. A 0 on
                    // either side returns the other value, and 255 on either side returns 255.
                    left = (byte)(currentContainer + messageSearch - ((currentContainer * messageSearch + 255) >> 8));
                    middle = (byte)(currentSize + fontSearch - ((currentSize * fontSearch + 255) >> 8));
                    right = (byte)(containerType + fontCurrent - ((containerType * fontCurrent + 255) >> 8));
                    // Alpha uses the same union formula as the colour channels.
                    messageString = (byte)(keyword + messageString - ((keyword * messageString + 255) >> 8));

                    // Repacked as A, R, G, B; the parts occupy disjoint bits, so + acts like |.
                    messageCache[fontList + index] = (messageString << 24) + (left << 16) + (middle << 8) + right;
                    }
                }
            }
        }

    /// <summary>
    /// Solid ARGB colour onto ARGB ints, with the mask in uriHandle from offset dataCache.
    /// </summary>
    internal override void JoinBookmark(int[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache)
        {
        for (var index = 0; index < containerCount; index++)
            {
            if (uriHandle[dataCache + index] != 0)
                {
                byte messageString, left, middle, right, messageSearch, fontSearch, fontCurrent;
                byte containerType, currentSize, currentContainer, keyword, addressContainer, addressCurrent;

                // The colour is unpacked inside the loop because the mask scaling below overwrites
                // these locals. Hoisting it out would carry one pixel's masking into the next.
                keyword = (byte)((currentAddress >> 24) & 0xFF);
                addressContainer = (byte)((currentAddress >> 16) & 0xFF);
                addressCurrent = (byte)((currentAddress >> 8) & 0xFF);
                fontCurrent = (byte)(currentAddress & 0xFF);

                // A mask of 255 is skipped, since the scaling would return every channel
                // unchanged.
                if (uriHandle[dataCache + index] < 255)
                    {
                    addressContainer = (byte)((addressContainer * uriHandle[dataCache + index] + 255) >> 8);
                    addressCurrent = (byte)((addressCurrent * uriHandle[dataCache + index] + 255) >> 8);
                    fontCurrent = (byte)((fontCurrent * uriHandle[dataCache + index] + 255) >> 8);
                    keyword = (byte)((keyword * uriHandle[dataCache + index] + 255) >> 8);
                    }

                // Zero only if the colour's alpha byte is zero, so a transparent colour leaves
                // every pixel untouched.
                if (keyword != 0)
                    {
                    currentContainer = (byte)((addressContainer * keyword + 255) >> 8);
                    currentSize = (byte)((addressCurrent * keyword + 255) >> 8);
                    containerType = (byte)((fontCurrent * keyword + 255) >> 8);

                    messageString = (byte)((messageCache[fontList + index] >> 24) & 0xFF);
                    left = (byte)((messageCache[fontList + index] >> 16) & 0xFF);
                    middle = (byte)((messageCache[fontList + index] >> 8) & 0xFF);
                    right = (byte)((messageCache[fontList + index]) & 0xFF);

                    // Destination premultiplied by its own alpha; an alpha of 0 makes these 0, so
                    // the screen returns the source values.
                    messageSearch = (byte)((left * messageString + 255) >> 8);
                    fontSearch = (byte)((middle * messageString + 255) >> 8);
                    fontCurrent = (byte)((right * messageString + 255) >> 8);

                    // Screen of source and destination, for example 100 and 60 give 160 - 23 =
                    // 137.
                    left = (byte)(currentContainer + messageSearch - ((currentContainer * messageSearch + 255) >> 8));
                    middle = (byte)(currentSize + fontSearch - ((currentSize * fontSearch + 255) >> 8));
                    right = (byte)(containerType + fontCurrent - ((containerType * fontCurrent + 255) >> 8));
                    messageString = (byte)(keyword + messageString - ((keyword * messageString + 255) >> 8));

                    messageCache[fontList + index] = (messageString << 24) + (left << 16) + (middle << 8) + right;
                    }
                }
            }
        }

    /// <summary>
    /// Array source onto four-byte R, G, B, A buffers, with pixel i at offset + 4*i in both buffers
    /// and the mask byte at addressHandle + i.
    /// </summary>
    internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle)
        {
        for (var index = 0; index < containerCount; index++)
            {
            if (dataCache[addressHandle + index] != 0)
                {
                byte messageString, left, middle, right, messageSearch, fontSearch, fontCurrent;
                byte containerType, currentSize, currentContainer, keyword, addressContainer, addressCurrent;

                // Bytes are read in R, G, B, A order, alpha last.
                addressContainer = currentAddress[uriHandle + (4 * index)];
                addressCurrent = currentAddress[uriHandle + (4 * index) + 1];
                fontCurrent = currentAddress[uriHandle + (4 * index) + 2];
                keyword = currentAddress[uriHandle + (4 * index) + 3];

                if (dataCache[addressHandle + index] < 255)
                    {
                    addressContainer = (byte)((addressContainer * dataCache[addressHandle + index] + 255) >> 8);
                    addressCurrent = (byte)((addressCurrent * dataCache[addressHandle + index] + 255) >> 8);
                    fontCurrent = (byte)((fontCurrent * dataCache[addressHandle + index] + 255) >> 8);
                    keyword = (byte)((keyword * dataCache[addressHandle + index] + 255) >> 8);
                    }

                // Skips only pixels whose source alpha byte is 0.
                if (keyword != 0)
                    {
                    currentContainer = (byte)((addressContainer * keyword + 255) >> 8);
                    currentSize = (byte)((addressCurrent * keyword + 255) >> 8);
                    containerType = (byte)((fontCurrent * keyword + 255) >> 8);

                    // Destination bytes are read in R, G, B, A order, so messageString gets the
                    // fourth byte.
                    left = messageCache[fontList + (4 * index)];
                    middle = messageCache[fontList + (4 * index) + 1];
                    right = messageCache[fontList + (4 * index) + 2];
                    messageString = messageCache[fontList + (4 * index) + 3];

                    messageSearch = (byte)((left * messageString + 255) >> 8);
                    fontSearch = (byte)((middle * messageString + 255) >> 8);
                    fontCurrent = (byte)((right * messageString + 255) >> 8);

                    left = (byte)(currentContainer + messageSearch - ((currentContainer * messageSearch + 255) >> 8));
                    middle = (byte)(currentSize + fontSearch - ((currentSize * fontSearch + 255) >> 8));
                    right = (byte)(containerType + fontCurrent - ((containerType * fontCurrent + 255) >> 8));
                    messageString = (byte)(keyword + messageString - ((keyword * messageString + 255) >> 8));

                    // Written back in R, G, B, A order, the alpha union last.
                    messageCache[fontList + (4 * index)] = left;
                    messageCache[fontList + (4 * index) + 1] = middle;
                    messageCache[fontList + (4 * index) + 2] = right;
                    messageCache[fontList + (4 * index) + 3] = messageString;
                    }
                }
            }
        }

    /// <summary>
    /// Solid ARGB colour onto four-byte R, G, B, A buffers; the int is unpacked as A, R, G, B.
    /// </summary>
    internal override void JoinBookmark(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache)
        {
        for (var index = 0; index < containerCount; index++)
            {
            if (uriHandle[dataCache + index] != 0)
                {
                byte messageString, left, middle, right, messageSearch, fontSearch, fontCurrent;
                byte containerType, currentSize, currentContainer, keyword, addressContainer, addressCurrent;

                // Re-unpacked every pixel because the masking below changes these locals.
                keyword = (byte)((currentAddress >> 24) & 0xFF);
                addressContainer = (byte)((currentAddress >> 16) & 0xFF);
                addressCurrent = (byte)((currentAddress >> 8) & 0xFF);
                fontCurrent = (byte)(currentAddress & 0xFF);

                // With mask 128, an opaque colour's alpha 255 becomes 128 for this pixel only.
                if (uriHandle[dataCache + index] < 255)
                    {
                    addressContainer = (byte)((addressContainer * uriHandle[dataCache + index] + 255) >> 8);
                    addressCurrent = (byte)((addressCurrent * uriHandle[dataCache + index] + 255) >> 8);
                    fontCurrent = (byte)((fontCurrent * uriHandle[dataCache + index] + 255) >> 8);
                    keyword = (byte)((keyword * uriHandle[dataCache + index] + 255) >> 8);
                    }

                // A transparent colour skips every pixel.
                if (keyword != 0)
                    {
                    currentContainer = (byte)((addressContainer * keyword + 255) >> 8);
                    currentSize = (byte)((addressCurrent * keyword + 255) >> 8);
                    containerType = (byte)((fontCurrent * keyword + 255) >> 8);

                    // Destination alpha is the fourth byte of each pixel.
                    left = messageCache[fontList + (4 * index)];
                    middle = messageCache[fontList + (4 * index) + 1];
                    right = messageCache[fontList + (4 * index) + 2];
                    messageString = messageCache[fontList + (4 * index) + 3];

                    messageSearch = (byte)((left * messageString + 255) >> 8);
                    fontSearch = (byte)((middle * messageString + 255) >> 8);
                    fontCurrent = (byte)((right * messageString + 255) >> 8);

                    // Screen of source 255 with any destination d returns 255, since (255*d + 255)
                    // >> 8 equals d.
                    left = (byte)(currentContainer + messageSearch - ((currentContainer * messageSearch + 255) >> 8));
                    middle = (byte)(currentSize + fontSearch - ((currentSize * fontSearch + 255) >> 8));
                    right = (byte)(containerType + fontCurrent - ((containerType * fontCurrent + 255) >> 8));
                    messageString = (byte)(keyword + messageString - ((keyword * messageString + 255) >> 8));

                    // Stored back in R, G, B, A order.
                    messageCache[fontList + (4 * index)] = left;
                    messageCache[fontList + (4 * index) + 1] = middle;
                    messageCache[fontList + (4 * index) + 2] = right;
                    messageCache[fontList + (4 * index) + 3] = messageString;
                    }
                }
            }
        }

    /// <summary>
    /// Array source of four bytes per pixel onto a destination of three bytes per pixel (R, G, B)
    /// with no alpha. messageString is fixed at 255 so the destination counts as opaque.
    /// </summary>
    internal override void InsertDialog(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle)
        {
        byte messageString = 255;

        for (var index = 0; index < containerCount; index++)
            {
            if (dataCache[addressHandle + index] != 0)
                {
                byte left, middle, right;
                byte messageSearch, fontSearch, fontCurrent;
                byte containerType, currentSize, currentContainer, keyword, addressContainer, addressCurrent;

                // The source is read with a four-byte stride, while the destination below uses a
                // three-byte stride.
                addressContainer = currentAddress[uriHandle + (4 * index)];
                addressCurrent = currentAddress[uriHandle + (4 * index) + 1];
                fontCurrent = currentAddress[uriHandle + (4 * index) + 2];
                keyword = currentAddress[uriHandle + (4 * index) + 3];

                if (dataCache[addressHandle + index] < 255)
                    {
                    addressContainer = (byte)((addressContainer * dataCache[addressHandle + index] + 255) >> 8);
                    addressCurrent = (byte)((addressCurrent * dataCache[addressHandle + index] + 255) >> 8);
                    fontCurrent = (byte)((fontCurrent * dataCache[addressHandle + index] + 255) >> 8);
                    keyword = (byte)((keyword * dataCache[addressHandle + index] + 255) >> 8);
                    }

                if (keyword != 0)
                    {
                    currentContainer = (byte)((addressContainer * keyword + 255) >> 8);
                    currentSize = (byte)((addressCurrent * keyword + 255) >> 8);
                    containerType = (byte)((fontCurrent * keyword + 255) >> 8);

                    // Destination pixel i starts at fontList + 3*i.
                    left = messageCache[fontList + (3 * index)];
                    middle = messageCache[fontList + (3 * index) + 1];
                    right = messageCache[fontList + (3 * index) + 2];

                    // Multiplying by 255 here returns the byte unchanged, since (x*255 + 255) >> 8
                    // equals x for 0..255.
                    messageSearch = (byte)((left * messageString + 255) >> 8);
                    fontSearch = (byte)((middle * messageString + 255) >> 8);
                    fontCurrent = (byte)((right * messageString + 255) >> 8);

                    left = (byte)(currentContainer + messageSearch - ((currentContainer * messageSearch + 255) >> 8));
                    middle = (byte)(currentSize + fontSearch - ((currentSize * fontSearch + 255) >> 8));
                    right = (byte)(containerType + fontCurrent - ((containerType * fontCurrent + 255) >> 8));

                    // Only the three colour bytes are written; the source alpha affects the result
                    // only through the premultiplied colour.
                    messageCache[fontList + (3 * index)] = left;
                    messageCache[fontList + (3 * index) + 1] = middle;
                    messageCache[fontList + (3 * index) + 2] = right;
                    }
                }
            }
        }

    /// <summary>
    /// Solid ARGB colour onto three-byte R, G, B buffers, treated as opaque as in the array
    /// overload.
    /// </summary>
    internal override void InsertDialog(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache)
        {
        byte messageString = 255;

        for (var index = 0; index < containerCount; index++)
            {
            if (uriHandle[dataCache + index] != 0)
                {
                byte left, middle, right;
                byte messageSearch, fontSearch, fontCurrent;
                byte containerType, currentSize, currentContainer, keyword, addressContainer, addressCurrent;

                // Re-unpacked for each pixel because the masking below overwrites these locals.
                keyword = (byte)((currentAddress >> 24) & 0xFF);
                addressContainer = (byte)((currentAddress >> 16) & 0xFF);
                addressCurrent = (byte)((currentAddress >> 8) & 0xFF);
                fontCurrent = (byte)(currentAddress & 0xFF);

                if (uriHandle[dataCache + index] < 255)
                    {
                    addressContainer = (byte)((addressContainer * uriHandle[dataCache + index] + 255) >> 8);
                    addressCurrent = (byte)((addressCurrent * uriHandle[dataCache + index] + 255) >> 8);
                    fontCurrent = (byte)((fontCurrent * uriHandle[dataCache + index] + 255) >> 8);
                    keyword = (byte)((keyword * uriHandle[dataCache + index] + 255) >> 8);
                    }

                // Skips pixels when the colour's alpha byte is zero.
                if (keyword != 0)
                    {
                    currentContainer = (byte)((addressContainer * keyword + 255) >> 8);
                    currentSize = (byte)((addressCurrent * keyword + 255) >> 8);
                    containerType = (byte)((fontCurrent * keyword + 255) >> 8);

                    left = messageCache[fontList + (3 * index)];
                    middle = messageCache[fontList + (3 * index) + 1];
                    right = messageCache[fontList + (3 * index) + 2];

                    // Leaves the destination bytes unchanged, because messageString is 255.
                    messageSearch = (byte)((left * messageString + 255) >> 8);
                    fontSearch = (byte)((middle * messageString + 255) >> 8);
                    fontCurrent = (byte)((right * messageString + 255) >> 8);

                    left = (byte)(currentContainer + messageSearch - ((currentContainer * messageSearch + 255) >> 8));
                    middle = (byte)(currentSize + fontSearch - ((currentSize * fontSearch + 255) >> 8));
                    right = (byte)(containerType + fontCurrent - ((containerType * fontCurrent + 255) >> 8));

                    // Three bytes per pixel are written, and no alpha.
                    messageCache[fontList + (3 * index)] = left;
                    messageCache[fontList + (3 * index) + 1] = middle;
                    messageCache[fontList + (3 * index) + 2] = right;
                    }
                }
            }
        }

    /// <summary>
    /// Source of two bytes per pixel, a value followed by its alpha, onto a destination of one byte
    /// per pixel treated as opaque. The mask has one byte per pixel at addressHandle + i.
    /// </summary>
    internal override void ShowComponent(byte[] messageCache, int fontList, int containerCount, byte[] currentAddress, int uriHandle, byte[] dataCache, int addressHandle)
        {
        byte messageString = 255;

        for (var index = 0; index < containerCount; index++)
            {
            if (dataCache[addressHandle + index] != 0)
                {
                byte left, middle, right, messageSearch, fontSearch;
                byte height, heightAlpha;

                // The value is at uriHandle + 2*i and its alpha at the next byte.
                height = currentAddress[uriHandle + (2 * index)];
                heightAlpha = currentAddress[uriHandle + (2 * index) + 1];

                // The mask scales both the value and its alpha.
                if (dataCache[addressHandle + index] < 255)
                    {
                    height = (byte)((height * dataCache[addressHandle + index] + 255) >> 8);
                    heightAlpha = (byte)((heightAlpha * dataCache[addressHandle + index] + 255) >> 8);
                    }

                // Skips only when the source alpha byte is zero.
                if (heightAlpha != 0)
                    {
                    // Premultiplies the value by its alpha, for example 200 at alpha 128 becomes
                    // 100.
                    fontSearch = (byte)((height * heightAlpha + 255) >> 8);
                    left = messageCache[fontList + index];
                    // With messageString 255 this returns the destination byte unchanged.
                    middle = (byte)((left * messageString + 255) >> 8);
                    // Screen with the destination, for example 100 and 100 give 200 - 40 = 160.
                    left = (byte)(fontSearch + middle - ((fontSearch * middle + 255) >> 8));
                    messageCache[fontList + index] = left;
                    }
                }
            }
        }

    /// <summary>
    /// Solid source packed in an int, with the value in bits 0–7 and its alpha in bits 8–15; the
    /// upper 16 bits are not read.
    /// </summary>
    internal override void ShowComponent(byte[] messageCache, int fontList, int containerCount, int currentAddress, byte[] uriHandle, int dataCache)
        {
        byte messageString = 255;

        for (var index = 0; index < containerCount; index++)
            {
            if (uriHandle[dataCache + index] != 0)
                {
                byte left, middle, right, messageSearch, fontSearch;
                byte height, heightAlpha;

                // Extracted inside the loop because the mask scaling below overwrites them for
                // each pixel.
                heightAlpha = (byte)((currentAddress >> 8) & 0xFF);
                height = (byte)(currentAddress & 0xFF);

                // A mask of 255 leaves both bytes unchanged, so the scaling is skipped.
                if (uriHandle[dataCache + index] < 255)
                    {
                    height = (byte)((height * uriHandle[dataCache + index] + 255) >> 8);
                    heightAlpha = (byte)((heightAlpha * uriHandle[dataCache + index] + 255) >> 8);
                    }

                if (heightAlpha != 0)
                    {
                    // The premultiplied value, which is then screened with the opaque destination
                    // byte.
                    fontSearch = (byte)((height * heightAlpha + 255) >> 8);
                    left = messageCache[fontList + index];
                    middle = (byte)((left * messageString + 255) >> 8);
                    left = (byte)(fontSearch + middle - ((fontSearch * middle + 255) >> 8));
                    // One byte per pixel is written back at fontList + i.
                    messageCache[fontList + index] = left;
                    }
                }
            }
        }
    }

/*
 * Blends spans of source pixels, or one packed colour, into a destination buffer in place, using
 * floating-point source-over arithmetic with a per-pixel coverage byte that scales each source
 * pixel's weight. Every method walks addressHeader pixels and skips any pixel whose coverage or
 * source alpha is zero. Where the destination stores alpha, the result alpha is the union of
 * source and destination alpha, and the colour weight is renormalised by that union. Where it does
 * not, each channel is a straight mix. The overloads differ only in pixel layout: packed ARGB
 * ints, RGBA, RGB, gray, or gray-alpha bytes.
 */
namespace MivaFen.Render.Mono
{
    internal class DialogLoader : ProcessCollection
    {
        public DialogLoader() : base() { }

        /// <summary>
        /// Blends addressHeader packed ARGB ints from lockHandle, starting at nextWrapper, into
        /// rootPath starting at captionCollection, with coverage bytes read from queryHandle
        /// starting at messageMap. Each int holds alpha in bits 24–31, red in 16–23, green in 8–15
        /// and blue in 0–7, and the same i addresses source, destination and coverage.
        /// </summary>
        internal override void CloseConnection(int[] rootPath, int captionCollection, int addressHeader,
            int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            double alphaMask;
            double Mask;
            double normalizedAlpha;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    // Multiplies source alpha by coverage, adds 255 and shifts by 8, which
                    // approximates division by 255: alpha 128 at coverage 255 gives (32640 + 255)
                    // >> 8 = 128, and coverage 0 gives 0.
                    interimAlpha = (byte)(((
                        (lockHandle[i + nextWrapper] >> 24) & 0xFF) * queryHandle[i + messageMap] + 0xFF) >> 8);

                    if (interimAlpha == 0) { continue; }

                    // Reached only when source alpha and coverage are both 255, since 254 × 255 +
                    // 255 = 65025 still shifts to 254; the source int is then copied whole, and
                    // its alpha byte is already 255.
                    if (interimAlpha == 0xFF)
                        { rootPath[i + captionCollection] = (int)lockHandle[i + nextWrapper]; }
                    else
                    {
                        interimRed = (byte)((lockHandle[i + nextWrapper] >> 16) & 0xFF);
                        interimGreen = (byte)((lockHandle[i + nextWrapper] >> 8) & 0xFF);
                        interimBlue = (byte)(lockHandle[i + nextWrapper] & 0xFF);
                        alpha = (byte)((rootPath[i + captionCollection] >> 24) & 0xFF);
                        red = (byte)((rootPath[i + captionCollection] >> 16) & 0xFF);
                        green = (byte)((rootPath[i + captionCollection] >> 8) & 0xFF);
                        blue = (byte)(rootPath[i + captionCollection] & 0xFF);
                        alphaMask = interimAlpha / 255.0;

                        // With an opaque destination, the result alpha stays 255 and alphaMask is
                        // used as is. Otherwise the result alpha is a + b − ab in the 0–1 range,
                        // and alphaMask is divided by it so colours are weighted relative to the
                        // combined alpha. The division never sees zero, because the combined value
                        // is at least alphaMask, which is above zero here.
                        if (alpha != 0xFF)
                        {
                            normalizedAlpha = alpha / 255.0;
                            normalizedAlpha = normalizedAlpha + alphaMask - normalizedAlpha * alphaMask;
                            alpha = (byte)(normalizedAlpha * 255.0);
                            // Example: destination alpha 0 gives a combined alpha equal to
                            // alphaMask, so alphaMask becomes 1 and the source colour replaces the
                            // destination colour. Source and destination alpha of 128 each give
                            // 0.502 + 0.502 − 0.252 = 0.752, stored as 191 after truncation, with
                            // a colour weight of about 0.67.
                            alphaMask /= normalizedAlpha;
                        }

                        Mask = 1.0 - alphaMask;
                        // Each channel is a linear mix of destination and source, and the byte
                        // cast truncates rather than rounds.
                        blue = (byte)(blue * Mask + interimBlue * alphaMask);
                        green = (byte)(green * Mask + interimGreen * alphaMask);
                        red = (byte)(red * Mask + interimRed * alphaMask);
                        // Repacks the channels in ARGB order; an alpha of 128 or more lands in the
                        // sign bit, and the int keeps the same bit pattern.
                        rootPath[i + captionCollection] = (int)((alpha << 24) + (red << 16) + (green << 8) + blue);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the span overload, but lockHandle is one packed ARGB colour used for every
        /// pixel, and coverage comes from nextWrapper starting at queryHandle.
        /// </summary>
        internal override void CloseConnection(int[] rootPath, int captionCollection, int addressHeader,
            int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            interimRed = (byte)((lockHandle >> 16) & 0xFF);
            interimGreen = (byte)((lockHandle >> 8) & 0xFF);
            interimBlue = (byte)(lockHandle & 0xFF);
            double alphaMask;
            double Mask;
            double normalizedAlpha;
            // The colour's channels are split out once before the loop, since only coverage
            // changes between pixels.
            byte sourceAlpha = (byte)((lockHandle >> 24) & 0xFF);

            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    interimAlpha = (byte)(((
                        sourceAlpha) * nextWrapper[i + queryHandle] + 0xFF) >> 8);

                    if (interimAlpha == 0) { continue; }

                    // As in the span overload, this needs colour alpha 255 and coverage 255, and
                    // it writes the colour int unchanged.
                    if (interimAlpha == 0xFF)
                        { rootPath[i + captionCollection] = (int)lockHandle; }
                    else
                    {
                        alpha = (byte)((rootPath[i + captionCollection] >> 24) & 0xFF);
                        red = (byte)((rootPath[i + captionCollection] >> 16) & 0xFF);
                        green = (byte)((rootPath[i + captionCollection] >> 8) & 0xFF);
                        blue = (byte)(rootPath[i + captionCollection] & 0xFF);
                        alphaMask = interimAlpha / 255.0;

                        if (alpha != 0xFF)
                        {
                            normalizedAlpha = alpha / 255.0;
                            normalizedAlpha = normalizedAlpha + alphaMask - normalizedAlpha * alphaMask;
                            alpha = (byte)(normalizedAlpha * 255.0);
                            alphaMask /= normalizedAlpha;
                        }

                        Mask = 1.0 - alphaMask;
                        blue = (byte)(blue * Mask + interimBlue * alphaMask);
                        green = (byte)(green * Mask + interimGreen * alphaMask);
                        red = (byte)(red * Mask + interimRed * alphaMask);
                        rootPath[i + captionCollection] = (int)((alpha << 24) + (red << 16) + (green << 8) + blue);
                    }
                }
            }
        }

        /// <summary>
        /// Blends RGBA byte pixels, four bytes each in red, green, blue, alpha order.
        /// captionCollection and nextWrapper are added after multiplying i by 4, so they are byte
        /// indexes, while messageMap indexes coverage one byte per pixel.
        /// </summary>
        internal override void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader,
            byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            double alphaMask;
            double Mask;
            double normalizedAlpha;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    // Coverage and source alpha are tested separately so that neither zero reaches
                    // the weight below, which keeps alphaMask above zero for the later division.
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    interimAlpha = lockHandle[i * 4 + 3 + nextWrapper];

                    if (interimAlpha == 0) { continue; }

                    interimRed = lockHandle[i * 4 + nextWrapper];
                    interimGreen = lockHandle[i * 4 + 1 + nextWrapper];
                    interimBlue = lockHandle[i * 4 + 2 + nextWrapper];
                    red = rootPath[i * 4 + captionCollection];
                    green = rootPath[i * 4 + 1 + captionCollection];
                    blue = rootPath[i * 4 + 2 + captionCollection];
                    alpha = rootPath[i * 4 + 3 + captionCollection];
                    // The weight is coverage × source alpha / 65025 in double precision, with no
                    // full-weight shortcut: coverage 255 with alpha 128 gives 32640 / 65025 ≈
                    // 0.502, and 255 with 255 gives exactly 1.
                    alphaMask = queryHandle[i + messageMap] * interimAlpha / 255.0 / 255.0;

                    if (alpha != 0xFF)
                    {
                        normalizedAlpha = alpha / 255.0;
                        normalizedAlpha = normalizedAlpha + alphaMask - normalizedAlpha * alphaMask;
                        alpha = (byte)(normalizedAlpha * 255.0);
                        alphaMask /= normalizedAlpha;
                    }

                    Mask = 1.0 - alphaMask;
                    blue = (byte)(blue * Mask + interimBlue * alphaMask);
                    green = (byte)(green * Mask + interimGreen * alphaMask);
                    red = (byte)(red * Mask + interimRed * alphaMask);
                    rootPath[i * 4 + captionCollection] = red;
                    rootPath[i * 4 + 1 + captionCollection] = green;
                    rootPath[i * 4 + 2 + captionCollection] = blue;
                    rootPath[i * 4 + 3 + captionCollection] = alpha;
                }
            }
        }

        /// <summary>
        /// Solid-colour version of the RGBA byte blend: lockHandle is a packed ARGB colour whose
        /// channels are written back in red, green, blue, alpha byte order.
        /// </summary>
        internal override void CloseConnection(byte[] rootPath, int captionCollection, int addressHeader,
            int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            byte interimAlpha;
            byte interimRed = (byte)((lockHandle >> 16) & 0xFF);
            byte interimGreen = (byte)((lockHandle >> 8) & 0xFF);
            byte interimBlue = (byte)(lockHandle & 0xFF);
            double alphaMask;
            double Mask;
            double normalizedAlpha;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (nextWrapper[i + queryHandle] == 0) { continue; }

                    // Colour alpha is re-read on every pixel because interimAlpha is overwritten
                    // with the coverage-scaled value just below.
                    interimAlpha = (byte)((lockHandle >> 24) & 0xFF);

                    if (interimAlpha == 0) { continue; }

                    // Colour alpha 255 at coverage 128 gives (32640 + 255) >> 8 = 128.
                    interimAlpha = (byte)((interimAlpha * nextWrapper[i + queryHandle] + 0xFF) >> 8);

                    // Reached only when colour alpha and coverage are both 255, so the alpha byte
                    // written is 255.
                    if (interimAlpha == 0xFF)
                    {
                        rootPath[i * 4 + captionCollection] = interimRed;
                        rootPath[i * 4 + 1 + captionCollection] = interimGreen;
                        rootPath[i * 4 + 2 + captionCollection] = interimBlue;
                        rootPath[i * 4 + 3 + captionCollection] = interimAlpha;
                    }
                    else
                    {
                        red = rootPath[i * 4 + captionCollection];
                        green = rootPath[i * 4 + 1 + captionCollection];
                        blue = rootPath[i * 4 + 2 + captionCollection];
                        alpha = rootPath[i * 4 + 3 + captionCollection];
                        alphaMask = interimAlpha / 255.0;

                        if (alpha != 0xFF)
                        {
                            normalizedAlpha = alpha / 255.0;
                            normalizedAlpha = normalizedAlpha + alphaMask - normalizedAlpha * alphaMask;
                            alpha = (byte)(normalizedAlpha * 255.0);
                            alphaMask /= normalizedAlpha;
                        }

                        Mask = 1.0 - alphaMask;
                        blue = (byte)(blue * Mask + interimBlue * alphaMask);
                        green = (byte)(green * Mask + interimGreen * alphaMask);
                        red = (byte)(red * Mask + interimRed * alphaMask);
                        rootPath[i * 4 + captionCollection] = red;
                        rootPath[i * 4 + 1 + captionCollection] = green;
                        rootPath[i * 4 + 2 + captionCollection] = blue;
                        rootPath[i * 4 + 3 + captionCollection] = alpha;
                    }
                }
            }
        }

        /// <summary>
        /// Blends gray-alpha byte pairs from lockHandle into a one-byte-per-pixel gray buffer. The
        /// destination stores no alpha, so each pixel is a straight mix weighted by coverage ×
        /// source alpha / 65025. The destination is indexed at i + captionCollection, and the
        /// source at i × 2 + nextWrapper.
        /// </summary>
        internal override void FindBuilder(byte[] rootPath, int captionCollection, int addressHeader,
            byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte black;
            byte alpha;
            byte interimBlack;
            double alphaMask;
            double Mask;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    alpha = lockHandle[i * 2 + 1 + nextWrapper];

                    if (alpha == 0) { continue; }

                    interimBlack = (byte)(lockHandle[i * 2 + nextWrapper]);
                    black = rootPath[i + captionCollection];
                    // Example: coverage 255 and source alpha 51 give a weight of 0.2, so the new
                    // gray is about 0.8 × old gray + 0.2 × source gray, truncated.
                    alphaMask = queryHandle[i + messageMap] * alpha / 255.0 / 255.0;
                    Mask = 1.0 - alphaMask;
                    black = (byte)(black * Mask + interimBlack * alphaMask);
                    rootPath[i + captionCollection] = black;
                }
            }
        }

        /// <summary>
        /// Solid-colour gray blend into one-byte pixels. Bits 8–15 of lockHandle, held in
        /// interimBlack, are the weight, and bits 0–7, held in alpha, are the gray value mixed in.
        /// </summary>
        internal override void FindBuilder(byte[] rootPath, int captionCollection, int addressHeader,
            int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte black;
            byte interimBlack;
            interimBlack = (byte)((lockHandle >> 8) & 0xFF);
            byte alpha = (byte)(lockHandle & 0xFF);
            double alphaMask;
            double Mask;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (nextWrapper[i + queryHandle] == 0) { continue; }

                    // A zero in bits 8–15 would leave every pixel unchanged, so such pixels are
                    // skipped.
                    if (interimBlack == 0) { continue; }

                    black = rootPath[i + captionCollection];
                    alphaMask = nextWrapper[i + queryHandle] * interimBlack / 255.0 / 255.0;
                    Mask = 1.0 - alphaMask;
                    // The low colour byte is blended in, weighted by coverage × the bits 8–15 byte
                    // / 65025.
                    black = (byte)(black * Mask + alpha * alphaMask);
                    rootPath[i + captionCollection] = black;
                }
            }
        }

        /// <summary>
        /// Blends gray-alpha byte pairs into a gray-alpha destination, with both using two bytes
        /// per pixel, gray first. Alpha union and weight renormalisation match the ARGB overloads,
        /// so a transparent destination pixel takes the source gray outright.
        /// </summary>
        internal override void FindCommand(byte[] rootPath, int captionCollection, int addressHeader,
            byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte black;
            byte alpha;
            byte interimAlpha;
            byte interimBlack;
            double alphaMask;
            double Mask;
            double normalizedAlpha;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    interimAlpha = lockHandle[i * 2 + 1 + nextWrapper];

                    if (interimAlpha == 0) { continue; }

                    interimBlack = lockHandle[i * 2 + nextWrapper];

                    // Destination offsets, like source offsets, are byte indexes added after
                    // multiplying i by 2.
                    black = rootPath[i * 2 + captionCollection];
                    alpha = rootPath[i * 2 + 1 + captionCollection];
                    alphaMask = queryHandle[i + messageMap] * interimAlpha / 255.0 / 255.0;

                    if (alpha != 0xFF)
                    {
                        normalizedAlpha = alpha / 255.0;
                        normalizedAlpha = normalizedAlpha + alphaMask - normalizedAlpha * alphaMask;
                        alpha = (byte)(normalizedAlpha * 255.0);
                        alphaMask /= normalizedAlpha;
                    }

                    Mask = 1.0 - alphaMask;
                    black = (byte)(black * Mask + interimBlack * alphaMask);
                    rootPath[i * 2 + captionCollection] = black;
                    rootPath[i * 2 + 1 + captionCollection] = alpha;
                }
            }
        }

        /// <summary>
        /// Solid-colour version for gray-alpha destinations. As in the one-byte overload, bits 8–15
        /// of lockHandle (interimBlack) are the weight, and bits 0–7 (interimAlpha) are the gray
        /// value.
        /// </summary>
        internal override void FindCommand(byte[] rootPath, int captionCollection, int addressHeader,
            int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte black;
            byte alpha;
            byte interimBlack;
            interimBlack = (byte)((lockHandle >> 8) & 0xFF);
            byte interimAlpha = (byte)((lockHandle & 0xFF));
            double alphaMask;
            double Mask;
            double normalizedAlpha;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (nextWrapper[i + queryHandle] == 0) { continue; }

                    if (interimBlack == 0) { continue; }

                    black = rootPath[i * 2 + captionCollection];
                    alpha = rootPath[i * 2 + 1 + captionCollection];
                    alphaMask = nextWrapper[i + queryHandle] * interimBlack / 255.0 / 255.0;

                    if (alpha != 0xFF)
                    {
                        normalizedAlpha = alpha / 255.0;
                        normalizedAlpha = normalizedAlpha + alphaMask - normalizedAlpha * alphaMask;
                        alpha = (byte)(normalizedAlpha * 255.0);
                        alphaMask /= normalizedAlpha;
                    }

                    Mask = 1.0 - alphaMask;
                    // interimAlpha holds the low colour byte, and here it is the gray value mixed
                    // into the destination.
                    black = (byte)(black * Mask + interimAlpha * alphaMask);
                    rootPath[i * 2 + captionCollection] = black;
                    rootPath[i * 2 + 1 + captionCollection] = alpha;
                }
            }
        }

        /// <summary>
        /// Blends RGBA source bytes into a three-byte RGB destination: the source advances four
        /// bytes per pixel and the destination three. There is no destination alpha, so each
        /// channel is a straight mix weighted by coverage × source alpha / 65025.
        /// </summary>
        internal override void ProcessDrive(byte[] rootPath, int captionCollection,
            int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte red;
            byte green;
            byte blue;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            double alphaMask;
            double Mask;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    interimAlpha = lockHandle[i * 4 + 3 + nextWrapper];

                    if (interimAlpha == 0) { continue; }

                    interimRed = lockHandle[i * 4 + nextWrapper];
                    interimGreen = lockHandle[i * 4 + 1 + nextWrapper];
                    interimBlue = lockHandle[i * 4 + 2 + nextWrapper];
                    red = rootPath[i * 3 + captionCollection];
                    green = rootPath[i * 3 + 1 + captionCollection];
                    blue = rootPath[i * 3 + 2 + captionCollection];
                    alphaMask = queryHandle[i + messageMap] * interimAlpha / 255.0 / 255.0;
                    Mask = 1.0 - alphaMask;
                    blue = (byte)(blue * Mask + interimBlue * alphaMask);
                    green = (byte)(green * Mask + interimGreen * alphaMask);
                    red = (byte)(red * Mask + interimRed * alphaMask);
                    rootPath[i * 3 + captionCollection] = red;
                    rootPath[i * 3 + 1 + captionCollection] = green;
                    rootPath[i * 3 + 2 + captionCollection] = blue;
                }
            }
        }

        /// <summary>
        /// Solid-colour version for RGB destinations: the ARGB colour is unpacked once before the
        /// loop.
        /// </summary>
        internal override void ProcessDrive(byte[] rootPath, int captionCollection,
            int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte red;
            byte green;
            byte blue;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            interimAlpha = (byte)((lockHandle >> 24) & 0xFF);
            interimRed = (byte)((lockHandle >> 16) & 0xFF);
            interimGreen = (byte)((lockHandle >> 8) & 0xFF);
            interimBlue = (byte)(lockHandle & 0xFF);
            double alphaMask;
            double Mask;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (nextWrapper[i + queryHandle] == 0) { continue; }

                    // A colour alpha of 0 makes every pixel skip here, though the loop still runs
                    // addressHeader times.
                    if (interimAlpha == 0) { continue; }

                    red = rootPath[i * 3 + captionCollection];
                    green = rootPath[i * 3 + 1 + captionCollection];
                    blue = rootPath[i * 3 + 2 + captionCollection];
                    alphaMask = nextWrapper[i + queryHandle] * interimAlpha / 255.0 / 255.0;
                    Mask = 1.0 - alphaMask;
                    blue = (byte)(blue * Mask + interimBlue * alphaMask);
                    green = (byte)(green * Mask + interimGreen * alphaMask);
                    red = (byte)(red * Mask + interimRed * alphaMask);
                    rootPath[i * 3 + captionCollection] = red;
                    rootPath[i * 3 + 1 + captionCollection] = green;
                    rootPath[i * 3 + 2 + captionCollection] = blue;
                }
            }
        }

    }
}

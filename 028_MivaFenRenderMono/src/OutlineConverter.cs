/*
 * Blends spans of source pixels, or one packed colour, into destination buffers with integer
 * arithmetic. Each channel comes from one of two expressions, chosen by comparing source ×
 * destination alpha plus destination × source alpha against the product of the two alphas; this is
 * the branch structure of the colour-burn blend. Coverage bytes scale the source alpha first, and
 * pixels left at zero alpha are skipped. Destinations with alpha receive the union of both alphas;
 * destinations without alpha are treated as opaque by fixing destination alpha at 255. The
 * overloads cover packed ARGB ints, RGBA, RGB, gray and gray-alpha bytes.
 */
namespace MivaFen.Render.Mono
{
    internal class OutlineConverter : ProcessCollection
    {
        public OutlineConverter() : base() { }

        /// <summary>
        /// Blends packed ARGB ints from lockHandle at nextWrapper into rootPath at
        /// captionCollection, reading coverage bytes from queryHandle at messageMap.
        /// </summary>
        internal override void CloseConnection(int[] rootPath, int captionCollection,
            int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    interimAlpha = (byte)((lockHandle[i + nextWrapper] >> 24) & 0xFF);
                    interimRed = (byte)((lockHandle[i + nextWrapper] >> 16) & 0xFF);
                    interimGreen = (byte)((lockHandle[i + nextWrapper] >> 8) & 0xFF);
                    interimBlue = (byte)(lockHandle[i + nextWrapper] & 0xFF);

                    // Coverage below 255 scales source alpha with add-255-then-shift rounding:
                    // alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100. Full coverage
                    // keeps the alpha as read.
                    if (queryHandle[i + messageMap] < 0xFF)
                        { interimAlpha = (byte)(((interimAlpha) * queryHandle[i + messageMap] + 0xFF) >> 8); }

                    // A zero alpha after scaling leaves the destination pixel untouched.
                    if (interimAlpha == 0) { continue; }

                    red = (byte)((rootPath[i + captionCollection] >> 16) & 0xFF);
                    green = (byte)((rootPath[i + captionCollection] >> 8) & 0xFF);
                    blue = (byte)(rootPath[i + captionCollection] & 0xFF);
                    alpha = (byte)((rootPath[i + captionCollection] >> 24) & 0xFF);
                    // The products below are on a 255 × 255 scale: the complements weight the part
                    // of each colour not covered by the other alpha, and attachedAlpha is the
                    // overlap of the two alphas.
                    byte maskAlpha = (byte)(0xFF - alpha);
                    byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                    int attachedMaskRed = red * interimAlpha;
                    int attachedMaskGreen = green * interimAlpha;
                    int attachedMaskBlue = blue * interimAlpha;
                    int attachedRed = interimRed * alpha;
                    int attachedGreen = interimGreen * alpha;
                    int attachedBlue = interimBlue * alpha;
                    int attachedAlpha = interimAlpha * alpha;
                    // The first branch applies when source × destination alpha + destination ×
                    // source alpha is at most the overlap, and keeps only the two non-overlapping
                    // parts. Otherwise it adds source alpha × excess / source channel, and the
                    // 0xffff clamp keeps the shifted value within a byte; the interimRed == 0 test
                    // keeps that division away from zero. Example with both alphas 255, source 200
                    // and destination 100: 76500 > 65025, so 255 × 11475 / 200 = 14630, plus 255
                    // gives 14885, and >> 8 gives 58. Source 50 over 100 takes the first branch
                    // and gives 0.
                    red = (byte)(((interimRed == 0 || attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimRed * maskAlpha + red * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimRed +
                        interimRed * maskAlpha + red * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                    // Green and blue use the same formula on their own channels.
                    green = (byte)(((interimGreen == 0 || attachedGreen + attachedMaskGreen <= attachedAlpha) ?
                        (interimGreen * maskAlpha + green * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedGreen + attachedMaskGreen - attachedAlpha) / interimGreen +
                        interimGreen * maskAlpha + green * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                    blue = (byte)(((interimBlue == 0 || attachedBlue + attachedMaskBlue <= attachedAlpha) ?
                        (interimBlue * maskAlpha + blue * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedBlue + attachedMaskBlue - attachedAlpha) / interimBlue +
                        interimBlue * maskAlpha + blue * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                    // Result alpha is the union with the same rounding: 128 over 128 gives 128 +
                    // 128 − ((16384 + 255) >> 8) = 192. If either alpha is 255, the result is 255,
                    // and it is never below the old destination alpha.
                    alpha = (byte)(interimAlpha + alpha - ((interimAlpha * alpha + 0xFF) >> 8));

                    rootPath[i + captionCollection] = (int)((alpha << 24) + (red << 16) + (green << 8) + blue);
                }
            }
        }

        /// <summary>
        /// Solid-colour version of the ARGB blend: lockHandle is one packed colour, and coverage
        /// bytes come from nextWrapper starting at queryHandle.
        /// </summary>
        internal override void CloseConnection(int[] rootPath, int captionCollection,
            int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            byte interimAlpha;
            byte interimRed = (byte)((lockHandle >> 16) & 0xFF);
            byte interimGreen = (byte)((lockHandle >> 8) & 0xFF);
            byte interimBlue = (byte)(lockHandle & 0xFF);
            for (int i = 0; i < addressHeader; i++)
            {
                if (nextWrapper[i + queryHandle] == 0) { continue; }

                // Alpha is re-read on every pixel because the coverage scaling just below
                // overwrites interimAlpha.
                interimAlpha = (byte)((lockHandle >> 24) & 0xFF);

                if (nextWrapper[i + queryHandle] < 0xFF)
                    { interimAlpha = (byte)(((interimAlpha) * nextWrapper[i + queryHandle] + 0xFF) >> 8); }

                if (interimAlpha == 0) { continue; }

                red = (byte)((rootPath[i + captionCollection] >> 16) & 0xFF);
                green = (byte)((rootPath[i + captionCollection] >> 8) & 0xFF);
                blue = (byte)(rootPath[i + captionCollection] & 0xFF);
                alpha = (byte)((rootPath[i + captionCollection] >> 24) & 0xFF);
                byte maskAlpha = (byte)(0xFF - alpha);
                byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                int attachedMaskRed = red * interimAlpha;
                int attachedMaskGreen = green * interimAlpha;
                int attachedMaskBlue = blue * interimAlpha;
                int attachedRed = interimRed * alpha;
                int attachedGreen = interimGreen * alpha;
                int attachedBlue = interimBlue * alpha;
                int attachedAlpha = interimAlpha * alpha;
                red = (byte)(((interimRed == 0 || attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimRed * maskAlpha + red * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimRed +
                        interimRed * maskAlpha + red * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                green = (byte)(((interimGreen == 0 || attachedGreen + attachedMaskGreen <= attachedAlpha) ?
                        (interimGreen * maskAlpha + green * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedGreen + attachedMaskGreen - attachedAlpha) / interimGreen +
                        interimGreen * maskAlpha + green * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                blue = (byte)(((interimBlue == 0 || attachedBlue + attachedMaskBlue <= attachedAlpha) ?
                        (interimBlue * maskAlpha + blue * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedBlue + attachedMaskBlue - attachedAlpha) / interimBlue +
                        interimBlue * maskAlpha + blue * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                alpha = (byte)(interimAlpha + alpha - ((interimAlpha * alpha + 0xFF) >> 8));

                rootPath[i + captionCollection] = (int)((alpha << 24) + (red << 16) + (green << 8) + blue);
            }
        }

        /// <summary>
        /// RGBA byte version of the ARGB span blend, four bytes per pixel in red, green, blue,
        /// alpha order. Buffer offsets are byte indexes added after multiplying i by 4, while
        /// coverage is indexed one byte per pixel.
        /// </summary>
        internal override void CloseConnection(byte[] rootPath, int captionCollection,
            int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    interimRed = lockHandle[i * 4 + nextWrapper];
                    interimGreen = lockHandle[i * 4 + 1 + nextWrapper];
                    interimBlue = lockHandle[i * 4 + 2 + nextWrapper];
                    interimAlpha = lockHandle[i * 4 + 3 + nextWrapper];

                    if (queryHandle[i + messageMap] < 0xFF)
                        { interimAlpha = (byte)(((interimAlpha) * queryHandle[i + messageMap] + 0xFF) >> 8); }

                    if (interimAlpha == 0) { continue; }

                    red = rootPath[i * 4 + captionCollection];
                    green = rootPath[i * 4 + 1 + captionCollection];
                    blue = rootPath[i * 4 + 2 + captionCollection];
                    alpha = rootPath[i * 4 + 3 + captionCollection];
                    byte maskAlpha = (byte)(0xFF - alpha);
                    byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                    int attachedMaskRed = red * interimAlpha;
                    int attachedMaskGreen = green * interimAlpha;
                    int attachedMaskBlue = blue * interimAlpha;
                    int attachedRed = interimRed * alpha;
                    int attachedGreen = interimGreen * alpha;
                    int attachedBlue = interimBlue * alpha;
                    int attachedAlpha = interimAlpha * alpha;
                    red = (byte)(((interimRed == 0 || attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimRed * maskAlpha + red * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimRed +
                        interimRed * maskAlpha + red * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                    green = (byte)(((interimGreen == 0 || attachedGreen + attachedMaskGreen <= attachedAlpha) ?
                        (interimGreen * maskAlpha + green * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedGreen + attachedMaskGreen - attachedAlpha) / interimGreen +
                        interimGreen * maskAlpha + green * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                    blue = (byte)(((interimBlue == 0 || attachedBlue + attachedMaskBlue <= attachedAlpha) ?
                        (interimBlue * maskAlpha + blue * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedBlue + attachedMaskBlue - attachedAlpha) / interimBlue +
                        interimBlue * maskAlpha + blue * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                    alpha = (byte)(interimAlpha + alpha - ((interimAlpha * alpha + 0xFF) >> 8));

                    rootPath[i * 4 + captionCollection] = red;
                    rootPath[i * 4 + 1 + captionCollection] = green;
                    rootPath[i * 4 + 2 + captionCollection] = blue;
                    rootPath[i * 4 + 3 + captionCollection] = alpha;
                }
            }
        }

        /// <summary>
        /// Solid-colour RGBA byte version: the packed ARGB colour is written back in red, green,
        /// blue, alpha byte order.
        /// </summary>
        internal override void CloseConnection(byte[] rootPath, int captionCollection,
            int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            byte interimAlpha;
            byte interimRed = (byte)((lockHandle >> 16) & 0xFF);
            byte interimGreen = (byte)((lockHandle >> 8) & 0xFF);
            byte interimBlue = (byte)(lockHandle & 0xFF);
            for (int i = 0; i < addressHeader; i++)
            {
                if (nextWrapper[i + queryHandle] == 0) { continue; }

                interimAlpha = (byte)((lockHandle >> 24) & 0xFF);

                if (nextWrapper[i + queryHandle] < 0xFF)
                    { interimAlpha = (byte)(((interimAlpha) * nextWrapper[i + queryHandle] + 0xFF) >> 8); }

                if (interimAlpha == 0) { continue; }

                red = rootPath[i * 4 + captionCollection];
                green = rootPath[i * 4 + 1 + captionCollection];
                blue = rootPath[i * 4 + 2 + captionCollection];
                alpha = rootPath[i * 4 + 3 + captionCollection];
                byte maskAlpha = (byte)(0xFF - alpha);
                byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                int attachedMaskRed = red * interimAlpha;
                int attachedMaskGreen = green * interimAlpha;
                int attachedMaskBlue = blue * interimAlpha;
                int attachedRed = interimRed * alpha;
                int attachedGreen = interimGreen * alpha;
                int attachedBlue = interimBlue * alpha;
                int attachedAlpha = interimAlpha * alpha;
                red = (byte)(((interimRed == 0 || attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimRed * maskAlpha + red * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimRed +
                        interimRed * maskAlpha + red * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                green = (byte)(((interimGreen == 0 || attachedGreen + attachedMaskGreen <= attachedAlpha) ?
                        (interimGreen * maskAlpha + green * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedGreen + attachedMaskGreen - attachedAlpha) / interimGreen +
                        interimGreen * maskAlpha + green * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                blue = (byte)(((interimBlue == 0 || attachedBlue + attachedMaskBlue <= attachedAlpha) ?
                        (interimBlue * maskAlpha + blue * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedBlue + attachedMaskBlue - attachedAlpha) / interimBlue +
                        interimBlue * maskAlpha + blue * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                alpha = (byte)(interimAlpha + alpha - ((interimAlpha * alpha + 0xFF) >> 8));

                rootPath[i * 4 + captionCollection] = red;
                rootPath[i * 4 + 1 + captionCollection] = green;
                rootPath[i * 4 + 2 + captionCollection] = blue;
                rootPath[i * 4 + 3 + captionCollection] = alpha;
            }
        }

        /// <summary>
        /// Blends RGBA source bytes into a three-byte RGB destination. The destination is treated
        /// as fully opaque, and no alpha is written.
        /// </summary>
        internal override void ProcessDrive(byte[] rootPath, int captionCollection,
            int addressHeader, byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            // With alpha fixed at 255, maskAlpha is 0, so the source's uncovered term vanishes,
            // and attachedAlpha becomes source alpha × 255.
            byte alpha = 0xFF;
            byte red;
            byte green;
            byte blue;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    interimRed = lockHandle[i * 4 + nextWrapper];
                    interimGreen = lockHandle[i * 4 + 1 + nextWrapper];
                    interimBlue = lockHandle[i * 4 + 2 + nextWrapper];
                    interimAlpha = lockHandle[i * 4 + 3 + nextWrapper];

                    if (queryHandle[i + messageMap] < 0xFF)
                        { interimAlpha = (byte)(((interimAlpha) * queryHandle[i + messageMap] + 0xFF) >> 8); }

                    if (interimAlpha == 0) { continue; }

                    red = rootPath[i * 3 + captionCollection];
                    green = rootPath[i * 3 + 1 + captionCollection];
                    blue = rootPath[i * 3 + 2 + captionCollection];
                    byte maskAlpha = (byte)(0xFF - alpha);
                    byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                    int attachedMaskRed = red * interimAlpha;
                    int attachedMaskGreen = green * interimAlpha;
                    int attachedMaskBlue = blue * interimAlpha;
                    int attachedRed = interimRed * alpha;
                    int attachedGreen = interimGreen * alpha;
                    int attachedBlue = interimBlue * alpha;
                    int attachedAlpha = interimAlpha * alpha;
                    // No zero test on the source channel is needed: with destination alpha 255, a
                    // source channel of 0 reduces the condition to destination × source alpha ≤
                    // 255 × source alpha, which always holds, so the division never sees 0.
                    // Example: source 0 at alpha 128 over 100 gives 100 × 127 = 12700, and >> 8
                    // gives 49.
                    red = (byte)(((attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimRed * maskAlpha + red * maskInterimAlpha) :
                    (interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimRed +
                        interimRed * maskAlpha + red * maskInterimAlpha + 0xFF)) >> 8);
                    green = (byte)(((attachedGreen + attachedMaskGreen <= attachedAlpha) ?
                        (interimGreen * maskAlpha + green * maskInterimAlpha) :
                    (interimAlpha * (attachedGreen + attachedMaskGreen - attachedAlpha) / interimGreen +
                        interimGreen * maskAlpha + green * maskInterimAlpha + 0xFF)) >> 8);
                    blue = (byte)(((attachedBlue + attachedMaskBlue <= attachedAlpha) ?
                        (interimBlue * maskAlpha + blue * maskInterimAlpha) :
                    (interimAlpha * (attachedBlue + attachedMaskBlue - attachedAlpha) / interimBlue +
                        interimBlue * maskAlpha + blue * maskInterimAlpha + 0xFF)) >> 8);

                    rootPath[i * 3 + captionCollection] = red;
                    rootPath[i * 3 + 1 + captionCollection] = green;
                    rootPath[i * 3 + 2 + captionCollection] = blue;
                }
            }
        }

        /// <summary>
        /// Solid-colour RGB version. Unlike the span overload, coverage below 255 scales the
        /// colour's red, green and blue as well as its alpha.
        /// </summary>
        internal override void ProcessDrive(byte[] rootPath, int captionCollection,
            int addressHeader, int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte alpha = 0xFF;
            byte red;
            byte green;
            byte blue;
            byte interimAlpha;
            byte interimRed;
            byte interimGreen;
            byte interimBlue;
            for (int i = 0; i < addressHeader; i++)
            {
                if (nextWrapper[i + queryHandle] == 0) { continue; }
                interimAlpha = (byte)((lockHandle >> 24) & 0xFF);
                interimRed = (byte)((lockHandle >> 16) & 0xFF);
                interimGreen = (byte)((lockHandle >> 8) & 0xFF);
                interimBlue = (byte)(lockHandle & 0xFF);

                // Example: red 200 at coverage 128 becomes (25600 + 255) >> 8 = 100. A channel
                // scaled to 0 still takes the first branch below, since destination alpha is 255.
                if (nextWrapper[i + queryHandle] < 0xFF)
                {
                    interimRed = (byte)(((interimRed) * nextWrapper[i + queryHandle] + 0xFF) >> 8);
                    interimGreen = (byte)(((interimGreen) * nextWrapper[i + queryHandle] + 0xFF) >> 8);
                    interimBlue = (byte)(((interimBlue) * nextWrapper[i + queryHandle] + 0xFF) >> 8);
                    interimAlpha = (byte)(((interimAlpha) * nextWrapper[i + queryHandle] + 0xFF) >> 8);
                }

                if (interimAlpha == 0) { continue; }

                red = rootPath[i * 3 + captionCollection];
                green = rootPath[i * 3 + 1 + captionCollection];
                blue = rootPath[i * 3 + 2 + captionCollection];
                byte maskAlpha = (byte)(0xFF - alpha);
                byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                int attachedMaskRed = red * interimAlpha;
                int attachedMaskGreen = green * interimAlpha;
                int attachedMaskBlue = blue * interimAlpha;
                int attachedRed = interimRed * alpha;
                int attachedGreen = interimGreen * alpha;
                int attachedBlue = interimBlue * alpha;
                int attachedAlpha = interimAlpha * alpha;
                red = (byte)(((attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimRed * maskAlpha + red * maskInterimAlpha) :
                    (interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimRed +
                        interimRed * maskAlpha + red * maskInterimAlpha + 0xFF)) >> 8);
                green = (byte)(((attachedGreen + attachedMaskGreen <= attachedAlpha) ?
                        (interimGreen * maskAlpha + green * maskInterimAlpha) :
                    (interimAlpha * (attachedGreen + attachedMaskGreen - attachedAlpha) / interimGreen +
                        interimGreen * maskAlpha + green * maskInterimAlpha + 0xFF)) >> 8);
                blue = (byte)(((attachedBlue + attachedMaskBlue <= attachedAlpha) ?
                        (interimBlue * maskAlpha + blue * maskInterimAlpha) :
                    (interimAlpha * (attachedBlue + attachedMaskBlue - attachedAlpha) / interimBlue +
                        interimBlue * maskAlpha + blue * maskInterimAlpha + 0xFF)) >> 8);

                rootPath[i * 3 + captionCollection] = red;
                rootPath[i * 3 + 1 + captionCollection] = green;
                rootPath[i * 3 + 2 + captionCollection] = blue;
            }
        }

        /// <summary>
        /// Blends gray-alpha source pairs into a one-byte gray destination treated as opaque, using
        /// the two-branch formula with destination alpha fixed at 255.
        /// </summary>
        internal override void FindBuilder(byte[] rootPath, int captionCollection, int addressHeader,
            byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte alpha = 0xFF;
            byte black;
            byte interimAlpha;
            byte interimBlack;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    // Source pairs are gray then alpha at i × 2 + nextWrapper; destination gray
                    // sits at i + captionCollection.
                    interimBlack = lockHandle[i * 2 + nextWrapper];
                    interimAlpha = lockHandle[i * 2 + 1 + nextWrapper];

                    if (queryHandle[i + messageMap] < 0xFF)
                        { interimAlpha = (byte)(((interimAlpha) * queryHandle[i + messageMap] + 0xFF) >> 8); }

                    if (interimAlpha == 0) { continue; }

                    black = rootPath[i + captionCollection];
                    byte maskAlpha = (byte)(0xFF - alpha);
                    byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                    int attachedMaskRed = black * interimAlpha;
                    int attachedRed = interimBlack * alpha;
                    int attachedAlpha = interimAlpha * alpha;
                    // As in the RGB overloads, a source gray of 0 always takes the first branch,
                    // so the division never sees 0; for example, source gray 0 at alpha 255 writes
                    // 0.
                    black = (byte)(((attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimBlack * maskAlpha + black * maskInterimAlpha) :
                    (interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimBlack +
                        interimBlack * maskAlpha + black * maskInterimAlpha + 0xFF)) >> 8);

                    rootPath[i + captionCollection] = black;
                }
            }
        }

        /// <summary>
        /// Solid-colour version into one-byte gray: the low byte of lockHandle is the gray value,
        /// and bits 8–15 are its alpha, scaled by each pixel's coverage.
        /// </summary>
        internal override void FindBuilder(byte[] rootPath, int captionCollection, int addressHeader,
            int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            byte alpha = 0xFF;
            byte black;
            byte interimBlack = (byte)(lockHandle & 0xFF);
            byte interimAlpha;
            for (int i = 0; i < addressHeader; i++)
            {
                if (nextWrapper[i + queryHandle] == 0) { continue; }

                interimAlpha = (byte)((lockHandle >> 8) & 0xFF);

                if (nextWrapper[i + queryHandle] < 0xFF)
                    { interimAlpha = (byte)(((interimAlpha) * nextWrapper[i + queryHandle] + 0xFF) >> 8); }

                if (interimAlpha == 0) { continue; }

                black = rootPath[i + captionCollection];
                byte maskAlpha = (byte)(0xFF - alpha);
                byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                int attachedMaskRed = black * interimAlpha;
                int attachedRed = interimBlack * alpha;
                int attachedAlpha = interimAlpha * alpha;
                black = (byte)(((attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimBlack * maskAlpha + black * maskInterimAlpha) :
                    (interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimBlack +
                        interimBlack * maskAlpha + black * maskInterimAlpha + 0xFF)) >> 8);

                rootPath[i + captionCollection] = black;
            }
        }

        /// <summary>
        /// Blends gray-alpha source pairs into a gray-alpha destination with the same per-channel
        /// formula and alpha union as the ARGB overloads; both buffers are two bytes per pixel,
        /// gray first.
        /// </summary>
        internal override void FindCommand(byte[] rootPath, int captionCollection, int addressHeader,
            byte[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte black;
            byte alpha;
            byte interimAlpha;
            byte interimBlack;
            { 
                for (int i = 0; i < addressHeader; i++)
                {
                    if (queryHandle[i + messageMap] == 0) { continue; }

                    interimBlack = lockHandle[i * 2 + nextWrapper];
                    interimAlpha = lockHandle[i * 2 + 1 + nextWrapper];

                    if (queryHandle[i + messageMap] < 0xFF)
                        { interimAlpha = (byte)(((interimAlpha) * queryHandle[i + messageMap] + 0xFF) >> 8); }

                    if (interimAlpha == 0) { continue; }

                    black = rootPath[i * 2 + captionCollection];
                    alpha = rootPath[i * 2 + 1 + captionCollection];
                    byte maskAlpha = (byte)(0xFF - alpha);
                    byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                    int attachedMaskRed = black * interimAlpha;
                    int attachedRed = interimBlack * alpha;
                    int attachedAlpha = interimAlpha * alpha;
                    // Destination alpha can be below 255 here, so the interimBlack == 0 test
                    // matters. Source gray 0 at alpha 255 over gray 200 with alpha 100 fails the
                    // condition (51000 > 25500), and without the test it would divide by 0. With
                    // the test it takes the first branch and writes 0.
                    black = (byte)(((interimBlack == 0 || attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimBlack * maskAlpha + black * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimBlack +
                        interimBlack * maskAlpha + black * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                    alpha = (byte)(interimAlpha + alpha - ((interimAlpha * alpha + 0xFF) >> 8));

                    rootPath[i * 2 + captionCollection] = black;
                    rootPath[i * 2 + 1 + captionCollection] = alpha;
                }
            }
        }

        /// <summary>
        /// Solid-colour version into gray-alpha bytes, with the colour's gray in the low byte and
        /// its alpha in bits 8–15.
        /// </summary>
        internal override void FindCommand(byte[] rootPath, int captionCollection, int addressHeader,
            int lockHandle, byte[] nextWrapper, int queryHandle)
        {
            // The initial 255 is replaced from the destination before it is used.
            byte alpha = 0xFF;
            byte black;
            byte interimBlack = (byte)(lockHandle & 0xFF);
            byte interimAlpha;
            for (int i = 0; i < addressHeader; i++)
            {
                if (nextWrapper[i + queryHandle] == 0) { continue; }

                interimAlpha = (byte)((lockHandle >> 8) & 0xFF);

                if (nextWrapper[i + queryHandle] < 0xFF)
                    { interimAlpha = (byte)(((interimAlpha) * nextWrapper[i + queryHandle] + 0xFF) >> 8); }

                if (interimAlpha == 0) { continue; }

                black = rootPath[i * 2 + captionCollection];
                alpha = rootPath[i * 2 + 1 + captionCollection];
                byte maskAlpha = (byte)(0xFF - alpha);
                byte maskInterimAlpha = (byte)(0xFF - interimAlpha);
                int attachedMaskRed = black * interimAlpha;
                int attachedRed = interimBlack * alpha;
                int attachedAlpha = interimAlpha * alpha;
                black = (byte)(((interimBlack == 0 || attachedRed + attachedMaskRed <= attachedAlpha) ?
                        (interimBlack * maskAlpha + black * maskInterimAlpha) :
                    System.Math.Min(interimAlpha * (attachedRed + attachedMaskRed - attachedAlpha) / interimBlack +
                        interimBlack * maskAlpha + black * maskInterimAlpha + 0xFF, 0xffff)) >> 8);
                // The union never lowers the destination alpha, so repeated blends over the same
                // pixel only hold or raise it.
                alpha = (byte)(interimAlpha + alpha - ((interimAlpha * alpha + 0xFF) >> 8));

                rootPath[i * 2 + captionCollection] = black;
                rootPath[i * 2 + 1 + captionCollection] = alpha;
            }
        }
    }
}

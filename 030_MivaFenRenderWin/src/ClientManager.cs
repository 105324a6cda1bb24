/*
 * Composites source pixels onto destination pixel buffers in place using a hard-light style blend
 * on premultiplied 8-bit channels, with a per-pixel coverage mask that scales each source pixel
 * first. Every method walks the same per-pixel path: skip zero-coverage pixels, unpack the source,
 * scale it by the mask, skip if the resulting alpha is zero, unpack the destination, blend each
 * color channel, then write back. The overloads differ only in buffer layout: packed ints or four
 * bytes per pixel, three bytes with an implied opaque backdrop, or one byte with a two-byte
 * value-and-alpha source. Each layout comes in two forms, one with a per-pixel source array and
 * one with a single packed source color. No state is kept between calls.
 */
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields; all work is done in the overrides of the base class's blend entry points,
    /// each of which reads only its arguments and mutates only the destination array.
    /// </summary>
    internal class ClientManager: NetworkScope
    {
        public ClientManager()
            : base()
        {
        }

        /// <summary>
        /// Blends a span of childCancel packed int pixels: captionLength from offset previousUrl is
        /// the destination, wrapperDisposed from childCategory is the per-pixel source, and
        /// filterLength from managerCache is the coverage mask. Each int keeps alpha in bits 24-31
        /// and the three color channels in the lower three bytes, and the destination uses the same
        /// channel positions as the source. Pixel i reads index offset+i in all three arrays, so
        /// each array must hold at least offset+childCancel entries.
        /// </summary>
        internal override void SelectToolbar(int[] captionLength, int previousUrl, int childCancel, int[] wrapperDisposed, int childCategory, byte[] filterLength, int managerCache)
        {
            byte filterLeft;
            byte filterRight;
            byte indexChar;
            byte headerButton;
            byte textPostion;
            byte useButton;
            byte nodeRange;
            byte clipboardWhere;
            for (var oldIndex = 0; oldIndex < childCancel; oldIndex++)
            {
                // A zero mask byte means no coverage, so the destination pixel is left untouched
                // and no source read happens for it.
                if (filterLength[managerCache + oldIndex] == 0)
                {
                    continue;
                }
                // Unpacking happens per pixel because the mask step below overwrites these locals
                // with scaled values.
                useButton = (byte)((wrapperDisposed[childCategory + oldIndex] >> 24) & 0xff);
                nodeRange = (byte)((wrapperDisposed[childCategory + oldIndex] >> 16) & 0xff);
                clipboardWhere = (byte)((wrapperDisposed[childCategory + oldIndex] >> 8) & 0xff);
                textPostion = (byte)(wrapperDisposed[childCategory + oldIndex] & 0xff);
                // A mask of 255 is full coverage and skips the scaling; otherwise (c*m+255)>>8
                // approximates c*m/255, so c=200 with m=128 gives (25600+255)>>8 = 100. Alpha and
                // color channels are scaled alike, which keeps premultiplied colors no larger than
                // their alpha.
                if (filterLength[managerCache + oldIndex] < 255)
                {
                    useButton = (byte)((useButton * filterLength[managerCache + oldIndex] + 255) >> 8);
                    textPostion = (byte)((textPostion * filterLength[managerCache + oldIndex] + 255) >> 8);
                    nodeRange = (byte)((nodeRange * filterLength[managerCache + oldIndex] + 255) >> 8);
                    clipboardWhere = (byte)((clipboardWhere * filterLength[managerCache + oldIndex] + 255) >> 8);
                }

                // With zero scaled alpha the source contributes nothing to any channel, so the
                // write-back is skipped and the destination keeps its exact bytes.
                if (useButton == 0)
                {
                    continue;
                }
                // Separate backdrop
                filterLeft = (byte)((captionLength[previousUrl + oldIndex] >> 24) & 0xff);
                filterRight = (byte)((captionLength[previousUrl + oldIndex] >> 16) & 0xff);
                indexChar = (byte)((captionLength[previousUrl + oldIndex] >> 8) & 0xff);
                headerButton = (byte)(captionLength[previousUrl + oldIndex] & 0xff);

                // Blend
                byte clipping = (byte)(255 - filterLeft);
                byte tolerance = (byte)(255 - useButton);

                // Product of both alphas, used by the screen-like branch of every channel below.
                int used = useButton * filterLeft;

                // Each channel picks its branch by comparing the source color to half the source
                // alpha: below it the multiply-like form 2*Sc*Dc is used, otherwise Sa*Da -
                // 2*(Da-Dc)*(Sa-Sc). Both forms add Sc*(1-Da) + Dc*(1-Sa), and >>8 stands in for
                // dividing by 255. With opaque alphas, Sc=100 and Dc=50 gives 10000>>8 = 39;
                // Sc=200 and Dc=50 gives (65025-22550+255)>>8 = 166. Only the second branch adds
                // 255 before shifting.
                filterRight = (byte)
                    ((2 * nodeRange < useButton
                    ? 2 * nodeRange * filterRight + nodeRange * clipping + filterRight * tolerance
                    : used - 2 * (filterLeft - filterRight) * (useButton - nodeRange) + nodeRange * clipping + filterRight * tolerance + 255) >> 8);
                indexChar = (byte)
                    ((2 * clipboardWhere < useButton
                    ? 2 * clipboardWhere * indexChar + clipboardWhere * clipping + indexChar * tolerance
                    : used - 2 * (filterLeft - indexChar) * (useButton - clipboardWhere) + clipboardWhere * clipping + indexChar * tolerance + 255) >> 8);
                headerButton = (byte)
                    ((2 * textPostion < useButton
                    ? 2 * textPostion * headerButton + textPostion * clipping + headerButton * tolerance
                    : used - 2 * (filterLeft - headerButton) * (useButton - textPostion) + textPostion * clipping + headerButton * tolerance + 255) >> 8);
                // Result alpha is Sa + Da - Sa*Da/255, so a half-covered pixel over a half-covered
                // backdrop (128 and 128) gives 128+128-((16384+255)>>8) = 192. It is computed
                // after the channels because they still read the old destination alpha.
                filterLeft = (byte)(useButton + filterLeft - ((useButton * filterLeft + 255) >> 8));

                // The four bytes are placed back at the same bit positions they were read from, so
                // the pixel format is preserved.
                captionLength[previousUrl + oldIndex] = (filterLeft << 24) + (filterRight << 16) + (indexChar << 8) + (headerButton);
            }
        }

        /// <summary>
        /// Same blend as the array overload, but the source is one packed color wrapperDisposed
        /// applied to every pixel, childCategory is the mask array and filterLength its offset.
        /// Only the destination and mask are indexed per pixel.
        /// </summary>
        internal override void SelectToolbar(int[] captionLength, int previousUrl, int childCancel, int wrapperDisposed, byte[] childCategory, int filterLength)
        {
            byte filterLeft;
            byte filterRight;
            byte indexChar;
            byte headerButton;
            byte textPostion;
            byte useButton;
            byte nodeRange;
            byte clipboardWhere;
            for (var oldIndex = 0; oldIndex < childCancel; oldIndex++)
            {
                if (childCategory[filterLength + oldIndex] == 0)
                {
                    continue;
                }
                // The constant color is re-unpacked on every iteration because the mask scaling
                // below replaces these locals, and reusing scaled values would compound the mask
                // across pixels.
                useButton = (byte)((wrapperDisposed >> 24) & 0xff);
                nodeRange = (byte)((wrapperDisposed >> 16) & 0xff);
                clipboardWhere = (byte)((wrapperDisposed >> 8) & 0xff);
                textPostion = (byte)(wrapperDisposed & 0xff);
                if (childCategory[filterLength + oldIndex] < 255)
                {
                    useButton = (byte)((useButton * childCategory[filterLength + oldIndex] + 255) >> 8);
                    textPostion = (byte)((textPostion * childCategory[filterLength + oldIndex] + 255) >> 8);
                    nodeRange = (byte)((nodeRange * childCategory[filterLength + oldIndex] + 255) >> 8);
                    clipboardWhere = (byte)((clipboardWhere * childCategory[filterLength + oldIndex] + 255) >> 8);
                }

                if (useButton == 0)
                {
                    continue;
                }
                // Separate backdrop
                filterLeft = (byte)((captionLength[previousUrl + oldIndex] >> 24) & 0xff);
                filterRight = (byte)((captionLength[previousUrl + oldIndex] >> 16) & 0xff);
                indexChar = (byte)((captionLength[previousUrl + oldIndex] >> 8) & 0xff);
                headerButton = (byte)(captionLength[previousUrl + oldIndex] & 0xff);

                // Blend
                byte clipping = (byte)(255 - filterLeft);
                byte tolerance = (byte)(255 - useButton);

                int used = useButton * filterLeft;

                filterRight = (byte)
                    ((2 * nodeRange < useButton
                    ? 2 * nodeRange * filterRight + nodeRange * clipping + filterRight * tolerance
                    : used - 2 * (filterLeft - filterRight) * (useButton - nodeRange) + nodeRange * clipping + filterRight * tolerance + 255) >> 8);
                indexChar = (byte)
                    ((2 * clipboardWhere < useButton
                    ? 2 * clipboardWhere * indexChar + clipboardWhere * clipping + indexChar * tolerance
                    : used - 2 * (filterLeft - indexChar) * (useButton - clipboardWhere) + clipboardWhere * clipping + indexChar * tolerance + 255) >> 8);
                headerButton = (byte)
                    ((2 * textPostion < useButton
                    ? 2 * textPostion * headerButton + textPostion * clipping + headerButton * tolerance
                    : used - 2 * (filterLeft - headerButton) * (useButton - textPostion) + textPostion * clipping + headerButton * tolerance + 255) >> 8);
                filterLeft = (byte)(useButton + filterLeft - ((useButton * filterLeft + 255) >> 8));

                captionLength[previousUrl + oldIndex] = (filterLeft << 24) + (filterRight << 16) + (indexChar << 8) + (headerButton);
            }
        }

        /// <summary>
        /// Byte-buffer form of the per-pixel blend: destination and source each use four
        /// consecutive bytes per pixel starting at their offsets, with alpha in the fourth byte,
        /// while the mask still uses one byte per pixel. The destination needs
        /// previousUrl+4*childCancel bytes and the source childCategory+4*childCancel.
        /// </summary>
        internal override void SelectToolbar(byte[] captionLength, int previousUrl, int childCancel, byte[] wrapperDisposed, int childCategory, byte[] filterLength, int managerCache)
        {
            byte filterLeft;
            byte filterRight;
            byte indexChar;
            byte headerButton;
            byte textPostion;
            byte useButton;
            byte nodeRange;
            byte clipboardWhere;
            for (var oldIndex = 0; oldIndex < childCancel; oldIndex++)
            {
                if (filterLength[managerCache + oldIndex] == 0)
                {
                    continue;
                }
                // Byte 0 pairs with the int form's bits 16-23, byte 1 with bits 8-15, byte 2 with
                // bits 0-7 and byte 3 is alpha, so the blend below is identical to the packed-int
                // path.
                nodeRange = wrapperDisposed[childCategory + 4 * oldIndex];
                clipboardWhere = wrapperDisposed[childCategory + 4 * oldIndex + 1];
                textPostion = wrapperDisposed[childCategory + 4 * oldIndex + 2];
                useButton = wrapperDisposed[childCategory + 4 * oldIndex + 3];
                if (filterLength[managerCache + oldIndex] < 255)
                {
                    useButton = (byte)((useButton * filterLength[managerCache + oldIndex] + 255) >> 8);
                    textPostion = (byte)((textPostion * filterLength[managerCache + oldIndex] + 255) >> 8);
                    nodeRange = (byte)((nodeRange * filterLength[managerCache + oldIndex] + 255) >> 8);
                    clipboardWhere = (byte)((clipboardWhere * filterLength[managerCache + oldIndex] + 255) >> 8);
                }

                if (useButton == 0)
                {
                    continue;
                }
                // Separate backdrop
                filterRight = captionLength[previousUrl + 4 * oldIndex];
                indexChar = captionLength[previousUrl + 4 * oldIndex + 1];
                headerButton = captionLength[previousUrl + 4 * oldIndex + 2];
                filterLeft = captionLength[previousUrl + 4 * oldIndex + 3];

                // Blend
                byte clipping = (byte)(255 - filterLeft);
                byte tolerance = (byte)(255 - useButton);

                int used = useButton * filterLeft;

                filterRight = (byte)
                    ((2 * nodeRange < useButton
                    ? 2 * nodeRange * filterRight + nodeRange * clipping + filterRight * tolerance
                    : used - 2 * (filterLeft - filterRight) * (useButton - nodeRange) + nodeRange * clipping + filterRight * tolerance + 255) >> 8);
                indexChar = (byte)
                    ((2 * clipboardWhere < useButton
                    ? 2 * clipboardWhere * indexChar + clipboardWhere * clipping + indexChar * tolerance
                    : used - 2 * (filterLeft - indexChar) * (useButton - clipboardWhere) + clipboardWhere * clipping + indexChar * tolerance + 255) >> 8);
                headerButton = (byte)
                    ((2 * textPostion < useButton
                    ? 2 * textPostion * headerButton + textPostion * clipping + headerButton * tolerance
                    : used - 2 * (filterLeft - headerButton) * (useButton - textPostion) + textPostion * clipping + headerButton * tolerance + 255) >> 8);
                filterLeft = (byte)(useButton + filterLeft - ((useButton * filterLeft + 255) >> 8));

                // All four bytes are written back in the order they were read, including the
                // combined alpha.
                captionLength[previousUrl + 4 * oldIndex] = filterRight;
                captionLength[previousUrl + 4 * oldIndex + 1] = indexChar;
                captionLength[previousUrl + 4 * oldIndex + 2] = headerButton;
                captionLength[previousUrl + 4 * oldIndex + 3] = filterLeft;
            }
        }

        /// <summary>
        /// Solid-color version of the four-byte buffer blend: wrapperDisposed is a packed int color
        /// whose alpha is in bits 24-31, spread over a byte destination with alpha in its fourth
        /// byte. The int's bits 16-23 go to byte 0 and bits 0-7 to byte 2, matching the per-pixel
        /// byte overload.
        /// </summary>
        internal override void SelectToolbar(byte[] captionLength, int previousUrl, int childCancel, int wrapperDisposed, byte[] childCategory, int filterLength)
        {
            byte filterLeft;
            byte filterRight;
            byte indexChar;
            byte headerButton;
            byte textPostion;
            byte useButton;
            byte nodeRange;
            byte clipboardWhere;
            for (var oldIndex = 0; oldIndex < childCancel; oldIndex++)
            {
                if (childCategory[filterLength + oldIndex] == 0)
                {
                    continue;
                }
                // Unpacked inside the loop since the mask scaling overwrites these values for each
                // pixel.
                useButton = (byte)((wrapperDisposed >> 24) & 0xff);
                nodeRange = (byte)((wrapperDisposed >> 16) & 0xff);
                clipboardWhere = (byte)((wrapperDisposed >> 8) & 0xff);
                textPostion = (byte)(wrapperDisposed & 0xff);
                if (childCategory[filterLength + oldIndex] < 255)
                {
                    useButton = (byte)((useButton * childCategory[filterLength + oldIndex] + 255) >> 8);
                    textPostion = (byte)((textPostion * childCategory[filterLength + oldIndex] + 255) >> 8);
                    nodeRange = (byte)((nodeRange * childCategory[filterLength + oldIndex] + 255) >> 8);
                    clipboardWhere = (byte)((clipboardWhere * childCategory[filterLength + oldIndex] + 255) >> 8);
                }

                if (useButton == 0)
                {
                    continue;
                }
                // Separate backdrop
                filterRight = captionLength[previousUrl + 4 * oldIndex];
                indexChar = captionLength[previousUrl + 4 * oldIndex + 1];
                headerButton = captionLength[previousUrl + 4 * oldIndex + 2];
                filterLeft = captionLength[previousUrl + 4 * oldIndex + 3];

                // Blend
                byte clipping = (byte)(255 - filterLeft);
                byte tolerance = (byte)(255 - useButton);

                int used = useButton * filterLeft;

                filterRight = (byte)
                    ((2 * nodeRange < useButton
                    ? 2 * nodeRange * filterRight + nodeRange * clipping + filterRight * tolerance
                    : used - 2 * (filterLeft - filterRight) * (useButton - nodeRange) + nodeRange * clipping + filterRight * tolerance + 255) >> 8);
                indexChar = (byte)
                    ((2 * clipboardWhere < useButton
                    ? 2 * clipboardWhere * indexChar + clipboardWhere * clipping + indexChar * tolerance
                    : used - 2 * (filterLeft - indexChar) * (useButton - clipboardWhere) + clipboardWhere * clipping + indexChar * tolerance + 255) >> 8);
                headerButton = (byte)
                    ((2 * textPostion < useButton
                    ? 2 * textPostion * headerButton + textPostion * clipping + headerButton * tolerance
                    : used - 2 * (filterLeft - headerButton) * (useButton - textPostion) + textPostion * clipping + headerButton * tolerance + 255) >> 8);
                filterLeft = (byte)(useButton + filterLeft - ((useButton * filterLeft + 255) >> 8));

                // The destination keeps four bytes per pixel and the new alpha lands in byte 3.
                captionLength[previousUrl + 4 * oldIndex] = filterRight;
                captionLength[previousUrl + 4 * oldIndex + 1] = indexChar;
                captionLength[previousUrl + 4 * oldIndex + 2] = headerButton;
                captionLength[previousUrl + 4 * oldIndex + 3] = filterLeft;
            }
        }

        /// <summary>
        /// Blends a four-byte-per-pixel source onto a destination with three bytes per pixel and no
        /// alpha channel. The backdrop is treated as fully opaque, so destination alpha is a
        /// constant 255 and no alpha is written back. The destination needs
        /// previousUrl+3*childCancel bytes.
        /// </summary>
        internal override void ExitDialog(byte[] captionLength, int previousUrl, int childCancel, byte[] wrapperDisposed, int childCategory, byte[] filterLength, int managerCache)
        {
            // Fixed at 255 outside the loop and never changed, which makes the
            // backdrop-transparency terms vanish in every pixel.
            byte filterLeft = 0xff;
            byte filterRight;
            byte indexChar;
            byte headerButton;
            byte textPostion;
            byte useButton;
            byte nodeRange;
            byte clipboardWhere;
            for (var oldIndex = 0; oldIndex < childCancel; oldIndex++)
            {
                if (filterLength[managerCache + oldIndex] == 0)
                {
                    continue;
                }
                // Source layout matches the four-byte overloads, with alpha in the fourth byte.
                nodeRange = wrapperDisposed[childCategory + 4 * oldIndex];
                clipboardWhere = wrapperDisposed[childCategory + 4 * oldIndex + 1];
                textPostion = wrapperDisposed[childCategory + 4 * oldIndex + 2];
                useButton = wrapperDisposed[childCategory + 4 * oldIndex + 3];
                if (filterLength[managerCache + oldIndex] < 255)
                {
                    useButton = (byte)((useButton * filterLength[managerCache + oldIndex] + 255) >> 8);
                    textPostion = (byte)((textPostion * filterLength[managerCache + oldIndex] + 255) >> 8);
                    nodeRange = (byte)((nodeRange * filterLength[managerCache + oldIndex] + 255) >> 8);
                    clipboardWhere = (byte)((clipboardWhere * filterLength[managerCache + oldIndex] + 255) >> 8);
                }

                if (useButton == 0)
                {
                    continue;
                }
                // Separate backdrop
                filterRight = captionLength[previousUrl + 3 * oldIndex];
                indexChar = captionLength[previousUrl + 3 * oldIndex + 1];
                headerButton = captionLength[previousUrl + 3 * oldIndex + 2];

                // Blend
                byte clipping = (byte)(255 - filterLeft);
                byte tolerance = (byte)(255 - useButton);

                int used = useButton * filterLeft;

                filterRight = (byte)
                    ((2 * nodeRange < useButton
                    ? 2 * nodeRange * filterRight + nodeRange * clipping + filterRight * tolerance
                    : used - 2 * (filterLeft - filterRight) * (useButton - nodeRange) + nodeRange * clipping + filterRight * tolerance + 255) >> 8);
                indexChar = (byte)
                    ((2 * clipboardWhere < useButton
                    ? 2 * clipboardWhere * indexChar + clipboardWhere * clipping + indexChar * tolerance
                    : used - 2 * (filterLeft - indexChar) * (useButton - clipboardWhere) + clipboardWhere * clipping + indexChar * tolerance + 255) >> 8);
                headerButton = (byte)
                    ((2 * textPostion < useButton
                    ? 2 * textPostion * headerButton + textPostion * clipping + headerButton * tolerance
                    : used - 2 * (filterLeft - headerButton) * (useButton - textPostion) + textPostion * clipping + headerButton * tolerance + 255) >> 8);

                // Only the three color bytes are stored, because an opaque backdrop stays opaque
                // after compositing.
                captionLength[previousUrl + 3 * oldIndex] = filterRight;
                captionLength[previousUrl + 3 * oldIndex + 1] = indexChar;
                captionLength[previousUrl + 3 * oldIndex + 2] = headerButton;
            }
        }

        /// <summary>
        /// Solid-color form of the three-byte blend: wrapperDisposed is a packed int color with
        /// alpha in bits 24-31, childCategory is the mask array starting at filterLength, and the
        /// backdrop is again taken as opaque.
        /// </summary>
        internal override void ExitDialog(byte[] captionLength, int previousUrl, int childCancel, int wrapperDisposed, byte[] childCategory, int filterLength)
        {
            byte filterLeft = 0xff;
            byte filterRight;
            byte indexChar;
            byte headerButton;
            byte textPostion;
            byte useButton;
            byte nodeRange;
            byte clipboardWhere;
            for (var oldIndex = 0; oldIndex < childCancel; oldIndex++)
            {
                if (childCategory[filterLength + oldIndex] == 0)
                {
                    continue;
                }
                // The int's alpha byte drives the blend even though the destination stores no
                // alpha of its own.
                useButton = (byte)((wrapperDisposed >> 24) & 0xff);
                nodeRange = (byte)((wrapperDisposed >> 16) & 0xff);
                clipboardWhere = (byte)((wrapperDisposed >> 8) & 0xff);
                textPostion = (byte)(wrapperDisposed & 0xff);
                if (childCategory[filterLength + oldIndex] < 255)
                {
                    useButton = (byte)((useButton * childCategory[filterLength + oldIndex] + 255) >> 8);
                    textPostion = (byte)((textPostion * childCategory[filterLength + oldIndex] + 255) >> 8);
                    nodeRange = (byte)((nodeRange * childCategory[filterLength + oldIndex] + 255) >> 8);
                    clipboardWhere = (byte)((clipboardWhere * childCategory[filterLength + oldIndex] + 255) >> 8);
                }

                if (useButton == 0)
                {
                    continue;
                }
                // Separate backdrop
                filterRight = captionLength[previousUrl + 3 * oldIndex];
                indexChar = captionLength[previousUrl + 3 * oldIndex + 1];
                headerButton = captionLength[previousUrl + 3 * oldIndex + 2];

                // Blend
                byte clipping = (byte)(255 - filterLeft);
                byte tolerance = (byte)(255 - useButton);

                int used = useButton * filterLeft;

                filterRight = (byte)
                    ((2 * nodeRange < useButton
                    ? 2 * nodeRange * filterRight + nodeRange * clipping + filterRight * tolerance
                    : used - 2 * (filterLeft - filterRight) * (useButton - nodeRange) + nodeRange * clipping + filterRight * tolerance + 255) >> 8);
                indexChar = (byte)
                    ((2 * clipboardWhere < useButton
                    ? 2 * clipboardWhere * indexChar + clipboardWhere * clipping + indexChar * tolerance
                    : used - 2 * (filterLeft - indexChar) * (useButton - clipboardWhere) + clipboardWhere * clipping + indexChar * tolerance + 255) >> 8);
                headerButton = (byte)
                    ((2 * textPostion < useButton
                    ? 2 * textPostion * headerButton + textPostion * clipping + headerButton * tolerance
                    : used - 2 * (filterLeft - headerButton) * (useButton - textPostion) + textPostion * clipping + headerButton * tolerance + 255) >> 8);

                // Stride-3 write-back, so the alpha computed from the source is never stored.
                captionLength[previousUrl + 3 * oldIndex] = filterRight;
                captionLength[previousUrl + 3 * oldIndex + 1] = indexChar;
                captionLength[previousUrl + 3 * oldIndex + 2] = headerButton;
            }
        }

        /// <summary>
        /// Single-channel blend: the destination has one byte per pixel and is treated as opaque,
        /// while the source has two bytes per pixel, a value byte followed by an alpha byte. The
        /// mask scales both source bytes before blending. The source needs
        /// childCategory+2*childCancel bytes.
        /// </summary>
        internal override void FindBitmap(byte[] captionLength, int previousUrl, int childCancel, byte[] wrapperDisposed, int childCategory, byte[] filterLength, int managerCache)
        {
            // Constant opaque backdrop alpha, as in the three-byte overloads, so no alpha is read
            // or written for the destination.
            byte filterLeft = 0xff;
            byte filterRight;
            byte nodeRange;
            byte clipboardWhere;
            for (var oldIndex = 0; oldIndex < childCancel; oldIndex++)
            {
                if (filterLength[managerCache + oldIndex] == 0)
                {
                    continue;
                }
                // Byte 0 is the source value and byte 1 its alpha, and the alpha is what decides
                // skipping and branch choice below.
                clipboardWhere = wrapperDisposed[childCategory + 2 * oldIndex];
                nodeRange = wrapperDisposed[childCategory + 2 * oldIndex + 1];
                if (filterLength[managerCache + oldIndex] < 255)
                {
                    nodeRange = (byte)((nodeRange * filterLength[managerCache + oldIndex] + 255) >> 8);
                    clipboardWhere = (byte)((clipboardWhere * filterLength[managerCache + oldIndex] + 255) >> 8);
                }

                // A source alpha of zero, either stored or produced by a small mask, leaves the
                // destination byte unchanged.
                if (nodeRange == 0)
                {
                    continue;
                }
                // Separate backdrop
                filterRight = captionLength[previousUrl + oldIndex];

                // Blend
                byte clipping = (byte)(255 - filterLeft);
                // This complement is how much of the old destination value survives; the
                // destination complement above is zero because the backdrop is opaque.
                byte tolerance = (byte)(255 - nodeRange);

                int used = nodeRange * filterLeft;

                // Same branch rule as the color overloads with one channel: with Sa=255 and value
                // 60 over 80, 120 < 255 selects the multiply form, giving 2*60*80>>8 = 37.
                filterRight = (byte)
                    ((2 * clipboardWhere < nodeRange
                    ? 2 * clipboardWhere * filterRight + clipboardWhere * clipping + filterRight * tolerance
                    : used - 2 * (filterLeft - filterRight) * (nodeRange - clipboardWhere) + clipboardWhere * clipping + filterRight * tolerance + 255) >> 8);

                captionLength[previousUrl + oldIndex] = filterRight;
            }
        }

        /// <summary>
        /// Solid-color single-channel blend: wrapperDisposed packs the value in bits 0-7 and its
        /// alpha in bits 8-15, childCategory is the mask array read from offset filterLength, and
        /// each destination byte is blended in place.
        /// </summary>
        internal override void FindBitmap(byte[] captionLength, int previousUrl, int childCancel, int wrapperDisposed, byte[] childCategory, int filterLength)
        {
            byte filterLeft = 0xff;
            byte filterRight;
            byte nodeRange;
            byte clipboardWhere;
            for (var oldIndex = 0; oldIndex < childCancel; oldIndex++)
            {
                if (childCategory[filterLength + oldIndex] == 0)
                {
                    continue;
                }
                // Only the low 16 bits of the color are read; bits 16-31 have no effect here, and
                // both bytes are re-read each pixel because the mask scaling overwrites them.
                clipboardWhere = (byte)(wrapperDisposed & 0xff);
                nodeRange = (byte)((wrapperDisposed >> 8) & 0xff);
                if (childCategory[filterLength + oldIndex] < 255)
                {
                    nodeRange = (byte)((nodeRange * childCategory[filterLength + oldIndex] + 255) >> 8);
                    clipboardWhere = (byte)((clipboardWhere * childCategory[filterLength + oldIndex] + 255) >> 8);
                }

                if (nodeRange == 0)
                {
                    continue;
                }
                // Separate backdrop
                filterRight = captionLength[previousUrl + oldIndex];

                // Blend
                byte clipping = (byte)(255 - filterLeft);
                byte tolerance = (byte)(255 - nodeRange);

                int used = nodeRange * filterLeft;

                filterRight = (byte)
                    ((2 * clipboardWhere < nodeRange
                    ? 2 * clipboardWhere * filterRight + clipboardWhere * clipping + filterRight * tolerance
                    : used - 2 * (filterLeft - filterRight) * (nodeRange - clipboardWhere) + clipboardWhere * clipping + filterRight * tolerance + 255) >> 8);

                // One byte is written per pixel at the same index it was read from, and no alpha
                // is stored.
                captionLength[previousUrl + oldIndex] = filterRight;
            }
        }
    }
}

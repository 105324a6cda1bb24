/*
 * Composites coloured pixels in place onto a destination buffer using soft light, with the effect
 * on each pixel scaled by one mask byte. The four DisableToolbox overloads differ in destination
 * layout (packed ARGB ints or RGBA byte quads) and in source (a parallel per-pixel buffer or one
 * packed ARGB colour for the whole run). ViewPath handles an opaque three-byte RGB destination
 * with an RGBA byte source. Every method walks nodeCache pixels from its start offsets and skips
 * pixels whose mask or scaled source alpha is zero. It then converts channels to 0..1 doubles,
 * applies the same three-branch formula to each colour channel, and rounds the results back to
 * bytes. The class holds no fields, so calls share no state and can come in any order.
 */
using System;

namespace MivaFen.Render.Mono
{
	/// <summary>Blends source pixels onto a backdrop with the soft light blend mode, weighted by a coverage mask.
    /// </summary>

    /// <exclude/>
    internal class MethodSite : TreeNodeHelper
    {
        /// <summary>Constructs a new instance of the <see cref="MethodSite"/> object.</summary>
        public MethodSite() { }

        /// <summary>
        /// Handles packed ints for both buffers: destination pixels are in categoryList from
        /// parentValues and source pixels are in variableID from syncObjectEnabled, each with alpha
        /// in bits 24–31, then red, green and blue in the lower bytes. The mask has one byte per
        /// pixel in pathCache from childAddress. The same i indexes all three buffers, so each must
        /// hold nodeCache entries past its offset.
        /// </summary>
        internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
        {
            byte redChannelSource, greenChannelSource, blueChannelSource, alphaChannelSource;
            byte actualPointerAlpha, actualPointerRed, actualPointerGreen, actualPointerBlue;
            for (int i = 0; i < nodeCache; ++i)
            {
                // A zero mask byte means no coverage, so the destination pixel keeps its exact
                // value and none of the floating-point work runs.
                if (pathCache[childAddress + i] == 0)
                {
                    continue;
                }
                // Shifts and masks split the source into 8-bit channels; 0x80FF4000 gives alpha
                // 128, red 255, green 64, blue 0. The & 255 also drops the sign bits that >>
                // copies in when a high alpha makes the int negative.
                actualPointerAlpha = (byte)((variableID[syncObjectEnabled + i] >> 24) & 255);
                actualPointerRed = (byte)((variableID[syncObjectEnabled + i] >> 16) & 255);
                actualPointerGreen = (byte)((variableID[syncObjectEnabled + i] >> 8) & 255);
                actualPointerBlue = (byte)((variableID[syncObjectEnabled + i] >> 0) & 255);
                // Dividing channel × mask by 65025 (255 × 255) maps both to 0..1 and multiplies
                // them in one step, scaling source colour and alpha by coverage; red 255 under
                // mask 128 gives 32640 / 65025 ≈ 0.502.
                double sourceRed = actualPointerRed * pathCache[childAddress + i] / (double)65025;
                double sourceGreen = actualPointerGreen * pathCache[childAddress + i] / (double)65025;
                double sourceBlue = actualPointerBlue * pathCache[childAddress + i] / (double)65025;
                double sourceAlpha = actualPointerAlpha * pathCache[childAddress + i] / (double)65025;
                // Reached when the mask is non-zero but the source alpha byte is 0; the
                // destination pixel is then left as it was.
                if (sourceAlpha <= 0)
                {
                    continue;
                }
                alphaChannelSource = (byte)((categoryList[parentValues + i] >> 24) & 255);
                redChannelSource = (byte)((categoryList[parentValues + i] >> 16) & 255);
                greenChannelSource = (byte)((categoryList[parentValues + i] >> 8) & 255);
                blueChannelSource = (byte)((categoryList[parentValues + i] >> 0) & 255);
                double backdropRed = redChannelSource / (double)255;
                double backdropGreen = greenChannelSource / (double)255;
                double backdropBlue = blueChannelSource / (double)255;
                // A stored alpha of 0 is read as 1, so backdropAlpha is at least 1/255 and the
                // blend formulas, which divide by it, never divide by zero; the output alpha below
                // still uses the stored byte.
                double backdropAlpha = (alphaChannelSource == 0 ? 1 : alphaChannelSource) / (double)255;
                // The output alpha needs the mask-scaled source alpha as a byte; (a × m + 255) >>
                // 8 approximates a × m / 255, so alpha 200 under mask 128 gives 25855 >> 8 = 100.
                // Overwriting the variable is harmless because it is unpacked again for the next
                // pixel.
                if (pathCache[childAddress + i] < 255)
                {
                    actualPointerAlpha = (byte)((actualPointerAlpha * pathCache[childAddress + i] + 255) >> 8);
                }
                // Each branch ends with source × (1 − backdropAlpha) + backdrop × (1 −
                // sourceAlpha) for the uncovered parts, and backdropRed / backdropAlpha divides
                // the alpha back out of the backdrop colour. A source below half its alpha
                // darkens: opaque black over opaque 128 gives 0.502 × (1 − 0.498) ≈ 0.252, stored
                // as 64. Lighter sources use a cubic when the backdrop is at most an eighth of its
                // alpha, otherwise a square root.
                if (2 * sourceRed < sourceAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else if (8 * backdropRed <= backdropAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha) * (3 - 8 * backdropRed / backdropAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else backdropRed = backdropRed * sourceAlpha + (System.Math.Sqrt(backdropRed / backdropAlpha) * backdropAlpha - backdropRed) * (2 * sourceRed - sourceAlpha) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                // Green repeats the red branches on its own channel. Opaque white over an opaque
                // backdrop of 16 takes the cubic branch, since 8 × 0.063 ≤ 1, giving 0.063 × (1 +
                // 0.937 × 2.498) ≈ 0.210, stored as 53.
                if (2 * sourceGreen < sourceAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else if (8 * backdropGreen <= backdropAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha) * (3 - 8 * backdropGreen / backdropAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else backdropGreen = backdropGreen * sourceAlpha + (System.Math.Sqrt(backdropGreen / backdropAlpha) * backdropAlpha - backdropGreen) * (2 * sourceGreen - sourceAlpha) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                // Blue repeats the same branches. Opaque white over an opaque backdrop of 64 fails
                // both earlier tests (8 × 0.251 > 1), so the square-root branch gives 0.251 +
                // (0.501 − 0.251) × 1 ≈ 0.501.
                if (2 * sourceBlue < sourceAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else if (8 * backdropBlue <= backdropAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha) * (3 - 8 * backdropBlue / backdropAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else backdropBlue = backdropBlue * sourceAlpha + (System.Math.Sqrt(backdropBlue / backdropAlpha) * backdropAlpha - backdropBlue) * (2 * sourceBlue - sourceAlpha) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                // Adding 0.5 before the cast rounds to the nearest byte rather than truncating;
                // 0.501 × 255 ≈ 127.75 becomes 128.
                redChannelSource = (byte)(backdropRed * 255 + 0.5);
                greenChannelSource = (byte)(backdropGreen * 255 + 0.5);
                blueChannelSource = (byte)(backdropBlue * 255 + 0.5);
                // Output alpha is the union a + b − a·b/255, using the same shift approximation
                // for the product; source 100 over backdrop 200 gives 300 − (20255 >> 8) = 300 −
                // 79 = 221.
                alphaChannelSource = (byte)(actualPointerAlpha + alphaChannelSource - ((actualPointerAlpha * alphaChannelSource + 255) >> 8));
                // Repacks as ARGB. An alpha of 128 or more shifts into the sign bit and gives a
                // negative int with the intended bits, and because the four fields do not overlap,
                // + acts like a bitwise or.
                categoryList[parentValues + i] = (alphaChannelSource << 24) + (redChannelSource << 16) + (greenChannelSource << 8) + blueChannelSource;
            }
        }

        /// <summary>
        /// Variant where one packed ARGB colour in variableID is laid over every pixel and only the
        /// mask (syncObjectEnabled from pathCache) varies; the destination is again packed ARGB
        /// ints from parentValues.
        /// </summary>
        internal override void DisableToolbox(int[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
        {
            byte redChannelSource, greenChannelSource, blueChannelSource, alphaChannelSource;
            // The colour is split once before the loop because it is the same for every pixel.
            byte actualPointerAlpha = (byte)((variableID >> 24) & 255);
            byte actualPointerRed = (byte)((variableID >> 16) & 255);
            byte actualPointerGreen = (byte)((variableID >> 8) & 255);
            byte actualPointerBlue = (byte)((variableID >> 0) & 255);
            for (int i = 0; i < nodeCache; ++i)
            {
                if (syncObjectEnabled[pathCache + i] == 0)
                {
                    continue;
                }
                // The scaled source terms are still rebuilt per pixel because each mask byte
                // weights the fixed colour differently.
                double sourceRed = actualPointerRed * syncObjectEnabled[pathCache + i] / (double)65025;
                double sourceGreen = actualPointerGreen * syncObjectEnabled[pathCache + i] / (double)65025;
                double sourceBlue = actualPointerBlue * syncObjectEnabled[pathCache + i] / (double)65025;
                double sourceAlpha = actualPointerAlpha * syncObjectEnabled[pathCache + i] / (double)65025;
                if (sourceAlpha <= 0)
                {
                    continue;
                }
                alphaChannelSource = (byte)((categoryList[parentValues + i] >> 24) & 255);
                redChannelSource = (byte)((categoryList[parentValues + i] >> 16) & 255);
                greenChannelSource = (byte)((categoryList[parentValues + i] >> 8) & 255);
                blueChannelSource = (byte)((categoryList[parentValues + i] >> 0) & 255);
                double backdropRed = redChannelSource / (double)255;
                double backdropGreen = greenChannelSource / (double)255;
                double backdropBlue = blueChannelSource / (double)255;
                double backdropAlpha = (alphaChannelSource == 0 ? 1 : alphaChannelSource) / (double)255;
                // The scaled alpha goes into pixelAlpha because actualPointerAlpha is read only
                // once before the loop. Overwriting it would compound the scaling: alpha 255 under
                // mask 128 twice would become 128 and then 64.
                byte pixelAlpha = actualPointerAlpha;
                if (syncObjectEnabled[pathCache + i] < 255)
                {
                    pixelAlpha = (byte)((actualPointerAlpha * syncObjectEnabled[pathCache + i] + 255) >> 8);
                }
                if (2 * sourceRed < sourceAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else if (8 * backdropRed <= backdropAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha) * (3 - 8 * backdropRed / backdropAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else backdropRed = backdropRed * sourceAlpha + (System.Math.Sqrt(backdropRed / backdropAlpha) * backdropAlpha - backdropRed) * (2 * sourceRed - sourceAlpha) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                if (2 * sourceGreen < sourceAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else if (8 * backdropGreen <= backdropAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha) * (3 - 8 * backdropGreen / backdropAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else backdropGreen = backdropGreen * sourceAlpha + (System.Math.Sqrt(backdropGreen / backdropAlpha) * backdropAlpha - backdropGreen) * (2 * sourceGreen - sourceAlpha) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                if (2 * sourceBlue < sourceAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else if (8 * backdropBlue <= backdropAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha) * (3 - 8 * backdropBlue / backdropAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else backdropBlue = backdropBlue * sourceAlpha + (System.Math.Sqrt(backdropBlue / backdropAlpha) * backdropAlpha - backdropBlue) * (2 * sourceBlue - sourceAlpha) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                redChannelSource = (byte)(backdropRed * 255 + 0.5);
                greenChannelSource = (byte)(backdropGreen * 255 + 0.5);
                blueChannelSource = (byte)(backdropBlue * 255 + 0.5);
                // The union uses pixelAlpha, so coverage below 255 adds only part of the colour's
                // opacity to the stored alpha.
                alphaChannelSource = (byte)(pixelAlpha + alphaChannelSource - ((pixelAlpha * alphaChannelSource + 255) >> 8));
                categoryList[parentValues + i] = (alphaChannelSource << 24) + (redChannelSource << 16) + (greenChannelSource << 8) + blueChannelSource;
            }
        }

        /// <summary>
        /// Byte-array variant. Destination and source both store four bytes per pixel in red,
        /// green, blue, alpha order, so pixel i starts at offset + 4 × i, while the mask stays at
        /// one byte per pixel at childAddress + i. All offsets are byte positions, not pixel
        /// numbers.
        /// </summary>
        internal override void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
        {
            byte redChannelSource, greenChannelSource, blueChannelSource, alphaChannelSource;
            byte actualPointerAlpha, actualPointerRed, actualPointerGreen, actualPointerBlue;
            for (int i = 0; i < nodeCache; ++i)
            {
                if (pathCache[childAddress + i] == 0)
                {
                    continue;
                }
                // Channels are taken by byte position in R, G, B, A order, unlike the ARGB bit
                // layout the int overloads unpack.
                actualPointerRed = variableID[syncObjectEnabled + 4 * i + 0];
                actualPointerGreen = variableID[syncObjectEnabled + 4 * i + 1];
                actualPointerBlue = variableID[syncObjectEnabled + 4 * i + 2];
                actualPointerAlpha = variableID[syncObjectEnabled + 4 * i + 3];
                double sourceRed = actualPointerRed * pathCache[childAddress + i] / (double)65025;
                double sourceGreen = actualPointerGreen * pathCache[childAddress + i] / (double)65025;
                double sourceBlue = actualPointerBlue * pathCache[childAddress + i] / (double)65025;
                double sourceAlpha = actualPointerAlpha * pathCache[childAddress + i] / (double)65025;
                if (sourceAlpha <= 0)
                {
                    continue;
                }
                // The destination is read at the same 4 × i positions it is written to below, so
                // each pixel is updated in place.
                redChannelSource = categoryList[parentValues + 4 * i + 0];
                greenChannelSource = categoryList[parentValues + 4 * i + 1];
                blueChannelSource = categoryList[parentValues + 4 * i + 2];
                alphaChannelSource = categoryList[parentValues + 4 * i + 3];
                double backdropRed = redChannelSource / (double)255;
                double backdropGreen = greenChannelSource / (double)255;
                double backdropBlue = blueChannelSource / (double)255;
                double backdropAlpha = (alphaChannelSource == 0 ? 1 : alphaChannelSource) / (double)255;
                // Scales the source alpha byte by the mask for the alpha union, with the same
                // approximation as the int overload; it is re-read from variableID for each pixel.
                if (pathCache[childAddress + i] < 255)
                {
                    actualPointerAlpha = (byte)((actualPointerAlpha * pathCache[childAddress + i] + 255) >> 8);
                }
                if (2 * sourceRed < sourceAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else if (8 * backdropRed <= backdropAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha) * (3 - 8 * backdropRed / backdropAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else backdropRed = backdropRed * sourceAlpha + (System.Math.Sqrt(backdropRed / backdropAlpha) * backdropAlpha - backdropRed) * (2 * sourceRed - sourceAlpha) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                if (2 * sourceGreen < sourceAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else if (8 * backdropGreen <= backdropAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha) * (3 - 8 * backdropGreen / backdropAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else backdropGreen = backdropGreen * sourceAlpha + (System.Math.Sqrt(backdropGreen / backdropAlpha) * backdropAlpha - backdropGreen) * (2 * sourceGreen - sourceAlpha) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                if (2 * sourceBlue < sourceAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else if (8 * backdropBlue <= backdropAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha) * (3 - 8 * backdropBlue / backdropAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else backdropBlue = backdropBlue * sourceAlpha + (System.Math.Sqrt(backdropBlue / backdropAlpha) * backdropAlpha - backdropBlue) * (2 * sourceBlue - sourceAlpha) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                redChannelSource = (byte)(backdropRed * 255 + 0.5);
                greenChannelSource = (byte)(backdropGreen * 255 + 0.5);
                blueChannelSource = (byte)(backdropBlue * 255 + 0.5);
                alphaChannelSource = (byte)(actualPointerAlpha + alphaChannelSource - ((actualPointerAlpha * alphaChannelSource + 255) >> 8));
                // The four results go back to the same four bytes, with alpha last to match the
                // RGBA layout that was read.
                categoryList[parentValues + 4 * i + 0] = redChannelSource;
                categoryList[parentValues + 4 * i + 1] = greenChannelSource;
                categoryList[parentValues + 4 * i + 2] = blueChannelSource;
                categoryList[parentValues + 4 * i + 3] = alphaChannelSource;
            }
        }

        /// <summary>
        /// Solid-colour version of the previous overload. The colour arrives as a packed ARGB int,
        /// while the destination holds RGBA bytes, four per pixel, and the mask holds one byte per
        /// pixel from pathCache.
        /// </summary>
        internal override void DisableToolbox(byte[] categoryList, int parentValues, int nodeCache, int variableID, byte[] syncObjectEnabled, int pathCache)
        {
            byte redChannelSource, greenChannelSource, blueChannelSource, alphaChannelSource;
            // The int is split by ARGB bit positions even though the destination stores RGBA
            // bytes; channels are matched by name when written back, so the orders do not have to
            // agree.
            byte actualPointerAlpha = (byte)((variableID >> 24) & 255);
            byte actualPointerRed = (byte)((variableID >> 16) & 255);
            byte actualPointerGreen = (byte)((variableID >> 8) & 255);
            byte actualPointerBlue = (byte)((variableID >> 0) & 255);
            for (int i = 0; i < nodeCache; ++i)
            {
                if (syncObjectEnabled[pathCache + i] == 0)
                {
                    continue;
                }
                double sourceRed = actualPointerRed * syncObjectEnabled[pathCache + i] / (double)65025;
                double sourceGreen = actualPointerGreen * syncObjectEnabled[pathCache + i] / (double)65025;
                double sourceBlue = actualPointerBlue * syncObjectEnabled[pathCache + i] / (double)65025;
                double sourceAlpha = actualPointerAlpha * syncObjectEnabled[pathCache + i] / (double)65025;
                if (sourceAlpha <= 0)
                {
                    continue;
                }
                redChannelSource = categoryList[parentValues + 4 * i + 0];
                greenChannelSource = categoryList[parentValues + 4 * i + 1];
                blueChannelSource = categoryList[parentValues + 4 * i + 2];
                alphaChannelSource = categoryList[parentValues + 4 * i + 3];
                double backdropRed = redChannelSource / (double)255;
                double backdropGreen = greenChannelSource / (double)255;
                double backdropBlue = blueChannelSource / (double)255;
                double backdropAlpha = (alphaChannelSource == 0 ? 1 : alphaChannelSource) / (double)255;
                // As in the other solid-colour overload, the per-pixel alpha lives in its own
                // variable so the colour's alpha stays unscaled for later pixels.
                byte pixelAlpha = actualPointerAlpha;
                if (syncObjectEnabled[pathCache + i] < 255)
                {
                    pixelAlpha = (byte)((actualPointerAlpha * syncObjectEnabled[pathCache + i] + 255) >> 8);
                }
                if (2 * sourceRed < sourceAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else if (8 * backdropRed <= backdropAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha) * (3 - 8 * backdropRed / backdropAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else backdropRed = backdropRed * sourceAlpha + (System.Math.Sqrt(backdropRed / backdropAlpha) * backdropAlpha - backdropRed) * (2 * sourceRed - sourceAlpha) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                if (2 * sourceGreen < sourceAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else if (8 * backdropGreen <= backdropAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha) * (3 - 8 * backdropGreen / backdropAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else backdropGreen = backdropGreen * sourceAlpha + (System.Math.Sqrt(backdropGreen / backdropAlpha) * backdropAlpha - backdropGreen) * (2 * sourceGreen - sourceAlpha) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                if (2 * sourceBlue < sourceAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else if (8 * backdropBlue <= backdropAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha) * (3 - 8 * backdropBlue / backdropAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else backdropBlue = backdropBlue * sourceAlpha + (System.Math.Sqrt(backdropBlue / backdropAlpha) * backdropAlpha - backdropBlue) * (2 * sourceBlue - sourceAlpha) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                redChannelSource = (byte)(backdropRed * 255 + 0.5);
                greenChannelSource = (byte)(backdropGreen * 255 + 0.5);
                blueChannelSource = (byte)(backdropBlue * 255 + 0.5);
                // The alpha union combines mask-scaled colour alpha with the stored destination
                // alpha byte, not the substituted 1 used when that byte is 0.
                alphaChannelSource = (byte)(pixelAlpha + alphaChannelSource - ((pixelAlpha * alphaChannelSource + 255) >> 8));
                // Bytes are written back at the offsets they were read from, in R, G, B, A order.
                categoryList[parentValues + 4 * i + 0] = redChannelSource;
                categoryList[parentValues + 4 * i + 1] = greenChannelSource;
                categoryList[parentValues + 4 * i + 2] = blueChannelSource;
                categoryList[parentValues + 4 * i + 3] = alphaChannelSource;
            }
        }

        /// <summary>
        /// Blends RGBA byte source pixels (four bytes each, from syncObjectEnabled) onto a
        /// destination with three bytes per pixel (red, green, blue) and no alpha. Destination
        /// pixel i starts at parentValues + 3 × i and mask byte i is at childAddress + i.
        /// </summary>
        internal override void ViewPath(byte[] categoryList, int parentValues, int nodeCache, byte[] variableID, int syncObjectEnabled, byte[] pathCache, int childAddress)
        {
            byte redChannelSource, greenChannelSource, blueChannelSource, alphaChannelSource;
            byte actualPointerAlpha, actualPointerRed, actualPointerGreen, actualPointerBlue;
            for (int i = 0; i < nodeCache; ++i)
            {
                if (pathCache[childAddress + i] == 0)
                {
                    continue;
                }
                actualPointerRed = variableID[syncObjectEnabled + 4 * i + 0];
                actualPointerGreen = variableID[syncObjectEnabled + 4 * i + 1];
                actualPointerBlue = variableID[syncObjectEnabled + 4 * i + 2];
                actualPointerAlpha = variableID[syncObjectEnabled + 4 * i + 3];
                double sourceRed = actualPointerRed * pathCache[childAddress + i] / (double)65025;
                double sourceGreen = actualPointerGreen * pathCache[childAddress + i] / (double)65025;
                double sourceBlue = actualPointerBlue * pathCache[childAddress + i] / (double)65025;
                double sourceAlpha = actualPointerAlpha * pathCache[childAddress + i] / (double)65025;
                if (sourceAlpha <= 0)
                {
                    continue;
                }
                // The destination stride is 3 while the source stride is 4; mixing them up would
                // shift every later pixel.
                redChannelSource = categoryList[parentValues + 3 * i + 0];
                greenChannelSource = categoryList[parentValues + 3 * i + 1];
                blueChannelSource = categoryList[parentValues + 3 * i + 2];
                // With no stored alpha, the destination counts as opaque, so backdropAlpha becomes
                // 1: the source × (1 − backdropAlpha) terms vanish and backdropRed / backdropAlpha
                // equals backdropRed.
                alphaChannelSource = 255;
                double backdropRed = redChannelSource / (double)255;
                double backdropGreen = greenChannelSource / (double)255;
                double backdropBlue = blueChannelSource / (double)255;
                double backdropAlpha = (alphaChannelSource == 0 ? 1 : alphaChannelSource) / (double)255;
                if (pathCache[childAddress + i] < 255)
                {
                    actualPointerAlpha = (byte)((actualPointerAlpha * pathCache[childAddress + i] + 255) >> 8);
                }
                // The blend still weights by sourceAlpha, so a source that is half transparent or
                // half covered keeps about half of the original colour through backdrop × (1 −
                // sourceAlpha).
                if (2 * sourceRed < sourceAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else if (8 * backdropRed <= backdropAlpha) backdropRed = backdropRed * (sourceAlpha + (1 - backdropRed / backdropAlpha) * (2 * sourceRed - sourceAlpha) * (3 - 8 * backdropRed / backdropAlpha)) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                else backdropRed = backdropRed * sourceAlpha + (System.Math.Sqrt(backdropRed / backdropAlpha) * backdropAlpha - backdropRed) * (2 * sourceRed - sourceAlpha) + sourceRed * (1 - backdropAlpha) + backdropRed * (1 - sourceAlpha);
                if (2 * sourceGreen < sourceAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else if (8 * backdropGreen <= backdropAlpha) backdropGreen = backdropGreen * (sourceAlpha + (1 - backdropGreen / backdropAlpha) * (2 * sourceGreen - sourceAlpha) * (3 - 8 * backdropGreen / backdropAlpha)) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                else backdropGreen = backdropGreen * sourceAlpha + (System.Math.Sqrt(backdropGreen / backdropAlpha) * backdropAlpha - backdropGreen) * (2 * sourceGreen - sourceAlpha) + sourceGreen * (1 - backdropAlpha) + backdropGreen * (1 - sourceAlpha);
                if (2 * sourceBlue < sourceAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else if (8 * backdropBlue <= backdropAlpha) backdropBlue = backdropBlue * (sourceAlpha + (1 - backdropBlue / backdropAlpha) * (2 * sourceBlue - sourceAlpha) * (3 - 8 * backdropBlue / backdropAlpha)) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                else backdropBlue = backdropBlue * sourceAlpha + (System.Math.Sqrt(backdropBlue / backdropAlpha) * backdropAlpha - backdropBlue) * (2 * sourceBlue - sourceAlpha) + sourceBlue * (1 - backdropAlpha) + backdropBlue * (1 - sourceAlpha);
                // The results are rounded to the nearest byte as in the other overloads before
                // being stored.
                redChannelSource = (byte)(backdropRed * 255 + 0.5);
                greenChannelSource = (byte)(backdropGreen * 255 + 0.5);
                blueChannelSource = (byte)(backdropBlue * 255 + 0.5);
                // Only the three colour bytes are written, since the destination has no alpha byte
                // to update.
                categoryList[parentValues + 3 * i + 0] = redChannelSource;
                categoryList[parentValues + 3 * i + 1] = greenChannelSource;
                categoryList[parentValues + 3 * i + 2] = blueChannelSource;
            }
        }
    }
}

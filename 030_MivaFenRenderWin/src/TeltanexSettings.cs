/*
 * Composites a masked source onto a destination buffer in place with the premultiplied hard-light
 * formula. For each channel it takes a multiply branch when twice the source channel is below the
 * source alpha, and a screen-like branch otherwise. It overrides the same StreamTree hooks over
 * the same layouts as StreamLoader: packed ARGB ints, four-byte r,g,b,a runs, opaque three-byte
 * r,g,b runs and single gray bytes, each with a per-pixel source array or one packed color. Per
 * pixel, every method skips a zero mask, scales the source by the mask when it is below 255, skips
 * a zero scaled alpha, blends and writes back. Colors enter the formula as they stand, with no
 * premultiply or unpremultiply step around it.
 */
using System.Drawing.Imaging;
using MivaFen;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds no fields and has an empty constructor, so calls share no instance state.
    /// </summary>
    internal class TeltanexSettings : StreamTree
    {

        #region Constructor

        public TeltanexSettings()
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Per-pixel packed ARGB source (keywordsID from lastCaption) into packed ARGB destination
        /// (valuesCount from handlerCollection), masked by lineAvailable from nextMessage. Source,
        /// destination and mask each advance one element per pixel.
        /// </summary>
        internal override void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte a, r, g, b, q, j, k, l;
            for (int i = 0; i < userDataLength; i++)
            {
                // A zero mask byte leaves the destination pixel untouched.
                if (lineAvailable[nextMessage + i] != 0x00)
                {
                    q = (byte)((keywordsID[lastCaption + i] >> 24) & 0xff);
                    j = (byte)((keywordsID[lastCaption + i] >> 16) & 0xff);
                    k = (byte)((keywordsID[lastCaption + i] >> 8) & 0xff);
                    l = (byte)(keywordsID[lastCaption + i] & 0xff);

                    // In the hard-light set the mask scales the source alpha and its color
                    // channels. Skipping a mask of 255 is only a shortcut: with the bias it
                    // returns q unchanged, e.g. (200 * 255 + 255) >> 8 = 200.
                    if (lineAvailable[nextMessage + i] < 0xff)
                    {
                        q = (byte)((q * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        j = (byte)((j * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        k = (byte)((k * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        l = (byte)((l * lineAvailable[nextMessage + i] + 0xff) >> 8);
                    }

                    // A source with no alpha left after masking changes nothing.
                    if (q != 0x00)
                    {
                        // Destination unpacked with alpha in the top byte.
                        a = (byte)((valuesCount[handlerCollection + i] >> 24) & 0xff);
                        r = (byte)((valuesCount[handlerCollection + i] >> 16) & 0xff);
                        g = (byte)((valuesCount[handlerCollection + i] >> 8) & 0xff);
                        b = (byte)(valuesCount[handlerCollection + i] & 0xff);

                        // deff is the destination's transparency and seff the source's. The terms
                        // j * deff and r * seff carry each side through where the other is
                        // transparent. mull = q * a is the product of both alphas, used by the
                        // second branch.
                        byte deff = (byte)(0xff - a);
                        byte seff = (byte)(0xff - q);
                        int mull = q * a;

                        // Hard light per channel, summed in 255·255 units and divided by 256
                        // through >> 8. With an opaque pair (q = a = 255, so deff = seff = 0), j =
                        // 100 and r = 200 take the first branch: 2·100·200 = 40000 >> 8 = 156.
                        // With j = 200 and r = 100, the second branch gives 65025 − 2·155·55 + 255
                        // = 48230 >> 8 = 188. Only the second branch adds the 0xff bias.
                        r = (byte)(((2 * j) < q ? (2 * j * r + j * deff + r * seff) : (mull - 2 * (a - r) * (q - j) + j * deff + r * seff + 0xff)) >> 8);
                        g = (byte)(((2 * k) < q ? (2 * k * g + k * deff + g * seff) : (mull - 2 * (a - g) * (q - k) + k * deff + g * seff + 0xff)) >> 8);
                        b = (byte)(((2 * l) < q ? (2 * l * b + l * deff + b * seff) : (mull - 2 * (a - b) * (q - l) + l * deff + b * seff + 0xff)) >> 8);

                        // Alpha uses the rule q + a − q·a/255, the same as in StreamLoader.
                        a = (byte)(q + a - (byte)((q * a + 0xff) >> 8));

                        // Repacked as ARGB; the int is negative whenever the new alpha is 128 or
                        // more.
                        valuesCount[handlerCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Same hard-light blend, with one packed ARGB color for every pixel and the mask
        /// lastCaption read from lineAvailable.
        /// </summary>
        internal override void DetachFunction(int[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a, r, g, b, q, j, k, l;
            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0x00)
                {
                    // Unpacked inside the loop because the mask scaling overwrites q, j, k and l
                    // for each pixel.
                    q = (byte)((keywordsID >> 24) & 0xff);
                    j = (byte)((keywordsID >> 16) & 0xff);
                    k = (byte)((keywordsID >> 8) & 0xff);
                    l = (byte)(keywordsID & 0xff);

                    if (lastCaption[lineAvailable + i] < 0xff)
                    {
                        q = (byte)((q * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        j = (byte)((j * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        k = (byte)((k * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        l = (byte)((l * lastCaption[lineAvailable + i] + 0xff) >> 8);
                    }

                    // Zero masked alpha leaves the pixel unchanged.
                    if (q != 0x00)
                    {
                        a = (byte)((valuesCount[handlerCollection + i] >> 24) & 0xff);
                        r = (byte)((valuesCount[handlerCollection + i] >> 16) & 0xff);
                        g = (byte)((valuesCount[handlerCollection + i] >> 8) & 0xff);
                        b = (byte)(valuesCount[handlerCollection + i] & 0xff);

                        byte deff = (byte)(0xff - a);
                        byte seff = (byte)(0xff - q);
                        int mull = q * a;

                        r = (byte)(((2 * j) < q ? (2 * j * r + j * deff + r * seff) : (mull - 2 * (a - r) * (q - j) + j * deff + r * seff + 0xff)) >> 8);
                        g = (byte)(((2 * k) < q ? (2 * k * g + k * deff + g * seff) : (mull - 2 * (a - g) * (q - k) + k * deff + g * seff + 0xff)) >> 8);
                        b = (byte)(((2 * l) < q ? (2 * l * b + l * deff + b * seff) : (mull - 2 * (a - b) * (q - l) + l * deff + b * seff + 0xff)) >> 8);

                        a = (byte)(q + a - (byte)((q * a + 0xff) >> 8));

                        valuesCount[handlerCollection + i] = (a << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
        }

        /// <summary>
        /// Four bytes per pixel in r, g, b, a order for both source and destination, at offset + i
        /// * 4; the mask advances one byte per pixel.
        /// </summary>
        internal override void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte a, r, g, b, q, j, k, l;
            for (int i = 0; i < userDataLength; i++)
            {

                if (lineAvailable[nextMessage + i] != 0x00)
                {
                    // Alpha is the fourth byte in this layout.
                    j = keywordsID[lastCaption + i * 4];
                    k = keywordsID[lastCaption + i * 4 + 1];
                    l = keywordsID[lastCaption + i * 4 + 2];
                    q = keywordsID[lastCaption + i * 4 + 3];

                    if (lineAvailable[nextMessage + i] < 0xff)
                    {
                        q = (byte)((q * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        j = (byte)((j * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        k = (byte)((k * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        l = (byte)((l * lineAvailable[nextMessage + i] + 0xff) >> 8);
                    }

                    // Skipped when masking leaves no source alpha.
                    if (q != 0x00)
                    {
                        r = valuesCount[handlerCollection + i * 4];
                        g = valuesCount[handlerCollection + i * 4 + 1];
                        b = valuesCount[handlerCollection + i * 4 + 2];
                        a = valuesCount[handlerCollection + i * 4 + 3];

                        byte deff = (byte)(0xff - a);
                        byte seff = (byte)(0xff - q);
                        int mull = q * a;
                        // Same per-channel branches as the packed overloads, applied to channels
                        // read straight from the bytes.
                        r = (byte)(((2 * j) < q ? (2 * j * r + j * deff + r * seff) : (mull - 2 * (a - r) * (q - j) + j * deff + r * seff + 0xff)) >> 8);
                        g = (byte)(((2 * k) < q ? (2 * k * g + k * deff + g * seff) : (mull - 2 * (a - g) * (q - k) + k * deff + g * seff + 0xff)) >> 8);
                        b = (byte)(((2 * l) < q ? (2 * l * b + l * deff + b * seff) : (mull - 2 * (a - b) * (q - l) + l * deff + b * seff + 0xff)) >> 8);

                        a = (byte)(q + a - (byte)((q * a + 0xff) >> 8));

                        // Written back in the order read, alpha last.
                        valuesCount[handlerCollection + i * 4] = r;
                        valuesCount[handlerCollection + i * 4 + 1] = g;
                        valuesCount[handlerCollection + i * 4 + 2] = b;
                        valuesCount[handlerCollection + i * 4 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte destination with one packed ARGB source color for every pixel; the packed
        /// color keeps alpha in its top byte.
        /// </summary>
        internal override void DetachFunction(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte a, r, g, b, q, j, k, l;
            for (int i = 0; i < userDataLength; i++)
            {

                if (lastCaption[lineAvailable + i] != 0x00)
                {
                    q = (byte)((keywordsID >> 24) & 0xff);
                    j = (byte)((keywordsID >> 16) & 0xff);
                    k = (byte)((keywordsID >> 8) & 0xff);
                    l = (byte)(keywordsID & 0xff);

                    if (lastCaption[lineAvailable + i] < 0xff)
                    {
                        q = (byte)((q * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        j = (byte)((j * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        k = (byte)((k * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        l = (byte)((l * lastCaption[lineAvailable + i] + 0xff) >> 8);
                    }

                    // Zero masked alpha leaves the pixel unchanged.
                    if (q != 0x00)
                    {
                        r = valuesCount[handlerCollection + i * 4];
                        g = valuesCount[handlerCollection + i * 4 + 1];
                        b = valuesCount[handlerCollection + i * 4 + 2];
                        a = valuesCount[handlerCollection + i * 4 + 3];

                        byte deff = (byte)(0xff - a);
                        byte seff = (byte)(0xff - q);
                        int mull = q * a;
                        r = (byte)(((2 * j) < q ? (2 * j * r + j * deff + r * seff) : (mull - 2 * (a - r) * (q - j) + j * deff + r * seff + 0xff)) >> 8);
                        g = (byte)(((2 * k) < q ? (2 * k * g + k * deff + g * seff) : (mull - 2 * (a - g) * (q - k) + k * deff + g * seff + 0xff)) >> 8);
                        b = (byte)(((2 * l) < q ? (2 * l * b + l * deff + b * seff) : (mull - 2 * (a - b) * (q - l) + l * deff + b * seff + 0xff)) >> 8);

                        a = (byte)(q + a - (byte)((q * a + 0xff) >> 8));

                        valuesCount[handlerCollection + i * 4] = r;
                        valuesCount[handlerCollection + i * 4 + 1] = g;
                        valuesCount[handlerCollection + i * 4 + 2] = b;
                        valuesCount[handlerCollection + i * 4 + 3] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination with no alpha, taken as opaque with fa = 255. The source is four
        /// bytes per pixel, and no alpha is written.
        /// </summary>
        internal override void ClearPath(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte fa = 0xff;
            byte r, g, b, q, j, k, l;
            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0x00)
                {
                    j = keywordsID[lastCaption + i * 4];
                    k = keywordsID[lastCaption + i * 4 + 1];
                    l = keywordsID[lastCaption + i * 4 + 2];
                    q = keywordsID[lastCaption + i * 4 + 3];

                    if (lineAvailable[nextMessage + i] < 0xff)
                    {
                        q = (byte)((q * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        j = (byte)((j * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        k = (byte)((k * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        l = (byte)((l * lineAvailable[nextMessage + i] + 0xff) >> 8);
                    }

                    if (q != 0x00)
                    {
                        // Destination advances three bytes per pixel while the mask advances one.
                        r = valuesCount[handlerCollection + i * 3];
                        g = valuesCount[handlerCollection + i * 3 + 1];
                        b = valuesCount[handlerCollection + i * 3 + 2];

                        // With fa = 255, deff is 0, so the j * deff term drops out and mull is q *
                        // 255. For example, q = 255, j = 100 and r = 200 give 40000 >> 8 = 156, as
                        // with an opaque destination in the packed overload.
                        byte deff = (byte)(0xff - fa);
                        byte seff = (byte)(0xff - q);
                        int mull = q * fa;
                        r = (byte)(((2 * j) < q ? (2 * j * r + j * deff + r * seff) : (mull - 2 * (fa - r) * (q - j) + j * deff + r * seff + 0xff)) >> 8);
                        g = (byte)(((2 * k) < q ? (2 * k * g + k * deff + g * seff) : (mull - 2 * (fa - g) * (q - k) + k * deff + g * seff + 0xff)) >> 8);
                        b = (byte)(((2 * l) < q ? (2 * l * b + l * deff + b * seff) : (mull - 2 * (fa - b) * (q - l) + l * deff + b * seff + 0xff)) >> 8);

                        // Only the three color bytes are written, since the opaque destination
                        // keeps no alpha.
                        valuesCount[handlerCollection + i * 3] = r;
                        valuesCount[handlerCollection + i * 3 + 1] = g;
                        valuesCount[handlerCollection + i * 3 + 2] = b;
                    }
                }
            }
        }

        /// <summary>
        /// Opaque three-byte destination with one packed ARGB source color for every pixel.
        /// </summary>
        internal override void ClearPath(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte fa = 0xff;
            byte r, g, b, q, j, k, l;
            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0x00)
                {
                    // Unpacked per pixel because the mask scaling overwrites these values.
                    q = (byte)((keywordsID >> 24) & 0xff);
                    j = (byte)((keywordsID >> 16) & 0xff);
                    k = (byte)((keywordsID >> 8) & 0xff);
                    l = (byte)(keywordsID & 0xff);

                    if (lastCaption[lineAvailable + i] < 0xff)
                    {
                        q = (byte)((q * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        j = (byte)((j * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        k = (byte)((k * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        l = (byte)((l * lastCaption[lineAvailable + i] + 0xff) >> 8);
                    }
                    if (q != 0x00)
                    {
                        // Destination advances three bytes per pixel while the mask advances one.
                        r = valuesCount[handlerCollection + i * 3];
                        g = valuesCount[handlerCollection + i * 3 + 1];
                        b = valuesCount[handlerCollection + i * 3 + 2];


                        byte deff = (byte)(0xff - fa);
                        byte seff = (byte)(0xff - q);
                        int mull = q * fa;
                        r = (byte)(((2 * j) < q ? (2 * j * r + j * deff + r * seff) : (mull - 2 * (fa - r) * (q - j) + j * deff + r * seff + 0xff)) >> 8);
                        g = (byte)(((2 * k) < q ? (2 * k * g + k * deff + g * seff) : (mull - 2 * (fa - g) * (q - k) + k * deff + g * seff + 0xff)) >> 8);
                        b = (byte)(((2 * l) < q ? (2 * l * b + l * deff + b * seff) : (mull - 2 * (fa - b) * (q - l) + l * deff + b * seff + 0xff)) >> 8);

                        valuesCount[handlerCollection + i * 3] = r;
                        valuesCount[handlerCollection + i * 3 + 1] = g;
                        valuesCount[handlerCollection + i * 3 + 2] = b;
                    }
                }
            }
        }


        /// <summary>
        /// Single-byte destination with a source of two bytes per pixel, gray then alpha. The
        /// hard-light formula runs once, on the gray channel, with the destination taken as opaque.
        /// </summary>
        internal override void RebuildFunction(byte[] valuesCount, int handlerCollection, int userDataLength, byte[] keywordsID, int lastCaption, byte[] lineAvailable, int nextMessage)
        {
            byte fa = 0xff;
            byte a, q, gray;
            for (int i = 0; i < userDataLength; i++)
            {
                if (lineAvailable[nextMessage + i] != 0x00)
                {
                    gray = keywordsID[lastCaption + i * 2];
                    q = keywordsID[lastCaption + i * 2 + 1];

                    if (lineAvailable[nextMessage + i] < 0xff)
                    {
                        q = (byte)((q * lineAvailable[nextMessage + i] + 0xff) >> 8);
                        gray = (byte)((gray * lineAvailable[nextMessage + i] + 0xff) >> 8);
                    }

                    // Zero masked alpha leaves the byte unchanged.
                    if (q != 0x00)
                    {
                        a = valuesCount[handlerCollection + i];


                        byte deff = (byte)(0xff - fa);
                        byte seff = (byte)(0xff - q);
                        int mull = q * fa;

                        // With fa = 255, deff is 0. For example, q = 255, gray = 64 and a = 128
                        // take the first branch: 2·64·128 = 16384 >> 8 = 64.
                        a = (byte)(((2 * gray) < q ? (2 * gray * a + gray * deff + a * seff) : (mull - 2 * (fa - a) * (q - gray) + gray * deff + a * seff + 0xff)) >> 8);

                        valuesCount[handlerCollection + i] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Single-byte destination with one packed source value: alpha in bits 8–15 and gray in
        /// bits 0–7. Higher bits are ignored.
        /// </summary>
        internal override void RebuildFunction(byte[] valuesCount, int handlerCollection, int userDataLength, int keywordsID, byte[] lastCaption, int lineAvailable)
        {
            byte fa = 0xff;
            byte a, q, gray;
            for (int i = 0; i < userDataLength; i++)
            {
                if (lastCaption[lineAvailable + i] != 0x00)
                {
                    // Unpacked per pixel because the mask scaling overwrites q and gray.
                    q = (byte)((keywordsID >> 8) & 0xff);
                    gray = (byte)(keywordsID & 0xff);

                    if (lastCaption[lineAvailable + i] < 0xff)
                    {
                        q = (byte)((q * lastCaption[lineAvailable + i] + 0xff) >> 8);
                        gray = (byte)((gray * lastCaption[lineAvailable + i] + 0xff) >> 8);
                    }
                    if (q != 0x00)
                    {
                        a = valuesCount[handlerCollection + i];


                        byte deff = (byte)(0xff - fa);
                        byte seff = (byte)(0xff - q);
                        int mull = q * fa;

                        // Example of the second branch: q = 255, gray = 200 and a = 100 give 65025
                        // − 2·155·55 + 255 = 48230 >> 8 = 188.
                        a = (byte)(((2 * gray) < q ? (2 * gray * a + gray * deff + a * seff) : (mull - 2 * (fa - a) * (q - gray) + gray * deff + a * seff + 0xff)) >> 8);

                        valuesCount[handlerCollection + i] = a;
                    }
                }
            }
        }

        #endregion

    }
}

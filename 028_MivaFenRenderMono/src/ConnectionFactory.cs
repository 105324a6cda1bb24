/*
 * Blends a source into a destination buffer in place with double-precision arithmetic, mixing each
 * channel as d*(1 - a) + s*a and truncating to a byte. The mask byte scales source alpha, either
 * with integers as (Sa*m + 255) >> 8 or with doubles as m*Sa/255/255. Where the destination stores
 * an alpha (ARGB ints, RGBA bytes, value-alpha pairs), a non-opaque destination first gets the
 * union alpha Da + a - Da*a, and the source weight is divided by it. Three-byte RGB and one-byte
 * destinations have no alpha and use the plain mix. Pixels whose mask or effective alpha is zero
 * are skipped.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Has no fields; every result depends only on the arguments and on the destination elements it
    /// rewrites.
    /// </summary>
    internal class ConnectionFactory : AspectService
    {
        public ConnectionFactory()
        {

        }

        /// <summary>
        /// Packed-ARGB version with a per-pixel source. Destination pixel i is
        /// syncObjectHandle[firstNode + i], its source is handlerID[nodeID + i] and its mask is
        /// lastCaption[optionsLength + i]. The mask is always multiplied in, even when it is 255.
        /// </summary>
        internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            double alpha;
            double maskAlpha;
            double layerAlpha;
            byte alphaByte;
            byte resultAlphaByte;
            byte r, g, b;
            byte br, bg, bb;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                // The scaled alpha reaches 255 only when source alpha and mask are both 255, since
                // (65025 + 255) >> 8 = 255. It is 0 only when either one is 0.
                alphaByte = (byte)((((handlerID[nodeID + fillIndex] >> 24) & 0xff) * lastCaption[optionsLength + fillIndex] + 255) >> 8);
                if (alphaByte != 0)
                {
                    if (alphaByte == 255)
                    {
                        // A fully opaque result is the source itself, so the whole source int,
                        // alpha included, replaces the destination without any arithmetic.
                        syncObjectHandle[firstNode + fillIndex] = handlerID[nodeID + fillIndex];
                    }
                    else
                    {
                        r = (byte)((handlerID[nodeID + fillIndex] >> 16) & 0xff);
                        g = (byte)((handlerID[nodeID + fillIndex] >> 8) & 0xff);
                        b = (byte)(handlerID[nodeID + fillIndex] & 0xff);
                        resultAlphaByte = (byte)((syncObjectHandle[firstNode + fillIndex] >> 24) & 0xff);
                        br = (byte)((syncObjectHandle[firstNode + fillIndex] >> 16) & 0xff);
                        bg = (byte)((syncObjectHandle[firstNode + fillIndex] >> 8) & 0xff);
                        bb = (byte)(syncObjectHandle[firstNode + fillIndex] & 0xff);

                        alpha = alphaByte / 255d;
                        // An opaque destination keeps alpha 255 and uses the weight directly.
                        // Otherwise the new alpha is the union Da + a - Da*a, and the source
                        // weight becomes a divided by it. Over a fully transparent destination
                        // that weight is exactly 1, so the color becomes the source color.
                        if (resultAlphaByte != 0xff)
                        {
                            layerAlpha = resultAlphaByte / 255d;
                            layerAlpha = layerAlpha + alpha - layerAlpha * alpha;
                            // The cast truncates: a = 128/255 over Da = 128 gives about 0.752,
                            // which times 255 is about 191.75 and is stored as 191.
                            resultAlphaByte = (byte)(layerAlpha * 255d);
                            alpha = alpha / layerAlpha;
                        }
                        // The weight never exceeds 1, because the union alpha is at least a. Each
                        // channel is therefore a weighted mean of two bytes and stays within
                        // 0..255 before the truncating cast.
                        maskAlpha = 1d - alpha;
                        bb = (byte)(bb * maskAlpha + b * alpha);
                        bg = (byte)(bg * maskAlpha + g * alpha);
                        br = (byte)(br * maskAlpha + r * alpha);
                        syncObjectHandle[firstNode + fillIndex] = (resultAlphaByte << 24) + (br << 16) + (bg << 8) + bb;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color version for packed ints: the fill components are unpacked once, and the mask
        /// of pixel i is nodeID[lastCaption + i].
        /// </summary>
        internal override void BatchBuildTeltanex(int[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte alphaByte, a, r, g, b;
            byte fillsA = (byte)((handlerID >> 24) & 0xff);
            byte fillsR = (byte)((handlerID >> 16) & 0xff);
            byte fillsG = (byte)((handlerID >> 8) & 0xff);
            byte fillsB = (byte)(handlerID & 0xff);
            double fillsAlpha;
            double maskAlpha;
            double layerAlpha;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                alphaByte = (byte)((fillsA * nodeID[lastCaption + fillIndex] + 255) >> 8);
                if (alphaByte != 0)
                {
                    if (alphaByte == 255)
                    {
                        // alphaByte is 255 only when fillsA and the mask are both 255, so the
                        // stored color is handlerID with alpha 255.
                        syncObjectHandle[firstNode + fillIndex] = handlerID;
                    }
                    else
                    {
                        // Here r holds bits 24–31 of the destination, which play the alpha role.
                        // g, b and a hold bits 16–23, 8–15 and 0–7 and are mixed with fillsR,
                        // fillsG and fillsB, so the layout matches the per-pixel ARGB overload.
                        r = (byte)((syncObjectHandle[firstNode + fillIndex] >> 24) & 0xff);
                        g = (byte)((syncObjectHandle[firstNode + fillIndex] >> 16) & 0xff);
                        b = (byte)((syncObjectHandle[firstNode + fillIndex] >> 8) & 0xff);
                        a = (byte)(syncObjectHandle[firstNode + fillIndex] & 0xff);

                        fillsAlpha = alphaByte / 255d;
                        if (r != 0xff)
                        {
                            layerAlpha = r / 255d;
                            layerAlpha = layerAlpha + fillsAlpha - layerAlpha * fillsAlpha;
                            r = (byte)(layerAlpha * 255d);
                            fillsAlpha = fillsAlpha / layerAlpha;
                        }
                        maskAlpha = 1d - fillsAlpha;
                        a = (byte)(a * maskAlpha + fillsB * fillsAlpha);
                        b = (byte)(b * maskAlpha + fillsG * fillsAlpha);
                        g = (byte)(g * maskAlpha + fillsR * fillsAlpha);
                        syncObjectHandle[firstNode + fillIndex] = (r << 24) + (g << 16) + (b << 8) + a;
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte version with four-byte source and destination pixels at 4*i past their
        /// offsets. There is no opaque shortcut, so every visible pixel goes through the
        /// double-precision mix.
        /// </summary>
        internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            double alpha;
            double maskAlpha;
            double layerAlpha;
            byte alphaByte;
            byte resultAlphaByte;
            byte r, g, b;
            byte br, bg, bb;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                // A zero mask here, or a zero source alpha just below, leaves the destination
                // bytes untouched.
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    alphaByte = handlerID[nodeID + 4 * fillIndex + 3];
                    if (alphaByte != 0)
                    {
                        r = handlerID[nodeID + 4 * fillIndex];
                        g = handlerID[nodeID + 4 * fillIndex + 1];
                        b = handlerID[nodeID + 4 * fillIndex + 2];
                        br = syncObjectHandle[firstNode + 4 * fillIndex];
                        bg = syncObjectHandle[firstNode + 4 * fillIndex + 1];
                        bb = syncObjectHandle[firstNode + 4 * fillIndex + 2];
                        resultAlphaByte = syncObjectHandle[firstNode + 4 * fillIndex + 3];

                        // The int product m*Sa is divided twice by 255.0 to map it to 0..1. Mask
                        // 255 and alpha 255 give exactly 1.0, so the result color equals the
                        // source and the alpha becomes 255.
                        alpha = (lastCaption[optionsLength + fillIndex] * alphaByte / 255.0) / 255.0;
                        if (resultAlphaByte != 0xff)
                        {
                            layerAlpha = resultAlphaByte / 255d;
                            layerAlpha = layerAlpha + alpha - layerAlpha * alpha;
                            resultAlphaByte = (byte)(layerAlpha * 255d);
                            alpha = alpha / layerAlpha;
                        }
                        maskAlpha = 1d - alpha;
                        bb = (byte)(bb * maskAlpha + b * alpha);
                        bg = (byte)(bg * maskAlpha + g * alpha);
                        br = (byte)(br * maskAlpha + r * alpha);

                        syncObjectHandle[firstNode + 4 * fillIndex] = br;
                        syncObjectHandle[firstNode + 4 * fillIndex + 1] = bg;
                        syncObjectHandle[firstNode + 4 * fillIndex + 2] = bb;
                        syncObjectHandle[firstNode + 4 * fillIndex + 3] = resultAlphaByte;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color into RGBA bytes: the mask of pixel i is nodeID[lastCaption + i]. Source
        /// alpha is tested for zero before the mask scales it with (Sa*m + 255) &gt;&gt; 8.
        /// </summary>
        internal override void BatchBuildTeltanex(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte alphaByte, a, r, g, b;
            byte fillsR = (byte)((handlerID >> 16) & 0xff);
            byte fillsG = (byte)((handlerID >> 8) & 0xff);
            byte fillsB = (byte)(handlerID & 0xff);
            double fillsAlpha;
            double maskAlpha;
            double layerAlpha;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (nodeID[lastCaption + fillIndex] != 0)
                {
                    alphaByte = (byte)((handlerID >> 24) & 0xff);
                    if (alphaByte != 0)
                    {
                        alphaByte = (byte)((alphaByte * nodeID[lastCaption + fillIndex] + 255) >> 8);
                        if (alphaByte == 255)
                        {
                            // An opaque result writes the fill color directly with alpha 255 and
                            // skips the mix.
                            syncObjectHandle[firstNode + 4 * fillIndex] = fillsR;
                            syncObjectHandle[firstNode + 4 * fillIndex + 1] = fillsG;
                            syncObjectHandle[firstNode + 4 * fillIndex + 2] = fillsB;
                            syncObjectHandle[firstNode + 4 * fillIndex + 3] = alphaByte;
                        }
                        else
                        {
                            r = syncObjectHandle[firstNode + 4 * fillIndex];
                            g = syncObjectHandle[firstNode + 4 * fillIndex + 1];
                            b = syncObjectHandle[firstNode + 4 * fillIndex + 2];
                            a = syncObjectHandle[firstNode + 4 * fillIndex + 3];

                            fillsAlpha = alphaByte / 255d;
                            // Same union-alpha step as the per-pixel overloads, applied to the
                            // destination alpha byte a.
                            if (a != 255)
                            {
                                layerAlpha = a / 255d;
                                layerAlpha = layerAlpha + fillsAlpha - layerAlpha * fillsAlpha;
                                a = (byte)(layerAlpha * 255d);
                                fillsAlpha = fillsAlpha / layerAlpha;
                            }
                            maskAlpha = 1d - fillsAlpha;
                            b = (byte)(b * maskAlpha + fillsB * fillsAlpha);
                            g = (byte)(g * maskAlpha + fillsG * fillsAlpha);
                            r = (byte)(r * maskAlpha + fillsR * fillsAlpha);

                            syncObjectHandle[firstNode + 4 * fillIndex] = r;
                            syncObjectHandle[firstNode + 4 * fillIndex + 1] = g;
                            syncObjectHandle[firstNode + 4 * fillIndex + 2] = b;
                            syncObjectHandle[firstNode + 4 * fillIndex + 3] = a;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination, with a two-byte source of value then alpha at nodeID + 2*i. The
        /// destination has no alpha, so the value is mixed directly. With the mask and source alpha
        /// both 255 the weight is 1.0, and the destination value is replaced by the source value.
        /// </summary>
        internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            byte ma, r, ca;
            double alpha;
            double maskAlpha;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    ma = handlerID[nodeID + 2 * fillIndex + 1];
                    if (ma != 0)
                    {
                        r = handlerID[nodeID + 2 * fillIndex];
                        ca = syncObjectHandle[firstNode + fillIndex];
                        alpha = (lastCaption[optionsLength + fillIndex] * ma / 255.0) / 255.0;
                        maskAlpha = 1d - alpha;
                        ca = (byte)(ca * maskAlpha + r * alpha);
                        syncObjectHandle[firstNode + fillIndex] = ca;
                    }
                }
            }
        }

        /// <summary>
        /// Solid version for one-byte destinations: the low byte of handlerID is the value and bits
        /// 8–15 are its alpha. A zero alpha skips the loop entirely and leaves the buffer
        /// untouched.
        /// </summary>
        internal override void CloneDirectory(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte ca;
            byte ma = (byte)((handlerID >> 8) & 0xff);
            if (ma != 0)
            {
                byte r = (byte)(handlerID & 0xff);
                double alpha;
                double maskAlpha;
                for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
                {
                    if (nodeID[lastCaption + fillIndex] != 0)
                    {
                        ca = syncObjectHandle[firstNode + fillIndex];
                        alpha = (nodeID[lastCaption + fillIndex] * ma / 255.0) / 255.0;
                        maskAlpha = 1d - alpha;
                        ca = (byte)(ca * maskAlpha + r * alpha);
                        syncObjectHandle[firstNode + fillIndex] = ca;
                    }
                }
            }
        }

        /// <summary>
        /// Two-byte destination of value then alpha at firstNode + 2*i. Like the RGBA overloads, it
        /// applies the union rule when the destination alpha is below 255 and rescales the source
        /// weight by the new alpha.
        /// </summary>
        internal override void Register(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            byte resultAlphaByte, r, ma, ca;
            double alpha;
            double maskAlpha;
            double resultAlpha;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    ma = handlerID[nodeID + 2 * fillIndex + 1];
                    if (ma != 0)
                    {
                        r = handlerID[nodeID + 2 * fillIndex];
                        ca = syncObjectHandle[firstNode + 2 * fillIndex];
                        resultAlphaByte = syncObjectHandle[firstNode + 2 * fillIndex + 1];

                        alpha = (lastCaption[optionsLength + fillIndex] * ma / 255.0) / 255.0;
                        if (resultAlphaByte != 0xff)
                        {
                            resultAlpha = resultAlphaByte / 255d;
                            resultAlpha = resultAlpha + alpha - resultAlpha * alpha;
                            resultAlphaByte = (byte)(resultAlpha * 255d);
                            // Dividing by the new alpha lets a value painted over a transparent
                            // pixel keep its full source value instead of fading toward the old
                            // one.
                            alpha = alpha / resultAlpha;
                        }
                        maskAlpha = 1d - alpha;
                        ca = (byte)(ca * maskAlpha + r * alpha);

                        syncObjectHandle[firstNode + 2 * fillIndex] = ca;
                        syncObjectHandle[firstNode + 2 * fillIndex + 1] = resultAlphaByte;
                    }
                }
            }
        }

        /// <summary>
        /// Solid two-byte version: handlerID uses the same value and alpha bits as the one-byte
        /// solid CloneDirectory. A zero alpha returns without touching the buffer.
        /// </summary>
        internal override void Register(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            byte resultAlphaByte, ca;
            byte ma = (byte)((handlerID >> 8) & 0xff);
            if (ma != 0)
            {
                byte r = (byte)(handlerID & 0xff);
                double alpha;
                double maskAlpha;
                double resultAlpha;
                for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
                {
                    if (nodeID[lastCaption + fillIndex] != 0)
                    {
                        ca = syncObjectHandle[firstNode + 2 * fillIndex];
                        resultAlphaByte = syncObjectHandle[firstNode + 2 * fillIndex + 1];

                        alpha = (nodeID[lastCaption + fillIndex] * ma / 255.0) / 255.0;
                        if (resultAlphaByte != 0xff)
                        {
                            resultAlpha = resultAlphaByte / 255d;
                            resultAlpha = resultAlpha + alpha - resultAlpha * alpha;
                            resultAlphaByte = (byte)(resultAlpha * 255d);
                            alpha = alpha / resultAlpha;
                        }
                        maskAlpha = 1d - alpha;
                        ca = (byte)(ca * maskAlpha + r * alpha);

                        syncObjectHandle[firstNode + 2 * fillIndex] = ca;
                        syncObjectHandle[firstNode + 2 * fillIndex + 1] = resultAlphaByte;
                    }
                }
            }
        }

        /// <summary>
        /// RGB destination with three bytes per pixel and no alpha, blended from a four-byte RGBA
        /// source. Only color is mixed, and only the three color bytes of each pixel are written.
        /// </summary>
        internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, byte[] handlerID, int nodeID, byte[] lastCaption, int optionsLength)
        {
            double alpha;
            double maskAlpha;
            byte alphaByte;
            byte r, g, b;
            byte br, bg, bb;
            for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
            {
                if (lastCaption[optionsLength + fillIndex] != 0)
                {
                    alphaByte = handlerID[nodeID + 4 * fillIndex + 3];
                    if (alphaByte != 0)
                    {
                        r = handlerID[nodeID + 4 * fillIndex];
                        g = handlerID[nodeID + 4 * fillIndex + 1];
                        b = handlerID[nodeID + 4 * fillIndex + 2];
                        br = syncObjectHandle[firstNode + 3 * fillIndex];
                        bg = syncObjectHandle[firstNode + 3 * fillIndex + 1];
                        bb = syncObjectHandle[firstNode + 3 * fillIndex + 2];

                        // Same 0..1 weight as the RGBA overload. With no destination alpha there
                        // is no union step, so a partial weight always keeps part of the old
                        // color.
                        alpha = (lastCaption[optionsLength + fillIndex] * alphaByte / 255.0) / 255.0;
                        maskAlpha = 1d - alpha;
                        bb = (byte)(bb * maskAlpha + b * alpha);
                        bg = (byte)(bg * maskAlpha + g * alpha);
                        br = (byte)(br * maskAlpha + r * alpha);

                        syncObjectHandle[firstNode + 3 * fillIndex] = br;
                        syncObjectHandle[firstNode + 3 * fillIndex + 1] = bg;
                        syncObjectHandle[firstNode + 3 * fillIndex + 2] = bb;
                    }
                }
            }
        }

        /// <summary>
        /// Solid color into RGB bytes: a zero fill alpha skips the loop. Otherwise each pixel's
        /// weight is the mask times the fill alpha, divided by 65025.
        /// </summary>
        internal override void DeployDatabase(byte[] syncObjectHandle, int firstNode, int nodeInstance, int handlerID, byte[] nodeID, int lastCaption)
        {
            double alpha;
            double maskAlpha;
            byte br, bg, bb;
            byte fillsA = (byte)((handlerID >> 24) & 0xff);
            if (fillsA != 0)
            {
                byte fillsR = (byte)((handlerID >> 16) & 0xff);
                byte fillsG = (byte)((handlerID >> 8) & 0xff);
                byte fillsB = (byte)(handlerID & 0xff);
                for (int fillIndex = 0; fillIndex < nodeInstance; fillIndex++)
                {
                    if (nodeID[lastCaption + fillIndex] != 0)
                    {
                        br = syncObjectHandle[firstNode + 3 * fillIndex];
                        bg = syncObjectHandle[firstNode + 3 * fillIndex + 1];
                        bb = syncObjectHandle[firstNode + 3 * fillIndex + 2];

                        alpha = (nodeID[lastCaption + fillIndex] * fillsA / 255.0) / 255.0;
                        maskAlpha = 1d - alpha;
                        bb = (byte)(bb * maskAlpha + fillsB * alpha);
                        bg = (byte)(bg * maskAlpha + fillsG * alpha);
                        br = (byte)(br * maskAlpha + fillsR * alpha);

                        syncObjectHandle[firstNode + 3 * fillIndex] = br;
                        syncObjectHandle[firstNode + 3 * fillIndex + 1] = bg;
                        syncObjectHandle[firstNode + 3 * fillIndex + 2] = bb;
                    }
                }
            }
        }
    }
}

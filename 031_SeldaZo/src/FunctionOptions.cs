/*
 * Composites source pixels over a destination buffer in place with ordinary alpha blending in
 * double precision, weighting each pixel by a coverage mask byte. Every overload multiplies source
 * alpha by the mask to get a weight and skips pixels where that weight or the mask is zero. It
 * then mixes each channel as destination*(1-w) + source*w, truncating to a byte. Where the
 * destination keeps alpha, that alpha first grows to the union of both alphas and the weight is
 * divided by the union, so a fully transparent destination takes the source color outright.
 */
using MivaFen;

namespace SeldaZo
{
    /// <summary>
    /// Overrides every LineSerializer entry point. Unlike DeploymentManager, which leaves ShowPage
    /// to the base, none of its calls fall through to NotSupportedException.
    /// </summary>
    internal class FunctionOptions : LineSerializer
    {
        public FunctionOptions()
        {
        }


        /// <summary>
        /// Packed ARGB source run onto packed ARGB destination, with the mask read at pathCount +
        /// i. The mask is not tested by itself: a zero mask makes opacity (0+255)&gt;&gt;8 = 0,
        /// which the next check then skips.
        /// </summary>
        internal override void CopyBookmark(int[] windowToken, int childAddress, int nodeList, int[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            #region Fast color access
            var i = 0;
            for (; i < nodeList; i++)
            {
                // Source alpha scaled by the mask with a rounding shift. It reaches 255 only when
                // both are 255, since (255*254+255)>>8 is already 254.
                var opacity = (byte)(((lockCollection[versionAvailable + i] >> 24) & 255) * lockHeader[pathCount + i] + 255 >> 8);

                if (opacity != 0)
                {
                    if (opacity == 255)
                    {
                        // A fully opaque pixel replaces the destination int outright, carrying the
                        // source's own alpha and channels without any arithmetic.
                        windowToken[childAddress + i] = lockCollection[versionAvailable + i];
                    }
                    else
                    {
                        // Source
                        var sr = (byte)((lockCollection[versionAvailable + i] >> 16) & 255);
                        var sg = (byte)((lockCollection[versionAvailable + i] >> 8) & 255);
                        var sb = (byte)(lockCollection[versionAvailable + i] & 255);

                        // Destination
                        var da = (byte)((windowToken[childAddress + i] >> 24) & 255);
                        var dr = (byte)((windowToken[childAddress + i] >> 16) & 255);
                        var dg = (byte)((windowToken[childAddress + i] >> 8) & 255);
                        var db = (byte)(windowToken[childAddress + i] & 255);

                        // Calculate alpha blending
                        var alpha = ((double)opacity) / 255;

                        // Calculate alpha blending (If destination has alpha channel)
                        if (da != 255)
                        {
                            // For a translucent destination, its alpha becomes the union da + a -
                            // da*a and the weight is divided by it. Example: opacity 51 and da 51
                            // both give 0.2, the union is 0.36, da is stored as (byte)91.8 = 91
                            // and the weight becomes about 0.556, so a channel of 255 over 0 lands
                            // at 141. With da 0 the union equals the weight, the ratio is 1, and
                            // the source color replaces the destination.
                            var dalpha = ((double)da) / 255;
                            dalpha = dalpha + alpha - dalpha * alpha;
                            // The cast truncates, so the stored alpha can be one below the rounded
                            // value.
                            da = (byte)(dalpha * 255);
                            alpha = alpha / dalpha;
                        }

                        // Substitution constant
                        var negative = 1 - alpha;

                        // Result
                        var b = (byte)((db * negative) + (sb * alpha));
                        // Each channel cast truncates toward zero: opacity 128 over an opaque
                        // destination channel of 0, with a source of 200, gives 200*128/255 =
                        // 100.39, stored as 100.
                        var g = (byte)((dg * negative) + (sg * alpha));
                        var r = (byte)((dr * negative) + (sr * alpha));
                        // da is the union value when the destination was translucent; an opaque
                        // destination keeps 255.
                        windowToken[childAddress + i] = (da << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
            #endregion
        }
        
        /// <summary>
        /// Solid packed ARGB color onto packed ARGB destination, with versionAvailable as the mask
        /// array indexed from lockHeader. The color is unpacked once before the loop because
        /// nothing inside the loop modifies sa.
        /// </summary>
        internal override void CopyBookmark(int[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            #region Fast color access
            var sa = (byte)((lockCollection >> 24) & 255);
            var sr = (byte)((lockCollection >> 16) & 255);
            var sg = (byte)((lockCollection >> 8) & 255);
            var sb = (byte)(lockCollection & 255);

            var i = 0;
            for (; i < nodeList; i++)
            {
                var opacity = (byte)(sa * versionAvailable[lockHeader + i] + 255 >> 8);

                if (opacity != 0)
                {
                    if (opacity == 255)
                    {
                        // A weight of 255 writes the packed color itself, including its alpha
                        // byte.
                        windowToken[childAddress + i] = lockCollection;
                    }
                    else
                    {
                        // Destination
                        var da = (byte)((windowToken[childAddress + i] >> 24) & 255);
                        var dr = (byte)((windowToken[childAddress + i] >> 16) & 255);
                        var dg = (byte)((windowToken[childAddress + i] >> 8) & 255);
                        var db = (byte)(windowToken[childAddress + i] & 255);

                        // Calculate alpha blending
                        var alpha = ((double)opacity) / 255;

                        // Calculate alpha blending (If destination has alpha channel)
                        if (da != 255)
                        {
                            var dalpha = ((double)da) / 255;
                            dalpha = dalpha + alpha - dalpha * alpha;
                            da = (byte)(dalpha * 255);
                            alpha = alpha / dalpha;
                        }

                        // Substitution constant
                        var negative = 1 - alpha;

                        // Result
                        var b = (byte)((db * negative) + (sb * alpha));
                        var g = (byte)((dg * negative) + (sg * alpha));
                        var r = (byte)((dr * negative) + (sr * alpha));
                        windowToken[childAddress + i] = (da << 24) + (r << 16) + (g << 8) + b;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 4-byte RGBA source onto 4-byte RGBA destination, with pixel i at byte offset + 4*i on
        /// each side. There is no full-opacity shortcut: the weight is computed in double as
        /// mask*alpha/65025 without rounding to a byte, so mask and alpha both at 255 give a weight
        /// of exactly 1 and the blend still runs.
        /// </summary>
        internal override void CopyBookmark(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            #region Fast color access
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0)
                {
                    var opacity = lockCollection[versionAvailable + 4 * i + 3];

                    // Skip fully transparent
                    if (opacity != 0)
                    {
                        // Source
                        var sr = lockCollection[versionAvailable + 4 * i];
                        var sg = lockCollection[versionAvailable + 4 * i + 1];
                        var sb = lockCollection[versionAvailable + 4 * i + 2];

                        // Destination
                        var dr = windowToken[childAddress + 4 * i];
                        var dg = windowToken[childAddress + 4 * i + 1];
                        var db = windowToken[childAddress + 4 * i + 2];
                        var da = windowToken[childAddress + 4 * i + 3];

                        // Calculate alpha blending
                        var alpha = ((double)lockHeader[pathCount + i] * opacity) / 255 / 255;

                        // Calculate alpha blending (If destination has alpha channel)
                        if (da != 255)
                        {
                            // The union is at most 1, so dividing by it never lowers the weight
                            // below the raw mask weight.
                            var dalpha = ((double)da) / 255;
                            dalpha = dalpha + alpha - dalpha * alpha;
                            da = (byte)(dalpha * 255);
                            alpha = alpha / dalpha;
                        }

                        // Substitution constant
                        var negative = 1 - alpha;

                        // Result
                        db = (byte)((db * negative) + (sb * alpha));
                        dg = (byte)((dg * negative) + (sg * alpha));
                        dr = (byte)((dr * negative) + (sr * alpha));
                        // The four bytes are written back in R, G, B, A order, with alpha last.
                        windowToken[childAddress + 4 * i] = dr;
                        windowToken[childAddress + 4 * i + 1] = dg;
                        windowToken[childAddress + 4 * i + 2] = db;
                        windowToken[childAddress + 4 * i + 3] = da;
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Solid color onto the 4-byte RGBA destination. The channels come from packed ARGB bits,
        /// so red is bits 16–23 but is stored in the first byte. Unlike the byte-array form, this
        /// one rounds the weight back to a byte with the +255&gt;&gt;8 shift, which lets full
        /// coverage be detected and written directly.
        /// </summary>
        internal override void CopyBookmark(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            #region Fast color access
            var sr = (byte)((lockCollection >> 16) & 255);
            var sg = (byte)((lockCollection >> 8) & 255);
            var sb = (byte)(lockCollection & 255);

            var i = 0;
            for (; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    // The color's alpha is read again for each pixel because the mask scaling
                    // overwrites it.
                    var alpha = (byte)((lockCollection >> 24) & 255);
                    if (alpha != 0)
                    {
                        alpha = (byte)(alpha * versionAvailable[lockHeader + i] + 255 >> 8);

                        // A full weight writes the source RGB and an alpha of 255 without reading
                        // the destination.
                        if (alpha == 255)
                        {
                            windowToken[childAddress + 4 * i] = sr;
                            windowToken[childAddress + 4 * i + 1] = sg;
                            windowToken[childAddress + 4 * i + 2] = sb;
                            windowToken[childAddress + 4 * i + 3] = alpha;
                        }
                        else
                        {
                            // Destination
                            var dr = windowToken[childAddress + 4 * i];
                            var dg = windowToken[childAddress + 4 * i + 1];
                            var db = windowToken[childAddress + 4 * i + 2];
                            var da = windowToken[childAddress + 4 * i + 3];

                            // Calculate alpha blending
                            var fAlpha = ((double)alpha) / 255;

                            // Calculate alpha blending (If destination has alpha channel)
                            if (da != 255)
                            {
                                var dalpha = ((double)da) / 255;
                                dalpha = dalpha + fAlpha - dalpha * fAlpha;
                                da = (byte)(dalpha * 255);
                                fAlpha = fAlpha / dalpha;
                            }

                            // Substitution constant
                            var negative = 1 - fAlpha;

                            // Result
                            db = (byte)((db * negative) + (sb * fAlpha));
                            dg = (byte)((dg * negative) + (sg * fAlpha));
                            dr = (byte)((dr * negative) + (sr * fAlpha));
                            windowToken[childAddress + 4 * i] = dr;
                            windowToken[childAddress + 4 * i + 1] = dg;
                            windowToken[childAddress + 4 * i + 2] = db;
                            windowToken[childAddress + 4 * i + 3] = da;
                        }
                    }
                }
            }
            #endregion
        }




        /// <summary>
        /// Gray destination of one byte per pixel, fed from a source of two bytes per pixel with
        /// gray first and alpha second. With no destination alpha the weight mask*alpha/65025 is
        /// used directly; e.g. mask 255, alpha 128 and gray 200 over 0 give 100.4, stored as 100.
        /// </summary>
        internal override void DisposePane(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            #region Fast color access
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0)
                {
                    var alpha = lockCollection[versionAvailable + 2 * i + 1];

                    // Skip fully transparent
                    if (alpha != 0)
                    {
                        // Source
                        var sb = lockCollection[versionAvailable + 2 * i];

                        // Destination
                        var db = windowToken[childAddress + i];

                        // Calculate alpha blending
                        var fAlpha = ((double)lockHeader[pathCount + i] * alpha) / 255 / 255;

                        // Substitution constant
                        var negative = 1 - fAlpha;

                        // Result
                        db = (byte)((db * negative) + (sb * fAlpha));
                        windowToken[childAddress + i] = db;
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Solid gray taken from a packed int: alpha from bits 8–15 and gray from bits 0–7.
        /// </summary>
        internal override void DisposePane(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            var sb = (byte)(lockCollection & 255);

            var i = 0;
            for (; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    var alpha = (byte)((lockCollection >> 8) & 255);

                    if (alpha != 0)
                    {
                        // Destination
                        var db = windowToken[childAddress + i];

                        // Calculate alpha blending
                        var fAlpha = versionAvailable[lockHeader + i] * alpha / 255d / 255d;

                        // Substitution constant
                        var negative = 1 - fAlpha;

                        // Result
                        db = (byte)((db * negative) + (sb * fAlpha));
                        windowToken[childAddress + i] = db;
                    }
                }
            }
        }




        /// <summary>
        /// Gray-alpha pairs onto gray-alpha pairs: both buffers use a 2-byte stride with the value
        /// first and alpha second. The destination alpha is merged by union, as in the color
        /// overloads, before the value is mixed.
        /// </summary>
        internal override void ShowPage(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            #region Fast color access
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0)
                {
                    var opacity = lockCollection[versionAvailable + 2 * i + 1];

                    // Skip fully transparent
                    if (opacity != 0)
                    {
                        // Source
                        var sg = lockCollection[versionAvailable + 2 * i];

                        // Destination
                        var dg = windowToken[childAddress + 2 * i];
                        var da = windowToken[childAddress + 2 * i + 1];

                        // Calculate alpha blending
                        var alpha = ((double)lockHeader[pathCount + i] * opacity) / 255 / 255;

                        // Calculate alpha blending (If destination has alpha channel)
                        if (da != 255)
                        {
                            var dalpha = ((double)da) / 255;
                            dalpha = dalpha + alpha - dalpha * alpha;
                            da = (byte)(dalpha * 255);
                            alpha = alpha / dalpha;
                        }

                        // Substitution constant
                        var negative = 1 - alpha;

                        // Result
                        dg = (byte)((dg * negative) + (sg * alpha));
                        // Both bytes are stored, so each covered pixel's alpha can only grow; an
                        // opaque destination keeps 255.
                        windowToken[childAddress + 2 * i] = dg;
                        windowToken[childAddress + 2 * i + 1] = da;
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Solid gray-alpha color from a packed int (alpha in bits 8–15, gray in 0–7) onto 2-byte
        /// gray-alpha pixels.
        /// </summary>
        internal override void ShowPage(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            #region Fast color access
            var sg = (byte)(lockCollection & 255);

            var i = 0;
            for (; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    // The byte cast already isolates bits 8–15; the & 255 leaves that value
                    // unchanged and only makes the result an int.
                    var alpha = ((byte)(lockCollection >> 8) & 255);

                    if (alpha != 0)
                    {
                        // Destination
                        var dg = windowToken[childAddress + 2 * i];
                        var da = windowToken[childAddress + 2 * i + 1];

                        // Calculate alpha blending
                        var fAlpha = (versionAvailable[lockHeader + i] * alpha) / 255d / 255d;

                        // Calculate alpha blending (If destination has alpha channel)
                        if (da != 255)
                        {
                            var dalpha = ((double)da) / 255;
                            dalpha = dalpha + fAlpha - dalpha * fAlpha;
                            da = (byte)(dalpha * 255);
                            fAlpha = fAlpha / dalpha;
                        }

                        // Substitution constant
                        var negative = 1 - fAlpha;

                        // Result
                        dg = (byte)((dg * negative) + (sg * fAlpha));
                        windowToken[childAddress + 2 * i] = dg;
                        windowToken[childAddress + 2 * i + 1] = da;
                    }
                }
            }
            #endregion
        }



        /// <summary>
        /// RGBA source onto a 3-byte RGB destination treated as opaque, so there is no union step
        /// and the weight mask*alpha/65025 mixes the channels directly. The 4-byte source stride
        /// and the 3-byte destination stride advance separately.
        /// </summary>
        internal override void ResolveView(byte[] windowToken, int childAddress, int nodeList, byte[] lockCollection, int versionAvailable, byte[] lockHeader, int pathCount)
        {
            #region Fast color access
            var i = 0;
            for (; i < nodeList; i++)
            {
                if (lockHeader[pathCount + i] != 0)
                {
                    var opacity = lockCollection[versionAvailable + 4 * i + 3];

                    // Skip fully transparent
                    if (opacity != 0)
                    {
                        // Source
                        var sr = lockCollection[versionAvailable + 4 * i];
                        var sg = lockCollection[versionAvailable + 4 * i + 1];
                        var sb = lockCollection[versionAvailable + 4 * i + 2];

                        // Destination
                        var dr = windowToken[childAddress + 3 * i];
                        var dg = windowToken[childAddress + 3 * i + 1];
                        var db = windowToken[childAddress + 3 * i + 2];

                        // Calculate alpha blending
                        var alpha = ((double)lockHeader[pathCount + i] * opacity) / 255 / 255;

                        // Substitution constant
                        var negative = 1 - alpha;

                        // Result
                        db = (byte)((db * negative) + (sb * alpha));
                        dg = (byte)((dg * negative) + (sg * alpha));
                        dr = (byte)((dr * negative) + (sr * alpha));
                        windowToken[childAddress + 3 * i] = dr;
                        windowToken[childAddress + 3 * i + 1] = dg;
                        windowToken[childAddress + 3 * i + 2] = db;
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Solid ARGB color onto RGB pixels. sa is constant, so the zero-alpha test gives the same
        /// answer for every pixel, and a transparent color leaves the buffer unchanged.
        /// </summary>
        internal override void ResolveView(byte[] windowToken, int childAddress, int nodeList, int lockCollection, byte[] versionAvailable, int lockHeader)
        {
            #region Fast color access
            var sa = (byte)((lockCollection >> 24) & 255);
            var sr = (byte)((lockCollection >> 16) & 255);
            var sg = (byte)((lockCollection >> 8) & 255);
            var sb = (byte)(lockCollection & 255);

            var i = 0;
            for (; i < nodeList; i++)
            {
                if (versionAvailable[lockHeader + i] != 0)
                {
                    if (sa != 0)
                    {
                        // Destination
                        var dr = windowToken[childAddress + 3 * i];
                        var dg = windowToken[childAddress + 3 * i + 1];
                        var db = windowToken[childAddress + 3 * i + 2];

                        // Calculate alpha blending
                        var alpha = ((double)versionAvailable[lockHeader + i] * sa) / 255 / 255;

                        // Substitution constant
                        var negative = 1 - alpha;

                        // Result
                        db = (byte)((db * negative) + (sb * alpha));
                        dg = (byte)((dg * negative) + (sg * alpha));
                        dr = (byte)((dr * negative) + (sr * alpha));
                        windowToken[childAddress + 3 * i] = dr;
                        windowToken[childAddress + 3 * i + 1] = dg;
                        windowToken[childAddress + 3 * i + 2] = db;
                    }
                }
            }
            #endregion
        }
    }
}

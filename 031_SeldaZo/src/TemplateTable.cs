/*
 * Blends a source into destination pixels in place with the soft-light formula in its
 * premultiplied form, one overload per buffer layout: packed ARGB ints, four-byte RGBA pixels, and
 * three-byte RGB pixels with no alpha. Each overload walks valuesAvailable pixels from the given
 * offsets, skips pixels whose coverage byte is zero, and scales each source channel by coverage
 * into the 0..1 range. It then blends red, green and blue separately. Where the destination has
 * alpha, the new alpha is the source-over union of the coverage-scaled source alpha and the old
 * alpha. Overloads that take an int color blend one solid color over the whole run.
 */
namespace SeldaZo
{
    class TemplateTable : MenuItemContext
    {
        public TemplateTable()
        {

        }

        /// <summary>
        /// Destination and source are parallel arrays of packed ints, with alpha in bits 24 to 31,
        /// then red, green and blue; activePath holds one coverage byte per pixel, and each array
        /// is indexed from its own offset.
        /// </summary>
        internal override void QuoteSymbol(int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            unchecked
            {
                byte a, b, c, d, e, f, g;

                for (var i = 0; i < valuesAvailable; i++)
                {
                    if (activePath[rootHandler + i] == 0) continue;

                    // The source splits into alpha e, red f, green g and blue d; d is later reused
                    // for the destination blue, after cB has already been taken from it.
                    e = (byte)((colorHandle[timerDisposed + i] >> 24) & 255);
                    f = (byte)((colorHandle[timerDisposed + i] >> 16) & 255);
                    g = (byte)((colorHandle[timerDisposed + i] >> 8) & 255);
                    d = (byte)(colorHandle[timerDisposed + i] & 255);

                    // Channel times coverage over 255*255 gives a value in 0..1; for example, red
                    // 255 at coverage 128 gives 32640/65025, about 0.502.
                    var cR = (f * activePath[rootHandler + i]) / (255.0 * 255.0);
                    var cG = (g * activePath[rootHandler + i]) / (255.0 * 255.0); 
                    var cB = (d * activePath[rootHandler + i]) / (255.0 * 255.0); 
                    var cA = (e * activePath[rootHandler + i]) / (255.0 * 255.0);

                    // A source alpha of zero after coverage leaves the pixel as it was.
                    if (cA <= 0) continue;

                    a = (byte)((userDataAvailable[userDataInitialized + i] >> 24) & 255);
                    b = (byte)((userDataAvailable[userDataInitialized + i] >> 16) & 255);
                    c = (byte)((userDataAvailable[userDataInitialized + i] >> 8) & 255);

                    d = (byte)(userDataAvailable[userDataInitialized + i] & 255);

                    double br = b / 255.0;
                    double bg = c / 255.0;
                    double bb = d / 255.0;

                    // A zero destination alpha is read as 255 so the divisions by ba stay finite;
                    // the alpha written back still starts from the real value of a.
                    double ba = (a == 0 ? 1 : a) / 255.0;

                    // Scales source alpha by coverage, with (x+255)>>8 standing in for division by
                    // 255: alpha 200 at coverage 128 gives (25600+255)>>8 = 100.
                    if (activePath[rootHandler + i] < 255) e = (byte)(((e * activePath[rootHandler + i]) + 255) >> 8);

                    // Soft light per channel in three cases: when twice the source is below its
                    // alpha the destination darkens, and otherwise a destination at most an eighth
                    // of its alpha takes the polynomial branch while brighter ones take the
                    // square-root branch; cR*(1-ba) and br*(1-cA) add the parts only one side
                    // covers. Example: br 0.5, ba 1, cR 0.25, cA 1 gives 0.5*(1+0.5*(0.5-1)) =
                    // 0.375.
                    if ((2.0 * cR) < cA) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA)) + cR * (1.0 - ba) + br * (1.0 - cA);
                    else if ((8.0 * br) <= ba) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA) * (3.0 - (8.0 * br) / ba)) + cR * (1.0 - ba) + br * (1.0 - cA);
                    else br = br * cA + (System.Math.Sqrt(br / ba) * ba - br) * (2.0 * cR - cA) + cR * (1.0 - ba) + br * (1.0 - cA);

                    if ((2.0 * cG) < cA) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                    else if ((8.0 * bg) <= ba) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA) * (3.0 - (8.0 * bg) / ba)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                    else bg = bg * cA + (System.Math.Sqrt(bg / ba) * ba - bg) * (2.0 * cG - cA) + cG * (1.0 - ba) + bg * (1.0 - cA);

                    if ((2.0 * cB) < cA) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                    else if ((8.0 * bb) <= ba) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA) * (3.0 - (8.0 * bb) / ba)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                    else bb = bb * cA + (System.Math.Sqrt(bb / ba) * ba - bb) * (2.0 * cB - cA) + cB * (1.0 - ba) + bb * (1.0 - cA);

                    // Rounds to the nearest byte: 0.375*255 = 95.625, plus 0.5 truncates to 96.
                    b = (byte)((br * 255.0) + 0.5);
                    c = (byte)((bg * 255.0) + 0.5);
                    d = (byte)((bb * 255.0) + 0.5);

                    // Source-over alpha a+e-a*e/255 with the same rounding shift: 128 over 128
                    // gives 128+128-((16384+255)>>8) = 128+128-64 = 192.
                    a = (byte)(e + a - ((e * a + 255) >> 8));

                    // Repacks as ARGB; shifting an alpha of 128 or more by 24 sets the sign bit,
                    // so such pixels are stored as negative ints.
                    userDataAvailable[userDataInitialized + i] = ((a << 24) + (b << 16) + (c << 8) + d);
                }
            }
        }

        /// <summary>
        /// Same blend with one packed ARGB color for every pixel; only the coverage bytes vary from
        /// pixel to pixel.
        /// </summary>
        internal override void QuoteSymbol(int[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, b, c, d;

            // Unpacked once before the loop: e alpha, f red, g green, h blue, from the top byte
            // down.
            var e = (byte)((colorHandle >> 24) & 255);
            var f = (byte)((colorHandle >> 16) & 255);
            var g = (byte)((colorHandle >> 8) & 255);
            var h = (byte)(colorHandle & 255);

            for (var i = 0; i < valuesAvailable; i++)
            {
                // Coverage zero leaves the pixel untouched, and coverage 255 applies the color at
                // full strength.
                if (timerDisposed[activePath + i] == 0) continue;

                var cR = (f * timerDisposed[activePath + i]) / (255.0 * 255.0);
                var cG = (g * timerDisposed[activePath + i]) / (255.0 * 255.0);
                var cB = (h * timerDisposed[activePath + i]) / (255.0 * 255.0);
                var cA = (e * timerDisposed[activePath + i]) / (255.0 * 255.0);

                if (cA <= 0) continue;

                a = (byte)((userDataAvailable[userDataInitialized + i] >> 24) & 255);
                b = (byte)((userDataAvailable[userDataInitialized + i] >> 16) & 255);
                c = (byte)((userDataAvailable[userDataInitialized + i] >> 8) & 255);

                d = (byte)(userDataAvailable[userDataInitialized + i] & 255);

                double br = b / 255.0;
                double bg = c / 255.0;
                double bb = d / 255.0;

                double ba = (a == 0 ? 1 : a) / 255.0;

                // The coverage-scaled alpha goes into its own local because e is shared by all
                // pixels; scaling e itself would compound on each later pixel.
                var alpha = e;
                if (timerDisposed[activePath + i] < 255) alpha = (byte)(((e * timerDisposed[activePath + i]) + 255) >> 8);

                if ((2.0 * cR) < cA) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA)) + cR * (1.0 - ba) + br * (1.0 - cA);
                else if ((8.0 * br) <= ba) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA) * (3.0 - (8.0 * br) / ba)) + cR * (1.0 - ba) + br * (1.0 - cA);
                else br = br * cA + (System.Math.Sqrt(br / ba) * ba - br) * (2.0 * cR - cA) + cR * (1.0 - ba) + br * (1.0 - cA);

                // Square-root branch example: bg 0.81, ba 1, cG 0.75, cA 1 gives 0.81 +
                // (0.9-0.81)*(1.5-1) = 0.855.
                if ((2.0 * cG) < cA) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                else if ((8.0 * bg) <= ba) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA) * (3.0 - (8.0 * bg) / ba)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                else bg = bg * cA + (System.Math.Sqrt(bg / ba) * ba - bg) * (2.0 * cG - cA) + cG * (1.0 - ba) + bg * (1.0 - cA);

                // Polynomial branch example: bb 0.1, ba 1, cB 0.75, cA 1 gives
                // 0.1*(1+0.9*0.5*(3-0.8)) = 0.199.
                if ((2.0 * cB) < cA) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                else if ((8.0 * bb) <= ba) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA) * (3.0 - (8.0 * bb) / ba)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                else bb = bb * cA + (System.Math.Sqrt(bb / ba) * ba - bb) * (2.0 * cB - cA) + cB * (1.0 - ba) + bb * (1.0 - cA);

                b = (byte)((br * 255.0) + 0.5);
                c = (byte)((bg * 255.0) + 0.5);
                d = (byte)((bb * 255.0) + 0.5);

                // A color alpha of 255 at coverage 255 always ends opaque, since (255a+255)>>8
                // equals a and the sum is 255.
                a = (byte)(alpha + a - ((alpha * a + 255) >> 8));

                userDataAvailable[userDataInitialized + i] = ((a << 24) + (b << 16) + (c << 8) + d);
            }
        }

        /// <summary>
        /// Byte-buffer variant: destination and source each hold four bytes per pixel in red,
        /// green, blue, alpha order, so pixel i starts at offset + 4*i, while the coverage array
        /// still has one byte per pixel.
        /// </summary>
        internal override void QuoteSymbol(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            unchecked
            {
                byte a, b, c, d, e, f, g;

                for (var i = 0; i < valuesAvailable; i++)
                {
                    if (activePath[rootHandler + i] == 0) continue;

                    // d holds source red here and is later overwritten with destination blue; cR
                    // is computed before that overwrite.
                    d = colorHandle[timerDisposed + 4 * i + 0];
                    f = colorHandle[timerDisposed + 4 * i + 1];
                    g = colorHandle[timerDisposed + 4 * i + 2];
                    e = colorHandle[timerDisposed + 4 * i + 3];

                    var cR = (d * activePath[rootHandler + i]) / (255.0 * 255.0);
                    var cG = (f * activePath[rootHandler + i]) / (255.0 * 255.0);
                    var cB = (g * activePath[rootHandler + i]) / (255.0 * 255.0);
                    var cA = (e * activePath[rootHandler + i]) / (255.0 * 255.0);

                    if (cA <= 0) continue;

                    b = userDataAvailable[userDataInitialized + 4 * i + 0];
                    c = userDataAvailable[userDataInitialized + 4 * i + 1];
                    d = userDataAvailable[userDataInitialized + 4 * i + 2];
                    a = userDataAvailable[userDataInitialized + 4 * i + 3];

                    double br = b / 255.0;
                    double bg = c / 255.0;
                    double bb = d / 255.0;

                    double ba = (a == 0 ? 1 : a) / 255.0;

                    // Reusing e for the scaled alpha is harmless here because e is read again from
                    // the source on the next pixel.
                    if (activePath[rootHandler + i] < 255) e = (byte)(((e * activePath[rootHandler + i]) + 255) >> 8);

                    if ((2.0 * cR) < cA) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA)) + cR * (1.0 - ba) + br * (1.0 - cA);
                    else if ((8.0 * br) <= ba) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA) * (3.0 - (8.0 * br) / ba)) + cR * (1.0 - ba) + br * (1.0 - cA);
                    else br = br * cA + (System.Math.Sqrt(br / ba) * ba - br) * (2.0 * cR - cA) + cR * (1.0 - ba) + br * (1.0 - cA);

                    if ((2.0 * cG) < cA) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                    else if ((8.0 * bg) <= ba) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA) * (3.0 - (8.0 * bg) / ba)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                    else bg = bg * cA + (System.Math.Sqrt(bg / ba) * ba - bg) * (2.0 * cG - cA) + cG * (1.0 - ba) + bg * (1.0 - cA);

                    if ((2.0 * cB) < cA) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                    else if ((8.0 * bb) <= ba) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA) * (3.0 - (8.0 * bb) / ba)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                    else bb = bb * cA + (System.Math.Sqrt(bb / ba) * ba - bb) * (2.0 * cB - cA) + cB * (1.0 - ba) + bb * (1.0 - cA);

                    b = (byte)((br * 255.0) + 0.5);
                    c = (byte)((bg * 255.0) + 0.5);
                    d = (byte)((bb * 255.0) + 0.5);

                    a = (byte)(e + a - ((e * a + 255) >> 8));

                    // Written back in the same RGBA order it was read.
                    userDataAvailable[userDataInitialized + 4 * i + 0] = b;
                    userDataAvailable[userDataInitialized + 4 * i + 1] = c;
                    userDataAvailable[userDataInitialized + 4 * i + 2] = d;
                    userDataAvailable[userDataInitialized + 4 * i + 3] = a;
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB color into an RGBA byte buffer, four bytes per pixel; the color
        /// is unpacked once before the loop.
        /// </summary>
        internal override void QuoteSymbol(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, int colorHandle, byte[] timerDisposed, int activePath)
        {
            byte a, b, c, d;

            var e = (byte)((colorHandle >> 24) & 255);
            var f = (byte)((colorHandle >> 16) & 255);
            var g = (byte)((colorHandle >> 8) & 255);
            var h = (byte)(colorHandle & 255);

            for (var i = 0; i < valuesAvailable; i++)
            {
                if (timerDisposed[activePath + i] == 0) continue;

                var cR = (f * timerDisposed[activePath + i]) / (255.0 * 255.0);
                var cG = (g * timerDisposed[activePath + i]) / (255.0 * 255.0);
                var cB = (h * timerDisposed[activePath + i]) / (255.0 * 255.0);
                var cA = (e * timerDisposed[activePath + i]) / (255.0 * 255.0);

                if (cA <= 0) continue;

                // The destination is read as red, green, blue, alpha bytes at offset + 4*i.
                b = userDataAvailable[userDataInitialized + 4 * i + 0];
                c = userDataAvailable[userDataInitialized + 4 * i + 1];
                d = userDataAvailable[userDataInitialized + 4 * i + 2];
                a = userDataAvailable[userDataInitialized + 4 * i + 3];

                double br = b / 255.0;
                double bg = c / 255.0;
                double bb = d / 255.0;

                double ba = (a == 0 ? 1 : a) / 255.0;

                // As in the int variant, the scaled alpha stays local so that e keeps the unscaled
                // color alpha for every pixel.
                var alpha = e;
                if (timerDisposed[activePath + i] < 255) alpha = (byte)(((e * timerDisposed[activePath + i]) + 255) >> 8);

                if ((2.0 * cR) < cA) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA)) + cR * (1.0 - ba) + br * (1.0 - cA);
                else if ((8.0 * br) <= ba) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA) * (3.0 - (8.0 * br) / ba)) + cR * (1.0 - ba) + br * (1.0 - cA);
                else br = br * cA + (System.Math.Sqrt(br / ba) * ba - br) * (2.0 * cR - cA) + cR * (1.0 - ba) + br * (1.0 - cA);

                if ((2.0 * cG) < cA) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                else if ((8.0 * bg) <= ba) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA) * (3.0 - (8.0 * bg) / ba)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                else bg = bg * cA + (System.Math.Sqrt(bg / ba) * ba - bg) * (2.0 * cG - cA) + cG * (1.0 - ba) + bg * (1.0 - cA);

                if ((2.0 * cB) < cA) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                else if ((8.0 * bb) <= ba) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA) * (3.0 - (8.0 * bb) / ba)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                else bb = bb * cA + (System.Math.Sqrt(bb / ba) * ba - bb) * (2.0 * cB - cA) + cB * (1.0 - ba) + bb * (1.0 - cA);

                b = (byte)((br * 255.0) + 0.5);
                c = (byte)((bg * 255.0) + 0.5);
                d = (byte)((bb * 255.0) + 0.5);

                a = (byte)(alpha + a - ((alpha * a + 255) >> 8));

                userDataAvailable[userDataInitialized + 4 * i + 0] = b;
                userDataAvailable[userDataInitialized + 4 * i + 1] = c;
                userDataAvailable[userDataInitialized + 4 * i + 2] = d;
                userDataAvailable[userDataInitialized + 4 * i + 3] = a;
            }
        }

        /// <summary>
        /// Blends an RGBA byte source, four bytes per pixel, into a three-byte RGB destination at
        /// offset + 3*i; the destination is treated as fully opaque and no alpha is stored.
        /// </summary>
        internal override void SortOutline(byte[] userDataAvailable, int userDataInitialized, int valuesAvailable, byte[] colorHandle, int timerDisposed, byte[] activePath, int rootHandler)
        {
            unchecked
            {
                byte a, b, c, d, e, f, g;
                for (var i = 0; i < valuesAvailable; i++)
                {
                    if (activePath[rootHandler + i] == 0) continue;

                    d = colorHandle[timerDisposed + 4 * i + 0];
                    f = colorHandle[timerDisposed + 4 * i + 1];
                    g = colorHandle[timerDisposed + 4 * i + 2];
                    e = colorHandle[timerDisposed + 4 * i + 3];

                    var cR = (d * activePath[rootHandler + i]) / (255.0 * 255.0);
                    var cG = (f * activePath[rootHandler + i]) / (255.0 * 255.0);
                    var cB = (g * activePath[rootHandler + i]) / (255.0 * 255.0);
                    var cA = (e * activePath[rootHandler + i]) / (255.0 * 255.0);

                    if (cA <= 0) continue;

                    b = userDataAvailable[userDataInitialized + 3 * i + 0];
                    c = userDataAvailable[userDataInitialized + 3 * i + 1];
                    d = userDataAvailable[userDataInitialized + 3 * i + 2];
                    // A fixed opaque alpha makes ba 1, so the cR*(1-ba) terms vanish and each
                    // channel is the soft-light term plus br*(1-cA).
                    a = 255;

                    double br = b / 255.0;
                    double bg = c / 255.0;
                    double bb = d / 255.0;

                    double ba = (a == 0 ? 1 : a) / 255.0;

                    if (activePath[rootHandler + i] < 255) e = (byte)(((e * activePath[rootHandler + i]) + 255) >> 8);

                    if ((2.0 * cR) < cA) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA)) + cR * (1.0 - ba) + br * (1.0 - cA);
                    else if ((8.0 * br) <= ba) br = br * (cA + (1.0 - (br / ba)) * (2.0 * cR - cA) * (3.0 - (8.0 * br) / ba)) + cR * (1.0 - ba) + br * (1.0 - cA);
                    else br = br * cA + (System.Math.Sqrt(br / ba) * ba - br) * (2.0 * cR - cA) + cR * (1.0 - ba) + br * (1.0 - cA);

                    if ((2.0 * cG) < cA) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                    else if ((8.0 * bg) <= ba) bg = bg * (cA + (1.0 - (bg / ba)) * (2.0 * cG - cA) * (3.0 - (8.0 * bg) / ba)) + cG * (1.0 - ba) + bg * (1.0 - cA);
                    else bg = bg * cA + (System.Math.Sqrt(bg / ba) * ba - bg) * (2.0 * cG - cA) + cG * (1.0 - ba) + bg * (1.0 - cA);

                    if ((2.0 * cB) < cA) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                    else if ((8.0 * bb) <= ba) bb = bb * (cA + (1.0 - (bb / ba)) * (2.0 * cB - cA) * (3.0 - (8.0 * bb) / ba)) + cB * (1.0 - ba) + bb * (1.0 - cA);
                    else bb = bb * cA + (System.Math.Sqrt(bb / ba) * ba - bb) * (2.0 * cB - cA) + cB * (1.0 - ba) + bb * (1.0 - cA);

                    b = (byte)((br * 255.0) + 0.5);
                    c = (byte)((bg * 255.0) + 0.5);
                    d = (byte)((bb * 255.0) + 0.5);

                    // Only the three color bytes are written, in the order they were read.
                    userDataAvailable[userDataInitialized + 3 * i + 0] = b;
                    userDataAvailable[userDataInitialized + 3 * i + 1] = c;
                    userDataAvailable[userDataInitialized + 3 * i + 2] = d;
                }
            }
        }
    }
}

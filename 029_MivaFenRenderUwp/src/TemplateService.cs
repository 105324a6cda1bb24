/*
 * Blends a source into a destination pixel buffer in place using an overlay formula. For each
 * channel, the destination's own value picks between a multiply-like branch and a screen-like
 * branch, with the test 2*d < ad. Every method walks pathAvailable pixels and skips any pixel
 * whose mask byte is 0. A mask byte below 255 scales the source alpha, and colours are
 * premultiplied with (x*y+255)>>8 standing in for x*y/255. The overloads differ in the destination
 * layout (packed ARGB ints, 4-byte RGBA, 3-byte opaque RGB, 1-byte opaque grey) and in whether the
 * source is a second buffer or one packed colour.
 */
namespace MivaFen.Render.Uwp;

using System.Runtime.CompilerServices;

/// <summary>
/// Supplies the overlay members of StoreTable. The class has no fields, so calls share no state and
/// each touches only the arrays passed in.
/// </summary>
internal class TemplateService : StoreTable
{
    public TemplateService() { }

    /// <summary>
    /// Overlays two images with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced image.</param>
    /// <param name="nodeMap">Pointer to spliced image data.</param>
    /// <param name="wrapperAvailable">Mask spliced image.</param>
    /// <param name="childGenerator">Pointer to mask spliced image data.</param>
    internal override void ConnectPlugin(int[] keywordsToken, int idInitialized, int pathAvailable, int[] handler, int nodeMap, byte[] wrapperAvailable, int childGenerator)
    {
        // Pixel i is the int at idInitialized + i in both buffers, and its mask byte is at
        // childGenerator + i. Each int holds alpha in bits 24–31, then red, green and blue. A
        // pathAvailable of zero or less leaves the buffer untouched.
        for (int i = 0; i < pathAvailable; i++)
        {
            // A mask byte of 0 leaves the destination pixel exactly as it was, and a mask byte of
            // 255 passes the source alpha through without scaling.
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                byte Ab = (byte)((handler[nodeMap + i] >> 24) & 0xff);
                byte Rb = (byte)((handler[nodeMap + i] >> 16) & 0xff);
                byte Sb = (byte)((handler[nodeMap + i] >> 8) & 0xff);
                byte Bb = (byte)(handler[nodeMap + i] & 0xff);

                // A partial mask scales the source alpha. For example, alpha 200 under mask 128
                // gives (25600+255)>>8 = 100. Because + binds tighter than >> in C#, the 255 is
                // added before the shift.
                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    Ab = (byte)(Ab * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                // A source alpha of 0, whether stored or produced by the mask, would change
                // nothing, so the pixel is skipped. A nonzero Ab here also keeps the result alpha
                // below from being 0.
                if (Ab != 0)
                {
                    // These are the premultiplied source channels. The +255 rounding keeps full
                    // values full: 255*255 gives (65025+255)>>8 = 255.
                    byte Rs = (byte)(Rb * Ab + 255 >> 8);
                    byte Gs = (byte)(Sb * Ab + 255 >> 8);
                    byte Bs = (byte)(Bb * Ab + 255 >> 8);
                    byte A, R, G, B;

                    A = (byte)((keywordsToken[idInitialized + i] >> 24) & 0xff);
                    R = (byte)((keywordsToken[idInitialized + i] >> 16) & 0xff);
                    G = (byte)((keywordsToken[idInitialized + i] >> 8) & 0xff);
                    B = (byte)(keywordsToken[idInitialized + i] & 0xff);

                    // The destination is premultiplied by its own alpha so both operands are in
                    // the form the blend formula expects.
                    byte Rd = (byte)(R * A + 255 >> 8);
                    byte Gd = (byte)(G * A + 255 >> 8);
                    byte Bd = (byte)(B * A + 255 >> 8);
                    // R1 is the inverse destination alpha and R2 the inverse source alpha. They
                    // weight the part of each layer that the other layer does not cover.
                    var R1 = (byte)(0xff - A);
                    var R2 = (byte)(0xff - Ab);
                    // In the first branch the colour is 2*S*D + S*(1-ad) + D*(1-as); otherwise it
                    // is the expanded form S*(255+ad) + D*(255+as) - 2*D*S - ad*as. For a fully
                    // transparent destination, 2*0 < 0 is false and the second branch reduces to
                    // (S*255+255)>>8 = S, so the source shows through. For opaque white (D=255,
                    // ad=255) the second branch gives 65280>>8 = 255.
                    R = (byte)((2 * Rd < A
                        ? 2 * Rs * Rd + Rs * R1 + Rd * R2
                        : Rs * (0xff + A) + Rd * (0xff + Ab) - 2 * Rd * Rs - A * Ab + 0xff) >> 8);
                    G = (byte)((2 * Gd < A
                        ? 2 * Gs * Gd + Gs * R1 + Gd * R2
                        : Gs * (0xff + A) + Gd * (0xff + Ab) - 2 * Gd * Gs - A * Ab + 0xff) >> 8);
                    B = (byte)((2 * Bd < A
                        ? 2 * Bs * Bd + Bs * R1 + Bd * R2
                        : Bs * (0xff + A) + Bd * (0xff + Ab) - 2 * Bd * Bs - A * Ab + 0xff) >> 8);
                    // The result alpha is the union as + ad - as*ad/255; for example, 128 and 128
                    // give 128+128-64 = 192. The subtracted product never exceeds ad, so the
                    // result is at least the nonzero Ab and the divisions below never divide by
                    // zero.
                    A = (byte)(Ab + A - (Ab * A + 255 >> 8));
                    // Colours are divided back by the new alpha because the buffer stores
                    // straight, not premultiplied, colour. Math.Min caps rounding overshoot at 255
                    // so the byte cast cannot wrap.
                    R = (byte)System.Math.Min(255, R * 255 / A);
                    G = (byte)System.Math.Min(255, G * 255 / A);
                    B = (byte)System.Math.Min(255, B * 255 / A);

                    // Repacks in the same bit layout the reads unpack. A << 24 can set the sign
                    // bit, which only makes the int negative and keeps the bit pattern intact.
                    keywordsToken[idInitialized + i] = (A << 24) + (R << 16) + (G << 8) + B;
                }
            }
        }
    }

    /// <summary>
    /// Overlays a color on an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void ConnectPlugin(int[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {

        // Uses the same blend as the packed image overload, but the source is one packed ARGB
        // colour applied to every pixel. Only the destination index and the mask index at
        // wrapperAvailable + i advance with i.
        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {
                // The colour is unpacked afresh on each pixel because the mask scaling below
                // overwrites Ab. Without this, each pixel would start from the previous pixel's
                // masked alpha.
                byte Ab = (byte)((handler >> 24) & 0xff);
                byte Rb = (byte)((handler >> 16) & 0xff);
                byte Sb = (byte)((handler >> 8) & 0xff);
                byte Bb = (byte)(handler & 0xff);

                if (nodeMap[wrapperAvailable + i] < 255)
                {
                    Ab = (byte)(Ab * nodeMap[wrapperAvailable + i] + 255 >> 8);
                }

                // When the mask reduces the alpha to 0, for example alpha 1 under mask 1 giving
                // (1+255)>>8 = 1 or alpha 0 from the colour itself, the pixel is skipped.
                if (Ab != 0)
                {
                    byte Rs = (byte)(Rb * Ab + 255 >> 8);
                    byte Gs = (byte)(Sb * Ab + 255 >> 8);
                    byte Bs = (byte)(Bb * Ab + 255 >> 8);
                    byte A, R, G, B;

                    A = (byte)((keywordsToken[idInitialized + i] >> 24) & 0xff);
                    R = (byte)((keywordsToken[idInitialized + i] >> 16) & 0xff);
                    G = (byte)((keywordsToken[idInitialized + i] >> 8) & 0xff);
                    B = (byte)(keywordsToken[idInitialized + i] & 0xff);

                    byte Rd = (byte)(R * A + 255 >> 8);
                    byte Gd = (byte)(G * A + 255 >> 8);
                    byte Bd = (byte)(B * A + 255 >> 8);
                    var R1 = (byte)(0xff - A);
                    var R2 = (byte)(0xff - Ab);
                    // Applies the same two overlay branches as the image overload, with the
                    // colour's premultiplied channels as the source operand.
                    R = (byte)((2 * Rd < A
                        ? 2 * Rs * Rd + Rs * R1 + Rd * R2
                        : Rs * (0xff + A) + Rd * (0xff + Ab) - 2 * Rd * Rs - A * Ab + 0xff) >> 8);
                    G = (byte)((2 * Gd < A
                        ? 2 * Gs * Gd + Gs * R1 + Gd * R2
                        : Gs * (0xff + A) + Gd * (0xff + Ab) - 2 * Gd * Gs - A * Ab + 0xff) >> 8);
                    B = (byte)((2 * Bd < A
                        ? 2 * Bs * Bd + Bs * R1 + Bd * R2
                        : Bs * (0xff + A) + Bd * (0xff + Ab) - 2 * Bd * Bs - A * Ab + 0xff) >> 8);
                    // The union alpha is at least Ab, which is nonzero here, so the three
                    // divisions that follow are defined.
                    A = (byte)(Ab + A - (Ab * A + 255 >> 8));
                    R = (byte)System.Math.Min(255, R * 255 / A);
                    G = (byte)System.Math.Min(255, G * 255 / A);
                    B = (byte)System.Math.Min(255, B * 255 / A);

                    keywordsToken[idInitialized + i] = (A << 24) + (R << 16) + (G << 8) + B;
                }
            }
        }
    }

    /// <summary>
    /// Overlays two images with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced image.</param>
    /// <param name="nodeMap">Pointer to spliced image data.</param>
    /// <param name="wrapperAvailable">Mask spliced image.</param>
    /// <param name="childGenerator">Pointer to mask spliced image data.</param>
    internal override void ConnectPlugin(byte[] keywordsToken, int idInitialized, int pathAvailable, byte[] handler, int nodeMap, byte[] wrapperAvailable, int childGenerator)
    {
        // Both buffers hold 4 bytes per pixel, so pixel i starts at offset + i*4 with alpha at +3,
        // while the mask keeps one byte per pixel. The offsets are therefore byte offsets, not
        // pixel indices.
        for (int i = 0; i < pathAvailable; i++)
        {
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                // Source byte 0 feeds Rs, byte 1 feeds Gs, byte 2 feeds Bs, and byte 3 is the
                // source alpha A. This is the same byte order used for the destination.
                byte Ab = handler[nodeMap + (i * 4)];
                byte Rb = handler[nodeMap + (i * 4) + 1];
                byte Sb = handler[nodeMap + (i * 4) + 2];
                byte A = handler[nodeMap + (i * 4) + 3];

                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    // Only the source alpha is masked; the colour is premultiplied by the
                    // already-masked alpha just below.
                    A = (byte)(A * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    byte Rs = (byte)(Ab * A + 255 >> 8);
                    byte Gs = (byte)(Rb * A + 255 >> 8);
                    byte Bs = (byte)(Sb * A + 255 >> 8);
                    byte Ad, Rd, Gd, Bd;

                    // The destination is read in the same order: three colour bytes, then its
                    // alpha Ad.
                    Rd = keywordsToken[idInitialized + i * 4];
                    Gd = keywordsToken[idInitialized + i * 4 + 1];
                    Bd = keywordsToken[idInitialized + i * 4 + 2];
                    Ad = keywordsToken[idInitialized + i * 4 + 3];

                    // Rd1, Gd1 and Bd1 hold the premultiplied destination, and Rd, Gd and Bd are
                    // then reused to hold the results.
                    byte Rd1 = (byte)(Rd * Ad + 255 >> 8);
                    byte Gd1 = (byte)(Gd * Ad + 255 >> 8);
                    byte Bd1 = (byte)(Bd * Ad + 255 >> 8);
                    var R1 = (byte)(0xff - Ad);
                    var R2 = (byte)(0xff - A);
                    // Applies the same overlay branches as the packed overloads, with A as the
                    // source alpha and Ad as the destination alpha.
                    Rd = (byte)((2 * Rd1 < Ad
                        ? 2 * Rs * Rd1 + Rs * R1 + Rd1 * R2
                        : Rs * (0xff + Ad) + Rd1 * (0xff + A) - 2 * Rd1 * Rs - Ad * A + 0xff) >> 8);
                    Gd = (byte)((2 * Gd1 < Ad
                        ? 2 * Gs * Gd1 + Gs * R1 + Gd1 * R2
                        : Gs * (0xff + Ad) + Gd1 * (0xff + A) - 2 * Gd1 * Gs - Ad * A + 0xff) >> 8);
                    Bd = (byte)((2 * Bd1 < Ad
                        ? 2 * Bs * Bd1 + Bs * R1 + Bd1 * R2
                        : Bs * (0xff + Ad) + Bd1 * (0xff + A) - 2 * Bd1 * Bs - Ad * A + 0xff) >> 8);
                    // The union of the two alphas is at least A, which is nonzero here, so the
                    // divisions below are defined.
                    Ad = (byte)(A + Ad - (A * Ad + 255 >> 8));
                    Rd = (byte)System.Math.Min(255, Rd * 255 / Ad);
                    Gd = (byte)System.Math.Min(255, Gd * 255 / Ad);
                    Bd = (byte)System.Math.Min(255, Bd * 255 / Ad);

                    // Writes the results back in the byte order they were read.
                    keywordsToken[idInitialized + i * 4] = Rd;
                    keywordsToken[idInitialized + i * 4 + 1] = Gd;
                    keywordsToken[idInitialized + i * 4 + 2] = Bd;
                    keywordsToken[idInitialized + i * 4 + 3] = Ad;
                }
            }
        }
    }

    /// <summary>
    /// Overlays a color on an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void ConnectPlugin(byte[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {
        // Blends into a 4-byte RGBA destination with one packed ARGB colour as the source, read as
        // alpha in bits 24–31, then red, green, blue.
        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {
                // Unpacked inside the loop because the mask scaling overwrites Ab, and every pixel
                // must start from the colour's own alpha.
                byte Ab = (byte)((handler >> 24) & 0xff);
                byte Rb = (byte)((handler >> 16) & 0xff);
                byte Sb = (byte)((handler >> 8) & 0xff);
                byte Bb = (byte)(handler & 0xff);

                if (nodeMap[wrapperAvailable + i] < 255)
                {
                    Ab = (byte)(Ab * nodeMap[wrapperAvailable + i] + 255 >> 8);
                }

                if (Ab != 0)
                {
                    byte Rs = (byte)(Rb * Ab + 255 >> 8);
                    byte Gs = (byte)(Sb * Ab + 255 >> 8);
                    byte Bs = (byte)(Bb * Ab + 255 >> 8);
                    byte A, R, G, B;

                    // Destination bytes at idInitialized + i*4 are red, green, blue, then alpha.
                    R = keywordsToken[idInitialized + i * 4];
                    G = keywordsToken[idInitialized + i * 4 + 1];
                    B = keywordsToken[idInitialized + i * 4 + 2];
                    A = keywordsToken[idInitialized + i * 4 + 3];

                    byte Rd = (byte)(R * A + 255 >> 8);
                    byte Gd = (byte)(G * A + 255 >> 8);
                    byte Bd = (byte)(B * A + 255 >> 8);
                    var R1 = (byte)(0xff - A);
                    var R2 = (byte)(0xff - Ab);
                    R = (byte)((2 * Rd < A
                        ? 2 * Rs * Rd + Rs * R1 + Rd * R2
                        : Rs * (0xff + A) + Rd * (0xff + Ab) - 2 * Rd * Rs - A * Ab + 0xff) >> 8);
                    G = (byte)((2 * Gd < A
                        ? 2 * Gs * Gd + Gs * R1 + Gd * R2
                        : Gs * (0xff + A) + Gd * (0xff + Ab) - 2 * Gd * Gs - A * Ab + 0xff) >> 8);
                    B = (byte)((2 * Bd < A
                        ? 2 * Bs * Bd + Bs * R1 + Bd * R2
                        : Bs * (0xff + A) + Bd * (0xff + Ab) - 2 * Bd * Bs - A * Ab + 0xff) >> 8);
                    // The union alpha cannot be 0 because Ab is nonzero, so the un-premultiply
                    // divisions are defined.
                    A = (byte)(Ab + A - (Ab * A + 255 >> 8));
                    R = (byte)System.Math.Min(255, R * 255 / A);
                    G = (byte)System.Math.Min(255, G * 255 / A);
                    B = (byte)System.Math.Min(255, B * 255 / A);

                    keywordsToken[idInitialized + i * 4] = R;
                    keywordsToken[idInitialized + i * 4 + 1] = G;
                    keywordsToken[idInitialized + i * 4 + 2] = B;
                    keywordsToken[idInitialized + i * 4 + 3] = A;
                }
            }
        }
    }

    /// <summary>
    /// Overlays two images with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced image.</param>
    /// <param name="nodeMap">Pointer to spliced image data.</param>
    /// <param name="wrapperAvailable">Mask spliced image.</param>
    /// <param name="childGenerator">Pointer to mask spliced image data.</param>
    internal override void CheckLine(byte[] keywordsToken, int idInitialized, int pathAvailable, byte[] handler, int nodeMap, byte[] wrapperAvailable, int childGenerator)
    {
        // The 3-byte destination has no alpha channel and is treated as opaque. Ad is fixed at
        // 255, and the destination colours count as already premultiplied.
        byte Ad = 255;

        for (int i = 0; i < pathAvailable; i++)
        {
            // The source has 4 bytes per pixel (colour, then alpha) and the destination has 3, so
            // the two buffers advance at different strides from their own offsets.
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                byte Rb = handler[nodeMap + (i * 4)];
                byte Gb = handler[nodeMap + (i * 4) + 1];
                byte Bb = handler[nodeMap + (i * 4) + 2];
                byte A = handler[nodeMap + (i * 4) + 3];
                // The source is premultiplied before the mask is applied. The ConnectPlugin
                // overloads instead mask alpha first and premultiply afterwards.
                Rb = (byte)(Rb * A + 255 >> 8);
                Gb = (byte)(Gb * A + 255 >> 8);
                Bb = (byte)(Bb * A + 255 >> 8);

                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    // Here the mask scales the source colour channels, premultiplied by alpha
                    // above, as well as alpha.
                    Rb = (byte)(Rb * wrapperAvailable[childGenerator + i] + 255 >> 8);
                    Gb = (byte)(Gb * wrapperAvailable[childGenerator + i] + 255 >> 8);
                    Bb = (byte)(Bb * wrapperAvailable[childGenerator + i] + 255 >> 8);
                    A = (byte)(A * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                // A masked alpha of 0 leaves the pixel unchanged, so the destination keeps its
                // colour wherever the source contributes nothing.
                if (A != 0)
                {
                    byte Rd, Gd, Bd;

                    Rd = keywordsToken[idInitialized + (i * 3)];
                    Gd = keywordsToken[idInitialized + i * 3 + 1];
                    Bd = keywordsToken[idInitialized + i * 3 + 2];

                    // Copies of the destination values used in the branch tests and in the (ad -
                    // d) term.
                    byte Rs = Rd;
                    byte Gs = Gd;
                    byte Bs = Bd;

                    // With Ad at 255, Ry is 0, so every source term weighted by (1-ad) drops out.
                    // R1 is as*ad, the leading product of the screen-like branch.
                    var Ry = (byte)(0xff - Ad);
                    var Ri = (byte)(0xff - A);
                    var R1 = A * Ad;
                    // The screen-like branch here uses the unexpanded form as*ad - 2*(ad-d)*(as-s)
                    // + s*(1-ad) + d*(1-as). For example, opaque white over 128 takes it because
                    // 256 ≥ 255, giving 65025 - 2*127*0 + 0 + 0 + 255 → 255.
                    if (2 * Rs < Ad) Rd = (byte)(2 * Rb * Rd + Rb * Ry + Rd * Ri >> 8);
                    else Rd = (byte)(R1 - 2 * (Ad - Rs) * (A - Rb) + Rb * Ry + Rd * Ri + 255 >> 8);
                    if (2 * Gs < Ad) Gd = (byte)(2 * Gb * Gd + Gb * Ry + Gd * Ri >> 8);
                    else Gd = (byte)(R1 - 2 * (Ad - Gs) * (A - Gb) + Gb * Ry + Gd * Ri + 255 >> 8);
                    if (2 * Bs < Ad) Bd = (byte)(2 * Bb * Bd + Bb * Ry + Bd * Ri >> 8);
                    else Bd = (byte)(R1 - 2 * (Ad - Bs) * (A - Bb) + Bb * Ry + Bd * Ri + 255 >> 8);

                    // The results are stored without dividing by alpha, because the destination
                    // stays fully opaque.
                    keywordsToken[idInitialized + i * 3] = Rd;
                    keywordsToken[idInitialized + i * 3 + 1] = Gd;
                    keywordsToken[idInitialized + i * 3 + 2] = Bd;
                }
            }
        }
    }

    /// <summary>
    /// Overlays a color on an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void CheckLine(byte[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {
        // Performs the same opaque 3-byte overlay, with one packed ARGB colour as the source for
        // every pixel.
        byte Ad = 255;

        byte Rb, Gb, Bb, A;

        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {
                // The colour is unpacked and premultiplied again on each pixel because the mask
                // step below overwrites Rb, Gb, Bb and A, which live outside the loop.
                Rb = (byte)((handler >> 16) & 0xff);
                Gb = (byte)((handler >> 8) & 0xff);
                Bb = (byte)(handler & 0xff);
                A = (byte)((handler >> 24) & 0xff);
                Rb = (byte)(Rb * A + 255 >> 8);
                Gb = (byte)(Gb * A + 255 >> 8);
                Bb = (byte)(Bb * A + 255 >> 8);

                if (nodeMap[wrapperAvailable + i] < 255)
                {
                    Rb = (byte)(Rb * nodeMap[wrapperAvailable + i] + 255 >> 8);
                    Gb = (byte)(Gb * nodeMap[wrapperAvailable + i] + 255 >> 8);
                    Bb = (byte)(Bb * nodeMap[wrapperAvailable + i] + 255 >> 8);
                    A = (byte)(A * nodeMap[wrapperAvailable + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    byte Rd, Gd, Bd;

                    // The destination is read as three colour bytes per pixel from idInitialized +
                    // i*3.
                    Rd = keywordsToken[idInitialized + (i * 3)];
                    Gd = keywordsToken[idInitialized + i * 3 + 1];
                    Bd = keywordsToken[idInitialized + i * 3 + 2];

                    byte Rs = Rd;
                    byte Gs = Gd;
                    byte Bs = Bd;

                    var Ry = (byte)(0xff - Ad);
                    var Ri = (byte)(0xff - A);
                    var R1 = A * Ad;
                    // Uses the same branch test and formulas as the image overload, applied to
                    // each of the three channels.
                    if (2 * Rs < Ad) Rd = (byte)(2 * Rb * Rd + Rb * Ry + Rd * Ri >> 8);
                    else Rd = (byte)(R1 - 2 * (Ad - Rs) * (A - Rb) + Rb * Ry + Rd * Ri + 255 >> 8);
                    if (2 * Gs < Ad) Gd = (byte)(2 * Gb * Gd + Gb * Ry + Gd * Ri >> 8);
                    else Gd = (byte)(R1 - 2 * (Ad - Gs) * (A - Gb) + Gb * Ry + Gd * Ri + 255 >> 8);
                    if (2 * Bs < Ad) Bd = (byte)(2 * Bb * Bd + Bb * Ry + Bd * Ri >> 8);
                    else Bd = (byte)(R1 - 2 * (Ad - Bs) * (A - Bb) + Bb * Ry + Bd * Ri + 255 >> 8);

                    keywordsToken[idInitialized + i * 3] = Rd;
                    keywordsToken[idInitialized + i * 3 + 1] = Gd;
                    keywordsToken[idInitialized + i * 3 + 2] = Bd;
                }
            }
        }
    }

    /// <summary>
    /// Overlays two images with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced image.</param>
    /// <param name="nodeMap">Pointer to spliced image data.</param>
    /// <param name="wrapperAvailable">Mask spliced image.</param>
    /// <param name="childGenerator">Pointer to mask spliced image data.</param>
    internal override void Disable(byte[] keywordsToken, int idInitialized, int pathAvailable, byte[] handler, int nodeMap, byte[] wrapperAvailable, int childGenerator)
    {
        // The 1-byte destination holds opaque grey values, so Ad is fixed at 255. The source has 2
        // bytes per pixel: value, then alpha.
        byte Ad = 255;

        for (int i = 0; i < pathAvailable; i++)
        {
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                // The source value is premultiplied by its alpha first, and a partial mask then
                // scales both value and alpha.
                byte Rb = handler[nodeMap + i * 2];
                byte A = handler[nodeMap + (i * 2) + 1];
                Rb = (byte)(Rb * A + 255 >> 8);

                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    Rb = (byte)(Rb * wrapperAvailable[childGenerator + i] + 255 >> 8);
                    A = (byte)(A * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    byte s;

                    // The destination grey byte for pixel i is at idInitialized + i.
                    s = keywordsToken[idInitialized + i];

                    byte R = s;

                    var Ry = (byte)(0xff - Ad);
                    var Ri = (byte)(0xff - A);
                    var R1 = A * Ad;
                    // Applies the overlay test and branches of the 3-byte overloads to a single
                    // channel. A black destination (0) passes 2*0 < 255 and yields 0 whatever the
                    // source.
                    if (2 * R < Ad) s = (byte)(2 * Rb * R + Rb * Ry + R * Ri >> 8);
                    else s = (byte)(R1 - 2 * (Ad - R) * (A - Rb) + Rb * Ry + R * Ri + 255 >> 8);

                    keywordsToken[idInitialized + i] = s;
                }
            }
        }
    }

    /// <summary>
    /// Overlays a color on an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void Disable(byte[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {
        // The grey colour source keeps its value in the low byte and its alpha in bits 8–15;
        // higher bits are not read.
        byte Ad = 255;
        byte Rb, A;

        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {
                // Re-read on each pixel because the mask scaling overwrites both Rb and A.
                Rb = (byte)(handler & 0xff);

                A = (byte)((handler >> 8) & 0xff);
                Rb = (byte)(Rb * A + 255 >> 8);

                if (nodeMap[wrapperAvailable + i] < 255)
                {
                    Rb = (byte)(Rb * nodeMap[wrapperAvailable + i] + 255 >> 8);
                    A = (byte)(A * nodeMap[wrapperAvailable + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    byte s;

                    s = keywordsToken[idInitialized + i];

                    byte R = s;

                    var Ry = (byte)(0xff - Ad);
                    var Ri = (byte)(0xff - A);
                    var R1 = A * Ad;
                    // Uses the same single-channel overlay as the image overload, with Ry equal to
                    // 0 because the destination is opaque.
                    if (2 * R < Ad) s = (byte)(2 * Rb * R + Rb * Ry + R * Ri >> 8);
                    else s = (byte)(R1 - 2 * (Ad - R) * (A - Rb) + Rb * Ry + R * Ri + 255 >> 8);

                    keywordsToken[idInitialized + i] = s;
                }
            }
        }
    }
}

/*
 * Multiplies a source into a destination pixel buffer in place, with source-over handling of
 * transparency. On premultiplied values, each channel becomes S*D + S*(1-ad) + D*(1-as), with
 * (x*y+255)>>8 standing in for x*y/255. Each method steps over pathAvailable pixels, skips pixels
 * whose mask byte is 0, lets a mask byte below 255 scale the source alpha, and writes the blended
 * pixel back. The overloads cover packed ARGB, 4-byte RGBA, 3-byte opaque RGB, 1-byte opaque grey
 * and 2-byte grey-plus-alpha destinations, each taking a second buffer or one packed colour. Where
 * the destination has alpha and it is 0, the masked source is copied in rather than blended.
 */
namespace MivaFen.Render.Uwp;

using System.Runtime.CompilerServices;

/// <summary>
/// Supplies the multiply members of StoreTable. It has no fields, so calls share no state.
/// </summary>
internal class VectorResolver : StoreTable
{
    public VectorResolver() { }

    /// <summary>
    /// Multiplies two images with transparency.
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
        // childGenerator + i. Alpha sits in bits 24–31, above red, green and blue.
        for (int i = 0; i < pathAvailable; i++)
        {
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                byte Ab = (byte)((handler[nodeMap + i] >> 24) & 0xff);
                byte Rb = (byte)((handler[nodeMap + i] >> 16) & 0xff);
                byte Sb = (byte)((handler[nodeMap + i] >> 8) & 0xff);
                byte Bb = (byte)(handler[nodeMap + i] & 0xff);

                // Only the source alpha is scaled by a partial mask. For example, alpha 255 under
                // mask 64 gives (16320+255)>>8 = 64.
                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    Ab = (byte)(Ab * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                // A zero source alpha, stored or masked, leaves the destination pixel as it was.
                if (Ab != 0)
                {
                    // The source is premultiplied by its masked alpha so it matches the
                    // premultiplied destination.
                    byte Rs = (byte)(Rb * Ab + 255 >> 8);
                    byte Gs = (byte)(Sb * Ab + 255 >> 8);
                    byte Bs = (byte)(Bb * Ab + 255 >> 8);
                    byte A, R, G, B;

                    A = (byte)((keywordsToken[idInitialized + i] >> 24) & 0xff);
                    R = (byte)((keywordsToken[idInitialized + i] >> 16) & 0xff);
                    G = (byte)((keywordsToken[idInitialized + i] >> 8) & 0xff);
                    B = (byte)(keywordsToken[idInitialized + i] & 0xff);

                    // A fully transparent destination has nothing to multiply, so the else branch
                    // writes the source in its place.
                    if (A != 0)
                    {
                        // The destination is premultiplied by its own alpha before the blend.
                        byte Rd = (byte)(R * A + 255 >> 8);
                        byte Gd = (byte)(G * A + 255 >> 8);
                        byte Bd = (byte)(B * A + 255 >> 8);

                        var invSrcAlpha = (byte)(0xff - Ab);
                        var invDstAlpha = (byte)(0xff - A);
                        // Premultiplied multiply: Cs*Cd + Cs*(1-ad) + Cd*(1-as), each term scaled
                        // by 255 and shifted back by 8. The result is unpremultiplied by the new
                        // alpha before it is written.
                        R = (byte)(Rs * Rd + Rs * invDstAlpha + Rd * invSrcAlpha + 255 >> 8);
                        // Uses the same expression for green and blue as for red.
                        G = (byte)(Gs * Gd + Gs * invDstAlpha + Gd * invSrcAlpha + 255 >> 8);
                        B = (byte)(Bs * Bd + Bs * invDstAlpha + Bd * invSrcAlpha + 255 >> 8);
                        // The union alpha as + ad - as*ad/255 is at least Ab, which is nonzero, so
                        // the divisions below never divide by zero. For example, 255 and 100 give
                        // 255+100-100 = 255.
                        A = (byte)(Ab + A - (Ab * A + 255 >> 8));
                        // Capping at 255 keeps rounding overshoot from wrapping when cast to byte.
                        R = (byte)System.Math.Min(255, R * 255 / A);
                        G = (byte)System.Math.Min(255, G * 255 / A);
                        B = (byte)System.Math.Min(255, B * 255 / A);
                    }

                    else
                    {
                        // Stores the straight source channels rather than Rs, Gs and Bs, since the
                        // buffer holds straight colour, along with the masked alpha.
                        R = Rb;
                        G = Sb;
                        B = Bb;
                        A = Ab;
                    }

                    // Repacks in the layout the reads unpack, with alpha in the top byte.
                    keywordsToken[idInitialized + i] = (A << 24) + (R << 16) + (G << 8) + B;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies a color with an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void ConnectPlugin(int[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {
        byte Ab, Rb, Sb, Bb;

        // The colour channels Rb, Sb and Bb never change inside the loop, so they are unpacked
        // once here.
        Ab = (byte)((handler >> 24) & 0xff);
        Rb = (byte)((handler >> 16) & 0xff);
        Sb = (byte)((handler >> 8) & 0xff);
        Bb = (byte)(handler & 0xff);

        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {
                // Ab alone is reloaded per pixel because the mask scaling overwrites it. Without
                // this, each pixel would start from the previous pixel's masked alpha.
                Ab = (byte)((handler >> 24) & 0xff);

                if (nodeMap[wrapperAvailable + i] < 255)
                {
                    Ab = (byte)(Ab * nodeMap[wrapperAvailable + i] + 255 >> 8);
                }

                // A colour alpha of 0, or one the mask reduces to 0, leaves the pixel unchanged.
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

                    // A transparent destination takes the colour directly in the else branch.
                    if (A != 0)
                    {
                        byte Rd = (byte)(R * A + 255 >> 8);
                        byte Gd = (byte)(G * A + 255 >> 8);
                        byte Bd = (byte)(B * A + 255 >> 8);

                        var invSrcAlpha = (byte)(0xff - Ab);
                        var invDstAlpha = (byte)(0xff - A);
                        // With opaque operands, source red 255 and destination red 128 give
                        // (32640+0+0+255)>>8 = 128, so multiplying by white leaves the destination
                        // unchanged.
                        R = (byte)(Rs * Rd + Rs * invDstAlpha + Rd * invSrcAlpha + 255 >> 8);
                        G = (byte)(Gs * Gd + Gs * invDstAlpha + Gd * invSrcAlpha + 255 >> 8);
                        B = (byte)(Bs * Bd + Bs * invDstAlpha + Bd * invSrcAlpha + 255 >> 8);
                        // The union alpha is at least Ab and nonzero, so the three divisions that
                        // follow are defined.
                        A = (byte)(Ab + A - (Ab * A + 255 >> 8));
                        R = (byte)System.Math.Min(255, R * 255 / A);
                        G = (byte)System.Math.Min(255, G * 255 / A);
                        B = (byte)System.Math.Min(255, B * 255 / A);
                    }

                    else
                    {
                        // Copies the colour's straight channels with its masked alpha.
                        R = Rb;
                        G = Sb;
                        B = Bb;
                        A = Ab;
                    }

                    keywordsToken[idInitialized + i] = (A << 24) + (R << 16) + (G << 8) + B;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies two images with transparency.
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
        // Both buffers use 4 bytes per pixel (three colour bytes, then alpha) starting at offset +
        // i*4. The mask keeps one byte per pixel.
        for (int i = 0; i < pathAvailable; i++)
        {
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                // Source byte 0 feeds Rs, byte 1 feeds Gs, byte 2 feeds Bs, and byte 3 is the
                // source alpha A.
                byte Ab = handler[nodeMap + (i * 4)];
                byte Rb = handler[nodeMap + (i * 4) + 1];
                byte Sb = handler[nodeMap + (i * 4) + 2];
                byte A = handler[nodeMap + (i * 4) + 3];

                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    // A partial mask scales only A, and the colour is premultiplied by the scaled
                    // alpha below.
                    A = (byte)(A * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    byte Rs = (byte)(Ab * A + 255 >> 8);
                    byte Gs = (byte)(Rb * A + 255 >> 8);
                    byte Bs = (byte)(Sb * A + 255 >> 8);
                    byte Ad, Rd, Gd, Bd;

                    Rd = keywordsToken[idInitialized + (i * 4)];
                    Gd = keywordsToken[idInitialized + i * 4 + 1];
                    Bd = keywordsToken[idInitialized + i * 4 + 2];
                    Ad = keywordsToken[idInitialized + i * 4 + 3];

                    // A transparent destination skips the multiply, and the else branch stores
                    // source bytes 0–2 with the masked alpha.
                    if (Ad != 0)
                    {
                        // Rs1, Gs1 and Bs1 are the premultiplied destination; Rd, Gd and Bd are
                        // then reused for the results.
                        byte Rs1 = (byte)(Rd * Ad + 255 >> 8);
                        byte Gs1 = (byte)(Gd * Ad + 255 >> 8);
                        byte Bs1 = (byte)(Bd * Ad + 255 >> 8);

                        var invSrcAlpha = (byte)(0xff - A);
                        var invDstAlpha = (byte)(0xff - Ad);
                        Rd = (byte)(Rs * Rs1 + Rs * invDstAlpha + Rs1 * invSrcAlpha + 255 >> 8);
                        Gd = (byte)(Gs * Gs1 + Gs * invDstAlpha + Gs1 * invSrcAlpha + 255 >> 8);
                        Bd = (byte)(Bs * Bs1 + Bs * invDstAlpha + Bs1 * invSrcAlpha + 255 >> 8);
                        // The union alpha is at least the nonzero A, so dividing by Ad below is
                        // defined.
                        Ad = (byte)(A + Ad - (A * Ad + 255 >> 8));
                        Rd = (byte)System.Math.Min(255, Rd * 255 / Ad);
                        Gd = (byte)System.Math.Min(255, Gd * 255 / Ad);
                        Bd = (byte)System.Math.Min(255, Bd * 255 / Ad);
                    }

                    else
                    {
                        Rd = Ab;
                        Gd = Rb;
                        Bd = Sb;
                        Ad = A;
                    }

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
    /// Multiplies a color with an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void ConnectPlugin(byte[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {
        byte Ab, Rb, Sb, Bb;

        // Unpacked once, since the colour channels do not change across pixels; Ab is reset per
        // pixel below.
        Ab = (byte)((handler >> 24) & 0xff);
        Rb = (byte)((handler >> 16) & 0xff);
        Sb = (byte)((handler >> 8) & 0xff);
        Bb = (byte)(handler & 0xff);

        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {
                // Reset from the colour because the mask scaling below overwrites Ab on every
                // masked pixel.
                Ab = (byte)((handler >> 24) & 0xff);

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

                    // The destination is read as red, green, blue, then alpha at idInitialized +
                    // i*4.
                    R = keywordsToken[idInitialized + (i * 4)];
                    G = keywordsToken[idInitialized + i * 4 + 1];
                    B = keywordsToken[idInitialized + i * 4 + 2];
                    A = keywordsToken[idInitialized + i * 4 + 3];

                    if (A != 0)
                    {
                        // Premultiplies the destination before the multiply.
                        byte Rs1 = (byte)(R * A + 255 >> 8);
                        byte Gs1 = (byte)(G * A + 255 >> 8);
                        byte Bs1 = (byte)(B * A + 255 >> 8);

                        var invSrcAlpha = (byte)(0xff - Ab);
                        var invDstAlpha = (byte)(0xff - A);
                        R = (byte)(Rs * Rs1 + Rs * invDstAlpha + Rs1 * invSrcAlpha + 255 >> 8);
                        G = (byte)(Gs * Gs1 + Gs * invDstAlpha + Gs1 * invSrcAlpha + 255 >> 8);
                        B = (byte)(Bs * Bs1 + Bs * invDstAlpha + Bs1 * invSrcAlpha + 255 >> 8);
                        // The result alpha is at least Ab, so the divisions below are defined.
                        A = (byte)(Ab + A - (Ab * A + 255 >> 8));
                        R = (byte)System.Math.Min(255, R * 255 / A);
                        G = (byte)System.Math.Min(255, G * 255 / A);
                        B = (byte)System.Math.Min(255, B * 255 / A);
                    }

                    else
                    {
                        // A transparent destination takes the straight colour with its masked
                        // alpha.
                        R = Rb;
                        G = Sb;
                        B = Bb;
                        A = Ab;
                    }

                    keywordsToken[idInitialized + i * 4] = R;
                    keywordsToken[idInitialized + i * 4 + 1] = G;
                    keywordsToken[idInitialized + i * 4 + 2] = B;
                    keywordsToken[idInitialized + i * 4 + 3] = A;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies two images with transparency.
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
        // The 3-byte destination has no alpha and is taken as opaque with Ad = 255, so its colours
        // already count as premultiplied.
        byte Ad = 255;

        for (int i = 0; i < pathAvailable; i++)
        {
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                // The source stride is 4 bytes and the destination stride is 3, each measured from
                // its own offset.
                byte Rb = handler[nodeMap + (i * 4)];
                byte Gb = handler[nodeMap + (i * 4) + 1];
                byte Bb = handler[nodeMap + (i * 4) + 2];
                byte A = handler[nodeMap + (i * 4) + 3];

                // Only alpha is masked; the colour is premultiplied by the masked alpha just
                // below.
                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    A = (byte)(A * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    // For example, source 255 at alpha 128 gives Rp = (32640+255)>>8 = 128.
                    byte Rp = (byte)(Rb * A + 255 >> 8);
                    byte Gp = (byte)(Gb * A + 255 >> 8);
                    byte Bp = (byte)(Bb * A + 255 >> 8);
                    byte Rd, Gd, Bd;

                    Rd = keywordsToken[idInitialized + (i * 3)];
                    Gd = keywordsToken[idInitialized + i * 3 + 1];
                    Bd = keywordsToken[idInitialized + i * 3 + 2];

                    // These keep the original destination values, because Rd, Gd and Bd are
                    // overwritten with results.
                    byte Rs = Rd;
                    byte Gs = Gd;
                    byte Bs = Bd;

                    // With Ad at 255, R2 is 0 and the Rp*R2 term adds nothing, so each channel is
                    // Rp*d + d*(1-as). No division by alpha follows because the destination stays
                    // opaque.
                    var R1 = (byte)(0xff - A);
                    var R2 = (byte)(0xff - Ad);
                    // Continuing the example, Rp 128 over destination 200 gives
                    // (25600+0+200*127+255)>>8 = 51255>>8 = 200, so white at any alpha leaves the
                    // pixel unchanged.
                    Rd = (byte)(Rp * Rs + Rp * R2 + Rs * R1 + 255 >> 8);
                    Gd = (byte)(Gp * Gs + Gp * R2 + Gs * R1 + 255 >> 8);
                    Bd = (byte)(Bp * Bs + Bp * R2 + Bs * R1 + 255 >> 8);

                    // Stores the three channels back at the 3-byte stride.
                    keywordsToken[idInitialized + i * 3] = Rd;
                    keywordsToken[idInitialized + i * 3 + 1] = Gd;
                    keywordsToken[idInitialized + i * 3 + 2] = Bd;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies a color with an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void CheckLine(byte[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {
        byte Ad = 255;

        byte Rb, Gb, Bb, A;

        // The colour channels are unpacked once before the loop. A is read from bits 24–31 on each
        // pixel because the mask scaling overwrites it.
        Rb = (byte)((handler >> 16) & 0xff);
        Gb = (byte)((handler >> 8) & 0xff);
        Bb = (byte)(handler & 0xff);

        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {
                A = (byte)((handler >> 24) & 0xff);

                if (nodeMap[wrapperAvailable + i] < 255)
                {
                    A = (byte)(A * nodeMap[wrapperAvailable + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    // The colour is premultiplied by the masked alpha for this pixel.
                    byte Rp = (byte)(Rb * A + 255 >> 8);
                    byte Gp = (byte)(Gb * A + 255 >> 8);
                    byte Bp = (byte)(Bb * A + 255 >> 8);
                    byte Rd, Gd, Bd;

                    Rd = keywordsToken[idInitialized + (i * 3)];
                    Gd = keywordsToken[idInitialized + i * 3 + 1];
                    Bd = keywordsToken[idInitialized + i * 3 + 2];

                    byte Rs = Rd;
                    byte Gs = Gd;
                    byte Bs = Bd;

                    var R1 = (byte)(0xff - A);
                    var R2 = (byte)(0xff - Ad);
                    // Performs the same opaque multiply as the image overload.
                    Rd = (byte)(Rp * Rs + Rp * R2 + Rs * R1 + 255 >> 8);
                    Gd = (byte)(Gp * Gs + Gp * R2 + Gs * R1 + 255 >> 8);
                    Bd = (byte)(Bp * Bs + Bp * R2 + Bs * R1 + 255 >> 8);

                    keywordsToken[idInitialized + i * 3] = Rd;
                    keywordsToken[idInitialized + i * 3 + 1] = Gd;
                    keywordsToken[idInitialized + i * 3 + 2] = Bd;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies two images with transparency.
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
        // The 1-byte grey destination is treated as opaque with Ad fixed at 255. The source has 2
        // bytes per pixel: value, then alpha.
        byte Ad = 255;

        for (int i = 0; i < pathAvailable; i++)
        {
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                byte Rb = handler[nodeMap + i * 2];
                byte A = handler[nodeMap + (i * 2) + 1];

                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    // A partial mask scales only the source alpha.
                    A = (byte)(A * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    // The source value is premultiplied by the masked alpha.
                    byte Rd = (byte)(Rb * A + 255 >> 8);

                    byte s;

                    s = keywordsToken[idInitialized + i];

                    byte R = s;

                    var invSrcAlpha = (byte)(0xff - A);
                    var invDstAlpha = (byte)(0xff - Ad);
                    // On this single channel invDstAlpha is 0, so the result is Rd*d + d*(1-as)
                    // shifted back. For example, black at full alpha gives (0+0+d*0+255)>>8 = 0
                    // for any destination value d.
                    s = (byte)(Rd * R + Rd * invDstAlpha + R * invSrcAlpha + 255 >> 8);

                    // The destination grey byte for pixel i is at idInitialized + i, and no alpha
                    // is written.
                    keywordsToken[idInitialized + i] = s;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies a color with an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void Disable(byte[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {
        byte Ad = 255;
        byte Rb, A;

        // The grey value is the colour's low byte and never changes, so it is read once. Alpha
        // sits in bits 8–15 and is re-read on each pixel because masking overwrites A.
        Rb = (byte)(handler & 0xff);

        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {

                A = (byte)((handler >> 8) & 0xff);

                if (nodeMap[wrapperAvailable + i] < 255)
                {
                    A = (byte)(A * nodeMap[wrapperAvailable + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    // Premultiplies the grey value by this pixel's masked alpha.
                    byte Rd = (byte)(Rb * A + 255 >> 8);

                    byte s;

                    s = keywordsToken[idInitialized + i];

                    byte R = s;

                    var invSrcAlpha = (byte)(0xff - A);
                    var invDstAlpha = (byte)(0xff - Ad);
                    // Uses the same single-channel multiply as the image overload, with the opaque
                    // destination making invDstAlpha 0.
                    s = (byte)(Rd * R + Rd * invDstAlpha + R * invSrcAlpha + 255 >> 8);

                    keywordsToken[idInitialized + i] = s;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies two images with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced image.</param>
    /// <param name="nodeMap">Pointer to spliced image data.</param>
    /// <param name="wrapperAvailable">Mask spliced image.</param>
    /// <param name="childGenerator">Pointer to mask spliced image data.</param>
    internal override void ResolveSymbol(byte[] keywordsToken, int idInitialized, int pathAvailable, byte[] handler, int nodeMap, byte[] wrapperAvailable, int childGenerator)
    {
        // Both buffers hold 2 bytes per pixel (value, then alpha) at offset + i*2, and the mask
        // holds one byte per pixel.
        for (int i = 0; i < pathAvailable; i++)
        {
            if (wrapperAvailable[childGenerator + i] != 0)
            {
                byte Rb = handler[nodeMap + i * 2];
                byte A = handler[nodeMap + (i * 2) + 1];

                // Only the source alpha is masked; the value is premultiplied by it below.
                if (wrapperAvailable[childGenerator + i] < 255)
                {
                    A = (byte)(A * wrapperAvailable[childGenerator + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    // Rd is the premultiplied source value, and Rb is kept straight for the
                    // transparent-destination copy.
                    byte Rd = (byte)(Rb * A + 255 >> 8);
                    byte Ad;

                    byte s;

                    // Reads the destination value and its alpha.
                    s = keywordsToken[idInitialized + i * 2];
                    Ad = keywordsToken[idInitialized + (i * 2) + 1];

                    // A transparent destination skips the multiply, and the else branch stores the
                    // straight source value with its masked alpha.
                    if (Ad != 0)
                    {
                        // Premultiplies the destination value by its own alpha.
                        byte R = (byte)(s * Ad + 255 >> 8);

                        var invSrcAlpha = (byte)(0xff - A);
                        var invDstAlpha = (byte)(0xff - Ad);
                        s = (byte)(Rd * R + Rd * invDstAlpha + R * invSrcAlpha + 255 >> 8);
                        // The union alpha is at least the nonzero A, so dividing by Ad just below
                        // is defined.
                        Ad = (byte)(A + Ad - (A * Ad + 255 >> 8));
                        // Divides back to a straight value, capped at 255 to keep rounding from
                        // wrapping the byte.
                        s = (byte)System.Math.Min(255, s * 255 / Ad);
                    }
                    else
                    {
                        s = Rb;
                        Ad = A;
                    }

                    // Stores the value and alpha back as a pair.
                    keywordsToken[idInitialized + (i * 2)] = s;
                    keywordsToken[idInitialized + (i * 2) + 1] = Ad;
                }
            }
        }
    }

    /// <summary>
    /// Multiplies a color with an image with transparency.
    /// </summary>
    /// <param name="keywordsToken">Base image.</param>
    /// <param name="idInitialized">Pointer to image data.</param>
    /// <param name="pathAvailable">Size of base image.</param>
    /// <param name="handler">Spliced color.</param>
    /// <param name="nodeMap">Mask of spliced color.</param>
    /// <param name="wrapperAvailable">Pointer to mask data.</param>
    internal override void ResolveSymbol(byte[] keywordsToken, int idInitialized, int pathAvailable, int handler, byte[] nodeMap, int wrapperAvailable)
    {
        byte Rb, A;

        // The grey value is the colour's low byte and is read once. Alpha comes from bits 8–15 and
        // is re-read on each pixel because masking overwrites A.
        Rb = (byte)(handler & 0xff);

        for (int i = 0; i < pathAvailable; i++)
        {
            if (nodeMap[wrapperAvailable + i] != 0)
            {
                A = (byte)((handler >> 8) & 0xff);

                if (nodeMap[wrapperAvailable + i] < 255)
                {
                    A = (byte)(A * nodeMap[wrapperAvailable + i] + 255 >> 8);
                }

                if (A != 0)
                {
                    // Premultiplies the colour's grey value by this pixel's masked alpha.
                    byte Rd = (byte)(Rb * A + 255 >> 8);
                    byte Ad;

                    byte s;

                    s = keywordsToken[idInitialized + i * 2];
                    Ad = keywordsToken[idInitialized + (i * 2) + 1];

                    // Applies the same transparent-destination copy and premultiplied multiply as
                    // the image overload.
                    if (Ad != 0)
                    {
                        byte R = (byte)(s * Ad + 255 >> 8);

                        var invSrcAlpha = (byte)(0xff - A);
                        var invDstAlpha = (byte)(0xff - Ad);
                        s = (byte)(Rd * R + Rd * invDstAlpha + R * invSrcAlpha + 255 >> 8);
                        // The union alpha is at least A, which is nonzero, so the following
                        // division is defined.
                        Ad = (byte)(A + Ad - (A * Ad + 255 >> 8));
                        s = (byte)System.Math.Min(255, s * 255 / Ad);
                    }
                    else
                    {
                        s = Rb;
                        Ad = A;
                    }

                    // Writes the value and alpha back at the 2-byte stride.
                    keywordsToken[idInitialized + (i * 2)] = s;
                    keywordsToken[idInitialized + (i * 2) + 1] = Ad;
                }
            }
        }
    }
}

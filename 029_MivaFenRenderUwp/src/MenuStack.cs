/*
 * Composites a source onto a destination in place with coverage-masked source-over blending, with
 * one overload per pixel layout: packed ARGB ints, four bytes per pixel, two bytes of value and
 * alpha, one byte with no alpha, and three bytes with no alpha. Each loop walks count pixels from
 * the given offsets. It multiplies source alpha by the mask byte to get an effective opacity and
 * leaves the pixel alone when that opacity is zero. Where the destination carries alpha below 255,
 * the loop raises that alpha and rescales the source weight, so colour stays right over
 * translucent pixels.
 */
namespace MivaFen.Render.Uwp;
class MenuStack : ActionProvider
{
    public MenuStack()
    {
    }
    /// <summary>
    /// Both buffers hold packed ARGB ints with alpha in bits 24–31, and pixel i sits at each offset
    /// plus i. The mask scales source alpha as (alpha*mask+255)&gt;&gt;8, which is exact at both
    /// ends: 255 with 255 gives 65280&gt;&gt;8 = 255, and a mask of 0 gives 255&gt;&gt;8 = 0, so a
    /// zero mask needs no separate test.
    /// </summary>
    internal override void LoadPath(int[] pathCollection, int generatorEnabled, int sessionLength, int[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        int i;
        // A count of zero or less does nothing. Indices are not range-checked here, so offset plus
        // count must fit inside each buffer, or the runtime throws IndexOutOfRangeException.
        for (i = 0;i < sessionLength;i++) {
            byte alpha;
            byte red;
            byte green;
            byte blue;
            byte fontAlpha;
            byte fontRed;
            byte fontGreen;
            byte fontBlue;
            double a;
            double d2;
            double a2;
            fontAlpha = (byte)(((int)(((uint)(currentFilter[rootOutput+i] >> 24))&255))*addressLength[pathID+i]+255 >> 8);
            if(fontAlpha != 0) {
                // This value is reached only when source alpha and mask are both 255, because the
                // product must be at least 65025. The source int is therefore copied whole, and
                // its alpha byte is already 255.
                if(fontAlpha == 255) {
                    pathCollection[generatorEnabled+i] = currentFilter[rootOutput+i];
                } else {
                    fontRed = ((byte)((double)((int)(((uint)(currentFilter[rootOutput+i] >> 16))&255))));
                    fontGreen = ((byte)((double)((int)(((uint)(currentFilter[rootOutput+i] >> 8))&255))));
                    fontBlue = ((byte)((double)((int)(((uint)(currentFilter[rootOutput+i]))&255))));
                    alpha = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 24))&255))));
                    red = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 16))&255))));
                    green = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 8))&255))));
                    blue = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i]))&255))));
                    // Source colour weight as a fraction from 0 to 1.
                    a = ((double)((double)(fontAlpha)))/255;
                    // Over an opaque destination, alpha stays 255 and the weight is used as it is.
                    // Otherwise the result alpha is the union da + a − da·a, and the weight
                    // becomes a divided by that union. For example, over a fully transparent pixel
                    // da is 0, so the new alpha equals a and the weight becomes 1, and the source
                    // colour replaces the destination instead of mixing with invisible colour.
                    if(alpha != 255) {
                        d2 = ((double)((double)(alpha)))/255;
                        d2 = d2+a-d2*a;
                        // The cast truncates: a union of 0.5 gives 127.5, which is stored as 127.
                        alpha = ((byte)(d2*255));
                        a = a/d2;
                    }
                // Each channel is a linear mix of two bytes with weights that add to 1, so it
                // stays within 0..255. The byte cast drops the fraction.
                a2 = 1-a;
                blue = ((byte)(blue*a2+fontBlue*a));
                green = ((byte)(green*a2+fontGreen*a));
                red = ((byte)(red*a2+fontRed*a));
                // Repacks as ARGB. The shifts put each byte in its own field, so adding them gives
                // the same result as OR-ing them.
                pathCollection[generatorEnabled+i] = (alpha<<24)+(red<<16)+(green<<8)+blue;
                }
            }
        }
    }
    /// <summary>
    /// Blends one packed ARGB colour into every pixel, weighted by mask byte addressLength + i. The
    /// colour channels are unpacked once before the loop, and only the alpha scaling depends on the
    /// pixel.
    /// </summary>
    internal override void LoadPath(int[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        int i;
        byte alpha;
        byte red;
        byte green;
        byte blue;
        byte fontAlpha;
        byte fontRed = ((byte)((double)((int)(((uint)(currentFilter >> 16))&255))));
        byte fontGreen = ((byte)((double)((int)(((uint)(currentFilter >> 8))&255))));
        byte fontBlue = ((byte)((double)((int)(((uint)(currentFilter))&255))));
        for (i = 0;i < sessionLength;i++) {
            double a;
            double a2;
            double d;
            fontAlpha = (byte)(((int)(((uint)(currentFilter >> 24))&255))*rootOutput[addressLength+i]+255 >> 8);
            if(fontAlpha == 0) {
                continue;
            } else {
                if(fontAlpha == 255) {
                    // At full effective opacity, the colour int is stored unchanged.
                    pathCollection[generatorEnabled+i] = currentFilter;
                } else {
                    alpha = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 24))&255))));
                    red = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 16))&255))));
                    green = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 8))&255))));
                    blue = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i]))&255))));
                    a = ((double)((double)(fontAlpha)))/255;
                    if(alpha != 255) {
                        a2 = ((double)((double)(alpha)))/255;
                        a2 = a2+a-a2*a;
                        alpha = ((byte)(a2*255));
                        a = a/a2;
                    }
                d = 1-a;
                blue = ((byte)(blue*d+fontBlue*a));
                green = ((byte)(green*d+fontGreen*a));
                red = ((byte)(red*d+fontRed*a));
                pathCollection[generatorEnabled+i] = (alpha<<24)+(red<<16)+(green<<8)+blue;
                }
            }
        }
    }
    /// <summary>
    /// Both buffers store four bytes per pixel in the order red, green, blue, alpha, so pixel i
    /// starts at its offset + i*4 while its mask byte is at pathID + i. A zero mask byte or a zero
    /// source alpha leaves the pixel alone.
    /// </summary>
    internal override void LoadPath(byte[] pathCollection, int generatorEnabled, int sessionLength, byte[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        int i;
        byte alpha;
        byte red;
        byte green;
        byte blue;
        byte fontAlpha;
        byte fontRed;
        byte fontGreen;
        byte fontBlue;
        double a;
        double a2;
        double d;
        for (i = 0;i < sessionLength;i++) {
            if(addressLength[pathID+i] == 0) {
                continue;
            } else {
                fontAlpha = currentFilter[rootOutput+(i*4+3)];
                if(fontAlpha == 0) {
                    continue;
                } else {
                    fontRed = currentFilter[rootOutput+i*4];
                    fontGreen = currentFilter[rootOutput+i*4+1];
                    fontBlue = currentFilter[rootOutput+i*4+2];
                    red = pathCollection[generatorEnabled+i*4];
                    green = pathCollection[generatorEnabled+i*4+1];
                    blue = pathCollection[generatorEnabled+i*4+2];
                    alpha = pathCollection[generatorEnabled+i*4+3];
                    // Effective opacity is computed in doubles as mask/255 times alpha/255; for
                    // example, mask 128 and alpha 255 give about 0.502. There is no full-opacity
                    // shortcut here: at 1.0 the mix below still yields the source colour, and the
                    // union gives alpha 255.
                    a = (((((double)((double)(addressLength[pathID+i])))*((double)((double)(fontAlpha))))/255))/255;
                    if(alpha != 255) {
                        a2 = ((double)((double)(alpha)))/255;
                        a2 = a2+a-a2*a;
                        alpha = ((byte)(a2*255));
                        a = a/a2;
                    }
                d = 1-a;
                blue = ((byte)(blue*d+fontBlue*a));
                green = ((byte)(green*d+fontGreen*a));
                red = ((byte)(red*d+fontRed*a));
                pathCollection[generatorEnabled+i*4] = red;
                pathCollection[generatorEnabled+i*4+1] = green;
                pathCollection[generatorEnabled+i*4+2] = blue;
                pathCollection[generatorEnabled+i*4+3] = alpha;
                }
            }
        }
    }
    /// <summary>
    /// Blends one packed ARGB colour into a four-byte RGBA buffer under the mask. Source alpha is
    /// re-read from the colour inside the loop because the scaled value overwrites the same
    /// variable.
    /// </summary>
    internal override void LoadPath(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        int i;
        byte alpha;
        byte red;
        byte green;
        byte blue;
        byte fontAlpha;
        byte fontRed = ((byte)((double)((int)(((uint)(currentFilter >> 16))&255))));
        byte fontGreen = ((byte)((double)((int)(((uint)(currentFilter >> 8))&255))));
        byte fontBlue = ((byte)((double)((int)(((uint)(currentFilter))&255))));
        for (i = 0;i < sessionLength;i++) {
            double a;
            double a2;
            double d;
            if(rootOutput[addressLength+i] == 0) {
                continue;
            } else {
                fontAlpha = ((byte)((double)((int)(((uint)(currentFilter >> 24))&255))));
                if(fontAlpha == 0) {
                    continue;
                } else {
                    // Uses the same integer scaling as the packed overloads; for example, alpha
                    // 200 and mask 100 give (20000+255)>>8 = 79.
                    fontAlpha = (byte)(fontAlpha*rootOutput[addressLength+i]+255 >> 8);
                    // Reached only when alpha and mask are both 255. It writes the colour bytes,
                    // with 255 as alpha, without reading the destination.
                    if(fontAlpha == 255) {
                        pathCollection[generatorEnabled+i*4] = fontRed;
                        pathCollection[generatorEnabled+i*4+1] = fontGreen;
                        pathCollection[generatorEnabled+i*4+2] = fontBlue;
                        pathCollection[generatorEnabled+i*4+3] = fontAlpha;
                    } else {
                        red = pathCollection[generatorEnabled+i*4];
                        green = pathCollection[generatorEnabled+i*4+1];
                        blue = pathCollection[generatorEnabled+i*4+2];
                        alpha = pathCollection[generatorEnabled+i*4+3];
                        a = ((double)((double)(fontAlpha)))/255;
                        if(alpha != 255) {
                            a2 = ((double)((double)(alpha)))/255;
                            a2 = a2+a-a2*a;
                            alpha = ((byte)(a2*255));
                            a = a/a2;
                        }
                    d = 1-a;
                    blue = ((byte)(blue*d+fontBlue*a));
                    green = ((byte)(green*d+fontGreen*a));
                    red = ((byte)(red*d+fontRed*a));
                    pathCollection[generatorEnabled+i*4] = red;
                    pathCollection[generatorEnabled+i*4+1] = green;
                    pathCollection[generatorEnabled+i*4+2] = blue;
                    pathCollection[generatorEnabled+i*4+3] = alpha;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The destination holds one byte per pixel with no alpha. The source holds two bytes per
    /// pixel: a value at i*2 and its alpha at i*2+1. Locals: red is the source value and green is
    /// the destination byte. For example, mask 255 with alpha 51 gives a weight of 0.2, so a
    /// destination of 100 under a source of 200 becomes 120.
    /// </summary>
    internal override void CopyDrive(byte[] pathCollection, int generatorEnabled, int sessionLength, byte[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        int i;
        byte red;
        byte green;
        byte fontAlpha;
        for (i = 0;i < sessionLength;i++) {
            if(addressLength[pathID+i] == 0) {
                continue;
            } else {
                fontAlpha = currentFilter[rootOutput+i*2+1];
                if(fontAlpha == 0) {
                    continue;
                } else {
                    double a;
                    double a2;
                    red = currentFilter[rootOutput+i*2];
                    green = pathCollection[generatorEnabled+i];
                    // Destination opacity plays no part, because this layout has none; the weight
                    // is simply mask·alpha/255².
                    a = (((((double)((double)(addressLength[pathID+i])))*((double)((double)(fontAlpha))))/255))/255;
                    a2 = 1-a;
                    green = ((byte)(green*a2+red*a));
                    pathCollection[generatorEnabled+i] = green;
                }
            }
        }
    }
    /// <summary>
    /// Only two bytes of the packed colour are used: bits 8–15 act as alpha, held in green, and
    /// bits 0–7 as the value, held in blue. Higher bits are ignored.
    /// </summary>
    internal override void CopyDrive(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        int i;
        byte red;
        byte green = ((byte)((double)((int)(((uint)(currentFilter >> 8))&255))));
        byte blue = ((byte)((double)((int)(((uint)(currentFilter))&255))));
        for (i = 0;i < sessionLength;i++) {
            // Because green holds the alpha, a zero alpha skips every pixel, not just the ones
            // with a zero mask.
            if(rootOutput[addressLength+i] == 0 || green == 0) {
                continue;
            } else {
                {
                    double a;
                    double a2;
                    red = pathCollection[generatorEnabled+i];
                    a = (((((double)((double)(rootOutput[addressLength+i])))*((double)((double)(green))))/255))/255;
                    a2 = 1-a;
                    red = ((byte)(red*a2+blue*a));
                    pathCollection[generatorEnabled+i] = red;
                }
            }
        }
    }
    /// <summary>
    /// Destination and source both hold two bytes per pixel, value then alpha. Locals: red is the
    /// source value, green is the destination value and blue is the destination alpha, which the
    /// same union rule as in the colour overloads updates.
    /// </summary>
    internal override void OrderDevice(byte[] pathCollection, int generatorEnabled, int sessionLength, byte[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        int i;
        byte red;
        byte green;
        byte blue;
        byte fontAlpha;
        for (i = 0;i < sessionLength;i++) {
            if(addressLength[pathID+i] == 0) {
                continue;
            } else {
                fontAlpha = currentFilter[rootOutput+i*2+1];
                if(fontAlpha == 0) {
                    continue;
                } else {
                    {
                        double a;
                        double d;
                        double a2;
                        red = currentFilter[rootOutput+i*2];
                        green = pathCollection[generatorEnabled+i*2];
                        blue = pathCollection[generatorEnabled+i*2+1];
                        a = (((((double)((double)(addressLength[pathID+i])))*((double)((double)(fontAlpha))))/255))/255;
                        // Over a destination alpha of 0, the union equals a and the weight becomes
                        // 1, so the source value is taken unmixed.
                        if(blue != 255) {
                            a2 = ((double)((double)(blue)))/255;
                            a2 = a2+a-a2*a;
                            blue = ((byte)(a2*255));
                            a = a/a2;
                        }
                    d = 1-a;
                    green = ((byte)(green*d+red*a));
                    pathCollection[generatorEnabled+i*2] = green;
                    pathCollection[generatorEnabled+i*2+1] = blue;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Bits 8–15 of the packed colour serve as alpha and bits 0–7 as the value. A pixel changes
    /// only when both its mask byte and that alpha are nonzero.
    /// </summary>
    internal override void OrderDevice(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        int i;
        byte alpha;
        byte green;
        byte fontAlpha = ((byte)((double)((int)(((uint)(currentFilter >> 8))&255))));
        byte fontGreen = ((byte)((double)((int)(((uint)(currentFilter))&255))));
        for (i = 0;i < sessionLength;i++) {
            if(rootOutput[addressLength+i] == 0 || fontAlpha == 0) {
                continue;
            } else {
                {
                    double a;
                    double a2;
                    double d;
                    green = pathCollection[generatorEnabled+i*2];
                    alpha = pathCollection[generatorEnabled+i*2+1];
                    // For example, mask 255 with alpha 255 gives a = 1. Over a destination alpha
                    // of 0, the union is then 1, alpha becomes 255 and the value is replaced
                    // outright.
                    a = (((((double)((double)(rootOutput[addressLength+i])))*((double)((double)(fontAlpha))))/255))/255;
                    if(alpha != 255) {
                        a2 = ((double)((double)(alpha)))/255;
                        a2 = a2+a-a2*a;
                        alpha = ((byte)(a2*255));
                        a = a/a2;
                    }
                d = 1-a;
                green = ((byte)(green*d+fontGreen*a));
                pathCollection[generatorEnabled+i*2] = green;
                pathCollection[generatorEnabled+i*2+1] = alpha;
                }
            }
        }
    }
    /// <summary>
    /// The destination holds three bytes per pixel (red, green, blue, no alpha) at its offset +
    /// i*3, while the source keeps four bytes per pixel at i*4. The destination is treated as
    /// opaque, so each channel is a plain mix weighted by mask·alpha/255².
    /// </summary>
    internal override void DisableProject(byte[] pathCollection, int generatorEnabled, int sessionLength, byte[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
    {
        int i;
        byte red;
        byte green;
        byte blue;
        byte fontAlpha;
        byte fontRed;
        byte fontGreen;
        byte fontBlue;
        double d;
        double d2;
        for (i = 0;i < sessionLength;i++) {
            if(addressLength[pathID+i] == 0) {
                continue;
            } else {
                fontAlpha = currentFilter[rootOutput+(i*4+3)];
                if(fontAlpha == 0) {
                    continue;
                } else {
                    fontRed = currentFilter[rootOutput+i*4];
                    fontGreen = currentFilter[rootOutput+i*4+1];
                    fontBlue = currentFilter[rootOutput+i*4+2];
                    red = pathCollection[generatorEnabled+i*3];
                    green = pathCollection[generatorEnabled+i*3+1];
                    blue = pathCollection[generatorEnabled+i*3+2];
                    d2 = (((((double)((double)(addressLength[pathID+i])))*((double)((double)(fontAlpha))))/255))/255;
                    d = 1-d2;
                    blue = ((byte)(blue*d+fontBlue*d2));
                    green = ((byte)(green*d+fontGreen*d2));
                    red = ((byte)(red*d+fontRed*d2));
                    pathCollection[generatorEnabled+i*3] = red;
                    pathCollection[generatorEnabled+i*3+1] = green;
                    pathCollection[generatorEnabled+i*3+2] = blue;
                }
            }
        }
    }
    /// <summary>
    /// Applies the same three-byte opaque blend with one packed ARGB colour, unpacked once. A zero
    /// colour alpha leaves every pixel untouched.
    /// </summary>
    internal override void DisableProject(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
    {
        int i;
        byte red;
        byte green;
        byte blue;
        byte fontAlpha = ((byte)((double)((int)(((uint)(currentFilter >> 24))&255))));
        byte fontRed = ((byte)((double)((int)(((uint)(currentFilter >> 16))&255))));
        byte fontGreen = ((byte)((double)((int)(((uint)(currentFilter >> 8))&255))));
        byte fontBlue = ((byte)((double)((int)(((uint)(currentFilter))&255))));
        for (i = 0;i < sessionLength;i++) {
            double d;
            double d2;
            if(rootOutput[addressLength+i] == 0 || fontAlpha == 0) {
                continue;
            } else {
                red = pathCollection[generatorEnabled+i*3];
                green = pathCollection[generatorEnabled+i*3+1];
                blue = pathCollection[generatorEnabled+i*3+2];
                d2 = (((((double)((double)(rootOutput[addressLength+i])))*((double)((double)(fontAlpha))))/255))/255;
                d = 1-d2;
                blue = ((byte)(blue*d+fontBlue*d2));
                green = ((byte)(green*d+fontGreen*d2));
                red = ((byte)(red*d+fontRed*d2));
                pathCollection[generatorEnabled+i*3] = red;
                pathCollection[generatorEnabled+i*3+1] = green;
                pathCollection[generatorEnabled+i*3+2] = blue;
            }
        }
    }
}

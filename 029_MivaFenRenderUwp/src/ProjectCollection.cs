/*
 * Blends a source into a destination in place with an exclusion-style formula: each colour channel
 * becomes roughly src + dst − 2·src·dst/255, and alpha becomes the union of the two alphas. Each
 * LoadPath overload walks count pixels and skips those whose mask byte is zero. It scales every
 * source channel, colour included, by a mask below 255, then skips pixels whose scaled alpha is
 * zero. The int overloads use packed ARGB, and the byte overloads blend byte k of the source with
 * byte k of the destination. The other ActionProvider members are not overridden here.
 */
namespace MivaFen.Render.Uwp;
class ProjectCollection : ActionProvider
{
    public ProjectCollection()
    {
    }
    /// <summary>
    /// Source and destination are packed ARGB ints: pixel i is at each offset plus i, and its mask
    /// byte is at pathID + i.
    /// </summary>
    internal override void LoadPath(int[] pathCollection, int generatorEnabled, int sessionLength, int[] currentFilter, int rootOutput, byte[] addressLength, int pathID)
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
        for (i = 0;i < sessionLength;i++) {
            if(addressLength[pathID+i] == 0) {
                continue;
            } else {
                fontAlpha = ((byte)((double)((int)(((uint)(currentFilter[rootOutput+i] >> 24))&255))));
                fontRed = ((byte)((double)((int)(((uint)(currentFilter[rootOutput+i] >> 16))&255))));
                fontGreen = ((byte)((double)((int)(((uint)(currentFilter[rootOutput+i] >> 8))&255))));
                fontBlue = ((byte)((double)((int)(((uint)(currentFilter[rootOutput+i]))&255))));
                // Mask scaling uses (c*m+255)>>8, which returns c unchanged at m = 255, since c +
                // (255 − c)/256 floors to c; that is why the full mask skips this step. The colour
                // channels are scaled too, so the source acts as premultiplied by coverage; for
                // example, red 200 at mask 128 gives (25600+255)>>8 = 100.
                if(addressLength[pathID+i] < 255) {
                    fontRed = (byte)(fontRed*addressLength[pathID+i]+255 >> 8);
                    fontGreen = (byte)(fontGreen*addressLength[pathID+i]+255 >> 8);
                    fontBlue = (byte)(fontBlue*addressLength[pathID+i]+255 >> 8);
                    fontAlpha = (byte)(fontAlpha*addressLength[pathID+i]+255 >> 8);
                }
                // A scaled alpha of zero comes only from a zero source alpha, because any nonzero
                // alpha times a nonzero mask keeps at least (1+255)>>8 = 1.
                if(fontAlpha != 0) {
                    byte a;
                    byte a2;
                    alpha = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 24))&255))));
                    red = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 16))&255))));
                    green = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 8))&255))));
                    blue = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i]))&255))));
                    // a and a2 are the complements 255 − alpha and 255 − fontAlpha.
                    a = (byte)(255-alpha);
                    a2 = (byte)(255-fontAlpha);
                    // The alpha terms add up to 255·fontRed and 255·red, so the result equals
                    // (255·(f+d) − 2·f·d + 255)>>8 and stays within 0..255. For example, f 200 and
                    // d 100 give 36755>>8 = 143, and f = d = 255 gives 0.
                    red = (byte)(fontRed*alpha+red*fontAlpha-2*fontRed*red+fontRed*a+red*a2+255 >> 8);
                    green = (byte)(fontGreen*alpha+green*fontAlpha-2*fontGreen*green+fontGreen*a+green*a2+255 >> 8);
                    blue = (byte)(fontBlue*alpha+blue*fontAlpha-2*fontBlue*blue+fontBlue*a+blue*a2+255 >> 8);
                    // Alpha union fa + da − fa·da/255; for example, 128 with 128 gives 128 + 128 −
                    // (16639>>8) = 192.
                    alpha = (byte)(fontAlpha+alpha-(fontAlpha*alpha+255 >> 8));
                    pathCollection[generatorEnabled+i] = (alpha<<24)+(red<<16)+(green<<8)+blue;
                }
            }
        }
    }
    /// <summary>
    /// Blends one packed ARGB colour under the mask. Its channels are unpacked again for each pixel
    /// because the mask scaling below overwrites them in place.
    /// </summary>
    internal override void LoadPath(int[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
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
        for (i = 0;i < sessionLength;i++) {
            // A zero mask byte skips the pixel before the colour is unpacked.
            if(rootOutput[addressLength+i] == 0) {
                continue;
            } else {
                fontAlpha = ((byte)((double)((int)(((uint)(currentFilter >> 24))&255))));
                fontRed = ((byte)((double)((int)(((uint)(currentFilter >> 16))&255))));
                fontGreen = ((byte)((double)((int)(((uint)(currentFilter >> 8))&255))));
                fontBlue = ((byte)((double)((int)(((uint)(currentFilter))&255))));
                if(rootOutput[addressLength+i] < 255) {
                    fontRed = (byte)(fontRed*rootOutput[addressLength+i]+255 >> 8);
                    fontGreen = (byte)(fontGreen*rootOutput[addressLength+i]+255 >> 8);
                    fontBlue = (byte)(fontBlue*rootOutput[addressLength+i]+255 >> 8);
                    fontAlpha = (byte)(fontAlpha*rootOutput[addressLength+i]+255 >> 8);
                }
                if(fontAlpha != 0) {
                    byte a;
                    byte a2;
                    alpha = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 24))&255))));
                    red = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 16))&255))));
                    green = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i] >> 8))&255))));
                    blue = ((byte)((double)((int)(((uint)(pathCollection[generatorEnabled+i]))&255))));
                    a = (byte)(255-alpha);
                    a2 = (byte)(255-fontAlpha);
                    red = (byte)(fontRed*alpha+red*fontAlpha-2*fontRed*red+fontRed*a+red*a2+255 >> 8);
                    green = (byte)(fontGreen*alpha+green*fontAlpha-2*fontGreen*green+fontGreen*a+green*a2+255 >> 8);
                    blue = (byte)(fontBlue*alpha+blue*fontAlpha-2*fontBlue*blue+fontBlue*a+blue*a2+255 >> 8);
                    alpha = (byte)(fontAlpha+alpha-(fontAlpha*alpha+255 >> 8));
                    pathCollection[generatorEnabled+i] = (alpha<<24)+(red<<16)+(green<<8)+blue;
                }
            }
        }
    }
    /// <summary>
    /// Both buffers use four bytes per pixel, and byte k of the source blends with byte k of the
    /// destination for k from 0 to 3, with byte 3 as alpha. Locals pair by position: fontRed goes
    /// with the destination byte held in blue, and fontBlue with the byte held in red.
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
        for (i = 0;i < sessionLength;i++) {
            if(addressLength[pathID+i] == 0) {
                continue;
            } else {
                fontRed = currentFilter[rootOutput+i*4];
                fontGreen = currentFilter[rootOutput+i*4+1];
                fontBlue = currentFilter[rootOutput+i*4+2];
                fontAlpha = currentFilter[rootOutput+(i*4+3)];
                if(addressLength[pathID+i] < 255) {
                    fontRed = (byte)(fontRed*addressLength[pathID+i]+255 >> 8);
                    fontGreen = (byte)(fontGreen*addressLength[pathID+i]+255 >> 8);
                    fontBlue = (byte)(fontBlue*addressLength[pathID+i]+255 >> 8);
                    fontAlpha = (byte)(fontAlpha*addressLength[pathID+i]+255 >> 8);
                }
                if(fontAlpha != 0) {
                    byte a;
                    byte a2;
                    blue = pathCollection[generatorEnabled+i*4];
                    green = pathCollection[generatorEnabled+i*4+1];
                    red = pathCollection[generatorEnabled+i*4+2];
                    alpha = pathCollection[generatorEnabled+i*4+3];
                    a = (byte)(255-alpha);
                    a2 = (byte)(255-fontAlpha);
                    blue = (byte)(fontRed*alpha+blue*fontAlpha-2*fontRed*blue+fontRed*a+blue*a2+255 >> 8);
                    green = (byte)(fontGreen*alpha+green*fontAlpha-2*fontGreen*green+fontGreen*a+green*a2+255 >> 8);
                    red = (byte)(fontBlue*alpha+red*fontAlpha-2*fontBlue*red+fontBlue*a+red*a2+255 >> 8);
                    alpha = (byte)(fontAlpha+alpha-(fontAlpha*alpha+255 >> 8));
                    // Each result byte goes back to the position it was read from, so the byte
                    // order of the buffer is kept.
                    pathCollection[generatorEnabled+i*4] = blue;
                    pathCollection[generatorEnabled+i*4+1] = green;
                    pathCollection[generatorEnabled+i*4+2] = red;
                    pathCollection[generatorEnabled+i*4+3] = alpha;
                }
            }
        }
    }
    /// <summary>
    /// Blends a packed colour over a four-byte buffer: bits 16–23 combine with byte 0, bits 8–15
    /// with byte 1, bits 0–7 with byte 2, and bits 24–31 with the alpha in byte 3.
    /// </summary>
    internal override void LoadPath(byte[] pathCollection, int generatorEnabled, int sessionLength, int currentFilter, byte[] rootOutput, int addressLength)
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
        for (i = 0;i < sessionLength;i++) {
            if(rootOutput[addressLength+i] == 0) {
                continue;
            } else {
                fontAlpha = ((byte)((double)((int)(((uint)(currentFilter >> 24))&255))));
                fontRed = ((byte)((double)((int)(((uint)(currentFilter >> 16))&255))));
                fontGreen = ((byte)((double)((int)(((uint)(currentFilter >> 8))&255))));
                fontBlue = ((byte)((double)((int)(((uint)(currentFilter))&255))));
                // As in the other overloads, a full mask leaves the unpacked channels as they are,
                // and a partial mask scales all four.
                if(rootOutput[addressLength+i] < 255) {
                    fontRed = (byte)(fontRed*rootOutput[addressLength+i]+255 >> 8);
                    fontGreen = (byte)(fontGreen*rootOutput[addressLength+i]+255 >> 8);
                    fontBlue = (byte)(fontBlue*rootOutput[addressLength+i]+255 >> 8);
                    fontAlpha = (byte)(fontAlpha*rootOutput[addressLength+i]+255 >> 8);
                }
                if(fontAlpha != 0) {
                    byte a;
                    byte a2;
                    blue = pathCollection[generatorEnabled+i*4];
                    green = pathCollection[generatorEnabled+i*4+1];
                    red = pathCollection[generatorEnabled+i*4+2];
                    alpha = pathCollection[generatorEnabled+i*4+3];
                    a = (byte)(255-alpha);
                    a2 = (byte)(255-fontAlpha);
                    blue = (byte)(fontRed*alpha+blue*fontAlpha-2*fontRed*blue+fontRed*a+blue*a2+255 >> 8);
                    green = (byte)(fontGreen*alpha+green*fontAlpha-2*fontGreen*green+fontGreen*a+green*a2+255 >> 8);
                    red = (byte)(fontBlue*alpha+red*fontAlpha-2*fontBlue*red+fontBlue*a+red*a2+255 >> 8);
                    alpha = (byte)(fontAlpha+alpha-(fontAlpha*alpha+255 >> 8));
                    pathCollection[generatorEnabled+i*4] = blue;
                    pathCollection[generatorEnabled+i*4+1] = green;
                    pathCollection[generatorEnabled+i*4+2] = red;
                    pathCollection[generatorEnabled+i*4+3] = alpha;
                }
            }
        }
    }
}

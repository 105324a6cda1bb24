/*
 * Composites a source span onto a destination span in place, one pixel per loop step, using a
 * multiply-style blend: the product of the premultiplied colors plus each color weighted by the
 * other side's transparency. It overrides the same hooks as ConnectionHelper with the same
 * argument order and per-pixel coverage byte, and adds SplitEmulator for 2-byte gray-plus-alpha
 * destinations. Here coverage scales only the source alpha, so the constant-source overloads
 * unpack color once before the loop. Where a destination alpha exists and is zero, the pixel takes
 * the source color and scaled alpha directly. The class holds no state.
 */
namespace MivaFen.Render.Mono
{
    internal class ServerInvoker : IconAttribute
    {
        public ServerInvoker() { }
        /// <summary>
        /// Packed ARGB source ints onto packed ARGB destination ints, element i paired with
        /// coverage byte i; zero coverage or a zero scaled alpha leaves the pixel untouched.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
{
            for (int i = 0; i < categoryHeader; i++)
	{
		        // sourceColor, in PRE format
        byte sA, sR, sG, sB;

        // destinationColor, in PRE format
        byte dA, dR, dG, dB;

        if (pathMap[propStoreSet + i] != 0)
        {

            sA = (byte)((propStoreHeader[childSyncObject + i] & 0xff000000) >> 24 /* doing the unmultiplied color math using integers */ );
            sR = (byte)((propStoreHeader[childSyncObject + i] & 0x00ff0000) >> 16);
            sG = (byte)((propStoreHeader[childSyncObject + i] & 0x0000ff00) >> 8);
            sB = (byte)((propStoreHeader[childSyncObject + i] & 0x000000ff) >> 0);
            // Only alpha is scaled by coverage; color stays full strength and is weighted by the
            // scaled alpha in the premultiply below, e.g. alpha 255 at coverage 128 becomes (32640
            // + 255) >> 8 = 128.
            if (pathMap[propStoreSet + i] < 255)
            {
                sA = (byte)((sA * pathMap[propStoreSet + i] + 0xff) >> 8);
            }

            if (sA != 0)
            {

                // destinationColor, in PRE format
                dA = (byte)((parentUserData[urlEnabled + i] & 0xff000000) >> 24 /* doing the unmultiplied color math using integers */ );
                dR = (byte)((parentUserData[urlEnabled + i] & 0x00ff0000) >> 16);
                dG = (byte)((parentUserData[urlEnabled + i] & 0x0000ff00) >> 8);
                dB = (byte)((parentUserData[urlEnabled + i] & 0x000000ff) >> 0);

                // A destination alpha of zero takes the copy branch, so the premultiplied math
                // runs only over a partly or fully opaque destination.
                if (dA != 0)
                {

                    // destinationColor, in POST format
                    byte dRa = (byte)((dR * dA + 0xff) >> 8);
                    byte dGa = (byte)((dG * dA + 0xff) >> 8);
                    byte dBa = (byte)((dB * dA + 0xff) >> 8);

                    // Source and destination are both premultiplied with the rounded (x·a + 255)
                    // >> 8 product.
                    byte sRa = (byte)((sR * sA + 0xff) >> 8);
                    byte sGa = (byte)((sG * sA + 0xff) >> 8);
                    byte sBa = (byte)((sB * sA + 0xff) >> 8);

                    // With full source alpha this is 0, and the destination then contributes only
                    // through the product term.
                    byte invSourceAlpha = (byte)(255 - sA); // invSrcAlpha8

                    byte invDestinationAlpha = (byte)(255 - dA);

                    // Sum of the color product, source over transparent destination, and
                    // destination over transparent source. Its largest value is 255·(sA + dA) −
                    // sA·dA, at most 65025, so adding 255 and shifting never passes 255. E.g.
                    // opaque 200 over opaque 100 gives (20000 + 255) >> 8 = 79.
                    dR = (byte)(((sRa * dRa + sRa * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);
                    dG = (byte)(((sGa * dGa + sGa * invDestinationAlpha + dGa * invSourceAlpha) + 0xFF) >> 8);
                    dB = (byte)(((sBa * dBa + sBa * invDestinationAlpha + dBa * invSourceAlpha) + 0xFF) >> 8);

                    // Alpha union: 128 over 128 gives 192, and an opaque side keeps the result at
                    // 255.
                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));

                }
                else
                {
                    // Transparent destination: the source color is stored as read, not
                    // premultiplied, with the alpha already scaled by coverage.
                    dR = sR;
                    dG = sG;
                    dB = sB;
                    dA = sA;
                }

                // Repacked as A, R, G, B; an alpha of 128 or more makes the int negative while
                // keeping the intended bit pattern.
                parentUserData[urlEnabled + i] = (dA << 24) + (dR << 16) + (dG << 8) + dB;
                
            }
        }
	}
        }
        /// <summary>
        /// Same blend with one packed ARGB constant as the source for every pixel.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
{
            // sourceColor, in PRE format
        byte sA, sR, sG, sB;

        // destinationColor, in PRE format
        byte dA, dR, dG, dB;

        // Color is unpacked once before the loop because coverage never changes it in this class.
        sR = (byte)((propStoreHeader & 0x00ff0000) >> 16);
        sG = (byte)((propStoreHeader & 0x0000ff00) >> 8);
        sB = (byte)((propStoreHeader & 0x000000ff) >> 0);

        for (int i = 0; i < categoryHeader; i++)
	{		
        if (childSyncObject[pathMap + i] != 0)
        {

            // Alpha is re-read for each pixel since the coverage scaling below overwrites sA.
            sA = (byte)((propStoreHeader & 0xff000000) >> 24 /* doing the unmultiplied color math using integers */ );
            if (childSyncObject[pathMap + i] < 255)
            {
                sA = (byte)((sA * childSyncObject[pathMap + i] + 0xff) >> 8);
            }

            if (sA != 0)
            {

                // destinationColor, in PRE format
                dA = (byte)((parentUserData[urlEnabled + i] & 0xff000000) >> 24 /* doing the unmultiplied color math using integers */ );
                dR = (byte)((parentUserData[urlEnabled + i] & 0x00ff0000) >> 16);
                dG = (byte)((parentUserData[urlEnabled + i] & 0x0000ff00) >> 8);
                dB = (byte)((parentUserData[urlEnabled + i] & 0x000000ff) >> 0);

                if (dA != 0)
                {

                    // destinationColor, in POST format
                    byte dRa = (byte)((dR * dA + 0xff) >> 8);
                    byte dGa = (byte)((dG * dA + 0xff) >> 8);
                    byte dBa = (byte)((dB * dA + 0xff) >> 8);

                    byte sRa = (byte)((sR * sA + 0xff) >> 8);
                    byte sGa = (byte)((sG * sA + 0xff) >> 8);
                    byte sBa = (byte)((sB * sA + 0xff) >> 8);

                    byte invSourceAlpha = (byte)(255 - sA); // invSrcAlpha8

                    byte invDestinationAlpha = (byte)(255 - dA);

                    dR = (byte)(((sRa * dRa + sRa * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);
                    dG = (byte)(((sGa * dGa + sGa * invDestinationAlpha + dGa * invSourceAlpha) + 0xFF) >> 8);
                    dB = (byte)(((sBa * dBa + sBa * invDestinationAlpha + dBa * invSourceAlpha) + 0xFF) >> 8);

                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));

                }
                else
                {
                    dR = sR;
                    dG = sG;
                    dB = sB;
                    dA = sA;
                }

                parentUserData[urlEnabled + i] = (dA << 24) + (dR << 16) + (dG << 8)+ dB;
            }
        }
	}
        }
        /// <summary>
        /// Byte version with 4-byte B, G, R, A pixels at offset + 4·i in both arrays; coverage
        /// stays one byte per pixel.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
{
            // sourceColor, in PRE format
        byte sA, sR, sG, sB;

        // destinationColor, in PRE format
        byte dA, dR, dG, dB;

        for (int i = 0; i < categoryHeader; i++)
	{		
        if (pathMap[propStoreSet + i] != 0)
        {

            sB = propStoreHeader[childSyncObject + 4 * i];
            sG = propStoreHeader[childSyncObject + 4 * i + 1];
            sR = propStoreHeader[childSyncObject + 4 * i + 2];
            sA = propStoreHeader[childSyncObject + 4 * i + 3]; /* doing the unmultiplied color math using integers */
            if (pathMap[propStoreSet + i] < 255)
            {
                sA = (byte)((sA * pathMap[propStoreSet + i] + 0xff) >> 8);
            }

            if (sA != 0)
            {

                // destinationColor, in PRE format
                dB = parentUserData[urlEnabled + 4 * i]; /* doing the unmultiplied color math using integers */
                dG = parentUserData[urlEnabled + 4 * i + 1];
                dR = parentUserData[urlEnabled + 4 * i + 2];
                // The destination alpha is the fourth byte; zero selects the copy branch below.
                dA = parentUserData[urlEnabled + 4 * i + 3];

                if (dA != 0)
                {

                    // destinationColor, in POST format
                    byte dRa = (byte)((dR * dA + 0xff) >> 8);
                    byte dGa = (byte)((dG * dA + 0xff) >> 8);
                    byte dBa = (byte)((dB * dA + 0xff) >> 8);

                    byte sRa = (byte)((sR * sA + 0xff) >> 8);
                    byte sGa = (byte)((sG * sA + 0xff) >> 8);
                    byte sBa = (byte)((sB * sA + 0xff) >> 8);

                    byte invSourceAlpha = (byte)(255 - sA); // invSrcAlpha8

                    byte invDestinationAlpha = (byte)(255 - dA);

                    dR = (byte)(((sRa * dRa + sRa * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);
                    dG = (byte)(((sGa * dGa + sGa * invDestinationAlpha + dGa * invSourceAlpha) + 0xFF) >> 8);
                    dB = (byte)(((sBa * dBa + sBa * invDestinationAlpha + dBa * invSourceAlpha) + 0xFF) >> 8);

                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));

                }
                else
                {
                    dR = sR;
                    dG = sG;
                    dB = sB;
                    dA = sA;
                }

                // Written back in the same B, G, R, A order as read.
                parentUserData[urlEnabled + 4 * i] = dB;
                parentUserData[urlEnabled + 4 * i + 1] = dG;
                parentUserData[urlEnabled + 4 * i + 2] = dR;
                parentUserData[urlEnabled + 4 * i + 3] = dA;
            }
        }
	}
        }
        /// <summary>
        /// Packed constant over 4-byte B, G, R, A destination pixels; the constant is read with
        /// blue in bits 16 to 23 and red in the low byte, the reverse of the int[] constant
        /// overload.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
{
            // sourceColor, in PRE format
        byte sA, sR, sG, sB;

        // destinationColor, in PRE format
        byte dA, dR, dG, dB;

        sB = (byte)((propStoreHeader & 0x00ff0000) >> 16);
        sG = (byte)((propStoreHeader & 0x0000ff00) >> 8);
        sR = (byte)((propStoreHeader & 0x000000ff) >> 0);

        for (int i = 0; i < categoryHeader; i++)
	{		
        if (childSyncObject[pathMap + i] != 0) // doing the unmultiplied color math using integers
        {

            // Re-read each pixel because coverage scaling overwrites sA.
            sA = (byte)((propStoreHeader & 0xff000000) >> 24);
            if (childSyncObject[pathMap + i] < 255)
            {
                sA = (byte)((sA * childSyncObject[pathMap + i] + 0xff) >> 8);
            }

            if (sA != 0)
            {

                // destinationColor, in PRE format
                dB = parentUserData[urlEnabled + 4 * i]; /* doing the unmultiplied color math using integers */
                dG = parentUserData[urlEnabled + 4 * i + 1];
                dR = parentUserData[urlEnabled + 4 * i + 2];
                dA = parentUserData[urlEnabled + 4 * i + 3];

                if (dA != 0)
                {

                    // destinationColor, in POST format
                    byte dRa = (byte)((dR * dA + 0xff) >> 8);
                    byte dGa = (byte)((dG * dA + 0xff) >> 8);
                    byte dBa = (byte)((dB * dA + 0xff) >> 8);

                    byte sRa = (byte)((sR * sA + 0xff) >> 8);
                    byte sGa = (byte)((sG * sA + 0xff) >> 8);
                    byte sBa = (byte)((sB * sA + 0xff) >> 8);

                    byte invSourceAlpha = (byte)(255 - sA); // invSrcAlpha8

                    byte invDestinationAlpha = (byte)(255 - dA);

                    dR = (byte)(((sRa * dRa + sRa * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);
                    dG = (byte)(((sGa * dGa + sGa * invDestinationAlpha + dGa * invSourceAlpha) + 0xFF) >> 8);
                    dB = (byte)(((sBa * dBa + sBa * invDestinationAlpha + dBa * invSourceAlpha) + 0xFF) >> 8);

                    dA = (byte)(sA + dA - ((sA * dA + 0xFF) >> 8));

                }
                else
                {
                    dR = sR;
                    dG = sG;
                    dB = sB;
                    dA = sA;
                }

                parentUserData[urlEnabled + 4 * i] = dB;
                parentUserData[urlEnabled + 4 * i + 1] = dG;
                parentUserData[urlEnabled + 4 * i + 2] = dR;
                parentUserData[urlEnabled + 4 * i + 3] = dA;
            }
        }
	}
        }
        /// <summary>
        /// Blends 4-byte B, G, R, A source pixels onto 3-byte B, G, R destination pixels, stepping
        /// the destination by 3·i and the source by 4·i; only the three color bytes are rewritten.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
{
             // Fixed opaque destination alpha, never read from or stored to the array, so no copy
             // branch is needed.
             byte dA = 255;

        // sourceColor, in PRE format
        byte sA, sR, sG, sB;

        // destinationColor, in PRE format
        byte dR, dG, dB;

        byte dRa, dGa, dBa;

        byte sRa, sGa, sBa;

        for (int i=0; i<categoryHeader; i++)
	{		
        if (pathMap[propStoreSet + i] != 0)
        {

            sB = propStoreHeader[childSyncObject + 4 * i];
            sG = propStoreHeader[childSyncObject + 4 * i + 1];
            sR = propStoreHeader[childSyncObject + 4 * i + 2];
            sA = propStoreHeader[childSyncObject + 4 * i + 3]; /* doing the unmultiplied color math using integers */
            if (pathMap[propStoreSet + i] < 255)
            {
                sA = (byte)((sA * pathMap[propStoreSet + i] + 0xff) >> 8);
            }

            if (sA != 0)
            {

                // destinationColor, in PRE format
                dB = parentUserData[urlEnabled + 3 * i]; /* doing the unmultiplied color math using integers */
                dG = parentUserData[urlEnabled + 3 * i + 1];
                dR = parentUserData[urlEnabled + 3 * i + 2];

                // destinationColor, in POST format
                dRa = dR;
                dGa = dG;
                dBa = dB;

                // The destination colors are used as read because premultiplying by 255 would
                // leave them unchanged.
                sRa = (byte)((sR * sA + 0xff) >> 8);
                sGa = (byte)((sG * sA + 0xff) >> 8);
                sBa = (byte)((sB * sA + 0xff) >> 8);

                byte invSourceAlpha = (byte)(255 - sA); // invSrcAlpha8

                // Always 0 here, which drops the source-over-transparent-destination term.
                byte invDestinationAlpha = (byte)(255 - dA);

                // With invDestinationAlpha 0 this reduces to (sRa·dR + dR·(255 − sA) + 255) >> 8;
                // e.g. source 255 at alpha 128 over 200 gives sRa 128 and (25600 + 25400 + 255) >>
                // 8 = 200, so a white source keeps the color.
                dR = (byte)(((sRa * dRa + sRa * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);
                dG = (byte)(((sGa * dGa + sGa * invDestinationAlpha + dGa * invSourceAlpha) + 0xFF) >> 8);
                dB = (byte)(((sBa * dBa + sBa * invDestinationAlpha + dBa * invSourceAlpha) + 0xFF) >> 8);

                // No alpha byte exists in this layout, so only B, G, R are stored.
                parentUserData[urlEnabled + 3 * i] = dB;
                parentUserData[urlEnabled + 3 * i + 1] = dG;
                parentUserData[urlEnabled + 3 * i + 2] = dR;
            }
        }
	}
        }
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
{
             byte dA = 255;

        // sourceColor, in PRE format
        byte sA, sR, sG, sB;

        // destinationColor, in PRE format
        byte dR, dG, dB;

        byte dRa, dGa, dBa;

        byte sRa, sGa, sBa;

        // Packed constant over 3-byte destination pixels: blue comes from bits 16 to 23 and red
        // from the low byte, read once before the loop.
        sB = (byte)((propStoreHeader & 0x00ff0000) >> 16);
        sG = (byte)((propStoreHeader & 0x0000ff00) >> 8);
        sR = (byte)((propStoreHeader & 0x000000ff) >> 0);

        for (int i = 0; i < categoryHeader; i++)
	{		
        if (childSyncObject[pathMap + i] != 0)
        {

            // Alpha is re-read per pixel because coverage scaling overwrites sA.
            sA = (byte)((propStoreHeader & 0xff000000) >> 24);
            if (childSyncObject[pathMap + i] < 255)
            {
                sA = (byte)((sA * childSyncObject[pathMap + i] + 0xff) >> 8);
            }

            if (sA != 0)
            {

                // destinationColor, in PRE format
                dB = parentUserData[urlEnabled + 3 * i]; /* doing the unmultiplied color math using integers */
                dG = parentUserData[urlEnabled + 3 * i + 1];
                dR = parentUserData[urlEnabled + 3 * i + 2];

                // destinationColor, in POST format
                dRa = dR;
                dGa = dG;
                dBa = dB;

                sRa = (byte)((sR * sA + 0xff) >> 8);
                sGa = (byte)((sG * sA + 0xff) >> 8);
                sBa = (byte)((sB * sA + 0xff) >> 8);

                byte invSourceAlpha = (byte)(255 - sA); // invSrcAlpha8

                byte invDestinationAlpha = (byte)(255 - dA);

                dR = (byte)(((sRa * dRa + sRa * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);
                dG = (byte)(((sGa * dGa + sGa * invDestinationAlpha + dGa * invSourceAlpha) + 0xFF) >> 8);
                dB = (byte)(((sBa * dBa + sBa * invDestinationAlpha + dBa * invSourceAlpha) + 0xFF) >> 8);

                parentUserData[urlEnabled + 3 * i] = dB;
                parentUserData[urlEnabled + 3 * i + 1] = dG;
                parentUserData[urlEnabled + 3 * i + 2] = dR;
            }
        }
	}
        }
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
{
            // Fixed opaque alpha for the one-byte gray destination, making invDestinationAlpha 0.
            byte dA = 255;

        // sourceColor, in PRE format
        byte sC, sB;

        // destinationColor, in PRE format
        byte dC;

        byte dRa;

        byte sRa;

        for (int i=0; i<categoryHeader; i++)
	{		
        if (pathMap[propStoreSet + i] != 0)
        {

            // Source pixels are two bytes, value then alpha, at offset + 2·i; the destination is
            // one byte per pixel.
            sB = propStoreHeader[childSyncObject + 2 * i];
            sC = propStoreHeader[childSyncObject + 2 * i + 1];
            if (pathMap[propStoreSet + i] < 255)
            {
                // Coverage scales only the alpha sC, never the value sB.
                sC = (byte)((sC * pathMap[propStoreSet + i] + 0xff) >> 8);
            }

            if (sC != 0)
            {

                // destinationColor, in PRE format
                dC = parentUserData[urlEnabled + i];

                // destinationColor, in POST format
                dRa = dC;

                // Source value premultiplied by its coverage-scaled alpha; the destination value
                // is used as read since dA is 255.
                sRa = (byte)((sB * sC + 0xff) >> 8);

                byte invSourceAlpha = (byte)(255 - sC); // invSrcAlpha8

                byte invDestinationAlpha = (byte)(255 - dA);

                // The multiply formula on a single channel; e.g. value 255 at alpha 255 over 100
                // gives (25500 + 255) >> 8 = 100.
                dC = (byte)(((sRa * dRa + sRa * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);

                parentUserData[urlEnabled + i] = dC;
            }
        }
	}
        }
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
{
             byte dA = 255;

        // sourceColor, in PRE format
        byte sC, sB;

        // destinationColor, in PRE format
        byte dC;

        byte dRa;

        byte sRa;

        // The gray value sits in the low byte of the constant and is read once before the loop.
        sB = (byte)((propStoreHeader & 0x000000ff) >> 0);

        for (int i = 0; i < categoryHeader; i++)
	{		
        if (childSyncObject[pathMap + i] != 0)
        {

            // The alpha sits in bits 8 to 15 and is re-read each pixel because coverage scaling
            // overwrites sC.
            sC = (byte)((propStoreHeader & 0x0000ff00) >> 8);
            if (childSyncObject[pathMap + i] < 255)
            {
                sC = (byte)((sC * childSyncObject[pathMap + i] + 0xff) >> 8);
            }

            if (sC != 0)
            {

                // destinationColor, in PRE format
                dC = parentUserData[urlEnabled + i];

                // destinationColor, in POST format
                dRa = dC;

                sRa = (byte)((sB * sC + 0xff) >> 8);

                byte invSourceAlpha = (byte)(255 - sC); // invSrcAlpha8

                byte invDestinationAlpha = (byte)(255 - dA);

                dC = (byte)(((sRa * dRa + sRa * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);

                parentUserData[urlEnabled + i] = dC;
            }
        }
	}
        }
        /// <summary>
        /// Gray-plus-alpha blend: source and destination pixels are both two bytes, value then
        /// alpha, at offset + 2·i. Unlike the other destinations with alpha, a transparent
        /// destination goes through the same formula, with no copy branch.
        /// </summary>
        internal override void SplitEmulator(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
{
            // destinationColor (GA format), in PRE format
        byte dA, dC;

        // destinationColor, in PRE format
        byte dRa;

        byte Cs;

        for (int i=0; i<categoryHeader; i++)
	{		
        if (pathMap[propStoreSet + i] != 0)
        {

            // Ac is the source value and As its alpha; only As is scaled by coverage.
            byte Ac = propStoreHeader[childSyncObject + 2 * i];
            byte As = propStoreHeader[childSyncObject + 2 * i + 1];
            if (pathMap[propStoreSet + i] < 255)
            {
                As = (byte)((As * pathMap[propStoreSet + i] + 0xff) >> 8);
            }

            if (As != 0)
            {

                // destinationColor (GA format), in PRE format
                dC = parentUserData[urlEnabled + 2 * i];
                dA = parentUserData[urlEnabled + 2 * i + 1];

                // destinationColor, in PRE format
                dRa = dC;

                // Cs is the source value premultiplied by the scaled alpha; the destination value
                // dC is used as read, without being multiplied by dA first.
                Cs = (byte)((Ac * As + 0xff) >> 8);

                byte invSourceAlpha = (byte)(255 - As); // invSrcAlpha8

                byte invDestinationAlpha = (byte)(255 - dA);

                // Multiply combine on the gray channel; e.g. Ac 255 and As 255 over dC 100 with dA
                // 255 gives (25500 + 255) >> 8 = 100.
                dC = (byte)(((Cs * dRa + Cs * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);
                // The destination alpha byte is rewritten as the union of both alphas, e.g. 128
                // and 128 give 192.
                dA = (byte)(As + dA - ((As * dA + 0xFF) >> 8));

                parentUserData[urlEnabled + 2 * i] = dC;
                parentUserData[urlEnabled + 2 * i + 1] = dA;
            }
        }
	}
        }
        internal override void SplitEmulator(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
{
            // destinationColor (GA format), in PRE format
            byte dA, dC;

            // destinationColor, in PRE format
            byte dRa;

            byte Cs;

            // The gray value is the low byte of the packed constant and is read once before the
            // loop.
            byte Ac = (byte)((propStoreHeader & 0x000000ff) >> 0);

            for (int i = 0; i < categoryHeader; i++)
            {
                if (childSyncObject[pathMap + i] != 0)
                {

                    // The alpha is bits 8 to 15, re-read for each pixel because coverage scaling
                    // overwrites As.
                    byte As = (byte)((propStoreHeader & 0x0000ff00) >> 8);
                    if (childSyncObject[pathMap + i] < 255)
                    {
                        As = (byte)((As * childSyncObject[pathMap + i] + 0xff) >> 8);
                    }

                    if (As != 0)
                    {

                        // destinationColor (GA format), in PRE format
                        dC = parentUserData[urlEnabled + 2 * i];
                        dA = parentUserData[urlEnabled + 2 * i + 1];

                        // destinationColor, in PRE format
                        dRa = dC;

                        Cs = (byte)((Ac * As + 0xff) >> 8);

                        byte invSourceAlpha = (byte)(255 - As); // invSrcAlpha8

                        byte invDestinationAlpha = (byte)(255 - dA);

                        dC = (byte)(((Cs * dRa + Cs * invDestinationAlpha + dRa * invSourceAlpha) + 0xFF) >> 8);

                        dA = (byte)(As + dA - ((As * dA + 0xFF) >> 8));

                        parentUserData[urlEnabled + 2 * i] = dC;
                        parentUserData[urlEnabled + 2 * i + 1] = dA;
                    }
                }
            }
        }
    }
}

/*
 * Composites a source span onto a destination span in place with a screen-style blend, one pixel
 * per loop step, each pixel gated by its own coverage byte. Each hook comes as a pair of
 * overloads: one reads a source pixel per destination pixel from an array at an offset, the other
 * repeats one packed constant color. PublishDisk handles packed int ARGB and 4-byte B,G,R,A
 * pixels, RegisterAspect 3-byte B,G,R pixels treated as opaque, and PrintGroup single gray bytes.
 * All follow the same steps: skip zero coverage, scale the source by coverage, skip zero alpha,
 * premultiply, combine, write back. The class keeps no state, so calls need no order.
 */
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Every override takes the destination array and its start offset, a pixel count, the source
    /// (an array plus offset, or one packed constant), then the coverage array plus offset, read
    /// one byte per pixel. A count of zero or less leaves the destination untouched.
    /// </summary>
    internal class ConnectionHelper : IconAttribute
    {
        public ConnectionHelper() { }
        /// <summary>
        /// Blends count packed ARGB source ints onto packed ARGB destination ints, with element i
        /// of each span paired with coverage byte i.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            for (int i = 0; i < categoryHeader; i++)
            {
                // sourceColor, in PRE format
                byte asrc, rsrc, gsrc, bsrc;

                // destinationColor, in PRE format
                byte adest, rdest, gdest, bdest;

                // Zero coverage leaves the destination pixel exactly as it was, without reading
                // the source.
                if (pathMap[propStoreSet + i] != 0)
                {

                    // The int is widened to long for the mask against the uint constant, so even a
                    // negative packed value yields an alpha of 0 to 255 here.
                    asrc = (byte)((propStoreHeader[childSyncObject + i] & 0xff000000) >> 24 /* doing the unmultiplied color math using integers */ );
                    rsrc = (byte)((propStoreHeader[childSyncObject + i] & 0x00ff0000) >> 16);
                    gsrc = (byte)((propStoreHeader[childSyncObject + i] & 0x0000ff00) >> 8);
                    bsrc = (byte)((propStoreHeader[childSyncObject + i] & 0x000000ff) >> 0);
                    // Coverage below 255 scales all four source channels with (x * c + 255) >> 8,
                    // a rounded x·c/255; for example red 200 at coverage 128 gives (25600 + 255)
                    // >> 8 = 100. Full coverage can skip the multiply because (x * 255 + 255) >> 8
                    // equals x for every byte value.
                    if (pathMap[propStoreSet + i] < 255)
                    {
                        rsrc = (byte)((rsrc * pathMap[propStoreSet + i] + 0xff) >> 8);
                        gsrc = (byte)((gsrc * pathMap[propStoreSet + i] + 0xff) >> 8);
                        bsrc = (byte)((bsrc * pathMap[propStoreSet + i] + 0xff) >> 8);

                        asrc = (byte)((asrc * pathMap[propStoreSet + i] + 0xff) >> 8);
                    }

                    // A source alpha of zero after coverage scaling leaves the destination pixel
                    // unchanged.
                    if (asrc != 0)
                    {
                        // Premultiplies the coverage-scaled color by the coverage-scaled alpha
                        // with the same rounding, e.g. red 100 at alpha 128 gives (12800 + 255) >>
                        // 8 = 50.
                        byte rsrca = (byte)((rsrc * asrc + 0xff) >> 8);
                        byte gsrca = (byte)((gsrc * asrc + 0xff) >> 8);
                        byte bsrca = (byte)((bsrc * asrc + 0xff) >> 8);

                        // destinationColor, in PRE format
                        adest = (byte)((parentUserData[urlEnabled + i] & 0xff000000) >> 24 /* doing the unmultiplied color math using integers */ );
                        rdest = (byte)((parentUserData[urlEnabled + i] & 0x00ff0000) >> 16);
                        gdest = (byte)((parentUserData[urlEnabled + i] & 0x0000ff00) >> 8);
                        bdest = (byte)((parentUserData[urlEnabled + i] & 0x000000ff) >> 0);

                        // The destination is premultiplied by its own alpha the same way; a
                        // destination alpha of 0 zeroes its color, so the combine below then
                        // returns the premultiplied source unchanged.
                        byte rdesta = (byte)((rdest * adest + 0xff) >> 8);
                        byte gdesta = (byte)((gdest * adest + 0xff) >> 8);
                        byte bdesta = (byte)((bdest * adest + 0xff) >> 8);

                        // Screen combine s + d − s·d/255 on the premultiplied values: 128 and 128
                        // give 256 − ((16384 + 255) >> 8) = 256 − 64 = 192. The rounded product
                        // term is always at least s + d − 255, so the result never passes 255 and
                        // the byte cast does not wrap.
                        rdest = (byte)(rsrca + rdesta - ((rsrca * rdesta + 0xff) >> 8));
                        gdest = (byte)(gsrca + gdesta - ((gsrca * gdesta + 0xff) >> 8));
                        bdest = (byte)(bsrca + bdesta - ((bsrca * bdesta + 0xff) >> 8));

                        // Alpha uses the same union, so 128 over 128 gives 192, and either side at
                        // 255 keeps the result at 255.
                        adest = (byte)(asrc + adest - ((asrc * adest + 0xff) >> 8));

                        // Repacks A, R, G, B into one int; an alpha of 128 or more lands in the
                        // sign bit and makes the int negative, which still holds the intended bit
                        // pattern.
                        parentUserData[urlEnabled + i] = (adest << 24) + (rdest << 16) + (gdest << 8) + bdest;

                    }
                }
            }
        }
        /// <summary>
        /// Same blend with one packed ARGB constant as the source for every pixel; only the
        /// coverage byte varies across the span.
        /// </summary>
        internal override void PublishDisk(int[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            for (int i = 0; i < categoryHeader; i++)
            {
                // sourceColor, in PRE format
                byte asrc, rsrc, gsrc, bsrc;

                // destinationColor, in PRE format
                byte adest, rdest, gdest, bdest;

                if (childSyncObject[pathMap + i] != 0)
                {

                    // All four channels are unpacked again on each pixel because the coverage step
                    // below overwrites them.
                    asrc = (byte)((propStoreHeader & 0xff000000) >> 24 /* doing the unmultiplied color math using integers */ );
                    rsrc = (byte)((propStoreHeader & 0x00ff0000) >> 16);
                    gsrc = (byte)((propStoreHeader & 0x0000ff00) >> 8);
                    bsrc = (byte)((propStoreHeader & 0x000000ff) >> 0);
                    if (childSyncObject[pathMap + i] < 255)
                    {
                        rsrc = (byte)((rsrc * childSyncObject[pathMap + i] + 0xff) >> 8);
                        gsrc = (byte)((gsrc * childSyncObject[pathMap + i] + 0xff) >> 8);
                        bsrc = (byte)((bsrc * childSyncObject[pathMap + i] + 0xff) >> 8);

                        asrc = (byte)((asrc * childSyncObject[pathMap + i] + 0xff) >> 8);
                    }

                    if (asrc != 0)
                    {
                        byte rsrca = (byte)((rsrc * asrc + 0xff) >> 8);
                        byte gsrca = (byte)((gsrc * asrc + 0xff) >> 8);
                        byte bsrca = (byte)((bsrc * asrc + 0xff) >> 8);

                        // destinationColor, in PRE format
                        adest = (byte)((parentUserData[urlEnabled + i] & 0xff000000) >> 24 /* doing the unmultiplied color math using integers */ );
                        rdest = (byte)((parentUserData[urlEnabled + i] & 0x00ff0000) >> 16);
                        gdest = (byte)((parentUserData[urlEnabled + i] & 0x0000ff00) >> 8);
                        bdest = (byte)((parentUserData[urlEnabled + i] & 0x000000ff) >> 0);

                        byte rdesta = (byte)((rdest * adest + 0xff) >> 8);
                        byte gdesta = (byte)((gdest * adest + 0xff) >> 8);
                        byte bdesta = (byte)((bdest * adest + 0xff) >> 8);

                        rdest = (byte)(rsrca + rdesta - ((rsrca * rdesta + 0xff) >> 8));
                        gdest = (byte)(gsrca + gdesta - ((gsrca * gdesta + 0xff) >> 8));
                        bdest = (byte)(bsrca + bdesta - ((bsrca * bdesta + 0xff) >> 8));

                        adest = (byte)(asrc + adest - ((asrc * adest + 0xff) >> 8));

                        parentUserData[urlEnabled + i] = (adest << 24) + (rdest << 16) + (gdest << 8) + bdest;                    
                    }
                }
            }
        }
        /// <summary>
        /// Byte-layout version: each pixel takes four bytes in B, G, R, A order, so pixel i starts
        /// at offset + 4·i in both source and destination, while coverage stays one byte per pixel.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            for (int i = 0; i < categoryHeader; i++)
            {
                // sourceColor, in PRE format
                byte asrc, rsrc, gsrc, bsrc;

                // destinationColor, in PRE format
                byte adest, rdest, gdest, bdest;

                if (pathMap[propStoreSet + i] != 0)
                {
                    bsrc = propStoreHeader[childSyncObject + 4 * i]; /* doing the unmultiplied color math using integers */ 
                    gsrc = propStoreHeader[childSyncObject + 4 * i + 1];
                    rsrc = propStoreHeader[childSyncObject + 4 * i + 2];
                    asrc = propStoreHeader[childSyncObject + 4 * i + 3];
                    if (pathMap[propStoreSet + i] < 255)
                    {
                        rsrc = (byte)((rsrc * pathMap[propStoreSet + i] + 0xff) >> 8);
                        gsrc = (byte)((gsrc * pathMap[propStoreSet + i] + 0xff) >> 8);
                        bsrc = (byte)((bsrc * pathMap[propStoreSet + i] + 0xff) >> 8);

                        asrc = (byte)((asrc * pathMap[propStoreSet + i] + 0xff) >> 8);
                    }

                    if (asrc != 0)
                    {
                        byte rsrca = (byte)((rsrc * asrc + 0xff) >> 8);
                        byte gsrca = (byte)((gsrc * asrc + 0xff) >> 8);
                        byte bsrca = (byte)((bsrc * asrc + 0xff) >> 8);

                        // destinationColor, in PRE format
                        bdest = parentUserData[urlEnabled + 4 * i]; /* doing the unmultiplied color math using integers */ 
                        gdest = parentUserData[urlEnabled + 4 * i + 1];
                        rdest = parentUserData[urlEnabled + 4 * i + 2];
                        adest = parentUserData[urlEnabled + 4 * i + 3];

                        byte rdesta = (byte)((rdest * adest + 0xff) >> 8);
                        byte gdesta = (byte)((gdest * adest + 0xff) >> 8);
                        byte bdesta = (byte)((bdest * adest + 0xff) >> 8);

                        rdest = (byte)(rsrca + rdesta - ((rsrca * rdesta + 0xff) >> 8));
                        gdest = (byte)(gsrca + gdesta - ((gsrca * gdesta + 0xff) >> 8));
                        bdest = (byte)(bsrca + bdesta - ((bsrca * bdesta + 0xff) >> 8));

                        adest = (byte)(asrc + adest - ((asrc * adest + 0xff) >> 8));


                        // Results go back in the same B, G, R, A order they were read in.
                        parentUserData[urlEnabled + 4 * i] = bdest;
                        parentUserData[urlEnabled + 4 * i + 1] = gdest;
                        parentUserData[urlEnabled + 4 * i + 2] = rdest;
                        parentUserData[urlEnabled + 4 * i + 3] = adest;

                    }
                }
            }
        }
        /// <summary>
        /// One packed constant over 4-byte B, G, R, A destination pixels. The constant is read with
        /// red in its low byte and blue in bits 16 to 23, the reverse of the int[] constant
        /// overload, so the packed value must follow that order for this path.
        /// </summary>
        internal override void PublishDisk(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            // sourceColor, in PRE format
            byte asrc, rsrc, gsrc, bsrc;

            // destinationColor, in PRE format
            byte adest, rdest, gdest, bdest;

            for (int i = 0; i < categoryHeader; i++)
            {
                if (childSyncObject[pathMap + i] != 0) // doing the unmultiplied color math using integers
                {

                    // A packed value with bytes FF, 00, 00, FF from high to low unpacks here to
                    // alpha 255, blue 0, green 0, red 255.
                    asrc = (byte)((propStoreHeader & 0xff000000) >> 24);
                    bsrc = (byte)((propStoreHeader & 0x00ff0000) >> 16);
                    gsrc = (byte)((propStoreHeader & 0x0000ff00) >> 8);
                    rsrc = (byte)((propStoreHeader & 0x000000ff) >> 0);
                    if (childSyncObject[pathMap + i] < 255)
                    {
                        rsrc = (byte)((rsrc * childSyncObject[pathMap + i] + 0xff) >> 8);
                        gsrc = (byte)((gsrc * childSyncObject[pathMap + i] + 0xff) >> 8);
                        bsrc = (byte)((bsrc * childSyncObject[pathMap + i] + 0xff) >> 8);

                        asrc = (byte)((asrc * childSyncObject[pathMap + i] + 0xff) >> 8);
                    }

                    if (asrc != 0)
                    {
                        byte rsrca = (byte)((rsrc * asrc + 0xff) >> 8);
                        byte gsrca = (byte)((gsrc * asrc + 0xff) >> 8);
                        byte bsrca = (byte)((bsrc * asrc + 0xff) >> 8);

                        // destinationColor, in PRE format
                        bdest = parentUserData[urlEnabled + 4 * i]; /* doing the unmultiplied color math using integers */ 
                        gdest = parentUserData[urlEnabled + 4 * i + 1];
                        rdest = parentUserData[urlEnabled + 4 * i + 2];
                        adest = parentUserData[urlEnabled + 4 * i + 3];

                        byte rdesta = (byte)((rdest * adest + 0xff) >> 8);
                        byte gdesta = (byte)((gdest * adest + 0xff) >> 8);
                        byte bdesta = (byte)((bdest * adest + 0xff) >> 8);

                        rdest = (byte)(rsrca + rdesta - ((rsrca * rdesta + 0xff) >> 8));
                        gdest = (byte)(gsrca + gdesta - ((gsrca * gdesta + 0xff) >> 8));
                        bdest = (byte)(bsrca + bdesta - ((bsrca * bdesta + 0xff) >> 8));

                        adest = (byte)(asrc + adest - ((asrc * adest + 0xff) >> 8));


                        parentUserData[urlEnabled + 4 * i] = bdest;
                        parentUserData[urlEnabled + 4 * i + 1] = gdest;
                        parentUserData[urlEnabled + 4 * i + 2] = rdest;
                        parentUserData[urlEnabled + 4 * i + 3] = adest;
                    }
                }
            }
        }
        /// <summary>
        /// Blends 4-byte B, G, R, A source pixels onto 3-byte B, G, R destination pixels with no
        /// alpha byte: the destination steps by 3·i while the source steps by 4·i, and only the
        /// three color bytes are rewritten.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            // Fixed destination alpha for the opaque 3-byte layout; it is never read from or
            // written to the array.
            byte dA = 255;

            for (int i = 0; i < categoryHeader; i++)
            {
                // sourceColor, in PRE format
                byte sA, sR, sG, sB;

                // destinationColor, in PRE format
                byte dR, dG, dB;

                if (pathMap[propStoreSet + i] != 0)
                {

                    sB = propStoreHeader[childSyncObject + 4 * i];
                    sG = propStoreHeader[childSyncObject + 4 * i + 1];
                    sR = propStoreHeader[childSyncObject + 4 * i + 2];
                    sA = propStoreHeader[childSyncObject + 4 * i + 3]; /* doing the unmultiplied color math using integers */
                    // Alpha is scaled here before the colors, but each channel is scaled from its
                    // own unscaled value, so the order does not change the result.
                    if (pathMap[propStoreSet + i] < 255)
                    {
                        sA = (byte)((sA * pathMap[propStoreSet + i] + 0xff) >> 8);
                        sB = (byte)((sB * pathMap[propStoreSet + i] + 0xff) >> 8);
                        sG = (byte)((sG * pathMap[propStoreSet + i] + 0xff) >> 8);
                        sR = (byte)((sR * pathMap[propStoreSet + i] + 0xff) >> 8);
                    }

                    if (sA != 0)
                    {

                        // destinationColor, in PRE format
                        dB = parentUserData[urlEnabled + 3 * i]; /* doing the unmultiplied color math using integers */ 
                        dG = parentUserData[urlEnabled + 3 * i + 1];
                        dR = parentUserData[urlEnabled + 3 * i + 2];

                        // With dA at 255 this premultiply is the identity: (d·255 + 255) >> 8 = d
                        // for every d from 0 to 255, e.g. 100 gives 25755 >> 8 = 100.
                        byte dRa = (byte)((dR * dA + 0xff) >> 8);
                        byte dGa = (byte)((dG * dA + 0xff) >> 8);
                        byte dBa = (byte)((dB * dA + 0xff) >> 8);

                        byte sRa = (byte)((sR * sA + 0xff) >> 8);
                        byte sGa = (byte)((sG * sA + 0xff) >> 8);
                        byte sBa = (byte)((sB * sA + 0xff) >> 8);

                        // Same screen combine as the 4-byte path; no destination alpha is computed
                        // or stored.
                        dR = (byte)(sRa + dRa - ((sRa * dRa + 0xff) >> 8));
                        dG = (byte)(sGa + dGa - ((sGa * dGa + 0xff) >> 8));
                        dB = (byte)(sBa + dBa - ((sBa * dBa + 0xff) >> 8));

                        parentUserData[urlEnabled + 3 * i] = dB;
                        parentUserData[urlEnabled + 3 * i + 1] = dG;
                        parentUserData[urlEnabled + 3 * i + 2] = dR;
                    }
                }
            }
        }
        /// <summary>
        /// Packed constant source over 3-byte destination pixels; like the byte PublishDisk
        /// constant overload it takes red from the low byte and blue from bits 16 to 23, and
        /// re-reads all four each pixel because coverage scaling overwrites them.
        /// </summary>
        internal override void RegisterAspect(byte[] parentUserData, int urlEnabled, int categoryHeader, int propStoreHeader, byte[] childSyncObject, int pathMap)
        {
            byte dA = 255;

            // sourceColor, in PRE format
            byte sA, sR, sG, sB;

            // destinationColor, in PRE format
            byte dR, dG, dB;

            for (int i = 0; i < categoryHeader; i++)
            {
                if (childSyncObject[pathMap + i] != 0)
                {

                    sA = (byte)((propStoreHeader & 0xff000000) >> 24);
                    sB = (byte)((propStoreHeader & 0x00ff0000) >> 16);
                    sG = (byte)((propStoreHeader & 0x0000ff00) >> 8);
                    sR = (byte)((propStoreHeader & 0x000000ff) >> 0);
                    if (childSyncObject[pathMap + i] < 255)
                    {
                        sA = (byte)((sA * childSyncObject[pathMap + i] + 0xff) >> 8);
                        sB = (byte)((sB * childSyncObject[pathMap + i] + 0xff) >> 8);
                        sG = (byte)((sG * childSyncObject[pathMap + i] + 0xff) >> 8);
                        sR = (byte)((sR * childSyncObject[pathMap + i] + 0xff) >> 8);
                    }

                    if (sA != 0)
                    {

                        // destinationColor, in PRE format
                        dB = parentUserData[urlEnabled + 3 * i]; /* doing the unmultiplied color math using integers */ 
                        dG = parentUserData[urlEnabled + 3 * i + 1];
                        dR = parentUserData[urlEnabled + 3 * i + 2];

                        byte dRa = (byte)((dR * dA + 0xff) >> 8);
                        byte dGa = (byte)((dG * dA + 0xff) >> 8);
                        byte dBa = (byte)((dB * dA + 0xff) >> 8);

                        byte sRa = (byte)((sR * sA + 0xff) >> 8);
                        byte sGa = (byte)((sG * sA + 0xff) >> 8);
                        byte sBa = (byte)((sB * sA + 0xff) >> 8);

                        dR = (byte)(sRa + dRa - ((sRa * dRa + 0xff) >> 8));
                        dG = (byte)(sGa + dGa - ((sGa * dGa + 0xff) >> 8));
                        dB = (byte)(sBa + dBa - ((sBa * dBa + 0xff) >> 8));

                        parentUserData[urlEnabled + 3 * i] = dB;
                        parentUserData[urlEnabled + 3 * i + 1] = dG;
                        parentUserData[urlEnabled + 3 * i + 2] = dR;
                    }
                }
            }
        }
        /// <summary>
        /// Blends 2-byte source pixels, a value byte then an alpha byte, onto a one-byte-per-pixel
        /// gray destination that is treated as opaque.
        /// </summary>
        internal override void PrintGroup(byte[] parentUserData, int urlEnabled, int categoryHeader, byte[] propStoreHeader, int childSyncObject, byte[] pathMap, int propStoreSet)
        {
            byte dA = 255;

            for (int i = 0; i < categoryHeader; i++)
            {
                // sourceColor, in PRE format
                byte sC, sB;

                // destinationColor, in PRE format
                byte dC;

                if (pathMap[propStoreSet + i] != 0)
                {

                    // The source steps by two bytes per pixel: sB is the value, sC its alpha, and
                    // coverage below 255 scales both.
                    sB = propStoreHeader[childSyncObject + 2 * i];
                    sC = propStoreHeader[childSyncObject + 2 * i + 1];
                    if (pathMap[propStoreSet + i] < 255)
                    {
                        sB = (byte)((sB * pathMap[propStoreSet + i] + 0xff) >> 8);
                        sC = (byte)((sC * pathMap[propStoreSet + i] + 0xff) >> 8);
                    }

                    // A zero alpha after coverage scaling leaves the gray destination byte
                    // unchanged.
                    if (sC != 0)
                    {

                        // destinationColor, in PRE format
                        dC = parentUserData[urlEnabled + i];

                        // Premultiplies the source value by its alpha; the destination is
                        // multiplied by the fixed 255, which leaves dC as read.
                        byte sRa = (byte)((sB * sC + 0xff) >> 8);
                        byte dCa = (byte)((dC * dA + 0xff) >> 8);

                        // Screen combine on the single channel, e.g. 128 onto 128 gives 192.
                        dC = (byte)(sRa + dCa - ((sRa * dCa + 0xff) >> 8));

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

            for (int i = 0; i < categoryHeader; i++)
            {
                if (childSyncObject[pathMap + i] != 0)
                {

                    // Bits 8 to 15 of the packed constant are the alpha and the low byte is the
                    // value; both are re-read for each pixel because coverage scaling overwrites
                    // them.
                    sC = (byte)((propStoreHeader & 0x0000ff00) >> 8);
                    sB = (byte)((propStoreHeader & 0x000000ff) >> 0);
                    if (childSyncObject[pathMap + i] < 255)
                    {
                        sC = (byte)((sC * childSyncObject[pathMap + i] + 0xff) >> 8);
                        sB = (byte)((sB * childSyncObject[pathMap + i] + 0xff) >> 8);
                    }

                    if (sC != 0)
                    {

                        // destinationColor, in PRE format
                        dC = parentUserData[urlEnabled + i];

                        byte sRa = (byte)((sB * sC + 0xff) >> 8);
                        byte dCa = (byte)((dC * dA + 0xff) >> 8);

                        dC = (byte)(sRa + dCa - ((sRa * dCa + 0xff) >> 8));

                        parentUserData[urlEnabled + i] = dC;
                    }
                }
            }
        }
    }
}

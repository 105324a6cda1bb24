/*
 * Blends source pixels into a destination buffer with the exclusion formula under an 8-bit
 * coverage mask, through four ChangeBitmap overloads. The pixels are either packed 32-bit ints or
 * 4-byte groups, and the source is either a per-pixel buffer or one constant packed color. Every
 * overload walks count pixels from the given offsets and skips pixels whose mask byte is 0. It
 * scales the source color and alpha by the mask when the mask is below 255, skips again if the
 * scaled alpha is 0, and writes the result back in place. Only the destination array is modified.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class CommanselneNoer :ToolboxSettings
    {
        public CommanselneNoer()
        {
        }

        /// <summary>
        /// Parameters in order: destination pixels, destination start index, pixel count, source
        /// pixels, source start index, mask bytes, mask start index. One counter indexes all three
        /// arrays.
        /// </summary>
        internal override void ChangeBitmap(int[] activeWindow, int optionsAvailable, int handler, int[] valuesCache, int messageEnabled, byte[] containerID, int syncObjectAvailable)
        {
            byte toggleBomDelete;
            byte propConfigDetached;
            byte forward;
            byte priority;
            byte failIf;
            byte applyWidget;
            byte deployItem;
            byte messageFilter;
            // A count of 0 or less runs no iterations. Otherwise each start index plus count minus
            // 1 must lie inside its array, or an IndexOutOfRangeException is thrown.
            for (int escapeName = 0; escapeName < handler; escapeName++)
            {
                // Mask 0 means no coverage, so the pixel is skipped without reading the source or
                // the destination.
                if (containerID[(syncObjectAvailable + escapeName)] != 0)
                {
                    // Packed layout: alpha in bits 24–31, then the three color components in bits
                    // 16–23, 8–15 and 0–7.
                    failIf = (byte)((valuesCache[(messageEnabled + escapeName)] >> 24) & 255);
                    applyWidget = (byte)((valuesCache[(messageEnabled + escapeName)] >> 16) & 255);
                    deployItem = (byte)((valuesCache[(messageEnabled + escapeName)] >> 8) & 255);
                    messageFilter = (byte)((valuesCache[(messageEnabled + escapeName)] >> 0) & 255);
                    // At 255 the scaling is skipped; the formula would give (65025 + 255) >> 8 =
                    // 255 anyway.
                    if (containerID[(syncObjectAvailable + escapeName)] < 255)
                    {
                        // (c·m + 255) >> 8 approximates c·m/255, rounding up: c = 255 and m = 128
                        // give (32640 + 255) >> 8 = 128. Colors are scaled together with alpha, so
                        // they are treated as premultiplied.
                        applyWidget = (byte)((((applyWidget * containerID[(syncObjectAvailable + escapeName)]) + 255) >> 8));
                        deployItem = (byte)((((deployItem * containerID[(syncObjectAvailable + escapeName)]) + 255) >> 8));
                        messageFilter = (byte)((((messageFilter * containerID[(syncObjectAvailable + escapeName)]) + 255) >> 8));
                        failIf = (byte)((((failIf * containerID[(syncObjectAvailable + escapeName)]) + 255) >> 8));
                    }
                    // A source that is fully transparent after masking leaves the destination
                    // untouched.
                    if (failIf != 0)
                    {
                        toggleBomDelete = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 24) & 255);
                        propConfigDetached = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 16) & 255);
                        forward = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 8) & 255);
                        priority = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 0) & 255);
                        // formatVector and projectAttr are the complements 255 − Da and 255 − Sa
                        // used in the blend terms.
                        byte formatVector = (byte)(255 - toggleBomDelete);
                        byte projectAttr = (byte)(255 - failIf);
                        // The terms reduce to 255·s + 255·d − 2·s·d, the exclusion blend s + d −
                        // 2sd/255 scaled by 256. With s = 200 and d = 100: 51000 + 25500 − 40000 +
                        // 255 = 36755, and >> 8 gives 143. Since s(255 − d) + d(255 − s) is never
                        // negative and at most 65025, the result fits in a byte.
                        propConfigDetached = (byte)((((applyWidget * toggleBomDelete) + (propConfigDetached * failIf) - (2 * applyWidget * propConfigDetached) + (applyWidget * formatVector) + (propConfigDetached * projectAttr) + 255) >> 8));
                        forward = (byte)((((deployItem * toggleBomDelete) + (forward * failIf) - (2 * deployItem * forward) + (deployItem * formatVector) + (forward * projectAttr) + 255) >> 8));
                        priority = (byte)((((messageFilter * toggleBomDelete) + (priority * failIf) - (2 * messageFilter * priority) + (messageFilter * formatVector) + (priority * projectAttr) + 255) >> 8));
                        // Result alpha is Sa + Da − Sa·Da/255. For example, Sa = 128 over Da = 255
                        // gives 128 + 255 − 128 = 255.
                        toggleBomDelete = (byte)((failIf + toggleBomDelete - ((((failIf * toggleBomDelete) + 255) >> 8))));
                        // An alpha of 128 or more sets the sign bit of the int. Readers shift and
                        // then mask with 255, so the sign never leaks into a component.
                        activeWindow[(optionsAvailable + escapeName)] = ((toggleBomDelete << 24) + (propConfigDetached << 16) + (forward << 8) + (priority));
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the first overload, but valuesCache is one packed color applied to every
        /// pixel. messageEnabled is the mask and containerID its start index.
        /// </summary>
        internal override void ChangeBitmap(int[] activeWindow, int optionsAvailable, int handler, int valuesCache, byte[] messageEnabled, int containerID)
        {
            byte toggleBomDelete;
            byte propConfigDetached;
            byte forward;
            byte priority;
            byte failIf;
            byte applyWidget;
            byte deployItem;
            byte messageFilter;
            for (int escapeName = 0; escapeName < handler; escapeName++)
            {
                if (messageEnabled[(containerID + escapeName)] != 0)
                {
                    // The color is unpacked again for each pixel because the mask step overwrites
                    // these locals.
                    failIf = (byte)((valuesCache >> 24) & 255);
                    applyWidget = (byte)((valuesCache >> 16) & 255);
                    deployItem = (byte)((valuesCache >> 8) & 255);
                    messageFilter = (byte)((valuesCache >> 0) & 255);
                    // The mask still varies per pixel, so scaling happens per pixel even though
                    // the color is constant.
                    if (messageEnabled[(containerID + escapeName)] < 255)
                    {
                        applyWidget = (byte)((((applyWidget * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                        deployItem = (byte)((((deployItem * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                        messageFilter = (byte)((((messageFilter * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                        failIf = (byte)((((failIf * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                    }
                    if (failIf != 0)
                    {
                        toggleBomDelete = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 24) & 255);
                        propConfigDetached = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 16) & 255);
                        forward = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 8) & 255);
                        priority = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 0) & 255);
                        byte formatVector = (byte)(255 - toggleBomDelete);
                        byte projectAttr = (byte)(255 - failIf);
                        propConfigDetached = (byte)((((applyWidget * toggleBomDelete) + (propConfigDetached * failIf) - (2 * applyWidget * propConfigDetached) + (applyWidget * formatVector) + (propConfigDetached * projectAttr) + 255) >> 8));
                        forward = (byte)((((deployItem * toggleBomDelete) + (forward * failIf) - (2 * deployItem * forward) + (deployItem * formatVector) + (forward * projectAttr) + 255) >> 8));
                        priority = (byte)((((messageFilter * toggleBomDelete) + (priority * failIf) - (2 * messageFilter * priority) + (messageFilter * formatVector) + (priority * projectAttr) + 255) >> 8));
                        toggleBomDelete = (byte)((failIf + toggleBomDelete - ((((failIf * toggleBomDelete) + 255) >> 8))));
                        activeWindow[(optionsAvailable + escapeName)] = ((toggleBomDelete << 24) + (propConfigDetached << 16) + (forward << 8) + (priority));
                    }
                }
            }
        }

        /// <summary>
        /// Byte form of the per-pixel overload: offsets count bytes, and pixel i occupies four
        /// bytes starting at offset + 4·i. The mask still holds one byte per pixel.
        /// </summary>
        internal override void ChangeBitmap(byte[] activeWindow, int optionsAvailable, int handler, byte[] valuesCache, int messageEnabled, byte[] containerID, int syncObjectAvailable)
        {
            byte toggleBomDelete;
            byte propConfigDetached;
            byte forward;
            byte priority;
            byte failIf;
            byte applyWidget;
            byte deployItem;
            byte messageFilter;
            // The loop counter is a pixel index; byte positions come from multiplying it by 4.
            for (int idToken = 0; idToken < handler; idToken++)
            {
                if (containerID[(syncObjectAvailable + idToken)] != 0)
                {
                    // Byte 0 holds the component that the packed form keeps in bits 16–23, and
                    // byte 3 holds alpha.
                    applyWidget = valuesCache[(messageEnabled + (idToken * 4) + 0)];
                    deployItem = valuesCache[(messageEnabled + (idToken * 4) + 1)];
                    messageFilter = valuesCache[(messageEnabled + (idToken * 4) + 2)];
                    failIf = valuesCache[(messageEnabled + (idToken * 4) + 3)];
                    if (containerID[(syncObjectAvailable + idToken)] < 255)
                    {
                        applyWidget = (byte)((((applyWidget * containerID[(syncObjectAvailable + idToken)]) + 255) >> 8));
                        deployItem = (byte)((((deployItem * containerID[(syncObjectAvailable + idToken)]) + 255) >> 8));
                        messageFilter = (byte)((((messageFilter * containerID[(syncObjectAvailable + idToken)]) + 255) >> 8));
                        failIf = (byte)((((failIf * containerID[(syncObjectAvailable + idToken)]) + 255) >> 8));
                    }
                    if (failIf != 0)
                    {
                        propConfigDetached = activeWindow[(optionsAvailable + (idToken * 4) + 0)];
                        forward = activeWindow[(optionsAvailable + (idToken * 4) + 1)];
                        priority = activeWindow[(optionsAvailable + (idToken * 4) + 2)];
                        toggleBomDelete = activeWindow[(optionsAvailable + (idToken * 4) + 3)];
                        byte formatVector = (byte)(255 - toggleBomDelete);
                        byte projectAttr = (byte)(255 - failIf);
                        // Here s, d and the alphas come from bytes rather than shifts, but the
                        // arithmetic matches the packed overloads exactly.
                        propConfigDetached = (byte)((((applyWidget * toggleBomDelete) + (propConfigDetached * failIf) - (2 * applyWidget * propConfigDetached) + (applyWidget * formatVector) + (propConfigDetached * projectAttr) + 255) >> 8));
                        forward = (byte)((((deployItem * toggleBomDelete) + (forward * failIf) - (2 * deployItem * forward) + (deployItem * formatVector) + (forward * projectAttr) + 255) >> 8));
                        priority = (byte)((((messageFilter * toggleBomDelete) + (priority * failIf) - (2 * messageFilter * priority) + (messageFilter * formatVector) + (priority * projectAttr) + 255) >> 8));
                        toggleBomDelete = (byte)((failIf + toggleBomDelete - ((((failIf * toggleBomDelete) + 255) >> 8))));
                        // The four bytes are written only when the masked source alpha is nonzero;
                        // other pixels keep their original bytes.
                        activeWindow[(optionsAvailable + (idToken * 4) + 0)] = propConfigDetached;
                        activeWindow[(optionsAvailable + (idToken * 4) + 1)] = forward;
                        activeWindow[(optionsAvailable + (idToken * 4) + 2)] = priority;
                        activeWindow[(optionsAvailable + (idToken * 4) + 3)] = toggleBomDelete;
                    }
                }
            }
        }

        /// <summary>
        /// Constant-color byte overload. The packed int color is split with the packed layout, then
        /// applied to 4-byte destination pixels in byte order 0–3, with alpha last.
        /// </summary>
        internal override void ChangeBitmap(byte[] activeWindow, int optionsAvailable, int handler, int valuesCache, byte[] messageEnabled, int containerID)
        {
            byte toggleBomDelete;
            byte propConfigDetached;
            byte forward;
            byte priority;
            byte failIf;
            byte applyWidget;
            byte deployItem;
            byte messageFilter;
            for (int escapeName = 0; escapeName < handler; escapeName++)
            {
                if (messageEnabled[(containerID + escapeName)] != 0)
                {
                    failIf = (byte)((valuesCache >> 24) & 255);
                    applyWidget = (byte)((valuesCache >> 16) & 255);
                    deployItem = (byte)((valuesCache >> 8) & 255);
                    messageFilter = (byte)((valuesCache >> 0) & 255);
                    if (messageEnabled[(containerID + escapeName)] < 255)
                    {
                        applyWidget = (byte)((((applyWidget * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                        deployItem = (byte)((((deployItem * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                        messageFilter = (byte)((((messageFilter * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                        failIf = (byte)((((failIf * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                    }
                    // The same exclusion and alpha formulas as above are applied per channel.
                    if (failIf != 0)
                    {
                        propConfigDetached = activeWindow[(optionsAvailable + (escapeName * 4) + 0)];
                        forward = activeWindow[(optionsAvailable + (escapeName * 4) + 1)];
                        priority = activeWindow[(optionsAvailable + (escapeName * 4) + 2)];
                        toggleBomDelete = activeWindow[(optionsAvailable + (escapeName * 4) + 3)];
                        byte formatVector = (byte)(255 - toggleBomDelete);
                        byte projectAttr = (byte)(255 - failIf);
                        propConfigDetached = (byte)((((applyWidget * toggleBomDelete) + (propConfigDetached * failIf) - (2 * applyWidget * propConfigDetached) + (applyWidget * formatVector) + (propConfigDetached * projectAttr) + 255) >> 8));
                        forward = (byte)((((deployItem * toggleBomDelete) + (forward * failIf) - (2 * deployItem * forward) + (deployItem * formatVector) + (forward * projectAttr) + 255) >> 8));
                        priority = (byte)((((messageFilter * toggleBomDelete) + (priority * failIf) - (2 * messageFilter * priority) + (messageFilter * formatVector) + (priority * projectAttr) + 255) >> 8));
                        toggleBomDelete = (byte)((failIf + toggleBomDelete - ((((failIf * toggleBomDelete) + 255) >> 8))));
                        activeWindow[(optionsAvailable + (escapeName * 4) + 0)] = propConfigDetached;
                        activeWindow[(optionsAvailable + (escapeName * 4) + 1)] = forward;
                        activeWindow[(optionsAvailable + (escapeName * 4) + 2)] = priority;
                        activeWindow[(optionsAvailable + (escapeName * 4) + 3)] = toggleBomDelete;
                    }
                }
            }
        }
    }
}

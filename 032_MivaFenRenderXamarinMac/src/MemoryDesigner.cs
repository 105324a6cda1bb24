/*
 * Blends source pixels into a destination buffer with the difference formula under an 8-bit
 * coverage mask. It uses the same four ChangeBitmap overloads and the same masking steps as the
 * exclusion blender: packed int or 4-byte pixels, with a per-pixel source or one constant color. A
 * pixel is left alone when its mask byte is 0 or its masked source alpha is 0; otherwise its color
 * and alpha are recomputed and written back in place. Math.Min from System picks the smaller
 * premultiplied product for each channel.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class MemoryDesigner :ToolboxSettings
    {
        public MemoryDesigner()
        {
        }

        /// <summary>
        /// Parameters: destination pixels and start index, pixel count, source pixels and start
        /// index, mask bytes and start index. One counter indexes all three arrays, so each range
        /// must hold count entries.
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
            // A count of 0 or less runs no iterations.
            for (int escapeName = 0; escapeName < handler; escapeName++)
            {
                if (containerID[(syncObjectAvailable + escapeName)] != 0)
                {
                    // Alpha comes from bits 24–31, and the colors from bits 16–23, 8–15 and 0–7.
                    failIf = (byte)((valuesCache[(messageEnabled + escapeName)] >> 24) & 255);
                    applyWidget = (byte)((valuesCache[(messageEnabled + escapeName)] >> 16) & 255);
                    deployItem = (byte)((valuesCache[(messageEnabled + escapeName)] >> 8) & 255);
                    messageFilter = (byte)((valuesCache[(messageEnabled + escapeName)] >> 0) & 255);
                    if (containerID[(syncObjectAvailable + escapeName)] < 255)
                    {
                        // (c·m + 255) >> 8 scales by mask coverage with upward rounding: c = 200
                        // and m = 64 give (12800 + 255) >> 8 = 50.
                        applyWidget = (byte)((((applyWidget * containerID[(syncObjectAvailable + escapeName)]) + 255) >> 8));
                        deployItem = (byte)((((deployItem * containerID[(syncObjectAvailable + escapeName)]) + 255) >> 8));
                        messageFilter = (byte)((((messageFilter * containerID[(syncObjectAvailable + escapeName)]) + 255) >> 8));
                        // Alpha is scaled by the same coverage, keeping the colors premultiplied
                        // relative to alpha.
                        failIf = (byte)((((failIf * containerID[(syncObjectAvailable + escapeName)]) + 255) >> 8));
                    }
                    // A masked source alpha of 0 skips both the destination read and the write.
                    if (failIf != 0)
                    {
                        toggleBomDelete = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 24) & 255);
                        propConfigDetached = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 16) & 255);
                        forward = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 8) & 255);
                        priority = (byte)((activeWindow[(optionsAvailable + escapeName)] >> 0) & 255);
                        // The color result is s + d − 2·min(s·Da, d·Sa)/256, rounded up. For
                        // opaque pixels this is |s − d|: s = 200 and d = 100 give min(51000,
                        // 25500) = 25500, then (51000 + 255) >> 8 = 200, and 200 + 100 − 200 =
                        // 100. The products are ints, so Math.Min compares them without byte
                        // overflow.
                        propConfigDetached = (byte)((applyWidget + propConfigDetached - ((((2 * Math.Min((applyWidget * toggleBomDelete), (propConfigDetached * failIf))) + 255) >> 8))));
                        forward = (byte)((deployItem + forward - ((((2 * Math.Min((deployItem * toggleBomDelete), (forward * failIf))) + 255) >> 8))));
                        priority = (byte)((messageFilter + priority - ((((2 * Math.Min((messageFilter * toggleBomDelete), (priority * failIf))) + 255) >> 8))));
                        // Alpha combines as Sa + Da − Sa·Da/255, the same as in the exclusion
                        // blender. Sa = Da = 128 gives 256 − ((16384 + 255) >> 8) = 256 − 64 =
                        // 192.
                        toggleBomDelete = (byte)((failIf + toggleBomDelete - ((((failIf * toggleBomDelete) + 255) >> 8))));
                        // Shifting alpha into bits 24–31 can make the int negative. That is only
                        // the sign bit, and readers mask each byte back out.
                        activeWindow[(optionsAvailable + escapeName)] = ((toggleBomDelete << 24) + (propConfigDetached << 16) + (forward << 8) + (priority));
                    }
                }
            }
        }

        /// <summary>
        /// Constant-color overload: valuesCache is one packed color for every pixel, messageEnabled
        /// is the mask and containerID its start index.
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
                    // The color is unpacked inside the loop because the mask step rewrites these
                    // locals per pixel.
                    failIf = (byte)((valuesCache >> 24) & 255);
                    applyWidget = (byte)((valuesCache >> 16) & 255);
                    deployItem = (byte)((valuesCache >> 8) & 255);
                    messageFilter = (byte)((valuesCache >> 0) & 255);
                    // Only partial coverage needs scaling; at 255 the formula would return the
                    // value unchanged.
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
                        // With a zero destination color the result reduces to the masked source
                        // color, since d·Sa = 0 is then the minimum.
                        propConfigDetached = (byte)((applyWidget + propConfigDetached - ((((2 * Math.Min((applyWidget * toggleBomDelete), (propConfigDetached * failIf))) + 255) >> 8))));
                        forward = (byte)((deployItem + forward - ((((2 * Math.Min((deployItem * toggleBomDelete), (forward * failIf))) + 255) >> 8))));
                        priority = (byte)((messageFilter + priority - ((((2 * Math.Min((messageFilter * toggleBomDelete), (priority * failIf))) + 255) >> 8))));
                        toggleBomDelete = (byte)((failIf + toggleBomDelete - ((((failIf * toggleBomDelete) + 255) >> 8))));
                        activeWindow[(optionsAvailable + escapeName)] = ((toggleBomDelete << 24) + (propConfigDetached << 16) + (forward << 8) + (priority));
                    }
                }
            }
        }

        /// <summary>
        /// Byte buffer form: offsets count bytes, and pixel i spans bytes offset + 4·i through
        /// offset + 4·i + 3. The mask keeps one byte per pixel.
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
            // Each byte start index plus 4·count must not exceed its array length, and the mask
            // start index plus count must not exceed the mask length, or indexing throws.
            for (int idToken = 0; idToken < handler; idToken++)
            {
                if (containerID[(syncObjectAvailable + idToken)] != 0)
                {
                    // Byte 3 is alpha. Bytes 0–2 are the components that the packed form stores in
                    // bits 16–23, 8–15 and 0–7.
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
                        // This is the same difference formula as in the packed overloads, with
                        // Math.Min taking int products.
                        propConfigDetached = (byte)((applyWidget + propConfigDetached - ((((2 * Math.Min((applyWidget * toggleBomDelete), (propConfigDetached * failIf))) + 255) >> 8))));
                        forward = (byte)((deployItem + forward - ((((2 * Math.Min((deployItem * toggleBomDelete), (forward * failIf))) + 255) >> 8))));
                        priority = (byte)((messageFilter + priority - ((((2 * Math.Min((messageFilter * toggleBomDelete), (priority * failIf))) + 255) >> 8))));
                        toggleBomDelete = (byte)((failIf + toggleBomDelete - ((((failIf * toggleBomDelete) + 255) >> 8))));
                        // These bytes are written only for pixels that passed both the mask check
                        // and the alpha check.
                        activeWindow[(optionsAvailable + (idToken * 4) + 0)] = propConfigDetached;
                        activeWindow[(optionsAvailable + (idToken * 4) + 1)] = forward;
                        activeWindow[(optionsAvailable + (idToken * 4) + 2)] = priority;
                        activeWindow[(optionsAvailable + (idToken * 4) + 3)] = toggleBomDelete;
                    }
                }
            }
        }

        /// <summary>
        /// Constant packed color applied to 4-byte pixels. The int is split by shifts, then matched
        /// to byte order 0–3 with alpha last.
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
                // An uncovered pixel is skipped before the color is unpacked.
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
                        // The constant color is scaled per pixel because coverage varies from
                        // pixel to pixel.
                        failIf = (byte)((((failIf * messageEnabled[(containerID + escapeName)]) + 255) >> 8));
                    }
                    if (failIf != 0)
                    {
                        propConfigDetached = activeWindow[(optionsAvailable + (escapeName * 4) + 0)];
                        forward = activeWindow[(optionsAvailable + (escapeName * 4) + 1)];
                        priority = activeWindow[(optionsAvailable + (escapeName * 4) + 2)];
                        toggleBomDelete = activeWindow[(optionsAvailable + (escapeName * 4) + 3)];
                        propConfigDetached = (byte)((applyWidget + propConfigDetached - ((((2 * Math.Min((applyWidget * toggleBomDelete), (propConfigDetached * failIf))) + 255) >> 8))));
                        forward = (byte)((deployItem + forward - ((((2 * Math.Min((deployItem * toggleBomDelete), (forward * failIf))) + 255) >> 8))));
                        priority = (byte)((messageFilter + priority - ((((2 * Math.Min((messageFilter * toggleBomDelete), (priority * failIf))) + 255) >> 8))));
                        // When the destination alpha is 0, the result alpha equals the masked
                        // source alpha: Sa + 0 − (255 >> 8) = Sa.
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

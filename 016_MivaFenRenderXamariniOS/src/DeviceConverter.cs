/*
 * Composites a source onto a span of destination pixels in place, using the overlay blend under an
 * 8-bit coverage mask. The source is either a per-pixel buffer or one packed colour repeated
 * across the span. The destination is one of four formats: packed 32-bit ints with alpha in the
 * top byte, 4-byte pixels with alpha in the last byte, 3-byte pixels with no alpha, or 1-byte grey
 * pixels. Each routine walks the span pixel by pixel, skipping any pixel whose mask byte is zero
 * or whose source alpha is zero after coverage scaling. Other pixels are premultiplied, one of two
 * overlay formulas is picked per channel from the destination, and the result is written back at
 * the same position. The methods keep no state between calls and change only their destination
 * argument.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Five members with consecutive values 0 to 4; ActivityAttribute and ActivityQueue reuse the
	/// same leading names with the same values.
	/// </summary>
	internal enum EditorFactory
	{
		timerID = 0,
		currentVersion = 1,
		logHandle = 2,
		activeData = 3,
		logInstance = 4
	}

	/// <summary>
	/// Starts with the five EditorFactory names at the same values and continues up to
	/// versionHeader at 23, giving 24 members in all.
	/// </summary>
	internal enum ActivityAttribute
	{
		timerID = 0,
		currentVersion = 1,
		logHandle = 2,
		activeData = 3,
		logInstance = 4,
		windowCache = 5,
		syncObjectMap = 6,
		rootColor = 7,
		childContainer = 8,
		logCount = 9,
		rootUri = 10,
		previousId = 11,
		nodeCache = 12,
		lockInstance = 13,
		previousNode = 14,
		activeOutput = 15,
		categoryToken = 16,
		childReason = 17,
		childAddress = 18,
		propStoreCollection = 19,
		generatorList = 20,
		lockLength = 21,
		activeSession = 22,
		versionHeader = 23
	}

	/// <summary>
	/// Holds only the first three of the shared names, numbered 0 to 2.
	/// </summary>
	internal enum ActivityQueue
	{
		timerID = 0,
		currentVersion = 1,
		logHandle = 2
	}

	/// <summary>
	/// Callback signature that receives a shading and a PDF rendering graphics state and returns
	/// nothing.
	/// </summary>
	internal delegate void ControlQueue(MivaFen.Rendering.Core.GraphicShading sh,
		MivaFen.Rendering.PdfRenderingGraphicsState gs);

	/// <summary>
	/// Overrides the span operations declared on ConnectionTable with overlay-blend versions; the
	/// overloads differ by destination pixel format and by whether the source is a buffer or a
	/// single colour.
	/// </summary>
	internal class DeviceConverter : ConnectionTable
	{
		public DeviceConverter()
		{
		}

		/// <summary>
		/// Packed-int destination and packed-int source. timerID is the destination starting at
		/// currentVersion, activeData is the source starting at logInstance, windowCache is the
		/// mask starting at syncObjectMap, and logHandle is the pixel count, with one int and one
		/// mask byte per pixel. A count of zero or less does nothing. Both ints hold alpha in bits
		/// 24 to 31 and the colours in the three bytes below it.
		/// </summary>
		internal override void QuoteProcess(int[] timerID, int currentVersion, int logHandle, 
            int[] activeData, int logInstance, byte[] windowCache, int syncObjectMap)
		{
            byte a, b, c, d;
            byte e, f, g, h;
            byte i, j, k;
            byte l, m, n;

            for (int rootColor = 0; rootColor < logHandle; rootColor++)
            {
                // A mask byte of zero means no coverage, so the destination int is left exactly as
                // it was.
                if (windowCache[syncObjectMap + rootColor] != 0x0)
                {
                    e = (byte)((activeData[logInstance + rootColor] >> 24) & 0xff);
                    f = (byte)((activeData[logInstance + rootColor] >> 16) & 0xff);
                    g = (byte)((activeData[logInstance + rootColor] >> 8)  & 0xff);
                    h = (byte)((activeData[logInstance + rootColor]) & 0xff);

                    // At full coverage the source alpha is used as is. Otherwise it is scaled by
                    // the mask with (x * y + 255) >> 8, a divide by 255 that keeps 0 at 0 and 255
                    // at 255, since 255 * 255 + 255 = 65280 and 65280 >> 8 = 255.
                    if (windowCache[syncObjectMap + rootColor] < 0xff)
                    {
                        e = (byte)((e * windowCache[syncObjectMap + rootColor] + 0xff) >> 8);
                    }

                    // A source alpha of zero would add nothing, so the pixel is skipped. This
                    // check also keeps the later division by the result alpha away from zero,
                    // because the union alpha computed below is never less than e.
                    if (e != 0x0)
                    {
                        // Source colours are premultiplied by the source alpha after any coverage
                        // scaling, so i, j and k never exceed e.
                        i = (byte)((f * e + 0xff) >> 8);
                        j = (byte)((g * e + 0xff) >> 8);
                        k = (byte)((h * e + 0xff) >> 8);

                        // The destination pixel is unpacked in the same layout: a is its alpha and
                        // b, c and d are its colours.
                        a = (byte)((timerID[currentVersion + rootColor] >> 24) & 0xff);
                        b = (byte)((timerID[currentVersion + rootColor] >> 16) & 0xff);
                        c = (byte)((timerID[currentVersion + rootColor] >> 8) & 0xff);
                        d = (byte)(timerID[currentVersion + rootColor] & 0xff);

                        // These are the destination colours premultiplied by the destination
                        // alpha.
                        l = (byte)((b * a + 0xff) >> 8);
                        m = (byte)((c * a + 0xff) >> 8);
                        n = (byte)((d * a + 0xff) >> 8);

                        byte childContainer = (byte)(0xff - a);
                        byte rootUri = (byte)(0xff - e);

                        // The test 2 * l < a picks the overlay branch per channel from the
                        // destination colour. The dark side is 2*S*D + S*(1-Da) + D*(1-Sa). The
                        // light side is the screen-style form. Both sums are up to about 255 * 255
                        // * 3 in int arithmetic, and they are brought back to a byte by >> 8.
                        b = (byte)((((2 * l < a) ?
                            (2 * i * l + i * childContainer + l * rootUri) :
                            (i * (0xff + a) + l * (0xff + e) - 2 * l * i - a * e + 0xff))) >> 8);

                        // Same formula as the channel above, applied to the next colour. Worked
                        // example with an opaque source and destination, where both weights are 0:
                        // destination 100 under source 200 gives l = 100 and i = 200, and since 2
                        // * 100 < 255 the dark side gives 40000 >> 8 = 156. Destination 200 under
                        // source 100 takes the light side: 51000 + 102000 - 40000 - 65025 + 255 =
                        // 48230, and 48230 >> 8 = 188.
                        c = (byte)((((2 * m < a) ?
                            (2 * j * m + j * childContainer + m * rootUri) :
                            (j * (0xff + a) + m * (0xff + e) - 2 * m * j - a * e + 0xff))) >> 8);

                        d = (byte)((((2 * n < a) ?
                            (2 * k * n + k * childContainer + n * rootUri) :
                            (k * (0xff + a) + n * (0xff + e) - 2 * n * k - a * e + 0xff))) >> 8);

                        // The result alpha is the union Sa + Da - Sa * Da / 255, which is at least
                        // e and therefore nonzero here. With a = 0 it equals e, and with either
                        // alpha at 255 it comes out as 255.
                        a = (byte)(e + a - ((e * a + 0xff) >> 8));
                        // Un-premultiplies by the new alpha, rounding by adding a / 2 before the
                        // divide and clamping at 255, so the colour can be stored straight in the
                        // packed int. In the opaque example, (156 * 255 + 127) / 255 = 156.
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);
                        c = (byte)System.Math.Min(0xff, (c * 0xff + a / 2) / a);
                        d = (byte)System.Math.Min(0xff, (d * 0xff + a / 2) / a);

                        // Repacks the bytes in the order they were read. When a is 128 or more, a
                        // << 24 sets the sign bit and the int is negative, but the sum still has
                        // the intended bit pattern because the four shifted parts do not overlap.
                        timerID[currentVersion + rootColor] =
                            (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
		}

        /// <summary>
        /// Same blend as the packed-int overload above, except that the source is one packed
        /// colour, activeData, applied to every pixel, and the mask is logInstance starting at
        /// windowCache. The colour is unpacked inside the loop because the coverage scaling
        /// overwrites e, and one pixel's scaled alpha must not carry into the next.
        /// </summary>
        internal override void QuoteProcess(int[] timerID, int currentVersion, int logHandle, 
            int activeData, byte[] logInstance, int windowCache)
		{
            byte a, b, c, d;
            byte e, f, g, h;
            byte i, j, k;
            byte l, m, n;

            for (int rootColor = 0; rootColor < logHandle; rootColor++)
            {
                if (logInstance[windowCache + rootColor] != 0x0)
                {
                    e = (byte)((activeData >> 24) & 0xff);
                    f = (byte)((activeData >> 16) & 0xff);
                    g = (byte)((activeData >> 8)  & 0xff);
                    h = (byte)((activeData) & 0xff);

                    if (logInstance[windowCache + rootColor] < 0xff)
                    {
                        e = (byte)((e * logInstance[windowCache + rootColor] + 0xff) >> 8);
                    }

                    if (e != 0x0)
                    {
                        i = (byte)((f * e + 0xff) >> 8);
                        j = (byte)((g * e + 0xff) >> 8);
                        k = (byte)((h * e + 0xff) >> 8);

                        a = (byte)((timerID[currentVersion + rootColor] >> 24) & 0xff);
                        b = (byte)((timerID[currentVersion + rootColor] >> 16) & 0xff);
                        c = (byte)((timerID[currentVersion + rootColor] >> 8) & 0xff);
                        d = (byte)(timerID[currentVersion + rootColor] & 0xff);

                        l = (byte)((b * a + 0xff) >> 8);
                        m = (byte)((c * a + 0xff) >> 8);
                        n = (byte)((d * a + 0xff) >> 8);

                        byte childContainer = (byte)(0xff - a);
                        byte rootUri = (byte)(0xff - e);

                        b = (byte)((((2 * l < a) ?
                            (2 * i * l + i * childContainer + l * rootUri) :
                            (i * (0xff + a) + l * (0xff + e) - 2 * l * i - a * e + 0xff))) >> 8);

                        c = (byte)((((2 * m < a) ?
                            (2 * j * m + j * childContainer + m * rootUri) :
                            (j * (0xff + a) + m * (0xff + e) - 2 * m * j - a * e + 0xff))) >> 8);

                        d = (byte)((((2 * n < a) ?
                            (2 * k * n + k * childContainer + n * rootUri) :
                            (k * (0xff + a) + n * (0xff + e) - 2 * n * k - a * e + 0xff))) >> 8);

                        a = (byte)(e + a - ((e * a + 0xff) >> 8));
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);
                        c = (byte)System.Math.Min(0xff, (c * 0xff + a / 2) / a);
                        d = (byte)System.Math.Min(0xff, (d * 0xff + a / 2) / a);

                        timerID[currentVersion + rootColor] =
                            (a << 24) + (b << 16) + (c << 8) + d;
                    }
                }
            }
		}

		/// <summary>
		/// Byte-buffer destination and source with four bytes per pixel: colour bytes at offsets 0
		/// to 2 and alpha at offset 3, so pixel n starts at offset + n * 4, while the mask advances
		/// one byte per pixel. The arithmetic matches the packed-int overloads, but the letters
		/// swap roles: here h is the source alpha, l, m and n are the premultiplied source, a is
		/// the destination alpha and e, f and g are the premultiplied destination.
		/// </summary>
		internal override void QuoteProcess(byte[] timerID, int currentVersion, int logHandle, 
            byte[] activeData, int logInstance, byte[] windowCache, int syncObjectMap)
		{
            byte a, b, c, d;
            byte e, f, g, h;
            byte i, j, k;
            byte l, m, n;

            for (int rootColor = 0; rootColor < logHandle; rootColor++)
            {
                if (windowCache[syncObjectMap + rootColor] != 0x0)
                {
                    i = activeData[logInstance + (rootColor * 4)];
                    j = activeData[logInstance + (rootColor * 4) + 1];
                    k = activeData[logInstance + (rootColor * 4) + 2];
                    h = activeData[logInstance + (rootColor * 4) + 3];

                    // Partial coverage scales only the source alpha; the colours take on the
                    // reduced alpha when they are premultiplied by h below.
                    if (windowCache[syncObjectMap + rootColor] < 0xff)
                    {
                        h = (byte)((h * windowCache[syncObjectMap + rootColor] + 0xff) >> 8);
                    }

                    if (h != 0x0)
                    {
                        l = (byte)((i * h + 0xff) >> 8);
                        m = (byte)((j * h + 0xff) >> 8);
                        n = (byte)((k * h + 0xff) >> 8);

                        b = timerID[currentVersion + (rootColor * 4)];
                        c = timerID[currentVersion + (rootColor * 4) + 1];
                        d = timerID[currentVersion + (rootColor * 4) + 2];
                        a = timerID[currentVersion + (rootColor * 4) + 3];

                        // Destination colours are premultiplied by the destination alpha, and the
                        // branch tests 2 * e < a and so on below use these premultiplied values.
                        e = (byte)((b * a + 0xff) >> 8);
                        f = (byte)((c * a + 0xff) >> 8);
                        g = (byte)((d * a + 0xff) >> 8);

                        byte childContainer = (byte)(0xff - a);
                        byte rootUri = (byte)(0xff - h);

                        b = (byte)((((2 * e < a) ?
                            (2 * l * e + l * childContainer + e * rootUri) :
                            (l * (0xff + a) + e * (0xff + h) - 2 * e * l - a * h + 0xff))) >> 8);

                        c = (byte)((((2 * f < a) ?
                            (2 * m * f + m * childContainer + f * rootUri) :
                            (m * (0xff + a) + f * (0xff + h) - 2 * f * m - a * h + 0xff))) >> 8);

                        d = (byte)((((2 * g < a) ?
                            (2 * n * g + n * childContainer + g * rootUri) :
                            (n * (0xff + a) + g * (0xff + h) - 2 * g * n - a * h + 0xff))) >> 8);

                        // Union alpha and rounded un-premultiply work as in the packed-int
                        // version; h is nonzero here, so a is too.
                        a = (byte)(h + a - ((h * a + 0xff) >> 8));
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);
                        c = (byte)System.Math.Min(0xff, (c * 0xff + a / 2) / a);
                        d = (byte)System.Math.Min(0xff, (d * 0xff + a / 2) / a);

                        // Written back in the layout it was read: three colour bytes, then alpha
                        // at offset 3.
                        timerID[currentVersion + (rootColor * 4)] = b;
                        timerID[currentVersion + (rootColor * 4) + 1] = c;
                        timerID[currentVersion + (rootColor * 4) + 2] = d;
                        timerID[currentVersion + (rootColor * 4) + 3] = a;
                    }
                }
            }
		}

		/// <summary>
		/// Four-byte destination as above with one packed source colour. Its top byte becomes the
		/// alpha h, and the lower three bytes fill i, j and k, which land at destination offsets 0,
		/// 1 and 2 in that order.
		/// </summary>
		internal override void QuoteProcess(byte[] timerID, int currentVersion, int logHandle,
            int activeData, byte[] logInstance, int windowCache)
		{
            byte a, b, c, d;
            byte e, f, g, h;
            byte i, j, k;
            byte l, m, n;

            for (int rootColor = 0; rootColor < logHandle; rootColor++)
            {
                if (logInstance[windowCache + rootColor] != 0x0)
                {
                    h = (byte)((activeData >> 24) & 0xff);
                    i = (byte)((activeData >> 16) & 0xff);
                    j = (byte)((activeData >> 8) & 0xff);
                    k = (byte)((activeData) & 0xff);

                    if (logInstance[windowCache + rootColor] < 0xff)
                    {
                        h = (byte)((h * logInstance[windowCache + rootColor] + 0xff) >> 8);
                    }

                    if (h != 0x0)
                    {
                        l = (byte)((i * h + 0xff) >> 8);
                        m = (byte)((j * h + 0xff) >> 8);
                        n = (byte)((k * h + 0xff) >> 8);

                        b = timerID[currentVersion + (rootColor * 4)];
                        c = timerID[currentVersion + (rootColor * 4) + 1];
                        d = timerID[currentVersion + (rootColor * 4) + 2];
                        a = timerID[currentVersion + (rootColor * 4) + 3];

                        e = (byte)((b * a + 0xff) >> 8);
                        f = (byte)((c * a + 0xff) >> 8);
                        g = (byte)((d * a + 0xff) >> 8);

                        byte childContainer = (byte)(0xff - a);
                        byte rootUri = (byte)(0xff - h);

                        b = (byte)((((2 * e < a) ?
                            (2 * l * e + l * childContainer + e * rootUri) :
                            (l * (0xff + a) + e * (0xff + h) - 2 * e * l - a * h + 0xff))) >> 8);

                        c = (byte)((((2 * f < a) ?
                            (2 * m * f + m * childContainer + f * rootUri) :
                            (m * (0xff + a) + f * (0xff + h) - 2 * f * m - a * h + 0xff))) >> 8);

                        d = (byte)((((2 * g < a) ?
                            (2 * n * g + n * childContainer + g * rootUri) :
                            (n * (0xff + a) + g * (0xff + h) - 2 * g * n - a * h + 0xff))) >> 8);

                        a = (byte)(h + a - ((h * a + 0xff) >> 8));
                        b = (byte)System.Math.Min(0xff, (b * 0xff + a / 2) / a);
                        c = (byte)System.Math.Min(0xff, (c * 0xff + a / 2) / a);
                        d = (byte)System.Math.Min(0xff, (d * 0xff + a / 2) / a);

                        timerID[currentVersion + (rootColor * 4)] = b;
                        timerID[currentVersion + (rootColor * 4) + 1] = c;
                        timerID[currentVersion + (rootColor * 4) + 2] = d;
                        timerID[currentVersion + (rootColor * 4) + 3] = a;
                    }
                }
            }
		}

        /// <summary>
        /// Three-byte destination with no alpha channel, treated as fully opaque by fixing
        /// uriPrefix at 255. The source is a four-byte buffer with alpha at offset 3. Destination
        /// pixel n starts at currentVersion + n * 3, source pixel n at logInstance + n * 4, and its
        /// mask byte at syncObjectMap + n.
        /// </summary>
        internal override void CheckTextFile(byte[] timerID, int currentVersion, int logHandle,
            byte[] activeData, int logInstance, byte[] windowCache, int syncObjectMap)
		{
            byte uriPrefix = 0xff;
            byte b, c, d;
            byte e, f, g, h;

            for (int rootColor = 0; rootColor < logHandle; rootColor++)
            {
                if (windowCache[syncObjectMap + rootColor] != 0x0)
                {
                    f = activeData[logInstance + (rootColor * 4)];
                    g = activeData[logInstance + (rootColor * 4) + 1];
                    h = activeData[logInstance + (rootColor * 4) + 2];
                    e = activeData[logInstance + (rootColor * 4) + 3];
                    f = (byte)((f * e + 0xff) >> 8);
                    g = (byte)((g * e + 0xff) >> 8);
                    h = (byte)((h * e + 0xff) >> 8);

                    // The source colours are premultiplied by alpha above. Here the coverage
                    // scales the colour bytes as well as the alpha, unlike the 32-bit destinations.
                    if (windowCache[syncObjectMap + rootColor] < 0xff)
                    {
                        f = (byte)((f * windowCache[syncObjectMap + rootColor] + 0xff) >> 8);
                        g = (byte)((g * windowCache[syncObjectMap + rootColor] + 0xff) >> 8);
                        h = (byte)((h * windowCache[syncObjectMap + rootColor] + 0xff) >> 8);
                        e = (byte)((e * windowCache[syncObjectMap + rootColor] + 0xff) >> 8);
                    }

                    // If the source alpha is zero after coverage, the three destination bytes stay
                    // unchanged.
                    if (e != 0x0)
                    {
                        b = timerID[currentVersion + (rootColor * 3)];
                        c = timerID[currentVersion + (rootColor * 3) + 1];
                        d = timerID[currentVersion + (rootColor * 3) + 2];

                        // With the destination alpha fixed at 255, childContainer is always 0, so
                        // the S * (1 - Da) terms drop out. The destination colours need no
                        // premultiply step, because (x * 255 + 255) >> 8 would return x unchanged.
                        byte childContainer = (byte)(0xff - uriPrefix);
                        byte rootUri = (byte)(0xff - e);
                        // previousId is Sa * Da. The light branch is written as Sa * Da - 2 * (Da
                        // - D) * (Sa - S) + S * (1 - Da) + D * (1 - Sa), which expands to the same
                        // value as the form used by the 32-bit overloads.
                        int previousId = e * uriPrefix;

                        // Example with an opaque source of colour 100 over destination 200 at full
                        // coverage: f = 100, e = 255 and rootUri = 0. Since 2 * 200 is not below
                        // 255, the light side applies: 65025 - 2 * 55 * 155 + 255 = 48230, and
                        // 48230 >> 8 = 188.
                        b = (byte)((((2 * b < uriPrefix) ?
                            (2 * f * b + f * childContainer + b * rootUri) :
                            (previousId - 2 * (uriPrefix - b) * (e - f) + f * childContainer + b * rootUri +
                            0xff))) >> 8);

                        c = (byte)((((2 * c < uriPrefix) ?
                            (2 * g * c + g * childContainer + c * rootUri) :
                            (previousId - 2 * (uriPrefix - c) * (e - g) + g * childContainer + c * rootUri +
                            0xff))) >> 8);

                        d = (byte)((((2 * d < uriPrefix) ?
                            (2 * h * d + h * childContainer + d * rootUri) :
                            (previousId - 2 * (uriPrefix - d) * (e - h) + h * childContainer + d * rootUri +
                            0xff))) >> 8);

                        // No alpha is stored and no un-premultiply is done, because the union with
                        // an opaque destination is 255 again.
                        timerID[currentVersion + (rootColor * 3)] = b;
                        timerID[currentVersion + (rootColor * 3) + 1] = c;
                        timerID[currentVersion + (rootColor * 3) + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte opaque destination with one packed source colour, alpha in the top byte,
        /// blended like the buffer version above. The colour is unpacked per pixel because the
        /// premultiply and coverage steps overwrite e, f, g and h.
        /// </summary>
        internal override void CheckTextFile(byte[] timerID, int currentVersion, int logHandle,
            int activeData, byte[] logInstance, int windowCache)
		{
            byte uriPrefix = 0xff;
            byte b, c, d;
            byte e, f, g, h;

            for (int rootColor = 0; rootColor < logHandle; rootColor++)
            {
                if (logInstance[windowCache + rootColor] != 0x0)
                {
                    e = (byte)((activeData >> 24) & 0xff);
                    f = (byte)((activeData >> 16) & 0xff);
                    g = (byte)((activeData >> 8) & 0xff);
                    h = (byte)((activeData) & 0xff);
                    f = (byte)((f * e + 0xff) >> 8);
                    g = (byte)((g * e + 0xff) >> 8);
                    h = (byte)((h * e + 0xff) >> 8);

                    if (logInstance[windowCache + rootColor] < 0xff)
                    {
                        f = (byte)((f * logInstance[windowCache + rootColor] + 0xff) >> 8);
                        g = (byte)((g * logInstance[windowCache + rootColor] + 0xff) >> 8);
                        h = (byte)((h * logInstance[windowCache + rootColor] + 0xff) >> 8);
                        e = (byte)((e * logInstance[windowCache + rootColor] + 0xff) >> 8);
                    }

                    if (e != 0x0)
                    {
                        b = timerID[currentVersion + (rootColor * 3)];
                        c = timerID[currentVersion + (rootColor * 3) + 1];
                        d = timerID[currentVersion + (rootColor * 3) + 2];

                        byte childContainer = (byte)(0xff - uriPrefix);
                        byte rootUri = (byte)(0xff - e);
                        int previousId = e * uriPrefix;

                        b = (byte)((((2 * b < uriPrefix) ?
                            (2 * f * b + f * childContainer + b * rootUri) :
                            (previousId - 2 * (uriPrefix - b) * (e - f) + f * childContainer + b * rootUri +
                            0xff))) >> 8);

                        c = (byte)((((2 * c < uriPrefix) ?
                            (2 * g * c + g * childContainer + c * rootUri) :
                            (previousId - 2 * (uriPrefix - c) * (e - g) + g * childContainer + c * rootUri +
                            0xff))) >> 8);

                        d = (byte)((((2 * d < uriPrefix) ?
                            (2 * h * d + h * childContainer + d * rootUri) :
                            (previousId - 2 * (uriPrefix - d) * (e - h) + h * childContainer + d * rootUri +
                            0xff))) >> 8);

                        timerID[currentVersion + (rootColor * 3)] = b;
                        timerID[currentVersion + (rootColor * 3) + 1] = c;
                        timerID[currentVersion + (rootColor * 3) + 2] = d;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte grey destination, treated as opaque, with a two-byte source per pixel: grey at
        /// offset 0 and alpha at offset 1. The single channel goes through the same opaque overlay
        /// formula as the three-byte version.
        /// </summary>
        internal override void FindAction(byte[] timerID, int currentVersion, int logHandle,
            byte[] activeData, int logInstance, byte[] windowCache, int syncObjectMap)
		{
            byte uriPrefix = 0xff;
            byte a;
            byte h;
            byte e;

            for (int rootColor = 0; rootColor < logHandle; rootColor++)
            {
                if (windowCache[syncObjectMap + rootColor] != 0x0)
                {
                    e = activeData[logInstance + (rootColor * 2)];
                    h = activeData[logInstance + (rootColor * 2) + 1];
                    e = (byte)((e * h + 0xff) >> 8);

                    // The grey is premultiplied by alpha above, and both are scaled by coverage.
                    if (windowCache[syncObjectMap + rootColor] < 0xff)
                    {
                        e = (byte)((e * windowCache[syncObjectMap + rootColor] + 0xff) >> 8);
                        h = (byte)((h * windowCache[syncObjectMap + rootColor] + 0xff) >> 8);
                    }

                    // Nothing is written when coverage and source alpha together leave no alpha.
                    if (h != 0x0)
                    {
                        // The destination grey is used as read, with no premultiply, for the same
                        // reason as in the three-byte version.
                        a = timerID[currentVersion + rootColor];

                        byte childContainer = (byte)(0xff - uriPrefix);
                        byte rootUri = (byte)(0xff - h);
                        int previousId = h * uriPrefix;

                        // Example: a half-transparent source, grey 255 with alpha 128, over
                        // destination grey 50 at full coverage gives e = (255 * 128 + 255) >> 8 =
                        // 128. Since 2 * 50 < 255 the dark side applies: 2 * 128 * 50 + 50 * 127 =
                        // 19150, and 19150 >> 8 = 74.
                        a = (byte)((((2 * a < uriPrefix) ?
                            (2 * e * a + e * childContainer + a * rootUri) :
                            (previousId - 2 * (uriPrefix - a) * (h - e) + e * childContainer + a * rootUri +
                            0xff))) >> 8);

                        timerID[currentVersion + rootColor] = a;
                    }
                }
            }
        }

        /// <summary>
        /// Grey destination with one packed source value: bits 8 to 15 are the alpha and bits 0 to
        /// 7 the grey, and higher bits are ignored.
        /// </summary>
        internal override void FindAction(byte[] timerID, int currentVersion, int logHandle,
            int activeData, byte[] logInstance, int windowCache)
		{
            byte uriPrefix = 0xff;
            byte a;
            byte i;
            byte f;

            for (int rootColor = 0; rootColor < logHandle; rootColor++)
            {
                if (logInstance[windowCache + rootColor] != 0x0)
                {
                    i = (byte)((activeData >> 8) & 0xff);
                    f = (byte)((activeData) & 0xff);
                    f = (byte)((f * i + 0xff) >> 8);

                    if (logInstance[windowCache + rootColor] < 0xff)
                    {
                        f = (byte)((f * logInstance[windowCache + rootColor] + 0xff) >> 8);
                        i = (byte)((i * logInstance[windowCache + rootColor] + 0xff) >> 8);
                    }

                    // Here i is the source alpha and f the premultiplied grey, in the places that
                    // h and e hold in the buffer overload.
                    if (i != 0x0)
                    {
                        a = timerID[currentVersion + rootColor];

                        byte childContainer = (byte)(0xff - uriPrefix);
                        byte rootUri = (byte)(0xff - i);
                        int previousId = i * uriPrefix;

                        a = (byte)((((2 * a < uriPrefix) ?
                            (2 * f * a + f * childContainer + a * rootUri) :
                            (previousId - 2 * (uriPrefix - a) * (i - f) + f * childContainer + a * rootUri +
                            0xff))) >> 8);

                        timerID[currentVersion + rootColor] = a;
                    }
                }
            }
        }
	}
}

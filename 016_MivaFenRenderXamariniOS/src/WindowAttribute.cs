/*
 * Blends a row of source pixels onto a destination row in place, one pixel per loop step, under an
 * 8-bit coverage mask with one byte per pixel. Each overload handles one pairing of layouts:
 * packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB with an opaque destination, or 1-byte gray fed
 * by 2-byte gray-plus-alpha. The source is either a span in the matching layout or one solid color
 * reused for every pixel. All overloads follow the same steps: skip zero coverage, scale source
 * alpha by coverage, skip if that alpha is zero, then apply a color-dodge style formula to each
 * channel. Where the destination stores alpha, a source-over alpha sum is also written, and only
 * the destination array is modified.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Declares no fields; each override works only on the arrays and offsets passed to it, so no
	/// call depends on an earlier one.
	/// </summary>
	internal class WindowAttribute : TemplateStream
	{


		public WindowAttribute()
		{
		}

		/// <summary>
		/// Packed-int span blend: messageHandle and previousCancel hold one ARGB int per pixel
		/// (alpha in bits 24–31, then red, green, blue), read from idLength and childWrapper;
		/// wrapperAvailable gives one coverage byte per pixel from keywordsMap, and fontPosition
		/// pixels are processed, none when it is zero or less.
		/// </summary>
		internal override void ToggleControl(int[] messageHandle, int idLength, int fontPosition, int[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
            // Following the code, a2 and r1/g1/b1 are the source alpha and color, and chunkNumber
            // and r2/g2/b2 are the destination alpha and color; r2, g2, b2 and chunkNumber are
            // then reused to hold the results.
            byte chunkNumber, r2, g2, b2, a2, r1, g1, b1;

            for (int i = 0; i < fontPosition; i++)
            {
                // Zero coverage leaves the destination pixel untouched, and neither source nor
                // destination is read for it.
                if (wrapperAvailable[keywordsMap + i] != 0x00)
                {
                    // The shift is followed by & 0xFF because >> on a negative int copies the sign
                    // bit, which would otherwise leak into the byte.
                    a2 = (byte)((previousCancel[childWrapper + i] >> 0x18) & 0xFF);
                    r1 = (byte)((previousCancel[childWrapper + i] >> 0x10) & 0xFF);
                    g1 = (byte)((previousCancel[childWrapper + i] >> 0x8) & 0xFF);
                    b1 = (byte)(previousCancel[childWrapper + i] & 0xFF);
                    // Partial coverage scales source alpha as (a*m+255)>>8; for a2 = 200 and
                    // coverage 128 that is 25855>>8 = 100. Full coverage (255) skips the multiply,
                    // so alpha stays exact.
                    if (wrapperAvailable[keywordsMap + i] < 0xFF)
                        a2 = (byte)(((a2 * wrapperAvailable[keywordsMap + i]) + 0xFF) >> 0x8);

                    // A source alpha of zero after scaling changes nothing, and skipping here also
                    // keeps the later division by a2 from dividing by zero.
                    if (a2 != 0x00)
                    {
                        chunkNumber = (byte)((messageHandle[idLength + i] >> 0x18) & 0xFF);
                        r2 = (byte)((messageHandle[idLength + i] >> 0x10) & 0xFF);
                        g2 = (byte)((messageHandle[idLength + i] >> 0x8) & 0xFF);
                        b2 = (byte)(messageHandle[idLength + i] & 0xFF);

                        // alphaDiff is 255 minus destination alpha and a1RcpCov is 255 minus
                        // source alpha; each product below is one side's color times the other
                        // side's alpha, on a 0 to 65025 scale.
                        var alphaDiff = (byte)(0xFF - chunkNumber);
                        var a1RcpCov = (byte)(0xFF - a2);
                        var r2cov = r2 * a2;
                        var g2cov = g2 * a2;
                        var b2cov = b2 * a2;
                        var r1a1 = r1 * chunkNumber;
                        var g1a1 = g1 * chunkNumber;
                        var b1a1 = b1 * chunkNumber;
                        var a2a1 = a2 * chunkNumber;
                        // When source×destAlpha plus dest×srcAlpha stays below srcAlpha×destAlpha,
                        // the result is the cross terms plus dest×srcAlpha divided by (255 −
                        // source×256/srcAlpha), which brightens the destination; otherwise it
                        // saturates to srcAlpha×destAlpha plus the cross terms. With both alphas
                        // 255: r1 = 50, r2 = 100 gives 38250 < 65025, cross terms 0,
                        // 25500/(255−50) = 124; r1 = 200, r2 = 100 gives 76500, so (65025+255)>>8
                        // = 255.
                        r2 = (byte)((r1a1 + r2cov < a2a1) ? (((r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8) + (r2cov / (0xFF - ((r1 << 0x8) / a2))) : (a2a1 + (r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8);
                        g2 = (byte)((g1a1 + g2cov < a2a1) ? (((g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8) + (g2cov / (0xFF - ((g1 << 0x8) / a2))) : (a2a1 + (g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8);
                        b2 = (byte)((b1a1 + b2cov < a2a1) ? (((b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8) + (b2cov / (0xFF - ((b1 << 0x8) / a2))) : (a2a1 + (b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8);

                        // Result alpha is the source-over sum a + b − a·b/255; for a2 = 100 and
                        // chunkNumber = 200, (20000+255)>>8 = 79, so the new alpha is 221.
                        chunkNumber = (byte)(a2 + chunkNumber - ((a2 * chunkNumber + 0xFF) >> 0x8));

                        // Repacks the channels in the same ARGB bit order they were read in; an
                        // alpha of 128 or more sets the int's sign bit, so such pixels are stored
                        // as negative ints.
                        messageHandle[idLength + i] = (chunkNumber << 0x18) + (r2 << 0x10) + (g2 << 0x8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-color variant for packed ints: previousCancel is one ARGB color applied to
        /// fontPosition destination pixels from idLength, with coverage read from childWrapper
        /// starting at wrapperAvailable.
        /// </summary>
        internal override void ToggleControl(int[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
            byte chunkNumber, r2, g2, b2, a2, r1, g1, b1;

            for (int i = 0; i < fontPosition; i++)
            {
                if (childWrapper[wrapperAvailable + i] != 0x00)
                {
                    // The color is unpacked again for each covered pixel because coverage scaling
                    // overwrote a2 on the previous pixel.
                    a2 = (byte)((previousCancel >> 0x18) & 0xFF);
                    r1 = (byte)((previousCancel >> 0x10) & 0xFF);
                    g1 = (byte)((previousCancel >> 0x8) & 0xFF);
                    b1 = (byte)(previousCancel & 0xFF);

                    if (childWrapper[wrapperAvailable + i] < 0xFF)
                        a2 = (byte)(((a2 * childWrapper[wrapperAvailable + i]) + 0xFF) >> 0x8);

                    if (a2 != 0x00)
                    {
                        chunkNumber = (byte)((messageHandle[idLength + i] >> 0x18) & 0xFF);
                        r2 = (byte)((messageHandle[idLength + i] >> 0x10) & 0xFF);
                        g2 = (byte)((messageHandle[idLength + i] >> 0x8) & 0xFF);
                        b2 = (byte)(messageHandle[idLength + i] & 0xFF);

                        var alphaDiff = (byte)(0xFF - chunkNumber);
                        var a1RcpCov = (byte)(0xFF - a2);
                        var r2cov = r2 * a2;
                        var g2cov = g2 * a2;
                        var b2cov = b2 * a2;
                        var r1a1 = r1 * chunkNumber;
                        var g1a1 = g1 * chunkNumber;
                        var b1a1 = b1 * chunkNumber;
                        var a2a1 = a2 * chunkNumber;

                        r2 = (byte)((r1a1 + r2cov < a2a1) ? (((r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8) + (r2cov / (0xFF - ((r1 << 0x8) / a2))) : (a2a1 + (r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8);
                        g2 = (byte)((g1a1 + g2cov < a2a1) ? (((g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8) + (g2cov / (0xFF - ((g1 << 0x8) / a2))) : (a2a1 + (g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8);
                        b2 = (byte)((b1a1 + b2cov < a2a1) ? (((b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8) + (b2cov / (0xFF - ((b1 << 0x8) / a2))) : (a2a1 + (b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8);

                        chunkNumber = (byte)(a2 + chunkNumber - ((a2 * chunkNumber + 0xFF) >> 0x8));

                        messageHandle[idLength + i] = (chunkNumber << 0x18) + (r2 << 0x10) + (g2 << 0x8) + b2;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-span variant: both arrays store 4 bytes per pixel in R, G, B, A order, so pixel i
        /// starts at offset + 4·i, while the mask still uses one byte per pixel at keywordsMap + i.
        /// </summary>
        internal override void ToggleControl(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
            byte chunkNumber, r2, g2, b2, a2, r1, g1, b1;

            for (int i = 0; i < fontPosition; i++)
            {
                if (wrapperAvailable[keywordsMap + i] != 0x00)
                {
                    // Unlike the int overloads, this layout puts alpha last, after the three color
                    // bytes.
                    r1 = previousCancel[childWrapper + (4 * i)];
                    g1 = previousCancel[childWrapper + (4 * i) + 1];
                    b1 = previousCancel[childWrapper + (4 * i) + 2];
                    a2 = previousCancel[childWrapper + (4 * i) + 3];
                    if (wrapperAvailable[keywordsMap + i] < 0xFF)
                        a2 = (byte)(((a2 * wrapperAvailable[keywordsMap + i]) + 0xFF) >> 0x8);

                    if (a2 != 0x00)
                    {
                        r2 = messageHandle[idLength + (4 * i)];
                        g2 = messageHandle[idLength + (4 * i) + 1];
                        b2 = messageHandle[idLength + (4 * i) + 2];
                        chunkNumber = messageHandle[idLength + (4 * i) + 3];

                        var alphaDiff = (byte)(0xFF - chunkNumber);
                        var a1RcpCov = (byte)(0xFF - a2);
                        var r2cov = r2 * a2;
                        var g2cov = g2 * a2;
                        var b2cov = b2 * a2;
                        var r1a1 = r1 * chunkNumber;
                        var g1a1 = g1 * chunkNumber;
                        var b1a1 = b1 * chunkNumber;
                        var a2a1 = a2 * chunkNumber;

                        r2 = (byte)((r1a1 + r2cov < a2a1) ? (((r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8) + (r2cov / (0xFF - ((r1 << 0x8) / a2))) : (a2a1 + (r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8);
                        g2 = (byte)((g1a1 + g2cov < a2a1) ? (((g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8) + (g2cov / (0xFF - ((g1 << 0x8) / a2))) : (a2a1 + (g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8);
                        b2 = (byte)((b1a1 + b2cov < a2a1) ?(((b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8) + (b2cov / (0xFF - ((b1 << 0x8) / a2))) : (a2a1 + (b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8);

                        chunkNumber = (byte)(a2 + chunkNumber - ((a2 * chunkNumber + 0xFF) >> 0x8));

                        // All four bytes are written back in the same R, G, B, A order, the last
                        // one being the source-over alpha.
                        messageHandle[idLength + (4 * i) +0] = r2;
                        messageHandle[idLength + (4 * i) +1] = g2;
                        messageHandle[idLength + (4 * i) +2] = b2;
                        messageHandle[idLength + (4 * i) +3] = chunkNumber;
                    }
                }

            }
        }

        /// <summary>
        /// Solid-color variant on the 4-byte RGBA layout: the color arrives as a packed ARGB int
        /// while the destination is read and written byte by byte.
        /// </summary>
        internal override void ToggleControl(byte[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
            byte chunkNumber, r2, g2, b2, a2, r1, g1, b1;

            for (int i = 0; i < fontPosition; i++)
            {
                if (childWrapper[wrapperAvailable + i] != 0x00)
                {
                    // The int color is split by shifts with alpha in the top byte, whereas the
                    // destination bytes hold alpha last; a2 is re-read each pixel because coverage
                    // scaling overwrites it.
                    a2 = (byte)((previousCancel >> 0x18) & 0xFF);
                    r1 = (byte)((previousCancel >> 0x10) & 0xFF);
                    g1 = (byte)((previousCancel >> 0x8) & 0xFF);
                    b1 = (byte)(previousCancel & 0xFF);

                    if (childWrapper[wrapperAvailable + i] < 0xFF)
                        a2 = (byte)(((a2 * childWrapper[wrapperAvailable + i]) + 0xFF) >> 0x8);

                    if (a2 != 0x00)
                    {
                        r2 = messageHandle[idLength + (4 * i)];
                        g2 = messageHandle[idLength + (4 * i) + 1];
                        b2 = messageHandle[idLength + (4 * i) + 2];
                        chunkNumber = messageHandle[idLength + (4 * i) + 3];

                        var alphaDiff = (byte)(0xFF - chunkNumber);
                        var a1RcpCov = (byte)(0xFF - a2);
                        var r2cov = r2 * a2;
                        var g2cov = g2 * a2;
                        var b2cov = b2 * a2;
                        var r1a1 = r1 * chunkNumber;
                        var g1a1 = g1 * chunkNumber;
                        var b1a1 = b1 * chunkNumber;
                        var a2a1 = a2 * chunkNumber;

                        r2 = (byte)((r1a1 + r2cov < a2a1) ? (((r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8) + (r2cov / (0xFF - ((r1 << 0x8) / a2))) : (a2a1 + (r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8);
                        g2 = (byte)((g1a1 + g2cov < a2a1) ? (((g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8) + (g2cov / (0xFF - ((g1 << 0x8) / a2))) : (a2a1 + (g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8);
                        b2 = (byte)((b1a1 + b2cov < a2a1) ? (((b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8) + (b2cov / (0xFF - ((b1 << 0x8) / a2))) : (a2a1 + (b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8);

                        chunkNumber = (byte)(a2 + chunkNumber - ((a2 * chunkNumber + 0xFF) >> 0x8));

                        messageHandle[idLength + (4 * i) + 0] = r2;
                        messageHandle[idLength + (4 * i) + 1] = g2;
                        messageHandle[idLength + (4 * i) + 2] = b2;
                        messageHandle[idLength + (4 * i) + 3] = chunkNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte variant: the destination stores R, G, B at idLength + 3·i with no alpha, and
        /// the source is 4-byte RGBA at childWrapper + 4·i with one mask byte per pixel at
        /// keywordsMap + i.
        /// </summary>
        internal override void BuildXmlFile(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
            // The destination is treated as fully opaque, so alfa is fixed at 255; that makes
            // alphaDiff zero and drops the source×(1−destAlpha) term from both branches of the
            // formula.
            byte alfa = 0xFF;

            byte r2, g2, b2, a2, r1, g1, b1;

            for (int i = 0; i < fontPosition; i++)
            {
                if (wrapperAvailable[keywordsMap + i] != 0x00)
                {
                    r1 = previousCancel[childWrapper + (4 * i)];
                    g1 = previousCancel[childWrapper + (4 * i) + 1];
                    b1 = previousCancel[childWrapper + (4 * i) + 2];
                    a2 = previousCancel[childWrapper + (4 * i) + 3];
                    if (wrapperAvailable[keywordsMap + i] < 0xFF)
                        a2 = (byte)(((a2 * wrapperAvailable[keywordsMap + i]) + 0xFF) >> 0x8);

                    if (a2 != 0x00)
                    {
                        // Only three bytes are read, because there is no destination alpha to
                        // fetch.
                        r2 = messageHandle[idLength + (3 * i)];
                        g2 = messageHandle[idLength + (3 * i) + 1];
                        b2 = messageHandle[idLength + (3 * i) + 2];

                        var alphaDiff = (byte)(0xFF - alfa);
                        var a1RcpCov = (byte)(0xFF - a2);
                        var r2cov = r2 * a2;
                        var g2cov = g2 * a2;
                        var b2cov = b2 * a2;
                        var r1a1 = r1 * alfa;
                        var g1a1 = g1 * alfa;
                        var b1a1 = b1 * alfa;
                        var a2a1 = a2 * alfa;

                        r2 = (byte)((r1a1 + r2cov < a2a1) ? (((r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8) + (r2cov / (0xFF - ((r1 << 0x8) / a2))) : (a2a1 + (r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8);
                        g2 = (byte)((g1a1 + g2cov < a2a1) ? (((g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8) + (g2cov / (0xFF - ((g1 << 0x8) / a2))) : (a2a1 + (g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8);
                        b2 = (byte)((b1a1 + b2cov < a2a1) ? (((b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8) + (b2cov / (0xFF - ((b1 << 0x8) / a2))) : (a2a1 + (b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8);

                        // No alpha byte is written: with destination alpha 255 the source-over sum
                        // gives 255 for every a2, so there is nothing to store.
                        messageHandle[idLength + (3 * i)] = r2;
                        messageHandle[idLength + (3 * i) + 1] = g2;
                        messageHandle[idLength + (3 * i) + 2] = b2;
                    }
                }

            }
        }

        /// <summary>
        /// Solid-color variant on the 3-byte layout: previousCancel is a packed ARGB int,
        /// childWrapper holds the coverage bytes from wrapperAvailable, and the destination is
        /// opaque RGB.
        /// </summary>
        internal override void BuildXmlFile(byte[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
            byte alfa = 0xFF;

            byte r2, g2, b2, a2, r1, g1, b1;

            for (int i = 0; i < fontPosition; i++)
            {
                if (childWrapper[wrapperAvailable + i] != 0x00)
                {
                    a2 = (byte)((previousCancel >> 0x18) & 0xFF);
                    r1 = (byte)((previousCancel >> 0x10) & 0xFF);
                    g1 = (byte)((previousCancel >> 0x8) & 0xFF);
                    b1 = (byte)(previousCancel & 0xFF);
                    if (childWrapper[wrapperAvailable + i] < 0xFF)
                        a2 = (byte)(((a2 * childWrapper[wrapperAvailable + i]) + 0xFF) >> 0x8);

                    if (a2 != 0x00)
                    {
                        r2 = messageHandle[idLength + (3 * i)];
                        g2 = messageHandle[idLength + (3 * i) + 1];
                        b2 = messageHandle[idLength + (3 * i) + 2];

                        var alphaDiff = (byte)(0xFF - alfa);
                        var a1RcpCov = (byte)(0xFF - a2);
                        var r2cov = r2 * a2;
                        var g2cov = g2 * a2;
                        var b2cov = b2 * a2;
                        var r1a1 = r1 * alfa;
                        var g1a1 = g1 * alfa;
                        var b1a1 = b1 * alfa;
                        var a2a1 = a2 * alfa;

                        r2 = (byte)((r1a1 + r2cov < a2a1) ? (((r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8) + (r2cov / (0xFF - ((r1 << 0x8) / a2))) : (a2a1 + (r1 * alphaDiff) + (r2 * a1RcpCov) + 0xFF) >> 0x8);
                        g2 = (byte)((g1a1 + g2cov < a2a1) ? (((g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8) + (g2cov / (0xFF - ((g1 << 0x8) / a2))) : (a2a1 + (g1 * alphaDiff) + (g2 * a1RcpCov) + 0xFF) >> 0x8);
                        b2 = (byte)((b1a1 + b2cov < a2a1) ? (((b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8) + (b2cov / (0xFF - ((b1 << 0x8) / a2))) : (a2a1 + (b1 * alphaDiff) + (b2 * a1RcpCov) + 0xFF) >> 0x8);

                        messageHandle[idLength + (3 * i)] = r2;
                        messageHandle[idLength + (3 * i) + 1] = g2;
                        messageHandle[idLength + (3 * i) + 2] = b2;
                    }
                }

            }
        }

        /// <summary>
        /// Gray variant: the destination holds one byte per pixel, and the source holds two bytes
        /// per pixel at childWrapper + 2·i, a gray value then an alpha; here a2 is the source gray
        /// and a1 the source alpha, the reverse of the roles these letters play in the color
        /// overloads.
        /// </summary>
        internal override void AddConnection(byte[] messageHandle, int idLength, int fontPosition, byte[] previousCancel, int childWrapper, byte[] wrapperAvailable, int keywordsMap)
		{
            // As in BuildXmlFile, the destination is taken as opaque, so alphaDiff is zero.
            byte alfa = 0xFF;

            byte chunkNumber, a2, a1;

            for (int i = 0; i < fontPosition; i++)
            {
                if (wrapperAvailable[keywordsMap + i] != 0x00)
                {
                    a2 = previousCancel[childWrapper + (2 * i)];
                    a1 = previousCancel[childWrapper + (2 * i) + 1];
                    // Coverage scales a1, the alpha, and leaves the gray value a2 alone.
                    if (wrapperAvailable[keywordsMap + i] < 0xFF)
                        a1 = (byte)(((a1 * wrapperAvailable[keywordsMap + i]) + 0xFF) >> 0x8);

                    if (a1 != 0x00)
                    {
                        // chunkNumber here is the destination gray value, not an alpha.
                        chunkNumber = messageHandle[idLength + i];

                        var alphaDiff = (byte)(0xFF - alfa);
                        var a1RcpCov = (byte)(0xFF - a1);
                        var chunkNumber_a2 = chunkNumber * a1;
                        var alfa_a1 = a2 * alfa;
                        var a1a2 = a1 * alfa;

                        // The same dodge formula on a single channel, with a2 as source color, a1
                        // as source alpha and destination alpha 255. For a1 = 255, a2 = 50 and a
                        // destination of 100, the sum 38250 is below 65025, so the result is
                        // 25500/(255−50) = 124.
                        chunkNumber = (byte)((alfa_a1 + chunkNumber_a2 < a1a2) ? (((a2 * alphaDiff) + (chunkNumber * a1RcpCov) + 0xFF) >> 8) + (chunkNumber_a2 / (0xFF - ((a2 << 8) / a1))) : (a1a2 + (a2 * alphaDiff) + (chunkNumber * a1RcpCov) + 0xFF) >> 8);

                        messageHandle[idLength + i] = chunkNumber;
                    }
                }
            }
        }

        /// <summary>
        /// Solid gray variant: previousCancel carries the alpha in bits 8–15 and the gray value in
        /// bits 0–7; higher bits are ignored.
        /// </summary>
        internal override void AddConnection(byte[] messageHandle, int idLength, int fontPosition, int previousCancel, byte[] childWrapper, int wrapperAvailable)
		{
            byte alfa = 0xFF;

            byte chunkNumber, a2, a1;

            for (int i = 0; i < fontPosition; i++)
            {
                if (childWrapper[wrapperAvailable + i] != 0x00)
                {
                    a1 = (byte)((previousCancel >> 0x8) & 0xFF);
                    a2 = (byte)(previousCancel & 0xFF);
                    if (childWrapper[wrapperAvailable + i] < 0xFF)
                        a1 = (byte)(((a1 * childWrapper[wrapperAvailable + i]) + 0xFF) >> 0x8);

                    if (a1 != 0x00)
                    {
                        chunkNumber = messageHandle[idLength + i];

                        var alphaDiff = (byte)(0xFF - alfa);
                        var a1RcpCov = (byte)(0xFF - a1);
                        var chunkNumber_a2 = chunkNumber * a1;
                        var alfa_a1 = a2 * alfa;
                        var a1a2 = a1 * alfa;

                        chunkNumber = (byte)((alfa_a1 + chunkNumber_a2 < a1a2) ? (((a2 * alphaDiff) + (chunkNumber * a1RcpCov) + 0xFF) >> 8) + (chunkNumber_a2 / (0xFF - ((a2 << 8) / a1))) : (a1a2 + (a2 * alphaDiff) + (chunkNumber * a1RcpCov) + 0xFF) >> 8);

                        messageHandle[idLength + i] = chunkNumber;
                    }
                }
            }
        }



    }
}

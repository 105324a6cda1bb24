/*
 * Composites a run of pixels onto a destination buffer in place. Colour uses the premultiplied
 * lighten formula max(Sc·Da, Dc·Sa) + Sc·(1−Da) + Dc·(1−Sa), and alpha uses Sa + Da − Sa·Da. Every
 * method takes a one-byte-per-pixel coverage mask that scales source alpha, and a zero mask byte
 * or a zero scaled alpha leaves that pixel untouched. The overloads differ only in pixel layout:
 * packed ARGB ints, 4-byte RGBA, opaque 3-byte RGB, opaque 1-byte gray, and 2-byte gray plus
 * alpha, each taking either a source buffer or one constant colour. All arithmetic approximates
 * division by 255 with (x·a + 255) >> 8.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides the base class's blend hooks with a single blend formula and keeps no fields, so
	/// one instance can serve any number of calls.
	/// </summary>
	internal class FormCollection : NodeEventArgs
	{
		public FormCollection()
		{
		}

	    /// <summary>
	    /// Blends count packed ARGB pixels, with blue in the low byte and alpha in the top byte,
	    /// from source into destination. Pixel i reads source[sourceOffset+i],
	    /// destination[destinationOffset+i] and mask[maskOffset+i]. The offsets are not checked, so
	    /// an out-of-range index throws IndexOutOfRangeException after earlier pixels have already
	    /// been written. With count zero or less nothing happens.
	    /// </summary>
	    internal override void HidePackage(int[] destination, int destinationOffset, int count,
	        int[] source, int sourceOffset, byte[] mask, int maskOffset)
	    {
	        for (var index = 0; index < count; index++)
	        {
	            // A zero mask byte means no coverage, so the destination pixel is left exactly as
	            // it was.
	            if (mask[maskOffset + index] != 0)
	            {
	                // Shifting an int whose alpha bit is set gives a negative value, and the & 255
	                // drops the sign-extended bits before the byte cast.
	                var srcA = (byte) ((source[sourceOffset + index] >> 24) & 255);
	                var srcR = (byte) ((source[sourceOffset + index] >> 16) & 255);
	                var srcG = (byte) ((source[sourceOffset + index] >> 8) & 255);
	                var srcB = (byte) ((source[sourceOffset + index]) & 255);

	                // Full coverage of 255 skips the scaling, so an opaque source alpha stays
	                // exact. Partial coverage scales it: alpha 200 with mask 128 gives
	                // (25600+255)>>8 = 100.
	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                // A fully transparent source would change nothing, so the pixel is skipped.
	                // Because of the +255 rounding, any nonzero alpha times any nonzero mask still
	                // gives at least 1 here.
	                if (srcA != 0)
	                {
	                    // Premultiplies the source colour by its alpha. (c·a + 255) >> 8 rounds
	                    // up, so 0 stays 0 and 255·255 gives 255; red 200 at alpha 128 becomes
	                    // (25600+255)>>8 = 100.
	                    var preSrcR = (byte) ((srcR*srcA + 255) >> 8);
	                    var preSrcG = (byte) ((srcG*srcA + 255) >> 8);
	                    var preSrcB = (byte) ((srcB*srcA + 255) >> 8);

	                    var dstA = (byte) ((destination[destinationOffset + index] >> 24) & 255);
	                    var dstR = (byte) ((destination[destinationOffset + index] >> 16) & 255);
	                    var dstG = (byte) ((destination[destinationOffset + index] >> 8) & 255);
	                    var dstB = (byte) ((destination[destinationOffset + index]) & 255);
	                    // The destination is read as straight colour plus alpha and premultiplied
	                    // the same way, so a destination with alpha 0 premultiplies to 0.
	                    var preDstR = (byte) ((dstR*dstA + 255) >> 8);
	                    var preDstG = (byte) ((dstG*dstA + 255) >> 8);
	                    var preDstB = (byte) ((dstB*dstA + 255) >> 8);

	                    // The complements stand for 1 − alpha in the formula, on the 0..255 scale.
	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);

	                    // Each product multiplies one layer's colour by the other layer's alpha,
	                    // and the larger of the two wins. The two complement terms add the part of
	                    // each layer that the other does not cover. Trace a premultiplied source
	                    // red of 100 at alpha 128 over an opaque destination red of 50:
	                    // max(100·255, 50·128) = 25500, plus 100·0 + 50·127 = 6350, plus 255,
	                    // gives 32105 >> 8 = 125.
	                    dstR = (byte) ((Math.Max(preSrcR*dstA, preDstR*srcA) + preSrcR*invDstA + preDstR*invSrcA + 255) >> 8);
	                    dstG = (byte) ((Math.Max(preSrcG*dstA, preDstG*srcA) + preSrcG*invDstA + preDstG*invSrcA + 255) >> 8);
	                    dstB = (byte) ((Math.Max(preSrcB*dstA, preDstB*srcA) + preSrcB*invDstA + preDstB*invSrcA + 255) >> 8);
	                    // Union of coverage: alpha 128 over alpha 128 gives 128 + 128 −
	                    // ((16384+255)>>8 = 64) = 192. An opaque layer on either side always gives
	                    // 255.
	                    dstA = (byte) (srcA + dstA - ((srcA*dstA + 255) >> 8));

	                    // Repacks the channels in the same ARGB order they were read. The four
	                    // fields never overlap, so + acts like |, and an alpha of 128 or above
	                    // makes the int negative, matching how alpha was extracted.
	                    destination[destinationOffset + index] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Same blend as the packed-source overload, but every pixel uses the one ARGB colour and
	    /// only the mask varies across the run.
	    /// </summary>
	    internal override void HidePackage(int[] destination, int destinationOffset, int count,
	        int color, byte[] mask, int maskOffset)
	    {
	        // The colour channels are constant, so they are unpacked once before the loop.
	        var srcR = (byte) ((color >> 16) & 255);
	        var srcG = (byte) ((color >> 8) & 255);
	        var srcB = (byte) ((color) & 255);

	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                // Alpha is reloaded for each pixel because the mask scaling below overwrites
	                // it; reading it once before the loop would compound the scaling from pixel to
	                // pixel.
	                var srcA = (byte) ((color >> 24) & 255);
	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcR = (byte) ((srcR*srcA + 255) >> 8);
	                    var preSrcG = (byte) ((srcG*srcA + 255) >> 8);
	                    var preSrcB = (byte) ((srcB*srcA + 255) >> 8);

	                    var dstA = (byte) ((destination[destinationOffset + index] >> 24) & 255);
	                    var dstR = (byte) ((destination[destinationOffset + index] >> 16) & 255);
	                    var dstG = (byte) ((destination[destinationOffset + index] >> 8) & 255);
	                    var dstB = (byte) ((destination[destinationOffset + index]) & 255);
	                    var preDstR = (byte) ((dstR*dstA + 255) >> 8);
	                    var preDstG = (byte) ((dstG*dstA + 255) >> 8);
	                    var preDstB = (byte) ((dstB*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);

	                    dstR = (byte) ((Math.Max(preSrcR*dstA, preDstR*srcA) + preSrcR*invDstA + preDstR*invSrcA + 255) >> 8);
	                    dstG = (byte) ((Math.Max(preSrcG*dstA, preDstG*srcA) + preSrcG*invDstA + preDstG*invSrcA + 255) >> 8);
	                    dstB = (byte) ((Math.Max(preSrcB*dstA, preDstB*srcA) + preSrcB*invDstA + preDstB*invSrcA + 255) >> 8);
	                    dstA = (byte) (srcA + dstA - ((srcA*dstA + 255) >> 8));

	                    destination[destinationOffset + index] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Byte-buffer variant with four bytes per pixel in R, G, B, A order, so pixel i starts at
	    /// offset + 4·i while the mask still uses maskOffset + i. The arithmetic matches the packed
	    /// overloads; only the addressing differs.
	    /// </summary>
	    internal override void HidePackage(byte[] destination, int destinationOffset, int count,
	        byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	    {
	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                var srcR = source[sourceOffset + 4*index];
	                var srcG = source[sourceOffset + 4*index + 1];
	                var srcB = source[sourceOffset + 4*index + 2];
	                var srcA = source[sourceOffset + 4*index + 3];

	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcR = (byte) ((srcR*srcA + 255) >> 8);
	                    var preSrcG = (byte) ((srcG*srcA + 255) >> 8);
	                    var preSrcB = (byte) ((srcB*srcA + 255) >> 8);

	                    var dstR = destination[destinationOffset + 4*index];
	                    var dstG = destination[destinationOffset + 4*index + 1];
	                    var dstB = destination[destinationOffset + 4*index + 2];
	                    var dstA = destination[destinationOffset + 4*index + 3];
	                    var preDstR = (byte) ((dstR*dstA + 255) >> 8);
	                    var preDstG = (byte) ((dstG*dstA + 255) >> 8);
	                    var preDstB = (byte) ((dstB*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);


	                    dstR = (byte) ((Math.Max(preSrcR*dstA, preDstR*srcA) + preSrcR*invDstA + preDstR*invSrcA + 255) >> 8);
	                    dstG = (byte) ((Math.Max(preSrcG*dstA, preDstG*srcA) + preSrcG*invDstA + preDstG*invSrcA + 255) >> 8);
	                    dstB = (byte) ((Math.Max(preSrcB*dstA, preDstB*srcA) + preSrcB*invDstA + preDstB*invSrcA + 255) >> 8);
	                    dstA = (byte) (srcA + dstA - ((srcA*dstA + 255) >> 8));

	                    // Channels are written back in the same R, G, B, A order they were read.
	                    destination[destinationOffset + 4*index] = dstR;
	                    destination[destinationOffset + 4*index + 1] = dstG;
	                    destination[destinationOffset + 4*index + 2] = dstB;
	                    destination[destinationOffset + 4*index + 3] = dstA;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Constant-colour form of the RGBA byte blend. The int colour is still packed ARGB, so its
	    /// channels are unpacked by shifting rather than read in RGBA order.
	    /// </summary>
	    internal override void HidePackage(byte[] destination, int destinationOffset, int count, int color,
	        byte[] mask, int maskOffset)
	    {
	        var srcR = (byte) ((color >> 16) & 255);
	        var srcG = (byte) ((color >> 8) & 255);
	        var srcB = (byte) ((color) & 255);

	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                var srcA = (byte) ((color >> 24) & 255);
	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcR = (byte) ((srcR*srcA + 255) >> 8);
	                    var preSrcG = (byte) ((srcG*srcA + 255) >> 8);
	                    var preSrcB = (byte) ((srcB*srcA + 255) >> 8);

	                    var dstR = destination[destinationOffset + 4*index];
	                    var dstG = destination[destinationOffset + 4*index + 1];
	                    var dstB = destination[destinationOffset + 4*index + 2];
	                    var dstA = destination[destinationOffset + 4*index + 3];
	                    var preDstR = (byte) ((dstR*dstA + 255) >> 8);
	                    var preDstG = (byte) ((dstG*dstA + 255) >> 8);
	                    var preDstB = (byte) ((dstB*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);


	                    dstR = (byte) ((Math.Max(preSrcR*dstA, preDstR*srcA) + preSrcR*invDstA + preDstR*invSrcA + 255) >> 8);
	                    dstG = (byte) ((Math.Max(preSrcG*dstA, preDstG*srcA) + preSrcG*invDstA + preDstG*invSrcA + 255) >> 8);
	                    dstB = (byte) ((Math.Max(preSrcB*dstA, preDstB*srcA) + preSrcB*invDstA + preDstB*invSrcA + 255) >> 8);
	                    dstA = (byte) (srcA + dstA - ((srcA*dstA + 255) >> 8));

	                    destination[destinationOffset + 4*index] = dstR;
	                    destination[destinationOffset + 4*index + 1] = dstG;
	                    destination[destinationOffset + 4*index + 2] = dstB;
	                    destination[destinationOffset + 4*index + 3] = dstA;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Blends 4-byte RGBA source pixels onto a 3-byte RGB destination that has no alpha
	    /// channel, so the source advances by 4·i and the destination by 3·i.
	    /// </summary>
	    internal override void DisconnectPage(byte[] destination, int destinationOffset, int count,
	        byte[] source, int sourceOffset, byte[] mask, int maskOffset)
	    {
	        // The destination is treated as opaque. With alpha 255, premultiplying leaves each
	        // channel unchanged, because (d·255+255)>>8 = d for every d in 0..255, and invDstA is
	        // 0. The formula therefore reduces to max(Sc·255, Dc·Sa) + Dc·(255−Sa).
	        const byte dstA = 255;
	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                var srcR = source[sourceOffset + 4*index];
	                var srcG = source[sourceOffset + 4*index + 1];
	                var srcB = source[sourceOffset + 4*index + 2];
	                var srcA = source[sourceOffset + 4*index + 3];

	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcR = (byte) ((srcR*srcA + 255) >> 8);
	                    var preSrcG = (byte) ((srcG*srcA + 255) >> 8);
	                    var preSrcB = (byte) ((srcB*srcA + 255) >> 8);

	                    var dstR = destination[destinationOffset + 3*index];
	                    var dstG = destination[destinationOffset + 3*index + 1];
	                    var dstB = destination[destinationOffset + 3*index + 2];
	                    var preDstR = (byte) ((dstR*dstA + 255) >> 8);
	                    var preDstG = (byte) ((dstG*dstA + 255) >> 8);
	                    var preDstB = (byte) ((dstB*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);


	                    dstR = (byte) ((Math.Max(preSrcR*dstA, preDstR*srcA) + preSrcR*invDstA + preDstR*invSrcA + 255) >> 8);
	                    dstG = (byte) ((Math.Max(preSrcG*dstA, preDstG*srcA) + preSrcG*invDstA + preDstG*invSrcA + 255) >> 8);
	                    dstB = (byte) ((Math.Max(preSrcB*dstA, preDstB*srcA) + preSrcB*invDstA + preDstB*invSrcA + 255) >> 8);

	                    // No alpha is stored; under the opaque assumption the union alpha would
	                    // always be 255.
	                    destination[destinationOffset + 3*index] = dstR;
	                    destination[destinationOffset + 3*index + 1] = dstG;
	                    destination[destinationOffset + 3*index + 2] = dstB;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Constant-colour form of the RGB blend. The colour is packed ARGB, and the destination
	    /// again has three bytes per pixel and no alpha.
	    /// </summary>
	    internal override void DisconnectPage(byte[] destination, int destinationOffset, int count,
	        int color, byte[] mask, int maskOffset)
	    {
	        const byte dstA = 255;
	        var srcR = (byte) ((color >> 16) & 255);
	        var srcG = (byte) ((color >> 8) & 255);
	        var srcB = (byte) ((color) & 255);

	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                // Reloaded for each pixel for the same reason as in the other constant-colour
	                // overloads: the mask scaling overwrites it.
	                var srcA = (byte) ((color >> 24) & 255);
	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcR = (byte) ((srcR*srcA + 255) >> 8);
	                    var preSrcG = (byte) ((srcG*srcA + 255) >> 8);
	                    var preSrcB = (byte) ((srcB*srcA + 255) >> 8);

	                    var dstR = destination[destinationOffset + 3*index];
	                    var dstG = destination[destinationOffset + 3*index + 1];
	                    var dstB = destination[destinationOffset + 3*index + 2];

	                    var preDstR = (byte) ((dstR*dstA + 255) >> 8);
	                    var preDstG = (byte) ((dstG*dstA + 255) >> 8);
	                    var preDstB = (byte) ((dstB*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);


	                    dstR = (byte) ((Math.Max(preSrcR*dstA, preDstR*srcA) + preSrcR*invDstA + preDstR*invSrcA + 255) >> 8);
	                    dstG = (byte) ((Math.Max(preSrcG*dstA, preDstG*srcA) + preSrcG*invDstA + preDstG*invSrcA + 255) >> 8);
	                    dstB = (byte) ((Math.Max(preSrcB*dstA, preDstB*srcA) + preSrcB*invDstA + preDstB*invSrcA + 255) >> 8);

	                    destination[destinationOffset + 3*index] = dstR;
	                    destination[destinationOffset + 3*index + 1] = dstG;
	                    destination[destinationOffset + 3*index + 2] = dstB;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Grayscale blend. The source has two bytes per pixel, gray then alpha, at sourceOffset +
	    /// 2·i, and the destination has one opaque gray byte per pixel at destinationOffset + i.
	    /// </summary>
	    internal override void CopyClient(byte[] destination, int destinationOffset, int count, byte[] source,
	        int sourceOffset, byte[] mask, int maskOffset)
	    {
	        // A fixed opaque destination alpha makes the gray formula collapse the same way the
	        // RGB one does, and no alpha is written.
	        const byte dstA = 255;

	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                var srcGray = source[sourceOffset + 2*index];
	                var srcA = source[sourceOffset + 2*index + 1];

	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcGray = (byte) ((srcGray*srcA + 255) >> 8);
	                    var dstGray = destination[destinationOffset + index];
	                    var preDstGray = (byte) ((dstGray*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);

	                    // Source gray 200 at alpha 255 over gray 100 gives max(200·255, 100·255) +
	                    // 0 + 0 + 255 = 51255 >> 8 = 200, the lighter of the two.
	                    dstGray = (byte) ((Math.Max(preSrcGray*dstA, preDstGray*srcA) + preSrcGray*invDstA + preDstGray*invSrcA + 255) >> 8);

	                    destination[destinationOffset + index] = dstGray;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Constant gray colour, with gray in the low byte and alpha in bits 8 to 15. This differs
	    /// from the ARGB ints used by the colour overloads, so the colour must be packed that way.
	    /// </summary>
	    internal override void CopyClient(byte[] destination, int destinationOffset, int count, int color,
	        byte[] mask, int maskOffset)
	    {
	        const byte dstA = 255;

	        var srcGray = (byte) ((color) & 255);

	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                // Reloaded for each pixel because the mask scaling overwrites it.
	                var srcA = (byte) ((color >> 8) & 255);
	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcGray = (byte) ((srcGray*srcA + 255) >> 8);
	                    var dstGray = destination[destinationOffset + index];
	                    var preDstGray = (byte) ((dstGray*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);

	                    dstGray = (byte) ((Math.Max(preSrcGray*dstA, preDstGray*srcA) + preSrcGray*invDstA + preDstGray*invSrcA + 255) >> 8);

	                    destination[destinationOffset + index] = dstGray;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Gray plus alpha on both sides: source and destination each use two bytes per pixel, gray
	    /// then alpha, so the destination alpha is read, blended and written back.
	    /// </summary>
	    internal override void ChangeAssistant(byte[] destination, int destinationOffset, int count,
	        byte[] source,
	        int sourceOffset, byte[] mask, int maskOffset)
	    {
	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                var srcGray = source[sourceOffset + 2*index];
	                var srcA = source[sourceOffset + 2*index + 1];

	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcGray = (byte) ((srcGray*srcA + 255) >> 8);
	                    var dstGray = destination[destinationOffset + 2*index];
	                    var dstA = destination[destinationOffset + 2*index + 1];
	                    var preDstGray = (byte) ((dstGray*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);

	                    dstGray = (byte) ((Math.Max(preSrcGray*dstA, preDstGray*srcA) + preSrcGray*invDstA + preDstGray*invSrcA + 255) >> 8);

	                    // Same union as in the colour overloads. Destination alpha 0 with source
	                    // alpha 90 yields 90 + 0 − ((0+255)>>8 = 0) = 90.
	                    dstA = (byte) (srcA + dstA - ((srcA*dstA + 255) >> 8));

	                    destination[destinationOffset + 2*index] = dstGray;
	                    destination[destinationOffset + 2*index + 1] = dstA;
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Constant-colour form of the gray-plus-alpha blend, with the colour packed as gray in the
	    /// low byte and alpha in bits 8 to 15.
	    /// </summary>
	    internal override void ChangeAssistant(byte[] destination, int destinationOffset, int count,
	        int color, byte[] mask, int maskOffset)
	    {
	        var srcGray = (byte) ((color) & 255);

	        for (var index = 0; index < count; index++)
	        {
	            if (mask[maskOffset + index] != 0)
	            {
	                var srcA = (byte) ((color >> 8) & 255);
	                if (mask[maskOffset + index] < 255)
	                {
	                    srcA = (byte) ((srcA*mask[maskOffset + index] + 255) >> 8);
	                }

	                if (srcA != 0)
	                {
	                    var preSrcGray = (byte) ((srcGray*srcA + 255) >> 8);
	                    var dstGray = destination[destinationOffset + 2*index];
	                    var dstA = destination[destinationOffset + 2*index + 1];
	                    var preDstGray = (byte) ((dstGray*dstA + 255) >> 8);

	                    var invDstA = (byte) (255 - dstA);
	                    var invSrcA = (byte) (255 - srcA);

	                    dstGray = (byte) ((Math.Max(preSrcGray*dstA, preDstGray*srcA) + preSrcGray*invDstA + preDstGray*invSrcA + 255) >> 8);

	                    // The result alpha is stored next to the gray byte, so later calls on the
	                    // same buffer blend against the accumulated coverage.
	                    dstA = (byte) (srcA + dstA - ((srcA*dstA + 255) >> 8));
	                    destination[destinationOffset + 2*index] = dstGray;
	                    destination[destinationOffset + 2*index + 1] = dstA;
	                }
	            }
	        }
	    }
	}
}

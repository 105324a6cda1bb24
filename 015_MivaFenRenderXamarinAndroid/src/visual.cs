/*
 * Blends rows of pixels in place. A caller gives a blend object a destination row and offset, a
 * pixel count, either a source row or one packed color, and a per-pixel coverage mask; each pixel
 * with a nonzero mask byte is combined with the source and written back. The base class's row
 * routines throw NotSupportedException, except one RebuildConfig overload that returns without
 * doing anything, so callers must use a subclass that overrides the overload for their layout. One
 * subclass applies a color dodge formula; the other applies a difference formula to the
 * four-channel layouts only. The blend objects hold no fields, so calls share no state.
 * PageFactory stands apart, pairing a string and a DirectorySerializer with a PdfBlendMode that
 * starts as Normal.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// internal usage
    /// </summary>
    internal class PageFactory
    {
        /// <summary>
        /// internal
        /// </summary>
        internal string keywordsInstance;

        /// <summary>
        /// internal
        /// </summary>
        internal DirectorySerializer valuesID;

        /// <summary>
        /// internal
        /// </summary>
        internal PdfBlendMode userDataHandle;

        /// <summary>
        /// internal
        /// </summary>
        internal PageFactory()
        {
            // Only the blend mode is given a value here; the string and serializer fields keep the
            // C# default of null until something else assigns them.
            this.userDataHandle = PdfBlendMode.Normal;
        }

        /// <summary>
        /// internal
        /// </summary>
        /// <param name="source"></param>
        internal PageFactory(PageFactory source)
        {
            // Builds a new DirectorySerializer from the source's one instead of sharing the same
            // reference. A null source throws NullReferenceException on this read.
            // keywordsInstance is not assigned, so the copy starts with it null.
            this.valuesID = new DirectorySerializer(source.valuesID);
            // PdfBlendMode is an enum and so a value type, so changing the mode on either object
            // later does not affect the other.
            this.userDataHandle = source.userDataHandle;
        }
    }

    /// <summary>
    /// Base for blend operations that combine a source with a destination pixel row under a coverage mask.
    /// </summary>
    internal class TeltanexTree
    {
        /// <summary>
        /// internal
        /// </summary>
        public TeltanexTree()
        {
        }

        /// <summary>
        /// Blends packed 32-bit source pixels into packed 32-bit destination pixels.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="src"></param>
        /// <param name="srcOffset"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void AllocateProcess(int[] dest, int destOffset, int length, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Packed layout: alpha in bits 24 to 31, then channels 0, 1 and 2 in the lower three
            // bytes. Every subclass shown overrides this overload, but a bare base instance throws
            // on any call.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Blends a single packed 32-bit color into packed 32-bit destination pixels.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="color"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void AllocateProcess(int[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // Same packed destination layout as the row overload, with the source replaced by one
            // packed color applied across the whole run.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Blends 4-byte source pixels into 4-byte destination pixels.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="src"></param>
        /// <param name="srcOffset"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void AllocateProcess(byte[] dest, int destOffset, int length, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Byte layout is four bytes per pixel, channels 0, 1 and 2 first and alpha last, so
            // pixel i starts at offset + 4 * i in both src and dest.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Blends a single packed 32-bit color into 4-byte destination pixels.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="color"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void AllocateProcess(byte[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // The color argument uses the packed int layout even though the destination is
            // byte-addressed, so overrides must unpack it before writing bytes.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Blends 2-byte gray and alpha source pixels into 1-byte gray destination pixels.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="src"></param>
        /// <param name="srcOffset"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void ListDevice(byte[] dest, int destOffset, int length, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Source pixels take two bytes each (gray, then alpha) while the destination takes one
            // byte per pixel, so the two offsets advance at different strides. Only the dodge
            // subclass overrides this.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Blends a single gray and alpha color into 1-byte gray destination pixels.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="color"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void ListDevice(byte[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // For this overload the color carries alpha in bits 8 to 15 and gray in bits 0 to 7.
            // Callers on the difference subclass reach this throwing body.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// internal
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="src"></param>
        /// <param name="srcOffset"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void LoadCommand(byte[] dest, int destOffset, int length, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Neither subclass in this file overrides LoadCommand, so calling it on either one
            // throws.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// internal
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="color"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void LoadCommand(byte[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // Like the row overload above, this throws on both subclasses in this file because
            // neither overrides it.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Blends 4-byte source pixels into opaque 3-byte destination pixels.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="src"></param>
        /// <param name="srcOffset"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void RebuildConfig(byte[] dest, int destOffset, int length, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // The destination has three bytes per pixel and no alpha byte, while the source still
            // has four, so src and dest offsets advance at strides 4 and 3.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Blends a single packed 32-bit color into opaque 3-byte destination pixels.
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destOffset"></param>
        /// <param name="length"></param>
        /// <param name="color"></param>
        /// <param name="mask"></param>
        /// <param name="maskOffset"></param>
        internal virtual void RebuildConfig(byte[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
        }
    }

    /// <summary>
    /// Color dodge blending of a source into a destination under a coverage mask.
    /// </summary>
    internal class OptionsEventArgs : TeltanexTree
    {
        /// <summary>
        /// internal
        /// </summary>
        public OptionsEventArgs()
        {
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void AllocateProcess(int[] dest, int destOffset, int length, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Channel values and alphas are kept as bytes between steps; every product below is
            // done in int so it cannot wrap.
            byte destAlpha, dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            // A length of zero or less runs no iterations and leaves dest unchanged. Otherwise
            // mask needs maskOffset + length entries, and src and dest need their offset + length
            // entries, or the indexer throws IndexOutOfRangeException.
            for (int i = 0; i < length; ++i)
            {
                // A zero mask byte leaves the destination pixel exactly as it was; nothing is read
                // from src for it.
                if (mask[maskOffset + i] != 0)
                {
                    // The mask with 0xff is needed because >> on int is arithmetic: a pixel with
                    // alpha of 128 or more is a negative int, and without the mask its sign bits
                    // would fill the byte.
                    srcAlpha = (byte)((src[srcOffset + i] >> 24) & 0xff);
                    src0 = (byte)((src[srcOffset + i] >> 16) & 0xff);
                    src1 = (byte)((src[srcOffset + i] >> 8) & 0xff);
                    src2 = (byte)((src[srcOffset + i]) & 0xff);

                    // A partial mask scales only the source alpha, not the color channels.
                    // Example: alpha 200 under mask 128 gives (200 * 128 + 255) >> 8 = 25855 >> 8
                    // = 100. A full mask of 255 skips the multiply and keeps alpha as it is.
                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    // This only triggers when the source alpha was already 0: for any alpha and
                    // mask of at least 1, alpha * mask + 255 is at least 256, so the scaled result
                    // is at least 1.
                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // Destination unpacking mirrors the source, with the same sign-masking reason.
                    destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
                    dest0 = (byte)((dest[destOffset + i] >> 16) & 0xff);
                    dest1 = (byte)((dest[destOffset + i] >> 8) & 0xff);
                    dest2 = (byte)((dest[destOffset + i]) & 0xff);

                    // Inverse alphas weight each side's color by how much the other side leaves
                    // uncovered; with an opaque destination invDestAlpha is 0 and the source-only
                    // term drops out.
                    byte invDestAlpha = (byte)(255 - destAlpha);
                    byte invSrcAlpha = (byte)(255 - srcAlpha);
                    // Each product is at most 255 * 255 = 65025, which fits easily in int; the
                    // comparison below is done on these 16-bit-scale values rather than on bytes.
                    int dest0SrcAlpha = dest0 * srcAlpha;
                    int dest1SrcAlpha = dest1 * srcAlpha;
                    int dest2SrcAlpha = dest2 * srcAlpha;
                    int src0DestAlpha = src0 * destAlpha;
                    int src1DestAlpha = src1 * destAlpha;
                    int src2DestAlpha = src2 * destAlpha;
                    int alphaProduct = srcAlpha * destAlpha;

                    // Dodge on premultiplied channels. If src*Da + dest*Sa reaches Sa*Da, the
                    // channel saturates: src 200, dest 100, both alphas 255 gives 76500 >= 65025,
                    // so (65025 + 0 + 0 + 255) >> 8 = 255. Otherwise the destination term is
                    // divided by the headroom left by the source: src 128, dest 64 gives 32768 /
                    // 255 = 128, 255 - 128 = 127, 16320 / 127 = 128, plus (0 + 0 + 255) >> 8 = 0,
                    // so 128. Since + binds tighter than >>, the whole sum is shifted in the first
                    // branch.
                    dest0 = (byte)(src0DestAlpha + dest0SrcAlpha >= alphaProduct ? alphaProduct + src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8 : (dest0SrcAlpha / (255 - ((src0 << 8) / srcAlpha))) + (src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8));
                    // Same formula as channel 0; the three channel lines must stay in step if the
                    // formula changes.
                    dest1 = (byte)(src1DestAlpha + dest1SrcAlpha >= alphaProduct ? alphaProduct + src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8 : (dest1SrcAlpha / (255 - ((src1 << 8) / srcAlpha))) + (src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8));
                    dest2 = (byte)(src2DestAlpha + dest2SrcAlpha >= alphaProduct ? alphaProduct + src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8 : (dest2SrcAlpha / (255 - ((src2 << 8) / srcAlpha))) + (src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8));
                    // Alpha union Sa + Da - Sa*Da/255. Example: 128 and 128 give 128 + 128 -
                    // ((16384 + 255) >> 8) = 256 - 64 = 192. This runs after the channels because
                    // they still need the old destAlpha.
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 0xff >> 8));

                    // Shifting a byte of 128 or more into bit 24 yields a negative int. The bit
                    // pattern is still the packed layout that the unpacking above reads back.
                    dest[destOffset + i] = (destAlpha << 24) + (dest0 << 16) + (dest1 << 8) + dest2;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void AllocateProcess(int[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // Same steps as the row overload, but every pixel draws from one packed color.
            byte destAlpha, dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The color is unpacked again inside the loop because the mask step overwrites
                    // srcAlpha. Reading it once outside would carry one pixel's scaled alpha into
                    // the next.
                    srcAlpha = (byte)((color >> 24) & 0xff);
                    src0 = (byte)((color >> 16) & 0xff);
                    src1 = (byte)((color >> 8) & 0xff);
                    src2 = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        // Only alpha is scaled by partial coverage, as in the row overload; the
                        // color channels pass through unscaled.
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    // A color with alpha 0 makes every pixel skip here, so the call leaves the row
                    // unchanged.
                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
                    dest0 = (byte)((dest[destOffset + i] >> 16) & 0xff);
                    dest1 = (byte)((dest[destOffset + i] >> 8) & 0xff);
                    dest2 = (byte)((dest[destOffset + i]) & 0xff);

                    byte invDestAlpha = (byte)(255 - destAlpha);
                    byte invSrcAlpha = (byte)(255 - srcAlpha);
                    int dest0SrcAlpha = dest0 * srcAlpha;
                    int dest1SrcAlpha = dest1 * srcAlpha;
                    int dest2SrcAlpha = dest2 * srcAlpha;
                    int src0DestAlpha = src0 * destAlpha;
                    int src1DestAlpha = src1 * destAlpha;
                    int src2DestAlpha = src2 * destAlpha;
                    int alphaProduct = srcAlpha * destAlpha;

                    // Identical dodge formula to the packed-row overload; see the worked numbers
                    // there.
                    dest0 = (byte)(src0DestAlpha + dest0SrcAlpha >= alphaProduct ? alphaProduct + src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8 : (dest0SrcAlpha / (255 - ((src0 << 8) / srcAlpha))) + (src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8));
                    dest1 = (byte)(src1DestAlpha + dest1SrcAlpha >= alphaProduct ? alphaProduct + src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8 : (dest1SrcAlpha / (255 - ((src1 << 8) / srcAlpha))) + (src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8));
                    dest2 = (byte)(src2DestAlpha + dest2SrcAlpha >= alphaProduct ? alphaProduct + src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8 : (dest2SrcAlpha / (255 - ((src2 << 8) / srcAlpha))) + (src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8));
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 0xff >> 8));

                    // Repacked in the same alpha-high order the destination was read in.
                    dest[destOffset + i] = (destAlpha << 24) + (dest0 << 16) + (dest1 << 8) + dest2;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void AllocateProcess(byte[] dest, int destOffset, int length, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Byte-array variant: same arithmetic as the packed overloads, but channels come from
            // separate bytes, so no shifting or sign masking is needed.
            byte destAlpha, dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha sits in the fourth byte here, unlike the packed int where it is the
                    // top byte. Mixing the two layouts would blend alpha as a color.
                    src0 = src[srcOffset + 4 * i];
                    src1 = src[srcOffset + 4 * i + 1];
                    src2 = src[srcOffset + 4 * i + 2];
                    srcAlpha = src[srcOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        // Example: source alpha 255 under mask 64 gives (16320 + 255) >> 8 = 64.
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // The destination uses the same four-byte order as the source.
                    dest0 = dest[destOffset + 4 * i];
                    dest1 = dest[destOffset + 4 * i + 1];
                    dest2 = dest[destOffset + 4 * i + 2];
                    destAlpha = dest[destOffset + 4 * i + 3];

                    byte invDestAlpha = (byte)(255 - destAlpha);
                    byte invSrcAlpha = (byte)(255 - srcAlpha);
                    int dest0SrcAlpha = dest0 * srcAlpha;
                    int dest1SrcAlpha = dest1 * srcAlpha;
                    int dest2SrcAlpha = dest2 * srcAlpha;
                    int src0DestAlpha = src0 * destAlpha;
                    int src1DestAlpha = src1 * destAlpha;
                    int src2DestAlpha = src2 * destAlpha;
                    int alphaProduct = srcAlpha * destAlpha;

                    // Same dodge formula on byte channels; channel 0 is simply the first byte of
                    // each pixel.
                    dest0 = (byte)(src0DestAlpha + dest0SrcAlpha >= alphaProduct ? alphaProduct + src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8 : (dest0SrcAlpha / (255 - ((src0 << 8) / srcAlpha))) + (src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8));
                    dest1 = (byte)(src1DestAlpha + dest1SrcAlpha >= alphaProduct ? alphaProduct + src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8 : (dest1SrcAlpha / (255 - ((src1 << 8) / srcAlpha))) + (src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8));
                    dest2 = (byte)(src2DestAlpha + dest2SrcAlpha >= alphaProduct ? alphaProduct + src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8 : (dest2SrcAlpha / (255 - ((src2 << 8) / srcAlpha))) + (src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8));
                    // Alpha union as in the packed overloads, computed after the channels that
                    // still need the old destAlpha.
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 0xff >> 8));

                    // All four bytes are written back even when only colors changed, keeping
                    // channels and alpha in step.
                    dest[destOffset + 4 * i] = dest0;
                    dest[destOffset + 4 * i + 1] = dest1;
                    dest[destOffset + 4 * i + 2] = dest2;
                    dest[destOffset + 4 * i + 3] = destAlpha;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void AllocateProcess(byte[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // Byte destination, packed color source: unpacking uses the int layout, while writing
            // uses the byte layout.
            byte destAlpha, dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Bits 16 to 23 of color go to byte 0 of each pixel, bits 8 to 15 to byte 1,
                    // bits 0 to 7 to byte 2, and the top byte to byte 3.
                    srcAlpha = (byte)((color >> 24) & 0xff);
                    src0 = (byte)((color >> 16) & 0xff);
                    src1 = (byte)((color >> 8) & 0xff);
                    src2 = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        // Recomputed per pixel from the freshly unpacked alpha, so each mask value
                        // scales the original color alpha.
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // Destination bytes at stride 4, alpha fourth.
                    dest0 = dest[destOffset + 4 * i];
                    dest1 = dest[destOffset + 4 * i + 1];
                    dest2 = dest[destOffset + 4 * i + 2];
                    destAlpha = dest[destOffset + 4 * i + 3];

                    byte invDestAlpha = (byte)(255 - destAlpha);
                    byte invSrcAlpha = (byte)(255 - srcAlpha);
                    int dest0SrcAlpha = dest0 * srcAlpha;
                    int dest1SrcAlpha = dest1 * srcAlpha;
                    int dest2SrcAlpha = dest2 * srcAlpha;
                    int src0DestAlpha = src0 * destAlpha;
                    int src1DestAlpha = src1 * destAlpha;
                    int src2DestAlpha = src2 * destAlpha;
                    int alphaProduct = srcAlpha * destAlpha;

                    // Same dodge formula as the other overloads of this class.
                    dest0 = (byte)(src0DestAlpha + dest0SrcAlpha >= alphaProduct ? alphaProduct + src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8 : (dest0SrcAlpha / (255 - ((src0 << 8) / srcAlpha))) + (src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8));
                    dest1 = (byte)(src1DestAlpha + dest1SrcAlpha >= alphaProduct ? alphaProduct + src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8 : (dest1SrcAlpha / (255 - ((src1 << 8) / srcAlpha))) + (src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8));
                    dest2 = (byte)(src2DestAlpha + dest2SrcAlpha >= alphaProduct ? alphaProduct + src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8 : (dest2SrcAlpha / (255 - ((src2 << 8) / srcAlpha))) + (src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8));
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 0xff >> 8));

                    // Written back in the order they were read: channels, then alpha.
                    dest[destOffset + 4 * i] = dest0;
                    dest[destOffset + 4 * i + 1] = dest1;
                    dest[destOffset + 4 * i + 2] = dest2;
                    dest[destOffset + 4 * i + 3] = destAlpha;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void RebuildConfig(byte[] dest, int destOffset, int length, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Set once before the loop because the three-byte destination has no alpha byte and is
            // treated as fully opaque. This makes invDestAlpha 0 and alphaProduct equal to
            // srcAlpha * 255.
            byte destAlpha = 255;
            byte dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The source still has four bytes per pixel with alpha last; only the
                    // destination drops alpha.
                    src0 = src[srcOffset + 4 * i];
                    src1 = src[srcOffset + 4 * i + 1];
                    src2 = src[srcOffset + 4 * i + 2];
                    srcAlpha = src[srcOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        // Partial coverage scales only the source alpha, as in the four-channel
                        // dodge overloads.
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // Destination stride is 3, so pixel i starts at destOffset + 3 * i while the
                    // source uses 4 * i.
                    dest0 = dest[destOffset + 3 * i];
                    dest1 = dest[destOffset + 3 * i + 1];
                    dest2 = dest[destOffset + 3 * i + 2];

                    byte invDestAlpha = (byte)(255 - destAlpha);
                    byte invSrcAlpha = (byte)(255 - srcAlpha);
                    int dest0SrcAlpha = dest0 * srcAlpha;
                    int dest1SrcAlpha = dest1 * srcAlpha;
                    int dest2SrcAlpha = dest2 * srcAlpha;
                    int src0DestAlpha = src0 * destAlpha;
                    int src1DestAlpha = src1 * destAlpha;
                    int src2DestAlpha = src2 * destAlpha;
                    int alphaProduct = srcAlpha * destAlpha;

                    // With Da = 255 the src * invDestAlpha term is always 0. Example: Sa 128, src
                    // 100, dest 50 gives 25500 + 6400 < 32640, so the second branch runs: 25600 /
                    // 128 = 200, 6400 / 55 = 116, and (50 * 127 + 255) >> 8 = 25, for 141.
                    dest0 = (byte)(src0DestAlpha + dest0SrcAlpha >= alphaProduct ? alphaProduct + src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8 : (dest0SrcAlpha / (255 - ((src0 << 8) / srcAlpha))) + (src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8));
                    dest1 = (byte)(src1DestAlpha + dest1SrcAlpha >= alphaProduct ? alphaProduct + src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8 : (dest1SrcAlpha / (255 - ((src1 << 8) / srcAlpha))) + (src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8));
                    dest2 = (byte)(src2DestAlpha + dest2SrcAlpha >= alphaProduct ? alphaProduct + src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8 : (dest2SrcAlpha / (255 - ((src2 << 8) / srcAlpha))) + (src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8));

                    // No alpha is computed or stored; the destination stays implicitly opaque.
                    dest[destOffset + 3 * i] = dest0;
                    dest[destOffset + 3 * i + 1] = dest1;
                    dest[destOffset + 3 * i + 2] = dest2;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void RebuildConfig(byte[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // Same fixed opaque destination alpha as the row overload, with one packed color as
            // the source.
            byte destAlpha = 255;
            byte dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Re-read each pixel because the mask step overwrites srcAlpha.
                    srcAlpha = (byte)((color >> 24) & 0xff);
                    src0 = (byte)((color >> 16) & 0xff);
                    src1 = (byte)((color >> 8) & 0xff);
                    src2 = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // Three-byte destination read at stride 3.
                    dest0 = dest[destOffset + 3 * i];
                    dest1 = dest[destOffset + 3 * i + 1];
                    dest2 = dest[destOffset + 3 * i + 2];

                    byte invDestAlpha = (byte)(255 - destAlpha);
                    byte invSrcAlpha = (byte)(255 - srcAlpha);
                    int dest0SrcAlpha = dest0 * srcAlpha;
                    int dest1SrcAlpha = dest1 * srcAlpha;
                    int dest2SrcAlpha = dest2 * srcAlpha;
                    int src0DestAlpha = src0 * destAlpha;
                    int src1DestAlpha = src1 * destAlpha;
                    int src2DestAlpha = src2 * destAlpha;
                    int alphaProduct = srcAlpha * destAlpha;

                    // Same opaque-destination dodge as the row overload; see its worked example.
                    dest0 = (byte)(src0DestAlpha + dest0SrcAlpha >= alphaProduct ? alphaProduct + src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8 : (dest0SrcAlpha / (255 - ((src0 << 8) / srcAlpha))) + (src0 * invDestAlpha + dest0 * invSrcAlpha + 0xff >> 8));
                    dest1 = (byte)(src1DestAlpha + dest1SrcAlpha >= alphaProduct ? alphaProduct + src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8 : (dest1SrcAlpha / (255 - ((src1 << 8) / srcAlpha))) + (src1 * invDestAlpha + dest1 * invSrcAlpha + 0xff >> 8));
                    dest2 = (byte)(src2DestAlpha + dest2SrcAlpha >= alphaProduct ? alphaProduct + src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8 : (dest2SrcAlpha / (255 - ((src2 << 8) / srcAlpha))) + (src2 * invDestAlpha + dest2 * invSrcAlpha + 0xff >> 8));

                    // Only the three color bytes are stored back.
                    dest[destOffset + 3 * i] = dest0;
                    dest[destOffset + 3 * i + 1] = dest1;
                    dest[destOffset + 3 * i + 2] = dest2;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void ListDevice(byte[] dest, int destOffset, int length, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // The gray destination is one byte per pixel with no alpha, so it is treated as opaque
            // at 255.
            byte destAlpha = 255;
            byte destGray, srcAlpha, srcGray;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Source pixels are two bytes each, gray first, then alpha.
                    srcGray = src[srcOffset + 2 * i];
                    srcAlpha = src[srcOffset + 2 * i + 1];

                    if (mask[maskOffset + i] < 255)
                    {
                        // Partial coverage scales the source alpha the same way as the color
                        // overloads.
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // The destination is read at stride 1, unlike the source's stride 2.
                    destGray = dest[destOffset + i];

                    byte invDestAlpha = (byte)(255 - destAlpha);
                    byte invSrcAlpha = (byte)(255 - srcAlpha);
                    // Single-channel version of the products used in the color overloads.
                    int destSrcAlpha = destGray * srcAlpha;
                    int srcDestAlpha = srcGray * destAlpha;
                    int alphaProduct = srcAlpha * destAlpha;

                    // Same dodge formula on one channel. Example: gray 128 over gray 64 with both
                    // alphas 255 gives 128, as in the packed example.
                    destGray = (byte)(srcDestAlpha + destSrcAlpha >= alphaProduct ? alphaProduct + srcGray * invDestAlpha + destGray * invSrcAlpha + 0xff >> 8 : (destSrcAlpha / (255 - ((srcGray << 8) / srcAlpha))) + (srcGray * invDestAlpha + destGray * invSrcAlpha + 0xff >> 8));

                    // Only the gray byte is stored; there is no destination alpha.
                    dest[destOffset + i] = destGray;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void ListDevice(byte[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // Opaque gray destination, as in the row overload.
            byte destAlpha = 255;
            byte destGray, srcAlpha, srcGray;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Alpha comes from bits 8 to 15 and gray from bits 0 to 7; the upper 16 bits
                    // of color are not read.
                    srcAlpha = (byte)((color >> 8) & 0xff);
                    srcGray = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        // The alpha taken from color is scaled per pixel, which is why it is
                        // re-extracted each iteration.
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // The destination is one gray byte per pixel.
                    destGray = dest[destOffset + i];

                    byte invDestAlpha = (byte)(255 - destAlpha);
                    byte invSrcAlpha = (byte)(255 - srcAlpha);
                    int destSrcAlpha = destGray * srcAlpha;
                    int srcDestAlpha = srcGray * destAlpha;
                    int alphaProduct = srcAlpha * destAlpha;

                    // Same single-channel dodge formula as the gray row overload.
                    destGray = (byte)(srcDestAlpha + destSrcAlpha >= alphaProduct ? alphaProduct + srcGray * invDestAlpha + destGray * invSrcAlpha + 0xff >> 8 : (destSrcAlpha / (255 - ((srcGray << 8) / srcAlpha))) + (srcGray * invDestAlpha + destGray * invSrcAlpha + 0xff >> 8));

                    // Writes only the gray byte.
                    dest[destOffset + i] = destGray;
                }
            }
        }
    }

    /// <summary>
    /// Difference blending of a source into a destination under a coverage mask.
    /// </summary>
    internal class BitmapContext : TeltanexTree
    {
        /// <summary>
        /// internal
        /// </summary>
        public BitmapContext()
        {
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void AllocateProcess(int[] dest, int destOffset, int length, int[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Difference blend for packed int pixels; the unpacking and alpha steps match the
            // dodge class, while the channel formula differs.
            byte destAlpha, dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The 0xff mask removes sign bits that the arithmetic shift brings in for
                    // pixels with alpha of 128 or more.
                    srcAlpha = (byte)((src[srcOffset + i] >> 24) & 0xff);
                    src0 = (byte)((src[srcOffset + i] >> 16) & 0xff);
                    src1 = (byte)((src[srcOffset + i] >> 8) & 0xff);
                    src2 = (byte)((src[srcOffset + i]) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        // Unlike the dodge class, a partial mask scales the color channels as well
                        // as alpha, treating them as premultiplied. Example: channel 200 under
                        // mask 128 gives (25600 + 255) >> 8 = 100.
                        src0 = (byte)((src0 * mask[maskOffset + i] + 0xff) >> 8);
                        src1 = (byte)((src1 * mask[maskOffset + i] + 0xff) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 0xff) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    // Only reached when the original source alpha is 0; nonzero alpha and mask
                    // always give at least 1.
                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
                    dest0 = (byte)((dest[destOffset + i] >> 16) & 0xff);
                    dest1 = (byte)((dest[destOffset + i] >> 8) & 0xff);
                    dest2 = (byte)((dest[destOffset + i]) & 0xff);

                    // S + D - 2*min(S*Da, D*Sa)/255. Example: src 200, dest 100, both alphas 255
                    // gives min(51000, 25500) = 25500, then (51000 + 255) >> 8 = 200, so 200 + 100
                    // - 200 = 100, the absolute difference.
                    dest0 = (byte)(src0 + dest0 - (2 * Math.Min(src0 * destAlpha, dest0 * srcAlpha) + 0xff >> 8));
                    dest1 = (byte)(src1 + dest1 - (2 * Math.Min(src1 * destAlpha, dest1 * srcAlpha) + 0xff >> 8));
                    dest2 = (byte)(src2 + dest2 - (2 * Math.Min(src2 * destAlpha, dest2 * srcAlpha) + 0xff >> 8));
                    // Alpha union, computed last because the channel lines need the old destAlpha.
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 0xff >> 8));

                    // A shifted alpha of 128 or more makes the int negative, which is still the
                    // packed bit pattern.
                    dest[destOffset + i] = (destAlpha << 24) + (dest0 << 16) + (dest1 << 8) + dest2;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void AllocateProcess(int[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // One packed color blended over every pixel with nonzero coverage.
            byte destAlpha, dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Unpacked inside the loop because the mask step overwrites all four source
                    // values per pixel.
                    srcAlpha = (byte)((color >> 24) & 0xff);
                    src0 = (byte)((color >> 16) & 0xff);
                    src1 = (byte)((color >> 8) & 0xff);
                    src2 = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        // All four components are scaled, so a half-covered pixel contributes
                        // about half of both color and alpha.
                        src0 = (byte)((src0 * mask[maskOffset + i] + 0xff) >> 8);
                        src1 = (byte)((src1 * mask[maskOffset + i] + 0xff) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 0xff) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // Destination unpacking with sign masking, as in the row overload.
                    destAlpha = (byte)((dest[destOffset + i] >> 24) & 0xff);
                    dest0 = (byte)((dest[destOffset + i] >> 16) & 0xff);
                    dest1 = (byte)((dest[destOffset + i] >> 8) & 0xff);
                    dest2 = (byte)((dest[destOffset + i]) & 0xff);

                    // Same difference formula. Example: src 100 (after a 128 mask on 200) with Sa
                    // 128 over dest 60 with Da 255 gives min(25500, 7680) = 7680, (15360 + 255) >>
                    // 8 = 60, so 100 + 60 - 60 = 100.
                    dest0 = (byte)(src0 + dest0 - (2 * Math.Min(src0 * destAlpha, dest0 * srcAlpha) + 0xff >> 8));
                    dest1 = (byte)(src1 + dest1 - (2 * Math.Min(src1 * destAlpha, dest1 * srcAlpha) + 0xff >> 8));
                    dest2 = (byte)(src2 + dest2 - (2 * Math.Min(src2 * destAlpha, dest2 * srcAlpha) + 0xff >> 8));
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 0xff >> 8));

                    // Repacked in alpha-high order.
                    dest[destOffset + i] = (destAlpha << 24) + (dest0 << 16) + (dest1 << 8) + dest2;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void AllocateProcess(byte[] dest, int destOffset, int length, byte[] src, int srcOffset, byte[] mask, int maskOffset)
        {
            // Byte layout with four bytes per pixel and alpha last, so there is no shifting or
            // masking.
            byte destAlpha, dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // Source channels 0 to 2 come first and alpha is the fourth byte.
                    src0 = src[srcOffset + 4 * i];
                    src1 = src[srcOffset + 4 * i + 1];
                    src2 = src[srcOffset + 4 * i + 2];
                    srcAlpha = src[srcOffset + 4 * i + 3];

                    if (mask[maskOffset + i] < 255)
                    {
                        // All four source components are scaled by partial coverage, as in the
                        // packed overloads of this class.
                        src0 = (byte)((src0 * mask[maskOffset + i] + 0xff) >> 8);
                        src1 = (byte)((src1 * mask[maskOffset + i] + 0xff) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 0xff) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // The destination uses the same four-byte order.
                    dest0 = dest[destOffset + 4 * i];
                    dest1 = dest[destOffset + 4 * i + 1];
                    dest2 = dest[destOffset + 4 * i + 2];
                    destAlpha = dest[destOffset + 4 * i + 3];

                    // Same difference formula as the packed overloads; see the worked numbers
                    // there.
                    dest0 = (byte)(src0 + dest0 - (2 * Math.Min(src0 * destAlpha, dest0 * srcAlpha) + 0xff >> 8));
                    dest1 = (byte)(src1 + dest1 - (2 * Math.Min(src1 * destAlpha, dest1 * srcAlpha) + 0xff >> 8));
                    dest2 = (byte)(src2 + dest2 - (2 * Math.Min(src2 * destAlpha, dest2 * srcAlpha) + 0xff >> 8));
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 0xff >> 8));

                    // Written back in read order, alpha fourth.
                    dest[destOffset + 4 * i] = dest0;
                    dest[destOffset + 4 * i + 1] = dest1;
                    dest[destOffset + 4 * i + 2] = dest2;
                    dest[destOffset + 4 * i + 3] = destAlpha;
                }
            }
        }

        /// <summary>
        /// internal
        /// </summary>
        internal override void AllocateProcess(byte[] dest, int destOffset, int length, int color, byte[] mask, int maskOffset)
        {
            // Packed color blended into four-byte destination pixels.
            byte destAlpha, dest0, dest1, dest2, srcAlpha, src0, src1, src2;
            for (int i = 0; i < length; ++i)
            {
                if (mask[maskOffset + i] != 0)
                {
                    // The top byte of color becomes source alpha and the lower three bytes become
                    // channels 0 to 2, matching byte positions 0 to 2 of each destination pixel.
                    srcAlpha = (byte)((color >> 24) & 0xff);
                    src0 = (byte)((color >> 16) & 0xff);
                    src1 = (byte)((color >> 8) & 0xff);
                    src2 = (byte)((color) & 0xff);

                    if (mask[maskOffset + i] < 255)
                    {
                        // Scaling here runs on the freshly unpacked color, so one pixel's coverage
                        // never carries over to the next.
                        src0 = (byte)((src0 * mask[maskOffset + i] + 0xff) >> 8);
                        src1 = (byte)((src1 * mask[maskOffset + i] + 0xff) >> 8);
                        src2 = (byte)((src2 * mask[maskOffset + i] + 0xff) >> 8);
                        srcAlpha = (byte)((srcAlpha * mask[maskOffset + i] + 0xff) >> 8);
                    }

                    if (srcAlpha == 0)
                    {
                        continue;
                    }

                    // Destination bytes at stride 4, alpha last.
                    dest0 = dest[destOffset + 4 * i];
                    dest1 = dest[destOffset + 4 * i + 1];
                    dest2 = dest[destOffset + 4 * i + 2];
                    destAlpha = dest[destOffset + 4 * i + 3];

                    // Difference formula, unchanged from the other overloads of this class.
                    dest0 = (byte)(src0 + dest0 - (2 * Math.Min(src0 * destAlpha, dest0 * srcAlpha) + 0xff >> 8));
                    dest1 = (byte)(src1 + dest1 - (2 * Math.Min(src1 * destAlpha, dest1 * srcAlpha) + 0xff >> 8));
                    dest2 = (byte)(src2 + dest2 - (2 * Math.Min(src2 * destAlpha, dest2 * srcAlpha) + 0xff >> 8));
                    destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 0xff >> 8));

                    // Stores channels and alpha back in place.
                    dest[destOffset + 4 * i] = dest0;
                    dest[destOffset + 4 * i + 1] = dest1;
                    dest[destOffset + 4 * i + 2] = dest2;
                    dest[destOffset + 4 * i + 3] = destAlpha;
                }
            }
        }
    }
}

using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Keeps a table of decoded streams keyed by slot index, which DeployAction fills from a COS
    /// dictionary. The glyph and name lookups overridden here return fixed results: null from
    /// CleanControl and -1 from AttachTeltanex. PublishDialog folds one marker code to 0.
    /// </summary>
    class AssemblyProvider : MenuStack
    {
        /// <summary>
        /// Maps a slot index to its decoded stream. A slot whose dictionary entry was absent or was
        /// not a stream has no key, and ReplaceBuilder reports it as null.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, PdfStream> outputSet;

        /// <summary>
        /// The matrix exposed through ViewView starts as a fresh PdfMatrix; the setter stores the
        /// reference it is given, so the getter returns that same object.
        /// </summary>
        private PdfMatrix lastFilter;
        /// <summary>
        /// Four doubles exposed through CheckPartition, starting as 0, 0, 1, 1. The setter keeps
        /// the caller's array itself, so later writes to that array show through the getter.
        /// </summary>
        private double[] windowHandle;
        /// <summary>
        /// A one-element array handed out by DisconnectSolution; its single slot stays null unless
        /// a caller writes into it.
        /// </summary>
        private OtfEncodingRecordTable[] currentCaption;

        /// <summary>
        /// Creates fresh per-instance state, so no two instances share the stream table, the matrix
        /// or the four-element bounds array.
        /// </summary>
        internal AssemblyProvider()
        {
            // Assigns propStoreCollection, which is not declared in this class, from
            // ProjectOptions.filterPosition before the instance's own fields are created.
            propStoreCollection = ProjectOptions.filterPosition;

            lastFilter = new PdfMatrix();
            windowHandle = new double[] { 0d, 0d, 1d, 1d };
            outputSet = new System.Collections.Generic.Dictionary<int, PdfStream>();
            currentCaption = new OtfEncodingRecordTable[1];
        }

        internal PdfMatrix ViewView
        {
            get { return lastFilter; }
            set { lastFilter = value; }
        }

        internal double[] CheckPartition
        {
            get { return windowHandle; }
            set { windowHandle = value; }
        }

        /// <summary>
        /// Returns the same array instance on each call, so a caller that writes into its slot
        /// changes what later callers read.
        /// </summary>
        internal override OtfEncodingRecordTable[] DisconnectSolution
        {
            get { return currentCaption; }
        }

        /// <summary>
        /// Looks up the stream stored for a slot. It returns null both for a slot that was never
        /// filled and for any slot before DeployAction has run; for example, if only slot 2 was
        /// stored, ReplaceBuilder(2) returns that stream and ReplaceBuilder(0) returns null.
        /// </summary>
        internal PdfStream ReplaceBuilder(int firstName)
        {
            PdfStream a = null;

            // The ContainsKey test guards the Dictionary indexer, which throws
            // KeyNotFoundException for a missing key instead of yielding null.
            if (outputSet.ContainsKey(firstName))
            {
                a = outputSet[firstName];
            }

            return a;
        }

        /// <summary>
        /// Folds the code X_ENC (0xF000) to 0 and returns any other code unchanged; for example,
        /// 0xF000 gives 0 and 0xF001 gives 0xF001.
        /// </summary>
        internal override int PublishDialog(int firstName)
        {
            if (firstName == X_ENC)
                firstName = 0x0;
            return firstName;
        }

        /// <summary>
        /// Returns no glyph for any code and size, so callers of this provider must handle a null
        /// GlyphDefinition.
        /// </summary>
        protected override GlyphDefinition CleanControl(int firstName, double querySet)
        {
            return null;
        }
        /// <summary>
        /// Returns -1 for every argument, including null or empty names.
        /// </summary>
        internal override int AttachTeltanex(string firstName)
        {
            return -1;
        }

        /// <summary>
        /// For each non-null entry of filterList, looks up the value stored in firstName under the
        /// key formed by the result of BitmapSettings.RebuildWindow(FunctionsKey) followed by that
        /// entry. When the value is a PdfCosStream, its decoded stream goes into outputSet at the
        /// entry's index. A repeat call overwrites matching slots but removes none, so a slot
        /// absent from a later dictionary keeps its earlier stream.
        /// </summary>
        internal void DeployAction(PdfCosDictionary firstName)
        {
            for (int a = 0; a < filterList.Length; a++)
            {
                if (filterList[a] != null)
                {
                    // The as-cast yields null for a value that is not a PdfCosStream, so such
                    // entries are skipped instead of raising an InvalidCastException.
                    PdfCosStream b = firstName[BitmapSettings.RebuildWindow(FunctionsKey) + filterList[a]] as PdfCosStream;

                    if (b != null)
                    {
                        // The key is the position in filterList, not the entry's text, so
                        // ReplaceBuilder must be called with that same index.
                        outputSet[a] = b.DecodedStream;
                    }
                }
            }
        }

        /// <summary>
        /// The one code that PublishDialog maps to 0.
        /// </summary>
        private const int X_ENC = 0xF000;
        /// <summary>
        /// The argument passed to BitmapSettings.RebuildWindow to form the key prefix used in
        /// DeployAction.
        /// </summary>
        private const int FunctionsKey = 0x3BCC;
    }

    /// <summary>
    /// Difference blend on premultiplied channels. Each colour channel becomes source plus
    /// destination minus twice the smaller of source·destination-alpha and
    /// destination·source-alpha, divided by 255. Alpha becomes the source-over union. The four
    /// overloads cover packed ARGB or RGBA byte destinations, fed by a per-pixel source span or a
    /// single colour.
    /// </summary>
    class CommandManager : ConnectionToken
    {
        public CommandManager()
            : base()
        {
        }

        /// <summary>
        /// Blends addressDisposed packed ARGB pixels from captionToken starting at filterPosition
        /// into firstName starting at querySet, with one coverage byte per pixel read from
        /// managerPosition starting at nextSession. Each array must hold its offset plus
        /// addressDisposed entries, or the loop throws IndexOutOfRangeException part way through,
        /// after some pixels are already written. A count of 0 or less changes nothing.
        /// </summary>
        internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
        {
            // The unchecked block makes the (byte) casts below truncate instead of throwing when
            // an intermediate leaves 0..255, for instance when a colour channel is larger than its
            // own alpha.
            unchecked
            {
                // The constant 255 serves three roles: the byte mask when unpacking, the
                // full-coverage test and the rounding term in the coverage scaling.
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    // A mask byte of 0 means no coverage, so the destination pixel is neither read
                    // nor written.
                    if (managerPosition[nextSession + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // The packed layout is alpha in bits 24-31, red in 16-23, green in 8-15
                        // and blue in 0-7.
                        a = (byte)((captionToken[filterPosition + sequenceKeyword] >> 24) & index_);
                        r2 = (byte)((captionToken[filterPosition + sequenceKeyword] >> 16) & index_);
                        g2 = (byte)((captionToken[filterPosition + sequenceKeyword] >> 8) & index_);
                        b2 = (byte)(captionToken[filterPosition + sequenceKeyword] & index_);

                        // Full coverage (255) skips the scaling. Below 255, each channel and the
                        // alpha are multiplied by the mask, 255 is added and the sum is shifted
                        // right by 8. For example, 200 at mask 128 gives (25600 + 255) >> 8 = 100.
                        // Scaling colour and alpha by the same factor keeps them premultiplied.
                        if (managerPosition[nextSession + sequenceKeyword] < index_)
                        {
                            r2 = (byte)((r2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            a = (byte)((a * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                        }

                        // A source whose alpha is 0 after scaling contributes nothing, so the
                        // destination is left as it was.
                        if (a != 0x0)
                        {
                            alpha2 = (byte)((firstName[querySet + sequenceKeyword] >> 24) & index_);
                            r1 = (byte)((firstName[querySet + sequenceKeyword] >> 16) & index_);
                            g1 = (byte)((firstName[querySet + sequenceKeyword] >> 8) & index_);
                            b1 = (byte)(firstName[querySet + sequenceKeyword] & index_);

                            // A worked case with both alphas at 255, source 200 and destination
                            // 100: the smaller product is 100·255 = 25500, and (2·25500 + 255) >>
                            // 8 = 200. The result 200 + 100 − 200 = 100 is the absolute difference
                            // of the two channels.
                            r1 = (byte)((int)(r2) + r1 - ((2 * System.Math.Min(r2 * alpha2, r1 * a) + 255) >> 8));
                            g1 = (byte)((int)(g2) + g1 - ((2 * System.Math.Min(g2 * alpha2, g1 * a) + 255) >> 8));
                            b1 = (byte)((int)(b2) + b1 - ((2 * System.Math.Min(b2 * alpha2, b1 * a) + 255) >> 8));
                            // The source-over alpha union is a + alpha2 − a·alpha2/255. With both
                            // alphas at 128 it gives 128 + 128 − ((16384 + 255) >> 8) = 256 − 64 =
                            // 192.
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            // Repacks the pixel as ARGB. An alpha of 128 or more makes the stored
                            // int negative, and only its bit pattern matters.
                            firstName[querySet + sequenceKeyword] = (alpha2 << 24) + (r1 << 16) + (g1 << 8) + b1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same difference blend, but one packed ARGB colour (captionToken) is used for every pixel
        /// and the mask is filterPosition, indexed from managerPosition. Arrays must hold their
        /// offset plus addressDisposed entries.
        /// </summary>
        internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (filterPosition[managerPosition + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // The colour is unpacked again for each covered pixel because the mask
                        // scaling below overwrites these locals. Unpacking it once before the loop
                        // would compound the scaling from pixel to pixel.
                        a = (byte)((captionToken >> 24) & index_);
                        r2 = (byte)((captionToken >> 16) & index_);
                        g2 = (byte)((captionToken >> 8) & index_);
                        b2 = (byte)(captionToken & index_);

                        if (filterPosition[managerPosition + sequenceKeyword] < index_)
                        {
                            r2 = (byte)((r2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            a = (byte)((a * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            alpha2 = (byte)((firstName[querySet + sequenceKeyword] >> 24) & index_);
                            r1 = (byte)((firstName[querySet + sequenceKeyword] >> 16) & index_);
                            g1 = (byte)((firstName[querySet + sequenceKeyword] >> 8) & index_);
                            b1 = (byte)(firstName[querySet + sequenceKeyword] & index_);

                            // This is the same cross-weighted formula as the span overload:
                            // destination alpha2 weights the source channel and source alpha a
                            // weights the destination channel before the smaller product is taken.
                            r1 = (byte)((int)(r2) + r1 - ((2 * System.Math.Min(r2 * alpha2, r1 * a) + 255) >> 8));
                            g1 = (byte)((int)(g2) + g1 - ((2 * System.Math.Min(g2 * alpha2, g1 * a) + 255) >> 8));
                            b1 = (byte)((int)(b2) + b1 - ((2 * System.Math.Min(b2 * alpha2, b1 * a) + 255) >> 8));
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + sequenceKeyword] = (alpha2 << 24) + (r1 << 16) + (g1 << 8) + b1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Byte-span variant with pixels stored as 4 bytes in R, G, B, A order, so pixel i starts
        /// at offset + 4·i in both source and destination. The mask still advances one byte per
        /// pixel. The source and destination arrays need their offset plus 4·addressDisposed bytes.
        /// </summary>
        internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (managerPosition[nextSession + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // Alpha is the fourth byte in this layout, unlike the packed-int
                        // overloads, where it is the top byte.
                        r2 = captionToken[filterPosition + 4 * sequenceKeyword];
                        g2 = captionToken[filterPosition + 4 * sequenceKeyword + 1];
                        b2 = captionToken[filterPosition + 4 * sequenceKeyword + 2];
                        a = captionToken[filterPosition + 4 * sequenceKeyword + 3];

                        if (managerPosition[nextSession + sequenceKeyword] < index_)
                        {
                            r2 = (byte)((r2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            a = (byte)((a * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            r1 = firstName[querySet + 4 * sequenceKeyword];
                            g1 = firstName[querySet + 4 * sequenceKeyword + 1];
                            b1 = firstName[querySet + 4 * sequenceKeyword + 2];
                            alpha2 = firstName[querySet + 4 * sequenceKeyword + 3];

                            // Adding 255 before the shift right by 8 approximates a division by
                            // 255. Here 2·25500 + 255 gives 200, where a bare 51000 >> 8 would
                            // give 199.
                            r1 = (byte)((int)(r2) + r1 - ((2 * System.Math.Min(r2 * alpha2, r1 * a) + 255) >> 8));
                            g1 = (byte)((int)(g2) + g1 - ((2 * System.Math.Min(g2 * alpha2, g1 * a) + 255) >> 8));
                            b1 = (byte)((int)(b2) + b1 - ((2 * System.Math.Min(b2 * alpha2, b1 * a) + 255) >> 8));
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            // Writes R, G, B and the merged alpha back at the same four offsets
                            // they were read from.
                            firstName[querySet + 4 * sequenceKeyword] = r1;
                            firstName[querySet + 4 * sequenceKeyword + 1] = g1;
                            firstName[querySet + 4 * sequenceKeyword + 2] = b1;
                            firstName[querySet + 4 * sequenceKeyword + 3] = alpha2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blends one packed ARGB colour into an RGBA byte span. The colour keeps alpha in its top
        /// byte while the span stores alpha last, so the colour is unpacked by shifts and the
        /// destination by byte offsets. The mask is filterPosition, indexed from managerPosition.
        /// </summary>
        internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (filterPosition[managerPosition + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // Unpacked per covered pixel for the same reason as in the packed-int
                        // single-colour overload: the coverage scaling rewrites these locals.
                        a = (byte)((captionToken >> 24) & index_);
                        r2 = (byte)((captionToken >> 16) & index_);
                        g2 = (byte)((captionToken >> 8) & index_);
                        b2 = (byte)(captionToken & index_);

                        if (filterPosition[managerPosition + sequenceKeyword] < index_)
                        {
                            r2 = (byte)((r2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            a = (byte)((a * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            r1 = firstName[querySet + 4 * sequenceKeyword];
                            g1 = firstName[querySet + 4 * sequenceKeyword + 1];
                            b1 = firstName[querySet + 4 * sequenceKeyword + 2];
                            alpha2 = firstName[querySet + 4 * sequenceKeyword + 3];

                            r1 = (byte)((int)(r2) + r1 - ((2 * System.Math.Min(r2 * alpha2, r1 * a) + 255) >> 8));
                            g1 = (byte)((int)(g2) + g1 - ((2 * System.Math.Min(g2 * alpha2, g1 * a) + 255) >> 8));
                            b1 = (byte)((int)(b2) + b1 - ((2 * System.Math.Min(b2 * alpha2, b1 * a) + 255) >> 8));
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + 4 * sequenceKeyword] = r1;
                            firstName[querySet + 4 * sequenceKeyword + 1] = g1;
                            firstName[querySet + 4 * sequenceKeyword + 2] = b1;
                            firstName[querySet + 4 * sequenceKeyword + 3] = alpha2;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Exclusion blend on premultiplied channels. Each channel becomes (s·Da + d·Sa − 2·s·d +
    /// s·(255 − Da) + d·(255 − Sa)) / 255, and alpha merges by source-over union. The four
    /// overloads match CommandManager's in layout, indexing and skipping rules.
    /// </summary>
    class DeploymentDictionary : ConnectionToken
    {
        public DeploymentDictionary()
            : base()
        {
        }

        /// <summary>
        /// Packed ARGB source span into a packed ARGB destination under a per-pixel mask. The
        /// counts, offsets and array-length requirements are the same as in the other span
        /// overloads.
        /// </summary>
        internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (managerPosition[nextSession + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        a = (byte)((captionToken[filterPosition + sequenceKeyword] >> 24) & index_);
                        r2 = (byte)((captionToken[filterPosition + sequenceKeyword] >> 16) & index_);
                        g2 = (byte)((captionToken[filterPosition + sequenceKeyword] >> 8) & index_);
                        b2 = (byte)(captionToken[filterPosition + sequenceKeyword] & index_);

                        if (managerPosition[nextSession + sequenceKeyword] < index_)
                        {
                            r2 = (byte)((r2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            a = (byte)((a * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            alpha2 = (byte)((firstName[querySet + sequenceKeyword] >> 24) & index_);
                            r1 = (byte)((firstName[querySet + sequenceKeyword] >> 16) & index_);
                            g1 = (byte)((firstName[querySet + sequenceKeyword] >> 8) & index_);
                            b1 = (byte)(firstName[querySet + sequenceKeyword] & index_);

                            // invAlpha2 and invA hold 255 minus each alpha, the share of one layer
                            // not covered by the other. These shares let uncovered source or
                            // destination colour pass through into the result.
                            byte invAlpha2 = (byte)(index_ - alpha2);
                            byte invA = (byte)(index_ - a);

                            // A worked case with both alphas at 255 (both inverses 0), source 200
                            // and destination 100: 51000 + 25500 − 40000 = 36500, and (36500 +
                            // 255) >> 8 = 143. That is close to 200 + 100 − 2·200·100/255 ≈ 143.1.
                            r1 = (byte)((r2 * alpha2 + r1 * a - 2 * r2 * r1 + r2 * invAlpha2 + r1 * invA + 255) >> 8);
                            g1 = (byte)((g2 * alpha2 + g1 * a - 2 * g2 * g1 + g2 * invAlpha2 + g1 * invA + 255) >> 8);
                            b1 = (byte)((b2 * alpha2 + b1 * a - 2 * b2 * b1 + b2 * invAlpha2 + b1 * invA + 255) >> 8);
                            // Computed after the channels because the channel formulas need the
                            // destination's original alpha2.
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + sequenceKeyword] = (alpha2 << 24) + (r1 << 16) + (g1 << 8) + b1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour variant. On a fully transparent destination pixel (alpha2 0,
        /// channels 0), each channel sum reduces to r2·255 + 255, so a channel of 200 comes out as
        /// 51255 &gt;&gt; 8 = 200. Alpha becomes a + 0 − 0 = a, so the scaled colour is copied.
        /// </summary>
        internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (filterPosition[managerPosition + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        a = (byte)((captionToken >> 24) & index_);
                        r2 = (byte)((captionToken >> 16) & index_);
                        g2 = (byte)((captionToken >> 8) & index_);
                        b2 = (byte)(captionToken & index_);

                        if (filterPosition[managerPosition + sequenceKeyword] < index_)
                        {
                            r2 = (byte)((r2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            a = (byte)((a * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            alpha2 = (byte)((firstName[querySet + sequenceKeyword] >> 24) & index_);
                            r1 = (byte)((firstName[querySet + sequenceKeyword] >> 16) & index_);
                            g1 = (byte)((firstName[querySet + sequenceKeyword] >> 8) & index_);
                            b1 = (byte)(firstName[querySet + sequenceKeyword] & index_);

                            byte invAlpha2 = (byte)(index_ - alpha2);
                            byte invA = (byte)(index_ - a);

                            // When no channel exceeds its own alpha, s·Da ≥ s·d and d·Sa ≥ d·s, so
                            // the numerator cannot go negative before the shift.
                            r1 = (byte)((r2 * alpha2 + r1 * a - 2 * r2 * r1 + r2 * invAlpha2 + r1 * invA + 255) >> 8);
                            g1 = (byte)((g2 * alpha2 + g1 * a - 2 * g2 * g1 + g2 * invAlpha2 + g1 * invA + 255) >> 8);
                            b1 = (byte)((b2 * alpha2 + b1 * a - 2 * b2 * b1 + b2 * invAlpha2 + b1 * invA + 255) >> 8);
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + sequenceKeyword] = (alpha2 << 24) + (r1 << 16) + (g1 << 8) + b1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte-span variant: 4 bytes per pixel in source and destination, one mask byte per
        /// pixel. Each array needs its offset plus the matching multiple of addressDisposed.
        /// </summary>
        internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (managerPosition[nextSession + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // Red, green and blue come first and alpha last, matching the order of the
                        // write-back below.
                        r2 = captionToken[filterPosition + 4 * sequenceKeyword];
                        g2 = captionToken[filterPosition + 4 * sequenceKeyword + 1];
                        b2 = captionToken[filterPosition + 4 * sequenceKeyword + 2];
                        a = captionToken[filterPosition + 4 * sequenceKeyword + 3];

                        if (managerPosition[nextSession + sequenceKeyword] < index_)
                        {
                            r2 = (byte)((r2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            a = (byte)((a * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            r1 = firstName[querySet + 4 * sequenceKeyword];
                            g1 = firstName[querySet + 4 * sequenceKeyword + 1];
                            b1 = firstName[querySet + 4 * sequenceKeyword + 2];
                            alpha2 = firstName[querySet + 4 * sequenceKeyword + 3];

                            byte invAlpha2 = (byte)(index_ - alpha2);
                            byte invA = (byte)(index_ - a);

                            r1 = (byte)((r2 * alpha2 + r1 * a - 2 * r2 * r1 + r2 * invAlpha2 + r1 * invA + 255) >> 8);
                            g1 = (byte)((g2 * alpha2 + g1 * a - 2 * g2 * g1 + g2 * invAlpha2 + g1 * invA + 255) >> 8);
                            b1 = (byte)((b2 * alpha2 + b1 * a - 2 * b2 * b1 + b2 * invAlpha2 + b1 * invA + 255) >> 8);
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + 4 * sequenceKeyword] = r1;
                            firstName[querySet + 4 * sequenceKeyword + 1] = g1;
                            firstName[querySet + 4 * sequenceKeyword + 2] = b1;
                            firstName[querySet + 4 * sequenceKeyword + 3] = alpha2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour blended into an RGBA byte span, with the mask read from
        /// filterPosition starting at managerPosition.
        /// </summary>
        internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (filterPosition[managerPosition + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // The packed colour's alpha sits in the top byte, while the destination's
                        // alpha is read from byte 3 of each quad.
                        a = (byte)((captionToken >> 24) & index_);
                        r2 = (byte)((captionToken >> 16) & index_);
                        g2 = (byte)((captionToken >> 8) & index_);
                        b2 = (byte)(captionToken & index_);

                        if (filterPosition[managerPosition + sequenceKeyword] < index_)
                        {
                            r2 = (byte)((r2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            a = (byte)((a * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            r1 = firstName[querySet + 4 * sequenceKeyword];
                            g1 = firstName[querySet + 4 * sequenceKeyword + 1];
                            b1 = firstName[querySet + 4 * sequenceKeyword + 2];
                            alpha2 = firstName[querySet + 4 * sequenceKeyword + 3];

                            byte invAlpha2 = (byte)(index_ - alpha2);
                            byte invA = (byte)(index_ - a);

                            r1 = (byte)((r2 * alpha2 + r1 * a - 2 * r2 * r1 + r2 * invAlpha2 + r1 * invA + 255) >> 8);
                            g1 = (byte)((g2 * alpha2 + g1 * a - 2 * g2 * g1 + g2 * invAlpha2 + g1 * invA + 255) >> 8);
                            b1 = (byte)((b2 * alpha2 + b1 * a - 2 * b2 * b1 + b2 * invAlpha2 + b1 * invA + 255) >> 8);
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + 4 * sequenceKeyword] = r1;
                            firstName[querySet + 4 * sequenceKeyword + 1] = g1;
                            firstName[querySet + 4 * sequenceKeyword + 2] = b1;
                            firstName[querySet + 4 * sequenceKeyword + 3] = alpha2;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hard-light blend: the branch depends on whether twice the source component is below the
    /// source alpha. Here coverage scales the source colour components as well as the source
    /// alpha.
    /// </summary>
    class PathService : ConnectionToken
    {
        public PathService()
            : base()
        {
        }

        /// <summary>
        /// Packed ARGB source span into a packed ARGB destination under a per-pixel mask. The index
        /// and length requirements are those of the other span overloads.
        /// </summary>
        internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (managerPosition[nextSession + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // Unpacked from the top byte down: alpha, red, green, blue.
                        a = (byte)((captionToken[filterPosition + sequenceKeyword] >> 24) & index_);
                        r2 = (byte)((captionToken[filterPosition + sequenceKeyword] >> 16) & index_);
                        g2 = (byte)((captionToken[filterPosition + sequenceKeyword] >> 8) & index_);
                        b2 = (byte)(captionToken[filterPosition + sequenceKeyword] & index_);

                        // Every component takes the coverage, as in the difference and exclusion
                        // classes.
                        if (managerPosition[nextSession + sequenceKeyword] < index_)
                        {
                            a = (byte)((a * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            r2 = (byte)((r2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            alpha2 = (byte)((firstName[querySet + sequenceKeyword] >> 24) & index_);
                            r1 = (byte)((firstName[querySet + sequenceKeyword] >> 16) & index_);
                            g1 = (byte)((firstName[querySet + sequenceKeyword] >> 8) & index_);
                            b1 = (byte)(firstName[querySet + sequenceKeyword] & index_);

                            byte invAlpha2 = (byte)(index_ - alpha2);
                            byte invA = (byte)(index_ - a);
                            // z = Sa·Da is the full-overlap term of the second, screen-like
                            // branch.
                            int z = a * alpha2;

                            // A worked case with both alphas at 255 (inverses 0). Source 50 over
                            // destination 100 takes the first branch, because 100 < 255, and gives
                            // (2·50·100) >> 8 = 39. Source 200 takes the second branch: 65025 −
                            // 2·155·55 = 47975, and (47975 + 255) >> 8 = 188.
                            r1 = (byte)(((2 * r2 < a ? (2 * r2 * r1 + r2 * invAlpha2 + r1 * invA) : (z - 2 * (alpha2 - r1) * (a - r2) + r2 * invAlpha2 + r1 * invA + 255))) >> 8);
                            g1 = (byte)(((2 * g2 < a ? (2 * g2 * g1 + g2 * invAlpha2 + g1 * invA) : (z - 2 * (alpha2 - g1) * (a - g2) + g2 * invAlpha2 + g1 * invA + 255))) >> 8);
                            b1 = (byte)(((2 * b2 < a ? (2 * b2 * b1 + b2 * invAlpha2 + b1 * invA) : (z - 2 * (alpha2 - b1) * (a - b2) + b2 * invAlpha2 + b1 * invA + 255))) >> 8);
                            // The union of the two alphas, computed last so the channel formulas
                            // above still see the destination's original alpha2.
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + sequenceKeyword] = (alpha2 << 24) + (r1 << 16) + (g1 << 8) + b1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single packed ARGB colour, packed ARGB destination; colour and alpha are scaled by the
        /// mask.
        /// </summary>
        internal override void CleanForm(int[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (filterPosition[managerPosition + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // The single colour is unpacked for each covered pixel because the mask
                        // scaling a few lines down overwrites a, r2, g2 and b2.
                        a = (byte)((captionToken >> 24) & index_);
                        r2 = (byte)((captionToken >> 16) & index_);
                        g2 = (byte)((captionToken >> 8) & index_);
                        b2 = (byte)(captionToken & index_);

                        if (filterPosition[managerPosition + sequenceKeyword] < index_)
                        {
                            a = (byte)((a * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            r2 = (byte)((r2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            alpha2 = (byte)((firstName[querySet + sequenceKeyword] >> 24) & index_);
                            r1 = (byte)((firstName[querySet + sequenceKeyword] >> 16) & index_);
                            g1 = (byte)((firstName[querySet + sequenceKeyword] >> 8) & index_);
                            b1 = (byte)(firstName[querySet + sequenceKeyword] & index_);

                            byte invAlpha2 = (byte)(index_ - alpha2);
                            byte invA = (byte)(index_ - a);
                            // z is recomputed for each pixel, since both the scaled source alpha
                            // and the destination alpha vary.
                            int z = a * alpha2;

                            r1 = (byte)(((2 * r2 < a ? (2 * r2 * r1 + r2 * invAlpha2 + r1 * invA) : (z - 2 * (alpha2 - r1) * (a - r2) + r2 * invAlpha2 + r1 * invA + 255))) >> 8);
                            g1 = (byte)(((2 * g2 < a ? (2 * g2 * g1 + g2 * invAlpha2 + g1 * invA) : (z - 2 * (alpha2 - g1) * (a - g2) + g2 * invAlpha2 + g1 * invA + 255))) >> 8);
                            b1 = (byte)(((2 * b2 < a ? (2 * b2 * b1 + b2 * invAlpha2 + b1 * invA) : (z - 2 * (alpha2 - b1) * (a - b2) + b2 * invAlpha2 + b1 * invA + 255))) >> 8);
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + sequenceKeyword] = (alpha2 << 24) + (r1 << 16) + (g1 << 8) + b1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RGBA byte-span hard light: pixel i sits at offset + 4·i in both source and destination,
        /// and its mask byte at nextSession + i.
        /// </summary>
        internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (managerPosition[nextSession + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // Byte order is R, G, B, A, so alpha comes from offset + 3 in each quad.
                        r2 = captionToken[filterPosition + 4 * sequenceKeyword];
                        g2 = captionToken[filterPosition + 4 * sequenceKeyword + 1];
                        b2 = captionToken[filterPosition + 4 * sequenceKeyword + 2];
                        a = captionToken[filterPosition + 4 * sequenceKeyword + 3];

                        if (managerPosition[nextSession + sequenceKeyword] < index_)
                        {
                            a = (byte)((a * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            r2 = (byte)((r2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * managerPosition[nextSession + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            r1 = firstName[querySet + 4 * sequenceKeyword];
                            g1 = firstName[querySet + 4 * sequenceKeyword + 1];
                            b1 = firstName[querySet + 4 * sequenceKeyword + 2];
                            alpha2 = firstName[querySet + 4 * sequenceKeyword + 3];

                            byte invAlpha2 = (byte)(index_ - alpha2);
                            byte invA = (byte)(index_ - a);
                            int z = a * alpha2;

                            r1 = (byte)(((2 * r2 < a ? (2 * r2 * r1 + r2 * invAlpha2 + r1 * invA) : (z - 2 * (alpha2 - r1) * (a - r2) + r2 * invAlpha2 + r1 * invA + 255))) >> 8);
                            g1 = (byte)(((2 * g2 < a ? (2 * g2 * g1 + g2 * invAlpha2 + g1 * invA) : (z - 2 * (alpha2 - g1) * (a - g2) + g2 * invAlpha2 + g1 * invA + 255))) >> 8);
                            b1 = (byte)(((2 * b2 < a ? (2 * b2 * b1 + b2 * invAlpha2 + b1 * invA) : (z - 2 * (alpha2 - b1) * (a - b2) + b2 * invAlpha2 + b1 * invA + 255))) >> 8);
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + 4 * sequenceKeyword] = r1;
                            firstName[querySet + 4 * sequenceKeyword + 1] = g1;
                            firstName[querySet + 4 * sequenceKeyword + 2] = b1;
                            firstName[querySet + 4 * sequenceKeyword + 3] = alpha2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour blended with hard light into an RGBA byte span, with the mask
        /// read from filterPosition starting at managerPosition.
        /// </summary>
        internal override void CleanForm(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
        {
            unchecked
            {
                const byte index_ = 255;

                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (filterPosition[managerPosition + sequenceKeyword] != 0)
                    {
                        byte a, alpha2, r1, g1, b1, r2, g2, b2;

                        // The packed colour keeps alpha in its top byte, while destination alpha
                        // is byte 3 of each quad.
                        a = (byte)((captionToken >> 24) & index_);
                        r2 = (byte)((captionToken >> 16) & index_);
                        g2 = (byte)((captionToken >> 8) & index_);
                        b2 = (byte)(captionToken & index_);

                        if (filterPosition[managerPosition + sequenceKeyword] < index_)
                        {
                            a = (byte)((a * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            r2 = (byte)((r2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            g2 = (byte)((g2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                            b2 = (byte)((b2 * filterPosition[managerPosition + sequenceKeyword] + index_) >> 8);
                        }

                        if (a != 0x0)
                        {
                            r1 = firstName[querySet + 4 * sequenceKeyword];
                            g1 = firstName[querySet + 4 * sequenceKeyword + 1];
                            b1 = firstName[querySet + 4 * sequenceKeyword + 2];
                            alpha2 = firstName[querySet + 4 * sequenceKeyword + 3];

                            byte invAlpha2 = (byte)(index_ - alpha2);
                            byte invA = (byte)(index_ - a);
                            int z = a * alpha2;

                            r1 = (byte)(((2 * r2 < a ? (2 * r2 * r1 + r2 * invAlpha2 + r1 * invA) : (z - 2 * (alpha2 - r1) * (a - r2) + r2 * invAlpha2 + r1 * invA + 255))) >> 8);
                            g1 = (byte)(((2 * g2 < a ? (2 * g2 * g1 + g2 * invAlpha2 + g1 * invA) : (z - 2 * (alpha2 - g1) * (a - g2) + g2 * invAlpha2 + g1 * invA + 255))) >> 8);
                            b1 = (byte)(((2 * b2 < a ? (2 * b2 * b1 + b2 * invAlpha2 + b1 * invA) : (z - 2 * (alpha2 - b1) * (a - b2) + b2 * invAlpha2 + b1 * invA + 255))) >> 8);
                            alpha2 = (byte)((int)(a) + alpha2 - ((a * alpha2 + 255) >> 8));

                            firstName[querySet + 4 * sequenceKeyword] = r1;
                            firstName[querySet + 4 * sequenceKeyword + 1] = g1;
                            firstName[querySet + 4 * sequenceKeyword + 2] = b1;
                            firstName[querySet + 4 * sequenceKeyword + 3] = alpha2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hard light onto an opaque RGB destination stored as 3 bytes per pixel (offset + 3·i)
        /// with no alpha byte. The source is still RGBA at 4 bytes per pixel, and the mask is one
        /// byte per pixel.
        /// </summary>
        internal override void DetachPackage(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
        {
            // Destination alpha is fixed at 255 for this layout; the same constant also serves as
            // the full-coverage test and the rounding term.
            const byte alpha2 = 255;
            unchecked
            {
                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (managerPosition[nextSession + sequenceKeyword] != 0)
                    {
                        byte a, r1, g1, b1, r2, g2, b2;

                        r2 = captionToken[filterPosition + 4 * sequenceKeyword];
                        g2 = captionToken[filterPosition + 4 * sequenceKeyword + 1];
                        b2 = captionToken[filterPosition + 4 * sequenceKeyword + 2];
                        a = captionToken[filterPosition + 4 * sequenceKeyword + 3];

                        if (managerPosition[nextSession + sequenceKeyword] < alpha2)
                        {
                            a = (byte)((a * managerPosition[nextSession + sequenceKeyword] + alpha2) >> 8);
                            r2 = (byte)((r2 * managerPosition[nextSession + sequenceKeyword] + alpha2) >> 8);
                            g2 = (byte)((g2 * managerPosition[nextSession + sequenceKeyword] + alpha2) >> 8);
                            b2 = (byte)((b2 * managerPosition[nextSession + sequenceKeyword] + alpha2) >> 8);
                        }

                        if (a != 0x0)
                        {
                            // The destination stride is 3, not 4, so the source and destination
                            // offsets diverge from pixel 1 onward.
                            r1 = firstName[querySet + 3 * sequenceKeyword];
                            g1 = firstName[querySet + 3 * sequenceKeyword + 1];
                            b1 = firstName[querySet + 3 * sequenceKeyword + 2];

                            // invAlpha2 is 255 − 255 = 0, so the source's uncovered-share term
                            // drops out. The destination share r1·invA still keeps destination
                            // colour where the source is partly transparent.
                            byte invAlpha2 = (byte)(alpha2 - alpha2);
                            byte invA = (byte)(alpha2 - a);
                            int z = a * alpha2;

                            // A worked case: source alpha 128 with channel 32 over destination
                            // 200. Since 64 < 128 the first branch applies, giving 2·32·200 + 0 +
                            // 200·127 = 38200, and 38200 >> 8 = 149.
                            r1 = (byte)(((2 * r2 < a ? (2 * r2 * r1 + r2 * invAlpha2 + r1 * invA) : (z - 2 * (alpha2 - r1) * (a - r2) + r2 * invAlpha2 + r1 * invA + 255))) >> 8);
                            g1 = (byte)(((2 * g2 < a ? (2 * g2 * g1 + g2 * invAlpha2 + g1 * invA) : (z - 2 * (alpha2 - g1) * (a - g2) + g2 * invAlpha2 + g1 * invA + 255))) >> 8);
                            b1 = (byte)(((2 * b2 < a ? (2 * b2 * b1 + b2 * invAlpha2 + b1 * invA) : (z - 2 * (alpha2 - b1) * (a - b2) + b2 * invAlpha2 + b1 * invA + 255))) >> 8);

                            // Only three bytes are written, because this destination has no alpha
                            // to merge.
                            firstName[querySet + 3 * sequenceKeyword] = r1;
                            firstName[querySet + 3 * sequenceKeyword + 1] = g1;
                            firstName[querySet + 3 * sequenceKeyword + 2] = b1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One packed ARGB colour blended with hard light into an opaque 3-byte RGB span, with the
        /// mask read from filterPosition starting at managerPosition.
        /// </summary>
        internal override void DetachPackage(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
        {
            const byte alpha2 = 255;
            unchecked
            {
                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (filterPosition[managerPosition + sequenceKeyword] != 0)
                    {
                        byte a, r1, g1, b1, r2, g2, b2;

                        // The constant 255 doubles as the byte mask here. The colour's top byte is
                        // the source alpha, and the channels are premultiplied values.
                        a = (byte)((captionToken >> 24) & alpha2);
                        r2 = (byte)((captionToken >> 16) & alpha2);
                        g2 = (byte)((captionToken >> 8) & alpha2);
                        b2 = (byte)(captionToken & alpha2);

                        if (filterPosition[managerPosition + sequenceKeyword] < alpha2)
                        {
                            a = (byte)((a * filterPosition[managerPosition + sequenceKeyword] + alpha2) >> 8);
                            r2 = (byte)((r2 * filterPosition[managerPosition + sequenceKeyword] + alpha2) >> 8);
                            g2 = (byte)((g2 * filterPosition[managerPosition + sequenceKeyword] + alpha2) >> 8);
                            b2 = (byte)((b2 * filterPosition[managerPosition + sequenceKeyword] + alpha2) >> 8);
                        }

                        if (a != 0x0)
                        {
                            r1 = firstName[querySet + 3 * sequenceKeyword];
                            g1 = firstName[querySet + 3 * sequenceKeyword + 1];
                            b1 = firstName[querySet + 3 * sequenceKeyword + 2];

                            // Again 0, because the destination is treated as fully opaque.
                            byte invAlpha2 = (byte)(alpha2 - alpha2);
                            byte invA = (byte)(alpha2 - a);
                            int z = a * alpha2;

                            r1 = (byte)(((2 * r2 < a ? (2 * r2 * r1 + r2 * invAlpha2 + r1 * invA) : (z - 2 * (alpha2 - r1) * (a - r2) + r2 * invAlpha2 + r1 * invA + 255))) >> 8);
                            g1 = (byte)(((2 * g2 < a ? (2 * g2 * g1 + g2 * invAlpha2 + g1 * invA) : (z - 2 * (alpha2 - g1) * (a - g2) + g2 * invAlpha2 + g1 * invA + 255))) >> 8);
                            b1 = (byte)(((2 * b2 < a ? (2 * b2 * b1 + b2 * invAlpha2 + b1 * invA) : (z - 2 * (alpha2 - b1) * (a - b2) + b2 * invAlpha2 + b1 * invA + 255))) >> 8);

                            firstName[querySet + 3 * sequenceKeyword] = r1;
                            firstName[querySet + 3 * sequenceKeyword + 1] = g1;
                            firstName[querySet + 3 * sequenceKeyword + 2] = b1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grey hard light. The source holds 2 bytes per pixel (value, then alpha, at offset +
        /// 2·i), and the destination holds 1 byte per pixel treated as opaque. The mask is one byte
        /// per pixel from nextSession.
        /// </summary>
        internal override void RebuildWindow(byte[] firstName, int querySet, int addressDisposed, byte[] captionToken, int filterPosition, byte[] managerPosition, int nextSession)
        {
            const byte alpha2 = 255;
            unchecked
            {
                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (managerPosition[nextSession + sequenceKeyword] != 0)
                    {
                        byte a, r1, r2;

                        // Only a value and an alpha are read; the other channels of the colour
                        // overloads have no counterpart in this layout.
                        r2 = captionToken[filterPosition + 2 * sequenceKeyword];
                        a = captionToken[filterPosition + 2 * sequenceKeyword + 1];

                        if (managerPosition[nextSession + sequenceKeyword] < alpha2)
                        {
                            a = (byte)((a * managerPosition[nextSession + sequenceKeyword] + alpha2) >> 8);
                            r2 = (byte)((r2 * managerPosition[nextSession + sequenceKeyword] + alpha2) >> 8);
                        }

                        if (a != 0x0)
                        {
                            // One destination byte per pixel, at querySet + i.
                            r1 = firstName[querySet + sequenceKeyword];

                            byte invAlpha2 = (byte)(alpha2 - alpha2);
                            byte invA = (byte)(alpha2 - a);
                            int z = a * alpha2;

                            // The same hard-light branches applied to a single channel, with
                            // destination alpha fixed at 255 so its inverse term is 0.
                            r1 = (byte)((2 * r2 < a ? (2 * r2 * r1 + r2 * invAlpha2 + r1 * invA) : (z - 2 * (alpha2 - r1) * (a - r2) + r2 * invAlpha2 + r1 * invA + 255)) >> 8);

                            firstName[querySet + sequenceKeyword] = r1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grey hard light with one packed colour. Only its low 16 bits are read: bits 8-15 as the
        /// source alpha and bits 0-7 as the grey value, with bits 16-31 ignored. The destination
        /// holds one byte per pixel, with the mask read from filterPosition starting at
        /// managerPosition.
        /// </summary>
        internal override void RebuildWindow(byte[] firstName, int querySet, int addressDisposed, int captionToken, byte[] filterPosition, int managerPosition)
        {
            const byte alpha2 = 255;
            unchecked
            {
                for (int sequenceKeyword = 0; sequenceKeyword < addressDisposed; sequenceKeyword++)
                {
                    if (filterPosition[managerPosition + sequenceKeyword] != 0)
                    {
                        byte a, r1, g2, b2;

                        // g2 holds the source alpha and b2 the grey value in this overload.
                        g2 = (byte)((captionToken >> 8) & alpha2);
                        b2 = (byte)(captionToken & alpha2);

                        // Both branches assign a. Below full coverage, a and b2 are scaled: a low
                        // word with alpha 255 and grey 64 at mask 128 gives a = 32895 >> 8 = 128
                        // and b2 = 8447 >> 8 = 32. At 255, a takes the raw byte and b2 is used
                        // unscaled.
                        if (filterPosition[managerPosition + sequenceKeyword] < alpha2)
                        {
                            a = (byte)((g2 * filterPosition[managerPosition + sequenceKeyword] + alpha2) >> 8);
                            b2 = (byte)((b2 * filterPosition[managerPosition + sequenceKeyword] + alpha2) >> 8);
                        }
                        else
                        {
                            a = g2;
                        }
                        
                        if (a != 0x0)
                        {
                            r1 = firstName[querySet + sequenceKeyword];

                            byte invAlpha2 = (byte)(alpha2 - alpha2);
                            byte invA = (byte)(alpha2 - a);
                            int z = a * alpha2;

                            // b2 plays the source channel and a the source alpha in the hard-light
                            // test and in both branches.
                            r1 = (byte)((2 * b2 < a ? (2 * b2 * r1 + b2 * invAlpha2 + r1 * invA) : (z - 2 * (alpha2 - r1) * (a - b2) + b2 * invAlpha2 + r1 * invA + 255)) >> 8);

                            // Only the single grey byte is written; there is no destination alpha
                            // in this layout.
                            firstName[querySet + sequenceKeyword] = r1;
                        }
                    }
                }
            }
        }
    }
}

/*
 * Reads font tables through a wrapped editor object and implements per-pixel compositing loops for
 * several buffer layouts. PackageConverter holds a ResourceEditor that ReduceActivator creates and
 * loads. Its other properties and methods forward to that editor, so ReduceActivator has to run
 * before them. CheckPage additionally turns the table tagged 0x43464620 into a new
 * BuilderCollection. ResourceScope only stores two longs and a long array. DialogHelper declares
 * the blending overloads as virtuals, and EmulatorService overrides most of them with loops that
 * scale source alpha by a per-pixel coverage byte, skip pixels left fully transparent, and blend
 * into the destination array in place.
 */
namespace SeldaZo
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.IO;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Graphics.Fonts;

    /// <summary>
    /// Adapter over one ResourceEditor kept in filterSet. When ReduceActivator loads, the inherited
    /// fields lockSet and variableList get values copied from that editor. The overrides pass
    /// straight through to it and add no logic of their own.
    /// </summary>
    internal class PackageConverter : PathLayout
    {
        /// <summary>
        /// Null until ReduceActivator runs. DeployVector, FormatQueue, CheckPage, CloseClient,
        /// AllocateToolbar and UnregisterEditor all dereference it, so calling them first throws
        /// NullReferenceException. UncheckAspect would hand null to LineResolver. Each
        /// ReduceActivator call replaces it with a new instance.
        /// </summary>
        private ResourceEditor filterSet;

        public PackageConverter ()
            : base ()
        {

        }

        /// <summary>
        /// Forwards to the current editor on every read, with nothing cached here, so a later
        /// ReduceActivator changes what this returns.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DeployVector
        {
            get
            {
                return this.filterSet.DeployVector;
            }
        }

        /// <summary>
        /// Does not touch filterSet. It returns the static AssemblySerializer.urlPosition, so it
        /// works before ReduceActivator and gives the same value for every PackageConverter at a
        /// given moment.
        /// </summary>
        internal AssemblySerializer LoadActivator
        {
            get
            {
                return AssemblySerializer.urlPosition;
            }
        }

        /// <summary>
        /// Both accessors forward to filterSet, so a value set here is stored by the editor, not by
        /// this class. After ReduceActivator swaps editors, the new editor's value is read.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable FormatQueue
        {
            get
            {
                return this.filterSet.FormatQueue;
            }

            set
            {
                this.filterSet.FormatQueue = value;
            }
        }

        /// <summary>
        /// Loads in three steps: create a fresh ResourceEditor, pass the string to that editor's
        /// own ReduceActivator, then copy two of its properties into inherited fields. It always
        /// returns true, and nothing produced by the inner call is examined here.
        /// </summary>
        internal bool ReduceActivator (string urlPosition)
        {
            // Any earlier editor is dropped at this point, so a second call moves all forwarding
            // and both copied fields to the newly loaded source.
            this.filterSet = new ResourceEditor ();
            this.filterSet.ReduceActivator (urlPosition);

            // These reads come after the inner ReduceActivator, so the inherited fields take the
            // editor's values as they stand once loading has run. This class does not refresh them
            // later.
            this.lockSet = this.filterSet.DisconnectCondition;
            this.variableList = this.filterSet.ClearFile;

            return true;
        }

        /// <summary>
        /// Returns null when the editor reports no table for the tag. Otherwise it returns a
        /// freshly built BuilderCollection, and nothing is cached, so each call parses the table
        /// bytes again.
        /// </summary>
        internal BuilderCollection CheckPage ()
        {
            BuilderCollection builderCollection = null;

            // "CFF " table tag
            MivaFen.Graphics.Fonts.Otf.OtfTable t = filterSet.RegisterDockingPane.GetFontTable (0x43464620);

            // A missing table is not an error here; the null result is the caller's signal that
            // the font has no such table.
            if (t != null)
            {
                builderCollection = new BuilderCollection ();
                // The collection reads the table through a MemoryStream over TableData. The true
                // flag is passed on as is.
                builderCollection.ReduceActivator (new System.IO.MemoryStream (t.TableData), true);
            }

            return builderCollection;
        }

        /// <summary>
        /// This override, AllocateToolbar and UnregisterEditor pass their argument to filterSet
        /// unchanged and return its result unchanged, with no checks of their own.
        /// </summary>
        internal override int CloseClient (string urlPosition)
        {
            return this.filterSet.CloseClient (urlPosition);
        }

        internal override int AllocateToolbar (int urlPosition)
        {
            return this.filterSet.AllocateToolbar (urlPosition);
        }

        /// <summary>
        /// Builds a new LineResolver over the current editor on every call and lets it produce the
        /// glyph definition. The fixed IncreaseActivator.DeleteDirectory value and the double and
        /// path arguments go through untouched.
        /// </summary>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition UncheckAspect (int urlPosition, double filterEnabled, MivaFen.Rendering.Core.ExtensibleGraphicPath rootReason)
        {
            LineResolver glyphWrapper = new LineResolver (this.filterSet);

            // An argument of 0 is passed on as -1; every other value, negative ones included, goes
            // through as given.
            if (urlPosition == 0)
            {
                urlPosition = -1;
            }

            return glyphWrapper.OrderActivity (urlPosition, IncreaseActivator.DeleteDirectory, filterEnabled, rootReason);
        }

        internal override int UnregisterEditor (int urlPosition)
        {
            return this.filterSet.UnregisterEditor (urlPosition);
        }
    }

    /// <summary>
    /// Mutable holder with no logic. Its two long values start at 0 and its array at null until
    /// set.
    /// </summary>
    internal class ResourceScope
    {
        private long urlPosition;

        private long filterEnabled;

        private long[] rootReason;

        public ResourceScope ()
        {
        }

        internal long OpenPackage
        {
            get
            {
                return this.urlPosition;
            }

            set
            {
                this.urlPosition = value;
            }
        }

        internal long ShowSymbol
        {
            get
            {
                return this.filterEnabled;
            }

            set
            {
                this.filterEnabled = value;
            }
        }

        /// <summary>
        /// The setter stores the reference it receives, so later changes the caller makes to that
        /// array are visible through the getter, and the reverse also holds.
        /// </summary>
        internal long[] CleanResource
        {
            get
            {
                return this.rootReason;
            }

            set
            {
                this.rootReason = value;
            }
        }

    }

    /// <summary>
    /// Base contract for the blending overloads. Each pair has one form that takes a per-pixel
    /// source array with its offset and one that takes a single packed int colour. All but one of
    /// these virtuals throw NotSupportedException, so only overloads a subclass overrides can be
    /// used.
    /// </summary>
    internal class DialogHelper
    {
        public DialogHelper ()
        {
        }

        internal virtual void ShowDatabase (int[] urlPosition, int filterEnabled, int rootReason, int[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            throw new System.NotSupportedException ();
        }

        internal virtual void ShowDatabase (int[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
            throw new System.NotSupportedException ();
        }

        internal virtual void ShowDatabase (byte[] urlPosition, int filterEnabled, int rootReason, byte[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            throw new System.NotSupportedException ();
        }

        internal virtual void ShowDatabase (byte[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
            throw new System.NotSupportedException ();
        }

        internal virtual void SearchPackage (byte[] urlPosition, int filterEnabled, int rootReason, byte[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            throw new System.NotSupportedException ();
        }

        internal virtual void SearchPackage (byte[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
            throw new System.NotSupportedException ();
        }

        /// <summary>
        /// EmulatorService does not override this pair, so both still throw NotSupportedException
        /// when called on that subclass.
        /// </summary>
        internal virtual void OrderActivity (byte[] urlPosition, int filterEnabled, int rootReason, byte[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            throw new System.NotSupportedException ();
        }

        internal virtual void OrderActivity (byte[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
            throw new System.NotSupportedException ();
        }

        internal virtual void OpenPackage (byte[] urlPosition, int filterEnabled, int rootReason, byte[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            throw new System.NotSupportedException ();
        }

        /// <summary>
        /// Unlike its siblings this overload has an empty body, so on a plain DialogHelper it
        /// returns without changing the destination instead of throwing.
        /// </summary>
        internal virtual void OpenPackage (byte[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
        }
    }

    /// <summary>
    /// Every override takes the destination array, a destination offset, a pixel count, the source
    /// (an array plus offset, or a packed int), then a coverage byte array plus offset. A coverage
    /// byte of 0 leaves that destination pixel untouched, and a coverage byte below 255 scales the
    /// source alpha before blending.
    /// </summary>
    internal class EmulatorService : DialogHelper
    {
        public EmulatorService ()
        {
        }

        /// <summary>
        /// Destination and source are int arrays holding one packed pixel per element, with the
        /// alpha in the top byte and the three colour bytes below it. Both offsets are element
        /// indices, and the coverage array holds one byte per pixel. Each array must reach its
        /// offset plus the count, or indexing throws IndexOutOfRangeException.
        /// </summary>
        internal override void ShowDatabase (int[] urlPosition, int filterEnabled, int rootReason, int[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            // unchecked makes the int-to-byte casts below keep the low eight bits of any
            // intermediate value instead of throwing, whatever the project's overflow-check
            // setting.
            unchecked
            {
                // ff000000
                byte width_byte_0 = 0;
                // 00ff0000
                byte width_byte_1 = 0;
                // 0000ff00
                byte width_byte_2 = 0;
                // 000000ff
                byte width_byte_3 = 0;

                // ff000000
                byte color_byte_0 = 0;
                // 00ff0000
                byte color_byte_1 = 0;
                // 0000ff00
                byte color_byte_2 = 0;
                // 000000ff
                byte color_byte_3 = 0;

                // rootReason is the number of pixels; zero or a negative count runs no iterations
                // and leaves the destination unchanged.
                for (int pixel = 0; pixel < rootReason; pixel++)
                {
                    if (captionEnabled[filterLength + pixel] != 0)
                    {
                        color_byte_0 = (byte)((versionID[keywordsInstance + pixel] >> 24) & 0xff);
                        color_byte_1 = (byte)((versionID[keywordsInstance + pixel] >> 16) & 0xff);
                        color_byte_2 = (byte)((versionID[keywordsInstance + pixel] >> 8) & 0xff);
                        color_byte_3 = (byte)(versionID[keywordsInstance + pixel] & 0xff);

                        // Coverage scaling computes (alpha * cover + 255) >> 8. For alpha 255 and
                        // cover 128 this is (32640 + 255) >> 8 = 128. Because a nonzero product
                        // plus 255 always reaches 256, a nonzero alpha never scales down to 0.
                        if (captionEnabled[filterLength + pixel] < 255)
                        {
                            color_byte_0 = (byte)(((color_byte_0 * captionEnabled[filterLength + pixel]) + 255) >> 8);
                        }

                        // This skip fires only when the source alpha byte itself is 0. It also
                        // guarantees a nonzero divisor for the division by the source alpha inside
                        // the channel formulas below.
                        if (color_byte_0 == 0)
                        {
                            continue;
                        }

                        // The destination is read only after the skip, so fully transparent source
                        // pixels leave it unread as well as unwritten.
                        width_byte_0 = (byte)((urlPosition[filterEnabled + pixel] >> 24) & 0xff);
                        width_byte_1 = (byte)((urlPosition[filterEnabled + pixel] >> 16) & 0xff);
                        width_byte_2 = (byte)((urlPosition[filterEnabled + pixel] >> 8) & 0xff);
                        width_byte_3 = (byte)(urlPosition[filterEnabled + pixel] & 0xff);

                        // These complements (255 minus alpha) weight each side's colour by how
                        // transparent the other side is.
                        byte shried_width_byte_0 = (byte)(0xff - width_byte_0);
                        byte shried_color_byte_0 = (byte)(0xff - color_byte_0);

                        // Each factor is at most 255, so every product stays at or below 65025 and
                        // the sums compared below fit easily in int.
                        int color_byte_1_mul_width_byte_0 = color_byte_1 * width_byte_0;
                        int color_byte_2_mul_width_byte_0 = color_byte_2 * width_byte_0;
                        int color_byte_3_mul_width_byte_0 = color_byte_3 * width_byte_0;

                        int width_byte_1_mul_color_byte_0 = width_byte_1 * color_byte_0;
                        int width_byte_2_mul_color_byte_0 = width_byte_2 * color_byte_0;
                        int width_byte_3_mul_color_byte_0 = width_byte_3 * color_byte_0;

                        int width_byte_0_mul_color_byte_0 = color_byte_0 * width_byte_0;

                        // Per channel, with S and D the source and destination bytes and Sa and Da
                        // the alphas: if D*Sa + S*Da >= Sa*Da, the result is (Sa*Da + S*(255-Da) +
                        // D*(255-Sa) + 255) >> 8, the whole sum shifted because + binds tighter
                        // than >>. Otherwise it is D*Sa / (255 - (S<<8)/Sa) plus the shifted
                        // complement terms. With Sa = Da = 255 and D = 100, S = 0 yields 100, S =
                        // 128 yields 25500/127 = 200, and S = 255 yields 255.
                        width_byte_1 = (byte)((width_byte_1_mul_color_byte_0 + color_byte_1_mul_width_byte_0) >= width_byte_0_mul_color_byte_0 ? width_byte_0_mul_color_byte_0 + (color_byte_1 * shried_width_byte_0) + (width_byte_1 * shried_color_byte_0) + 255 >> 8 : (width_byte_1_mul_color_byte_0 / (255 - ((color_byte_1 << 8) / color_byte_0))) + ((color_byte_1 * shried_width_byte_0) + (width_byte_1 * shried_color_byte_0) + 255 >> 8));
                        width_byte_2 = (byte)((width_byte_2_mul_color_byte_0 + color_byte_2_mul_width_byte_0) >= width_byte_0_mul_color_byte_0 ? width_byte_0_mul_color_byte_0 + (color_byte_2 * shried_width_byte_0) + (width_byte_2 * shried_color_byte_0) + 255 >> 8 : (width_byte_2_mul_color_byte_0 / (255 - ((color_byte_2 << 8) / color_byte_0))) + ((color_byte_2 * shried_width_byte_0) + (width_byte_2 * shried_color_byte_0) + 255 >> 8));
                        width_byte_3 = (byte)((width_byte_3_mul_color_byte_0 + color_byte_3_mul_width_byte_0) >= width_byte_0_mul_color_byte_0 ? width_byte_0_mul_color_byte_0 + (color_byte_3 * shried_width_byte_0) + (width_byte_3 * shried_color_byte_0) + 255 >> 8 : (width_byte_3_mul_color_byte_0 / (255 - ((color_byte_3 << 8) / color_byte_0))) + ((color_byte_3 * shried_width_byte_0) + (width_byte_3 * shried_color_byte_0) + 255 >> 8));

                        // The new alpha is Sa + Da - ((Sa*Da + 255) >> 8). For Sa 128 and Da 0 it
                        // stays 128; for Da 255 it becomes 128 + 255 - 128 = 255. It is computed
                        // after the channels because their formulas still need the old destination
                        // alpha.
                        width_byte_0 = (byte)(color_byte_0 + width_byte_0 - (int)(color_byte_0 * width_byte_0 + 255 >> 8));

                        // Each part occupies its own eight-bit range, so the additions never carry
                        // into one another and behave like bitwise OR. An alpha of 128 or more
                        // sets the sign bit of the stored int.
                        urlPosition[filterEnabled + pixel] = ((width_byte_0 << 24) + (width_byte_1 << 16) + (width_byte_2 << 8) + width_byte_3);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend as the array overload, but one packed colour serves every pixel and only the
        /// coverage varies per pixel. The offsets of the destination and coverage arrays are
        /// element and byte indices advancing by one per pixel.
        /// </summary>
        internal override void ShowDatabase (int[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
            unchecked
            {
                // ff000000
                byte width_byte_0 = 0;
                // 00ff0000
                byte width_byte_1 = 0;
                // 0000ff00
                byte width_byte_2 = 0;
                // 000000ff
                byte width_byte_3 = 0;

                // ff000000
                byte color_byte_0 = 0;
                // 00ff0000
                byte color_byte_1 = 0;
                // 0000ff00
                byte color_byte_2 = 0;
                // 000000ff
                byte color_byte_3 = 0;

                for (int pixel = 0; pixel < rootReason; pixel++)
                {
                    if (keywordsInstance[captionEnabled + pixel] != 0)
                    {
                        // Unpacked again on every covered pixel, because the coverage step below
                        // overwrites the alpha byte and the next pixel needs the unscaled value.
                        color_byte_0 = (byte)((versionID >> 24) & 0xff);
                        color_byte_1 = (byte)((versionID >> 16) & 0xff);
                        color_byte_2 = (byte)((versionID >> 8) & 0xff);
                        color_byte_3 = (byte)(versionID & 0xff);

                        if (keywordsInstance[captionEnabled + pixel] < 255)
                        {
                            // With alpha 255 and coverage 1 this gives (255 + 255) >> 8 = 1, so
                            // faint coverage still leaves a visible alpha of 1 rather than
                            // skipping.
                            color_byte_0 = (byte)(((color_byte_0 * keywordsInstance[captionEnabled + pixel]) + 255) >> 8);
                        }

                        if (color_byte_0 == 0)
                        {
                            continue;
                        }

                        width_byte_0 = (byte)((urlPosition[filterEnabled + pixel] >> 24) & 0xff);
                        width_byte_1 = (byte)((urlPosition[filterEnabled + pixel] >> 16) & 0xff);
                        width_byte_2 = (byte)((urlPosition[filterEnabled + pixel] >> 8) & 0xff);
                        width_byte_3 = (byte)(urlPosition[filterEnabled + pixel] & 0xff);

                        byte shried_width_byte_0 = (byte)(0xff - width_byte_0);
                        byte shried_color_byte_0 = (byte)(0xff - color_byte_0);

                        int color_byte_1_mul_width_byte_0 = color_byte_1 * width_byte_0;
                        int color_byte_2_mul_width_byte_0 = color_byte_2 * width_byte_0;
                        int color_byte_3_mul_width_byte_0 = color_byte_3 * width_byte_0;

                        int width_byte_1_mul_color_byte_0 = width_byte_1 * color_byte_0;
                        int width_byte_2_mul_color_byte_0 = width_byte_2 * color_byte_0;
                        int width_byte_3_mul_color_byte_0 = width_byte_3 * color_byte_0;

                        // For a destination with alpha 0 this product is 0, so the comparison
                        // below always holds and the first branch reduces to (S*255 + D*(255-Sa) +
                        // 255) >> 8.
                        int width_byte_0_mul_color_byte_0 = color_byte_0 * width_byte_0;

                        width_byte_1 = (byte)((width_byte_1_mul_color_byte_0 + color_byte_1_mul_width_byte_0) >= width_byte_0_mul_color_byte_0 ? width_byte_0_mul_color_byte_0 + (color_byte_1 * shried_width_byte_0) + (width_byte_1 * shried_color_byte_0) + 255 >> 8 : (width_byte_1_mul_color_byte_0 / (255 - ((color_byte_1 << 8) / color_byte_0))) + ((color_byte_1 * shried_width_byte_0) + (width_byte_1 * shried_color_byte_0) + 255 >> 8));
                        width_byte_2 = (byte)((width_byte_2_mul_color_byte_0 + color_byte_2_mul_width_byte_0) >= width_byte_0_mul_color_byte_0 ? width_byte_0_mul_color_byte_0 + (color_byte_2 * shried_width_byte_0) + (width_byte_2 * shried_color_byte_0) + 255 >> 8 : (width_byte_2_mul_color_byte_0 / (255 - ((color_byte_2 << 8) / color_byte_0))) + ((color_byte_2 * shried_width_byte_0) + (width_byte_2 * shried_color_byte_0) + 255 >> 8));
                        width_byte_3 = (byte)((width_byte_3_mul_color_byte_0 + color_byte_3_mul_width_byte_0) >= width_byte_0_mul_color_byte_0 ? width_byte_0_mul_color_byte_0 + (color_byte_3 * shried_width_byte_0) + (width_byte_3 * shried_color_byte_0) + 255 >> 8 : (width_byte_3_mul_color_byte_0 / (255 - ((color_byte_3 << 8) / color_byte_0))) + ((color_byte_3 * shried_width_byte_0) + (width_byte_3 * shried_color_byte_0) + 255 >> 8));

                        width_byte_0 = (byte)(color_byte_0 + width_byte_0 - (int)(color_byte_0 * width_byte_0 + 255 >> 8));

                        urlPosition[filterEnabled + pixel] = ((width_byte_0 << 24) + (width_byte_1 << 16) + (width_byte_2 << 8) + width_byte_3);
                    }
                }
            }
        }

        /// <summary>
        /// Byte-array form with four bytes per pixel for both destination and source: channels in
        /// bytes 0 to 2 and alpha in byte 3. The offsets are byte indices to which pixel*4 is
        /// added, while the coverage index still advances by one per pixel.
        /// </summary>
        internal override void ShowDatabase (byte[] urlPosition, int filterEnabled, int rootReason, byte[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            unchecked
            {
                byte width_byte_0 = 0;
                byte width_byte_1 = 0;
                byte width_byte_2 = 0;
                byte width_byte_3 = 0;

                byte color_byte_0 = 0;
                byte color_byte_1 = 0;
                byte color_byte_2 = 0;
                byte color_byte_3 = 0;

                for (int pixel = 0; pixel < rootReason; pixel++)
                {
                    if (captionEnabled[filterLength + pixel] != 0)
                    {
                        color_byte_0 = (versionID[keywordsInstance + (pixel * 4)]);
                        color_byte_1 = (versionID[keywordsInstance + (pixel * 4) + 1]);
                        color_byte_2 = (versionID[keywordsInstance + (pixel * 4) + 2]);
                        color_byte_3 = (versionID[keywordsInstance + (pixel * 4) + 3]);

                        if (captionEnabled[filterLength + pixel] < 255)
                        {
                            // Byte 3 plays the alpha role here, so coverage scales it rather than
                            // byte 0 as in the int overloads.
                            color_byte_3 = (byte)(((color_byte_3 * captionEnabled[filterLength + pixel]) + 255) >> 8);
                        }

                        if (color_byte_3 == 0)
                        {
                            continue;
                        }

                        width_byte_0 = (urlPosition[filterEnabled + (pixel * 4)]);
                        width_byte_1 = (urlPosition[filterEnabled + (pixel * 4) + 1]);
                        width_byte_2 = (urlPosition[filterEnabled + (pixel * 4) + 2]);
                        width_byte_3 = (urlPosition[filterEnabled + (pixel * 4) + 3]);

                        byte shried_width_byte_3 = (byte)(0xff - width_byte_3);
                        // The complements of the two byte-3 alphas, used as the transparency
                        // weights in the channel formulas below.
                        byte shried_color_byte_3 = (byte)(0xff - color_byte_3);

                        int color_byte_0_mul_width_byte_3 = color_byte_0 * width_byte_3;
                        int color_byte_1_mul_width_byte_3 = color_byte_1 * width_byte_3;
                        int color_byte_2_mul_width_byte_3 = color_byte_2 * width_byte_3;

                        int width_byte_0_mul_color_byte_3 = width_byte_0 * color_byte_3;
                        int width_byte_1_mul_color_byte_3 = width_byte_1 * color_byte_3;
                        int width_byte_2_mul_color_byte_3 = width_byte_2 * color_byte_3;

                        int width_byte_3_mul_color_byte_3 = color_byte_3 * width_byte_3;

                        // Same channel formula as the int overloads with byte 3 as alpha. Over a
                        // destination whose alpha is 0, with Sa 255 and S 80, the first branch
                        // gives (80*255 + 255) >> 8 = 80, copying the source byte.
                        width_byte_0 = (byte)((width_byte_0_mul_color_byte_3 + color_byte_0_mul_width_byte_3) >= width_byte_3_mul_color_byte_3 ? width_byte_3_mul_color_byte_3 + (color_byte_0 * shried_width_byte_3) + (width_byte_0 * shried_color_byte_3) + 255 >> 8 : ((width_byte_0_mul_color_byte_3) / (255 - ((color_byte_0 << 8) / color_byte_3))) + ((color_byte_0 * shried_width_byte_3) + (width_byte_0 * shried_color_byte_3) + 255 >> 8));
                        width_byte_1 = (byte)((width_byte_1_mul_color_byte_3 + color_byte_1_mul_width_byte_3) >= width_byte_3_mul_color_byte_3 ? width_byte_3_mul_color_byte_3 + (color_byte_1 * shried_width_byte_3) + (width_byte_1 * shried_color_byte_3) + 255 >> 8 : ((width_byte_1_mul_color_byte_3) / (255 - ((color_byte_1 << 8) / color_byte_3))) + ((color_byte_1 * shried_width_byte_3) + (width_byte_1 * shried_color_byte_3) + 255 >> 8));
                        width_byte_2 = (byte)((width_byte_2_mul_color_byte_3 + color_byte_2_mul_width_byte_3) >= width_byte_3_mul_color_byte_3 ? width_byte_3_mul_color_byte_3 + (color_byte_2 * shried_width_byte_3) + (width_byte_2 * shried_color_byte_3) + 255 >> 8 : ((width_byte_2_mul_color_byte_3) / (255 - ((color_byte_2 << 8) / color_byte_3))) + ((color_byte_2 * shried_width_byte_3) + (width_byte_2 * shried_color_byte_3) + 255 >> 8));

                        width_byte_3 = (byte)(color_byte_3 + width_byte_3 - (int)(color_byte_3 * width_byte_3 + 255 >> 8));

                        // All four bytes are written back, including the new alpha computed just
                        // above.
                        urlPosition[filterEnabled + (pixel * 4)] = width_byte_0;
                        urlPosition[filterEnabled + (pixel * 4) + 1] = width_byte_1;
                        urlPosition[filterEnabled + (pixel * 4) + 2] = width_byte_2;
                        urlPosition[filterEnabled + (pixel * 4) + 3] = width_byte_3;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour byte form. The packed int is split so that bits 16 to 23 go to byte 0, bits
        /// 8 to 15 to byte 1, bits 0 to 7 to byte 2, and the top byte, used as alpha, to byte 3,
        /// matching the four-byte destination layout.
        /// </summary>
        internal override void ShowDatabase (byte[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
            unchecked
            {
                byte width_byte_0 = 0;
                byte width_byte_1 = 0;
                byte width_byte_2 = 0;
                byte width_byte_3 = 0;

                byte color_byte_0 = 0;
                byte color_byte_1 = 0;
                byte color_byte_2 = 0;
                byte color_byte_3 = 0;

                for (int pixel = 0; pixel < rootReason; pixel++)
                {
                    if (keywordsInstance[captionEnabled + pixel] != 0)
                    {
                        // For 0x80102030 this gives bytes 0x10, 0x20 and 0x30 and an alpha of
                        // 0x80, re-extracted each pixel because coverage rewrites the alpha.
                        color_byte_0 = (byte)((versionID >> 16) & 0xff);
                        color_byte_1 = (byte)((versionID >> 8) & 0xff);
                        color_byte_2 = (byte)(versionID & 0xff);
                        color_byte_3 = (byte)((versionID >> 24) & 0xff);

                        if (keywordsInstance[captionEnabled + pixel] < 255)
                        {
                            color_byte_3 = (byte)(((color_byte_3 * keywordsInstance[captionEnabled + pixel]) + 255) >> 8);
                        }

                        if (color_byte_3 == 0)
                        {
                            continue;
                        }

                        width_byte_0 = (urlPosition[filterEnabled + (pixel * 4)]);
                        width_byte_1 = (urlPosition[filterEnabled + (pixel * 4) + 1]);
                        width_byte_2 = (urlPosition[filterEnabled + (pixel * 4) + 2]);
                        width_byte_3 = (urlPosition[filterEnabled + (pixel * 4) + 3]);

                        byte shried_width_byte_3 = (byte)(0xff - width_byte_3);
                        byte shried_color_byte_3 = (byte)(0xff - color_byte_3);

                        int color_byte_0_mul_width_byte_3 = color_byte_0 * width_byte_3;
                        int color_byte_1_mul_width_byte_3 = color_byte_1 * width_byte_3;
                        int color_byte_2_mul_width_byte_3 = color_byte_2 * width_byte_3;

                        int width_byte_0_mul_color_byte_3 = width_byte_0 * color_byte_3;
                        int width_byte_1_mul_color_byte_3 = width_byte_1 * color_byte_3;
                        int width_byte_2_mul_color_byte_3 = width_byte_2 * color_byte_3;

                        int width_byte_3_mul_color_byte_3 = color_byte_3 * width_byte_3;

                        // From here on the arithmetic is identical to the array-source byte
                        // overload; only where the source bytes came from differs.
                        width_byte_0 = (byte)((width_byte_0_mul_color_byte_3 + color_byte_0_mul_width_byte_3) >= width_byte_3_mul_color_byte_3 ? width_byte_3_mul_color_byte_3 + (color_byte_0 * shried_width_byte_3) + (width_byte_0 * shried_color_byte_3) + 255 >> 8 : ((width_byte_0_mul_color_byte_3) / (255 - ((color_byte_0 << 8) / color_byte_3))) + ((color_byte_0 * shried_width_byte_3) + (width_byte_0 * shried_color_byte_3) + 255 >> 8));
                        width_byte_1 = (byte)((width_byte_1_mul_color_byte_3 + color_byte_1_mul_width_byte_3) >= width_byte_3_mul_color_byte_3 ? width_byte_3_mul_color_byte_3 + (color_byte_1 * shried_width_byte_3) + (width_byte_1 * shried_color_byte_3) + 255 >> 8 : ((width_byte_1_mul_color_byte_3) / (255 - ((color_byte_1 << 8) / color_byte_3))) + ((color_byte_1 * shried_width_byte_3) + (width_byte_1 * shried_color_byte_3) + 255 >> 8));
                        width_byte_2 = (byte)((width_byte_2_mul_color_byte_3 + color_byte_2_mul_width_byte_3) >= width_byte_3_mul_color_byte_3 ? width_byte_3_mul_color_byte_3 + (color_byte_2 * shried_width_byte_3) + (width_byte_2 * shried_color_byte_3) + 255 >> 8 : ((width_byte_2_mul_color_byte_3) / (255 - ((color_byte_2 << 8) / color_byte_3))) + ((color_byte_2 * shried_width_byte_3) + (width_byte_2 * shried_color_byte_3) + 255 >> 8));

                        width_byte_3 = (byte)(color_byte_3 + width_byte_3 - (int)(color_byte_3 * width_byte_3 + 255 >> 8));

                        urlPosition[filterEnabled + (pixel * 4)] = width_byte_0;
                        urlPosition[filterEnabled + (pixel * 4) + 1] = width_byte_1;
                        urlPosition[filterEnabled + (pixel * 4) + 2] = width_byte_2;
                        urlPosition[filterEnabled + (pixel * 4) + 3] = width_byte_3;
                    }
                }
            }
        }

        /// <summary>
        /// Blends a source of four bytes per pixel, with alpha in byte 3, onto a destination of
        /// three bytes per pixel that has no alpha. The source offset advances by pixel*4 and the
        /// destination offset by pixel*3. The destination is treated as fully opaque, and no alpha
        /// is computed or stored.
        /// </summary>
        internal override void OpenPackage (byte[] urlPosition, int filterEnabled, int rootReason, byte[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            unchecked
            {
                // Fixed destination alpha of 255. It makes background_shried 0, so the term that
                // adds source colour weighted by destination transparency drops out.
                byte backingPlayerDefinition = (byte)0xff;

                byte color_byte_0 = 0;
                byte color_byte_1 = 0;
                byte color_byte_2 = 0;
                byte color_byte_3 = 0;

                byte width_byte_0 = 0;
                byte width_byte_1 = 0;
                byte width_byte_2 = 0;

                for (int pixel = 0; pixel < rootReason; pixel++)
                {

                    if (captionEnabled[filterLength + pixel] != 0)
                    {
                        color_byte_0 = (byte)(versionID[keywordsInstance + (pixel * 4)]);
                        color_byte_1 = (byte)(versionID[keywordsInstance + (pixel * 4) + 1]);
                        color_byte_2 = (byte)(versionID[keywordsInstance + (pixel * 4) + 2]);
                        color_byte_3 = (byte)(versionID[keywordsInstance + (pixel * 4) + 3]);

                        if (captionEnabled[filterLength + pixel] < 255)
                        {
                            color_byte_3 = (byte)(((color_byte_3 * captionEnabled[filterLength + pixel]) + 255) >> 8);
                        }

                        if (color_byte_3 == 0)
                        {
                            continue;
                        }

                        width_byte_0 = (byte)(urlPosition[filterEnabled + (pixel * 3)]);
                        width_byte_1 = (byte)(urlPosition[filterEnabled + (pixel * 3) + 1]);
                        width_byte_2 = (byte)(urlPosition[filterEnabled + (pixel * 3) + 2]);

                        byte background_shried = (byte)(0xff - backingPlayerDefinition);
                        byte shried_color_byte_3 = (byte)(0xff - color_byte_3);

                        // These three hold destination byte times scaled source alpha, and the
                        // next group holds source byte times 255. Together they are the same D*Sa
                        // and S*Da products the four-byte overloads compare, with Da fixed at 255.
                        int color_byte_0_mul_width_byte_3 = width_byte_0 * color_byte_3;
                        int color_byte_1_mul_width_byte_3 = width_byte_1 * color_byte_3;
                        int color_byte_2_mul_width_byte_3 = width_byte_2 * color_byte_3;

                        int width_byte_0_mul_backingPlayerDefinition = color_byte_0 * backingPlayerDefinition;
                        int width_byte_1_mul_backingPlayerDefinition = color_byte_1 * backingPlayerDefinition;
                        int width_byte_2_mul_backingPlayerDefinition = color_byte_2 * backingPlayerDefinition;

                        int width_byte_3_mul_backingPlayerDefinition = color_byte_3 * backingPlayerDefinition;

                        // With Sa 128, S 255 and D 0, the condition 65025 + 0 >= 32640 holds,
                        // giving (32640 + 0 + 0 + 255) >> 8 = 128, a half-strength result over
                        // black. With Sa 255 and S 0, D comes back unchanged.
                        width_byte_0 = (byte)((width_byte_0_mul_backingPlayerDefinition + color_byte_0_mul_width_byte_3) >= width_byte_3_mul_backingPlayerDefinition ? width_byte_3_mul_backingPlayerDefinition + (color_byte_0 * background_shried) + (width_byte_0 * shried_color_byte_3) + 255 >> 8 : (color_byte_0_mul_width_byte_3 / (255 - ((color_byte_0 << 8) / color_byte_3))) + (((color_byte_0 * background_shried) + (width_byte_0 * shried_color_byte_3) + 255 >> 8)));
                        width_byte_1 = (byte)((width_byte_1_mul_backingPlayerDefinition + color_byte_1_mul_width_byte_3) >= width_byte_3_mul_backingPlayerDefinition ? width_byte_3_mul_backingPlayerDefinition + (color_byte_1 * background_shried) + (width_byte_1 * shried_color_byte_3) + 255 >> 8 : (color_byte_1_mul_width_byte_3 / (255 - ((color_byte_1 << 8) / color_byte_3))) + (((color_byte_1 * background_shried) + (width_byte_1 * shried_color_byte_3) + 255 >> 8)));
                        width_byte_2 = (byte)((width_byte_2_mul_backingPlayerDefinition + color_byte_2_mul_width_byte_3) >= width_byte_3_mul_backingPlayerDefinition ? width_byte_3_mul_backingPlayerDefinition + (color_byte_2 * background_shried) + (width_byte_2 * shried_color_byte_3) + 255 >> 8 : (color_byte_2_mul_width_byte_3 / (255 - ((color_byte_2 << 8) / color_byte_3))) + (((color_byte_2 * background_shried) + (width_byte_2 * shried_color_byte_3) + 255 >> 8)));

                        // Only the three colour bytes are stored per pixel; the destination layout
                        // has no slot for alpha.
                        urlPosition[filterEnabled + (pixel * 3)] = width_byte_0;
                        urlPosition[filterEnabled + (pixel * 3) + 1] = width_byte_1;
                        urlPosition[filterEnabled + (pixel * 3) + 2] = width_byte_2;
                    }
                }
            }
        }

        /// <summary>
        /// Solid-colour variant of the three-byte blend. It splits the packed int the same way as
        /// the solid four-byte ShowDatabase overload, with the top byte as alpha and bits 16 to 23
        /// as byte 0.
        /// </summary>
        internal override void OpenPackage (byte[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
            unchecked
            {
                byte backingPlayerDefinition = (byte)0xff;

                byte color_byte_0 = 0;
                byte color_byte_1 = 0;
                byte color_byte_2 = 0;
                byte color_byte_3 = 0;

                byte width_byte_0 = 0;
                byte width_byte_1 = 0;
                byte width_byte_2 = 0;

                for (int pixel = 0; pixel < rootReason; pixel++)
                {

                    if (keywordsInstance[captionEnabled + pixel] != 0)
                    {
                        // Re-extracted each pixel because coverage scaling below rewrites the
                        // alpha byte in place.
                        color_byte_0 = (byte)((versionID >> 16) & 0xff);
                        color_byte_1 = (byte)((versionID >> 8) & 0xff);
                        color_byte_2 = (byte)(versionID & 0xff);
                        color_byte_3 = (byte)((versionID >> 24) & 0xff);

                        if (keywordsInstance[captionEnabled + pixel] < 255)
                        {
                            color_byte_3 = (byte)(((color_byte_3 * keywordsInstance[captionEnabled + pixel]) + 255) >> 8);
                        }

                        if (color_byte_3 == 0)
                        {
                            continue;
                        }

                        width_byte_0 = (byte)(urlPosition[filterEnabled + (pixel * 3)]);
                        width_byte_1 = (byte)(urlPosition[filterEnabled + (pixel * 3) + 1]);
                        width_byte_2 = (byte)(urlPosition[filterEnabled + (pixel * 3) + 2]);

                        byte background_shried = (byte)(0xff - backingPlayerDefinition);
                        byte shried_color_byte_3 = (byte)(0xff - color_byte_3);

                        int color_byte_0_mul_width_byte_3 = width_byte_0 * color_byte_3;
                        int color_byte_1_mul_width_byte_3 = width_byte_1 * color_byte_3;
                        int color_byte_2_mul_width_byte_3 = width_byte_2 * color_byte_3;

                        int width_byte_0_mul_backingPlayerDefinition = color_byte_0 * backingPlayerDefinition;
                        int width_byte_1_mul_backingPlayerDefinition = color_byte_1 * backingPlayerDefinition;
                        int width_byte_2_mul_backingPlayerDefinition = color_byte_2 * backingPlayerDefinition;

                        int width_byte_3_mul_backingPlayerDefinition = color_byte_3 * backingPlayerDefinition;

                        width_byte_0 = (byte)((width_byte_0_mul_backingPlayerDefinition + color_byte_0_mul_width_byte_3) >= width_byte_3_mul_backingPlayerDefinition ? width_byte_3_mul_backingPlayerDefinition + (color_byte_0 * background_shried) + (width_byte_0 * shried_color_byte_3) + 255 >> 8 : (color_byte_0_mul_width_byte_3 / (255 - ((color_byte_0 << 8) / color_byte_3))) + (((color_byte_0 * background_shried) + (width_byte_0 * shried_color_byte_3) + 255 >> 8)));
                        width_byte_1 = (byte)((width_byte_1_mul_backingPlayerDefinition + color_byte_1_mul_width_byte_3) >= width_byte_3_mul_backingPlayerDefinition ? width_byte_3_mul_backingPlayerDefinition + (color_byte_1 * background_shried) + (width_byte_1 * shried_color_byte_3) + 255 >> 8 : (color_byte_1_mul_width_byte_3 / (255 - ((color_byte_1 << 8) / color_byte_3))) + (((color_byte_1 * background_shried) + (width_byte_1 * shried_color_byte_3) + 255 >> 8)));
                        width_byte_2 = (byte)((width_byte_2_mul_backingPlayerDefinition + color_byte_2_mul_width_byte_3) >= width_byte_3_mul_backingPlayerDefinition ? width_byte_3_mul_backingPlayerDefinition + (color_byte_2 * background_shried) + (width_byte_2 * shried_color_byte_3) + 255 >> 8 : (color_byte_2_mul_width_byte_3 / (255 - ((color_byte_2 << 8) / color_byte_3))) + (((color_byte_2 * background_shried) + (width_byte_2 * shried_color_byte_3) + 255 >> 8)));

                        urlPosition[filterEnabled + (pixel * 3)] = width_byte_0;
                        urlPosition[filterEnabled + (pixel * 3) + 1] = width_byte_1;
                        urlPosition[filterEnabled + (pixel * 3) + 2] = width_byte_2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-channel blend. The destination holds one byte per pixel; the source holds two
        /// bytes per pixel, a value then its alpha. The destination offset advances by one per
        /// pixel and the source offset by two, and the destination is treated as opaque, as in
        /// OpenPackage.
        /// </summary>
        internal override void SearchPackage (byte[] urlPosition, int filterEnabled, int rootReason, byte[] versionID, int keywordsInstance, byte[] captionEnabled, int filterLength)
        {
            unchecked
            {
                byte backingPlayerDefinition = (byte)0xff;
                byte v = 0;

                byte vis_byte_0 = 0;
                byte vis_byte_1 = 0;

                for (int pixel = 0; pixel < rootReason; pixel++)
                {
                    if (captionEnabled[filterLength + pixel] != 0)
                    {
                        vis_byte_0 = (byte)((versionID[keywordsInstance + (pixel * 2)]));
                        vis_byte_1 = (byte)((versionID[keywordsInstance + (pixel * 2) + 1]));

                        if (captionEnabled[filterLength + pixel] < 255)
                        {
                            vis_byte_1 = (byte)(((vis_byte_1 * captionEnabled[filterLength + pixel]) + 255) >> 8);
                        }

                        if (vis_byte_1 == 0)
                        {
                            continue;
                        }

                        v = (urlPosition[filterEnabled + pixel]);

                        byte background_shried = (byte)(0xff - backingPlayerDefinition);
                        byte shried_color_byte_3 = (byte)(0xff - vis_byte_1);

                        // v * vis_byte_1 is D*Sa and the next product is S*255, the same pair
                        // compared in the other overloads with the destination alpha fixed at 255.
                        int color_byte_0_mul_width_byte_3 = v * vis_byte_1;

                        int width_byte_0_mul_backingPlayerDefinition = vis_byte_0 * backingPlayerDefinition;

                        int width_byte_3_mul_backingPlayerDefinition = vis_byte_1 * backingPlayerDefinition;

                        // With Sa 255, S 0 and D 200, the condition 0 + 51000 >= 65025 fails, and
                        // the second branch gives 51000 / 255 = 200 plus 0, leaving the byte
                        // unchanged. With S 255, the first branch gives 255.
                        v = (byte)((width_byte_0_mul_backingPlayerDefinition + color_byte_0_mul_width_byte_3) >= width_byte_3_mul_backingPlayerDefinition ? width_byte_3_mul_backingPlayerDefinition + (vis_byte_0 * background_shried) + (v * shried_color_byte_3) + 255 >> 8 : (color_byte_0_mul_width_byte_3 / (255 - ((vis_byte_0 << 8) / vis_byte_1))) + (((vis_byte_0 * background_shried) + (v * shried_color_byte_3) + 255 >> 8)));

                        urlPosition[filterEnabled + pixel] = v;
                    }
                }
            }
        }

        /// <summary>
        /// Solid form of the single-channel blend. The int's low byte is the value and bits 8 to 15
        /// its alpha; bits above 15 are not read.
        /// </summary>
        internal override void SearchPackage (byte[] urlPosition, int filterEnabled, int rootReason, int versionID, byte[] keywordsInstance, int captionEnabled)
        {
            unchecked
            {
                byte backingPlayerDefinition = (byte)0xff;
                byte v = 0;

                byte vis_byte_0 = 0;
                byte vis_byte_1 = 0;

                for (int pixel = 0; pixel < rootReason; pixel++)
                {
                    if (keywordsInstance[captionEnabled + pixel] != 0)
                    {
                        vis_byte_0 = (byte)(versionID & 0xff);
                        vis_byte_1 = (byte)((versionID >> 8) & 0xff);

                        if (keywordsInstance[captionEnabled + pixel] < 255)
                        {
                            // Only the alpha byte is scaled; the value byte keeps its full
                            // strength, and its weight comes through the alpha in the formula
                            // below.
                            vis_byte_1 = (byte)(((vis_byte_1 * keywordsInstance[captionEnabled + pixel]) + 255) >> 8);
                        }

                        if (vis_byte_1 == 0)
                        {
                            continue;
                        }

                        v = (urlPosition[filterEnabled + pixel]);

                        byte background_shried = (byte)(0xff - backingPlayerDefinition);
                        byte shried_color_byte_3 = (byte)(0xff - vis_byte_1);

                        int color_byte_0_mul_width_byte_3 = v * vis_byte_1;

                        int width_byte_0_mul_backingPlayerDefinition = vis_byte_0 * backingPlayerDefinition;

                        int width_byte_3_mul_backingPlayerDefinition = vis_byte_1 * backingPlayerDefinition;

                        v = (byte)((width_byte_0_mul_backingPlayerDefinition + color_byte_0_mul_width_byte_3) >= width_byte_3_mul_backingPlayerDefinition ? width_byte_3_mul_backingPlayerDefinition + (vis_byte_0 * background_shried) + (v * shried_color_byte_3) + 255 >> 8 : (color_byte_0_mul_width_byte_3 / (255 - ((vis_byte_0 << 8) / vis_byte_1))) + (((vis_byte_0 * background_shried) + (v * shried_color_byte_3) + 255 >> 8)));

                        // One byte written per pixel at the destination offset plus the pixel
                        // index, matching the one-byte-per-pixel read above.
                        urlPosition[filterEnabled + pixel] = v;
                    }
                }
            }
        }
    }
}

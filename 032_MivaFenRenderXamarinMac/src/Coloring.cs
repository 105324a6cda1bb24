/*
 * Integer color arithmetic and pixel writers for in-memory bitmaps. TemplateOptions holds 8-bit
 * fixed-point helpers: weighted mixes of packed ARGB values, a rounded product scaled by 255,
 * separable blend curves built on that product, and luminosity and saturation operations on RGB
 * triples using 16.16 fixed-point factors. Each DialogInfo subclass wraps one kind of surface. It
 * turns a scanline's spans, a run of packed colors or a block of another surface into a row
 * reference plus an offset in that surface's units, then passes it to the inherited queryID
 * member. SymbolScope, DockingPaneEditor and ConfigSettings are small holders for a point, a box
 * and a rectangular path.
 */
using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Stateless integer helpers on 8-bit channels: the &gt;&gt;8 steps treat a weight of 256 as
    /// one, while CleanAspect divides by 255 with rounding.
    /// </summary>
    internal class TemplateOptions
    {
        public TemplateOptions()
        {
        }

        /// <summary>
        /// Stretches 0–255 to 0–256 so a byte can serve as a weight for the &gt;&gt;8 methods
        /// below. 255 becomes 255 + 1 = 256, and 127 stays 127, because value &gt;&gt; 7 is 1 only
        /// from 128 upward.
        /// </summary>
        internal static int TestDrive(int value)
        {
            return value + (value >> 0x7);
        }

        /// <summary>
        /// Scales value by weight/256 and truncates: 200 with weight 128 gives 25600 &gt;&gt; 8 =
        /// 100.
        /// </summary>
        internal static int InsertForm(int value, int weight)
        {
            return value * weight >> 0x8;
        }

        /// <summary>
        /// Each term is truncated on its own before the sum, so 255·128 + 255·128 gives 127 + 127 =
        /// 254 rather than 255.
        /// </summary>
        internal static int LoadTextFile(int value1, int weight1, int value2, int weight2)
        {
            return (value1 * weight1 >> 0x8) + (value2 * weight2 >> 0x8);
        }

        /// <summary>
        /// Mixes two packed ARGB colors channel by channel as c1·w1/256 + c2·w2/256. Each channel
        /// sum is cast to byte, which keeps only its low 8 bits, so results stay correct only while
        /// w1 + w2 is at most 256. Alpha lands in the top byte, so an opaque result is a negative
        /// int.
        /// </summary>
        internal static int OpenXmlFile(int color1, int weight1, int color2, int weight2)
        {
            byte alpha = (byte)(((color1 >> 0x18 & 0xff) * weight1 >> 0x8) + ((color2 >> 0x18 & 0xff) * weight2 >> 0x8));
            byte red = (byte)(((color1 >> 0x10 & 0xff) * weight1 >> 0x8) + ((color2 >> 0x10 & 0xff) * weight2 >> 0x8));
            byte green = (byte)(((color1 >> 0x8 & 0xff) * weight1 >> 0x8) + ((color2 >> 0x8 & 0xff) * weight2 >> 0x8));
            byte blue = (byte)(((color1 & 0xff) * weight1 >> 0x8) + ((color2 & 0xff) * weight2 >> 0x8));
            return (alpha << 0x18) + (red << 0x10) + (green << 0x8) + blue;
        }

        /// <summary>
        /// Same per-channel mix, byte truncation and packing as OpenXmlFile.
        /// </summary>
        internal static int UpdateReference(int color1, int weight1, int color2, int weight2)
        {
            byte alpha = (byte)(((color1 >> 0x18 & 0xff) * weight1 >> 0x8) + ((color2 >> 0x18 & 0xff) * weight2 >> 0x8));
            byte red = (byte)(((color1 >> 0x10 & 0xff) * weight1 >> 0x8) + ((color2 >> 0x10 & 0xff) * weight2 >> 0x8));
            byte green = (byte)(((color1 >> 0x8 & 0xff) * weight1 >> 0x8) + ((color2 >> 0x8 & 0xff) * weight2 >> 0x8));
            byte blue = (byte)(((color1 & 0xff) * weight1 >> 0x8) + ((color2 & 0xff) * weight2 >> 0x8));
            return (alpha << 0x18) + (red << 0x10) + (green << 0x8) + blue;
        }

        /// <summary>
        /// Linear interpolation backdrop + (source − backdrop)·alpha/256. Alpha 0 returns backdrop
        /// and alpha 256 returns source. For example, source 200, backdrop 100 and alpha 128 give
        /// (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int QuoteForm(int source, int backdrop, int alpha)
        {
            return ((source - backdrop) * alpha + (backdrop << 0x8) >> 0x8);
        }

        /// <summary>
        /// Rounded a·b/255 without a division: adding 128, then the sum's own high byte, before the
        /// final shift turns the /256 into a /255. For 255·255 the sum is 65153, plus 254 gives 255
        /// after the shift; 128·128 gives 16512, plus 64, giving 64.
        /// </summary>
        internal static int CleanAspect(int value1, int value2)
        {
            int product = value1 * value2 + 0x80;
            return (product + (product >> 0x8) >> 0x8);
        }

        /// <summary>
        /// Screen: a + b − a·b/255. An input of 0 returns the other input, an input of 255 gives
        /// 255, and 128 with 128 gives 256 − 64 = 192.
        /// </summary>
        internal static int FreeAssistant(int backdrop, int source)
        {
            return (backdrop + source - CleanAspect(backdrop, source));
        }

        /// <summary>
        /// Hard-light-style split: sources up to 127 multiply the backdrop by twice the source, and
        /// larger sources screen it with the doubled value less 255.
        /// </summary>
        internal static int ExtractDisk(int backdrop, int source)
        {
            // Example: source 200 doubles to 400 and screens with 145. Source 100 doubles to 200
            // and multiplies, so a backdrop of 255 returns 200.
            int doubled = source << 1;
            // For sources above 127 the doubled value exceeds 255, so 255 is taken off before
            // the screen formula is applied.
            if (source > 0x7f)
            {
                return FreeAssistant(backdrop, doubled - 0xff);
            }
            return CleanAspect(backdrop, doubled);
        }

        /// <summary>
        /// Dodge-style curve: round(255·backdrop / (255 − source)), clamped to 255.
        /// </summary>
        internal static int BuildLine(int backdrop, int source)
        {
            int inverse = 0xff - source;
            // A zero backdrop stays zero even when source is 255.
            if (backdrop == 0)
            {
                return 0;
            }
            // This check also catches source 255, where inverse is 0, before the division. Any
            // backdrop at or beyond inverse would come out at 255 or more.
            if (backdrop >= inverse)
            {
                return 255;
            }
            // Adding inverse before dividing by 2·inverse rounds to nearest. Backdrop 100 with
            // source 55 gives inverse 200 and 51200 / 400 = 128, which is 127.5 rounded up.
            return (510 * backdrop + inverse) / (inverse << 1);
        }

        /// <summary>
        /// Burn-style mirror of BuildLine on the inverted backdrop: 255 − round(255·(255 −
        /// backdrop)/source), clamped at 0.
        /// </summary>
        internal static int AttachNetwork(int backdrop, int source)
        {
            int inverse = 0xff - backdrop;
            // A backdrop of 255 stays 255 even when source is 0.
            if (inverse == 0)
            {
                return 255;
            }
            // This check also covers source 0, since inverse is never negative for backdrops up to
            // 255, so the division below never sees a zero source.
            if (inverse >= source)
            {
                return 0;
            }
            // Backdrop 200 with source 110 gives inverse 55 and (28050 + 110) / 220 = 128, so the
            // result is 127.
            return 255 - (510 * inverse + source) / (source << 1);
        }

        /// <summary>
        /// Sources below 128 darken: backdrop − (255 − 2·source)·backdrop·(255 − backdrop)/255²,
        /// computed as two rounded CleanAspect products.
        /// </summary>
        internal static int SelectPage(int backdrop, int source)
        {
            if (source < 0x80)
            {
                return (backdrop - CleanAspect(CleanAspect(0xff - (source << 0x1), backdrop), 0xff - backdrop));
            }
            // Sources of 128 and up pull the backdrop toward a lightness target. The target comes
            // from a cubic in the backdrop below 64, and from the square root of 255·backdrop at
            // 64 and above.
            int lightness;
            if (backdrop < 0x40)
            {
                // Worked example for backdrop 32: 512 − 3060 = −2548, scaled by 32/255 to −320,
                // plus 1020 gives 700, and scaled by 32/255 again gives 88. That is close to the
                // 90 the square-root branch would give.
                lightness = CleanAspect(CleanAspect((backdrop << 0x4) - 0xbf4, backdrop) + 0x3fc, backdrop);
            }
            else
            {
                // Sqrt of 255·backdrop equals 255·sqrt(backdrop/255), and the cast truncates, so
                // backdrop 64 gives 127.
                lightness = (int)Math.Sqrt(255.0 * backdrop);
            }
            // Here 2·source − 255 runs from 1 to 255, so source 255 moves the backdrop all the way
            // to lightness.
            return (backdrop + CleanAspect((source << 1) - 255, lightness - backdrop));
        }

        /// <summary>
        /// Keeps the source color's chroma and takes the backdrop's luminosity, by handing
        /// PrintIcon the source as the color and the backdrop as the luminosity reference.
        /// </summary>
        internal static void ProcessMemory(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            PrintIcon(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// First gives the source the backdrop's luminosity. Then PublishTreeNode stretches or
        /// shrinks that result around its luminosity until its channel spread matches the
        /// backdrop's. The source therefore contributes only the relative placement of its
        /// channels.
        /// </summary>
        internal static void ExtractReference(int backdropRed, int backdropGreen, int backdropBlue, int sourceRed, int sourceGreen, int sourceBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int lumRed;
            int lumGreen;
            int lumBlue;
            PrintIcon(sourceRed, sourceGreen, sourceBlue, backdropRed, backdropGreen, backdropBlue, out lumRed, out lumGreen, out lumBlue);
            PublishTreeNode(lumRed, lumGreen, lumBlue, backdropRed, backdropGreen, backdropBlue, out resultRed, out resultGreen, out resultBlue);
        }

        /// <summary>
        /// Shifts an RGB triple so its luminosity matches the lum triple's, then pulls it back into
        /// 0–255 if needed. All channels are expected in 0–255.
        /// </summary>
        internal static void PrintIcon(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            // The weights 77, 151 and 28 sum to 256, so >>8 divides by the total weight and the
            // added 128 rounds. Working on the channel differences yields the needed shift in one
            // expression.
            int delta = (lumRed - red) * 0x4d + (lumGreen - green) * 0x97 + (lumBlue - blue) * 0x1c + 0x80 >> 0x8;
            int newRed = red + delta;
            int newGreen = green + delta;
            int newBlue = blue + delta;
            // With inputs in 0–255 and a shift in −255..255, results lie in −255..510. Within that
            // range, bit 8 is set exactly for values outside 0–255, so one OR and mask test
            // detects any out-of-range channel.
            if (((newRed | newGreen | newBlue) & 0x100) != 0)
            {
                int luminosity = lumRed * 0x4d + lumGreen * 0x97 + lumBlue * 0x1c + 0x80 >> 0x8;
                int scale;
                // A positive shift can only push channels above 255, since each starts at 0 or
                // more, so the largest is scaled toward luminosity to land on 255. A negative
                // shift can only push below 0, so the smallest lands on 0. The divisor is positive
                // in both branches.
                if (delta > 0)
                {
                    int max = Math.Max(newRed, Math.Max(newGreen, newBlue));
                    scale = (255 - luminosity << 0x10) / (max - luminosity);
                }
                else
                {
                    int min = Math.Min(newRed, Math.Min(newGreen, newBlue));
                    scale = (luminosity << 0x10) / (luminosity - min);
                }
                // Adding 0x8000 before >>16 rounds the 16.16 product. Scaling around luminosity
                // narrows the spread while keeping luminosity about where it was.
                newRed = luminosity + ((newRed - luminosity) * scale + 0x8000 >> 0x10);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 0x8000 >> 0x10);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 0x8000 >> 0x10);
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }

        /// <summary>
        /// Rescales an RGB triple around its own luminosity so its max − min spread equals the sat
        /// triple's spread, then clips into 0–255 around that luminosity.
        /// </summary>
        internal static void PublishTreeNode(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue)
        {
            int min = Math.Min(red, Math.Min(green, blue));
            int max = Math.Max(red, Math.Max(green, blue));
            // A gray input has no spread to scale, and all its channels equal green, so it is
            // returned as is; this also keeps max − min below from being zero.
            if (min == max)
            {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }

            int satMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
            // Example: (100, 150, 200) against a sat triple spanning 50 gives scale 0x8000 and
            // luminosity 140. The channels become 120, 145 and 170, a spread of 50.
            int scale = (Math.Max(satRed, Math.Max(satGreen, satBlue)) - satMin << 0x10) / (max - min);
            int luminosity = red * 0x4d + green * 0x97 + blue * 0x1c + 0x80 >> 0x8;
            int newRed = luminosity + ((red - luminosity) * scale + 0x8000 >> 0x10);
            int newGreen = luminosity + ((green - luminosity) * scale + 0x8000 >> 0x10);
            int newBlue = luminosity + ((blue - luminosity) * scale + 0x8000 >> 0x10);
            if (((newRed | newGreen | newBlue) & 0x100) != 0)
            {
                int lowScale;
                int highScale;
                int newMin = Math.Min(newRed, Math.Min(newGreen, newBlue));
                int newMax = Math.Max(newRed, Math.Max(newGreen, newBlue));
                // lowScale brings the smallest channel to 0 and highScale brings the largest to
                // 255. An end already in range keeps 0x10000, a factor of one.
                if (newMin < 0x0)
                {
                    lowScale = (luminosity << 16) / (luminosity - newMin);
                }
                else
                {
                    lowScale = 0x10000;
                }
                if (newMax > 0xff)
                {
                    highScale = (255 - luminosity << 0x10) / (newMax - luminosity);
                }
                else
                {
                    highScale = 0x10000;
                }
                // Taking the smaller factor makes both ends fit when the triple overshoots on both
                // sides at once.
                scale = Math.Min(lowScale, highScale);
                newRed = luminosity + ((newRed - luminosity) * scale + 0x8000 >> 0x10);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 0x8000 >> 0x10);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 0x8000 >> 0x10);
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
            return;
        }
    }

    /// <summary>
    /// Holds only named constants; instances carry no state.
    /// </summary>
    internal class SelectionEditor
    {
        internal const int dataAvailable = -0x100000;

        internal const int wrapperEnabled = 0x100000;

        internal const double timerList = 2.2204460492503131E-16;

        internal const double syncObjectCollection = 1.4142135623730951;

        internal const int variableCollection = 0x20;

        internal const float queryID = 3.14159274f;

        internal const int firstReason = 0x11;

        internal const int optionsCache = 0xF;

        internal const int previousWindow = 0x100;

        internal const int parentId = 0x8;

        internal const int filterCollection = 0x100;

        internal const int parentFont = 0xFF;

        internal const int timerCount = 0xC;

        internal const int fontHeader = 0x1000;

        internal const int messageEnabled = 0xFFF;

        public SelectionEditor()
        {
        }
    }

    internal class ConfigSettings: ExtensibleGraphicPath
    {
        /// <summary>
        /// rectangle needs at least four entries. The corners pair entries (0,1), (2,1), (2,3) and
        /// (0,3), going around the box. pointsCount covers all eight coordinates, and
        /// operatorsCount covers five codes, one more than the corner count.
        /// </summary>
        internal ConfigSettings(double[] rectangle) : base(0x8)
        {
            points[0x0] = rectangle[0x0];
            points[0x1] = rectangle[0x1];
            points[0x2] = rectangle[0x2];
            points[0x3] = rectangle[0x1];
            points[0x4] = rectangle[0x2];
            points[0x5] = rectangle[0x3];
            points[0x6] = rectangle[0x0];
            points[0x7] = rectangle[0x3];
            this.pointsCount = points.Length;
            this.pointsStart = 0;
            operators[0x0] = 0x0;
            operators[0x1] = 0x1;
            operators[0x2] = 0x1;
            operators[0x3] = 0x1;
            operators[0x4] = 0x5;
            this.operatorsCount = 0x5;
            this.operatorsStart = 0;
            return;
        }

        /// <summary>
        /// Leaves the path exactly as the constructor built it.
        /// </summary>
        internal override void CleanAspect()
        {
            return;
        }
    }

    /// <summary>
    /// A mutable pair of doubles, set by the two-argument constructor or the two properties; the
    /// parameterless constructor leaves both at 0.
    /// </summary>
    internal class SymbolScope
    {
        private double x;

        private double y;

        internal SymbolScope()
            : base()
        {
            return;
        }

        internal SymbolScope(double x, double y)
        {
            this.x = x;
            this.y = y;
            return;
        }

        internal double LoadTextFile
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        internal double OpenXmlFile
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }
    }

    /// <summary>
    /// Writes pixels as two bytes each, gray then alpha, into a surface whose Bitmap is an array of
    /// byte rows positioned by its Bounds.
    /// </summary>
    internal class PackageAttribute: DialogInfo
    {
        private ActivatorCollection surface;

        private byte[] lineBuffer;

        private const int MaxLineLength = 65536;

        internal PackageAttribute(ActivatorCollection surface)
            : base()
        {
            this.surface = surface;
            // 0x20000 is two bytes for each of MaxLineLength pixels, so FreeAssistant can pack at
            // most 65536 colors per call without indexing past the buffer.
            this.lineBuffer = new byte[0x20000];
            return;
        }

        /// <summary>
        /// Gray is the truncated mean of red, green and blue, with alpha in the high byte. For
        /// example, 0xFF306090 gives (48 + 96 + 144) / 3 = 96, so the result is 0xFF60.
        /// </summary>
        internal override int BuildLine(int color)
        {
            byte alpha = (byte)(color >> 0x18 & 0xff);
            byte red = (byte)(color >> 0x10 & 0xff);
            byte green = (byte)(color >> 0x8 & 0xff);
            byte blue = (byte)(color & 0xff);
            byte gray = (byte)((red + green + blue) / 0x3);
            return alpha << 0x8 | gray;
        }

        /// <summary>
        /// Spans are read from index 1 through the count LoadMenu returns, so slot 0 of
        /// filterCollection is not read. Row and x are made relative to the surface's Bounds, and x
        /// is doubled into a byte offset.
        /// </summary>
        internal override void CleanAspect(Options scanline)
        {
            int y = scanline.ExitToolbox;
            int spanCount = scanline.LoadMenu();
            byte[][] rows = this.surface.Bitmap;
            for (int i = 0x1; i <= spanCount; i++)
            {
                AssistantHelper span = scanline.filterCollection[i];
                this.queryID.LoadTextFile(rows[y - this.surface.Bounds.Y1], (span.dataAvailable - this.surface.Bounds.X1) * 0x2, span.wrapperEnabled, scanline.parentFont, scanline.parentId, span.timerList);
            }
        }

        /// <summary>
        /// Colors are packed into lineBuffer from index 0, so the buffer is passed with offset 0
        /// whatever colorOffset was. The mask and its offset pass through unchanged.
        /// </summary>
        internal override void FreeAssistant(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0x0; i < count; i++)
            {
                byte alpha = (byte)(colors[colorOffset + i] >> 0x18 & 0xff);
                byte red = (byte)(colors[colorOffset + i] >> 0x10 & 0xff);
                byte green = (byte)(colors[colorOffset + i] >> 0x8 & 0xff);
                byte blue = (byte)(colors[colorOffset + i] & 0xff);
                this.lineBuffer[2 * i] = (byte)((red + green + blue) / 0x3);
                this.lineBuffer[2 * i + 1] = alpha;
            }
            int left = this.surface.Bounds.X1;
            byte[][] rows = this.surface.Bitmap;
            this.queryID.LoadTextFile(rows[y - this.surface.Bounds.Y1], (x - left) * 0x2, count, this.lineBuffer, 0x0, mask, maskOffset);
        }

        internal override void ExtractDisk(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
        {
            // source must be an ActivatorCollection; with any other type the as cast yields null
            // and reading Bitmap throws NullReferenceException.
            byte[][] sourceRows = (source as ActivatorCollection).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0x0;
            byte[][] maskRows;
            // Without a mask, one row of 0xff bytes as wide as the source is used for every row.
            // The row step of 0 makes maskRows[j * 0] always row 0, and the offset is reset to 0.
            if (mask == null)
            {
                maskOffset = 0x0;
                maskRows = new byte[0x1][];
                maskRows[0x0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0x0].Length; i++)
                {
                    maskRows[0x0][i] = 0xff;
                }
            }
            else
            {
                // With a mask, row j of the mask pairs with row j of the copied block, and the
                // mask is read from sourceX.
                maskRowStep = 0x1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            byte[][] rows = this.surface.Bitmap;
            for (int j = 0; j < height; j++)
            {
                // Destination and source rows are located relative to each surface's Bounds.Y1,
                // and byte offsets are pixel offsets times two.
                this.queryID.LoadTextFile(rows[j + destinationY - this.surface.Bounds.Y1], (destinationX - this.surface.Bounds.X1) * 0x2, width, sourceRows[j + sourceY - source.Bounds.Y1], sourceX * 0x2, maskRows[j * maskRowStep], maskOffset);
            }
        }
    }

    /// <summary>
    /// Works on a surface of int pixels, so offsets count pixels and colors are passed on without
    /// repacking.
    /// </summary>
    internal class QueueSerializer: DialogInfo
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface;

        internal QueueSerializer(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface)
            : base()
        {
            this.surface = surface;
            return;
        }

        /// <summary>
        /// Same span walk as PackageAttribute, but the x offset is not doubled because each pixel
        /// is one int.
        /// </summary>
        internal override void CleanAspect(Options scanline)
        {
            int y = scanline.ExitToolbox;
            int spanCount = scanline.LoadMenu();
            for (int i = 0x1; i <= spanCount; i++)
            {
                AssistantHelper span = scanline.filterCollection[i];
                this.queryID.TestDrive(this.surface.Bitmap[y - this.surface.Bounds.Y1], span.dataAvailable - this.surface.Bounds.X1, span.wrapperEnabled, scanline.parentFont, scanline.parentId, span.timerList);
            }
        }

        internal override void FreeAssistant(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            this.queryID.TestDrive(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, mask, maskOffset);
        }

        internal override void ExtractDisk(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
        {
            // Same mask handling as PackageAttribute.ExtractDisk. source must be a
            // PdfStripRenderingSurface<int>, or the cast yields null and reading Bitmap throws.
            int[][] sourceRows = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0x0;
            byte[][] maskRows;
            if (mask == null)
            {
                maskOffset = 0x0;
                maskRows = new byte[0x1][];
                maskRows[0x0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0x0].Length; i++)
                {
                    maskRows[0x0][i] = 0xff;
                }
            }
            else
            {
                maskRowStep = 0x1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int j = 0; j < height; j++)
            {
                this.queryID.TestDrive(this.surface.Bitmap[j + destinationY - this.surface.Bounds.Y1], destinationX - this.surface.Bounds.X1, width, sourceRows[j + sourceY - source.Bounds.Y1], sourceX, maskRows[j * maskRowStep], maskOffset);
            }
        }
    }

    /// <summary>
    /// A byte surface where destination offsets count three bytes per pixel, while packed colors
    /// and source rows count four.
    /// </summary>
    internal class Control: DialogInfo
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;

        private byte[] lineBuffer;

        private const int MaxLineLength = 65536;

        internal Control(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
            : base()
        {
            this.surface = surface;
            // 0x40000 is four bytes for each of MaxLineLength pixels.
            this.lineBuffer = new byte[0x40000];
            return;
        }

        internal override void CleanAspect(Options scanline)
        {
            int y = scanline.ExitToolbox;
            int spanCount = scanline.LoadMenu();
            for (int i = 0x1; i <= spanCount; i++)
            {
                AssistantHelper span = scanline.filterCollection[i];
                this.queryID.OpenXmlFile(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.dataAvailable - this.surface.Bounds.X1) * 0x3, span.wrapperEnabled, scanline.parentFont, scanline.parentId, span.timerList);
            }
        }

        internal override void FreeAssistant(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            // Each color is unpacked to red, green and blue at bytes 0–2 and alpha at byte 3 of
            // its four-byte slot.
            for (int i = 0x0; i < count; i++)
            {
                this.lineBuffer[4 * i + 0x3] = (byte)(colors[colorOffset + i] >> 0x18 & 0xff);
                this.lineBuffer[4 * i] = (byte)(colors[colorOffset + i] >> 0x10 & 0xff);
                this.lineBuffer[4 * i + 0x1] = (byte)(colors[colorOffset + i] >> 0x8 & 0xff);
                this.lineBuffer[4 * i + 0x2] = (byte)(colors[colorOffset + i] & 0xff);
            }
            int left = this.surface.Bounds.X1;
            byte[][] rows = this.surface.Bitmap;
            this.queryID.OpenXmlFile(rows[y - this.surface.Bounds.Y1], (x - left) * 0x3, count, this.lineBuffer, colorOffset * 0x4, mask, maskOffset);
        }

        internal override void ExtractDisk(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceRows = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0x0;
            byte[][] maskRows;
            if (mask == null)
            {
                maskOffset = 0x0;
                maskRows = new byte[0x1][];
                maskRows[0x0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0x0].Length; i++)
                {
                    maskRows[0x0][i] = 0xff;
                }
            }
            else
            {
                maskRowStep = 0x1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int j = 0; j < height; j++)
            {
                // The source offset uses four bytes per pixel and the destination offset three, so
                // the call receives rows in two different layouts.
                this.queryID.OpenXmlFile(this.surface.Bitmap[j + destinationY - this.surface.Bounds.Y1], (destinationX - this.surface.Bounds.X1) * 0x3, width, sourceRows[j + sourceY - source.Bounds.Y1], sourceX * 0x4, maskRows[j * maskRowStep], maskOffset);
            }
        }
    }

    /// <summary>
    /// A gray-plus-alpha writer like PackageAttribute, but on one flat byte array, so each offset
    /// is (row · Width + column) · 2.
    /// </summary>
    internal class DriveProvider: DialogInfo
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;

        private byte[] lineBuffer;

        private const int MaxLineLength = 16384;

        internal DriveProvider(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
            : base()
        {
            this.surface = surface;
            // 0x8000 is two bytes for each of MaxLineLength (16384) pixels.
            this.lineBuffer = new byte[0x8000];
            return;
        }

        internal override int BuildLine(int color)
        {
            byte alpha = (byte)(color >> 0x18 & 0xff);
            byte red = (byte)(color >> 0x10 & 0xff);
            byte green = (byte)(color >> 0x8 & 0xff);
            byte blue = (byte)(color & 0xff);
            byte gray = (byte)((red + green + blue) / 0x3);
            return alpha << 0x8 | gray;
        }

        internal override void CleanAspect(Options scanline)
        {
            int y = scanline.ExitToolbox;
            int spanCount = scanline.LoadMenu();
            for (int i = 0x1; i <= spanCount; i++)
            {
                AssistantHelper span = scanline.filterCollection[i];
                // Example: row 3 and column 5 on a surface 100 wide give (300 + 5) · 2 = 610.
                this.queryID.LoadTextFile(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.dataAvailable - this.surface.Bounds.X1)) * 0x2, span.wrapperEnabled, scanline.parentFont, scanline.parentId, span.timerList);
            }
        }

        internal override void FreeAssistant(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0x0; i < count; i++)
            {
                byte alpha = (byte)(colors[colorOffset + i] >> 0x18 & 0xff);
                byte red = (byte)(colors[colorOffset + i] >> 0x10 & 0xff);
                byte green = (byte)(colors[colorOffset + i] >> 0x8 & 0xff);
                byte blue = (byte)(colors[colorOffset + i] & 0xff);
                this.lineBuffer[2 * i] = (byte)((red + green + blue) / 0x3);
                this.lineBuffer[2 * i + 0x1] = alpha;
            }
            int pixelIndex = (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1);
            this.queryID.LoadTextFile(this.surface.Bitmap, pixelIndex * 0x2, count, this.lineBuffer, colorOffset * 0x2, mask, maskOffset);
        }

        internal override void ExtractDisk(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
        {
            byte[] sourcePixels = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            // With a mask, the flat Gray8 mask is read at j · source.Width + sourceX, one byte per
            // pixel.
            int maskStride = source.Width;
            byte[] maskPixels;
            if (mask == null)
            {
                // Without a mask, stride and offset are 0, so every row reuses the same run of
                // 0xff bytes; width must not exceed source.Width.
                maskOffset = 0x0;
                maskStride = 0x0;
                maskPixels = new byte[source.Width];
                for (int i = 0; i < maskPixels.Length; i++)
                {
                    maskPixels[i] = 0xff;
                }
            }
            else
            {
                maskPixels = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int j = 0; j < height; j++)
            {
                this.queryID.LoadTextFile(this.surface.Bitmap, ((j + destinationY - this.surface.Bounds.Y1) * this.surface.Width + (destinationX - this.surface.Bounds.X1)) * 0x2, width, sourcePixels, ((j + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 0x2, maskPixels, j * maskStride + maskOffset);
            }
            return;
        }
    }

    /// <summary>
    /// A mutable box: dataAvailable and wrapperEnabled hold the position, timerList the width and
    /// syncObjectCollection the height.
    /// </summary>
    internal class DockingPaneEditor
    {
        internal int dataAvailable;

        internal int wrapperEnabled;

        internal int timerList;

        internal int syncObjectCollection;

        internal DockingPaneEditor variableCollection;

        internal DockingPaneEditor queryID;

        internal DockingPaneEditor firstReason;

        internal DockingPaneEditor(int x, int y, int width, int height)
        {
            this.dataAvailable = x;
            this.wrapperEnabled = y;
            this.syncObjectCollection = height;
            this.timerList = width;
            return;
        }

        /// <summary>
        /// Resets position and size together. ExtractDisk changes only the position, and BuildLine
        /// only the size.
        /// </summary>
        internal void FreeAssistant(int x, int y, int width, int height)
        {
            this.dataAvailable = x;
            this.wrapperEnabled = y;
            this.syncObjectCollection = height;
            this.timerList = width;
            return;
        }

        internal void ExtractDisk(int x, int y)
        {
            this.dataAvailable = x;
            this.wrapperEnabled = y;
            return;
        }

        internal void BuildLine(int width, int height)
        {
            this.syncObjectCollection = height;
            this.timerList = width;
            return;
        }

        /// <summary>
        /// Grows the size by the deltas and leaves the position alone: 10 × 20 with (5, −3) becomes
        /// 15 × 17.
        /// </summary>
        internal void AttachNetwork(int widthDelta, int heightDelta)
        {
            this.syncObjectCollection = heightDelta + this.syncObjectCollection;
            this.timerList = widthDelta + this.timerList;
            return;
        }
    }

    /// <summary>
    /// Mask writer over a one-byte-per-pixel Gray8 surface; AttachNetwork exposes that same surface
    /// as the mask.
    /// </summary>
    internal class DriveContext: DialogInfo
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface;

        internal DriveContext(MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface surface)
            : base()
        {
            this.surface = surface;
            return;
        }

        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface AttachNetwork()
        {
            return this.surface;
        }

        internal override void CleanAspect(Options scanline)
        {
            int y = scanline.ExitToolbox;
            int spanCount = scanline.LoadMenu();
            for (int i = 0x1; i <= spanCount; i++)
            {
                AssistantHelper span = scanline.filterCollection[i];
                int left = this.surface.Bounds.X1;
                int top = this.surface.Bounds.Y1;
                // Buffer.BlockCopy counts bytes, which here equal pixels. It copies
                // span.wrapperEnabled bytes from scanline.parentId at span.timerList to the flat
                // index row · Width + column.
                System.Buffer.BlockCopy(scanline.parentId, span.timerList, this.surface.Bitmap, (y - top) * this.surface.Width + (span.dataAvailable - left), span.wrapperEnabled);
            }
        }
    }
}

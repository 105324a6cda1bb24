/*
 * Integer colour arithmetic for 8-bit channels sits alongside a base render target and two small
 * geometry types. ColorBlend works in fixed point: channel products are divided by 256 through
 * right shifts, or by 255 through Multiply. SetLuminosity and SetSaturation weigh channels by 77,
 * 151 and 28, which sum to 256. RenderTarget owns a tree of PdfRenderNode objects whose root
 * starts as the current node, and every drawing and state callback on it does nothing until a
 * subclass overrides it. RectanglePath turns a four-value bounds array into a four-corner path,
 * and DoublePoint is a mutable coordinate pair.
 */
using System;
using System.ComponentModel;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono {
    /// <summary>
    /// Static helpers on ints assumed to hold 0..255 channels, with alpha reaching 256 after
    /// ExpandAlpha; the constructor has no state to set.
    /// </summary>
    class ColorBlend {
        public ColorBlend() {

        }
        /// <summary>
        /// Maps 0..255 onto 0..256 so that later "&gt;&gt; 8" scaling leaves full alpha exact: 255
        /// becomes 256, 128 becomes 129 and 127 stays 127.
        /// </summary>
        internal static int ExpandAlpha(int alpha) {
            return alpha + (alpha >> 7);
        }
        /// <summary>
        /// Divides by 256 rather than 255; with alpha 256 the value comes back unchanged, e.g. 200
        /// * 256 &gt;&gt; 8 = 200.
        /// </summary>
        internal static int ScaleByAlpha(int value, int alpha) {
            return value * alpha >> 8;
        }
        /// <summary>
        /// Each term is truncated before the sum, so the result can be one lower than scaling the
        /// exact sum.
        /// </summary>
        internal static int MixComponent(int first, int firstAlpha, int second, int secondAlpha) {
            return (first * firstAlpha >> 8) + (second * secondAlpha >> 8);
        }
        /// <summary>
        /// Scales each of the four packed channels of both colours by its weight and adds them. The
        /// byte cast keeps only the low 8 bits, so weights summing to at most 256 keep every
        /// channel within 255. Alpha lands in the top bits, so an alpha of 128 or more gives a
        /// negative int.
        /// </summary>
        internal static int MixArgb(int firstColor, int firstAlpha, int secondColor, int secondAlpha) {
            byte alpha = (byte)(((firstColor >> 24 & 255) * firstAlpha >> 8) + ((secondColor >> 24 & 255) * secondAlpha >> 8));
            byte red = (byte)(((firstColor >> 16 & 255) * firstAlpha >> 8) + ((secondColor >> 16 & 255) * secondAlpha >> 8));
            byte green = (byte)(((firstColor >> 8 & 255) * firstAlpha >> 8) + ((secondColor >> 8 & 255) * secondAlpha >> 8));
            byte blue = (byte)(((firstColor & 255) * firstAlpha >> 8) + ((secondColor & 255) * secondAlpha >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }
        /// <summary>
        /// Computes exactly the same per-channel weighted sum as MixArgb, with the same byte
        /// truncation and packing.
        /// </summary>
        internal static int CombineArgb(int firstColor, int firstAlpha, int secondColor, int secondAlpha) {
            byte alpha = (byte)(((firstColor >> 24 & 255) * firstAlpha >> 8) + ((secondColor >> 24 & 255) * secondAlpha >> 8));
            byte red = (byte)(((firstColor >> 16 & 255) * firstAlpha >> 8) + ((secondColor >> 16 & 255) * secondAlpha >> 8));
            byte green = (byte)(((firstColor >> 8 & 255) * firstAlpha >> 8) + ((secondColor >> 8 & 255) * secondAlpha >> 8));
            byte blue = (byte)(((firstColor & 255) * firstAlpha >> 8) + ((secondColor & 255) * secondAlpha >> 8));
            return (alpha << 24) + (red << 16) + (green << 8) + blue;
        }
        /// <summary>
        /// Linear interpolation with the weight in 256ths: weight 256 gives first and 0 gives
        /// second. For first 200, second 100 and weight 128, (12800 + 25600) &gt;&gt; 8 = 150.
        /// </summary>
        internal static int Interpolate(int first, int second, int weight) {
            return ((first - second) * weight + (second << 8) >> 8);
        }
        /// <summary>
        /// Rounded first * second / 255 without division: adding 128, then adding product &gt;&gt;
        /// 8 before the final shift, corrects the 256 divisor. 255 * 255 gives 65153, then 65407
        /// &gt;&gt; 8 = 255; 128 * 128 gives 64.
        /// </summary>
        internal static int Multiply(int first, int second) {
            int product = first * second + 128;
            return product + (product >> 8) >> 8;
        }
        /// <summary>
        /// Computes a + b - ab/255, so 0 with any value returns the other value and 255 returns
        /// 255.
        /// </summary>
        internal static int Screen(int first, int second) {
            return first + second - Multiply(first, second);
        }
        /// <summary>
        /// Sources up to 127 multiply the backdrop by twice the source; brighter sources screen it
        /// with 2 * source - 255, e.g. source 200 screens with 145. For in-range inputs both
        /// doubled values stay within 0..255.
        /// </summary>
        internal static int HardLight(int backdrop, int source) {
            int doubledSource = source << 1;
            if (source <= 127) {
                return Multiply(backdrop, doubledSource);
            }
            return Screen(backdrop, doubledSource - 255);
        }
        /// <summary>
        /// After inverting the source, returns rounded backdrop * 255 / inverted source, clamped to
        /// 255. For a non-negative backdrop, an inverted source of 0 always takes the clamp branch,
        /// so the division never sees zero. Backdrop 100 with source 55 gives 51200 / 400 = 128.
        /// </summary>
        internal static int ColorDodge(int backdrop, int source) {
            source = 255 - source;
            if (backdrop == 0)
                return 0;
            else if (backdrop >= source)
                return 255;
            else
                return (510 * backdrop + source) / (source << 1);
        }
        /// <summary>
        /// Mirrors ColorDodge on the inverted backdrop: a backdrop of 255 returns 255, and a source
        /// of 0 always takes the branch returning 0, so division is never by zero. Backdrop 200
        /// with source 110 inverts to 55 and yields 255 - 28160 / 220 = 127.
        /// </summary>
        internal static int ColorBurn(int backdrop, int source) {
            backdrop = 255 - backdrop;
            if (backdrop == 0)
                return 255;
            else if (backdrop >= source)
                return 0;
            else
                return 255 - ((510 * backdrop + source) / (source << 1));
        }
        /// <summary>
        /// Dark sources darken: backdrop minus (255 - 2 * source) * backdrop * (255 - backdrop),
        /// with each product scaled by /255 through Multiply.
        /// </summary>
        internal static int SoftLight(int backdrop, int source) {
            if (source < 128) {
                return backdrop - (Multiply(Multiply(255 - (source << 1), backdrop), 255 - backdrop));
            }
            // Sources of 128 and above move the backdrop toward a target curve. Below 64 it is the
            // cubic ((16x - 12)x + 4)x with x = backdrop / 255, computed in 0..255 units;
            // otherwise it is the square root scaled to 0..255, e.g. backdrop 100 gives
            // (int)Math.Sqrt(25500) = 159.
            int root;
            if (backdrop < 64) {
                root = Multiply(Multiply((backdrop << 4) - 12 * 255, backdrop) + 4 * 255, backdrop);
            }
            else {
                root = (int)Math.Sqrt(255d * backdrop);
            }
            // Moves the backdrop toward root by (2 * source - 255) / 255 of the distance: source
            // 255 reaches root, while source 128 barely moves it.
            return backdrop + Multiply((source << 1) - 255, (root - backdrop));
        }
        /// <summary>
        /// Keeps the second colour's channel offsets and takes the luminosity of the first.
        /// </summary>
        internal static void ApplyLuminosity(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue) {
            SetLuminosity(red2, green2, blue2, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
        }
        /// <summary>
        /// First gives the second colour the luminosity of the first, then rescales it so its
        /// max-minus-min range matches the first colour's. SetSaturation scales around the colour's
        /// own luminosity, so the luminosity from the first step is largely kept.
        /// </summary>
        internal static void ApplyLuminosityAndSaturation(int red1, int green1, int blue1, int red2, int green2, int blue2, out int resultRed, out int resultGreen, out int resultBlue) {
            int lumRed;
            int lumGreen;
            int lumBlue;
            SetLuminosity(red2, green2, blue2, red1, green1, blue1, out lumRed, out lumGreen, out lumBlue);
            SetSaturation(lumRed, lumGreen, lumBlue, red1, green1, blue1, out resultRed, out resultGreen, out resultBlue);
        }
        /// <summary>
        /// Shifts all three channels by the luminosity difference, then, if any channel fell out of
        /// range, pulls them back toward the target luminosity.
        /// </summary>
        internal static void SetLuminosity(int red, int green, int blue, int lumRed, int lumGreen, int lumBlue, out int resultRed, out int resultGreen, out int resultBlue) {
            // The weights sum to 256, so the shift divides by 256, with +128 for rounding.
            int delta = (lumRed - red) * 77 + (lumGreen - green) * 151 + (lumBlue - blue) * 28 + 128 >> 8;
            int scale;
            int newRed = red + delta;
            int newGreen = green + delta;
            int newBlue = blue + delta;
            // Bit 8 is set for 256..511 and, in two's complement, for -256..-1, so this test
            // catches any channel outside 0..255 within those bounds.
            if (((newRed | newGreen | newBlue) & 256) != 0) {
                int luminosity = (lumRed * 77 + lumGreen * 151 + lumBlue * 28 + 128) >> 8;
                // For in-range inputs a positive shift can only overflow upward, so the largest
                // channel maps to 255; otherwise the smallest maps to 0. The scale is a 16.16
                // fixed-point ratio, and because the stray channel lies beyond the luminosity its
                // divisor is non-zero.
                if (delta > 0) {
                    int maxValue = Math.Max(newRed, Math.Max(newGreen, newBlue));
                    scale = ((255 - luminosity) << 16) / (maxValue - luminosity);
                }
                else {
                    int minValue = Math.Min(newRed, Math.Min(newGreen, newBlue));
                    scale = (luminosity << 16) / (luminosity - minValue);
                }
                // Each channel keeps its distance from the luminosity times the scale, with +32768
                // rounding the 16.16 product. For example, red 305 with luminosity 200 and scale
                // (55 << 16) / 105 comes back to 255.
                newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }
        /// <summary>
        /// Gives the colour the max-minus-min range of the sat triple while keeping its own
        /// luminosity, then squeezes channels back into 0..255 when needed.
        /// </summary>
        internal static void SetSaturation(int red, int green, int blue, int satRed, int satGreen, int satBlue, out int resultRed, out int resultGreen, out int resultBlue) {
            int minValue = Math.Min(red, Math.Min(green, blue));
            int maxValue = Math.Max(red, Math.Max(green, blue));
            // A grey colour has no spread to stretch, so all three outputs become its green value
            // and the target range is ignored.
            if (minValue == maxValue) {
                resultRed = green;
                resultGreen = green;
                resultBlue = green;
                return;
            }
            int minSaturation = Math.Min(satRed, Math.Min(satGreen, satBlue));
            int luminosity;
            // Ratio of target range to own range in 16.16 fixed point; after the grey check,
            // maxValue - minValue is non-zero.
            int scale = (((Math.Max(satRed, Math.Max(satGreen, satBlue)) - minSaturation) << 16) / (maxValue - minValue));
            luminosity = (red * 77 + green * 151 + blue * 28 + 128 >> 8);
            int newRed = luminosity + ((red - luminosity) * scale + 32768 >> 16);
            int newGreen = luminosity + ((green - luminosity) * scale + 32768 >> 16);
            int newBlue = luminosity + ((blue - luminosity) * scale + 32768 >> 16);
            // Uses the same bit-8 test as SetLuminosity, but overflow can happen on either side
            // here. Both a scale pulling the minimum to 0 and one pulling the maximum to 255 are
            // computed, with 65536 (1.0) for a side already in range, and the smaller wins so both
            // ends fit.
            if (((newRed | newGreen | newBlue) & 256) != 0) {
                int lowScale;
                int highScale;
                int minResult = Math.Min(newRed, Math.Min(newGreen, newBlue));
                int maxResult = Math.Max(newRed, Math.Max(newGreen, newBlue));
                if (minResult < 0)
                    lowScale = (luminosity << 16) / (luminosity - minResult);
                else
                    lowScale = 65536;
                if (maxResult > 255)
                    highScale = ((255 - luminosity) << 16) / (maxResult - luminosity);
                else
                    highScale = 65536;
                scale = Math.Min(lowScale, highScale);
                newRed = luminosity + ((newRed - luminosity) * scale + 32768 >> 16);
                newGreen = luminosity + ((newGreen - luminosity) * scale + 32768 >> 16);
                newBlue = luminosity + ((newBlue - luminosity) * scale + 32768 >> 16);
            }
            resultRed = newRed;
            resultGreen = newGreen;
            resultBlue = newBlue;
        }
    }

    /// <summary>
    /// Base class for drawing back ends: it keeps a tree of PdfRenderNode values and a cursor into
    /// it, while every drawing and state callback is an empty virtual for subclasses to override.
    /// </summary>
    class RenderTarget {
        protected PdfRenderNode rootNode;
        protected PdfRenderNode currentNode;
        internal RenderTarget()
            : base() {
            // The root carries command None and a newly constructed PdfMatrix as its CTM, and
            // serves as the current node until a subclass moves the cursor.
            rootNode = new PdfRenderNode(PdfRenderCommand.None);
            rootNode.CTM = new PdfMatrix();
            currentNode = rootNode;
        }
        internal PdfRenderNode RootNode {
            get {
                return rootNode;
            }
            // Replacing the root does not move currentNode, which keeps pointing at the node it
            // held before.
            set {
                rootNode = value;
            }
        }
        internal PdfRenderNode CurrentNode {
            get {
                return currentNode;
            }
        }
        /// <summary>
        /// EditorBrowsable(Never) hides these callbacks from IntelliSense; none has a body, so
        /// calling any of them on the base class does nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SaveGraphicsState(PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RestoreGraphicsState(PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdateGraphicsState(PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void StrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, bool flag) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void FillAndStrokePath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ClipPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfFillMode fillMode, bool flag) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DrawPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndPath() {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DrawShading(GraphicShading shading, PdfRenderingGraphicsState state, bool firstFlag, bool secondFlag) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DrawImage(GraphicImage image, PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DrawImageMask(GraphicImage image, PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginPattern(GraphicPattern pattern, PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndPattern(GraphicPattern pattern) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void DrawTransformedPath(ExtensibleGraphicPath path, PdfRenderingGraphicsState state, PdfMatrix matrix, bool flag) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginArea(double[] values, PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndArea(PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void HideArea(PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginGroup(double[] values, PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndGroup(PdfRenderingGraphicsState state) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void BeginTransparencyGroup(double[] firstValues, double[] secondValues, PdfRenderingGraphicsState state, PdfTransparencyGroup group) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void EndTransparencyGroup(PdfRenderingGraphicsState state, PdfTransparencyGroup group) {

        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void Finish() {

        }
    }

    /// <summary>
    /// Builds a four-corner path from a bounds array read as x0, y0, x1, y1, so the array must hold
    /// at least four values.
    /// </summary>
    class RectanglePath : ExtensibleGraphicPath {
        internal RectanglePath(double[] bounds)
            : base(8) {
            // Corners run (x0, y0), (x1, y0), (x1, y1), (x0, y1), with each edge changing one
            // coordinate.
            points[0] = bounds[0];
            points[1] = bounds[1];
            points[2] = bounds[2];
            points[3] = bounds[1];
            points[4] = bounds[2];
            points[5] = bounds[3];
            points[6] = bounds[0];
            points[7] = bounds[3];
            // The point count is taken from the array length, which has to equal the eight
            // coordinates written above.
            pointsCount = points.Length;
            pointsStart = 0;
            // Five operator codes for four points; operatorsCount must stay at 5 to match the
            // entries set here.
            operators[0] = 0;
            operators[1] = 1;
            operators[2] = 1;
            operators[3] = 1;
            operators[4] = 5;
            operatorsCount = 5;
            operatorsStart = 0;
        }
        /// <summary>
        /// Overridden with an empty body, so the call does nothing for this path.
        /// </summary>
        internal override void EnableXmlFile() {

        }
    }

    /// <summary>
    /// Mutable pair of doubles; the parameterless constructor leaves both coordinates at 0.
    /// </summary>
    class DoublePoint {
        private double x;
        private double y;
        internal DoublePoint()
            : base() {
        }
        internal DoublePoint(double x, double y)
            : base() {
            this.x = x;
            this.y = y;
        }
        internal double X {
            get {
                return x;
            }
            set {
                x = value;
            }
        }
        internal double Y {
            get {
                return y;
            }
            set {
                y = value;
            }
        }
    }
}

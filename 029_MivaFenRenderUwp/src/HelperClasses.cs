using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Reads the packed vertex stream of a mesh-type shading: each vertex is a flag, an x/y pair
    /// and colour components, mapped through the Decode ranges and converted to RGB.
    /// </summary>
    internal class WindowInvoker
    {
        private int valuesDisposed;
        private int activeTimer;
        private int currentContainer;
        private int previousReason;
        private int timerCollection;
        private int generatorCount;
        private double rootData;
        private double colorInitialized;
        private double previousNode;
        private double urlMap;
        private double[] windowInstance;
        private double[] previousNames;
        private PdfColorSpace containerCollection;
        private PdfFunction[] addressToken;
        private BitStreamReader variableDisposed;

        internal WindowInvoker() { }

        internal bool IncreaseConnection
        {
            get
            {
                return variableDisposed.NoMoreData;
            }
        }

        /// <summary>
        /// Loads bit widths, Decode ranges, colour space and functions from the shading stream and
        /// prepares the bit reader. Returns false when the shading is not a stream, a width is
        /// zero, there are more than 8 components, or the Decode array has the wrong length.
        /// </summary>
        internal bool ShowNode(Rendering.Core.GraphicShading valuesDisposed)
        {
            PdfCosStream shadingStream = valuesDisposed.CosShading as PdfCosStream;

            if (shadingStream == null)
                return false;

            // BitsPerCoordinate defaults to 0, so a stream without it is rejected by the zero
            // check below.
            this.valuesDisposed = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);

            activeTimer = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);

            currentContainer = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            // A zero width would make the maximum code zero and the decode divisions meaningless.
            if (this.valuesDisposed == 0 || activeTimer == 0)
                return false;

            previousReason = valuesDisposed.ColorSpace.ColorComponentCount;

            // Component values are gathered in a fixed 8-slot buffer, so more than 8 colour
            // components cannot be held.
            if (previousReason > 8)
                return false;

            // With shading functions the vertex carries a single parametric value instead of one
            // value per colour component.
            if (valuesDisposed.Functions.Length != 0)
                previousReason = 1;

            // Largest code for the coordinate width; 32 bits cannot be shifted in an int, so -1
            // (all bits set) is used. Example: 8 bits gives 255.
            timerCollection = this.valuesDisposed == 32 ? -1 : (1 << this.valuesDisposed) - 1;
            // Largest code for a colour component; 10 bits gives 1023.
            generatorCount = (1 << activeTimer) - 1;

            PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode holds xmin, xmax, ymin, ymax, then one min/max pair per colour value, so one
            // component needs 6 entries and three need 10.
            if (decodeArray == null || decodeArray.Length != 4 + previousReason * 2)
                return false;

            rootData = decodeArray.GetElementAsNumber(0);
            colorInitialized = decodeArray.GetElementAsNumber(1);
            previousNode = decodeArray.GetElementAsNumber(2);
            urlMap = decodeArray.GetElementAsNumber(3);

            windowInstance = new double[previousReason];
            previousNames = new double[previousReason];

            // Component ranges start after the four coordinate entries, at index 4 + 2 *
            // component.
            for (int component = 0; component < previousReason; component++)
            {
                windowInstance[component] = decodeArray.GetElementAsNumber(component * 2 + 4);
                previousNames[component] = decodeArray.GetElementAsNumber(component * 2 + 5);
            }

            variableDisposed = new BitStreamReader((Stream)shadingStream.DecodedStream);
            variableDisposed.Init();

            containerCollection = valuesDisposed.ColorSpace;
            addressToken = valuesDisposed.Functions;

            return true;
        }

        /// <summary>
        /// Reads the edge flag; only the low two bits are kept, so the result is always 0 to 3.
        /// </summary>
        private int BuildAspect()
        {
            return variableDisposed.ReadBits(currentContainer) & 3;
        }

        /// <summary>
        /// Maps raw codes linearly into the Decode range: value = min + code * (max - min) /
        /// maxCode. Example: code 128 of 255 with range 0 to 510 gives about 256.
        /// </summary>
        private void TestPane(ref double valuesDisposed, ref double activeTimer)
        {
            valuesDisposed = rootData + (uint)variableDisposed.ReadBits(this.valuesDisposed) * (colorInitialized - rootData) / (uint)timerCollection;
            activeTimer = previousNode + (uint)variableDisposed.ReadBits(this.valuesDisposed) * (urlMap - previousNode) / (uint)timerCollection;
        }

        /// <summary>
        /// Decodes the colour values, runs them through the last shading function if any, and
        /// returns RGB scaled to 0..1.
        /// </summary>
        private void UnregisterRegistry(ref double valuesDisposed, ref double activeTimer, ref double currentContainer, int previousReason)
        {
            int component;
            // Sized for the 8-component limit enforced when loading, so the loop always fits.
            double[] components = new double[8];

            // Loops over the field count, not the parameter of the same name, which is unused
            // here.
            for (component = 0; component < this.previousReason; component++)
                components[component] = windowInstance[component] + variableDisposed.ReadBits(this.activeTimer) * (previousNames[component] - windowInstance[component]) / generatorCount;

            byte[] rgb = new byte[3];

            if (addressToken.Length == 1)
                components = addressToken[0].Calculate(components);
            else if (addressToken.Length != 0)
            {
                double[] input = components;
                components = new double[8];
                for (component = 0; component < addressToken.Length; component++)
                    components[component] = addressToken[component].Calculate(input)[0];
            }

            // The converter writes the three RGB bytes; the component count passed is the caller's
            // argument, not the field.
            containerCollection.ConvertToRgb(components, 0, rgb, 0, previousReason);

            valuesDisposed = rgb[0] / 255d;
            activeTimer = rgb[1] / 255d;
            currentContainer = rgb[2] / 255d;
        }

        /// <summary>
        /// Reads one vertex (flag, point, colour) into the given holder, transforms the point by
        /// the matrix and returns the flag.
        /// </summary>
        internal int AllocateDomain(PackageResolver valuesDisposed, PdfMatrix activeTimer, int currentContainer)
        {
            int flag = BuildAspect();

            // Order matters: the stream lays out flag, then coordinates, then colour, and each
            // read consumes bits.
            TestPane(ref valuesDisposed.valuesDisposed, ref valuesDisposed.activeTimer);

            activeTimer.TransformPoint(ref valuesDisposed.valuesDisposed, ref valuesDisposed.activeTimer);

            UnregisterRegistry(ref valuesDisposed.currentContainer, ref valuesDisposed.previousReason,
                ref valuesDisposed.timerCollection, currentContainer);

            // Each vertex starts on a byte boundary, so leftover bits are skipped before the next
            // read.
            variableDisposed.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Reads a run of vertices into the array starting at the given index. Returns false as
        /// soon as the stream runs out, leaving later entries untouched.
        /// </summary>
        internal bool DisposeControl(PackageResolver[] valuesDisposed, int activeTimer, int currentContainer, PdfMatrix previousReason, int timerCollection)
        {
            for (int index = activeTimer; index < activeTimer + currentContainer; index++)
            {
                if (variableDisposed.NoMoreData)
                    return false;

                TestPane(ref valuesDisposed[index].valuesDisposed, ref valuesDisposed[index].activeTimer);

                previousReason.TransformPoint(ref valuesDisposed[index].valuesDisposed, ref valuesDisposed[index].activeTimer);

                UnregisterRegistry(ref valuesDisposed[index].currentContainer, ref valuesDisposed[index].previousReason,
                    ref valuesDisposed[index].timerCollection, timerCollection);

                variableDisposed.ByteAlign();
            }

            return true;
        }
    }

    /// <summary>
    /// Soft-light blending of source pixels onto a destination through an 8-bit coverage mask.
    /// Packed ints hold ARGB from high byte to low; byte buffers hold R, G, B, A.
    /// </summary>
    internal class ConditionFactory : GroupStack
    {
        public ConditionFactory() { }

        /// <summary>
        /// Per-pixel source from a packed ARGB array; pixels with zero coverage or zero resulting
        /// alpha are left unchanged.
        /// </summary>
        internal override void EditView(int[] valuesDisposed, int activeTimer, int currentContainer, int[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen;

            for (int x = 0; x < currentContainer; x++)
            {
                if (generatorCount[rootData + x] != 0)
                {
                    srcAlpha = (byte)(previousReason[timerCollection + x] >> 24 & 255);
                    srcRed = (byte)(previousReason[timerCollection + x] >> 16 & 255);
                    srcGreen = (byte)(previousReason[timerCollection + x] >> 8 & 255);
                    byte srcBlue = (byte)(previousReason[timerCollection + x] & 255);

                    // Source channel times coverage over 255 * 255 = 65025 yields a 0..1 value
                    // premultiplied by coverage. Example: 255 with coverage 128 gives about 0.50.
                    double sRed = srcRed * generatorCount[rootData + x] / 65025d;
                    double sGreen = srcGreen * generatorCount[rootData + x] / 65025d;
                    double sBlue = srcBlue * generatorCount[rootData + x] / 65025d;
                    double sAlpha = srcAlpha * generatorCount[rootData + x] / 65025d;

                    if (sAlpha > 0)
                    {
                        dstAlpha = (byte)(valuesDisposed[activeTimer + x] >> 24 & 255);
                        dstRed = (byte)(valuesDisposed[activeTimer + x] >> 16 & 255);
                        dstGreen = (byte)(valuesDisposed[activeTimer + x] >> 8 & 255);
                        dstBlue = (byte)(valuesDisposed[activeTimer + x] & 255);

                        double dRed = dstRed / 255d;
                        double dGreen = dstGreen / 255d;
                        double dBlue = dstBlue / 255d;
                        // A fully transparent destination is treated as alpha 1 so the divisions
                        // by dAlpha below never divide by zero.
                        double dAlpha = (dstAlpha == 0 ? 1 : dstAlpha) / 255d;

                        // Coverage below full scales the source alpha used for the result alpha;
                        // +255 then >> 8 approximates division by 255.
                        if (generatorCount[rootData + x] < 255)
                            srcAlpha = (byte)((srcAlpha * generatorCount[rootData + x] + 255) >> 8);

                        // Three soft-light branches: darkening when the source is below half its
                        // alpha, and for lighter sources either a polynomial for dark destinations
                        // (at most an eighth of alpha) or a square-root curve.
                        if (2d * sRed < sAlpha)
                            dRed = dRed * (sAlpha + (1d - dRed / dAlpha) * (2d * sRed - sAlpha)) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                        else
                        {
                            if (8d * dRed <= dAlpha)
                                dRed = dRed * (sAlpha + (1d - dRed / dAlpha) * (2d * sRed - sAlpha) * (3d - 8d * dRed / dAlpha)) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                            else
                                dRed = dRed * sAlpha +
                                    (Math.Sqrt(dRed / dAlpha) * dAlpha - dRed) * (2d * sRed - sAlpha) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                        }

                        if (2d * sGreen < sAlpha)
                            dGreen = dGreen * (sAlpha + (1d - dGreen / dAlpha) * (2d * sGreen - sAlpha)) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                        else
                        {
                            if (8d * dGreen <= dAlpha)
                                dGreen = dGreen * (sAlpha + (1d - dGreen / dAlpha) * (2d * sGreen - sAlpha) * (3d - 8d * dGreen / dAlpha)) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                            else
                                dGreen = dGreen * sAlpha +
                                    (Math.Sqrt(dGreen / dAlpha) * dAlpha - dGreen) * (2d * sGreen - sAlpha) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                        }

                        if (2d * sBlue < sAlpha)
                            dBlue = dBlue * (sAlpha + (1d - dBlue / dAlpha) * (2d * sBlue - sAlpha)) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                        else
                        {
                            if (8d * dBlue <= dAlpha)
                                dBlue = dBlue * (sAlpha + (1d - dBlue / dAlpha) * (2d * sBlue - sAlpha) * (3d - 8d * dBlue / dAlpha)) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                            else
                                dBlue = dBlue * sAlpha +
                                    (Math.Sqrt(dBlue / dAlpha) * dAlpha - dBlue) * (2d * sBlue - sAlpha) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                        }

                        // Rounds to nearest; the results are assumed to stay within 0..1 before
                        // the byte cast.
                        dstRed = (byte)(dRed * 255d + 0.5);
                        dstGreen = (byte)(dGreen * 255d + 0.5);
                        dstBlue = (byte)(dBlue * 255d + 0.5);

                        // Result alpha = src + dst - src * dst / 255. Example: 128 and 128 give
                        // 192.
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                        valuesDisposed[activeTimer + x] =
                            (dstAlpha << 24) +
                            (dstRed << 16) +
                            (dstGreen << 8) +
                             dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Same blend with one constant ARGB colour for the whole span.
        /// </summary>
        internal override void EditView(int[] valuesDisposed, int activeTimer, int currentContainer, int previousReason, byte[] timerCollection, int generatorCount)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;

            byte srcAlpha = (byte)(previousReason >> 24 & 255);
            byte srcRed = (byte)(previousReason >> 16 & 255);
            byte srcGreen = (byte)(previousReason >> 8 & 255);
            byte srcBlue = (byte)(previousReason & 255);

            for (int x = 0; x < currentContainer; x++)
            {
                if (timerCollection[generatorCount + x] != 0)
                {

                    double sRed = srcRed * timerCollection[generatorCount + x] / 65025d;
                    double sGreen = srcGreen * timerCollection[generatorCount + x] / 65025d;
                    double sBlue = srcBlue * timerCollection[generatorCount + x] / 65025d;
                    double sAlpha = srcAlpha * timerCollection[generatorCount + x] / 65025d;

                    if (sAlpha > 0)
                    {
                        dstAlpha = (byte)(valuesDisposed[activeTimer + x] >> 24 & 255);
                        dstRed = (byte)(valuesDisposed[activeTimer + x] >> 16 & 255);
                        dstGreen = (byte)(valuesDisposed[activeTimer + x] >> 8 & 255);
                        dstBlue = (byte)(valuesDisposed[activeTimer + x] & 255);

                        double dRed = dstRed / 255d;
                        double dGreen = dstGreen / 255d;
                        double dBlue = dstBlue / 255d;
                        double dAlpha = (dstAlpha == 0 ? 1 : dstAlpha) / 255d;

                        // Kept separate from srcAlpha because the colour is reused for every pixel
                        // and must not be reduced cumulatively.
                        byte pixelAlpha = srcAlpha;
                        if (timerCollection[generatorCount + x] < 255)
                            pixelAlpha = (byte)((srcAlpha * timerCollection[generatorCount + x] + 255) >> 8);

                        if (2d * sRed < sAlpha)
                            dRed = dRed * (sAlpha + (1d - dRed / dAlpha) * (2d * sRed - sAlpha)) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                        else
                        {
                            if (8d * dRed <= dAlpha)
                                dRed = dRed * (sAlpha + (1d - dRed / dAlpha) * (2d * sRed - sAlpha) * (3d - 8d * dRed / dAlpha)) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                            else
                                dRed = dRed * sAlpha +
                                    (Math.Sqrt(dRed / dAlpha) * dAlpha - dRed) * (2d * sRed - sAlpha) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                        }

                        if (2d * sGreen < sAlpha)
                            dGreen = dGreen * (sAlpha + (1d - dGreen / dAlpha) * (2d * sGreen - sAlpha)) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                        else
                        {
                            if (8d * dGreen <= dAlpha)
                                dGreen = dGreen * (sAlpha + (1d - dGreen / dAlpha) * (2d * sGreen - sAlpha) * (3d - 8d * dGreen / dAlpha)) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                            else
                                dGreen = dGreen * sAlpha +
                                    (Math.Sqrt(dGreen / dAlpha) * dAlpha - dGreen) * (2d * sGreen - sAlpha) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                        }

                        if (2d * sBlue < sAlpha)
                            dBlue = dBlue * (sAlpha + (1d - dBlue / dAlpha) * (2d * sBlue - sAlpha)) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                        else
                        {
                            if (8d * dBlue <= dAlpha)
                                dBlue = dBlue * (sAlpha + (1d - dBlue / dAlpha) * (2d * sBlue - sAlpha) * (3d - 8d * dBlue / dAlpha)) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                            else
                                dBlue = dBlue * sAlpha +
                                    (Math.Sqrt(dBlue / dAlpha) * dAlpha - dBlue) * (2d * sBlue - sAlpha) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                        }

                        dstRed = (byte)(dRed * 255d + 0.5);
                        dstGreen = (byte)(dGreen * 255d + 0.5);
                        dstBlue = (byte)(dBlue * 255d + 0.5);
                        dstAlpha = (byte)(pixelAlpha + dstAlpha - ((pixelAlpha * dstAlpha + 255) >> 8));

                        valuesDisposed[activeTimer + x] =
                            (dstAlpha << 24) +
                            (dstRed << 16) +
                            (dstGreen << 8) +
                             dstBlue;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form: four bytes per pixel in R, G, B, A order at the given offsets.
        /// </summary>
        internal override void EditView(byte[] valuesDisposed, int activeTimer, int currentContainer, byte[] previousReason, int timerCollection, byte[] generatorCount, int rootData)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen;

            for (int x = 0; x < currentContainer; x++)
            {
                if (generatorCount[rootData + x] != 0)
                {
                    srcAlpha = previousReason[timerCollection + 4 * x + 3];
                    srcRed = previousReason[timerCollection + 4 * x];
                    srcGreen = previousReason[timerCollection + 4 * x + 1];
                    byte srcBlue = previousReason[timerCollection + 4 * x + 2];

                    double sRed = srcRed * generatorCount[rootData + x] / 65025d;
                    double sGreen = srcGreen * generatorCount[rootData + x] / 65025d;
                    double sBlue = srcBlue * generatorCount[rootData + x] / 65025d;
                    double sAlpha = srcAlpha * generatorCount[rootData + x] / 65025d;

                    if (sAlpha > 0)
                    {
                        dstRed = valuesDisposed[activeTimer + 4 * x];
                        dstGreen = valuesDisposed[activeTimer + 4 * x + 1];
                        dstBlue = valuesDisposed[activeTimer + 4 * x + 2];
                        dstAlpha = valuesDisposed[activeTimer + 4 * x + 3];

                        double dRed = dstRed / 255d;
                        double dGreen = dstGreen / 255d;
                        double dBlue = dstBlue / 255d;
                        double dAlpha = (dstAlpha == 0 ? 1 : dstAlpha) / 255d;

                        if (generatorCount[rootData + x] < 255)
                            srcAlpha = (byte)((srcAlpha * generatorCount[rootData + x] + 255) >> 8);

                        if (2d * sRed < sAlpha)
                            dRed = dRed * (sAlpha + (1d - dRed / dAlpha) * (2d * sRed - sAlpha)) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                        else
                        {
                            if (8d * dRed <= dAlpha)
                                dRed = dRed * (sAlpha + (1d - dRed / dAlpha) * (2d * sRed - sAlpha) * (3d - 8d * dRed / dAlpha)) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                            else
                                dRed = dRed * sAlpha +
                                    (Math.Sqrt(dRed / dAlpha) * dAlpha - dRed) * (2d * sRed - sAlpha) + sRed * (1d - dAlpha) + dRed * (1d - sAlpha);
                        }

                        if (2d * sGreen < sAlpha)
                            dGreen = dGreen * (sAlpha + (1d - dGreen / dAlpha) * (2d * sGreen - sAlpha)) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                        else
                        {
                            if (8d * dGreen <= dAlpha)
                                dGreen = dGreen * (sAlpha + (1d - dGreen / dAlpha) * (2d * sGreen - sAlpha) * (3d - 8d * dGreen / dAlpha)) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                            else
                                dGreen = dGreen * sAlpha +
                                    (Math.Sqrt(dGreen / dAlpha) * dAlpha - dGreen) * (2d * sGreen - sAlpha) + sGreen * (1d - dAlpha) + dGreen * (1d - sAlpha);
                        }

                        if (2d * sBlue < sAlpha)
                            dBlue = dBlue * (sAlpha + (1d - dBlue / dAlpha) * (2d * sBlue - sAlpha)) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                        else
                        {
                            if (8d * dBlue <= dAlpha)
                                dBlue = dBlue * (sAlpha + (1d - dBlue / dAlpha) * (2d * sBlue - sAlpha) * (3d - 8d * dBlue / dAlpha)) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                            else
                                dBlue = dBlue * sAlpha +
                                    (Math.Sqrt(dBlue / dAlpha) * dAlpha - dBlue) * (2d * sBlue - sAlpha) + sBlue * (1d - dAlpha) + dBlue * (1d - sAlpha);
                        }

                        dstRed = (byte)(dRed * 255d + 0.5);
                        dstGreen = (byte)(dGreen * 255d + 0.5);
                        dstBlue = (byte)(dBlue * 255d + 0.5);
                        dstAlpha = (byte)(srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255) >> 8));

                        valuesDisposed[activeTimer + 4 * x] = dstRed;
                        valuesDisposed[activeTimer + 4 * x + 1] = dstGreen;
                        valuesDisposed[activeTimer + 4 * x + 2] = dstBlue;
                        valuesDisposed[activeTimer + 4 * x + 3] = dstAlpha;
                    }
                }
            }
        }

        /// <summary>
        /// Byte-buffer form with a single constant ARGB source colour.
        /// </summary>
        internal override void EditView(byte[] valuesDisposed, int activeTimer, int currentContainer, int previousReason,
            byte[] timerCollection,
            int generatorCount)
        {
            byte dstAlpha, dstRed, dstGreen, dstBlue;

            byte srcAlpha = (byte) (previousReason >> 24 & 255);
            byte srcRed = (byte) ((previousReason >> 16) & 255);
            byte srcGreen = (byte) ((previousReason >> 8) & 255);
            byte srcBlue = (byte) (previousReason & 255);

            for (int x = 0; x < currentContainer; x++)
            {
                if (timerCollection[generatorCount + x] != 0)
                {
                    double sRed = srcRed*timerCollection[generatorCount + x]/65025d;
                    double sGreen = srcGreen*timerCollection[generatorCount + x]/65025d;
                    double sBlue = srcBlue*timerCollection[generatorCount + x]/65025d;
                    double sAlpha = srcAlpha*timerCollection[generatorCount + x]/65025d;

                    if (sAlpha > 0)
                    {
                        dstRed = valuesDisposed[activeTimer + 4 * x];
                        dstGreen = valuesDisposed[activeTimer + 4 * x + 1];
                        dstBlue = valuesDisposed[activeTimer + 4 * x + 2];
                        dstAlpha = valuesDisposed[activeTimer + 4 * x + 3];

                        double dRed = dstRed/255d;
                        double dGreen = dstGreen/255d;
                        double dBlue = dstBlue/255d;
                        double dAlpha = (dstAlpha == 0 ? 1 : dstAlpha)/255d;

                        // A copy per pixel so the shared source alpha stays unscaled for later
                        // pixels.
                        byte pixelAlpha = srcAlpha;
                        if (timerCollection[generatorCount + x] < 255)
                            pixelAlpha = (byte) ((srcAlpha*timerCollection[generatorCount + x] + 255) >> 8);

                        if (2d*sRed < sAlpha)
                            dRed = dRed*(sAlpha + (1d - dRed/dAlpha)*(2d*sRed - sAlpha)) + sRed*(1d - dAlpha) + dRed*(1d - sAlpha);
                        else
                        {
                            if (8d*dRed <= dAlpha)
                                dRed = dRed*(sAlpha + (1d - dRed/dAlpha)*(2d*sRed - sAlpha)*(3d - 8d*dRed/dAlpha)) + sRed*(1d - dAlpha) + dRed*(1d - sAlpha);
                            else
                                dRed = dRed*sAlpha +
                                    (Math.Sqrt(dRed/dAlpha)*dAlpha - dRed)*(2d*sRed - sAlpha) + sRed*(1d - dAlpha) + dRed*(1d - sAlpha);
                        }

                        if (2d*sGreen < sAlpha)
                            dGreen = dGreen*(sAlpha + (1d - dGreen/dAlpha)*(2d*sGreen - sAlpha)) + sGreen*(1d - dAlpha) + dGreen*(1d - sAlpha);
                        else
                        {
                            if (8d*dGreen <= dAlpha)
                                dGreen = dGreen*(sAlpha + (1d - dGreen/dAlpha)*(2d*sGreen - sAlpha)*(3d - 8d*dGreen/dAlpha)) + sGreen*(1d - dAlpha) + dGreen*(1d - sAlpha);
                            else
                                dGreen = dGreen*sAlpha +
                                    (Math.Sqrt(dGreen/dAlpha)*dAlpha - dGreen)*(2d*sGreen - sAlpha) + sGreen*(1d - dAlpha) + dGreen*(1d - sAlpha);
                        }

                        if (2d*sBlue < sAlpha)
                            dBlue = dBlue*(sAlpha + (1d - dBlue/dAlpha)*(2d*sBlue - sAlpha)) + sBlue*(1d - dAlpha) + dBlue*(1d - sAlpha);
                        else
                        {
                            if (8d*dBlue <= dAlpha)
                                dBlue = dBlue*(sAlpha + (1d - dBlue/dAlpha)*(2d*sBlue - sAlpha)*(3d - 8d*dBlue/dAlpha)) + sBlue*(1d - dAlpha) + dBlue*(1d - sAlpha);
                            else
                                dBlue = dBlue*sAlpha +
                                    (Math.Sqrt(dBlue/dAlpha)*dAlpha - dBlue)*(2d*sBlue - sAlpha) + sBlue*(1d - dAlpha) + dBlue*(1d - sAlpha);
                        }

                        dstRed = (byte) (dRed*255d + 0.5);
                        dstGreen = (byte) (dGreen*255d + 0.5);
                        dstBlue = (byte) (dBlue*255d + 0.5);
                        dstAlpha = (byte)(pixelAlpha + dstAlpha - ((pixelAlpha * dstAlpha + 255) >> 8));

                        valuesDisposed[activeTimer + 4 * x] = dstRed;
                        valuesDisposed[activeTimer + 4 * x + 1] = dstGreen;
                        valuesDisposed[activeTimer + 4 * x + 2] = dstBlue;
                        valuesDisposed[activeTimer + 4 * x + 3] = dstAlpha;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds one decoded vertex: the first two fields are the transformed point, the other three
    /// RGB in 0..1.
    /// </summary>
    internal class PackageResolver
    {
        internal double valuesDisposed;
        internal double activeTimer;
        internal double currentContainer;
        internal double previousReason;
        internal double timerCollection;
    }
}

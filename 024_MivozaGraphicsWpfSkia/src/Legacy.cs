/*
 * Connects a PDF rendering core to SkiaSharp and reads packed vertex data for mesh shadings.
 * TeltanexToken's static constructor hooks the AppDomain resource and assembly resolve events,
 * then loads a companion assembly named after the executing assembly with '&' appended.
 * ResolveAssembly builds that assembly's bytes from a same-named manifest resource, and
 * ResolveResource answers resource lookups from the loaded assembly. NetworkOptions converts
 * paths, matrices, double arrays and 1-bit or paletted images into SkiaSharp or ARGB surface
 * forms. SolutionStack.ExitServer must return true before DisconnectClient or ReplaceBitmap read
 * vertices into PaneService records.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// Loads the companion assembly that is embedded as a manifest resource
    /// and resolves its resources.
    /// </summary>
    internal class TeltanexToken
    {
        static readonly Assembly embeddedAssembly = null;

        /// <summary>
        /// Runs once, before the first use of the type; SelectPage exists only to trigger it.
        /// </summary>
        static TeltanexToken()
        {
            // Both handlers are registered before Assembly.Load below. A load by the '&' name
            // cannot be found by normal probing, so it depends on ResolveAssembly being already
            // hooked.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

            var executingAssembly = Assembly.GetExecutingAssembly();
            var name = GetEmbeddedName(executingAssembly);
            embeddedAssembly = Assembly.Load(name);
        }

        /// <summary>
        /// Constructs a new instance of the TeltanexToken class.
        /// </summary>
        public TeltanexToken()
        {
        }

        /// <summary>
        /// Does nothing - here just to force the static constructor to run.
        /// </summary>
        internal static void SelectPage()
        {
        }

        // tries to get and load the embedded assembly
        static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var name = GetEmbeddedName(executingAssembly);

            // StartsWith lets a request carrying version or culture details after the simple name
            // still match. Any other request returns null, so other handlers or default probing
            // decide.
            if (args.Name.StartsWith(name))
            {
                // The resource name is the same '&' name used for the assembly request.
                var stream = executingAssembly.GetManifestResourceStream(name);
                byte[] rawArchive = OptionsInfo.SplitAspect(97, stream);
                // Loading from a byte array means the resulting assembly has no file location on
                // disk.
                return Assembly.Load(rawArchive);
            }

            return null;
        }

        static string GetEmbeddedName(Assembly assembly)
        {
            var assemblyName = assembly.FullName;

            // A name without a comma is kept whole.
            int comma = assemblyName.IndexOf(',');
            if (comma >= 0)
            {
                assemblyName = assemblyName.Substring(0, comma);
            }

            return assemblyName + '&';
        }

        // returns the embedded assembly when it holds the requested resource
        static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            // While the static constructor is still running, this is null and no resource is
            // claimed.
            if (embeddedAssembly != null)
            {
                // Linear scan with an exact, case-sensitive match against the requested resource
                // name.
                foreach (string resource in embeddedAssembly.GetManifestResourceNames())
                {
                    if (resource == args.Name)
                        return embeddedAssembly;
                }

                return null;
            }

            return embeddedAssembly;
        }
    }

    /// <summary>
    /// Static converters from the PDF rendering types to SkiaSharp types and ARGB pixel surfaces.
    /// </summary>
    internal class NetworkOptions
    {
        /// <summary>
        /// Constructs a new instance of the NetworkOptions class.
        /// </summary>
        public NetworkOptions()
        {
        }

        /// <summary>
        /// Walks operators from OperatorsStart for OperatorsCount entries and consumes Points from
        /// PointsStart. MoveTo and LineTo take 2 values, BezierTo123 takes 6, BezierTo23 and
        /// BezierTo13 take 4, and CloseFigure takes none. For example, MoveTo, LineTo, CloseFigure
        /// with points 0,0,10,0 gives M0,0 L10,0 Z. Unlisted operators consume no points.
        /// </summary>
        internal static SkiaSharp.SKPath FreeContext(Pdf.Rendering.Core.GraphicPath graphicPath)
        {
            SkiaSharp.SKPath path = new SkiaSharp.SKPath();

            // The current point is tracked because BezierTo23 uses it as its first control point.
            float currentX = 0;
            float currentY = 0;

            float x1, y1, x2, y2, x3, y3;

            var pointIndex = graphicPath.PointsStart;

            for (int i = graphicPath.OperatorsStart; i < graphicPath.OperatorsStart + graphicPath.OperatorsCount; ++i)
            {
                switch (graphicPath.Operators[i])
                {
                    case Pdf.Rendering.Core.GraphicOperatorType.MoveTo:
                        currentX = (float)graphicPath.Points[pointIndex++];
                        currentY = (float)graphicPath.Points[pointIndex++];
                        path.MoveTo(currentX, currentY);
                        break;
                    case Pdf.Rendering.Core.GraphicOperatorType.LineTo:
                        currentX = (float)graphicPath.Points[pointIndex++];
                        currentY = (float)graphicPath.Points[pointIndex++];
                        path.LineTo(currentX, currentY);
                        break;
                    case Pdf.Rendering.Core.GraphicOperatorType.BezierTo123:
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(x1, y1, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Only the second control point and end point are stored; the first control
                    // point is the current point.
                    case Pdf.Rendering.Core.GraphicOperatorType.BezierTo23:
                        x2 = (float)graphicPath.Points[pointIndex++];
                        y2 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(currentX, currentY, x2, y2, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Only the first control point and end point are stored; the end point is
                    // repeated as the second control point.
                    case Pdf.Rendering.Core.GraphicOperatorType.BezierTo13:
                        x1 = (float)graphicPath.Points[pointIndex++];
                        y1 = (float)graphicPath.Points[pointIndex++];
                        x3 = (float)graphicPath.Points[pointIndex++];
                        y3 = (float)graphicPath.Points[pointIndex++];
                        path.CubicTo(x1, y1, x3, y3, x3, y3);
                        currentX = x3;
                        currentY = y3;
                        break;
                    // Closing leaves currentX and currentY at the last drawn point.
                    case Pdf.Rendering.Core.GraphicOperatorType.CloseFigure:
                        path.Close();
                        break;
                }
            }

            return path;
        }

        /// <summary>
        /// In the row-vector layout, x' = M11·x + M21·y + TX, so M21 feeds SkewX and M12 feeds
        /// SkewY. The perspective entries not set here stay 0 and Persp2 is 1, which keeps the
        /// matrix affine.
        /// </summary>
        internal static SkiaSharp.SKMatrix SelectPage(Pdf.Graphics.PdfMatrix matrix)
        {
            return new SkiaSharp.SKMatrix()
            {
                Persp2 = 1f,
                ScaleX = (float)matrix.M11,
                SkewX = (float)matrix.M21,
                SkewY = (float)matrix.M12,
                ScaleY = (float)matrix.M22,
                TransX = (float)matrix.TX,
                TransY = (float)matrix.TY
            };
        }

        /// <summary>
        /// Element-wise narrowing to float; values lose precision beyond float range. An empty
        /// input gives an empty array.
        /// </summary>
        internal static float[] BuildDockingPane(double[] values)
        {
            float[] result = new float[values.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                result[i] = (float)values[i];
            }
            return result;
        }

        /// <summary>
        /// Expands a 1-bit mask into ARGB pixels. Rows are padded to whole bytes, with the most
        /// significant bit first. color holds R, G, B, A at indices 0 to 3. A set bit takes alpha
        /// color[3] and a clear bit takes alpha 0, but both get the RGB.
        /// </summary>
        internal static Pdf.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int> OrderTeltanex(MivaFen.Rendering.Core.GraphicImage graphicImage, byte[] color)
        {
            var image = graphicImage.Image as Pdf.Rendering.RenderingSurfaces.ImageRenderingSurface;

            var imageStream = image.VisualImage.ImageStream as Pdf.Core.PdfImageStream;

            int width = image.Width;
            int height = image.Height;

            // Only the first strip is read.
            var strip = imageStream.Strips[0];
            // With width 10, each row is 2 bytes, and pixel x=9 is in byte y*2+1 at bit 6.
            var rowBytesL = (width + 7) / 8;

            var result = new Pdf.Rendering.RenderingSurfaces.PdfArgbRenderingSurface<int>(width, height);

            var buffer = result.Bitmap;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; x += 8)
                {
                    var index = y * rowBytesL + x / 8;
                    // A byte beyond the strip skips up to 8 pixels, which keep the surface's
                    // initial value.
                    if (index >= strip.Length)
                    {
                        continue;
                    }
                    var size = Math.Min(width - x, 8);
                    for (int i = 0; i < size; ++i)
                    {
                        var value = (strip[index] >> (7 - i)) & 1;
                        // Multiplication binds tighter than the shift, so alpha is color[3] or 0.
                        // With alpha of 128 or more, the int is negative but keeps the ARGB bit
                        // pattern.
                        buffer[y * width + x + i] = (color[3] * value << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps paletted pixels to ARGB. Each palette entry is 4 bytes: R, G, B, A. Index bytes or
        /// palette entries out of range skip the pixel. BitsPerComponent values other than 8, 4, 2
        /// and 1 leave the surface unfilled.
        /// </summary>
        internal static Pdf.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface DisableMemory(Pdf.Rendering.Core.GraphicImage graphicImage)
        {
            var image = graphicImage.Image as Pdf.Rendering.RenderingSurfaces.ImageRenderingSurface;

            var imageStream = image.VisualImage.ImageStream as Pdf.Core.PdfImageStream;

            int width = image.Width;
            int height = image.Height;
            var palette = image.VisualImage.Palette;

            var result = new Pdf.Rendering.RenderingSurfaces.PdfArgbIntRenderingSurface(width, height);

            var buffer = result.Bitmap;

            var strip = imageStream.Strips[0];
            int index = 0;
            switch (image.VisualImage.BitsPerComponent)
            {
                // One byte per pixel with no row padding, so a pixel's byte offset equals its
                // pixel offset.
                case 8:
                    for (int y = 0; y < height; ++y)
                    {
                        for (int x = 0; x < width; ++x)
                        {
                            if (y * width + x >= strip.Length)
                            {
                                continue;
                            }
                            index = strip[y * width + x];
                            if (4 * index + 3 >= palette.Length)
                            {
                                continue;
                            }
                            buffer[y * width + x] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                        }
                    }

                    break;
                case 4:
                    {
                        // Two pixels per byte, high nibble first, and rows padded to whole bytes.
                        // With width 5, rowL is 3 and x=4 is the high nibble of byte y*3+2.
                        var rowL = (width + 1) / 2;
                        for (int y = 0; y < height; ++y)
                        {
                            for (int x = 0; x < width; x += 2)
                            {
                                var j = y * rowL + x / 2;
                                if (j >= strip.Length)
                                {
                                    continue;
                                }
                                var size = Math.Min(width - x, 2);
                                for (int i = 0; i < size; ++i)
                                {
                                    index = (strip[j] >> (4 * (1 - i))) & 0xF;
                                    if (4 * index + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
                                    buffer[y * width + x + i] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                                }
                            }
                        }
                    }
                    break;
                case 2:
                    {
                        // Four pixels per byte, most significant pair first. With width 5, rowL is
                        // 2.
                        var rowL = (width + 3) / 4;
                        for (int y = 0; y < height; ++y)
                        {
                            for (int x = 0; x < width; x += 4)
                            {
                                var j = y * rowL + x / 4;
                                if (j >= strip.Length)
                                {
                                    continue;
                                }
                                var size = Math.Min(width - x, 4);
                                for (int i = 0; i < size; ++i)
                                {
                                    index = (strip[j] >> (2 * (3 - i))) & 3;
                                    if (4 * index + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
                                    buffer[y * width + x + i] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                                }
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        // Eight pixels per byte, most significant bit first, so only palette
                        // entries 0 and 1 are used.
                        var rowL = (width + 7) / 8;
                        for (int y = 0; y < height; ++y)
                        {
                            for (int x = 0; x < width; x += 8)
                            {
                                var j = y * rowL + x / 8;
                                if (j >= strip.Length)
                                {
                                    continue;
                                }
                                var size = Math.Min(width - x, 8);
                                for (int i = 0; i < size; ++i)
                                {
                                    index = (strip[j] >> (7 - i)) & 1;
                                    if (4 * index + 3 >= palette.Length)
                                    {
                                        continue;
                                    }
                                    buffer[y * width + x + i] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
                                }
                            }
                        }
                    }
                    break;
            }

            return result;
        }
    }

    /// <summary>
    /// A vertex record filled by SolutionStack. rootUserData and nodeCount receive the transformed
    /// x and y. lastCaption, lastFilter and previousManager receive red, green and blue in 0 to 1.
    /// </summary>
    internal class PaneService
    {
        internal double rootUserData;
        internal double nodeCount;
        internal double lastCaption;
        internal double lastFilter;
        internal double previousManager;
    }

    /// <summary>
    /// Decodes a shading's bit-packed vertex stream. ExitServer sets the bit widths, decode ranges
    /// and reader that the other members use.
    /// </summary>
    internal class SolutionStack
    {
        private int bitsPerCoordinate;
        private int bitsPerComponent;
        private int bitsPerFlag;
        private int max;
        private int componentsMax;
        private int channels;

        private double minCoordinateX;
        private double maxCoordinateX;
        private double minCoordinateY;
        private double maxCoordinateY;

        private double[] rangeMin;
        private double[] rangeMax;
        private Pdf.Graphics.PdfColorSpace colorSpace;
        private Pdf.PdfFunctions.PdfFunction[] functions;

        private Pdf.Core.BitStreamReader bitStream;

        internal SolutionStack()
        {

        }

        /// <summary>
        /// Reads the reader state, so it throws if ExitServer has not succeeded.
        /// </summary>
        internal bool DisposeMemory {
            get {
                return bitStream.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false when the shading is not a stream, a bit width is zero, there are more than
        /// 8 components, or the Decode array has the wrong length. On failure, the fields may be
        /// partly set.
        /// </summary>
        internal bool ExitServer(Pdf.Rendering.Core.GraphicShading shading)
        {
            Pdf.Core.Cos.PdfCosStream cosStream = shading.CosShading as Pdf.Core.Cos.PdfCosStream;

            if (cosStream == null)
                return false;

            this.bitsPerCoordinate = (int)cosStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerCoordinate, 0);
            this.bitsPerComponent = (int)cosStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerComponent, 10);
            this.bitsPerFlag = (int)cosStream.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerFlag, 1);

            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
            {
                return false;
            }

            // Get number of components
            this.channels = shading.ColorSpace.ColorComponentCount;
            // ReadColor decodes into a fixed 8-slot buffer, which this bound protects.
            if (this.channels > 8)
            {
                return false;
            }

            // With functions, each vertex carries a single parametric value instead of colour
            // components.
            if (shading.Functions.Length > 0)
            {
                this.channels = 1;
            }

            //get coordinates maximums
            this.max = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;
            
            //get components maximums
            this.componentsMax = (1 << this.bitsPerComponent) - 1;

            Pdf.Core.Cos.PdfCosArray decodeArray = cosStream[Pdf.Core.PdfNames.Decode] as Pdf.Core.Cos.PdfCosArray;

            // Expects xmin, xmax, ymin and ymax, plus a min/max pair per channel. RGB without a
            // function needs 10 numbers; with a function it needs 6.
            if (decodeArray == null || decodeArray.Length != 4 + this.channels * 2)
            {
                return false;// must be invalid
            }

            this.minCoordinateX = decodeArray.GetElementAsNumber(0);
            this.maxCoordinateX = decodeArray.GetElementAsNumber(1);
            this.minCoordinateY = decodeArray.GetElementAsNumber(2);
            this.maxCoordinateY = decodeArray.GetElementAsNumber(3);

            this.rangeMin = new double[this.channels];
            this.rangeMax = new double[this.channels];
            
            for (int i = 0; i < this.channels; i++)
            {
                this.rangeMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                this.rangeMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            this.bitStream = new Pdf.Core.BitStreamReader(cosStream.DecodedStream);
            // The reader must be initialised before any bits are read.
            this.bitStream.Init();

            this.colorSpace = shading.ColorSpace;
            this.functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Masking keeps flags in 0 to 3, whatever BitsPerFlag is.
            return (int)this.bitStream.ReadBits(this.bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear mapping into the decode range. With 8 bits and a range of 0 to 255, a raw 128
            // gives 0 + 128·255/255 = 128.
            x = this.minCoordinateX + (uint)this.bitStream.ReadBits(this.bitsPerCoordinate) * (this.maxCoordinateX - this.minCoordinateX) / (uint)this.max;
            y = this.minCoordinateY + (uint)this.bitStream.ReadBits(this.bitsPerCoordinate) * (this.maxCoordinateY - this.minCoordinateY) / (uint)this.max;
        }

        /// <summary>
        /// The loop uses the channels field, while the parameter is passed only to ConvertToRgb.
        /// The 3-byte buffer receives RGB as 0 to 255.
        /// </summary>
        private void ReadColor(ref double r, ref double g, ref double b, int channels)
        {
            byte[] buf = new byte[3];

            double[] comps = new double[8];
            for (int i = 0; i < this.channels; i++)
            {
                // With 8 bits and a range of 0 to 1, a raw 51 gives 51/255 = 0.2.
                comps[i] = this.rangeMin[i] + this.bitStream.ReadBits(this.bitsPerComponent) * (this.rangeMax[i] - this.rangeMin[i]) / this.componentsMax;
            }

            if (this.functions.Length > 1)
            {
                // One function per colour component; each supplies a single output.
                double[] outputs = new double[this.functions.Length];
                for (int i = 0; i < this.functions.Length; i++)
                {
                    outputs[i] = this.functions[i].Calculate(comps)[0];
                }
                comps = outputs;
            }
            else if (this.functions.Length > 0)
            {
                // The function's output replaces the decoded components.
                comps = this.functions[0].Calculate(comps);
            }

            this.colorSpace.ConvertToRgb(comps, 0, buf, 0, channels);

            // Bytes 255, 128, 0 give 1.0, about 0.502, and 0.0.
            r = buf[0] / 255.0;
            g = buf[1] / 255.0;
            b = buf[2] / 255.0;
        }

        /// <summary>
        /// Reads one free-form vertex in this order: flag, coordinates, colour. Returns the flag to
        /// the caller. The coordinates are transformed in place by the matrix.
        /// </summary>
        internal int DisconnectClient(PaneService vertex, Pdf.Graphics.PdfMatrix matrix, int colorChannels)
        {
            int flag = ReadFlag();
            ReadCoordinates(ref vertex.rootUserData, ref vertex.nodeCount);
            matrix.TransformPoint(ref vertex.rootUserData, ref vertex.nodeCount);
            ReadColor(ref vertex.lastCaption, ref vertex.lastFilter, ref vertex.previousManager, colorChannels);
            // Each vertex starts on a byte boundary, so leftover bits after the colour are
            // dropped.
            bitStream.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Reads count vertices without flags into vertices starting at startIndex, so the array
        /// must have room. Returns false if data runs out before a vertex, leaving the earlier ones
        /// filled.
        /// </summary>
        internal bool ReplaceBitmap(PaneService[] vertices, int startIndex, int count, Pdf.Graphics.PdfMatrix matrix, int colorChannels)
        {
            for (int i = startIndex; i < startIndex + count; ++i)
            {
                if (bitStream.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].rootUserData, ref vertices[i].nodeCount);
                matrix.TransformPoint(ref vertices[i].rootUserData, ref vertices[i].nodeCount);
                ReadColor(ref vertices[i].lastCaption, ref vertices[i].lastFilter, ref vertices[i].previousManager, colorChannels);
                bitStream.ByteAlign();
            }

            return true;
        }
    }
}

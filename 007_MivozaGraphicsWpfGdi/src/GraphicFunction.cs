/*
 * MenuAttribute's static constructor hooks the AppDomain resolve events and then loads an assembly
 * named after the executing assembly with '&' appended. OnAssemblyResolve answers that load from a
 * same-named manifest resource, whose bytes are passed through PackageTable.SelectAssistant.
 * OnResourceResolve then serves resource lookups from the loaded assembly. NetworkOptions reads
 * mesh vertices from a PDF shading stream. OpenToolbar must succeed before any read, because it
 * sets the bit widths, decode ranges and bit reader that CopyDevice (one flagged vertex) and
 * ToggleQueue (a run of unflagged vertices) rely on.
 */
using System;
using System.IO;
using System.Reflection;
using System.IO.Compression;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class MenuAttribute
    {
        /// <summary>
        /// Set once by the static constructor; while it is null, OnResourceResolve returns null for
        /// every request.
        /// </summary>
        private static readonly Assembly resourceAssembly;

        static MenuAttribute()
        {
            // The handlers are attached before the Assembly.Load below, because that load depends
            // on OnAssemblyResolve to supply the bytes.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly assembly = Assembly.GetExecutingAssembly();
            var name = GetResourceName(assembly);
            resourceAssembly = Assembly.Load(name);
        }

        public MenuAttribute()
        {
        }

        internal static void BatchBuildMethod()
        {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly invoke = Assembly.GetExecutingAssembly();
            var name = GetResourceName(invoke);
            // A prefix test lets a request such as "Foo&, Culture=neutral" match the computed name
            // "Foo&". Any other name returns null, so other resolvers still get a chance.
            if (args.Name.StartsWith(name))
            {
                Stream input = invoke.GetManifestResourceStream(name);
                var rawAssembly = PackageTable.SelectAssistant(97, input);
                return Assembly.Load(rawAssembly);
            }

            return null;
        }

        /// <summary>
        /// Keeps the simple name before the first comma and appends '&amp;', so "Foo,
        /// Culture=neutral" becomes "Foo&amp;". A name without a comma is kept whole.
        /// </summary>
        private static string GetResourceName(Assembly assembly)
        {
            string str = assembly.FullName;
            int num = str.IndexOf(',');
            if (num >= 0)
            {
                str = str.Substring(0, num);
            }

            return str + '&';
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // Returns the loaded assembly only when one of its manifest resource names matches the
            // request exactly.
            if (MenuAttribute.resourceAssembly != null)
            {
                foreach (string resourceName in MenuAttribute.resourceAssembly.GetManifestResourceNames())
                {
                    if (resourceName == args.Name)
                    {
                        return MenuAttribute.resourceAssembly;
                    }
                }

                return null;
            }

            return MenuAttribute.resourceAssembly;
        }
    }

    internal class NetworkOptions
    {
        /// <summary>
        /// Bit widths and the largest raw values for packed fields, all set by OpenToolbar.
        /// </summary>
        private int bitsPerCoordinate = 0;
        private int bitsPerComponent = 0;
        private int bitsPerFlag = 0;
        private int componentCount = 0;
        private uint maxCoordinateValue = 0;
        private uint maxComponentValue = 0;

        /// <summary>
        /// Decode range that raw coordinates are scaled into.
        /// </summary>
        private double xMin = 0;
        private double xMax = 0;
        private double yMin = 0;
        private double yMax = 0;

        /// <summary>
        /// Per-component decode ranges, each with componentCount entries.
        /// </summary>
        private double[] componentMin;
        private double[] componentMax;
        private MivaFen.Graphics.PdfColorSpace colorSpace = null;
        private MivaFen.PdfFunctions.PdfFunction[] functions = null;
        private MivaFen.Core.BitStreamReader bitReader = null;

        internal NetworkOptions()
        {
        }

        internal bool OpenDevice
        {
            // Only meaningful after OpenToolbar has succeeded; before that bitReader is null.
            get
            {
                return bitReader.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false and leaves the reader unset if the shading is not a stream, a bit width is
        /// zero, there are more than eight components, or Decode has the wrong length.
        /// </summary>
        internal bool OpenToolbar(MivaFen.Rendering.Core.GraphicShading shading)
        {
            MivaFen.Core.Cos.PdfCosStream stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
            if (stream == null)
            {
                return false;
            }

            bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)stream.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = shading.ColorSpace.ColorComponentCount;
            // The limit of eight matches the fixed eight-slot buffers in ReadColor.
            if (componentCount > 8)
            {
                return false;
            }

            if (shading.Functions.Length != 0)
            {
                // When functions are present, each vertex carries a single value that the
                // functions expand into color.
                componentCount = 1;
            }

            // Thirty-two bits is special-cased because a C# uint shift by 32 wraps to a shift by
            // 0, which would give 0. With 16 bits the maximum is 65535.
            maxCoordinateValue = bitsPerCoordinate == 32 ? uint.MaxValue : ((((uint)1) << bitsPerCoordinate) - 1);
            // With 8 bits per component the maximum is 255.
            maxComponentValue = (((uint)1) << bitsPerComponent) - 1;

            MivaFen.Core.Cos.PdfCosArray decodearray = stream[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;

            // Decode needs x and y ranges plus one pair per component. For example, three
            // components need 10 entries, and the single-value function case needs 6.
            if (decodearray == null || decodearray.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = decodearray.GetElementAsNumber(0);
            xMax = decodearray.GetElementAsNumber(1);
            yMin = decodearray.GetElementAsNumber(2);
            yMax = decodearray.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decodearray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodearray.GetElementAsNumber(i * 2 + 5);
            }

            bitReader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
            // Init is called before any ReadBits call.
            bitReader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Masking keeps the flag in the range 0 to 3, whatever bitsPerFlag is.
            return bitReader.ReadBits(bitsPerFlag) & 3;
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Linear map from raw value to range. For example, 16 bits, raw 32768 and an x range
            // of 0 to 100 give 32768 × 100 / 65535 ≈ 50.0008.
            x = xMin + (((uint)bitReader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / maxCoordinateValue);
            y = yMin + (((uint)bitReader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / maxCoordinateValue);
        }

        private void ReadColor(ref double red, ref double green, ref double blue, int count)
        {
            int comp;
            double[] map = new double[8];

            for (comp = 0; comp < componentCount; comp++)
            {
                // Each component is scaled the same way, with its own min and max.
                map[comp] = componentMin[comp] + (bitReader.ReadBits(bitsPerComponent) * (componentMax[comp] - componentMin[comp])) / maxComponentValue;
            }

            byte[] rgb = new byte[3];
            if (functions.Length != 0)
            {
                // A single function gets the whole buffer and yields every component; an array of
                // functions yields one component each from the same buffer.
                double[] input = map;
                if (functions.Length == 1)
                {
                    map = functions[0].Calculate(input);
                }
                else
                {
                    map = new double[8];
                    for (int f = 0; f < functions.Length; f++)
                    {
                        map[f] = functions[f].Calculate(input)[0];
                    }
                }
            }

            // Color-space output is bytes, so dividing by 255.0 puts each channel in the range 0
            // to 1.
            colorSpace.ConvertToRgb(map, 0, rgb, 0, count);
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
        }

        internal int CopyDevice(DriveResolver vertex, MivaFen.Graphics.PdfMatrix matrix, int count)
        {
            // The reads go flag, then coordinates, then color, matching the vertex layout in the
            // stream. The position is transformed before color is read, and ByteAlign starts the
            // next vertex on a byte boundary.
            int result = ReadFlag();
            ReadCoordinates(ref vertex.handlerHeader, ref vertex.timerID);
            matrix.TransformPoint(ref vertex.handlerHeader, ref vertex.timerID);
            ReadColor(ref vertex.uriMap, ref vertex.reasonHeader, ref vertex.messageToken, count);
            bitReader.ByteAlign();
            return result;
        }

        internal bool ToggleQueue(DriveResolver[] vertices, int start, int length, MivaFen.Graphics.PdfMatrix matrix, int count)
        {
            // NoMoreData is checked before every vertex. On a false return, earlier entries in the
            // range are already filled and later ones are untouched.
            for (int i = start; i < start + length; i++)
            {
                if (bitReader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].handlerHeader, ref vertices[i].timerID);
                matrix.TransformPoint(ref vertices[i].handlerHeader, ref vertices[i].timerID);
                ReadColor(ref vertices[i].uriMap, ref vertices[i].reasonHeader, ref vertices[i].messageToken, count);
                bitReader.ByteAlign();
            }

            return true;
        }
    }
}

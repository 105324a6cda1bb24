/*
 * Holds version constants, a loader that supplies an assembly from a manifest resource of the
 * executing assembly, and a reader that decodes vertices of PDF patch mesh shadings. The loader's
 * static constructor registers the resolve handlers and then loads by a derived name, so the
 * assembly-resolve handler builds the assembly from the resource bytes and the resource-resolve
 * handler later serves resources from it. The reader needs a successful Initialize call, which
 * reads bit widths and Decode ranges from the shading stream, before ReadVertex or ReadVertices
 * pull coordinates and colors from the shared bit reader.
 */
using System;
using System.IO;
using System.Reflection;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class VersionInfo
    {
        private const string ProductVersion = "13.2.3";
        internal const string FullVersion = "13.2.3.0";
        internal const string ShortVersion = "13.2." +
                    "3";
    }

    internal class EmbeddedAssemblyLoader
    {
        static readonly Assembly embeddedAssembly;
        /// <summary>
        /// The handlers are attached before Assembly.Load so that OnAssemblyResolve can answer the
        /// load of the derived name.
        /// </summary>
        static EmbeddedAssemblyLoader()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly assembly = Assembly.GetExecutingAssembly();

            var assemblyName = GetEmbeddedName(assembly);

            embeddedAssembly = Assembly.Load(assemblyName);
        }

        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            string embeddedName = GetEmbeddedName(assembly);

            // Only names that start with the derived name are answered. Returning null for any
            // other name leaves the request to other handlers or the default lookup.
            if (args.Name.StartsWith(embeddedName))
            {
                Stream libraryStream = assembly.GetManifestResourceStream(embeddedName);
                // The resource stream is passed through BookmarkToken.RebuildGroup, and the bytes
                // it returns are what gets loaded.
                byte[] libraryBytes = BookmarkToken.RebuildGroup(97, libraryStream);
                return Assembly.Load(libraryBytes);
            }

            return null;
        }

        static string GetEmbeddedName(Assembly assembly)
        {
            string fullName = assembly.FullName;
            int indexOfComma = fullName.IndexOf(',');
            if (indexOfComma >= 0)
                fullName = fullName.Substring(0, indexOfComma);

            return fullName + '&';
        }

        static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // The field is null until the static constructor finishes its load, so resource
            // requests made before then get null.
            if (EmbeddedAssemblyLoader.embeddedAssembly != null)
            {
                foreach (string resourceName in EmbeddedAssemblyLoader.embeddedAssembly.GetManifestResourceNames())
                {
                    // The match is exact and case-sensitive. The first resource with that name
                    // returns the embedded assembly.
                    if (resourceName == args.Name)
                        return EmbeddedAssemblyLoader.embeddedAssembly;
                }
            }

            return null;
        }

        /// <summary>
        /// Calling this static method runs the static constructor, which happens once per
        /// AppDomain, so the handlers are registered and the assembly is loaded.
        /// </summary>
        internal static void EnsureLoaded()
        {
        }
    }

    internal class PatchMeshReader
    {
        /// <summary>
        /// Gets whether there are no available data in the stream.
        /// </summary>
        internal bool NoMoreData
        {
            // This reads the bit reader, which exists only after Initialize succeeds.
            get
            {
                return reader.NoMoreData;
            }
        }

        internal PatchMeshReader()
            : base()
        {

        }

        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int maxCoordinateValue;
        int maxComponentValue;
        double xMin;
        double xMax;
        double yMin;
        double yMax;
        double[] componentMin;
        double[] componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;

        /// <summary>
        /// Initializes patch shading gradients shaders.
        /// </summary>
        internal bool Initialize(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;
            if (shadingStream == null)
                return false;

            // If the keys are missing, the defaults are 0 bits per coordinate, 10 per component
            // and 1 per flag. A coordinate or component width of zero is then rejected.
            bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                return false;

            componentCount = shading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed buffer of eight components, so larger color spaces
            // are refused.
            if (componentCount > 8)
                return false;

            // When functions are present, each vertex carries one parametric value instead of full
            // color components.
            if (shading.Functions.Length > 0)
                componentCount = 1;

            // With 32 bits the shift would overflow, so -1 is stored; read as uint it is
            // 4294967295. With 8 bits the maximum is 255.
            maxCoordinateValue = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decodeArray = shadingStream[PdfNames.Decode] as PdfCosArray;

            // The Decode array needs one min/max pair for x, one for y and one for each component.
            // For RGB without functions that is 4 + 3*2 = 10 entries, and with a function it is 6.
            if (decodeArray == null || decodeArray.Length != (4 + componentCount * 2))
                return false;

            xMin = decodeArray.GetElementAsNumber(0);
            xMax = decodeArray.GetElementAsNumber(1);
            yMin = decodeArray.GetElementAsNumber(2);
            yMax = decodeArray.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
            }

            reader = new BitStreamReader(shadingStream.DecodedStream);
            reader.Init();

            colorSpace = shading.ColorSpace;
            functions = shading.Functions;

            return true;
        }

        int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0–3.
            return reader.ReadBits(bitsPerFlag) & 0x03;
        }

        void ReadCoordinates(ref double x, ref double y)
        {
            // Each raw value is mapped linearly onto its Decode range. For example, with 8 bits,
            // raw 128 and an x range of 0–100, this gives 128*100/255 ≈ 50.2. The uint casts keep
            // full 32-bit values non-negative.
            x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
            y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
        }

        void ReadColor(ref double red, ref double green, ref double blue, int colorCount)
        {
            int i;

            double[] components = new double[8];
            for (i = 0; i < componentCount; i++)
            {
                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
            }

            byte[] resultColor = new byte[3];
            if (functions.Length > 0)
            {
                // Only the last function is applied. Its output becomes the color-space input.
                components = functions[functions.Length - 1].Calculate(components);
            }
            colorSpace.ConvertToRgb(components, 0, resultColor, 0, colorCount);

            // The byte channels are rescaled to 0–1.
            red = (double)resultColor[0] / 255d;
            green = (double)resultColor[1] / 255d;
            blue = (double)resultColor[2] / 255d;
        }

        internal int ReadVertex(PackageInfo vertex, PdfMatrix matrix, int colorCount)
        {
            int flag = ReadFlag();

            // nextPath and userDataHeader receive x and y, which are then mapped through the
            // matrix.
            ReadCoordinates(ref vertex.nextPath, ref vertex.userDataHeader);
            matrix.TransformPoint(ref vertex.nextPath, ref vertex.userDataHeader);

            ReadColor(ref vertex.variableHandle, ref vertex.categoryAvailable, ref vertex.currentPropStore, colorCount);

            // Padding bits are skipped, so the next vertex starts on a byte boundary.
            reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Reads count vertices into slots start onward without flags. It returns false when data
        /// runs out first, and the vertices already filled keep their values.
        /// </summary>
        internal bool ReadVertices(PackageInfo[] vertices, int start, int count, PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                    return false;

                ReadCoordinates(ref vertices[i].nextPath, ref vertices[i].userDataHeader);
                matrix.TransformPoint(ref vertices[i].nextPath, ref vertices[i].userDataHeader);

                ReadColor(ref vertices[i].variableHandle, ref vertices[i].categoryAvailable, ref vertices[i].currentPropStore, colorCount);
                reader.ByteAlign();
            }

            return true;
        }
    }
}

/*
 * Decodes the vertices of a PDF mesh shading from the shading's stream. Initialize must succeed
 * first, because it sets the bit widths, Decode ranges, colour space, functions and bit reader
 * that every later read shares. ReadVertex and ReadVertices then unpack bit fields into positions
 * and colours. Coordinates and colour components are scaled from their integer ranges into the
 * Decode bounds, and positions are mapped through the caller's matrix. Colours go through the
 * shading functions, if any, and then the colour space to become RGB from 0 to 1. Each vertex ends
 * on a byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
        internal class MeshShadingReader
        {
                /// <summary>
                /// These fields hold the bit widths read from the stream dictionary and the largest
                /// encoded values derived from them, which scale the raw coordinates and
                /// components.
                /// </summary>
                private int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinateValue, maxComponentValue;
                private double xMin, xMax, yMin, yMax;
                private double[] componentMin, componentMax;
                private PdfColorSpace colorSpace;
                private PdfFunction[] functions;
                private BitStreamReader reader;

                /// <summary>
                /// Reflects the bit reader's end-of-data state; it is meaningful only after
                /// Initialize has returned true.
                /// </summary>
                internal bool NoMoreData
                {
                        get
                        {
                                return reader.NoMoreData;
                        }
                }

                /// <summary>
                /// Returns false, leaving the reader unset, in any of these cases: the shading is
                /// not a stream, a coordinate or component width is zero, the colour space has more
                /// than 8 components, or Decode is missing or the wrong length. A missing
                /// coordinate width defaults to 0 and so fails; the component width defaults to 10
                /// and the flag width to 1.
                /// </summary>
                internal bool Initialize(GraphicShading shading)
                {
                        PdfCosStream stream = shading.CosShading as PdfCosStream;

                        if (stream == null)
                        {
                                return false;
                        }

                        bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
                        bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
                        bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

                        if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
                        {
                                return false;
                        }

                        componentCount = shading.ColorSpace.ColorComponentCount;

                        if (componentCount > 8)
                        {
                                return false;
                        }

                        // When functions are present, each vertex carries one parametric value
                        // instead of colour components, so Decode needs just one pair after the x
                        // and y pairs.
                        if (shading.Functions.Length != 0)
                        {
                                componentCount = 1;
                        }

                        // In C#, 1 << 32 masks the shift count to 0, which would give a maximum of
                        // 0. The all-ones 32-bit value is therefore stored as -1, and
                        // ReadCoordinates reads it back through a uint cast.
                        maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
                        maxComponentValue = (1 << bitsPerComponent) - 1;

                        PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;

                        // Decode must hold the x and y ranges plus one min/max pair per component;
                        // for 3 components that is 10 numbers.
                        if (decode == null || decode.Length != 4 + componentCount * 2)
                        {
                                return false;
                        }

                        xMin = decode.GetElementAsNumber(0);
                        xMax = decode.GetElementAsNumber(1);
                        yMin = decode.GetElementAsNumber(2);
                        yMax = decode.GetElementAsNumber(3);
                        componentMin = new double[componentCount];
                        componentMax = new double[componentCount];

                        for (int i = 0; i < componentCount; i++)
                        {
                                componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                                componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
                        }

                        reader = new BitStreamReader(stream.DecodedStream);
                        reader.Init();

                        colorSpace = shading.ColorSpace;
                        functions = shading.Functions;

                        return true;
                }

                /// <summary>
                /// Only the low two bits of the flag are kept, so the result is 0 to 3.
                /// </summary>
                private int ReadFlag()
                {
                        return reader.ReadBits(bitsPerFlag) & 0x3;
                }

                /// <summary>
                /// Maps each raw value linearly onto its Decode range. With 8-bit coordinates and
                /// an x range of 0 to 100, a raw 51 gives 0 + 51 * 100 / 255 = 20. The uint casts
                /// make both the raw value and the -1 maximum count as unsigned.
                /// </summary>
                private void ReadCoordinates(ref double x, ref double y)
                {
                        x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
                        y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
                }

                /// <summary>
                /// Decodes componentCount values into 8 slots, passes them through the functions if
                /// there are any, converts them to 8-bit RGB through the colour space, and divides
                /// each channel by 255. conversionMode is passed unchanged to ConvertToRgb.
                /// </summary>
                private void ReadColor(ref double red, ref double green, ref double blue, int conversionMode)
                {
                        int i = 0;
                        var components = new double[8];

                        for (; i < componentCount; i++)
                        {
                                components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
                        }

                        byte[] rgb = new byte[3];

                        // A single function gives all components; otherwise each function
                        // gives one.
                        if (functions.Length == 1)
                        {
                                components = functions[0].Calculate(components);
                        }
                        else if (functions.Length != 0)
                        {
                                // Every function gets the same decoded input, and only its first
                                // output is kept, in slot i.
                                double[] input = components;
                                components = new double[8];
                                for (i = 0; i < functions.Length; i++)
                                {
                                        components[i] = functions[i].Calculate(input)[0];
                                }
                        }

                        colorSpace.ConvertToRgb(components, 0, rgb, 0, conversionMode);

                        red = rgb[0] / 255d;
                        green = rgb[1] / 255d;
                        blue = rgb[2] / 255d;
                }

                /// <summary>
                /// Reads the flag first, then the position and colour, then skips to the next byte
                /// boundary. It returns the flag, 0 to 3, to the caller.
                /// </summary>
                internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int conversionMode)
                {
                        int flag = ReadFlag();

                        ReadCoordinates(ref vertex.X, ref vertex.Y);
                        matrix.TransformPoint(ref vertex.X, ref vertex.Y);
                        ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, conversionMode);

                        reader.ByteAlign();
                        return flag;
                }

                /// <summary>
                /// Fills count existing entries from startIndex without reading any flags, aligning
                /// to a byte after each one. The entries must already be allocated, because their
                /// fields are written in place. It returns false as soon as the stream runs out,
                /// keeping the entries already read and leaving the rest untouched.
                /// </summary>
                internal bool ReadVertices(MeshVertex[] vertices, int startIndex, int count, PdfMatrix matrix, int conversionMode)
                {
                        for (int i = startIndex; i < startIndex + count; i++)
                        {
                                if (reader.NoMoreData)
                                {
                                        return false;
                                }

                                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
                                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
                                ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, conversionMode);

                                reader.ByteAlign();
                        }
                        return true;
                }
        }
}

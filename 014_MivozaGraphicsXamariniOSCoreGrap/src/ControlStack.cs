/*
 * Converts the rendering library's paths, matrices and blend modes into CoreGraphics types, and
 * provides byte-buffer helpers for filling and tiling RGBA surfaces. A static string table loads
 * an embedded resource on first use and returns length-prefixed UTF-16 strings by offset.
 * MeshShadingReader decodes packed mesh shading data. Initialize reads bit widths and the Decode
 * array from the shading stream. ReadVertex and ReadVertices then pull bit-packed coordinates and
 * colors, mapping each through the Decode ranges, the shading functions and the color space to
 * RGB. The conversion and buffer helpers are static, while the mesh reader keeps its parsing state
 * in instance fields between calls.
 */
using System;
using System.Linq;

using CoreGraphics;

using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    sealed class CoreGraphicsHelper
    {
        /// <summary>
        /// Walks the linked path items from Start and replays each command on a new CGPath.
        /// previousPointX/Y track the current point because the shorthand curve commands take one
        /// point from it. Commands not matched by the switch add nothing.
        /// </summary>
        internal static CGPath ToCGPath(GraphicPath path)
        {
            CGPath result = new CGPath();

            // The current point starts at the origin, so a Curve1 before any MoveTo uses (0,0) as
            // its first control point.
            float previousPointX = 0;
            float previousPointY = 0;

            for (GraphicPathItem item = path.Start; item != null; item = item.Next)
            {
                switch (item.ItemCommand)
                {
                    case GraphicPathItemCommand.MoveTo:
                        {
                            previousPointX = (float) item.Points[0];
                            previousPointY = (float) item.Points[1];
                            result.MoveToPoint(previousPointX, previousPointY);
                            break;
                        }
                    case GraphicPathItemCommand.LineTo:
                        {
                            previousPointX = (float) item.Points[0];
                            previousPointY = (float) item.Points[1];
                            result.AddLineToPoint(previousPointX, previousPointY);
                            break;
                        }
                    // Curve carries six values: two control points, then the end point, which
                    // becomes the new current point.
                    case GraphicPathItemCommand.Curve:
                        {
                            previousPointX = (float) item.Points[4];
                            previousPointY = (float) item.Points[5];
                            result.AddCurveToPoint(
                                (float) item.Points[0],
                                (float) item.Points[1], 
                                (float) item.Points[2], 
                                (float) item.Points[3], 
                                (float) item.Points[4], 
                                (float) item.Points[5]);
                        }
                        break;
                    // Curve1 carries four values, and its first control point is the current
                    // point. Points[2..3] become the new current point only after the curve is
                    // added, so the update must stay after the call.
                    case GraphicPathItemCommand.Curve1:
                        {
                            result.AddCurveToPoint(
                                previousPointX, 
                                previousPointY, 
                                (float) item.Points[0], 
                                (float) item.Points[1], 
                                (float) item.Points[2], 
                                (float) item.Points[3]);
                            previousPointX = (float) item.Points[2];
                            previousPointY = (float) item.Points[3];
                            break;
                        }
                    // Curve2 carries four values. Points[2..3] serve as both the second control
                    // point and the end point, so the current point is updated first and passed as
                    // the end.
                    case GraphicPathItemCommand.Curve2:
                        {
                            previousPointX = (float) item.Points[2];
                            previousPointY = (float) item.Points[3];
                            result.AddCurveToPoint(
                                (float)item.Points[0],
                                (float)item.Points[1],
                                (float)item.Points[2],
                                (float)item.Points[3],
                                previousPointX,
                                previousPointY);
                        }
                        break;
                    // Close does not reset previousPointX/Y, so a following shorthand curve starts
                    // from the last drawn point rather than from the subpath start.
                    case GraphicPathItemCommand.Close:
                        {
                           result.CloseSubpath();
                            break;
                        }
                }
            }           

            return result;
        }

        /// <summary>
        /// Copies the six matrix entries straight into the affine fields (M11→A, M12→B, M21→C,
        /// M22→D, TX→Tx, TY→Ty), narrowing each double to float.
        /// </summary>
        internal static CGAffineTransform ToCGAffineTransform(PdfMatrix matrix)
        {
            return new CGAffineTransform
            {
                A = (float) matrix.M11,
                B = (float) matrix.M12,
                C = (float) matrix.M21,
                D = (float) matrix.M22,
                Tx = (float) matrix.TX,
                Ty = (float) matrix.TY,
            };
        }

        /// <summary>
        /// Accepts only a MoveTo followed by exactly three LineTo segments, each changing exactly
        /// one coordinate, then either the end of the list or a Close. The implied edge back to the
        /// start must also be axis-aligned. For example, move to (0,0) and lines to (10,0), (10,5)
        /// and (0,5): the closing edge from (0,5) to (0,0) changes only Y, so the result is true.
        /// </summary>
        internal static bool IsRectangle(GraphicPath path)
        {
            GraphicPathItem item = path.Start;

            if (item.ItemCommand != GraphicPathItemCommand.MoveTo)
            {
                return false;
            }

            double startX = item.Points[0];
            double startY = item.Points[1];

            double currentX = startX;
            double currentY = startY;
            double endX = 0;
            double endY = 0;

            int lineCount = 0;

            item = item.Next;

            while (item != null)
            {
                // if it is not a line return false
                if (item.ItemCommand != GraphicPathItemCommand.LineTo)
                {
                    return false;
                }

                endX = item.Points[0];
                endY = item.Points[1];

                // check if line is horizontal or vertical
                if ((currentX == endX && currentY != endY)
                    || (currentX != endX && currentY == endY))
                {
                    currentX = endX;
                    currentY = endY;
                    lineCount++;
                }
                else // if not return false
                {
                    return false;
                }

                item = item.Next;

                // Stops after the third edge so that item points at whatever follows it, which is
                // checked below.
                if (lineCount == 3)
                {
                    break;
                }
            }

            if (lineCount != 3)
            {
                return false;
            }

            // Only the item right after the third line is examined; anything following a Close is
            // not inspected.
            if (item == null || item.ItemCommand == GraphicPathItemCommand.Close)
            {
                if ((currentX == startX && currentY != startY) || currentX != startX && currentY == startY)
                {
                    return true;
                }

                return false;
            }
            
            return false;
        }

        /// <summary>
        /// Writes value into the first 32 bytes one at a time, then repeatedly copies the filled
        /// prefix onto the rest, doubling the copy length each pass. For a 100-byte buffer, bytes
        /// 0-31 are set directly. Then 32 bytes are copied to offset 32, and min(64, 36) = 36 bytes
        /// are copied to offset 64.
        /// </summary>
        internal static void FillBuffer(byte[] buffer, byte value)
        {
            int done = 32;
            int i = 0;
            int length = done < buffer.Length ? done : buffer.Length;
            while (i < length) buffer[i++] = value;
            length = buffer.Length;
            while (i < length)
            {
                // The source range [0, done) is always already filled, because i equals done at
                // the start of each pass.
                Buffer.BlockCopy(buffer, 0, buffer, i, Math.Min(done, length - i));
                i += done;
                done *= 2;
            }
        }

        /// <summary>
        /// Converts element by element; an empty input yields an empty array.
        /// </summary>
        internal static nfloat[] ToNFloatArray(double[] values)
        {
            nfloat[] result = new nfloat[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (nfloat) values[i];
            }

            return result;
        }

        /// <summary>
        /// Tile rows are copied at 4 bytes per pixel; the last copy in a row is cut to the width
        /// left. The tile rows repeat vertically through toY % fromHeight.
        /// </summary>
        internal static void TileSurface(PdfRgbaByteRenderingSurface target, PdfRgbaByteRenderingSurface tile)
        {
            // Each target row is filled left to right with copies of a single tile row, and toX
            // advances by a whole tile width.
            byte[] to = target.Bitmap;
            int toWidth = target.Width;
            int toHeight = target.Height;

            byte[] from = tile.Bitmap;
            int fromWidth = tile.Width;
            int fromHeight = tile.Height;

            for (int toY = 0; toY < toHeight; toY++)
            {
                for (int toX = 0; toX < toWidth; toX += fromWidth)
                {
                    // Example: with a tile 3 pixels wide and a target 8 wide, the copies at x=0
                    // and x=3 take 12 bytes each, and the copy at x=6 takes min(3, 2) × 4 = 8
                    // bytes.
                    Buffer.BlockCopy(from, (toY % fromHeight) * fromWidth * 4, to, ((toY * toWidth) + toX) * 4, Math.Min(fromWidth, toWidth - toX) * 4);
                }
            }
        }

        /// <summary>
        /// Maps each listed blend mode one-to-one. Any value not listed, including Normal, falls
        /// back to CGBlendMode.Normal.
        /// </summary>
        internal static CGBlendMode ToCGBlendMode(PdfBlendMode blendMode)
        {
            CGBlendMode result = CGBlendMode.Normal;

            switch (blendMode)
            {
                case PdfBlendMode.Multiply:
                    result = CGBlendMode.Multiply;
                    break;
                case PdfBlendMode.Screen:
                    result = CGBlendMode.Screen;
                    break;
                case PdfBlendMode.Overlay:
                    result = CGBlendMode.Overlay;
                    break;
                case PdfBlendMode.Darken:
                    result = CGBlendMode.Darken;
                    break;
                case PdfBlendMode.Lighten:
                    result = CGBlendMode.Lighten;
                    break;
                case PdfBlendMode.ColorDodge:
                    result = CGBlendMode.ColorDodge;
                    break;
                case PdfBlendMode.ColorBurn:
                    result = CGBlendMode.ColorBurn;
                    break;
                case PdfBlendMode.HardLight:
                    result = CGBlendMode.HardLight;
                    break;
                case PdfBlendMode.SoftLight:
                    result = CGBlendMode.SoftLight;
                    break;
                case PdfBlendMode.Difference:
                    result = CGBlendMode.Difference;
                    break;
                case PdfBlendMode.Exclusion:
                    result = CGBlendMode.Exclusion;
                    break;
                case PdfBlendMode.Hue:
                    result = CGBlendMode.Hue;
                    break;
                case PdfBlendMode.Saturation:
                    result = CGBlendMode.Saturation;
                    break;
                case PdfBlendMode.Color:
                    result = CGBlendMode.Color;
                    break;
                case PdfBlendMode.Luminosity:
                    result = CGBlendMode.Luminosity;
                    break;
            }

            return result;
        }
    }

    class StringTable
    {
        internal static byte[] Data;
        /// <summary>
        /// Runs once for the type. It decodes a Base64 name into UTF-8 text, opens the embedded
        /// resource with that name from the executing assembly, and decodes it through
        /// ResourceDecoder into Data, which GetString then indexes.
        /// </summary>
        static StringTable()
        {
            if (Data == null)
            {
                string resource = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
                var bytes = Convert.FromBase64String(resource);
                resource = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);

                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
                Data = ResourceDecoder.Decode(97, stream);
            }
        }

        /// <summary>
        /// Reads a length prefix at offset, then decodes that many bytes as UTF-16 little-endian
        /// text. If the high bit is clear, one byte holds the length (0-127). If the top bits are
        /// 10, the low six bits plus the next byte give a 14-bit length; for example, 0x81 0x02
        /// gives 0x102 = 258. If they are 11, four bytes give a 30-bit length.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;
            if ((StringTable.Data[offset] & 0x80) == 0)
            {
                length = StringTable.Data[offset];
                offset++;
            }
            else if ((StringTable.Data[offset] & 0x40) == 0)
            {
                length = (StringTable.Data[offset] & ~0x80) << 8;
                length |= StringTable.Data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (StringTable.Data[offset] & ~0xc0) << 24;
                length |= StringTable.Data[offset + 1] << 16;
                length |= StringTable.Data[offset + 2] << 8;
                length |= StringTable.Data[offset + 3];
                offset += 4;
            }

            // A zero length returns the empty string without reading any text bytes.
            if (length < 1)
            {
                return String.Empty;
            }

            string result = System.Text.Encoding.Unicode.GetString(StringTable.Data, offset, length);          
            return result;
        }
    }

    /// <summary>
    /// Holds one decoded mesh vertex: its position after the matrix transform, and its color as R,
    /// G, B in the range 0 to 1.
    /// </summary>
    sealed class ShadingVertex
    {
        internal double X, Y, R;
        internal double G, B;
    }

    /// <summary>
    /// Holds its state in fields set by Initialize, and the read methods depend on them. Initialize
    /// must therefore return true before NoMoreData or any read is used.
    /// </summary>
    sealed class MeshShadingReader
    {
        int bitsPerCoordinate, bitsPerComponent, bitsPerFlag, componentCount, maxCoordinateValue, maxComponentValue;
        double xMin, xMax, yMin, yMax;
        double[] componentMin, componentMax;
        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        MivaFen.Core.BitStreamReader reader;

        internal MeshShadingReader()
        {

        }

        /// <summary>
        /// Reads bit widths and the Decode array from the shading stream, then opens a bit reader
        /// on its decoded data. Returns false without opening the reader if the shading is not a
        /// stream, a required bit width is zero, there are more than eight color components, or the
        /// Decode array has the wrong length.
        /// </summary>
        internal bool Initialize(GraphicShading graphicShading)
        {
            PdfCosStream shading = graphicShading.CosShading as PdfCosStream;

            if (shading == null)
            {
                return false;
            }

            // A missing BitsPerCoordinate defaults to 0, which makes Initialize fail below.
            bitsPerCoordinate = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
            {
                return false;
            }

            componentCount = graphicShading.ColorSpace.ColorComponentCount;

            // ReadColor decodes into a fixed eight-element array, so larger counts are rejected.
            if (componentCount > 8)
            {
                return false;
            }

            // When functions are present, each vertex carries a single input value for them
            // instead of full color components.
            if ((graphicShading.Functions).Length != 0)
            {
                componentCount = 1;
            }

            // C# takes an int shift count modulo 32, so (1 << 32) - 1 would be 0; -1 is stored
            // instead. ReadCoordinates casts it to uint, giving 4294967295. For 8 bits the maximum
            // is 255.
            maxCoordinateValue = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            maxComponentValue = (1 << bitsPerComponent) - 1;

            PdfCosArray decode = shading[PdfNames.Decode] as PdfCosArray;

            // Expects four coordinate bounds plus a min/max pair per component, for example 10
            // entries for three components.
            if (decode == null || decode.Length != 4 + componentCount * 2)
            {
                return false;
            }

            xMin = (double)decode.GetElementAsNumber(0);
            xMax = (double)decode.GetElementAsNumber(1);
            yMin = (double)decode.GetElementAsNumber(2);
            yMax = (double)decode.GetElementAsNumber(3);

            componentMin = new double[componentCount];
            componentMax = new double[componentCount];

            for (int i = 0; i < componentCount; i++)
            {
                componentMin[i] = (double)decode.GetElementAsNumber(i * 2 + 4);
                componentMax[i] = (double)decode.GetElementAsNumber(i * 2 + 5);
            }

            reader = new MivaFen.Core.BitStreamReader(shading.DecodedStream);
            reader.Init();

            colorSpace = graphicShading.ColorSpace;
            functions = graphicShading.Functions;
            return true;
        }

        internal bool NoMoreData
        {
            get
            {
                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Masks to the low two bits, so only flag values 0-3 come back even when BitsPerFlag is
        /// wider.
        /// </summary>
        private int ReadFlag()
        {
            return reader.ReadBits(bitsPerFlag) & 3;
        }

        /// <summary>
        /// Maps each raw value linearly onto its Decode range as min + value × (max − min) /
        /// maxCoordinateValue, reading X before Y. With 8 bits and a range of 0 to 100, a raw value
        /// of 51 gives 20.
        /// </summary>
        private void ReadCoordinates(
            ref double x, 
            ref double y)
        {
            x = xMin + ((uint)reader.ReadBits(bitsPerCoordinate) *
                (xMax - xMin)) / (uint)maxCoordinateValue;

            y = yMin + ((uint)reader.ReadBits(bitsPerCoordinate) 
                * (yMax - yMin)) / (uint)maxCoordinateValue;
        }

        /// <summary>
        /// Decodes each component linearly into its Decode range and passes the values through the
        /// shading functions, if any. It then converts them to RGB bytes through the color space
        /// and scales each byte to the range 0 to 1.
        /// </summary>
        private void ReadColor(
            ref double red, 
            ref double green, 
            ref double blue, 
            int colorCount)
        {
            int counter;
            double[] components = new double[8];

            for (counter = 0; counter < componentCount; counter++)
            {
                components[counter] = componentMin[counter] + (reader.ReadBits(bitsPerComponent) 
                    * (componentMax[counter] - componentMin[counter])) / maxComponentValue;
            }

            byte[] buffer = new byte[3];

            // A single function maps the inputs to all outputs. With several functions, each
            // contributes only its first output, in order.
            if (functions.Length == 1)
            {
                components = functions[0].Calculate(components);
            }
            else if (functions.Length > 1)
            {
                double[] outputs = new double[functions.Length];
                for (int f = 0; f < functions.Length; f++)
                {
                    outputs[f] = functions[f].Calculate(components)[0];
                }
                components = outputs;
            }

            // colorCount is passed through as the count argument, and the buffer holds three bytes
            // for the result.
            colorSpace.ConvertToRgb(components, 0, buffer, 0, colorCount);

            red = buffer[0] / 255.0;
            green = buffer[1] / 255.0;
            blue = buffer[2] / 255.0;
        }

        /// <summary>
        /// Reads one flagged vertex in this order: flag, coordinates (transformed by matrix), then
        /// color. Returns the two-bit flag.
        /// </summary>
        internal int ReadVertex(
            ShadingVertex vertex, 
            PdfMatrix matrix, 
            int colorCount)
        {
            int status = ReadFlag();
            ReadCoordinates(ref vertex.X, ref vertex.Y);

            matrix.TransformPoint(ref vertex.X, ref vertex.Y);

            ReadColor(
                ref vertex.R, 
                ref vertex.G, 
                ref vertex.B, 
                colorCount);

            // Skips to the next byte boundary after each vertex, so the following vertex starts
            // byte-aligned.
            reader.ByteAlign();
            return status;            
        }

        /// <summary>
        /// Fills vertices[start..start+count) without reading flags, writing into vertex objects
        /// already in the array. Returns false as soon as the data runs out, leaving earlier
        /// entries filled and later ones unchanged.
        /// </summary>
        internal bool ReadVertices(
            ShadingVertex[] vertices, 
            int start, 
            int count, 
            PdfMatrix matrix, int colorCount)
        {
            for (int i = start; i < start + count; i++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);

                matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);

                ReadColor(
                    ref vertices[i].R, 
                    ref vertices[i].G, 
                    ref vertices[i].B, 
                    colorCount);

                reader.ByteAlign();
            }

            return true;
        }
    }

    class ResourceDecoder
    {
        /// <summary>
        /// Skips three header bytes, reads a flags byte and inverts it, then reads the rest of the
        /// stream into an array. If bit 5 (value 32) of the inverted flags is set, every byte is
        /// inverted.
        /// </summary>
        internal static byte[] Decode(long key, System.IO.Stream stream)
        {
            for (int until = 1; until < 4; until++)
            {
                int headerByte = stream.ReadByte();
            }

            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)(~flags);

            // Sizing the array from Length minus Position needs a stream that reports its length.
            byte[] bytes = new byte[stream.Length - stream.Position];
            int bytesRead = stream.Read(bytes, 0, bytes.Length);

            if ((flags & 32) != 0)
            {
                for (int i = 0; i < bytes.Length; ++i)
                {
                    bytes[i] = (byte)~bytes[i];
                }
            }

            return bytes;
        }
    }
}

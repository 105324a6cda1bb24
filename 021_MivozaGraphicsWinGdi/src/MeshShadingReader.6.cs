/*
 * Reads mesh-shading vertices from the decoded bits of a shading stream. Init reads the bit widths
 * and Decode ranges and sets up a bit reader, and it must return true before any read. ReadVertex
 * reads a flag, a coordinate pair and a colour for one vertex. ReadVertices reads a run of
 * vertices with no flags. Coordinates are scaled into the Decode ranges and moved by the caller's
 * matrix, and colours pass through any shading functions and the colour space into RGB from 0 to
 * 1.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;


namespace Mivoza.Graphics.Win.Gdi
{
    internal class MeshShadingReader
    {


        #region Fields




        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        /// <summary>
        /// The largest raw value for each bit width, used as the divisor when scaling raw values
        /// into their Decode range.
        /// </summary>
        int maxCoordinateValue;
        int maxComponentValue;

        double xMin, xMax, yMin, yMax;
        double[] componentMin;
        double[] componentMax;

        PdfColorSpace colorSpace;
        PdfFunction[] functions;
        BitStreamReader reader;




        #endregion Fields
        #region Properties




        internal bool NoMoreData
        {

            get { return reader.NoMoreData; }

        }




        #endregion Properties

        internal bool Init(GraphicShading shading)
        {

            var shadingStream = shading.CosShading as PdfCosStream;



            if (shadingStream == null) return false;



            this.bitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);



            this.bitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);



            this.bitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);



            // A missing BitsPerCoordinate reads as 0 and fails here.
            if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0) return false;



            this.componentCount = shading.ColorSpace.ColorComponentCount;



            // ReadColor keeps components in a fixed array of eight, so more cannot be held.
            if (this.componentCount > 8) return false;



            // With shading functions, each vertex carries one parametric value instead of a full
            // colour.
            if (shading.Functions.Length > 0) this.componentCount = 1;



            // 1 << 32 on an int shifts by zero in C#, so the 32-bit case is set to -1, which the
            // uint cast in ReadCoordinates turns into 4294967295; 16 bits gives 65535.
            this.maxCoordinateValue = this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1;



            this.maxComponentValue = (1 << this.bitsPerComponent) - 1;



            var decode = shadingStream[PdfNames.Decode] as PdfCosArray;



            // Decode holds the x and y ranges plus one min/max pair per component, so one
            // parametric value needs 6 entries and three components need 10.
            if (decode == null || decode.Length != 4 + this.componentCount * 2)
                return false;



            this.xMin = decode.GetElementAsNumber(0); this.xMax = decode.GetElementAsNumber(1);

            this.yMin = decode.GetElementAsNumber(2); this.yMax = decode.GetElementAsNumber(3);



            this.componentMin = new double[this.componentCount];



            this.componentMax = new double[this.componentCount];



            for (int i = 0; i < this.componentCount; i++)
            {

                this.componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);



                this.componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);

            }



            this.reader = new BitStreamReader(shadingStream.DecodedStream);



            this.reader.Init();



            this.colorSpace = shading.ColorSpace;



            this.functions = shading.Functions;



            return true;

        }


        private int ReadFlag()
        {


            // Only the low two bits are kept, so the flag is always 0 to 3 whatever BitsPerFlag
            // is.
            return reader.ReadBits(bitsPerFlag) & 3;


        }



        private void ReadCoordinates(ref double x, ref double y)
        {



            // The mapping is linear: with 8 bits, xMin 0 and xMax 100, a raw value of 51 gives
            // 51*100/255 = 20. The uint casts keep 32-bit raw values non-negative.
            x = this.xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (this.xMax - this.xMin) / (uint)this.maxCoordinateValue;

            y = this.yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (this.yMax - this.yMin) / (uint)this.maxCoordinateValue;



        }




        private void ReadColor(ref double r, ref double g, ref double b, int convertMode)
        {



            int i;



            double[] v = new double[8];



            var c = new byte[3];



            for (i = 0; i < this.componentCount; i++)
            {

                // Each component is mapped the same way into its componentMin..componentMax range.
                v[i] = this.componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (this.componentMax[i] - this.componentMin[i]) / this.maxComponentValue;

            }



            if (this.functions.Length == 1)
            {

                // One function gives all components from the parametric value.
                v = this.functions[0].Calculate(v);

            }
            else if (this.functions.Length > 0)
            {

                // An array holds one function per colour component.
                double[] input = v;
                // A fresh array lets every function see the original input instead of results
                // already written.
                v = new double[8];
                for (i = 0; i < this.functions.Length; i++)
                    v[i] = this.functions[i].Calculate(input)[0];

            }



            // The colour space writes three bytes, and each is then scaled to the range 0 to 1.
            this.colorSpace.ConvertToRgb(v, 0, c, 0, convertMode);



            r = c[0] / 255.0; g = c[1] / 255.0;

            b = c[2] / 255.0;

        }




        internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int convertMode)
        {



            // The flag comes first in each vertex record and is returned to the caller.
            int flag = ReadFlag();



            ReadCoordinates(

                ref vertex.X,

                ref vertex.Y

            );



            matrix.TransformPoint(
                ref vertex.X,
                ref vertex.Y
            );



            ReadColor(
                ref vertex.R,
                ref vertex.G,
                ref vertex.B,
                convertMode
            );



            // This skips the rest of the current byte so that the next vertex starts on a byte
            // boundary.
            this.reader.ByteAlign();



            return flag;

        }



        /// <summary>
        /// Fills vertices from start for count entries, reading no flags. It returns false as soon
        /// as the data runs out and leaves the later entries untouched.
        /// </summary>
        internal bool ReadVertices(MeshVertex[] vertices, int start, int count,
            PdfMatrix matrix, int convertMode)
        {

            for (int i = start; i < start + count; i++)
            {

                if (this.reader.NoMoreData) return false;



                ReadCoordinates(
                    ref vertices[i].X,
                    ref vertices[i].Y
                );



                matrix.TransformPoint(
                    ref vertices[i].X,
                    ref vertices[i].Y
                );



                ReadColor(
                    ref vertices[i].R,
                    ref vertices[i].G,
                    ref vertices[i].B,
                    convertMode
                );



                this.reader.ByteAlign();

            }



            return true;

        }

    }
}

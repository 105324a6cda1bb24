/*
 * Decodes packed vertex data from a PDF mesh shading stream. ProcessConnection must succeed first:
 * it reads the bit widths and the Decode ranges and positions a bit reader at the start of the
 * data. GenerateStub then reads one flagged vertex at a time, while FormatTreeNode reads runs of
 * unflagged vertices. Each vertex's point is mapped through the pattern matrix, and its colour is
 * passed through any shading functions and then converted to RGB.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;
using MivaFen.Core;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class ReferenceAttribute
    {
        /// <summary>
        /// Set by ProcessConnection from the shading dictionary and its Decode array, and read by
        /// every decoding method.
        /// </summary>
        private int BITS_PER_COORDINATE = 0;
        private int BITS_PER_COMPONENT = 0;
        private int BITS_PER_FLAG = 0;
        private int NUM_COMPS = 0;
        private int MAX_COORD = 0;
        private int MAX_COLOR = 0;
        private double X_MIN = 0;
        private double X_MAX = 0;
        private double Y_MIN = 0;
        private double Y_MAX = 0;
        private double[] COLOR_MIN = null;
        private double[] COLOR_MAX = null;
        private PdfColorSpace COLOR_SPACE = null;
        private PdfFunction[] FUNCTIONS = null;
        /// <summary>
        /// Stays null until ProcessConnection succeeds, so EOF and the readers need that call
        /// first.
        /// </summary>
        private Pdf.Core.BitStreamReader stream = null;

        internal ReferenceAttribute()
        {
        }

        internal bool EOF
        {
            get
            {
                return stream.NoMoreData;
            }
        }

        /// <summary>
        /// Returns false if the shading is not a stream, a bit width is zero, there are more than 8
        /// components, or the Decode length is wrong. Fields set before a failure keep their new
        /// values.
        /// </summary>
        internal bool ProcessConnection(GraphicShading shading)
        {
            var cs = shading.CosShading as PdfCosStream;
            if (cs == null)
                return false;

            BITS_PER_COORDINATE = (int)cs.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerCoordinate, 0);
            BITS_PER_COMPONENT = (int)cs.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerComponent, 10);
            BITS_PER_FLAG = (int)cs.GetKeyValueAsNumber(Pdf.Core.PdfNames.BitsPerFlag, 1);

            // A zero width would make MAX_COORD or MAX_COLOR zero and leave the decoders dividing
            // by it.
            if (BITS_PER_COORDINATE == 0 || BITS_PER_COMPONENT == 0)
                return false;

            NUM_COMPS = shading.ColorSpace.ColorComponentCount;
            // The limit matches the 8-slot buffer in ReadColor.
            if (NUM_COMPS > 8)
                return false;

            // With functions, each vertex carries a single parametric value instead of colour
            // components.
            if (shading.Functions.Length > 0)
                NUM_COMPS = 1;

            // In C#, 1 << 32 on an int shifts by 0 and would give 0. The -1 here becomes
            // 4294967295 once ReadCoordinates casts it to uint. For 8 bits the maximum is 255.
            MAX_COORD = BITS_PER_COORDINATE == 32 ? -1 : (1 << BITS_PER_COORDINATE) - 1;
            MAX_COLOR = (1 << BITS_PER_COMPONENT) - 1;

            var decode = cs[Pdf.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
            // The layout is xmin xmax ymin ymax, then a min/max pair per component, so 3
            // components need 10 entries.
            if (decode == null || decode.Length != (4 + NUM_COMPS * 2))
                return false;

            X_MIN = decode.GetElementAsNumber(0);
            X_MAX = decode.GetElementAsNumber(1);
            Y_MIN = decode.GetElementAsNumber(2);
            Y_MAX = decode.GetElementAsNumber(3);

            COLOR_MIN = new double[NUM_COMPS];
            COLOR_MAX = new double[NUM_COMPS];

            for (int i = 0; i < NUM_COMPS; ++i)
            {
                COLOR_MIN[i] = decode.GetElementAsNumber(i * 2 + 4);
                COLOR_MAX[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            // initialize the input stream at the beginning of the shading data
            stream = new Pdf.Core.BitStreamReader(cs.DecodedStream);
            stream.Init();

            COLOR_SPACE = shading.ColorSpace;
            FUNCTIONS = shading.Functions;

            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is always 0..3.
            return (stream.ReadBits(BITS_PER_FLAG) & 3);
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            // Each raw value is mapped linearly into its Decode range. With 8 bits, Decode 0..100
            // and a raw 128, the result is 128*100/255 ≈ 50.2. The uint casts treat a raw value
            // with the top bit set as unsigned.
            x = X_MIN + (uint)stream.ReadBits(BITS_PER_COORDINATE) * (X_MAX - X_MIN) / (uint)MAX_COORD;
            y = Y_MIN + (uint)stream.ReadBits(BITS_PER_COORDINATE) * (Y_MAX - Y_MIN) / (uint)MAX_COORD;
        }

        private void ReadColor(ref double c1, ref double c2, ref double c3, int n)
        {
            double[] col = new double[8];
            int i;

            for (i = 0; i < NUM_COMPS; ++i)
                col[i] = COLOR_MIN[i] + stream.ReadBits(BITS_PER_COMPONENT) * 
                    (COLOR_MAX[i] - COLOR_MIN[i]) / MAX_COLOR;
            
            byte[] colDest = new byte[3];

            // A single function maps the inputs to all output components. With several functions,
            // each contributes the first value of its output as one component.
            if (FUNCTIONS.Length == 1)
                col = FUNCTIONS[0].Calculate(col);
            else if (FUNCTIONS.Length > 1)
            {
                double[] outputs = new double[FUNCTIONS.Length];
                for (i = 0; i < FUNCTIONS.Length; ++i)
                    outputs[i] = FUNCTIONS[i].Calculate(col)[0];
                col = outputs;
            }

            COLOR_SPACE.ConvertToRgb(col, 0, colDest, 0, n);

            // The converter yields bytes, which are scaled back to 0..1.
            c1 = colDest[0] / 255.0;
            c2 = colDest[1] / 255.0;
            c3 = colDest[2] / 255.0;
        }

        /// <summary>
        /// Reads the flag, coordinates and colour in that order, then skips to the next byte
        /// boundary. Vertex records therefore start byte-aligned. EOF is not checked here.
        /// </summary>
        internal int GenerateStub(OutlineStream element, MivaFen.Graphics.PdfMatrix patternMatrix, int n)
        {
            var flag = ReadFlag();
            ReadCoordinates(ref element.X, ref element.Y);
            patternMatrix.TransformPoint(ref element.X, ref element.Y);
            ReadColor(ref element.C1, ref element.C2, ref element.C3, n);
            stream.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertex[offset] through vertex[offset+num-1], which must already exist, reading no
        /// flags. It returns false if data runs out before a vertex, leaving the earlier vertices
        /// filled.
        /// </summary>
        internal bool FormatTreeNode(OutlineStream[] vertex, int offset, int num, MivaFen.Graphics.PdfMatrix patternMatrix, int n)
        {
            int i;
            for (i = offset; i < offset + num; ++i)
            {
                if (EOF)
                    return false;

                ReadCoordinates(ref vertex[i].X, ref vertex[i].Y);
                patternMatrix.TransformPoint(ref vertex[i].X, ref vertex[i].Y);
                ReadColor(ref vertex[i].C1, ref vertex[i].C2, ref vertex[i].C3, n);
                stream.ByteAlign();
            }
            return true;
        }
    }
}

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    #region Class DeviceScope

    internal class DeviceScope
    {
        #region Methods

        internal DeviceScope()
        {
        }

        #endregion

        #region Properties

        internal bool SortStub
        {
            get
            {
                return this.m_dataReader.NoMoreData;
            }
        }

        #endregion

        #region Other

        private int m_bitsPerCoordinate;

        private int m_bitsPerComponent;

        private int m_bitsPerFlag;

        private int m_componentCount;

        private int m_maxCoordianteValue;

        private int m_maxComponentValue;

        private double m_xmin;

        private double m_xmax;

        private double m_ymin;

        private double m_ymax;

        private double[] m_componentMin;

        private double[] m_componentMax;

        private PdfColorSpace m_colorSpace;

        private PdfFunctions.PdfFunction[] m_functions;

        private BitStreamReader m_dataReader;

        #endregion

        #region Other methods

        /// <summary>
        /// Returns false and leaves the reader unset if the shading is not a stream or its
        /// parameters are unusable; callers must not decode after a false result.
        /// </summary>
        internal bool ChangePage(GraphicShading shadingContext)
        {
            PdfCosStream shading = shadingContext.CosShading as PdfCosStream;
            if (shading == null)
            {
                return false;
            }

            this.m_bitsPerCoordinate = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.m_bitsPerComponent = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.m_bitsPerFlag = (int)shading.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
            
            // A zero width would give a maximum value of 0 and a divide by zero when scaling
            // samples.
            if (this.m_bitsPerCoordinate == 0 || this.m_bitsPerComponent == 0)
            {
                return false;
            }

            this.m_componentCount = shadingContext.ColorSpace.ColorComponentCount;
            // The color buffer built per vertex holds 8 entries, so larger color spaces are
            // refused here.
            if (this.m_componentCount > 8)
            {
                return false;
            }
            if (shadingContext.Functions.Length != 0)
            {
                // When functions are present, each vertex carries a single parametric value
                // instead of full color components.
                this.m_componentCount = 1;
            }

            // With 32 bits the shift count wraps to 0 in C#, so the mask is written as -1 (all
            // bits set) directly; other widths give 2^n - 1, e.g. 8 bits gives 255.
            this.m_maxCoordianteValue = (this.m_bitsPerCoordinate == 32) ? -1 : (1 << this.m_bitsPerCoordinate) - 1;
            this.m_maxComponentValue = (1 << this.m_bitsPerComponent) - 1;

            PdfCosArray decode = shading[PdfNames.Decode] as PdfCosArray;
            // Decode holds xmin, xmax, ymin, ymax, then one min/max pair per component; with one
            // function input that is 6 entries, with three RGB components 10.
            if (decode == null || decode.Length != 4 + this.m_componentCount * 2)
            {
                return false;
            }

            this.m_xmin = decode.GetElementAsNumber(0);
            this.m_xmax = decode.GetElementAsNumber(1);
            this.m_ymin = decode.GetElementAsNumber(2);
            this.m_ymax = decode.GetElementAsNumber(3);
            this.m_componentMin = new double[this.m_componentCount];
            this.m_componentMax = new double[this.m_componentCount];
            for (int i = 0; i < this.m_componentCount; i++)
            {
                this.m_componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
                this.m_componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            this.m_dataReader = new BitStreamReader(shading.DecodedStream);
            this.m_dataReader.Init();

            this.m_colorSpace = shadingContext.ColorSpace;
            this.m_functions = shadingContext.Functions;

            return true;
        }

        private int DecodeFlags()
        {
            // Only the low two bits are kept, so the result is always 0 to 3 whatever BitsPerFlag
            // holds.
            return this.m_dataReader.ReadBits(this.m_bitsPerFlag) & 3;
        }

        private void DecodeVertexCoordinates(ref double x, ref double y)
        {
            // Maps the raw sample linearly onto [xmin, xmax]; with 8 bits and range 0..100, a
            // sample of 255 gives 100 and 51 gives 20.
            x = this.m_xmin + ((uint)this.m_dataReader.ReadBits(this.m_bitsPerCoordinate) * (this.m_xmax - this.m_xmin) / (uint)this.m_maxCoordianteValue);
            y = this.m_ymin + ((uint)this.m_dataReader.ReadBits(this.m_bitsPerCoordinate) * (this.m_ymax - this.m_ymin) / (uint)this.m_maxCoordianteValue);
        }

        private void DecodeVertexColor(ref double red, ref double green, ref double blue, int numComp)
        {
            int r;
            double[] components = new double[8];
            for (r = 0; r < this.m_componentCount; r++)
            {
                components[r] = this.m_componentMin[r] + (this.m_dataReader.ReadBits(this.m_bitsPerComponent) * (this.m_componentMax[r] - this.m_componentMin[r]) / this.m_maxComponentValue);
            }

            byte[] rgbComponents = new byte[3];
            if (this.m_functions.Length != 0)
            {
                // A single function gives all components; otherwise each function gives one
                // component. The output replaces the component buffer before conversion.
                if (this.m_functions.Length == 1)
                {
                    components = this.m_functions[0].Calculate(components);
                }
                else
                {
                    double[] outputs = new double[this.m_functions.Length];
                    for (int f = 0; f < this.m_functions.Length; f++)
                    {
                        outputs[f] = this.m_functions[f].Calculate(components)[0];
                    }
                    components = outputs;
                }
            }

            this.m_colorSpace.ConvertToRgb(components, 0, rgbComponents, 0, numComp);

            // ConvertToRgb yields bytes, so they are scaled back to 0..1.
            red = rgbComponents[0] / 255.0;
            green = rgbComponents[1] / 255.0;
            blue = rgbComponents[2] / 255.0;
        }

        /// <summary>
        /// Reads one whole vertex: flag first, then position, then color, in stream order. The
        /// vertex is written in place, so the caller's instance receives the values.
        /// </summary>
        internal int AllocateBitmap(MeshVertex previous, PdfMatrix graphicDefaultMatrix, int numComp)
        {
            int flag = this.DecodeFlags();
            this.DecodeVertexCoordinates(ref previous.x, ref previous.y);
            graphicDefaultMatrix.TransformPoint(ref previous.x, ref previous.y);
            this.DecodeVertexColor(ref previous.r, ref previous.g, ref previous.b, numComp);
            // Each vertex record starts on a byte boundary, so leftover bits are skipped before
            // the next read.
            this.m_dataReader.ByteAlign();
            return flag;
        }

        internal bool TestVector(MeshVertex[] array, int start, int count, PdfMatrix graphicDefaultMatrix, int numComp)
        {
            // Vertices after the flagged one carry no flag of their own; the method stops with
            // false as soon as the data runs out, leaving later entries untouched.
            for (int i = start; i < start + count; i++)
            {
                if (this.m_dataReader.NoMoreData)
                {
                    return false;
                }
                this.DecodeVertexCoordinates(ref array[i].x, ref array[i].y);
                graphicDefaultMatrix.TransformPoint(ref array[i].x, ref array[i].y);
                this.DecodeVertexColor(ref array[i].r, ref array[i].g, ref array[i].b, numComp);
                this.m_dataReader.ByteAlign();
            }
            return true;
        }

        #endregion
    }

    #endregion
}

/*
 * Decodes vertices from the bit-packed data of a PDF mesh shading stream. DeployToolbar must
 * succeed first, because it reads the bit widths and Decode ranges and opens a BitStreamReader on
 * the decoded stream. After that, RegisterActivity reads one flagged vertex and DisconnectClient
 * reads a run of unflagged ones, and both advance that same reader. For each vertex, raw
 * coordinates are scaled into the Decode range and mapped through the given matrix. The color is
 * scaled, passed through any shading functions and converted to RGB, and then the reader moves on
 * to the next byte boundary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DockingPaneStream
    {
        private int m_BitsPerCoordinate = 0;
        private int m_BitsPerComponent = 0;
        private int m_BitsPerFlag = 0;
        /// <summary>
        /// Largest raw coordinate value; for 32 bits it holds -1, which ReadCoordinates reads as
        /// uint 4294967295.
        /// </summary>
        private int m_CoordinateMaxValue = 0;
        private int m_ComponentMaxValue = 0;
        private int m_numOfComponents = 0;
        private double m_xmin = 0;
        private double m_xmax = 0;
        private double m_ymin = 0;
        private double m_ymax = 0;
        private double[] m_cmin;
        private double[] m_cmax;

        private PdfColorSpace m_ColorSpace;
        private PdfFunction[] m_Functions;
        private BitStreamReader m_Reader;


        internal DockingPaneStream()
        {

        }

        internal bool ClearClient
        {
            get { return m_Reader.NoMoreData; }
        }

        /// <summary>
        /// Returns false, leaving the reader unset, when the shading is not a stream, either bit
        /// width is 0, the color space has more than eight components, or Decode has the wrong
        /// length.
        /// </summary>
        internal bool DeployToolbar(GraphicShading shading)
        {
            PdfCosStream shadingStream = shading.CosShading as PdfCosStream;

            if (shadingStream == null)
            {
                return false;
            }

            m_BitsPerCoordinate = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            m_BitsPerComponent = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            m_BitsPerFlag = (int)shadingStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (m_BitsPerCoordinate == 0 || m_BitsPerComponent == 0)
            {
                return false;
            }

            m_numOfComponents = shading.ColorSpace.ColorComponentCount;

            if (m_numOfComponents > 8)
            {
                return false;
            }

            // With functions, each vertex carries one parametric value, so only one Decode pair is
            // expected.
            if (shading.Functions.Length > 0)
            {
                m_numOfComponents = 1;
            }

            m_CoordinateMaxValue = m_BitsPerCoordinate == 32 ? -1 : (1 << m_BitsPerCoordinate) - 1; ;
            m_ComponentMaxValue = (1 << m_BitsPerComponent) - 1;

            PdfCosArray decode = shadingStream[PdfNames.Decode] as PdfCosArray;

            // Decode holds the x and y ranges, then a min/max pair per component; e.g. three
            // components without functions need 4 + 3 * 2 = 10 entries.
            if (decode == null || decode.Length != (4 + m_numOfComponents * 2))
            {
                return false;
            }

            m_xmin = decode.GetElementAsNumber(0);
            m_xmax = decode.GetElementAsNumber(1);
            m_ymin = decode.GetElementAsNumber(2);
            m_ymax = decode.GetElementAsNumber(3);

            m_cmin = new double[m_numOfComponents];
            m_cmax = new double[m_numOfComponents];

            for (int i = 0; i < m_numOfComponents; i++)
            {
                m_cmin[i] = decode.GetElementAsNumber(i * 2 + 4);
                m_cmax[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            m_Reader = new BitStreamReader(shadingStream.DecodedStream);
            m_Reader.Init();

            m_ColorSpace = shading.ColorSpace;
            m_Functions = shading.Functions;
            return true;
        }

        private int ReadFlag()
        {
            // Only the low two bits are kept, so the flag is 0 to 3.
            return (int)(m_Reader.ReadBits(m_BitsPerFlag) & 3);
        }

        private void ReadCoordinates(ref double x, ref double y)
        {
            double rx = (double)(uint)m_Reader.ReadBits(m_BitsPerCoordinate);
            double ry = (double)(uint)m_Reader.ReadBits(m_BitsPerCoordinate);

            // E.g. with 8 bits and an x range of 0 to 100, raw 255 gives 100 and raw 51 gives 20.
            x = m_xmin + (rx) * (m_xmax - m_xmin) / (double)(uint)m_CoordinateMaxValue;
            y = m_ymin + (ry) * (m_ymax - m_ymin) / (double)(uint)m_CoordinateMaxValue;
        }

        private void ReadColor(ref double r, ref double g, ref double b, int num_of_comps)
        {
            //Components are represented by 1 to 8 numbers
            double[] ccomponents = new double[8];

            // Components fill the front of an 8-slot buffer; with 8 bits and a range of 0 to 1,
            // raw 51 gives 0.2.
            for (int i = 0; i < m_numOfComponents; i++)
            {
                double rc = (double)m_Reader.ReadBits(m_BitsPerComponent);
                ccomponents[i] = (m_cmin[i] + rc * (m_cmax[i] - m_cmin[i]) / m_ComponentMaxValue);
            }

            //color components in RGB or
            //color components are translated to output from colorspace
            byte[] components = new byte[3];

            if (m_Functions.Length > 0)
            {
                // One function maps to all components; several functions give one component each.
                if (m_Functions.Length == 1)
                {
                    ccomponents = m_Functions[0].Calculate(ccomponents);
                }
                else
                {
                    double[] outputs = new double[m_Functions.Length];
                    for (int f = 0; f < m_Functions.Length; f++)
                    {
                        // Each function contributes only the first value of its output.
                        outputs[f] = m_Functions[f].Calculate(ccomponents)[0];
                    }
                    ccomponents = outputs;
                }
            }

            // RGB arrives as bytes and is divided by 255, so r, g and b lie in 0 to 1.
            m_ColorSpace.ConvertToRgb(ccomponents, 0, components, 0, num_of_comps);

            r = components[0] / 255D;
            g = components[1] / 255D;
            b = components[2] / 255D;
        }

        /// <summary>
        /// Reads one vertex preceded by its flag into m, overwriting its fields, and returns the
        /// flag.
        /// </summary>
        internal int RegisterActivity(WindowManager m, PdfMatrix ctm, int num_of_comps)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref m.X, ref m.Y);
            ctm.TransformPoint(ref m.X, ref m.Y);

            ReadColor(ref m.R, ref m.G, ref m.B, num_of_comps);

            // The remaining bits of the current byte are skipped, so the next vertex starts on a
            // byte boundary.
            m_Reader.ByteAlign();

            return flag;
        }

        /// <summary>
        /// Fills vertices_count existing entries from the start index, reading no flags; returns
        /// false as soon as data runs out, leaving entries already read in place.
        /// </summary>
        internal bool DisconnectClient(WindowManager[] vertex_list, int vertex_list_start_index, int vertices_count, PdfMatrix ctm, int num_of_comps)
        {
            for (int i = vertex_list_start_index; i < vertex_list_start_index + vertices_count; i++)
            {
                if (m_Reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertex_list[i].X, ref vertex_list[i].Y);              
                ctm.TransformPoint(ref vertex_list[i].X, ref vertex_list[i].Y);
               
                ReadColor(ref vertex_list[i].R, ref vertex_list[i].G, ref vertex_list[i].B, num_of_comps);

                m_Reader.ByteAlign();
            }

            return true;
        }
    }
}

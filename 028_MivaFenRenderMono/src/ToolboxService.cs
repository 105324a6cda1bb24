/*
 * Wraps a font program loaded from a stream, together with option flags, a point array, bounding
 * boxes and an index array. RemoveSymbol builds an instance and tries to load the program into
 * SelectClient. DialogManager.ShowDatabase later reads that program to translate codes.
 * OrderContext returns the stored points transformed by a matrix.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using System.IO;
using MivaFen.Objects;
using MivaFen.Rendering;
using MivaFen.Graphics.ColorSpace;
using MivaFen.Graphics.Image;

namespace MivaFen.Render.Mono
{
    internal class ToolboxService
    {
        private TreeNodeInvoker m_FontProgram;
        private bool m_FirstFlag;
        private bool m_SecondFlag;
        private bool m_ThirdFlag;
        private double[] m_Points;
        private bool m_Option;
        private BoundingBox[] m_BoundingBoxes;
        private int[] m_Indices;

        public ToolboxService()
        {
        }

        internal TreeNodeInvoker SelectClient
        {
            get { return m_FontProgram; }
            set { m_FontProgram = value; }
        }

        internal bool NavigateControl
        {
            get { return m_FirstFlag; }
            set { m_FirstFlag = value; }
        }

        internal bool ClearNetwork
        {
            get { return m_SecondFlag; }
            set { m_SecondFlag = value; }
        }

        internal bool DeployToolbox
        {
            get { return m_ThirdFlag; }
            set { m_ThirdFlag = value; }
        }

        internal double[] ShowEmulator
        {
            get { return m_Points; }
            set { m_Points = value; }
        }

        internal bool RegisterQueue
        {
            get { return m_Option; }
            set { m_Option = value; }
        }

        internal BoundingBox[] CheckMenu
        {
            get { return m_BoundingBoxes; }
            set { m_BoundingBoxes = value; }
        }

        internal int[] HideClient
        {
            get { return m_Indices; }
            set { m_Indices = value; }
        }

        internal double[] OrderContext(int index, PdfMatrix matrix, double[] points)
        {
            // The stored points are cloned, so the matrix transform changes only the returned copy
            // and the stored array stays as it was. ShowEmulator must be set before this call.
            points = (double[])m_Points.Clone();
            matrix.TransformPoints(points);
            return points;
        }

        /// <summary>
        /// Builds a new instance and passes the stream, both names, the index and the two flags to
        /// TreeNodeInvoker.CheckMenuItem. The option argument goes to RegisterQueue instead.
        /// </summary>
        internal static ToolboxService RemoveSymbol(Stream stream, string firstName, string secondName, int index, bool option, bool firstFlag, bool secondFlag)
        {
            ToolboxService lRenderService = new ToolboxService();

            // Any exception while loading is caught and ignored, which leaves SelectClient null.
            // DialogManager.ShowDatabase then returns codes without mapping them.
            try
            {
                lRenderService.SelectClient = TreeNodeInvoker.CheckMenuItem(stream, firstName, secondName, index, firstFlag, secondFlag);
            }
            catch { }

            // The option is stored whether or not loading succeeded.
            lRenderService.RegisterQueue = option;

            return lRenderService;
        }
    }
}

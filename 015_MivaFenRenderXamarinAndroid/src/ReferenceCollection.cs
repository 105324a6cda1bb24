/*
 * Maps a horizontal run of output pixels into image space through a PdfMatrix and gives the
 * samplers a source position per pixel in 8.8 fixed point, using one DatabaseTree for x and one
 * for y, each running from the transformed start to the transformed end of the run.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ReferenceCollection
    {
        private const int localStyleFont = 8;
        private const int eventImageBasic = 256;

        private PdfMatrix iTimer;
        private DatabaseTree nodeDataService;
        private DatabaseTree nodeID;

        internal ReferenceCollection(PdfMatrix pdfMatrix)
        {
            iTimer = pdfMatrix;
        }

        private ReferenceCollection(PdfMatrix pdfMatrix, double x, double y, int len)
            : this(pdfMatrix)
        {
            ConnectStub(x, y, len);
        }

        internal PdfMatrix ViewQueue
        {
            get { return iTimer; }
        }

        internal void ConnectStub(double xx, double yy, int length)
        {
            double tx = xx;
            double ty = yy;
            iTimer.TransformPoint(ref tx, ref ty);
            // Scales by 256 and rounds: 2.3 becomes (int)(588.8 + 0.5) = 589.
            int cx = (int)(tx*eventImageBasic + 0.5);
            int cy = (int)(ty*eventImageBasic + 0.5);

            // End of the run, length pixels to the right on the same row, transformed the same
            // way.
            tx = xx + length;
            ty = yy;
            iTimer.TransformPoint(ref tx, ref ty);
            int dx = (int)(tx*eventImageBasic + 0.5);
            int dy = (int)(ty*eventImageBasic + 0.5);

            nodeDataService = new DatabaseTree(cx, dx, length);
            nodeID = new DatabaseTree(cy, dy, length);
        }

        /// <summary>
        /// Restarts the run from the current x and y values toward a new transformed end point.
        /// </summary>
        internal void ToggleView(double xx, double yy, int length)
        {
            double tx = xx;
            double ty = yy;
            iTimer.TransformPoint(ref tx, ref ty);
            nodeDataService = new DatabaseTree(nodeDataService.CloneLine, (int) (tx*eventImageBasic + 0.5), length);
            nodeID = new DatabaseTree(nodeID.CloneLine, (int) (ty*eventImageBasic + 0.5), length);
        }

        /// <summary>
        /// Updates both trackers in place and returns the same instance.
        /// </summary>
        public static ReferenceCollection CloneLine(ReferenceCollection iLine)
        {
            iLine.nodeDataService = DatabaseTree.ReduceSymbol(iLine.nodeDataService);
            iLine.nodeID = DatabaseTree.ReduceSymbol(iLine.nodeID);
            return iLine;
        }

        /// <summary>
        /// Current source position with 8 fractional bits; x&gt;&gt;8 is the pixel column.
        /// </summary>
        internal void ReduceSymbol(ref int dx, ref int dy)
        {
            dx = nodeDataService.CloneLine;
            dy = nodeID.CloneLine;
        }
    }
}

/*
 * Records the graphics-state values attached to one extracted visual object: fill and stroke
 * alpha, overprint flags and mode, a clipping path and a FindTemplate string. Only the assembly
 * can create an instance or set its values. Outside code can read the public properties, while
 * FindTemplate stays internal for both get and set.
 */
namespace MivaFen.Content
{
    public class PdfVisualObjectGraphicsState
    {
        /// <summary>
        /// The constructor sets nothing, so both alphas read as 0 until the assembly assigns them.
        /// </summary>
        private double fillAlpha;
        private double strokeAlpha;
        /// <summary>
        /// Stays null unless the assembly assigns a clipping path.
        /// </summary>
        private PdfPathVisualObject clippingPath;
        private bool strokeOverprint;
        private bool fillOverprint;
        /// <summary>
        /// Kept as a plain int; the setter stores any value without a range check.
        /// </summary>
        private int overprintMode;
        private string findTemplate;

        internal PdfVisualObjectGraphicsState()
        {
        }

        public double FillAlpha
        {
            get { return this.fillAlpha; }
            internal set { this.fillAlpha = value; }
        }

        public double StrokeAlpha
        {
            get { return this.strokeAlpha; }
            internal set { this.strokeAlpha = value; }
        }

        public PdfPathVisualObject ClippingPath
        {
            get { return this.clippingPath; }
            internal set { this.clippingPath = value; }
        }

        public bool StrokeOverprint
        {
            get { return this.strokeOverprint; }
            internal set { this.strokeOverprint = value; }
        }

        public bool FillOverprint
        {
            get { return this.fillOverprint; }
            internal set { this.fillOverprint = value; }
        }

        public int OverprintMode
        {
            get { return this.overprintMode; }
            internal set { this.overprintMode = value; }
        }

        internal string FindTemplate
        {
            get { return this.findTemplate; }
            set { this.findTemplate = value; }
        }
    }
}

using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector {
    /// <summary>
    /// Pdf shading operation info.
    /// </summary>
    public class AssemblyTree : PartitionInfo {

        /// <summary>
        /// Stores association data.
        /// </summary>
        private double windowSet;

        /// <summary>
        /// Stores association data.
        /// </summary>
        private double captionCache;

        /// <summary>
        /// Initializes a new instance of the shading operation info class.
        /// </summary>
        public AssemblyTree()
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618193)) {
        }

        /// <summary>
        /// Initializes a new instance of the shading operation info class.
        /// </summary>
        public AssemblyTree(double lineAvailable, double managerInitialized)
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618197)) {
            this.windowSet = lineAvailable;
            this.captionCache = managerInitialized;
        }

        /// <summary>
        /// Gets or sets the assoc.
        /// </summary>
        public double DisableToolbar {
            get {
                return this.windowSet;
            }
            set {
                this.windowSet = value;
            }
        }

        /// <summary>
        /// Gets or sets the assoc.
        /// </summary>
        public double ShowServer {
            get {
                return this.captionCache;
            }
            set {
                this.captionCache = value;
            }
        }

        /// <summary>
        /// Helper method for xml writing.
        /// </summary>
        /// <param name="lineAvailable">Stream to be written to.</param>
        internal override void ProcessControl(System.IO.Stream lineAvailable) {
            System.IO.Stream r1 = lineAvailable;
            // Both values go into one numeric array ahead of the operation name; the array
            // positions fix the order readers expect.
            double[] r2 = new double[PaneManagerContextEditor.SaveLine(1618181)];
            r2[PaneManagerContextEditor.SaveLine(1618185)] = this.windowSet;
            r2[PaneManagerContextEditor.SaveLine(1618189)] = this.captionCache;
            BookmarkLoader.SaveLine(r1, r2);
            // The operation name is written last, after its operands.
            base.ProcessControl(lineAvailable);
        }
    }
}

using System.IO;

namespace MivaFen.Inspector {
    /// <summary>
    /// Pdf text rendering mode operation info.
    /// </summary>
    public class ConditionSet : PartitionInfo {

        /// <summary>
        /// Stores association data.
        /// </summary>
        private double windowSet;

        /// <summary>
        /// Stores association data.
        /// </summary>
        private double captionCache;

        /// <summary>
        /// Initializes a new instance of the text rendering mode operation info class.
        /// </summary>
        public ConditionSet()
            : base((MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618213)) {
        }

        /// <summary>
        /// Initializes a new instance of the text rendering mode operation info class.
        /// </summary>
        public ConditionSet(double lineAvailable, double managerInitialized)
            : base((MivaFen.Graphics.Operators.PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618217)) {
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
            // The two values are written as one numeric array before the operation name, in fixed
            // index order.
            double[] r2 = new double[PaneManagerContextEditor.SaveLine(1618201)];
            r2[PaneManagerContextEditor.SaveLine(1618205)] = this.windowSet;
            r2[PaneManagerContextEditor.SaveLine(1618209)] = this.captionCache;
            BookmarkLoader.SaveLine(r1, r2);
            // The base call must follow the operands so the name closes the record.
            base.ProcessControl(lineAvailable);
        }
    }
}

using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector {
    /// <summary>
    /// Pdf color operation info.
    /// </summary>
    public class PaneFactory : PartitionInfo {

        /// <summary>
        /// Stores color components values per 1 pixel.
        /// </summary>
        private double currentSyncObject;

        /// <summary>
        /// Stores bits to represent color component value.
        /// </summary>
        private double pathCount;

        /// <summary>
        /// Initializes a new instance of the color operation info class.
        /// </summary>
        public PaneFactory()
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618173)) {
        }

        /// <summary>
        /// Initializes a new instance of the color operation info class.
        /// </summary>
        /// <param name="lineAvailable">Color components values per 1 pixel.</param>
        /// <param name="managerInitialized">Bits to represent color component value.</param>
        public PaneFactory(double lineAvailable, double managerInitialized)
            : base((PdfContentStreamOperatorType)PaneManagerContextEditor.SaveLine(1618177)) {
            this.currentSyncObject = lineAvailable;
            this.pathCount = managerInitialized;
        }

        /// <summary>
        /// Gets or sets number of color components values per 1 pixel.
        /// </summary>
        public double PublishNode {
            get {
                return this.currentSyncObject;
            }
            set {
                this.currentSyncObject = value;
            }
        }

        /// <summary>
        /// Gets or sets number of bits to represent color component value.
        /// </summary>
        public double RegisterProcess {
            get {
                return this.pathCount;
            }
            set {
                this.pathCount = value;
            }
        }

        /// <summary>
        /// Helper method for xml writing.
        /// </summary>
        /// <param name="lineAvailable">Stream to be written to.</param>
        internal override void ProcessControl(System.IO.Stream lineAvailable) {
            System.IO.Stream r1 = lineAvailable;
            // Both values are written together as one numeric array ahead of the operation name,
            // in a fixed index order that readers rely on.
            double[] r2 = new double[PaneManagerContextEditor.SaveLine(1618161)];
            r2[PaneManagerContextEditor.SaveLine(1618165)] = this.currentSyncObject;			
            r2[PaneManagerContextEditor.SaveLine(1618169)] = this.pathCount;
            BookmarkLoader.SaveLine(r1, r2);
            // The base call comes after the operands so the name closes the record.
            base.ProcessControl(lineAvailable);
        }
    }
}

/*
 * Holds the name of a graphics state entry for a set-graphics-state operator. GenerateClient emits
 * nothing unless the name is set; otherwise the name's Value goes to
 * ControlFactory.UnregisterClient, then a space byte, then base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using System;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Uwp;

    public class PdfSetGraphicsStateOperator : PdfContentStreamOperator {
        public PdfSetGraphicsStateOperator()
            : base(PdfContentStreamOperatorType.SetGraphicsState) {
        }

        public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID)
            : base(PdfContentStreamOperatorType.SetGraphicsState) {
            graphicsStateName = graphicsStateID;
        }

        /// <summary>
        /// The setter rejects null, but the parameterless constructor leaves the name null, in
        /// which case generation is skipped entirely.
        /// </summary>
        public PdfCosName GraphicsStateID {
            get {
                return graphicsStateName;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("GraphicsStateID");

                graphicsStateName = value;
            }
        }

        internal override void GenerateClient(Stream stream) {
            if (graphicsStateName != null) {
                ControlFactory.UnregisterClient(stream, graphicsStateName.Value);
                stream.WriteByte(32); // space character
                base.GenerateClient(stream);
            }
        }

        private PdfCosName graphicsStateName;
    }
}

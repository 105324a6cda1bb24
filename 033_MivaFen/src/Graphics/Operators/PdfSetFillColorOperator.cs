/*
 * Holds the component array of a set-fill-colour operator and passes the whole array to
 * ControlFactory.EnableClient before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using System;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetFillColorOperator : PdfContentStreamOperator {
        public PdfSetFillColorOperator()
            : base(PdfContentStreamOperatorType.SetFillColor) {
        }

        public PdfSetFillColorOperator(double[] colorComponents)
            : base(PdfContentStreamOperatorType.SetFillColor) {
            components = colorComponents;
        }

        /// <summary>
        /// Rejects null but keeps the caller's array by reference, so later edits to its elements
        /// are seen by GenerateClient.
        /// </summary>
        public double[] ColorComponents {
            get {
                return components;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("ColorComponents");

                components = value;
            }
        }

        internal override void GenerateClient(Stream stream) {
            ControlFactory.EnableClient(stream, components);
            base.GenerateClient(stream);
        }

        private double[] components;
    }
}

/*
 * Holds the red, green and blue components of a set-RGB-fill operator, each clamped to 0 to 1.
 * They are passed in that order to ControlFactory.EnableClient before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetRgbFillOperator : PdfContentStreamOperator {
        public PdfSetRgbFillOperator()
            : base(PdfContentStreamOperatorType.SetRgbFill) {
        }

        /// <summary>
        /// Assigns through R, G and B so the arguments are clamped; for example (0.5, 1.4, -0.1) is
        /// stored as (0.5, 1, 0).
        /// </summary>
        public PdfSetRgbFillOperator(double r, double g, double b)
            : base(PdfContentStreamOperatorType.SetRgbFill) {
            R = r;
            G = g;
            B = b;
        }

        public double R {
            get {
                return red;
            }
            set {
                // NaN fails both comparisons and is stored as is; every other value ends up
                // between 0 and 1.
                red = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double G {
            get {
                return green;
            }
            set {
                green = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double B {
            get {
                return blue;
            }
            set {
                blue = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, red, green, blue);
            base.GenerateClient(stream);
        }

        private double red;
        private double green;
        private double blue;
    }
}

/*
 * Holds the four colour components of a set-CMYK-stroke operator, each limited to the range 0 to
 * 1. They are passed in C, M, Y, K order to ControlFactory.EnableClient before
 * base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetCmykStrokeOperator : PdfContentStreamOperator {
        public PdfSetCmykStrokeOperator()
            : base(PdfContentStreamOperatorType.SetCmykStroke) {
        }

        /// <summary>
        /// Assigns through the properties so constructor arguments are clamped as well. For example
        /// (2, 0.4, -1, 0) is stored as (1, 0.4, 0, 0).
        /// </summary>
        public PdfSetCmykStrokeOperator(double c, double m, double y, double k)
            : base(PdfContentStreamOperatorType.SetCmykStroke) {
            C = c;
            M = m;
            Y = y;
            K = k;
        }

        public double C {
            get {
                return cyan;
            }
            set {
                // NaN fails both comparisons and is stored unchanged; every other value ends up
                // between 0 and 1.
                cyan = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double M {
            get {
                return magenta;
            }
            set {
                magenta = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double Y {
            get {
                return yellow;
            }
            set {
                yellow = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double K {
            get {
                return black;
            }
            set {
                black = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, cyan, magenta, yellow, black);
            base.GenerateClient(stream);
        }

        private double cyan;
        private double magenta;
        private double yellow;
        private double black;
    }
}

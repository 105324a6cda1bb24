/*
 * Holds the four operands of a rectangle path operator: X and Y (kept in fields named left and
 * bottom) plus Width and Height. They are passed in that order to ControlFactory.EnableClient
 * before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfRectangleOperator : PdfContentStreamOperator {
        public PdfRectangleOperator()
            : base(PdfContentStreamOperatorType.Rectangle) {
        }

        /// <summary>
        /// No validation is done, so zero or negative width and height are stored as given, and the
        /// parameterless constructor leaves all four at zero.
        /// </summary>
        public PdfRectangleOperator(double x, double y, double width, double height)
            : base(PdfContentStreamOperatorType.Rectangle) {
            left = x;
            bottom = y;
            rectWidth = width;
            rectHeight = height;
        }

        public double X {
            get {
                return left;
            }
            set {
                left = value;
            }
        }

        public double Y {
            get {
                return bottom;
            }
            set {
                bottom = value;
            }
        }

        public double Width {
            get {
                return rectWidth;
            }
            set {
                rectWidth = value;
            }
        }

        public double Height {
            get {
                return rectHeight;
            }
            set {
                rectHeight = value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, left, bottom, rectWidth, rectHeight);
            base.GenerateClient(stream);
        }

        private double left;
        private double bottom;
        private double rectWidth;
        private double rectHeight;
    }
}

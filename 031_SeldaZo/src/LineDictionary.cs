/*
 * Maps destination points through a matrix to source coordinates with 8 fractional bits, and steps
 * them across a span. FindXmlFile transforms a row start and the point count units further along
 * x. It then builds one OutlineAttribute per axis from the start, the end and count. Callers read
 * the current position with OpenCondition and advance it with ExtractFunction once per pixel.
 */
using System.Windows;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class LineDictionary
    {
        private const int FractionBits = 8;
        /// <summary>
        /// 256, so coordinates carry 8 fractional bits.
        /// </summary>
        private const int FixedScale = 1 << LineDictionary.FractionBits;

        private PdfMatrix matrix;
        private OutlineAttribute xStepper;
        private OutlineAttribute yStepper;

        internal LineDictionary(PdfMatrix invMatrix)
        {
            matrix = invMatrix;
        }

        private LineDictionary(PdfMatrix invMatrix, double _startX, double _startY, int count) : this(invMatrix)
        {
            FindXmlFile(_startX, _startY, count);
        }

        internal PdfMatrix UnregisterDrive
        {
            get
            {
				return matrix;
            }
        }

        internal void FindXmlFile(double _startX, double _startY, int count)
        {
            double x = _startX;
            double y = _startY;
			this.matrix.TransformPoint(ref x, ref y);
            // Rounds to nearest for non-negative values: x = 2.5 gives 640.5, which truncates to
            // 640.
            int xi = (int)(x * LineDictionary.FixedScale + 0.5);
            int yi = (int)(y * LineDictionary.FixedScale + 0.5);

            x = _startX + count;
            y = _startY;
			this.matrix.TransformPoint(ref x, ref y);
            int xir = (int)(x * LineDictionary.FixedScale + 0.5);
            int yir = (int)(y * LineDictionary.FixedScale + 0.5);

            xStepper = new OutlineAttribute(xi, xir, count);
            yStepper = new OutlineAttribute(yi, yir, count);
        }

        /// <summary>
        /// Uses each stepper's current value as the new start and aims it at the newly transformed
        /// point over count steps.
        /// </summary>
        internal void ShowToolbox(double _startX, double _startY, int count)
        {
            this.matrix.TransformPoint(ref _startX, ref _startY);
            xStepper = new OutlineAttribute(xStepper.ExtractFunction, (int)(_startX * FixedScale + 0.5), count);
            yStepper = new OutlineAttribute(yStepper.ExtractFunction, (int)(_startY * FixedScale + 0.5), count);
        }

        /// <summary>
        /// Mutates the given instance and returns that same instance, so a caller's reassignment
        /// keeps the same object.
        /// </summary>
        public static LineDictionary ExtractFunction (LineDictionary ivMatrix)
        {
            ivMatrix.xStepper = OutlineAttribute.OpenCondition(ivMatrix.xStepper);
            ivMatrix.yStepper = OutlineAttribute.OpenCondition(ivMatrix.yStepper);
            return ivMatrix;
        }

        internal void OpenCondition(ref int xi, ref int yi)
        {
            xi = xStepper.ExtractFunction;
            yi = yStepper.ExtractFunction;
        }
    }

}

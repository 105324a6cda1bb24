/*
 * Holds two double operands and writes them ahead of the operator's text. FindEmulator fills a
 * fixed-size double array with the two values at constant positions and passes it to
 * CommandSettings.HideSolution. MenuResolver then appends the operator name, so operands come
 * before the operator as in a PDF content stream.
 */
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class AddinFactory : MenuResolver
    {
        private double reasonHeader;

        private double childId;

        public double DisposeMenuItem
        {
            get
            {
                return reasonHeader;
            }
            set
            {
                reasonHeader = value;
            }
        }

        public double CopyAssembly
        {
            get
            {
                return childId;
            }
            set
            {
                childId = value;
            }
        }

        public AddinFactory()
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617824))
        {
        }

        /// <summary>
        /// Both values are stored without validation. They reach the operand array exactly as
        /// given.
        /// </summary>
        public AddinFactory(double firstContainer, double activeAddress)
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617828))
        {
            reasonHeader = firstContainer;
            childId = activeAddress;
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            Stream stream = firstContainer;
            // The array length and the two slot indices come from constants. The length must cover
            // both indices, or the assignments below throw IndexOutOfRangeException.
            double[] array = new double[PaneScopeAspectDesigner.HideSolution(1617812)];
            array[PaneScopeAspectDesigner.HideSolution(1617816)] = reasonHeader;
            array[PaneScopeAspectDesigner.HideSolution(1617820)] = childId;
            // Operands go out before base.FindEmulator runs, so the operator name follows them in
            // the stream.
            CommandSettings.HideSolution(stream, array);
            base.FindEmulator(firstContainer);
        }
    }
}

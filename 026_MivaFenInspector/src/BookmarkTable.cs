/*
 * Same shape as AddinFactory, with its own operator type constants. Two double operands are placed
 * in a fixed-size array and written before the operator text that MenuResolver appends.
 */
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class BookmarkTable : MenuResolver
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

        public BookmarkTable()
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617884))
        {
        }

        /// <summary>
        /// Both values are stored without validation and written as given.
        /// </summary>
        public BookmarkTable(double firstContainer, double activeAddress)
            : base((PdfContentStreamOperatorType)PaneScopeAspectDesigner.HideSolution(1617888))
        {
            reasonHeader = firstContainer;
            childId = activeAddress;
        }

        internal override void FindEmulator(Stream firstContainer)
        {
            Stream stream = firstContainer;
            // The array length and slot indices are constants and must agree, or the assignments
            // throw IndexOutOfRangeException.
            double[] array = new double[PaneScopeAspectDesigner.HideSolution(1617872)];
            array[PaneScopeAspectDesigner.HideSolution(1617876)] = reasonHeader;
            array[PaneScopeAspectDesigner.HideSolution(1617880)] = childId;
            // Operands are written first so that base.FindEmulator puts the operator name after
            // them.
            CommandSettings.HideSolution(stream, array);
            base.FindEmulator(firstContainer);
        }
    }
}

/*
 * Stores one number for the SetFlatnessTolerance operator type and writes it as a single operand
 * before the base class continues.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class ControlLayout : PartitionInfo
    {
        private double containerCache;

        public ControlLayout()
            : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
        {
        }

        public ControlLayout(double lineAvailable)
            : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
        {
            // The constructor assigns the field directly, so unlike the HidePath setter it does
            // not clamp the value to 0..1.
            this.containerCache = lineAvailable;
        }

        public double HidePath
        {
            get
            {
                return this.containerCache;
            }
            set
            {
                // Clamps to the range 0..1: -0.5 becomes 0, 2 becomes 1 and 0.3 stays 0.3. NaN
                // fails both comparisons and is stored as it is.
                this.containerCache = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            Double[] operands = new double[1];
            operands[0] = containerCache;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

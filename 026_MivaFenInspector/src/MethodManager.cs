/*
 * Stores one number for the SetGrayFill operator type, clamped to 0..1, and writes it as a single
 * operand before the base class continues.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class MethodManager : PartitionInfo
    {
        private double containerToken;

        public MethodManager()
            : base(PdfContentStreamOperatorType.SetGrayFill)
        {
        }

        public MethodManager(double lineAvailable)
            : base(PdfContentStreamOperatorType.SetGrayFill)
        {
            // Routing through the property applies the same clamp to the constructor argument.
            this.ChangeNetwork = lineAvailable;
        }

        public double ChangeNetwork
        {
            get
            {
                return this.containerToken;
            }
            set
            {
                // For example, 0.75 stays 0.75, 3 becomes 1 and -2 becomes 0.
                this.containerToken = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            Double[] operands = new double[1];
            operands[0] = containerToken;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

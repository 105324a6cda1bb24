/*
 * Stores one number for the SetLineWidth operator type and writes it as a single operand before
 * the base class continues on the same stream.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class WindowAttribute : PartitionInfo
    {
        private double propStoreEnabled;

        public WindowAttribute()
            : base(PdfContentStreamOperatorType.SetLineWidth)
        {
        }

        public WindowAttribute(double lineAvailable)
            : base(PdfContentStreamOperatorType.SetLineWidth)
        {
            this.propStoreEnabled = lineAvailable;
        }

        public double JoinAction
        {
            get
            {
                return this.propStoreEnabled;
            }
            set
            {
                // No range check is applied, so a zero or negative width is stored and written
                // unchanged.
                this.propStoreEnabled = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            Double[] operands = new double[1];
            operands[0] = propStoreEnabled;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

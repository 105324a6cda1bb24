/*
 * Stores one number for the SetGrayStroke operator type, clamped to 0..1, and writes it as a
 * single operand before the base class continues.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class FileOptions : PartitionInfo
    {
        private double containerToken;

        public FileOptions()
            : base(PdfContentStreamOperatorType.SetGrayStroke)
        {
        }

        public FileOptions(double lineAvailable)
            : base(PdfContentStreamOperatorType.SetGrayStroke)
        {
            // Going through the property means the constructor argument is clamped as well.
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
                // For example, 1.2 is stored as 1 and -0.1 as 0. NaN passes through because both
                // comparisons are false.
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

/*
 * Holds two numbers for the MoveTo operator type and writes them as a two-element operand list,
 * PublishNode first and RegisterProcess second. The base class then continues on the same stream.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class LineAttribute : PartitionInfo
    {
        private double currentSyncObject;
        private double pathCount;

        public LineAttribute()
            : base(PdfContentStreamOperatorType.MoveTo)
        {
        }

        /// <summary>
        /// The first argument goes to PublishNode and the second to RegisterProcess. Neither is
        /// range-checked.
        /// </summary>
        public LineAttribute(double lineAvailable, double managerInitialized)
            : base(PdfContentStreamOperatorType.MoveTo)
        {
            this.currentSyncObject = lineAvailable;
            this.pathCount = managerInitialized;
        }

        public double PublishNode
        {
            get
            {
                return this.currentSyncObject;
            }
            set
            {
                this.currentSyncObject = value;
            }
        }

        public double RegisterProcess
        {
            get
            {
                return this.pathCount;
            }
            set
            {
                this.pathCount = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            // Values are written in field order, so a point built as (72, 144) is written with 72
            // first and 144 second.
            Double[] operands = new double[2];
            operands[0] = currentSyncObject;
            operands[1] = pathCount;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

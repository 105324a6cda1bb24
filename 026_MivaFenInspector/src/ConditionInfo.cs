/*
 * Holds an array and a single number for the SetLineDashPattern operator type. It writes them as a
 * bracketed array followed by the number, then lets the base class continue on the same stream.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class ConditionInfo : PartitionInfo
    {
        private double[] firstCancel;
        private double generatorInitialized;

        public ConditionInfo()
            : base(PdfContentStreamOperatorType.SetLineDashPattern)
        {
        }

        public ConditionInfo(double[] lineAvailable, double managerInitialized)
            : base(PdfContentStreamOperatorType.SetLineDashPattern)
        {
            this.firstCancel = lineAvailable;
            this.generatorInitialized = managerInitialized;
        }

        public double[] ReplaceMenu
        {
            get
            {
                return this.firstCancel;
            }
            set
            {
                this.firstCancel = value;
            }
        }

        public double FreeMenu
        {
            get
            {
                return this.generatorInitialized;
            }
            set
            {
                this.generatorInitialized = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            // Bytes 91 and 93 are ASCII '[' and ']'. The brackets are written even when the array
            // is null, which gives an empty "[]".
            lineAvailable.WriteByte(91);

            if (firstCancel != null)
            {
                BookmarkLoader.SaveLine(lineAvailable, firstCancel);
            }

            lineAvailable.WriteByte(93);
            // A space separates the closing bracket from the FreeMenu number, which goes through
            // SaveLine wrapped in a one-element array.
            lineAvailable.WriteByte(32);
            Stream output = lineAvailable;
            Double[] operands = new double[1];
            operands[0] = generatorInitialized;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

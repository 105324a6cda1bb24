/*
 * Holds three numbers for the SetRgbFill operator type, each clamped to 0..1 by its setter. It
 * writes them as a three-element operand list before the base class continues. Construction goes
 * through the properties, so the clamp applies there too.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class ServerSettings : PartitionInfo
    {
        private double syncObject;
        private double containerToken;
        private double managerSet;

        public ServerSettings()
            : base(PdfContentStreamOperatorType.SetRgbFill)
        {
        }

        public ServerSettings(double lineAvailable, double managerInitialized, double activeMessage)
            : base(PdfContentStreamOperatorType.SetRgbFill)
        {
            // Arguments map to ToggleMethod, ChangeNetwork and EditProcess in that order, which
            // matches the write order in ProcessControl.
            this.ToggleMethod = lineAvailable;
            this.ChangeNetwork = managerInitialized;
            this.EditProcess = activeMessage;
        }

        public double ToggleMethod
        {
            get
            {
                return this.syncObject;
            }
            set
            {
                this.syncObject = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double ChangeNetwork
        {
            get
            {
                return this.containerToken;
            }
            set
            {
                this.containerToken = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double EditProcess
        {
            get
            {
                return this.managerSet;
            }
            set
            {
                this.managerSet = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            // With ToggleMethod 1.2, ChangeNetwork 0.5 and EditProcess -0.3, the written operands
            // are 1, 0.5 and 0 after clamping.
            Double[] operands = new double[3];
            operands[0] = syncObject;
            operands[1] = containerToken;
            operands[2] = managerSet;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

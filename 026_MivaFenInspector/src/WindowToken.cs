/*
 * Holds four numbers for the SetCmykStroke operator type, each clamped to 0..1 by its property
 * setter. It writes them in order as a four-element operand list before the base class continues.
 * The constructor goes through the properties, so values passed there are clamped as well.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class WindowToken : PartitionInfo
    {
        private double nextVariable;
        private double managerHandle;
        private double pathCount;
        private double lastSyncObject;

        public WindowToken()
            : base(PdfContentStreamOperatorType.SetCmykStroke)
        {
        }

        public WindowToken(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
            : base(PdfContentStreamOperatorType.SetCmykStroke)
        {
            // Argument order matches the write order: RegisterMenuItem, AttachStream,
            // RegisterProcess, RemoveImage.
            this.RegisterMenuItem = lineAvailable;
            this.AttachStream = managerInitialized;
            this.RegisterProcess = activeMessage;
            this.RemoveImage = lastPropStore;
        }

        public double RegisterMenuItem
        {
            get
            {
                return this.nextVariable;
            }
            set
            {
                // Values below 0 become 0 and values above 1 become 1. NaN fails both tests and is
                // stored as given.
                this.nextVariable = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double AttachStream
        {
            get
            {
                return this.managerHandle;
            }
            set
            {
                this.managerHandle = value < 0 ? 0 : value > 1 ? 1 : value;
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
                this.pathCount = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        public double RemoveImage
        {
            get
            {
                return this.lastSyncObject;
            }
            set
            {
                this.lastSyncObject = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            // For (1.1, 0.2, 0, -0.4), the written operands are 1, 0.2, 0 and 0.
            Double[] operands = new double[4];
            operands[0] = nextVariable;
            operands[1] = managerHandle;
            operands[2] = pathCount;
            operands[3] = lastSyncObject;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

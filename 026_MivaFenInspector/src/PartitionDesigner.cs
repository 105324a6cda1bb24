/*
 * Holds four numbers for the SetCmykFill operator type, each clamped to 0..1 by its property
 * setter. It writes them in order as one four-element operand list before the base class
 * continues. The constructor assigns through the properties, so every stored value has passed the
 * clamp whichever way it was set.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class PartitionDesigner : PartitionInfo
    {
        private double nextVariable;
        private double managerHandle;
        private double pathCount;
        private double lastSyncObject;

        public PartitionDesigner()
            : base(PdfContentStreamOperatorType.SetCmykFill)
        {
        }

        public PartitionDesigner(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
            : base(PdfContentStreamOperatorType.SetCmykFill)
        {
            // Constructor arguments map in order to RegisterMenuItem, AttachStream,
            // RegisterProcess and RemoveImage, which is also the order they are written in.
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
                // Values below 0 become 0 and values above 1 become 1. NaN is not caught by either
                // comparison and is stored unchanged.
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
            // For (0, 0.5, 1.4, -1), the stored and written values are 0, 0.5, 1 and 0.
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

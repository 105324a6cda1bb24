/*
 * Holds four numbers for the Rectangle operator type and writes them in a fixed order as one
 * operand list, then the base class continues on the same stream. Each number has its own property
 * with no range check. ProcessControl reads the fields at write time, so any property change made
 * before writing shows up in the output.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class DockingPaneStream : PartitionInfo
    {
        private double currentSyncObject;
        private double pathCount;
        private double childContainer;
        private double keywordsLength;

        public DockingPaneStream()
            : base(PdfContentStreamOperatorType.Rectangle)
        {
        }

        /// <summary>
        /// Arguments map in order to PublishNode, RegisterProcess, AttachSelection and ListXmlFile,
        /// which is the same order ProcessControl writes them in.
        /// </summary>
        public DockingPaneStream(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
            : base(PdfContentStreamOperatorType.Rectangle)
        {
            this.currentSyncObject = lineAvailable;
            this.pathCount = managerInitialized;
            this.childContainer = activeMessage;
            this.keywordsLength = lastPropStore;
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

        public double AttachSelection
        {
            get
            {
                return this.childContainer;
            }
            set
            {
                this.childContainer = value;
            }
        }

        public double ListXmlFile
        {
            get
            {
                return this.keywordsLength;
            }
            set
            {
                this.keywordsLength = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            // The output depends on the entry order: values (10, 20, 100, 50) are written in
            // exactly that order, and swapping entries moves a value into a different operand
            // position.
            Double[] operands = new double[4];
            operands[0] = currentSyncObject;
            operands[1] = pathCount;
            operands[2] = childContainer;
            operands[3] = keywordsLength;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

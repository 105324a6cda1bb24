/*
 * Stores one FunctionSettings value for the SetLineCap operator type. When ProcessControl runs, it
 * writes that value as an integer operand, then the base class continues on the same stream.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class AssistantList : PartitionInfo
    {
        private FunctionSettings timerDisposed;

        public AssistantList()
            : base(PdfContentStreamOperatorType.SetLineCap)
        {
        }

        public AssistantList(FunctionSettings lineAvailable)
            : base(PdfContentStreamOperatorType.SetLineCap)
        {
            this.timerDisposed = lineAvailable;
        }

        public FunctionSettings CloseAssistant
        {
            get
            {
                return this.timerDisposed;
            }
            set
            {
                this.timerDisposed = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            Int64[] operands = new Int64[1];
            // The value is cast to Int32 and widened into the Int64 array that
            // BookmarkLoader.RebuildAddin takes, so only its integer form is written.
            operands[0] = (Int32)timerDisposed;
            BookmarkLoader.RebuildAddin(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

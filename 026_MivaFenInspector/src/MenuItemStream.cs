/*
 * Stores one number for the SetMiterLimit operator type. It writes the number, wrapped in a
 * one-element array for BookmarkLoader.SaveLine, before the base class continues.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class MenuItemStream : PartitionInfo
    {
        private double managerHandle;

        public MenuItemStream()
            : base(PdfContentStreamOperatorType.SetMiterLimit)
        {
        }

        public MenuItemStream(double lineAvailable)
            : base(PdfContentStreamOperatorType.SetMiterLimit)
        {
            this.managerHandle = lineAvailable;
        }

        public double AttachStream
        {
            get
            {
                return this.managerHandle;
            }
            set
            {
                // No range check is applied: any double, including a negative value, is stored and
                // later written unchanged.
                this.managerHandle = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            Double[] operands = new double[1];
            operands[0] = managerHandle;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

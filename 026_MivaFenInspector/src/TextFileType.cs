/*
 * Holds one DomainCollection value for the SetLineJoin operator type and writes it as an integer
 * operand before the base class continues on the same stream.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class TextFileType : PartitionInfo
    {
        private DomainCollection generatorMap;

        public TextFileType()
            : base(PdfContentStreamOperatorType.SetLineJoin)
        {
        }

        public TextFileType(DomainCollection lineAvailable)
            : base(PdfContentStreamOperatorType.SetLineJoin)
        {
            this.generatorMap = lineAvailable;
        }

        public DomainCollection RegisterMemory
        {
            get
            {
                return this.generatorMap;
            }
            set
            {
                this.generatorMap = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            Int64[] operands = new Int64[1];
            // The value is cast to Int32 and placed in a one-element Int64 array, which is the
            // form BookmarkLoader.RebuildAddin takes.
            operands[0] = (Int32)generatorMap;
            BookmarkLoader.RebuildAddin(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

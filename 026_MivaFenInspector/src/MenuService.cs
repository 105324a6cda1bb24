/*
 * Stores one number for the SetCharacterSpacing operator type and writes it as a single operand
 * before the base class continues on the same stream.
 */
using System;
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class MenuService : PartitionInfo
    {
        private double generatorSet;

        public MenuService()
            : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
        }

        public MenuService(double lineAvailable)
            : base(PdfContentStreamOperatorType.SetCharacterSpacing)
        {
            this.generatorSet = lineAvailable;
        }

        public double ChangeMemory
        {
            get
            {
                return this.generatorSet;
            }
            set
            {
                // The value is stored as given with no clamping, so a negative spacing value is
                // kept and written as it is.
                this.generatorSet = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            Stream output = lineAvailable;
            Double[] operands = new double[1];
            operands[0] = generatorSet;
            BookmarkLoader.SaveLine(output, operands);
            base.ProcessControl(lineAvailable);
        }
    }
}

/*
 * Reads a record whose layout is chosen by the caller: an optional ushort, then up to two
 * DomainFactory entries, each present only when its size argument is nonzero. Absent parts stay at
 * their defaults.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class PartitionStack : OtfTable
    {
        protected ushort _GSUB_TABLE_TAG;
        private DomainFactory _SCRIPT_TABLE;
        private DomainFactory _GSUB_GEN_W;

        public PartitionStack()
            : base()
        { }

        internal ushort CleanCondition
        {
            get
            {
                return _GSUB_TABLE_TAG;
            }
        }

        internal DomainFactory ClearActivator
        {
            get
            {
                return _SCRIPT_TABLE;
            }
        }

        internal DomainFactory GenerateImage
        {
            get
            {
                return _GSUB_GEN_W;
            }
        }

        internal static PartitionStack ShowRegistry(Stream optionsFile, bool optionsHandle, short handlerToken, short dataCount)
        {
            PartitionStack temp = new PartitionStack();
            if (optionsHandle)
            {
                temp._GSUB_TABLE_TAG = IncreaseTreeNode(optionsFile, ref temp.isValid);
            }
            if (handlerToken != 0)
            {
                // Parts are read in this fixed order straight from the current position, so a flag
                // that does not match the data shifts every later field.
                temp._SCRIPT_TABLE = DomainFactory.OrderForm(optionsFile, handlerToken);
            }
            if (dataCount != 0)
            {
                temp._GSUB_GEN_W = DomainFactory.OrderForm(optionsFile, dataCount);
            }
            return temp;
        }
    }
}

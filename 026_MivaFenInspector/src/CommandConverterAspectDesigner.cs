/*
 * Plain container of public fields with no behaviour of its own.
 */
namespace MivaFen.Inspector
{
    internal class CommandConverterAspectDesigner
    {
        public uint firstContainer;
        public int activeAddress;
        public int[] userDataDisposed;
        public byte currentNode;
        public uint addressSet;
        public uint queryHeader;
        public uint addressMap;
        public uint timer;
        /// <summary>
        /// Assigns nothing, so userDataDisposed stays null until set.
        /// </summary>
        public CommandConverterAspectDesigner()
        {
        }
    }
}

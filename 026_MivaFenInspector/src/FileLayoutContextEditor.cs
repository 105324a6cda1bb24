/*
 * Plain holder of five public unsigned fields: three 16-bit and two 32-bit.
 */
namespace MivaFen.Inspector
{
	internal class FileLayoutContextEditor
	{
		public ushort lineAvailable;
		public uint managerInitialized;
		public ushort activeMessage;
		public ushort lastPropStore;
		public uint childVariable;
	}
}

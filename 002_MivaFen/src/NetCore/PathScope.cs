namespace MivaFen.NetCore
{
	internal class PathScope
	{
		internal ushort syncObjectToken;
		internal byte[] optionsList;
		internal ushort lockToken;
		internal ushort timerSet;
		internal ushort wrapperToken;
		internal ushort windowToken;
		internal short sessionCollection;
		internal short nodeToken;
		internal short previousColor;
		internal short valuesInstance;
		internal short childMessage;
		internal short activeGenerator;
		internal short filterCollection;
	}
}

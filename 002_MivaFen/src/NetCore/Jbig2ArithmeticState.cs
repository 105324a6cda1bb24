namespace MivaFen.NetCore
{
	internal class Jbig2ArithmeticState
	{
		internal uint codeRegister;
		internal int intervalRegister;
		internal int bitCounter;
		internal uint nextWord;
		internal int nextWordBytes;
		internal byte[] data;
		internal int offset;

		public Jbig2ArithmeticState()
		{
		}
	}
}

namespace MivaFen.NetCore
{
	internal class Jbig2IaidContext
	{
		internal int codeLength;

		internal byte[] contexts;
		public Jbig2IaidContext()
		{
		}
	}
}

using MivaFen.Core;

namespace MivaFen.NetCore
{
	internal class Jbig2IntegerContext
	{
		internal byte[] contexts = new byte[512];
		public Jbig2IntegerContext()
		{
		}
	}
}

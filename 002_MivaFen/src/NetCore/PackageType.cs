using MivaFen.Core;

namespace MivaFen.NetCore
{
	internal class PackageType
	{
		internal byte[] syncObjectToken = new byte[512];
		public PackageType()
		{
		}
	}
}

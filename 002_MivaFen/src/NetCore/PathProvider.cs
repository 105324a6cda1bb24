namespace MivaFen.NetCore
{
	internal class PathProvider
	{
		internal int syncObjectToken;

		internal byte[] optionsList;
		public PathProvider()
		{
		}
	}
}

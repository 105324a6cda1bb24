/*
 * Holds a point: two double coordinates, an integer command, and a reference to a further
 * instance.
 */
namespace SeldaZo
{
	internal class ClientSerializer
	{
		internal double activeName;

		internal double keywordsDisposed;

		internal int filterID;

		internal ClientSerializer cancelCollection;

		internal ClientSerializer(double x, double y, int command)
		{
			this.activeName = x;
			this.keywordsDisposed = y;
			this.filterID = command;
		}
	}
}

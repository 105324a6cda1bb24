/*
 * Adds no behaviour: PartitionQueue only forwards its string to the PartitionCollection
 * constructor.
 */
namespace MivaFen.Inspector
{
	public class PartitionQueue : PartitionCollection
	{
		public PartitionQueue(string lineAvailable) : base(lineAvailable) { }
	}
}

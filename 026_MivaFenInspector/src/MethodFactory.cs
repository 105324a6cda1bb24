/*
 * Thrown by WindowInvoker when input fails a check; passes its string to the PartitionQueue
 * constructor.
 */
namespace MivaFen.Inspector
{
	public class MethodFactory : PartitionQueue
	{
		public MethodFactory(string lineAvailable) : base(lineAvailable) {
		}
	}
}

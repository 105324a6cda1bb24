/*
 * Thrown by MethodProvider when the stream's opening bytes or its first value are invalid.
 */
namespace MivaFen.Inspector
{
	public class MethodLoader : PartitionQueue
	{
		public MethodLoader(string lineAvailable) : base(lineAvailable) { }
	}
}

/*
 * Exception carrying a message; TreeNodeLayout throws it on unreadable input.
 */
namespace MivaFen.Inspector
{
	public class QueueLayout : PartitionQueue
	{
		public QueueLayout( string message ) : base( message )
		{
		}
	}
}

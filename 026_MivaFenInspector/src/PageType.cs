/*
 * Exception thrown for rejected raster input; it passes its message to PartitionQueue.
 */
namespace MivaFen.Inspector {
	public class PageType : PartitionQueue
	{
		public PageType( string lineAvailable )
			: base( lineAvailable )
		{
		}
	}

}

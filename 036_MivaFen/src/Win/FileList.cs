/*
 * Holds an integer, a WindowQueue link and three byte fields.
 */
namespace MivaFen.Win{
  internal class FileList                  
	{
	internal int   activeMessage;			
	internal WindowQueue  nextReason;      
    internal byte      activeLock;
    internal byte      caption;
    internal byte      colorAvailable;
		}
}

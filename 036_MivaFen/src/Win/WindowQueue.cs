/*
 * Pairs an integer with an array of FileList entries.
 */
namespace MivaFen.Win{
  internal class WindowQueue                  
	{
	internal int   activeMessage;			
	internal FileList[]  nextReason;      
		}
}

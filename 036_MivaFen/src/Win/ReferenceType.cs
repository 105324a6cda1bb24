/*
 * Holds two unsigned and two signed integers and a byte array, plus three constants 1, 2 and 4,
 * each a distinct single bit.
 */
namespace MivaFen.Win{
  internal class ReferenceType                  
	{
        internal uint   activeMessage;        		
        internal uint   nextReason;									
        internal int        activeLock;
        internal int        caption;
        internal byte[]     colorAvailable;
        
        internal const  int @lock=   1;
        internal const  int parentReason=   2;
        internal const  int currentMessage=   4;
 
		}           
}

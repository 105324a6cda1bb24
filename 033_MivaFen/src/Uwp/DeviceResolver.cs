/*
 * Parses a record from a byte buffer: two 4-byte values at the offset are read through
 * WindowScope.ClearConnection, then the following bytes up to a zero byte are copied into
 * cancelHeader.
 */
using System;

namespace MivaFen.Uwp {
	internal class DeviceResolver : ActionLoader {
	    internal byte[] cancelHeader;
	    internal int wrapperCollection;
	    internal int pathInitialized;
	    protected internal DeviceResolver(int keywordsSet, byte[] handlerInstance, int wrapperCollection, int pathInitialized) : base(keywordsSet, handlerInstance, wrapperCollection, pathInitialized) {
	        this.pathInitialized = WindowScope.ClearConnection(handlerInstance, wrapperCollection);
	        wrapperCollection+=4;
	        this.wrapperCollection = WindowScope.ClearConnection(handlerInstance, wrapperCollection);
	        wrapperCollection+=4;
	        int length;
	        // The scan has no bound, so a buffer with no zero byte after the offset ends in
	        // IndexOutOfRangeException.
	        for (length = 0; handlerInstance[wrapperCollection + length] != 0; length++)
	            ;
	        cancelHeader = new byte[length];
	        Array.Copy(handlerInstance, wrapperCollection, cancelHeader, 0, length);
	    }
	}
}

/*
 * Holds three ints and writes them to a stream as 12 bytes, the count kept in the static
 * keywordsSet, with helpers converting between doubles and 16.16 fixed-point ints.
 */
using System;
using System.IO;

namespace MivaFen.Uwp {
	internal class IconQueue {
	    internal static readonly int keywordsSet; 
	    internal int handlerInstance;
	    internal int wrapperCollection;
	    internal int pathInitialized;
	    static IconQueue() {
	        keywordsSet= 12;
	    }
	    internal IconQueue(int keywordsSet, int handlerInstance, int wrapperCollection) {
	        this.handlerInstance = keywordsSet;
	        this.wrapperCollection = handlerInstance;
	        pathInitialized = wrapperCollection;
	    }
	    /// <summary>
	    /// Scales by 65536 and rounds half up, so 1.5 becomes 98304; UnregisterNetwork divides
	    /// back.
	    /// </summary>
	    internal static int CleanAspect(double keywordsSet) {
	        return (int) Math.Floor(keywordsSet * 65536 + 0.5);
	    }
	    internal static double UnregisterNetwork(int keywordsSet) {
	        return keywordsSet / 65536.0;
	    }
	    internal virtual void DisconnectBitmap(Stream keywordsSet) {
	        new BinaryWriter(keywordsSet).Write(handlerInstance);
	        new BinaryWriter(keywordsSet).Write(wrapperCollection);
	        new BinaryWriter(keywordsSet).Write(pathInitialized);
	    }
	}
}

/*
 * Reads three 4-byte values at offsets 8, 12 and 16 from a record into namesMap, parentLine and
 * lastSession, and writes them back in that order through UncheckCondition; the static pair
 * converts between doubles and 16.16 fixed-point longs.
 */
using System;
using System.IO;

namespace MivaFen.Uwp {
	internal class PaneLayout : ActionLoader {
	    internal long namesMap;
	    internal long parentLine;
	    internal long lastSession;
	    protected internal PaneLayout(int keywordsSet, byte[] handlerInstance, int wrapperCollection, int pathInitialized) : base(keywordsSet, handlerInstance, wrapperCollection, pathInitialized) {
	        namesMap = WindowScope.ClearConnection(handlerInstance, wrapperCollection + 8);
	        parentLine = WindowScope.ClearConnection(handlerInstance, wrapperCollection + 12);
	        lastSession = WindowScope.ClearConnection(handlerInstance, wrapperCollection + 16);
	    }
	    /// <summary>
	    /// Scales by 65536 and rounds half up, so 0.25 becomes 16384.
	    /// </summary>
	    internal static long ChangePane(double keywordsSet) {
	        return (long) Math.Floor(keywordsSet * 65536 + 0.5);
	    }
	    internal static double ClearBookmark(long keywordsSet) {
	        return keywordsSet / 65536.0;
	    }
	    internal virtual void UncheckCondition(Stream keywordsSet) {
	        byte[] firstBytes = WindowScope.EnableAssembly(namesMap);
	        byte[] secondBytes = WindowScope.EnableAssembly(parentLine);
	        byte[] thirdBytes = WindowScope.EnableAssembly(lastSession);
	        // Only the first four bytes of each EnableAssembly result are written, giving 12 bytes
	        // in all.
	        keywordsSet.Write(firstBytes, 0, 4);
	        keywordsSet.Write(secondBytes, 0, 4);
	        keywordsSet.Write(thirdBytes, 0, 4);
	    }
	}
}

/*
 * Builds a table of keywordsSet + 1 integer points sampled at x = index / keywordsSet: a straight
 * line up to the breakpoint floor(wrapperCollection * keywordsSet), then a power curve for the
 * rest, each scaled by handlerInstance, rounded and shifted down by (handlerInstance + 1) / 2.
 */
using System;

namespace MivaFen.Uwp {
	internal class ConfigHelper : BookmarkOptions {
	    protected internal ConfigHelper(int keywordsSet, int handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress) : base(keywordsSet + 1 , handlerInstance) {
	        int index;
	        double stepSize = 1.0 / keywordsSet;
	        int linearEnd = (int) Math.Floor(wrapperCollection * keywordsSet);
	        pathInitialized *= handlerInstance;
	        int offset = (handlerInstance + 1) / 2;
	        for (index = 0;index <= linearEnd; index++) {
	            this.sessionLength[index] = (int) (Math.Floor(pathInitialized * (index * stepSize) + 0.5) - offset);
	        }

	        // These lines scale the parameters, not the inherited array, which is why the array is
	        // reached through this.
	        sessionLength *= handlerInstance;
	        nextAddress *= handlerInstance;
	        for (; index <= keywordsSet; index++) {
	            this.sessionLength[index] = (int) (Math.Floor(sessionLength * Math.Pow(index * stepSize, messageList) - nextAddress + 0.5) - offset);
	        }
	    }
	    internal static ConfigHelper UnregisterNetwork(int keywordsSet, int handlerInstance, double wrapperCollection, double pathInitialized, double sessionLength, double messageList, double nextAddress) {
	        return new ConfigHelper(keywordsSet, handlerInstance, wrapperCollection, pathInitialized, sessionLength, messageList, nextAddress);
	    }
	}
}

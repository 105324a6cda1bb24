/*
 * Abstract base that stores a MethodStream in handlerInstance and an int in wrapperCollection,
 * plus the platform newline as a shared static.
 */
using System;

namespace MivaFen.Uwp {
	internal abstract class ConfigQueue {
	    internal MethodStream handlerInstance;
	    internal int wrapperCollection;
	    protected internal static readonly string keywordsSet = Environment.NewLine;
	    protected internal ConfigQueue(MethodStream keywordsSet, int handlerInstance) {
	        this.handlerInstance = keywordsSet;
	        wrapperCollection = handlerInstance;
	    }
	}
}

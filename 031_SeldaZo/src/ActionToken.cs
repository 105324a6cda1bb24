/*
 * Plain record of number arrays, scalars and an unsigned 32-bit value with no behavior of its own;
 * callers read and write its fields directly, and the constructor leaves every field at its
 * default.
 */
using System;

namespace SeldaZo
{
	internal class ActionToken
	{
		internal double[] userDataAvailable;
		internal double[] userDataInitialized;
		internal double[] valuesAvailable;
		internal double[] colorHandle;
		internal double timerDisposed;
		internal int activePath;
		internal int rootHandler;
		internal int urlMap;
		internal int firstVersion;
		internal double[] syncObjectID;
		internal double[] wrapperSet;
		internal double variableInstance;
		internal double queryInstance;
		internal int namesCache;
		internal int optionsCount;
		internal double namesID;
		internal int activeName;
		internal UInt32 categoryLength;
		internal int outputToken;
		internal int previousVersion;

		internal ActionToken()
		{
		}
	}
}

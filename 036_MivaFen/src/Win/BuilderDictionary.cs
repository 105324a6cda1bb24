/*
 * Plain data holder with no behaviour: a byte array plus unsigned and signed 16-bit fields that
 * code in the assembly sets and reads directly.
 */
using System;
namespace MivaFen.Win
{
	internal class BuilderDictionary
	{
		internal System.UInt16 activeMessage;
		internal byte[] nextReason;
		internal System.UInt16 activeLock;
		internal System.UInt16 caption;
		internal System.UInt16 colorAvailable;
		internal System.UInt16 @lock;
		internal short parentReason;
		internal short currentMessage;
		internal short activeColor;
		internal short childFont;
		internal short containerAvailable;
		internal short nodeDisposed;
		internal short userDataID;
	}
}

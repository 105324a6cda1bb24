/*
 * Delegate that maps one scan-line byte array to another byte array.
 */
using System;

namespace MivaFen.Win
{
	internal delegate Byte[] PaneSet(Byte[] scanLine);
}

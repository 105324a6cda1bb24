/*
 * Defines a flags enum of five single bits (1 to 16) plus lastCaption, a mask covering bits 8
 * through 15.
 */
using System;

namespace MivaFen.Mono
{
	[Flags]
	internal enum NodeDesigner
	{
		syncObjectHandle = 0x00000001,
		firstNode = 0x00000002,
		nodeInstance = 0x00000004,
		handlerID = 0x00000008,
		nodeID = 0x00000010,
		lastCaption = 0x0000FF00
	}
}

/*
 * Declares combinable bit flags: five single-bit options, plus a mask covering bits 8 through 15.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	internal enum AssistantHelper
	{
		versionAvailable = 0x0001,

		previousCancel = 0x0002,

		valuesID = 0x0004,

		addressAvailable = 0x0008,

		currentCaption = 0x0010,

		handlerHandle = unchecked((int) 0xFF00)
	}
}

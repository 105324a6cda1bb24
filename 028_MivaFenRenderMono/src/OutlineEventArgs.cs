/*
 * Shared numeric constants only; several come as size and size-minus-one pairs, such as 256 and
 * 255 or 4096 and 4095, and 1048576 is 2^20.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class OutlineEventArgs
	{
		internal const int parentData = -1048576;
		internal const int messageInstance = 1048576;
		/// <summary>
		/// 2^-52, the machine epsilon of double; the next two are the square root of 2 and π as
		/// float.
		/// </summary>
		internal const double childVariable = 2.220446049250313E-16;
		internal const double rootWindow = 1.4142135623730951;
		internal const int activeVersion = 32;
		internal const float syncObjectID = (float)Math.PI;
		internal const int urlDisposed = 17;
		internal const int childContainer = 15;
		internal const int syncObjectSet = 256;
		internal const int keywordsList = 8;
		internal const int nameEnabled = 256;
		internal const int fontList = 255;
		internal const int currentNames = 12;
		internal const int dataCount = 4096;
		internal const int lastFont = 4095;
	}
}

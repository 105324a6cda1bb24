using System;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Shared numeric limits for the renderer, kept together so their values stay consistent.
	/// </summary>
	internal class DiskSettings
	{
		internal const int parentLine = -1048576;

		internal const int childLock = 1048576;

		internal const double currentUrl = 2.220446049250313E-16;

		internal const double filterSet = 1.4142135623730951;

		internal const int nextName = 32;

		internal const float nextReason = (float)Math.PI;

		internal const int optionsCache = 17;

		internal const int managerCollection = 15;

		internal const int lineID = 256;

		internal const int captionLength = 8;

		internal const int reasonPosition = 256;

		internal const int filterHeader = 255;

		internal const int optionsCollection = 12;

		internal const int colorEnabled = 4096;

		internal const int logCollection = 4095;
	}
}

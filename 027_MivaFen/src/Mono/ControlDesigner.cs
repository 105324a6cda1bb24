/*
 * Integer constants held in a static class, which cannot be instantiated.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal static class ControlDesigner
	{
		/// <summary>
		/// rootPath and captionCollection share the value 15, so they are interchangeable in any
		/// comparison.
		/// </summary>
		internal const int rootPath = 0x_f;

		internal const int captionCollection = 0x_f;

		internal const int addressHeader = 0;

		internal const int lockHandle = 1;

		internal const int nextWrapper = 2;

		/// <summary>
		/// The negative constants here are -2, -3 and -5.
		/// </summary>
		internal const int queryHandle = (-2);

		internal const int messageMap = (-3);

		internal const int lineInitialized = (-5);

		/// <summary>
		/// 0x4000 is 16384; addressInstance below is 0x400, which is 1024.
		/// </summary>
		internal const int currentName = 0x_4000;

		internal const int addressInstance = 0x_400;
	}
}

/*
 * Holds shared numeric constants for the iOS renderer, some derived from others as shift widths
 * and masks.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class Connection
	{
		/// <summary>
		/// These two are the negative and positive of 1&lt;&lt;20, which is 1048576.
		/// </summary>
		internal const int windowList=-(1<<20);
		internal const int keywordsInstance=1<<20;
		internal const double log=2.220446049250313E-16d;
		internal const double rootSession=1.4142135623730951d;

		internal const int captionAvailable=32;
		internal const float generatorToken=(float) Math.PI;

		internal const int fontList=17;
		internal const int optionsCache=15;
		internal const int managerCache=256;
		internal const int lockMap=8;
		/// <summary>
		/// 1&lt;&lt;8 gives 256, and one less gives the mask 255.
		/// </summary>
		internal const int valuesHeader=1<<lockMap;
		internal const int lastAddress=valuesHeader-1;
		internal const int versionID=12;
		/// <summary>
		/// Likewise 1&lt;&lt;12 is 4096, so lineEnabled is 4095.
		/// </summary>
		internal const int namesInitialized=1<<versionID;
		internal const int lineEnabled=namesInitialized-1;
	}
}

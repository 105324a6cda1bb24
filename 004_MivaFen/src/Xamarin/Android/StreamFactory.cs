/*
 * Holds fixed integer settings as static readonly fields on StreamFactory, one of which is
 * computed at type initialization, plus VectorLayout, a plain field holder.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Xamarin.Android {
	internal struct StreamFactory {
		internal static readonly int containerToken;
		internal static readonly int lastUserData = 4096;
		internal static readonly int lockHeader = 1024;
		internal static readonly int firstKeywords = 4;
		internal static readonly int previousQuery = 2;
		internal static readonly int nextColor = 4;
		internal static readonly int parentGenerator = 3;
		internal static readonly int managerHandle = 1;
		internal static readonly int cancelMap = 16;
		internal static readonly int parentVariable = 2;
		internal static readonly int previousHandler = 32;
		internal static readonly int childWindow = 4;
		internal static readonly int nextLine = 8;
		internal static readonly int childQuery = 4;

		/// <summary>
		/// Field initializers run before this body, so containerToken is 3 * 4 - 2 = 10.
		/// </summary>
		static StreamFactory() {
			containerToken = parentGenerator * nextColor - previousQuery;
		}
	}

	internal class VectorLayout {
		internal int containerToken;
		internal int lastUserData;
		internal int lockHeader;
		internal int firstKeywords;
		internal DeviceCollection previousQuery;
		internal byte nextColor;
	}

}

/*
 * Holds nine named ushort constants, numbered 1 through 9 in declaration order; the class has no
 * state or behavior of its own and only groups these values.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ContextDictionary
	{
		internal const ushort versionCache = 1;
		internal const ushort rootContainer = 2;
		internal const ushort containerCache = 3;
		internal const ushort cancelEnabled = 4;
		internal const ushort outputList = 5;
		internal const ushort activeCancel = 6;
		internal const ushort optionsMap = 7;
		internal const ushort reasonHeader = 8;
		internal const ushort pathEnabled = 9;

		public ContextDictionary()
		{

		}
	}
}

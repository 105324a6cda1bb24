/*
 * Type codes 1 to 8, used by ActionConverter, DiskList and WindowOptions to pick a reader. Code 7
 * wraps another type, and 8 throws NotImplementedException.
 */
namespace MivaFen.Wpf
{
	internal class XmlFileCollection
	{
		internal const ushort handlerHeader = 1;
		internal const ushort timerID = 2;
		internal const ushort uriMap = 3;
		internal const ushort reasonHeader = 4;
		internal const ushort messageToken = 5;
		internal const ushort firstVersion = 6;
		internal const ushort outputInstance = 7;
		internal const ushort variableInstance = 8;
	}
}

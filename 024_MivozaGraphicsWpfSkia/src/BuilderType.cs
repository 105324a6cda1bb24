/*
 * Five-double record that ConditionLayout fills with one vertex's transformed x, y and RGB.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
	class BuilderType
	{
		internal double handlerHeader;
		internal double timerID;
		internal double uriMap;
		internal double reasonHeader;
		internal double messageToken;
	}
}

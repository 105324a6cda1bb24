/*
 * Holds one vertex's transformed point and its red, green, blue.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    class TeltanexResolver
	{
		internal double activeColor;
		internal double firstCancel;
		internal double logLength;
		internal double timerCount;
		internal double wrapperInstance;
	}
}

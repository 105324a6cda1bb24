/*
 * Mutable holder for one mesh vertex: x, y, then red, green, blue.
 */
namespace Mivoza.Graphics.Wpf.Skia;

internal class AssemblyConverter
{
	internal double activeVersion;
	internal double currentUri;
	internal double valuesLength;
	internal double rootLine;
	internal double addressDisposed;
}

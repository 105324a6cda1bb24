/*
 * Stores a 2D point and measures its Euclidean distance to another point, keeping that distance in
 * handlerPosition.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
internal class EditorResolver
{
internal const double lastWrapper = 9.9999998245167E-15;
internal double managerID;
internal double versionID;
internal double handlerPosition;
internal EditorResolver(double x, double y)
{
this.managerID = x;
this.versionID = y;
this.handlerPosition = 0;
}
/// <summary>
/// Overwrites handlerPosition on each call and returns false for points closer than lastWrapper,
/// e.g. identical points giving 0.
/// </summary>
internal bool BatchBuildDisk(EditorResolver other)
{
double dx = other.managerID - this.managerID;
double dy = other.versionID - this.versionID;
handlerPosition = Math.Sqrt(dx * dx + dy * dy);
return (handlerPosition > EditorResolver.lastWrapper);
}
}
}

/*
 * Represents a 2D point in doubles. CloneView measures the distance to another point, keeps it in
 * lockHandle and reports whether the two points are apart.
 */
using System;
namespace MivaFen.Render.Mono;

internal class SymbolService
{
	internal const double rootPath = 9.9999998245167E-15;

	internal double captionCollection;

	internal double addressHeader;

	internal double lockHandle;

	internal SymbolService(double x, double y)
	{
		captionCollection = x;
		addressHeader = y;
		lockHandle = 0.0;
	}

	internal bool CloneView(SymbolService other)
	{
		double dx = other.captionCollection - captionCollection;
		double dy = other.addressHeader - addressHeader;
		lockHandle = Math.Sqrt(dx * dx + dy * dy);
		// Points (0,0) and (3,4) give a distance of 5 and return true, while identical points give
		// 0 and return false.
		return lockHandle > 9.9999998245167E-15;
	}
}

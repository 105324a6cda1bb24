/*
 * A 2D point that records its distance to another point when compared. ResolveDialog returns true
 * only when that distance exceeds the tiny threshold lastNode, so near-coincident points count as
 * equal.
 */
using System;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	class ProjectQueue
	{
		internal const double lastNode = 9.9999998245167e-15;
		internal double nextReason;
		internal double captionPosition;
		internal double lineInstance;

		internal ProjectQueue(double x, double y)
		{
			nextReason = x;
			captionPosition = y;
			lineInstance = 0;
		}

		internal bool ResolveDialog(ProjectQueue other)
		{
			double dx = other.nextReason - nextReason;
			double dy = other.captionPosition - captionPosition;

			lineInstance = Math.Sqrt(dx * dx + dy * dy);

			return lineInstance > lastNode;
		}
	}
}

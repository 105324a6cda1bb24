/*
 * Holds a 2-D point and tests whether another point lies farther away than the tiny threshold
 * lockHeader.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class DeploymentInfo
	{
		internal const double lockHeader =
9.9999998245167E-15;
		internal double lastVariable;
		internal double activeSession;
		internal double session;

		internal DeploymentInfo(double x, double
y) { this.lastVariable = x; activeSession =
y; session = 0.0; }

		/// <summary>
		/// Stores the Euclidean distance to other in session and returns true only if it exceeds
		/// lockHeader; e.g. (0,0) to (3,4) gives 5 and true.
		/// </summary>
		internal bool DisconnectBookmark(DeploymentInfo
other) {
			double dx = other.lastVariable - lastVariable;
			double dy = other.activeSession - activeSession; session =
 Math.Sqrt(dx * dx + dy * dy);
			return (session >
			   DeploymentInfo.lockHeader);
		}
	}
}

/*
 * Holds a 2D point, and on ShowDisk stores the Euclidean distance to another point and reports
 * whether it exceeds a tiny tolerance; for (0,0) and (3,4) it stores 5 and returns true.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac;

internal class ClientHelper
{
	internal const double fontHeader = 9.9999998245167E-15;

	internal double reasonPosition;

	internal double messageToken;

	internal double outputHeader;

	internal ClientHelper(double x, double y)
	{
		reasonPosition = x;
		messageToken = y;
		outputHeader = 0.0;
	}

	internal bool ShowDisk(ClientHelper other)
	{
		double deltaX = other.reasonPosition - reasonPosition;
		double deltaY = other.messageToken - messageToken;
		outputHeader = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
		return outputHeader > fontHeader;
	}
}

/*
 * Stores a point. SelectOptions writes the Euclidean distance to another point into length and
 * returns whether it exceeds sizeSource, so coincident points give false.
 */
namespace SeldaZo
{
	using System;

	internal class Solution
	{
		internal const double sizeSource = 9.9999998245167E-15;

		internal double _x;

		internal double _y;

		internal double length;

		internal Solution(double x, double y)
		{
			_x = x;
			_y = y;
			length = 0;
		}

		internal bool SelectOptions(Solution s)
		{
			double num = s._x - _x;
			double num1 = s._y - _y;
			length = Math.Sqrt(num * num + num1 * num1);
			return length > Solution.sizeSource;
		}
	}
}

/*
 * Holds one shading-mesh vertex: a matrix-transformed position plus RGB channels scaled 0 to 1.
 */
using System.Windows;

namespace SeldaZo
{
	internal class Point
	{
		internal double x;
		internal double y;
		internal double r;
		internal double g;
		internal double b;
	}
}

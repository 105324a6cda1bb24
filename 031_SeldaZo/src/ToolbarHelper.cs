/*
 * Holds one shading vertex: its position X, Y and its colour as R, G, B fractions from 0 to 1.
 */
namespace SeldaZo
{
	internal class ToolbarHelper
	{
		
		
		
		
		internal System.Double X;
		
		
		
		
		internal System.Double Y;
		
		
		
		
		internal System.Double R;
		
		
		
		
		internal System.Double G;
		
		
		
		
		internal System.Double B;
	}
}

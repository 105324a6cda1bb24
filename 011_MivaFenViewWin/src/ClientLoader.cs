/*
 * Holds a mutable pair of 32-bit integers, X and Y, copied by value.
 */
using System;

namespace MivaFen.View.Win
{
	internal struct ClientLoader
	{
		private Int32 x;
		private Int32 y;

		/// <summary>
		/// Chaining to this() zeroes both fields first, so the property setters may run here.
		/// </summary>
		internal ClientLoader(Int32 x, Int32 y) : this()
		{
			X = x;
			Y = y;
		}

		internal Int32 X { get { return x; } set { x = value; } }
		internal Int32 Y { get { return y; } set { y = value; } }
	}
}

/*
 * Holds numeric constants only and has no instance members: integer masks and sizes, two double
 * values and a float copy of Math.PI for other code in this namespace.
 */
using System;


namespace MivaFen.Render.Xamarin.Android
{

	internal class CommandEventArgs
	{

		internal const int containerToken =  -0x100000;
		internal const int lastUserData =  0x100000;
		internal const double lockHeader =  2.220446049250313e-16;
		internal const double firstKeywords =  1.4142135623730950488;
		internal const int previousQuery =  0x20;
		/// <summary>
		/// Narrowed to float, so the value carries only float precision.
		/// </summary>
		internal const float nextColor = (float)Math.PI;
		internal const int parentGenerator =  0x11;
		internal const int managerHandle =  0xf;
		internal const int cancelMap =  0x100;
		internal const int parentVariable =  8;
		internal const int previousHandler =  0x100;
		internal const int childWindow = 0xff;
		internal const int nextLine = 12;
		internal const int childQuery = 0x1000;
		internal const int rootValues = 0xFFF;
	}
}

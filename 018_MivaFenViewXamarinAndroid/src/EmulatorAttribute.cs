/*
 * Holds three dotted numeric string constants, one private and two visible inside the assembly.
 */
using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;

using MivaFen;

namespace MivaFen.View.Xamarin.Android
{
	class EmulatorAttribute
	{
		private const string minorVersion = "14.0.6";

		internal const string fileVersion = "14.0.6.0";

		internal const string modifyingFile = "14.0.6";
		
	}
}

/*
 * Declares a plain vertex record of position and RGB colour, plus an attribute that ignores its
 * string argument.
 */
using System;

namespace MivaFen.Render.Xamarin.Android {
	internal class ShadingVertex {

		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;

	}
	internal class AssemblyInfoAttribute : System.Attribute {

		public AssemblyInfoAttribute(string str) {
		}
	}
}

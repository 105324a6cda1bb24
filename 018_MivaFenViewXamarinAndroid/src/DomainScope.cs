/*
 * Holds the assembly version strings, plus an attribute whose constructor accepts a string and
 * keeps nothing.
 */
using System;

namespace MivaFen.View.Xamarin.Android
{
	internal class AssemblyInfoAttribute : Attribute {
		public AssemblyInfoAttribute (string str) { }
	}

	internal class DomainScope {
		const string ProductVersion = "15.4.0";

		internal const string AssemblyVersion = "15.4.0.0";
		internal const string FileVersion = "15.4.0";
	}
}
